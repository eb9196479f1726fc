/*
 * Gathers the image parameters of a DICOM file or an MPR image into one object that decoders and
 * display code can read. Each constructor reads the bit layout, photometric interpretation, planar
 * configuration, transfer syntax, samples per pixel, palette, rescale and window values from the
 * data elements. It then derives a stride and a display size from the pixel spacing. Most setters
 * are private, so these values are fixed once construction ends; only the palettes, window values
 * and byte-swap flag can change later. Computed properties such as frame size, strides and ratios
 * are worked out again on each read. IsSame compares two instances field by field.
 */
using System;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.Media;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Imaging.Palette;

namespace BelmeLor.DICOM.Imaging
{
    public class DcmImageInfo
    {
        #region 静态成员
        /// <summary>
        /// 灰度调色板
        /// </summary>
        public static Grayscale GrayscalePalette = new Grayscale();

        #endregion

        #region 属性
        /// <summary>
        /// 是否被压缩
        /// </summary>
        public bool IsCompressed
        {
            get
            {
                // Only these three transfer syntaxes count as uncompressed; any other UID,
                // including ones this code does not know, makes the property return true.
                if (TransferSyntax.Uid == DcmUID.ImplicitVRLittleEndian.UID
                    || TransferSyntax.Uid == DcmUID.ExplicitVRBigEndian.UID
                    || TransferSyntax.Uid == DcmUID.ExplicitVRLittleEndian.UID)
                    return false;
                else
                    return true;
            }
        }

        public DcmTransferSyntax TransferSyntax
        {
            get { return _transferSyntax; }
            private set { _transferSyntax = value; }
        }
        DcmTransferSyntax _transferSyntax;
        public DcmStream.eEndian Endian
        {
            get { return _endian; }
            private set { _endian = value; }
        }
        DcmStream.eEndian _endian;
        /// <summary>
        /// True when the file's byte order differs from the machine's byte order, so multi-byte
        /// samples must be reversed before use; the constructors set it, but callers may also
        /// overwrite it.
        /// </summary>
        public bool SwapBytes
        {
            get { return _isSwap; }
            set { _isSwap = value; }
        }
        bool _isSwap;

        public ushort Width
        {
            get { return _width; }
            private set { _width = value; }
        }
        ushort _width;
        public ushort Height
        {
            get { return _height; }
            private set { _height = value; }
        }
        ushort _height;
        public ushort BitsAllocated
        {
            get { return _BitsAllocated; }
            private set { _BitsAllocated = value; }
        }
        ushort _BitsAllocated;
        public ushort BitsStored
        {
            get { return _BitsStored; }
            private set { _BitsStored = value; }
        }
        ushort _BitsStored;
        public ushort HighBits
        {
            get { return _HighBits; }
            private set { _HighBits = value; }
        }
        ushort _HighBits;
        public ushort PixelRepresentation
        {
            get { return _pixelRepresentaion; }
            private set { _pixelRepresentaion = value; }
        }
        ushort _pixelRepresentaion;
        public DcmPhotometricInterpretation PhotometricInterpretation
        {
            get { return _photometricInterpretation; }
            private set { _photometricInterpretation = value; }
        }
        DcmPhotometricInterpretation _photometricInterpretation;
        /// <summary>
        /// Decided by GetPlanarConfiguration, which depends on PhotometricInterpretation already
        /// being set.
        /// </summary>
        public ePlanarConfiguration PlanarConfiguration
        {
            get { return _PlanarConfiguration; }
            private set { _PlanarConfiguration = value; }
        }
        ePlanarConfiguration _PlanarConfiguration;

        public IPalette Palette
        {
            get { return _palette; }
            set { _palette = value; }
        }
        IPalette _palette;

        public int SamplesPerPixel
        {
            get { return _samplesPerPixel; }
            private set { _samplesPerPixel = value; }
        }
        int _samplesPerPixel;


        /// <summary>
        /// Created by the constructors only when the file reports a palette; otherwise it stays
        /// null unless a caller assigns it.
        /// </summary>
        public DcmPalette DcmPalette
        {
            get { return _DcmPalette; }
            set { _DcmPalette = value; }
        }
        DcmPalette _DcmPalette;

        /// <summary>
        /// Grayscale means the photometric interpretation does not enable color; SamplesPerPixel is
        /// not consulted.
        /// </summary>
        public bool IsGrayscale
        {
            get { return !PhotometricInterpretation.EnableColor; }
        }

