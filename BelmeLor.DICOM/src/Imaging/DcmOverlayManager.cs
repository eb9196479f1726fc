using System;
using System.Collections.Generic;

using BelmeLor.DICOM.IO;


namespace BelmeLor.DICOM.Imaging
{
	/// <summary>
	/// DICOMオーバーレイマネージャ
	/// </summary>
  public class DcmOverlayManager
  {
		// ------------------------------------------------------------

	  #region Constructor

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="file"></param>
	  public DcmOverlayManager(DcmFile file)
    {
      // Overlays use the even groups only, so with MaxOverlay 16 this scans 0x6000 through 0x601E.
      for (ushort group = 0x6000; group < 0x6000 + MaxOverlay * 2; group += 2)
      {
        if (file[group] == null)
          continue;

        // The list is created on the first group found, so it may stay empty if every overlay in
        // it fails to load.
        if (_overlays == null)
          _overlays = new List<DcmOverlay>();

        // An overlay that fails validation is skipped so one bad group does not stop the others
        // from loading.
        try
        {
          DcmOverlay overlay = new DcmOverlay(group, file);

          _overlays.Add(overlay);
        }
        catch (Exception)
        {
          //  無視 
        }
      }
    }

    #endregion

    // -------------------------------------------------------------

    #region Public propertie

		/// <summary>
		/// 最大オーバーレイ数
		/// </summary>
    public static int MaxOverlay = 16;

    /// <summary>
    /// オーバーレイ所持有無を取得
    /// </summary>
    public bool HaveOverlay
    {
      // True only when at least one overlay was built successfully.
      get
      {
        return _overlays != null && _overlays.Count != 0;
      }
    }

    #endregion

    #region Public method

    /// <summary>
    /// 画素位置がオーバーレイ画素か判定
    /// </summary>
    /// <param name="frameNO"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool IsOverlayPixel(uint frameNO, int pos)
    {
      // Callers must check HaveOverlay first; with no overlay groups the list is null and this
      // loop throws.
      foreach (DcmOverlay overlay in _overlays)
      {
        // An overlay covers NumberOfFrames frames from its FrameNo on, each frame's bits following
        // the previous frame's.
        if (frameNO >= overlay.FrameNo && frameNO < overlay.FrameNo + overlay.NumberOfFrames)
        {
          // pos is a flat index into the frame's overlay bits, row * Columns + column, and must be
          // below the bit count.
          if (overlay[(int)(frameNO - overlay.FrameNo) * overlay.Rows * overlay.Columns + pos])
            return true;
        }
      }

      return false;
    }


    #endregion

    // ---------------------------------------------------------

    #region Defind private members

    List<DcmOverlay> _overlays = null;

    #endregion

  }

}
