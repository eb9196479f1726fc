namespace BelmeLor.DICOM.Network.PDU
{
    /// <summary>
    /// Defines a PDU(Presentation Data Unit)
    /// </summary>
    /// <remarks>
    /// DICOM defines 7 different types of PDU
    /// 0x01: Association Request
    /// 0x02: Association Accept
    /// 0x03: Association Reject
    /// 0x04: Data Contents
    /// 0x05: Associate Release Request
    /// 0x06: Associate Release Response
    /// 0x07: Abort Request
    /// </remarks>
    public interface IPDU
    {
        #region Public Properties

        /// <summary>
        /// Gets the ID of the PDU object
        /// 0x01: Association Request
        /// 0x02: Association Accept
        /// 0x03: Association Reject
        /// 0x04: Data Contents
        /// 0x05: Associate Release Request
        /// 0x06: Associate Release Response
        /// 0x07: Abort Request
        /// </summary>
        byte ID { get; }

        /// <summary>
        /// Gets the byte array of PDU object
        /// </summary>
        byte[] Bytes { get; }

        /// <summary>
        /// Logs this PDU, tagged with the side that handled it and whether it was sent or received.
        /// </summary>
        void WriteLog(PduType type, LogType SndOrRcv);

        #endregion Public Properties
    }
}
