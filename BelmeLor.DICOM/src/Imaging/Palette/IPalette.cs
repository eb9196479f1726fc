namespace BelmeLor.DICOM.Imaging.Palette
{
    /// <summary>
    /// Defines an interface for color palette
    /// </summary>
    public interface IPalette
    {
        /// <summary>
        /// Gets a description of color palette
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets if the color palette is customized
        /// </summary>
        bool IsCustom { get; }

        /// <summary>
        /// Gets a three byte RGB color by given index
        /// </summary>
        byte[] this[int pos] { get; }

        /// <summary>
        /// Gets a sample image to explain color palette
        /// It's used for common PACS client/user interface.
        /// </summary>
        /// <param name="bHorizontal">Gets a sample image by horizontal direction</param>
        /// <returns>Result sample image</returns>
        DcmBitmap GetSample(bool bHorizontal);
    }
}
