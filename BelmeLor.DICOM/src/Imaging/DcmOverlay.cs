using System.Collections;

using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.IO;


namespace BelmeLor.DICOM.Imaging
{

	/// <summary>
  /// DICOMオーバーレイ
  /// </summary>
  public class DcmOverlay
  {

    // -------------------------------------------------------------

    #region Constructor

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="group"></param>
    /// <param name="file"></param>
    public DcmOverlay(ushort group, DcmFile file)
    {
      // Overlays live in repeating groups, so every element below is read from this group rather
      // than a fixed one.
      Group = group;

      Rows = file[group, 0x0010].GetInt();
      Columns = file[group, 0x0011].GetInt();

      // The overlay must match the image rows and columns exactly; a differently sized overlay is
      // rejected instead of being scaled or clipped.
      if (file[DcmTag.Rows.Group, DcmTag.Rows.Element].GetInt() != Rows || file[DcmTag.Columns.Group, DcmTag.Columns.Element].GetInt() != Columns)
        throw new DcmImageException(ErrorCode.UnsupportedImageFormat, "Invalid overlay image");

      // Origin is read as two shorts, X first then Y; fewer than two values throws an index
      // exception, which the manager swallows.
      short[] values = file[group, 0x0050].GetShortArray();
      OrgX = values[0];
      OrgY = values[1];

      BitsAllocated = file[group, 0x0100].GetInt();

      // Only 1-bit overlays are accepted, so each pixel maps to exactly one bit in the bit array
      // below.
      if (BitsAllocated != 1)
        throw new DcmImageException(ErrorCode.UnsupportedImageFormat, "Invalid overlay image bits allocated");

      BitPosition = file[group, 0x0102].GetInt();

      // The type string is trimmed before comparison, so padded values such as "G " still match.
      string typename = GetString(file, group, 0x0040);

      // Any type other than "G" or "R", including a missing element (null), throws.
      if (typename == "G")
        Type = DcmOverlayType.Graphics;
      else if (typename == "R")
        Type = DcmOverlayType.ROI;
      else
        throw new DcmImageException(ErrorCode.UnsupportedImageFormat, $"Invalid overlay image type({typename})");

      Description = GetString(file, group, 0x0022);
      Subtype = GetString(file, group, 0x0045);
      Label = GetString(file, group, 0x1500);

      // Both are optional; a missing one means a single frame laid over the image's first frame
      // (origin 1), which FrameNo holds counted from 0.
      NumberOfFrames = file[group, 0x0015]?.GetInt() ?? 1;
      ImageFrameOrigin = file[group, 0x0051]?.GetInt() ?? 1;
      FrameNo = (uint)(ImageFrameOrigin - 1);

      // BitArray takes bits least significant first within each byte, so pixel 0 is bit 0 of byte
      // 0 and pixel 9 is bit 1 of byte 1.
      _bits = new BitArray(file[group, 0x3000].Values);
    }

    #endregion

    // -------------------------------------------------------------

    #region Public property

    /// <summary>
    /// オーバーレイグループ番号を取得
    /// </summary>
    public ushort Group { get; private set; }

    /// <summary>
    /// オーバーレイ行数を取得
    /// </summary>
    public int Rows { get; private set; }

    /// <summary>
    /// オーバーレイ列数を取得
    /// </summary>
    public int Columns { get; private set; }

    /// <summary>
    /// オーバーレイ原点Xを取得
    /// </summary>
    public int OrgX { get; private set; }

    /// <summary>
    /// オーバーレイ原点Yを取得
    /// </summary>
    public int OrgY { get; private set; }

    /// <summary>
    /// オーバーレイビット数を取得
    /// </summary>
    public int BitsAllocated { get; private set; }

    /// <summary>
    /// オーバーレイ格納ビット位置を取得
    /// </summary>
    public int BitPosition { get; private set; }

    /// <summary>
    /// オーバーレイタイプハ取得
    /// </summary>
    public DcmOverlayType Type { get; private set; }

    /// <summary>
    /// オーバーレイ説明文を取得
    /// </summary>
    public string Description { get; private set; }

    /// <summary>
    /// オーバーレイサブタイプを取得
    /// </summary>
    public string Subtype { get; private set; }

    /// <summary>
    /// オーバーレイラベルを取得
    /// </summary>
    public string Label { get; private set; }

    /// <summary>
    /// オーバーレイフレーム数を取得
    /// </summary>
    public int NumberOfFrames { get; private set; }

    /// <summary>
    /// フレームのオーバーレイ位置を取得
    /// </summary>
    public int ImageFrameOrigin { get; private set; }

    /// <summary>
    /// フレーム番号を取得
    /// </summary>
    public uint FrameNo { get; private set; }

    /// <summary>
    /// 画素がオーバーレイか判定
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool this[int pos] { get { return _bits[pos]; } }

    #endregion

    // -------------------------------------------------------------------

    #region Private method

    /// <summary>
    /// オーバーレイの文字列を取得
    /// </summary>
    /// <param name="file"></param>
    /// <param name="group"></param>
    /// <param name="elem"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    private string GetString(DcmFile file, ushort group, ushort elem, string defaultValue = null)
    {
      // A missing element returns the default (null unless given); a present but blank one returns
      // an empty string, so the two cases stay distinguishable.
      DataElement element = file[group, elem];

      if (element == null)
        return defaultValue;

      string result = element.GetString().Trim();

      if (string.IsNullOrEmpty(result))
        return string.Empty;

      return result;
    }

    #endregion

		// -------------------------------------------------------
		// Define enumrations

		public enum DcmOverlayType
		{
			Graphics,
			ROI
		}


	  // -------------------------------------------------------
		// Defind private members

		BitArray _bits = null;
  }

}
