/*
 * Applies the linear rescale value * RescaleSlope + RescaleIntercept to pixel values, and skips
 * the arithmetic when the pair is slope 1 with intercept 0. Both property setters recompute
 * _needsConversion, so the flag matches the current pair however it was set.
 */
namespace BelmeLor.DICOM.Imaging.LUT
{
	/// <summary>
	/// モダリティLUT
	/// </summary>
  public class ModalityLUT : ILUT
  {
    #region Constructor

    /// <summary>
    /// コンストラクター
    /// </summary>
    public ModalityLUT()
    {
      RescaleIntercept = 0.0;
      RescaleSlope = 1.0;
      _needsConversion = false;
    }

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="intercept"></param>
    /// <param name="slope"></param>
    public ModalityLUT(double intercept, double slope)
    {
      // The intercept setter runs first and sees the slope field's initial 1.0. The slope setter
      // then recomputes the flag with the real pair.
      RescaleIntercept = intercept;
      RescaleSlope = slope;
      _needsConversion = RescaleIntercept != 0 || RescaleSlope != 1.0;
    }

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="lut"></param>
    public ModalityLUT(ModalityLUT lut)
    {
      // Copies both values, so later changes to either instance leave the other unchanged.
      RescaleIntercept = lut.RescaleIntercept;
      RescaleSlope = lut.RescaleSlope;
      _needsConversion = RescaleIntercept != 0 || RescaleSlope != 1.0;
    }

    #endregion

    // ------------------------------------------------------

    #region Public Property

    /// <summary>
    /// 切片を取得、設定
    /// </summary>
    public double RescaleIntercept
    {
      get { return _rescaleIntercept; }
      set { _rescaleIntercept = value; _needsConversion = _rescaleIntercept != 0 || _rescaleSlope != 1.0; }
    }

    /// <summary>
    /// 傾きを取得、設定
    /// </summary>
    public double RescaleSlope
    {
      get { return _rescaleSlope; }
      set { _rescaleSlope = value; _needsConversion = _rescaleIntercept != 0 || _rescaleSlope != 1.0; }
    }

    #endregion

    // ------------------------------------------------------

    #region Public method

    /// <summary>
    /// 画素値をモダリティLUTで変換
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public int Convert(int value)
    {
      if (!_needsConversion)
        return value;

      // The cast truncates toward zero. Slope 1 with intercept -1024 turns 1000 into -24. Slope
      // 0.5 turns 3 into 1 and -3 into -1.
      return (int)((value * RescaleSlope) + RescaleIntercept);
    }

    #endregion

    // ------------------------------------------------------
    #region Private members

    /// <summary>
    /// RescaleIntercept
    /// </summary>
    private double _rescaleIntercept;

    /// <summary>
    /// RescaleSlope
    /// </summary>
    private double _rescaleSlope = 1.0;

    /// <summary>
    /// 変換が必要な場合
    /// </summary>
    private bool _needsConversion = false;

    #endregion

  }

}
