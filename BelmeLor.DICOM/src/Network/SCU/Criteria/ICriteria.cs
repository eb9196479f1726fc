namespace BelmeLor.DICOM.Network.SCU.Criteria
{
    using BelmeLor.DICOM.Data;

    /// <summary>
    /// Defines an interface for query criteria, which should be implemented for supporting new query criteria.
    /// </summary>
    public interface ICriteria
    {
        #region Public Properties

        /// <summary>
        /// Encoded criteria ready to be sent in a query.
        /// </summary>
        byte[] Bytes { get; }

        /// <summary>
        /// The query level these criteria apply to.
        /// </summary>
        QueryLevel Level { get; }

        /// <summary>
        /// Upper bound on the results the query returns.
        /// </summary>
        int MaxResult { get; set; }

        void WriteLog();

        /// <summary>
        /// The transfer syntax used to encode the criteria bytes.
        /// </summary>
        DcmTransferSyntax TransferSyntax { get; set; }

        #endregion Public Properties
    }
}
