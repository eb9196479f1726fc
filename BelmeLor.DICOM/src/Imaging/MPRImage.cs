/*
 * Reformats a loaded DICOM series into slices on a chosen plane and renders one slice at a time as
 * a bitmap. From the series' own plane and the requested one, the constructor works out the source
 * pixel size of a slice, its display size and the slice count. GetPlane fetches a slice buffer for
 * that plane from DcmImageBufferFactory and runs it through a display pipeline built from the
 * image info. It then wraps the padded pixels, with the slice position and location, in a
 * DcmMprPlane. Dispose or the finalizer zeroes the sizes and drops the series.
 */
using System;
using System.Collections.Generic;

using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.Imaging.Pipeline;


namespace BelmeLor.DICOM.Imaging
{
	/// <summary>
	/// DICOM MPR画像ファイル
	/// </summary>
  public class DcmMPRImage : IDisposable
  {

    // DICOMファイル読み込み領域
    private List<IDcmImageBuffer> _images;

    private DcmImageInfo _seriesInfo;
    private DcmImageInfo _info;

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="type"></param>
    /// <param name="series"></param>
    public DcmMPRImage(DcmFile.PlaneType type, DcmSeries series)
    {
      PlaneType = type;
      Series = series;
      // _seriesInfo supplies SamplesPerPixel for Stride and for the bitmap built in GetPlane.
      _seriesInfo = series.ImageInfo;

      if (series.Plane == DcmFile.PlaneType.Axial)
      {
        if (PlaneType == DcmFile.PlaneType.Coronal)
        {
          // A coronal cut of axial images takes one image row per slice, so there are
          // series.Height slices, each series.Width wide and ImageCount tall.
          int yMax = series.Height;

          _images = new List<IDcmImageBuffer>(yMax);

          for (int y = 0; y < yMax; y++)
            _images.Add(null);

          PixelWidth = Series.Width;
          PixelHeight = Series.ImageCount;
          PixelSpacingW = Series.PixelSpacingW;
          // Both spacings take the in-plane value PixelSpacingW, so a displayed pixel stands for
          // that distance in either direction.
          PixelSpacingH = Series.PixelSpacingW;
          PixelSpacing = Math.Max(PixelSpacingH, PixelSpacingW);

          Width = PixelWidth;
          // The display height is the stack depth in pixel units: slice spacing 2.0, pixel spacing
          // 0.5 and 101 images give 2.0 / 0.5 * 100 = 400 rows, truncated to an integer.
          Height = (int)(series.SliceSpacing / series.PixelSpacingW * (series.ImageCount - 1));
          SliceCount = series.Height;
        }
        else if (PlaneType == DcmFile.PlaneType.Sagittal)
        {
          // A sagittal cut takes one image column per slice. Its width runs along the image rows,
          // so PixelWidth is series.Height.
          int xMax = series.Width;

          _images = new List<IDcmImageBuffer>(xMax);

          for (int x = 0; x < xMax; x++)
            _images.Add(null);

          PixelWidth = Series.Height;
          PixelHeight = Series.ImageCount;
          PixelSpacingW = Series.PixelSpacingH;
          PixelSpacingH = Series.PixelSpacingH;
          PixelSpacing = Math.Max(PixelSpacingH, PixelSpacingW);

          Width = PixelWidth;
          double height = series.SliceSpacing / series.PixelSpacingH * (series.ImageCount - 1);
          Height = (int)height;
          SliceCount = series.Width;
        }
        else if (PlaneType == DcmFile.PlaneType.Axial)
        {
          int zMax = Series.ImageCount;

          _images = new List<IDcmImageBuffer>(zMax);

          for (int z = 0; z < zMax; z++)
            _images.Add(null);

          PixelWidth = Series.Width;
          PixelHeight = Series.Height;
          PixelSpacingW = Series.PixelSpacingW;
          PixelSpacingH = Series.PixelSpacingH;
          PixelSpacing = Math.Max(PixelSpacingH, PixelSpacingW);

          // Shrinks the finer axis so pixels come out square. Spacings of 0.5 across and 1.0 down
          // make PixelSpacing 1.0, so 512 by 512 pixels display as 256 by 512.
          Width = (int)(PixelWidth * (PixelSpacingW / PixelSpacing));
          Height = (int)(PixelHeight * (PixelSpacingH / PixelSpacing));
          SliceCount = series.ImageCount;
        }
      }
      else if (series.Plane == DcmFile.PlaneType.Coronal)
      {
        if (PlaneType == DcmFile.PlaneType.Coronal)
        {
          int zMax = Series.ImageCount;

          _images = new List<IDcmImageBuffer>(zMax);

          for (int z = 0; z < zMax; z++)
            _images.Add(null);

          PixelWidth = Series.Width;
          PixelHeight = Series.Height;
          PixelSpacingW = Series.PixelSpacingW;
          PixelSpacingH = Series.PixelSpacingH;
          PixelSpacing = Math.Max(PixelSpacingH, PixelSpacingW);

          Width = (int)(PixelWidth * (PixelSpacingW / PixelSpacing));
          Height = (int)(PixelHeight * (PixelSpacingH / PixelSpacing));
          SliceCount = series.ImageCount;
        }
        else if (PlaneType == DcmFile.PlaneType.Sagittal)
        {
          int xMax = series.Width;

          _images = new List<IDcmImageBuffer>(xMax);

          for (int x = 0; x < xMax; x++)
            _images.Add(null);

          // For coronal images the sagittal cut runs across the slices horizontally, so ImageCount
          // is the source width and the stack depth sets Width.
          PixelWidth = Series.ImageCount;
          PixelHeight = Series.Height;
          PixelSpacingW = Series.PixelSpacingH;
          PixelSpacingH = Series.PixelSpacingH;
          PixelSpacing = Math.Max(PixelSpacingH, PixelSpacingW);

          double width = series.SliceSpacing / series.PixelSpacingH * (Series.ImageCount - 1);
          Height = PixelHeight;
          Width = (int)width;
          SliceCount = series.Width;
        }
        else if (PlaneType == DcmFile.PlaneType.Axial)
        {
          // An axial cut of coronal images takes one image row per slice and is sized the same way
          // as the coronal cut of axial images.
          int yMax = series.Height;

          _images = new List<IDcmImageBuffer>(yMax);

          for (int y = 0; y < yMax; y++)
            _images.Add(null);

          PixelWidth = Series.Width;
          PixelHeight = Series.ImageCount;
          PixelSpacingW = Series.PixelSpacingW;
          PixelSpacingH = Series.PixelSpacingW;
          PixelSpacing = Math.Max(PixelSpacingH, PixelSpacingW);

          Width = PixelWidth;
          Height = (int)(series.SliceSpacing / series.PixelSpacingW * (series.ImageCount - 1));
          SliceCount = series.Height;
        }
      }

      // This is built from this instance once every size is set, and GetPlane passes it to the
      // pipeline factory and to the padding step.
      _info = new DcmImageInfo(this);
    }

