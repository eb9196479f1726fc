namespace BelmeLor.DICOM.Imaging.Pipeline
{
    /// <summary>
    /// Turns a stored sample into an 8-bit display value, one call per sample.
    /// </summary>
    public interface IPipeline
    {
        /// <summary>
        /// Runs pipeline and converts value by domain data and customized data
        /// </summary>
        /// <param name="value">Image sample value</param>
        /// <returns>Converted value</returns>
        byte Convert(int value);
    }
}
