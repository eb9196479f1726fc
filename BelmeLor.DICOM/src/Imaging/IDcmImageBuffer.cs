namespace BelmeLor.DICOM.Imaging
{
    using BelmeLor.DICOM.Imaging.Pipeline;
    using System.Collections.Generic;

    /// <summary>
    /// Defines an interface for creating image buffers
    /// </summary>
    public interface IDcmImageBuffer
    {
        /// <summary>
        /// Gets the row count(height) of the image
        /// </summary>
        int Row { get; }

        /// <summary>
        /// Gets the column count(width) of the image
        /// </summary>
        int Column { get; }

        /// <summary>
        /// Gets the length of the image buffer/array
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Fills the buffer from decoded pixel bytes, using the row, column and bit layout
        /// described by the image info.
        /// </summary>
        void Load(DcmImageInfo info, byte[] decodedBytes);

        /// <summary>
        /// Maps every stored sample through the pipeline, so the result holds one byte per sample.
        /// </summary>
        byte[] GetPixels(IPipeline pipeline);

        IEnumerable<double> ToDouble();
    }
}
