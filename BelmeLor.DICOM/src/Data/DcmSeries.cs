/*
 * Groups DICOM files into one series held as a list of DcmSlice objects, one per frame, each
 * pairing a file with the DcmImage for that frame. The first file passed in is the reference:
 * plane, size, modality, tag lookups and the image info all come from it, and Add drops any file
 * whose plane differs. A slice's PositionZ is the ImagePositionPatient coordinate on the axis
 * normal to its plane. The sort methods order slices by PositionZ and renumber FrameNo, and the
 * location, spacing and MPR checks read that ordered list. GetImageSize and GetSliceCount hand the
 * whole series to a temporary DcmMPRImage.
 */
namespace BelmeLor.DICOM.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using BelmeLor.DICOM.Common;
    using BelmeLor.DICOM.Imaging;
    using BelmeLor.DICOM.IO;

    using static BelmeLor.DICOM.IO.DcmFile;

    /// <summary>
    /// A series of DICOM files.
    /// </summary>
    public class DcmSeries : IEnumerable
    {
        #region Fields

        /// <summary>
        /// Static, so one setting chooses the thumbnail slice for every series.
        /// </summary>
        public static DcmSeries.ThumbnailPos ThumbnailPosition = DcmSeries.ThumbnailPos.First;

        private DcmFile _firstFrameFile = null;
        private DcmDisplayInfo _displayInfo = null;
        private DcmImageInfo _imageInfo = null;
        private List<DcmSeries.DcmSlice> _slices = null;
        #endregion

        #region Constructors

        /// <summary>
        /// 使用一个DICOM文件初始化一个DICOM序列对象
        /// </summary>
        /// <param name="file">DICOM文件</param>
        public DcmSeries(DcmFile file)
        {
            this.DisplayInfo = new DcmDisplayInfo();
            this.Slices = new List<DcmSlice>();
            this._firstFrameFile = file;
            // The reference plane must be set before Add, because Add compares each file against
            // it. This single-file path does not sort afterwards.
            this._firstFrameFile.Plane = DcmFile.GetPlaneType(this._firstFrameFile);
            this.ImageInfo = DcmSeries.GetImageInfo(this._firstFrameFile);
            Add(file);
        }

        public DcmSeries(IEnumerable<DcmFile> files)
        {
            this.DisplayInfo = new DcmDisplayInfo();
            this.Slices = new List<DcmSlice>();
            // files must hold at least one element. The first one becomes the reference for the
            // whole series.
            this._firstFrameFile = files.FirstOrDefault();
            this._firstFrameFile.Plane = DcmFile.GetPlaneType(this._firstFrameFile);
            this.ImageInfo = DcmSeries.GetImageInfo(this._firstFrameFile);
            foreach (var file in files)
            {
                // Each file's plane is computed before Add so the comparison with the reference
                // plane is meaningful. A file on another plane adds no slices.
                file.Plane = DcmFile.GetPlaneType(file);
                Add(file);
            }
            // Afterwards Slices[0] has the largest PositionZ, and FrameNo runs 0, 1, 2 in that
            // order.
            SortByImagePositionPatientDescend();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The study instance UID of a DICOM series
        /// </summary>
        public string StudyInstanceUid
        {
            get
            {
                return this._firstFrameFile.StudyInstanceUID;
            }
        }

        public string Modality
        {
            get
            {
                return this._firstFrameFile.Modality?.Trim();
            }
        }

        public int Width
        {
            get
            {
                return this._firstFrameFile.Width;
            }
        }

        public int Height
        {
            get
            {
                return this._firstFrameFile.Height;
            }
        }

        public PlaneType Plane
        {
            get
            {
                return this._firstFrameFile.Plane;
            }
        }

        public double FirstLocation
        {
            get
            {
                try
                {
                    if (this.Slices.Count == 0)
                        throw new Exception("无效的dcm系列,文件集合为空。");
                    // In a series sorted descending, this is the highest position. An empty series
                    // throws.
                    return this.Slices[0].PositionZ;
                }
                catch (DcmException ex)
                {
                    throw new DcmException(ErrorCode.ElementNotContain, string.Format("没有包含有效的图像位置信息。\r\n详细信息：{0}", ex.Message));
                }

            }
        }

        public double LastLocation
        {
            get
            {
                try
                {
                    if (this.Slices.Count == 0)
                        throw new Exception("无效的dcm系列,文件集合为空。");
                    return this.Slices[this.Slices.Count - 1].PositionZ;
                }
                catch (DcmException ex)
                { throw new DcmException(ErrorCode.ElementNotContain, string.Format("没有包含有效的图像位置信息\r\n详细信息：{0}", ex.Message)); }

            }
        }

        public double[] ImageOrientationPatient
        {
            get
            {
                return this._firstFrameFile[DcmTag.ImageOrientationPatient.Group, DcmTag.ImageOrientationPatient.Element].GetDoubleArray();
            }
        }

        public double PixelSpacing
        {
            get
            {
                return this.Slices[0].Image.ImageInfo.PixelSpacing;
            }
        }

        public double PixelSpacingH
        {
            get
            {
                return this.Slices[0].Image.ImageInfo.PixelSpacingH;
            }
        }

        public double PixelSpacingW
        {
            get
            {
                return this.Slices[0].Image.ImageInfo.PixelSpacingW;
            }
        }

        public double SliceSpacing
        {
            get
            {
                var slice0 = this.Slices[0];
                // Taken from the first two slices only, so the series needs at least two.
                // Positions 12.5 and 10.0 give 2.5.
                return Math.Abs(this.Slices[1].PositionZ - slice0.PositionZ);
            }
        }

        public double[] VoxelSize
        {
            get
            {
                // The order is column spacing, row spacing, slice spacing.
                return new[] { PixelSpacingW, PixelSpacingH, SliceSpacing };
            }
        }

        public double ZmmLength
        {
            get
            {
                // Abs makes the length independent of sort direction; first 100 and last 40 give
                // 60.
                return Math.Abs(this.LastLocation - this.FirstLocation);
            }
        }

        public int ImageCount
        {
            get
            {
                return this.Slices.Count;
            }
        }

        public DcmBitmap Thumnail
        {
            get
            {
                if (this.ImageCount == 0)
                    throw new DcmException(ErrorCode.InvalidPropertyCall, "以无影像序列尝试获取缩略图");
                DcmSlice slice = null;
                // Center with 5 images picks index 2, and with 4 images also index 2.
                if (ThumbnailPosition == ThumbnailPos.First)
                    slice = this.Slices[0];
                else if (ThumbnailPosition == ThumbnailPos.Center)
                    slice = this.Slices[this.ImageCount / 2];
                else if (ThumbnailPosition == ThumbnailPos.Last)
                    slice = this.Slices[this.ImageCount - 1];
                return slice.Image.GetBitmap();
            }

        }

        public DcmDisplayInfo DisplayInfo
        {
            get { return this._displayInfo; }
            set { this._displayInfo = value; }
        }

        public DcmImageInfo ImageInfo
        {
            get
            {
                return this._imageInfo;
            }

            private set
            {
                this._imageInfo = value;
            }
        }

        public bool IsMultiframe
        {
            get
            {
                return this._firstFrameFile.IsMultiFrame;
            }
        }

        public bool IsEnableMPR
        {
            get
            {
                // The cheap checks come first. ZmmLength is last because reading PositionZ can
                // throw, and any exception there yields false. For example, two slices at the same
                // position give length 0, so the result is false.
                if (this.Slices.Count < 2)
                    return false;
                if (PixelSpacingH == 0 || PixelSpacingW == 0)
                    return false;
                if (Plane == PlaneType.Undefined)
                    return false;

                try
                {
                    if (ZmmLength == 0)
                        return false;
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// 基于当前系列图像可用的颜色查阅表投影
        /// 即当前选定序列的第一帧图像是否支持应用颜色查阅表
        /// </summary>
        public bool EnableApplyPalette
        {
            get
            {
                if (this.Slices.Count == 0)
                    return false;
                return this.Slices[0].EnableApplyPalette;
            }
        }

        public DcmFile FirstFrameFile
        {
            get { return this._firstFrameFile; }
        }

        public DcmFile[] DcmFiles
        {
            get
            {
                // A multiframe file backs several slices, so each file is kept once by
                // SOPInstanceUID, in slice order.
                List<DcmFile> list = new List<DcmFile>();
                foreach (var f in this.Slices)
                {
                    if (!list.Any(dcm => dcm.SOPInstanceUID == f.File.SOPInstanceUID))
                    {
                        list.Add(f.File);
                    }
                }
                return list.ToArray();
            }
        }

        public List<DcmSlice> Slices
        {
            get { return this._slices; }
            private set { this._slices = value; }
        }

        public DataElement this[ushort group, ushort elemet]
        {
            get
            {
                return this._firstFrameFile[group, elemet];
            }
        }

        public DcmSlice this[int frame]
        {
            get
            {
                // Indexes by position in the current Slices order.
                return this.Slices[frame];
            }
        }

        #endregion

        public void SortByImagePositionPatientDescend()
        {
            // OrderByDescending builds a new list and keeps the earlier order of equal positions.
            // FrameNo is then rewritten through each slice onto its DcmImage to match the new
            // order.
            this.Slices = this.Slices.OrderByDescending(ct => ct.PositionZ).ToList();
            uint index = 0;
            foreach (var slice in this.Slices)
            {
                slice.FrameNo = index++;
            }
        }

        public void SortByImagePositionPatient()
        {
            this.Slices = this.Slices.OrderBy(ct => ct.PositionZ).ToList();
            uint index = 0;
            foreach (var slice in this.Slices)
            {
                slice.FrameNo = index++;
            }
        }

        public void Sort()
        {
            // Gives the same descending order as SortByImagePositionPatientDescend, but List.Sort
            // works in place and does not keep the order of equal positions.
            this.Slices.Sort((l, r) =>
            {
                double lp = l.PositionZ;
                double rp = r.PositionZ;
                if (lp == rp)
                    return 0;
                return lp > rp ? -1 : 1;
            });
            uint index = 0;
            foreach (var slice in this.Slices)
            {
                slice.FrameNo = index++;
            }
        }

        public IEnumerable<double> EnumPositionZ()
        {
            return Slices.Select(slice => slice.PositionZ);
        }

        public bool IsSameSeries(DcmSeries series)
        {
            return IsSameSeries(series.FirstFrameFile);
        }

        public bool IsSameSeries(DcmFile file)
        {
            // Every identity, size and plane field below must match the reference file exactly,
            // and a multiframe file is always refused.
            if (file.StudyInstanceUID != this._firstFrameFile.StudyInstanceUID)
                return false;
            if (file.StudyID != this._firstFrameFile.StudyID)
                return false;
            if (file.SeriesInstanceUID != this._firstFrameFile.SeriesInstanceUID)
                return false;
            if (file.PatientID != this._firstFrameFile.PatientID)
                return false;
            if (file.TransferSyntax != this._firstFrameFile.TransferSyntax)
                return false;
            if (file.Height != this._firstFrameFile.Height || file.Width != this._firstFrameFile.Width)
                return false;
            if (file.Plane != this._firstFrameFile.Plane)
                return false;
            if (file.IsMultiFrame)
                return false; //多帧的不能放在一个系列里
            return true;
        }

        /// <summary>
        /// 无论是多帧图像文件还是单帧图像文件
        /// 都在这个序列里添加n（>=1）个DcmSlice对象
        /// </summary>
        /// <param name="file"></param>
        public void Add(DcmFile file)
        {
            // A DcmException ends the add without rethrowing. Any frames of a multiframe file
            // added before it stay in the list.
            try
            {
                if (file.Plane != this.Plane)
                    return;
                if (file.IsMultiFrame)
                {
                    // A file with FrameCount 3 yields three slices that share the same DcmFile.
                    var frameCount = file.FrameCount;
                    for (uint j = 0; j < frameCount; j++)
                    {
                        DcmSlice slice = new DcmSlice(file, DcmImage.GetInstance(file, j));
                        this.Slices.Add(slice);
                    }
                }
                else
                {
                    this.Slices.Add(new DcmSlice(file, DcmImage.GetInstance(file)));
                }
                // After each add, the whole list is re-sorted by each image's FrameNo.
                this.Slices.Sort((l, r) => (int)(l.Image.FrameNo - r.Image.FrameNo));
            }
            catch (DcmException) { }
        }

        public IEnumerator GetEnumerator()
        {
            // Yields the slices as objects, in their current order.
            foreach (object obj in this.Slices)
                yield return obj;
        }

        public DataElement GetElement(ushort group, ushort element)
        {
            // Reads the reference file only. A missing or zero-length element gives null.
            DataElement item = this._firstFrameFile[group, element];
            if (item != null && item.Size != 0)
            {
                return item;
            }

            return null;
        }

        public string GetStringValue(ushort group, ushort element)
        {
            DataElement item = this.GetElement(group, element);
            if (item != null && item.Size != 0)
                return item.GetString();
            return null;
        }

        /// <summary>
        /// 获取一个DICOM序列对象
        /// 假设将这个DICOM序列重新排列成三维图像组
        /// 按照给定的坐标平面规定获取图像的大小
        /// Width为水平方向，Height为垂直方向
        /// </summary>
        /// <param name="type">坐标平面类型(横截面、冠状面、失状面)</param>
        public (double Width, double Height) GetImageSize(PlaneType type)
        {
            // Each call builds and disposes a DcmMPRImage over the whole series. GetSliceCount
            // does the same, so asking for both builds it twice.
            using (DcmMPRImage mprImage = new DcmMPRImage(type, this))
            {
                return (mprImage.Width, mprImage.Height);
            }
        }

        /// <summary>
        /// 获取按照给定的坐标平面重排此DICOM序列后
        /// 可找到的图像数量
        /// 此参数与GetImageSize成对使用以遍历重排的图层的大小
        /// </summary>
        /// <param name="type">坐标平面类型(横截面、冠状面、失状面)</param>
        public int GetSliceCount(PlaneType type)
        {
            using (DcmMPRImage mprImage = new DcmMPRImage(type, this))
            {
                return mprImage.SliceCount;
            }
        }

        private double GetNumericValue(int frame, ushort group, ushort element)
        {
            // Reads from the slice at list position frame. Before parsing, a missing element
            // throws ElementNotContain and an empty one throws InvalidDataLength.
            DataElement e = this.Slices[frame][group, element];

            if (e == null)
            {
                throw new DcmException(ErrorCode.ElementNotContain, "缺少切片位置参数");
            }

            if (e.Size == 0)
            {
                throw new DcmException(ErrorCode.InvalidDataLength, "没有设置有效的切片位置参数");
            }

            return e.GetDouble();
        }

        private static DcmImageInfo GetImageInfo(DcmFile file)
        {
            var infos = new DcmImageInfo(file);

            // The window is derived only when either value is 0. It uses the first frame's pixels,
            // each scaled by RescaleSlope and shifted by RescaleIntercept.
            if (infos.WL == 0 || infos.WW == 0)
            {
                var image = DcmImage.GetInstance(file);
                var doubles = image.RawBuffer.ToDouble().Select(o => o * image.ImageInfo.RescaleSlope + image.ImageInfo.RescaleIntercept);
                var max = 0.0;
                // max is kept at or above 0, and min at or below 0, so the window always covers 0.
                if (doubles.Max() > max)
                    max = doubles.Max();

                var min = 0.0;
                if (doubles.Min() < min)
                    min = doubles.Min();
                // Example: values from -1000 to 3000 give WW 4000 and WL 4000/2 - 1000 = 1000, the
                // midpoint. Values from 100 to 500 give max 500, min 0, WW 500 and WL 250.
                infos.WW = (max - min);
                infos.WL = (infos.WW / 2 - Math.Abs(min));
            }
            return infos;
        }

        /// <summary>
        /// Pairs one frame's image with its file. Tag reads go to the file, so frames of one
        /// multiframe file see the same tag values, including the same PositionZ.
        /// </summary>
        public class DcmSlice
        {
            public DcmSlice(DcmFile file, DcmImage image)
            {
                this.Image = image;
                this.File = file;
            }

            public DcmImage Image { get; private set; }

            public DcmFile File { get; private set; }

            public string SopInstacenUID
            {
                get
                {
                    return this.File.SOPInstanceUID;
                }
            }

            public bool EnableApplyPalette
            {
                get
                {
                    return Image.EnableApplyPalette;
                }
            }

            /// <summary>
            /// Reads and writes pass straight to the image, so renumbering a slice renumbers its
            /// DcmImage.
            /// </summary>
            public uint FrameNo
            {
                get
                {
                    return Image.FrameNo;
                }
                set
                {
                    Image.FrameNo = value;
                }
            }

            /// <summary>
            /// Axial takes z (index 2), coronal y (index 1) and sagittal x (index 0) of
            /// ImagePositionPatient. A missing or valueless element gives 0.0. An array whose
            /// length is not 3, or any other plane, throws.
            /// </summary>
            public double PositionZ
            {
                get
                {
                    double position = 0.0;
                    var pos = this[DcmTag.ImagePositionPatient.Group, DcmTag.ImagePositionPatient.Element]; //Origin Position  position[]
                    if (pos != null && pos.HasValue)
                    {
                        var positions = pos.GetDoubleArray();
                        if (positions.Length != 3)
                            throw new Exception("位置坐标系长度不为3");

                        if (this.File.Plane == PlaneType.Axial)//横截面
                            position = positions[2];
                        else if (this.File.Plane == PlaneType.Coronal)//冠状面
                            position = positions[1];
                        else if (this.File.Plane == PlaneType.Sagittal)//矢状面
                            position = positions[0];
                        else
                            throw new Exception("系列不支持当前平面类型重排");
                    }
                    return position;
                }
            }

            public DataElement this[ushort group, ushort element]
            {
                get
                {
                    return this.File[group, element];
                }
            }
        }

        /// <summary>
        /// Chooses which slice Thumnail renders.
        /// </summary>
        public enum ThumbnailPos
        {
            First,
            Center,
            Last
        }
    }
}