    #region Public propert

    /// <summary>
    /// スライス数を取得
    /// </summary>
    public int SliceCount { get; private set; }

    /// <summary>
    /// 読み込みDICOM画像の平面を取得
    /// </summary>
    public DcmFile.PlaneType PlaneType { get; private set; }

    /// <summary>
    /// 平面画像のピクセルスパン
    /// </summary>
    public double PixelSpacing { get; private set; }

    /// <summary>
    /// 平面画像の横のピクセルスパン
    /// </summary>
    public double PixelSpacingW { get; private set; }

    /// <summary>
    /// 平面画像の縦ののピクセルスパン
    /// </summary>
    public double PixelSpacingH { get; private set; }

    /// <summary>
    /// 平面画像の横画素数を取得
    /// </summary>
    public int Width { get; private set; }

    /// <summary>
    /// 読み込みDICOM画像の横画素数を取得
    /// </summary>
    public int PixelWidth { get; private set; }

    /// <summary>
    /// 平面画像の縦画素数を取得
    /// </summary>
    public int Height { get; private set; }

    /// <summary>
    /// 読み込みDICOM画像の縦画素数を取得
    /// </summary>
    public int PixelHeight { get; private set; }


    /// <summary>
    /// 元となったシリーズ
    /// </summary>
    public DcmSeries Series { get; private set; }

    /// <summary>
    /// 平面画像1行のバイト幅を取得
    /// </summary>
    public int Stride
    {
      get
      {
        // The row width is Width times SamplesPerPixel, rounded up to a multiple of 4. Width 101
        // gives 104 with one sample, and 303 becomes 304 with three samples.
        return ((Width * _seriesInfo.SamplesPerPixel + 3) / 4) * 4;
      }
    }
    /// <summary>
    /// 回転表示からスライス番号を取得
    /// </summary>
    public int ToSliceNo(double normalizePos)
    {
      // Math.Round sends midpoints to the even number. With 2 slices, 0.5 gives 0.5 and rounds to
      // slice 0. With 101 slices, 0.333 gives slice 33.
      double value = Math.Clamp(normalizePos, 0.0, 1.0);
      // Maps 0.0 to the first slice and 1.0 to the last, rounding to the nearest slice;
      // out-of-range input is clamped first.
      return (int)Math.Round((SliceCount - 1) * value);
    }

