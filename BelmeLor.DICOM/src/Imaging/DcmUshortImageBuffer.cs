using System.Collections.Generic;
using System.Linq;

using BelmeLor.DICOM.Common;


namespace BelmeLor.DICOM.Imaging
{
	/// <summary>
  /// DICOM画像バッファ(符号なし)
  /// </summary>
  public class DcmUshortImageBuffer : IDcmImageBuffer
  {
    // ---------------------------------------------------------------
    #region Constructor

    /// <summary>
    /// コンストラクター
    /// </summary>
    internal DcmUshortImageBuffer()
    {
      // 何もしない
    }

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="raw"></param>
    /// <param name="row"></param>
    /// <param name="column"></param>
    public DcmUshortImageBuffer(ushort[] raw, int row, int column)
    {
      _buffers = new RawBuffer<ushort>(raw, row, column);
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
    /// 画素バッファを取得
    /// </summary>
    public RawBuffer<ushort> Buffers { get { return _buffers; } }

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

      ushort raw;

      int l;

      ushort[] buffer = null;

      l = decodeBytes.Length;

      switch (info.BitsAllocated)
      {
        case 16:
          // Each sample takes two bytes, and integer division ignores an odd last byte, so 7 bytes
          // give 3 samples.
          l = l / 2;
          buffer = new ushort[l];

          for (index = 0; index < l; index++)
          {
            ushort value = 0;

            if (info.SwapBytes)
            {
              // With SwapBytes the first byte is the high byte, so bytes 0x01, 0x80 give 0x0180 =
              // 384. Without it they give 0x8001 = 32769, which stays positive as a ushort.
              value = (ushort)(((decodeBytes[2 * index + 0] & 0xFF) << 8) | ((decodeBytes[2 * index + 1] & 0xFF) << 0));
            }
            else
            {
              value = (ushort)(((decodeBytes[2 * index + 1] & 0xFF) << 8) | ((decodeBytes[2 * index + 0] & 0xFF) << 0));
            }

            buffer[index] = value;
          }
          break;

        case 12:
          // Decoding works on whole three-byte groups and stops once fewer than three bytes
          // remain, so a partial group at the end is left out.
          List<ushort> tmpbf = new List<ushort>(l);

          for (index = 0; index < l; index++)
          {
            if (3 * index + 2 >= decodeBytes.Length) break;

            byte byte1 = decodeBytes[3 * index + 0];
            byte byte2 = decodeBytes[3 * index + 1];
            byte byte3 = decodeBytes[3 * index + 2];

            raw = 0;
            if (info.SwapBytes)
            {
              // Bytes 0x34, 0x12, 0xAB decode to 0x234 (byte1 plus the low nibble of byte2) and
              // 0xAB1 (the high nibble of byte2 plus byte3 shifted up). Every value fits in 0 to
              // 4095.
              raw = (ushort)(byte1 | ((byte2 & 0x0f) << 8));
              tmpbf.Add(raw);

              raw = (ushort)(((byte2 & 0xf0) >> 4) | (byte3 << 4));
              tmpbf.Add(raw);
            }
            else
            {
              raw = (ushort)(((byte2 & 0x0f) << 8) | byte1);
              tmpbf.Add(raw);

              raw = (ushort)((byte3 << 4) | ((byte2 & 0xf0) >> 4));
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

      // info.Height becomes the row count and info.Width the column count of the new buffer.
      _buffers = new RawBuffer<ushort>(buffer, info.Height, info.Width);
    }


    public IEnumerable<double> ToDouble()
    {
      // The sample array is fetched at call time, while the conversion to double runs lazily
      // during enumeration.
      return _buffers.Images.Select(e => (double)e);
    }

    #endregion

    // --------------------------------------------------------

    #region Defind private members

    RawBuffer<ushort> _buffers = null;

    #endregion
  }

}
