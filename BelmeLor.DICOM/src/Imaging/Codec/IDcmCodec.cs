namespace BelmeLor.DICOM.Imaging.Codec
{
    using BelmeLor.DICOM.Data;

    /// <summary>
    /// Defines an interface for image codec. i.e encoding or decoding image data
    /// </summary>
    public interface IDcmCodec
    {
        /// <summary>
        /// Decodes the encoded image raw pixel data based on <see cref="DcmImageInfo"/>
        /// </summary>
        /// <param name="info">Provides the informations about image pixel data.
        /// For instance, Image Width(Column), Image Height(Row) and Bit Stored etc. 
        /// </param>
        /// <param name="src">The source byte(encoded) array.</param>
        /// <returns>The byte array of decoded raw pixel data</returns>
        byte[] Decode(DcmImageInfo info, byte[] src);

        /// <summary>
        /// Encodes raw pixel bytes using the settings carried by the encode parameter.
        /// </summary>
        byte[] Encode(IDcmEncodeParameter parameter, byte[] src);
    }
}
