namespace BelmeLor.DICOM.Network.PDU
{
    using BelmeLor.DICOM.Data;

    public interface IPresentationContext
    {
        /// <summary>
        /// Serialized form of the presentation context.
        /// </summary>
        byte[] Bytes { get; }

        /// <summary>
        /// Identifies this context within an association.
        /// </summary>
        byte ID { get; }

        /// <summary>
        /// The abstract syntax UID this context negotiates.
        /// </summary>
        DcmUID AbstractSyntax { get; }

        /// <summary>
        /// Dumps current presentation context object as string for logging
        /// </summary>
        /// <returns>Log string</returns>
        string Dump();
    }
}
