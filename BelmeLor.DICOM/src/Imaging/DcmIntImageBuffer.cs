using System;
using System.Linq;
using System.Collections.Generic;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.Imaging.Filters;
using BelmeLor.DICOM.Imaging.Logics;
using BelmeLor.DICOM.Imaging.Pipeline;
using BelmeLor.DICOM.Media;
using BelmeLor.DICOM.Imaging.Palette;


namespace BelmeLor.DICOM.Imaging
{
    /// <summary>
    /// Holds one frame as packed int pixels, colour as 0xRRGGBB and grey as the plain byte value.
    /// </summary>
    public class DcmIntImageBuffer : IDcmImageBuffer
    {
        #region 属性

        public int Row
        {
            get { return _raw.Row; }
        }
        public int Column
        {
            get { return _raw.Column; }
        }
        public int Length
        {
            get { return _raw.Length; }
        }
        public RawBuffer<int> Buffers
        {
            get { return _raw; }
        }
        #endregion
        #region 方法
        public byte[] GetPixels(IPipeline pipeline)
        {
            byte[] pixels;
            int v;
            int length;
            byte[] results;
            // Length comes from the buffer that Load built, so it equals width times height.
            length = Length;
            // Grey gives one byte per pixel, colour three.
            results=new byte[length * (_isGrayscale ? 1 : 3)];

            // Lookup table for Bytes converted from byte
            var conversions = new Dictionary<int, byte[]>();
            var images = _raw.Images;
            for (int i = 0; i < length; i++)
            {
                pixels = null;
                v = images[i];
                if (_isGrayscale)
                {
                    // Grey pixels hold values from 0 to 255 taken straight from the source bytes,
                    // so they go through the pipeline as one value with no splitting.
                    results[i] = pipeline.Convert(v);
                    continue;
                }
                // The cache is keyed by the whole packed colour. A colour that repeats across the
                // frame is converted once, and each later pixel with that colour reuses the same
                // three bytes.
                if (!conversions.TryGetValue(v, out pixels))
                {
                    //Cache converted color
                    pixels = new byte[3];
                    // Output order is blue, green, red, following the low to high bytes of the
                    // packed value.
                    pixels[0] = pipeline.Convert((byte)v);
                    pixels[1] = pipeline.Convert((byte)(v >> 8));
                    pixels[2] = pipeline.Convert((byte)(v >> 16));
                    conversions.Add(v, pixels);
                }
                // Each pixel takes three output bytes, so pixel i starts at byte i*3; pixel 2
                // fills bytes 6, 7 and 8.
                results[i * 3] = pixels[0];
                results[i * 3 + 1] = pixels[1];
                results[i * 3 + 2] = pixels[2];
            }
            return results;
        }