        public int DecodedFrameSize
        {
            // Size in bytes of one decoded frame, for example 2 bytes × 1 sample × 512 × 512 =
            // 524288.
            get { return BytesAllocated * SamplesPerPixel * Width * Height; }
        }
        public int BytesAllocated
        {
            get
            {
                // Rounds the bit count up to whole bytes: 12 bits gives 12 / 8 = 1 with remainder
                // 4, so 2 bytes; 16 bits gives exactly 2.
                int ret = BitsAllocated / 8;
                if ((BitsAllocated % 8) > 0) ret += 1;
                return ret;
            }
        }
        public double RescaleIntercept
        {
            get { return _rescaleIntercept; }
            private set { _rescaleIntercept = value; }
        }
        double _rescaleIntercept;
        public double RescaleSlope
        {
            get { return _rescaleSlope; }
            private set { _rescaleSlope = value; }
        }
        /// <summary>
        /// Starts at 1 so that a file without a rescale slope element leaves values unchanged; the
        /// intercept starts at 0 for the same reason.
        /// </summary>
        double _rescaleSlope = 1;

        public double WW
        {
            get { return _ww; }
            set { _ww = value; }
        }
        double _ww;

        public double WL
        {
            get { return _wl; }
            set { _wl = value; }
        }
        double _wl;

        public bool HaveOverLay
        {
            get
            {
                // The MPR constructor never creates an overlay manager, so this is false for MPR
                // images.
                if (_overlayManager == null)
                    return false;
                return _overlayManager.HaveOverlay;
            }
        }
        public int DecodedStride
        {
            // Rounds the sample count per row up to a multiple of 4 and does not multiply by bytes
            // per sample: a width of 101 with 3 samples gives (303 + 3) / 4 × 4 = 304.
            get { return ((Width * DecodedSamplesPerPixel + 3) / 4 * 4); }
        }
        public int DecodedSamplesPerPixel
        {
            get
            {
                // A color image always decodes to 3 samples per pixel and a grayscale one to 1,
                // whatever SamplesPerPixel says.
                if (!PhotometricInterpretation.EnableColor)
                    return 1;
                else
                    return 3;
            }
        }
        public bool IsSigned
        {
            get { return (PixelRepresentation == 1); }
        }
        public int Stride
        {
            get { return _stride; }
            private set { _stride = value; }
        }
        int _stride;

        public DcmOverlayManager Overlays
        {
            get { return _overlayManager; }
        }
        DcmOverlayManager _overlayManager;

        public double PixelSpacing
        {
            // Index 0 holds the row (height) spacing and index 1 the column (width) spacing; the
            // result is the smaller of the two.
            get { return GetPixelSpacing(_pixelspacing[0], _pixelspacing[1]); }
        }
        public double PixelSpacingW
        {
            get { return _pixelspacing[1]; }
        }
        public double PixelSpacingH
        {
            get { return _pixelspacing[0]; }
        }
        /// <summary>
        /// Stays {0, 0} when the file has no pixel spacing element, which makes PixelSpacing 0 and
        /// both ratios 1.
        /// </summary>
        private double[] _pixelspacing = new double[2] { 0, 0 };

        public int DisplayWidth
        {
            get { return _displayWidth; }
        }
        int _displayWidth = 0;
        public int DisplayHeight
        {
            get { return _displayHeight; }
        }
        int _displayHeight = 0;

        public double RatioX
        {
            get
            {
                if (PixelSpacing == 0)
                    return 1;

                // With spacing {0.5, 0.25} the smaller value is 0.25, so RatioX is 0.25 / 0.25 = 1
                // and RatioY is 0.5 / 0.25 = 2.
                return _pixelspacing[1] / PixelSpacing;
            }
        }

        public double RatioY
        {
            get
            {
                if (PixelSpacing == 0)
                    return 1;

                return _pixelspacing[0] / PixelSpacing;
            }
        }
        #endregion

        #region 枚举
        /// <summary>
        /// None covers files with no planar configuration element and a non-RGB interpretation; RGB
        /// is interleaved samples (value 0) and RRGGBB is one plane per color (any other value).
        /// </summary>
        public enum ePlanarConfiguration
        {
            None,
            RGB,
            RRGGBB
        }
        #endregion

