namespace BelmeLor.DICOM.Imaging
{
	/// <summary>
	/// RAW画像保存用
	/// </summary>
  /// <typeparam name="T"></typeparam>
  public class RawBuffer<T>
  {
    /// <summary>
    /// Static and shared by every RawBuffer of each element type.
    /// </summary>
    public static int OffsetSize = 4;

    #region Constructor

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="images"></param>
    /// <param name="row"></param>
    /// <param name="column"></param>
    public RawBuffer(T[] images, int row, int column)
    {
      Images = images;
      Row = row;
      Column = column;
      // Length comes from the given dimensions, not from the array, so it can differ from
      // Images.Length if the two disagree.
      Length = row * column;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// 画素の行数を取得
    /// </summary>
    public int Row { get; private set; }

    /// <summary>
    /// 画素の列数を取得
    /// </summary>
    public int Column { get; private set; }

    /// <summary>
    /// 画素データ配列長を取得
    /// </summary>
    public int Length { get; private set; }

    /// <summary>
    /// 現在のRAW画像画素を取得
    /// </summary>
    public T[] Images { get; private set; }

    /// <summary>
    /// 現在のRAW画像画素を取得
    /// </summary>
    public T this[int index] { get { return Images[index]; } }
    #endregion
  }

}