    public double ToNormalizePosition(int sliceNo)
    {
      // Divides by SliceCount - 1, the inverse of ToSliceNo, so the last slice maps to 1.0; a
      // single slice maps to 0.0.
      return Math.Clamp((double)sliceNo / Math.Max(SliceCount - 1, 1), 0.0, 1.0);
    }

    ~DcmMPRImage()
    {
      Release();
    }

    /// <summary>
    /// 破棄処理
    /// </summary>
    public void Dispose()
    {
      // After this Series is null, so GetPlane must not be called again.
      Release();

      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// 破棄処理
    /// </summary>
    void Release()
    {
      // _images is checked for null, so calling Release again only resets values that are already
      // zero.
      if (_images != null)
        _images.Clear();

      _images = null;
      PixelSpacingW = 0;
      PixelSpacingH = 0;
      Width = 0;
      PixelWidth = 0;
      Height = 0;
      PixelHeight = 0;
      Series = null;
    }

    #endregion

    // -------------------------------------------------------------

    #region Public method

    /// <summary>
    /// 表示情報を取得
    /// </summary>
    /// <param name="display"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public DcmMprPlane GetPlane(DcmDisplayInfo display, int pos)
    {
      // pos is the slice index, 0 to SliceCount - 1. With slice spacing 2.0 on the series' own
      // plane, pos 10 lies at 20.0. On a cross plane with PixelSpacing 0.5, pos 10 lies at 5.0.
      IDcmImageBuffer buffer = GetBuffer(Series, pos);

      IPipeline pipe = PipelineFctory.GetInstance(_info, display);

      // The bitmap carries both the display size Width by Height and the source size PixelWidth by
      // PixelHeight.
      DcmBitmap bitmap = new DcmBitmap(DcmImage.GetPaddingPixels(buffer.GetPixels(pipe), _info), _seriesInfo.SamplesPerPixel, Width, Height, PixelWidth, PixelHeight);

      // Slice location is pos times the slice spacing on the series' own plane, else times the
      // larger pixel spacing.
      return new DcmMprPlane(PlaneType, bitmap, (PlaneType == Series.Plane ? Series.SliceSpacing : PixelSpacing) * pos, pos);
    }

    #endregion

    // ------------------------------------------------------------

    #region Private method

    IDcmImageBuffer GetBuffer(DcmSeries series, int pos)
    {
      // The buffer stays null for any plane type other than the three handled here, and GetPlane
      // needs a non-null buffer.
      IDcmImageBuffer buffer = null;

      if (PlaneType == DcmFile.PlaneType.Coronal)
      {
        buffer = DcmImageBufferFactory.GetCoronalBuffer(Series, pos);
      }
      else if (PlaneType == DcmFile.PlaneType.Sagittal)
      {
        buffer = DcmImageBufferFactory.GetSaggitalBuffer(Series, pos);
      }
      else if (PlaneType == DcmFile.PlaneType.Axial)
      {
        buffer = DcmImageBufferFactory.GetAxialBuffer(Series, pos);
      }

      return buffer;
    }

    #endregion
  }

  /// <summary>
  /// MPR画像のデータ(1Sliceごとに配置)
  /// </summary>
  public class DcmMprPlane
  {
    // ------------------------------------------------

    #region Constructor

    public DcmMprPlane(DcmFile.PlaneType type, DcmBitmap bitmap, double location, int position)
    {
      // Position is the slice index passed to GetPlane, and SliceLoacation is its distance
      // computed there.
      PlaneType = type;
      Image = bitmap;
      SliceLoacation = location;
      Position = position;
    }

    #endregion
    // ------------------------------------------------

    #region Public properties

    public DcmFile.PlaneType PlaneType { get; private set; }

    // ピクセルデータ
    public DcmBitmap Image { get; private set; }

    // スライスロケーション情報
    public double SliceLoacation { get; private set; }

    // 画像位置（0～FrameSize-1)
    public int Position { get; private set; }

    #endregion



  }

}