        /// <summary>
        /// 加载图像数据
        /// </summary>
        public void Load(DcmImageInfo info, byte[] decodeBytes)
        {
            // Only 8-bit samples are handled; deeper data must use another buffer type.
            if (info.BitsAllocated != 8)
                throw new DcmException(ErrorCode.InvalidImageData, "BitsAllocated should be 8 if call the method!!");
            // For example, a 512x512 frame has 262144 pixels, so an interleaved or planar colour
            // frame needs at least 786432 bytes to pass CheckLength.
            int length = info.Width * info.Height;
            int[] results = new int[length];

            if (info.PhotometricInterpretation.IsRGB)
            {
                CheckLength(decodeBytes, length, 3);
                // Planar data is chosen only by the RRGGBB setting. None and RGB both take the
                // interleaved path, where each pixel's three samples sit next to each other.
                if (info.PlanarConfiguration == DcmImageInfo.ePlanarConfiguration.RRGGBB)
                {
                    for (int i = 0; i < length; i++)
                    {
                        byte r = decodeBytes[i];
                        // Separate planes hold all red values, then all green, then all blue, each
                        // one pixel count long.
                        byte g = decodeBytes[(length) + i];
                        byte b = decodeBytes[(2 * length) + i];
                        // Packs as 0xRRGGBB, e.g. r=1, g=2, b=3 gives 0x010203.
                        results[i] = b | (g << 8) | (r << 16);
                    }
                }
                else
                {
                    for (int i = 0; i < length; i++)
                    {
                        byte r = decodeBytes[i * 3];
                        byte g = decodeBytes[i * 3 + 1];
                        byte b = decodeBytes[i * 3 + 2];
                        results[i] = b | (g << 8) | (r << 16);
                    }
                }
            }
            else if (info.PhotometricInterpretation.IsPalette)
            {

                // Palette data is one index byte per pixel, mapped through the file's table.
                CheckLength(decodeBytes, length, 1);
                // The palette tables come from the file through DcmImageInfo. The constructor
                // there throws when a palette image has no table, so this value is set whenever
                // this branch runs.
                var palette = info.DcmPalette;
                for (int i = 0; i < length; i++)
                {
                    byte v = decodeBytes[i];
                    byte r = palette.GetRValue(v);
                    byte b = palette.GetBValue(v);
                    byte g = palette.GetGValue(v);
                    // The index byte v is looked up in three tables, one per channel, and the
                    // results are packed into the same 0xRRGGBB layout that the colour branches
                    // use.
                    results[i] = b | (g << 8) | (r << 16);
                }
            }
            else if (info.PhotometricInterpretation == DcmPhotometricInterpretation.YBR_FULL)
            {
                CheckLength(decodeBytes, length, 3);
                for (int i = 0; i < length; i++)
                {
                    byte r = decodeBytes[i * 3];
                    byte g = decodeBytes[i * 3 + 1];
                    byte b = decodeBytes[i * 3 + 2];
                    results[i] = ColorSpace.YbrFullToRgb(r, g, b);
                }
            }
            else if (info.PhotometricInterpretation == DcmPhotometricInterpretation.YBR_FULL_422)
            {
                // YBR_FULL_422 is read the same way as YBR_FULL here: three interleaved bytes per
                // pixel, converted through the same call.
                CheckLength(decodeBytes, length, 3);
                for (int i = 0; i < length; i++)
                {
                    byte r = decodeBytes[i * 3];
                    byte g = decodeBytes[i * 3 + 1];
                    byte b = decodeBytes[i * 3 + 2];
                    results[i] = ColorSpace.YbrFullToRgb(r, g, b);
                }
            }
            else if (info.PhotometricInterpretation == DcmPhotometricInterpretation.YBR_ICT)
            {
                CheckLength(decodeBytes, length, 3);
                for (int i = 0; i < length; i++)
                {
                    byte r = decodeBytes[i * 3];
                    byte g = decodeBytes[i * 3 + 1];
                    byte b = decodeBytes[i * 3 + 2];
                    results[i] = ColorSpace.RGB(r, g, b);
                }
            }
            else if (info.PhotometricInterpretation == DcmPhotometricInterpretation.YBR_RCT)
            {
                CheckLength(decodeBytes, length, 3);
                for (int i = 0; i < length; i++)
                {
                    byte r = decodeBytes[i * 3];
                    byte g = decodeBytes[i * 3 + 1];
                    byte b = decodeBytes[i * 3 + 2];
                    results[i] = ColorSpace.RGB(r, g, b);
                }
            }
            else if (info.IsGrayscale)
            {
                // Short grey data is not rejected; pixels past its end stay 0.
                int count = Math.Min(decodeBytes.Length, length);
                for (int i = 0; i < count; i++)
                {
                    results[i] = decodeBytes[i];
                }
            }
            else
            {
                throw new DcmException(ErrorCode.UnsupportedImageFormat, info.PhotometricInterpretation.ToString());
            }
            _raw = new RawBuffer<int>(results, info.Height, info.Width);
            // This flag is saved with the buffer because GetPixels later uses it to choose between
            // the grey path and the colour path.
            _isGrayscale = info.IsGrayscale;
        }
        private static void CheckLength(byte[] decodeBytes, int pixelCount, int samples)
        {
            // The long product stops a large width times height times samples from overflowing
            // before the check.
            if (decodeBytes == null || decodeBytes.Length < (long)pixelCount * samples)
                throw new DcmException(ErrorCode.InvalidImageData, "Pixel data is shorter than the image size!!");
        }
        /// <summary>
        /// 转化成double数据
        /// </summary>
        public IEnumerable<double> ToDouble()
        {
            // Select is lazy, so the values are read from the buffer only when the sequence is
            // enumerated, and any later Load changes what it yields.
            return _raw.Images.Select(x => (double)x);
        }
        #endregion

        #region 数据
        RawBuffer<int> _raw;
        bool _isGrayscale;
        #endregion
    }
}