        #region 方法
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="file">DICOM文件</param>
        public DcmImageInfo(DcmFile file)
        {
            try
            {
                Width = (ushort)file.Width;
                Height = (ushort)file.Height;

                // Each of the four required bit-layout elements throws a DcmException that names
                // the missing item, and the catch below rethrows it unchanged.
                if (file.HaveValue(0x0028, 0x0100) == null) throw new DcmException(ErrorCode.InvalidImageData, "BitsAllocated");
                BitsAllocated = file[0x0028, 0x0100].GetUShort();

                if (file.HaveValue(0x0028, 0x0101) == null) throw new DcmException(ErrorCode.InvalidImageData, "BitsStored");
                BitsStored = file[0x0028, 0x0101].GetUShort();

                if (file.HaveValue(0x0028, 0x0102) == null) throw new DcmException(ErrorCode.InvalidImageData, "HighBits");
                HighBits = file[0x0028, 0x0102].GetUShort();

                if (file.HaveValue(0x0028, 0x0103) == null) throw new DcmException(ErrorCode.InvalidImageData, "PixelRepresentation");
                PixelRepresentation = file[0x0028, 0x0103].GetUShort();


                // Must come before GetPlanarConfiguration, which compares this value with RGB when
                // the planar configuration element is absent.
                PhotometricInterpretation = DcmPhotometricInterpretation.GetInstance(file);
                PlanarConfiguration = GetPlanarConfiguration(file);
                TransferSyntax = file.TransferSyntax;
                Endian = file.TransferSyntax.Endian;

                // A missing samples-per-pixel element is taken as 1 sample.
                if (file.HaveValue(0x0028, 0x0002) == null)
                    SamplesPerPixel = 1;
                else
                    SamplesPerPixel = file[0x0028, 0x0002].GetUShort();

                // For example, a big-endian file read on a little-endian machine sets SwapBytes to
                // true.
                SwapBytes = Endian != (BitConverter.IsLittleEndian ? DcmStream.eEndian.Little : DcmStream.eEndian.Big);
                // A palette interpretation without palette data in the file is rejected before any
                // palette object is built.
                if (PhotometricInterpretation.IsPalette && !file.HavePalette)
                    throw new DcmImageException(ErrorCode.InvalidImageData, "No exits Lut!!");
                if (file.HavePalette)
                {
                    DcmPalette = new DcmPalette(file);
                }

                if (file.HaveValue(0x0028, 0x1052) != null)
                    RescaleIntercept = file[0x0028, 0x1052].GetDouble();

                if (file.HaveValue(0x0028, 0x1053) != null)
                    RescaleSlope = file[0x0028, 0x1053].GetDouble();

                // The window is read only when both width and center elements are present;
                // otherwise WW and WL stay 0, and this constructor does not compute a default.
                if (file.HaveValue(0x0028, 0x1051) != null && file.HaveValue(0x0028, 0x1050) != null)
                {
                    WW = file[0x0028, 0x1051].GetDouble();
                    WL = file[0x0028, 0x1050].GetDouble();
                }

                _overlayManager = new DcmOverlayManager(file);

                // Pixel stride in samples, rounded up to a multiple of 4: width 511 with 1 sample
                // gives (511 + 3) / 4 × 4 = 512.
                Stride = (Width * SamplesPerPixel + 3) / 4 * 4;
                //设置显示大小
                if (file.HaveValue(DcmTag.PixelSpacing.Group, DcmTag.PixelSpacing.Element) != null)
                {
                    DataElement ele = file[DcmTag.PixelSpacing.Group, DcmTag.PixelSpacing.Element];
                    // Replaces the default two-element array with the values read from the
                    // element.
                    _pixelspacing = ele.GetDoubleArray();
                }
                // Must come after the spacing is read, because PixelSpacing is computed from the
                // array.
                if (PixelSpacing == 0)
                {
                    _displayWidth = Width;
                    _displayHeight = Height;
                }
                else
                {
                    // Stretches the axis with the larger spacing: 512 × 256 pixels with spacing
                    // {0.5, 0.25} give a display of 512 × 256 × 2 = 512 × 512.
                    _displayWidth = (int)(Width * (_pixelspacing[1] / PixelSpacing));
                    _displayHeight = (int)(Height * (_pixelspacing[0] / PixelSpacing));
                }
            }
            catch (DcmException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing element or a parse error, is wrapped as an
                // unsupported image format with the original exception kept inside.
                throw new DcmException(ErrorCode.UnsupportedImageFormat, ex);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="mpr">MPR图像</param>
        public DcmImageInfo(DcmMPRImage mpr)
        {
            try
            {
                // The bit layout, palette and rescale values come from the series' first frame
                // file, while the sizes come from the MPR image itself.
                DcmFile file = mpr.Series.FirstFrameFile;
                Width = (ushort)mpr.PixelWidth;
                Height = (ushort)mpr.PixelHeight;


                // The display size is taken directly from the MPR image rather than derived from
                // pixel spacing as in the file constructor.
                _displayWidth = mpr.Width;
                _displayHeight = mpr.Height;

                if (file.HaveValue(0x0028, 0x0100) == null) throw new DcmException(ErrorCode.InvalidImageData, "BitsAllocated");
                BitsAllocated = file[0x0028, 0x0100].GetUShort();

                if (file.HaveValue(0x0028, 0x0101) == null) throw new DcmException(ErrorCode.InvalidImageData, "BitsStored");
                BitsStored = file[0x0028, 0x0101].GetUShort();

                if (file.HaveValue(0x0028, 0x0102) == null) throw new DcmException(ErrorCode.InvalidImageData, "HighBits");
                HighBits = file[0x0028, 0x0102].GetUShort();

                if (file.HaveValue(0x0028, 0x0103) == null) throw new DcmException(ErrorCode.InvalidImageData, "PixelRepresentation");
                PixelRepresentation = file[0x0028, 0x0103].GetUShort();


                PhotometricInterpretation = DcmPhotometricInterpretation.GetInstance(file);
                PlanarConfiguration = GetPlanarConfiguration(file);
                TransferSyntax = file.TransferSyntax;
                Endian = file.TransferSyntax.Endian;

                if (file.HaveValue(0x0028, 0x0002) == null)
                    SamplesPerPixel = 1;
                else
                    SamplesPerPixel = file[0x0028, 0x0002].GetUShort();

                SwapBytes = Endian != (BitConverter.IsLittleEndian ? DcmStream.eEndian.Little : DcmStream.eEndian.Big);

                if (PhotometricInterpretation.IsPalette && !file.HavePalette)
                    throw new DcmImageException(ErrorCode.InvalidImageData, "No exits Lut!!");
                if (file.HavePalette)
                {
                    DcmPalette = new DcmPalette(file);
                }

                // Set explicitly so that the default window computed below uses known values when
                // the rescale elements are absent.
                RescaleIntercept = 0;
                if (file.HaveValue(0x0028, 0x1052) != null)
                    RescaleIntercept = file[0x0028, 0x1052].GetDouble();

                RescaleSlope = 1;
                if (file.HaveValue(0x0028, 0x1053) != null)
                    RescaleSlope = file[0x0028, 0x1053].GetDouble();

                if (file.HaveValue(0x0028, 0x1051) != null && file.HaveValue(0x0028, 0x1050) != null)
                {
                    WW = file[0x0028, 0x1051].GetDouble();
                    WL = file[0x0028, 0x1050].GetDouble();
                }
                //如果WL和WW都为零，则需要直接读取图像的最大最小值来进行
                if (WW == 0 && WL == 0)
                {
                    double minIntensity = 0;
                    double maxIntensity = 0;
                    if (file.HaveValue(0x0028, 0x0106) != null && file.HaveValue(0x0028, 0x0107) != null)
                    {
                        // Smallest and largest pixel values from the file are rescaled like the
                        // bit-depth range below.
                        minIntensity = file[0x0028, 0x0106].GetInt() * RescaleSlope + RescaleIntercept;
                        maxIntensity = file[0x0028, 0x0107].GetInt() * RescaleSlope + RescaleIntercept;
                    }
                    else
                    {
                        // Reads bits allocated from the file again; this has the same value as
                        // BitsAllocated set above.
                        if (file[0x0028, 0x0100].GetUShort() == 8)
                        {
                            minIntensity = 0;
                            maxIntensity = 255;
                        }
                        else
                        {
                            if (BitsStored == 8)
                            {
                                minIntensity = 0;
                                maxIntensity = 255;
                            }
                            else
                            {
                                // With more than 8 bits, unsigned data (representation 0) spans 0
                                // to 65535 and signed data spans -32768 to 32767.
                                if (PixelRepresentation == 0x0000)
                                {
                                    minIntensity = 0;
                                    maxIntensity = 65535;
                                }
                                else
                                {
                                    minIntensity = -32768;
                                    maxIntensity = 32767;
                                }
                            }
                        }

                        // The bit-depth range is rescaled too; slope 1 and intercept -1024 turn 0
                        // to 65535 into -1024 to 64511.
                        minIntensity = minIntensity * RescaleSlope + RescaleIntercept;
                        maxIntensity = maxIntensity * RescaleSlope + RescaleIntercept;
                    }
                    // Full range example: -1024 to 64511 gives WW = 65535 and WL = 65535 / 2 +
                    // (-1024) = 31743.5.
                    WW = maxIntensity - minIntensity;
                    WL = (maxIntensity - minIntensity) / 2 + minIntensity;
                }

                // The same 4-sample rounding as in the file constructor, but using the MPR pixel
                // width.
                Stride = (Width * SamplesPerPixel + 3) / 4 * 4;
                //设置显示大小
                _pixelspacing[0] = mpr.PixelSpacingH;
                _pixelspacing[1] = mpr.PixelSpacingW;
            }
            catch (DcmException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new DcmException(ErrorCode.UnsupportedImageFormat, ex);
            }
        }

        /// <summary>
        /// 比较两个DcmImageInfo对象的图像参数是否相同
        /// </summary>
        public static bool IsSame(DcmImageInfo info1, DcmImageInfo info2)
        {
            // Checks 25 values in turn and returns false at the first difference; palettes, window
            // values, transfer syntax and overlays are not compared, and the double values are
            // compared exactly.
            if (info1.BitsAllocated != info2.BitsAllocated) return false;
            if (info1.BitsStored != info2.BitsStored) return false;
            if (info1.BytesAllocated != info2.BytesAllocated) return false;
            if (info1.DecodedFrameSize != info2.DecodedFrameSize) return false;
            if (info1.DecodedSamplesPerPixel != info2.DecodedSamplesPerPixel) return false;
            if (info1.DecodedStride != info2.DecodedStride) return false;
            if (info1.DisplayHeight != info2.DisplayHeight) return false;
            if (info1.DisplayWidth != info2.DisplayWidth) return false;
            if (info1.Endian != info2.Endian) return false;
            if (info1.Height != info2.Height) return false;
            if (info1.HighBits != info2.HighBits) return false;
            if (info1.IsGrayscale != info2.IsGrayscale) return false;
            if (info1.IsSigned != info2.IsSigned) return false;
            if (info1.PhotometricInterpretation != info2.PhotometricInterpretation) return false;
            if (info1.PixelRepresentation != info2.PixelRepresentation) return false;
            if (info1.PixelSpacing != info2.PixelSpacing) return false;
            if (info1.PlanarConfiguration != info2.PlanarConfiguration) return false;
            if (info1.RatioX != info2.RatioX) return false;
            if (info1.RatioY != info2.RatioY) return false;
            if (info1.RescaleIntercept != info2.RescaleIntercept) return false;
            if (info1.RescaleSlope != info2.RescaleSlope) return false;
            if (info1.SamplesPerPixel != info2.SamplesPerPixel) return false;
            if (info1.Stride != info2.Stride) return false;
            if (info1.SwapBytes != info2.SwapBytes) return false;
            if (info1.Width != info2.Width) return false;

            return true;
        }

        /// <summary>
        /// 得到图像显示比例
        /// </summary>
        public static double GetPixelSpacing(double h, double w)
        {
            // Returns the finer of the two spacings, which the display-size and ratio calculations
            // use as the reference unit.
            return Math.Min(w, h);
        }

        /// <summary>
        /// 得到图像显示格式
        /// </summary>
        private ePlanarConfiguration GetPlanarConfiguration(DcmFile file)
        {
            // HaveValue returns the element, or null when the file does not contain it.
            DataElement ele = file.HaveValue(0x0028, 0x0006);
            if (ele == null)
            {
                // Without the element, an RGB interpretation is treated as interleaved and every
                // other interpretation gets None.
                if (PhotometricInterpretation == DcmPhotometricInterpretation.RGB)
                    return ePlanarConfiguration.RGB;
                else
                    return ePlanarConfiguration.None;
            }

            ushort res = ele.GetUShort();

            // Value 0 means interleaved samples; any nonzero value, not only 1, is taken as
            // planar.
            if (res == 0)
                return ePlanarConfiguration.RGB;
            else
                return ePlanarConfiguration.RRGGBB;
        }

        #endregion
    }
}
