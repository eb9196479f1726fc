/*
 * Maps 8-bit display values through a gamma curve held in a 256-entry table. The gamma and the
 * table are static, so all instances share them, and setting Value on one changes what Convert
 * returns for every instance. Value clamps to GammaMin..GammaMax before storing. Setting Gamma
 * directly stores and tabulates without clamping.
 */
using System;


namespace BelmeLor.DICOM.Imaging.LUT
{
	/// <summary>
	/// モニタLUT
	/// </summary>
  /// <remarks>
  /// パーセプションLUT
  /// </remarks>
  public class PerceptionLUT : ILUT
  {
    #region Constructor

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="gamma"></param>
    public PerceptionLUT(double gamma)
    {
      Value = gamma;
    }

    /// <summary>
    /// コンストラクタ　
    /// </summary>
    public PerceptionLUT()
    {
      // The first instance built this way finds the table null and fills it for the current gamma,
      // 1.0 unless changed, which maps each index to itself.
      Value = Gamma;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="lut"></param>
    public PerceptionLUT(PerceptionLUT lut)
    {
      Value = lut.Value;
    }

    #endregion

    // -------------------------------------------

    #region Public Property

    /// <summary>
    /// γ最小値
    /// </summary>
    public static double GammaMin = 0.3;

    /// <summary>
    /// γ最大値
    /// </summary>
    public static double GammaMax = 3.0;

    /// <summary>
    /// γ
    /// </summary>
    static double _gamma = 1.0;

    /// <summary>
    /// γテーブル
    /// </summary>
    static byte[] _LUT = null;

    /// <summary>
    /// γ値の取得、設定
    /// </summary>
    public static double Gamma
    {
      get { return _gamma; }
      set
      {
        _gamma = value;

        _LUT = new byte[256];

        for (int index = 0; index < 256; index++)
        {
          // Each entry is 255 * (index / 255)^(1 / gamma), rounded. With gamma 2.2, index 128 maps
          // to 186, so gammas above 1 brighten midtones.
          _LUT[index] = (byte)Math.Min(255, (int)(255 * Math.Pow(index / 255.0, 1.0 / _gamma) + 0.5));
        }
      }
    }

    /// <summary>
    /// 値を取得、設定
    /// </summary>
    public double Value
    {
      get { return PerceptionLUT.Gamma; }

      set
      {
        // The table is rebuilt only when the value differs from the stored gamma or no table
        // exists yet. A request of 5.0 is stored as 3.0.
        if (PerceptionLUT.Gamma != value || _LUT == null)
        {
          if (value < GammaMin)
            value = GammaMin;
          if (value > GammaMax)
            value = GammaMax;

          PerceptionLUT.Gamma = value;

          _LUT = new byte[256];

          for (int index = 0; index < 256; index++)
          {
            _LUT[index] = (byte)Math.Min(255, (int)(255 * Math.Pow(index / 255.0, 1.0 / Gamma) + 0.5));
          }
        }
      }
    }

    #endregion

    // -------------------------------------------

    #region Public method

    /// <summary>
    /// 変換
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public int Convert(int value)
    {
      // value must lie in 0 to 255, the table's index range.
      return _LUT[value];
    }

    #endregion
  }

}
