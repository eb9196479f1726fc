namespace BelmeLor.DICOM.Imaging.LUT
{
    /// <summary>
    /// Defines an intferface for Look Up TAble(LUT)
    /// </summary>
    public interface ILUT
    {
        /// <summary>
        /// Converts a <see cref="int"/> value to look-up value by specified indexer
        /// </summary>
        /// <param name="value">The value to set lookup</param>
        /// <returns>Looked up value</returns>
        int Convert(int value);
    }
}
