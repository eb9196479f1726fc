using System.Collections.Generic;
using System.Linq;

using BelmeLor.DICOM.Common;


namespace BelmeLor.DICOM.Imaging
{
	/// <summary>
  /// DICOM画像バッファ
  /// </summary>
  public class DcmShortImageBuffer : IDcmImageBuffer
  {
    // ---------------------------------------------------------------
    #region Constructor

    /// <summary>
    /// コンストラクター
    /// </summary>
    internal DcmShortImageBuffer()
    {
      // 何もしない
    }

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="raw"></param>
    /// <param name="row"></param>
    /// <param name="column"></param>
    public DcmShortImageBuffer(short[] raw, int row, int column)
    {
      _buffers = new RawBuffer<short>(raw, row, column);
    }

    #endregion

    #region Public properties

    /// <summary>
    /// 行数を取得
    /// </summary>
    public int Row { get { return _buffers.Row; } }

    /// <summary>
    /// 列数を取得
    /// </summary>
    public int Column { get { return _buffers.Column; } }

    /// <summary>
    /// バッファサイズを取得
    /// </summary>
    public int Length { get { return _buffers.Length; } }

    /// <summary>
    /// 未知形式
    /// </summary>
    public RawBuffer<short> Buffers { get { return _buffers; } }

    #endregion

    // --------------------------------------------------------

    #region Public method
    /// <summary>
    /// バッファ取得
    /// </summary>
    /// <param name="info"></param>
    /// <param name="decodeBytes"></param>
    public void Load(DcmImageInfo info, byte[] decodeBytes)
    {
      int index;

      short raw;

      int l;

      short[] buffer = null;

      l = decodeBytes.Length;

      switch (info.BitsAllocated)
      {
        case 16:
          // Two bytes make one sample, and the integer division drops an odd trailing byte, so 5
          // bytes give 2 samples.
          l = l / 2;
          buffer = new short[l];

          for (index = 0; index < l; index++)
          {
            short value = 0;

            if (info.SwapBytes)
            {
              // SwapBytes reads the first byte as the high byte, so bytes 0x01, 0x80 give 0x0180 =
              // 384. The other branch gives 0x8001, which the cast to short turns into -32767.
              value = (short)(((decodeBytes[2 * index + 0] & 0xFF) << 8) | ((decodeBytes[2 * index + 1] & 0xFF) << 0));
            }
            else
            {
              value = (short)(((decodeBytes[2 * index + 1] & 0xFF) << 8) | ((decodeBytes[2 * index + 0] & 0xFF) << 0));
            }

            buffer[index] = value;
          }
          break;

        case 12:
          // Every three bytes hold two samples. The loop stops at the first group with fewer than
          // three bytes left, so those trailing bytes are dropped.
          List<short> tmpbf = new List<short>(l);

          for (index = 0; index < l; index++)
          {
            if (3 * index + 2 >= decodeBytes.Length) break;

            byte byte1 = decodeBytes[3 * index + 0];
            byte byte2 = decodeBytes[3 * index + 1];
            byte byte3 = decodeBytes[3 * index + 2];

            raw = 0;
            if (info.SwapBytes)
            {
              // Bytes 0x34, 0x12, 0xAB give 0x234 from byte1 and the low nibble of byte2, then
              // 0xAB1 from the high nibble of byte2 and byte3. Values stay within 0 to 4095, so no
              // sample turns negative.
              raw = (short)(byte1 | ((byte2 & 0x0f) << 8));
              tmpbf.Add(raw);

              raw = (short)(((byte2 & 0xf0) >> 4) | (byte3 << 4));
              tmpbf.Add(raw);
            }
            else
            {
              raw = (short)(((byte2 & 0x0f) << 8) | byte1);
              tmpbf.Add(raw);

              raw = (short)((byte3 << 4) | ((byte2 & 0xf0) >> 4));
              tmpbf.Add(raw);
            }
          }
          buffer = tmpbf.ToArray();
          break;

        default:
          throw new DcmImageException(ErrorCode.UnsupportedImageFormat, string.Format("Not bits allocatetd({0}) for data", info.BitsAllocated), info);
      }

      if (buffer == null)
      {
        throw new DcmImageException(ErrorCode.UnsupportedImageFormat, "Failed to decode image data.", info);
      }

      // The row count comes from info.Height and the column count from info.Width.
      _buffers = new RawBuffer<short>(buffer, info.Height, info.Width);
    }


    public IEnumerable<double> ToDouble()
    {
      return _buffers.Images.Select(e => (double)e);
    }

    #endregion

    // --------------------------------------------------------

    #region Defind private members

    RawBuffer<short> _buffers = null;

    #endregion
  }

}
