/*
 * Holds one DICOM data element (its dictionary tag entry, VR, byte order, and either raw value
 * bytes or a list of sequence items) and converts between those bytes and typed .NET values. The
 * static GetElement reads one element from a stream. It calls GetSequence and GetSequenceItem,
 * which call GetElement again for nested elements, and GetPixelData for pixel fragments. Write and
 * GetElementLength turn the element back into bytes under a given transfer syntax. Every typed
 * setter ends in the Values setter, which wraps the bytes using the element's current Endian and
 * Vr, so each constructor sets those two before any value is stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Globalization;
using System.IO;
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data.VRValues;
using BelmeLor.DICOM.IO;

namespace BelmeLor.DICOM.Data
{
    /// <summary>
    /// Dicomのデータ要素
    /// </summary>
    public class DataElement
    {
        #region 定数

        /// <summary>
        /// 値を区切る文字
        /// </summary>
        private static readonly char SplitChar = '\\';

        /// <summary>
        /// 値を連結する文字
        /// </summary>
        private static readonly string JoinChars = "\\";

        #endregion

        #region メンバ

        /// <summary>
        /// タグ情報
        /// </summary>
        private DcmDictionary.Tag _Tag;
        /// <summary>
        /// Dictionary entry behind this element. Group, Element, Vm, Description and IsRetiredTag
        /// all read through it. Constructors either take it from DcmDictionary, build a fresh Tag
        /// when the lookup returns null, or throw when no entry exists.
        /// </summary>
        private DcmDictionary.Tag myTag {
            get { return _Tag; }
            set { _Tag = value; }
        }

        /// <summary>
        /// グループ
        /// </summary>
        public ushort Group
        {
            get { return myTag.Group; }
        }

        /// <summary>
        /// エレメント
        /// </summary>
        public ushort Element
        {
            get { return myTag.Element; }
        }

        // バッファ長
        public int _SQValueLength = -1;

        /// <summary>
        /// Value領域のサイズ
        /// </summary>
        public int Size
        {
            // For SQ the length is the stored _SQValueLength, not something measured from
            // Sequence. It starts at -1, comes from the sequence constructor's size argument, or
            // is recomputed by UpdateSQBufferSize. For every other VR it is the byte count of
            // Values, and -1 means no value has been stored.
            get
            {
                if (Vr == VR.SQ)
                {
                    return _SQValueLength;
                }
                else
                {
                    if (Values != null)
                    {
                        return Values.Length;
                    }
                    return -1;
                }
            }
        }

        /// <summary>
        /// バリュー
        /// </summary>
        private DcmStream _Value;
        /// <summary>
        /// Reading returns the bytes of the wrapped DcmStream, or null before any value is set.
        /// Writing wraps the array in a new DcmStream using the current Endian and Vr.PaddingValue,
        /// so Vr and Endian must already be set. Assigning null clears the value, and Size for a
        /// non-SQ element returns to -1.
        /// </summary>
        public byte[] Values
        {
            get { return _Value?.Bytes; }
            set
            {
                if (value == null)
                {
                    _Value = null;
                    return;
                }
                _Value = new DcmStream(value, this.Endian, Vr.PaddingValue);
            }
        }
        
        /// <summary>
        /// 何か値がセットされているかを返す
        /// </summary>
        public bool HasValue
        {
            // An SQ counts as having a value only when it holds at least one item, and Sequence
            // must be non-null here. Any other VR needs a Size that is neither -1 (never set) nor
            // 0 (empty).
            get
            {
                if (Vr == VR.SQ)
                {
                    return (Sequence.Count != 0);
                }
                return (Size != -1 && Size != 0);
            }
        }

        /// <summary>
        /// シーケンスプロパティ
        /// </summary>
        private List<SequenceItem> _Sequence;
        /// <summary>
        /// Holds the items of an SQ element, or the fragments of encapsulated pixel data, in the
        /// order they were read or added. It stays null for other elements unless a constructor or
        /// AddSequenceItem creates it.
        /// </summary>
        public List<SequenceItem> Sequence
        {
            get { return _Sequence; }
            set { _Sequence = value; }
        }

        /// <summary>
        /// 廃止された属性?
        /// </summary>
        public bool IsRetiredTag
        {
            get { return myTag.Retired; }
        }

        /// <summary>
        /// バリュー・レプレゼンテーション
        /// </summary>
        private VR _Vr;
        /// <summary>
        /// Fixed at construction through SetVr. The typed getters and setters check it before
        /// touching the bytes, and the Values setter takes its padding value from it.
        /// </summary>
        public VR Vr
        {
            get { return _Vr; }
        }

        private void SetVr(VR value) {
            _Vr = value;
        }

        //// <summary>
        /// Value・マルチ・プライシティ
        /// </summary>
        public VM Vm
        {
            // Multiplicity comes from the dictionary tag, not from the stored bytes. The
            // single-value and array accessors therefore decide by the dictionary entry, even when
            // the stored value holds only one item.
            get { return this.myTag.Vm; }
        }

        /// <summary>
        /// マルチ・プライシティ?
        /// </summary>
        public bool Multiplicity
        {
            get { return Vm.Multiplicity;}
        }

        /// <summary>
        /// 詳細情報
        /// </summary>
        public string Description
        {
            get { return myTag.Description; }
        }

        /// <summary>
        /// プライベートタグ?
        /// </summary>
        public bool IsPrivateTag
        {
            // Decided from the group number alone.
            get { return DcmDictionary.IsPrivateTag(Group); }
        }

        /// <summary>
        /// シーケンスタグ?
        /// </summary>
        public bool IsSequenceTag
        {
            // Encapsulated pixel data keeps its fragments as items too, but is no sequence.
            get { return Vr == VR.SQ && this.Sequence?.Any() == true; }
        }

        /// <summary>
        /// Set once at construction from the group and element pair, except that the sequence and
        /// date-range constructors force it to false. When true, reading, writing and length
        /// calculation take the pixel-data path.
        /// </summary>
        private bool _IsPixcelData;
        /// <summary>
        /// PixcelDataのタグか?
        /// </summary>
        public bool IsPixcelData
        {
            get { return _IsPixcelData; }
        }

        private void SetIsPixcelData(bool value)
        {
            _IsPixcelData = value;
        }

        /// <summary>
        /// Value部のエンディアン
        /// </summary>
        private DcmStream.eEndian _Endian;
        /// <summary>
        /// Byte order of the value bytes, taken from the transfer syntax or from a source element
        /// at construction. Numeric setters compare it with the machine's order to decide whether
        /// to reverse bytes.
        /// </summary>
        public DcmStream.eEndian Endian
        {
            get { return _Endian; }
        }

        private void SetEndian(DcmStream.eEndian value)
        {
            _Endian = value;
        }

        private string _Charset;
        /// <summary>
        /// Character set name used by GetString, SetString and SetStringArray when the VR's text is
        /// encoded. Only the copy constructor carries it over, so on a newly built element it must
        /// be assigned before such text is read or written.
        /// </summary>
        public string Charcterset
        {
            get { return _Charset; }
            set { _Charset = value; }
        }

        /// <summary>
        /// 要素が日時を表しているか？
        /// </summary>
        public bool IsDateTime
        {
            get
            {
                // These are the three VRs the date and time methods accept.
                return (Vr == VR.DA || Vr == VR.DT || Vr == VR.TM);
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// シーケンスアイテムの配列サイズを更新
        /// </summary>
        public void UpdateSQBufferSize(DcmTransferSyntax transferSyntax)
        {
            // Only SQ keeps a length apart from its bytes, so any other VR is rejected with
            // InvalidFunctionCall.
            if (Vr != VR.SQ)
            {
                throw new DcmException(ErrorCode.InvalidFunctionCall, Properties.Resources.E0032);
            }

            // Sums the full encoded length of each item under the given syntax; items of 20 and 30
            // bytes give 50. No delimiter length is added, so after this call the sequence carries
            // an explicit length, which Write puts in its length field.
            int bufferSize = 0;

            // A null Sequence leaves the length at 0.
            if (Sequence != null)
            {
                foreach (SequenceItem item in Sequence)
                {
                    bufferSize += item.GetElementLength(transferSyntax);
                }
            }

            _SQValueLength = bufferSize;
        }


        /// <summary>
        /// 要素を表す文字列を取得
        /// </summary>
        /// <returns>要素を表す文字列</returns>
        public override string ToString()
        {
            // Group and element are printed in hex without zero padding, so group 0x0008 with
            // element 0x0010 prints as (8,10).
            string tag = string.Format("({0},{1})", Group.ToString("X"), Element.ToString("X"));
            string value = GetValueAsString();
            // In the command group, element 0x0900 shows its US value in hex, so 0x0110 prints as
            // 110 instead of 272. GetUShort throws if that element is not a single-valued US.
            if (Group == DcmDictionary.CmdGroup && Element == 0x0900)
            {
                value = GetUShort().ToString("X").ToUpper();
            }

            // The text is the tag, the description, the VR, the VM in parentheses, Size in
            // brackets and the value text, in that order.
            return string.Format("{0} {1} {2}({3}) [{4}] {5}", tag, Description, this.Vr, Vm, Size, value);
        }

        /// <summary>
        /// Shared setup for the UID, UL and US constructors. It uses the dictionary entry when one
        /// exists, otherwise a new Tag built from the given VR, VM and description. It then sets
        /// VR, byte order and the pixel-data flag before any value is stored. The given VR replaces
        /// the dictionary's VR even when the tag is found.
        /// </summary>
        private void CreateDataElement(ushort group, ushort element, DcmTransferSyntax transferSyntax, VM vm, VR vr, string description)
        {

            myTag = DcmDictionary.Instance().Find(group, element);
            if (myTag == null)
            {
                myTag = new DcmDictionary.Tag(group, element, vr, vm.ToString(), description);
            }
            SetVr( vr);
            SetEndian(transferSyntax.Endian);
            SetIsPixcelData(DcmDictionary.IsPixcelDataElement(Group, Element));
        }

        /// <summary>
        /// タグ情報指定コンストラクタ
        /// </summary>
        /// <param name="tag">タグ情報</param>
        /// <param name="vr">VR</param>
        /// <param name="endian">エンディアン</param>
        public DataElement(DcmDictionary.Tag tag, VR vr, DcmStream.eEndian endian)
        {
            // Takes the tag and VR exactly as given, with no dictionary lookup. GetElement uses
            // this constructor for known non-SQ tags once their VR is settled. An SQ gets an empty
            // item list so items can be appended later.
            myTag = tag;
            SetVr(vr);
            SetEndian(endian);

            if (Vr == VR.SQ)
            {
                Sequence = new List<SequenceItem>();
            }

            SetIsPixcelData(DcmDictionary.IsPixcelDataElement(Group, Element));
        }

        /// <summary>
        /// シーケンス用コンストラクタ
        /// </summary>
        /// <param name="tag">タグ情報</param>
        /// <param name="endian">エンディアン</param>
        /// <param name="size">シーケンスのサイズ</param>
        public DataElement(DcmDictionary.Tag tag, DcmStream.eEndian endian, int size = -1)
        {
            // The size argument becomes Size directly. GetElement passes the length read from the
            // stream, which may be the undefined-length marker. That marker later decides whether
            // Write appends a sequence delimiter and whether GetElementLength measures the items.
            myTag = tag;
            SetVr(VR.SQ);
            _SQValueLength = size;
            SetEndian(endian);
            Sequence = new List<SequenceItem>();
            SetIsPixcelData(false);
        }

        /// <summary>
        /// ASCII文字列 (VRコードの場合SQ)
        /// </summary>
        /// <param name="group">グループ</param>
        /// <param name="element">エレメント</param>
        /// <param name="transferSyntax">転送構文</param>
        /// <param name="values">Value</param>
        public DataElement(ushort group, ushort element, DcmTransferSyntax transferSyntax, byte[] values)
        {
            // The VR is the first one the dictionary lists for the tag, so a tag missing from the
            // dictionary throws NoElementInDictionary here.
            myTag = DcmDictionary.Instance().Find(group, element);
            if (myTag == null)
            {
                throw new DcmException(ErrorCode.NoElementInDictionary, string.Format(Properties.Resources.E0001, group, element));
            }

            SetVr(myTag.Vr[0]);
            SetEndian(transferSyntax.Endian);
            SetIsPixcelData(DcmDictionary.IsPixcelDataElement(Group, Element));

            // The list must exist before parsing, because GetSequence appends into the list it is
            // given.
            if (Vr == VR.SQ)
            {
                Sequence = new List<SequenceItem>();
            }

            if (values != null)
            {
                // The bytes go through the same readers used for streams. SQ bytes become items,
                // with the whole array length as the sequence length. Pixel data becomes fragments
                // or plain bytes depending on the syntax's format. Anything else is stored
                // unchanged.
                if (Vr == VR.SQ)
                {
                    using (MemoryStream stream = new MemoryStream(values))
                    {
                        GetSequence(stream, Sequence, DcmDictionary.Instance(), transferSyntax, (int)stream.Length);
                    }
                }
                else if (IsPixcelData)
                {
                    using (MemoryStream stream = new MemoryStream(values))
                    {
                        GetPixelData(this, transferSyntax, values.Length, stream);
                    }
                }
                else
                {
                    Values = values;
                }
            }
        }

        /// <summary>
        /// ASCII文字列 (VRコード指定)
        /// </summary>
        /// <param name="group">グループ</param>
        /// <param name="element">エレメント</param>
        /// <param name="vr">VR</param>
        /// <param name="vm">VM</param>
        /// <param name="transferSyntax">転送構文</param>
        /// <param name="values">Value</param>
        public DataElement(ushort group, ushort element, VR vr, VM vm, DcmTransferSyntax transferSyntax, byte[] values)
        {
            // Unlike the dictionary-VR constructor, an unknown tag is accepted here: a Tag with an
            // empty description is built from the given VR and VM. GetElement uses this
            // constructor for tags missing from the dictionary and for sequence delimiters,
            // passing null values in both cases.
            myTag = DcmDictionary.Instance().Find(group, element);
            if (myTag == null)
            {
                myTag = new DcmDictionary.Tag(group, element, vr, vm.ToString(), string.Empty);
            }

            SetVr(vr);
            SetEndian(transferSyntax.Endian);
            SetIsPixcelData(DcmDictionary.IsPixcelDataElement(Group, Element));

            if (Vr == VR.SQ)
            {
                Sequence = new List<SequenceItem>();
            }

            // Values are routed as in the dictionary-VR constructor: item parsing for SQ, fragment
            // or raw reading for pixel data, and plain storage for anything else.
            if (values != null)
            {
                if (Vr == VR.SQ)
                {
                    using (MemoryStream stream = new MemoryStream(values))
                    {
                        GetSequence(stream, Sequence, DcmDictionary.Instance(), transferSyntax, (int)stream.Length);
                    }
                }
                else if (IsPixcelData)
                {
                    using (MemoryStream stream = new MemoryStream(values))
                    {
                        GetPixelData(this, transferSyntax, (int)stream.Length, stream);
                    }
                }
                else
                {
                    Values = values;
                }
            }
        }

        /// <summary>
        /// 要素のコピーを作る 継承先で使用
        /// </summary>
        /// <param name="src">コピー元</param>
        public DataElement(DataElement src, DcmTransferSyntax transferSyntax)
        {
            // The tag entry, VR, pixel flag, byte order and character set come from src. The
            // transferSyntax argument only decides how pixel data is copied.
            myTag = src.myTag;
            SetVr( src.Vr);
            SetIsPixcelData(src.IsPixcelData);
            SetEndian(src.Endian);
            Charcterset = src.Charcterset;

            // Items are rebuilt one by one with the SequenceItem(SequenceItem) constructor, so
            // this element has its own list. Adding or removing items here does not change src's
            // list. src.Sequence must be non-null.
            if (Vr == VR.SQ)
            {
                Sequence = new List<SequenceItem>();

                foreach (SequenceItem si in src.Sequence)
                {
                    Sequence.Add(new SequenceItem(si));
                }

            }
            else if (IsPixcelData && transferSyntax.Format == DcmTransferSyntax.eFormat.Encapsulated)
            {
                Sequence = new List<SequenceItem>();

                foreach (SequenceItem si in src.Sequence)
                {
                    Sequence.Add(new SequenceItem(si));
                }

            }
            else
            {
                // Assigning through the Values setter wraps the array in a new DcmStream with this
                // element's byte order and padding value.
                Values = src.Values;
            }

        }

        /// <summary>
        /// UIコード指定コンストラクタ
        /// </summary>
        /// <param name="group">グループ</param>
        /// <param name="element">エレメント</param>
        /// <param name="transferSyntax">転送構文</param>
        /// <param name="uid">Value</param>
        public DataElement(ushort group, ushort element, DcmTransferSyntax transferSyntax, DcmUID uid)
        {
            // The VR is always UI and the VM always 1, whatever the dictionary says. The UID text
            // is passed through a DcmStream with the UI padding value, and that stream's bytes
            // become the value.
            CreateDataElement(group, element, transferSyntax,VM.Parse("1"), VR.UI, string.Empty);

            DcmStream stream = new DcmStream(uid.UID, Vr.PaddingValue);
            Values = stream.Bytes;
        }

        /// <summary>
        /// ULコード指定コンストラクタ
        /// </summary>
        /// <param name="group">グループ</param>
        /// <param name="element">エレメント</param>
        /// <param name="transferSyntax">転送構文</param>
        /// <param name="value">Value</param>
        public DataElement(ushort group, ushort element, DcmTransferSyntax transferSyntax, uint value)
        {
            // The VR is always UL and the VM 1. The DcmStream is built with the element's byte
            // order, so CreateDataElement must run first to set Endian.
            CreateDataElement(group, element, transferSyntax, VM.Parse("1"), VR.UL, string.Empty);

            DcmStream stream = new DcmStream(this.Endian);
            stream.Add(value);
            Values = stream.Bytes;
        }

        /// <summary>
        /// Appends an item to an SQ, or a fragment to OB or OW pixel data, creating the list on
        /// first use; any other VR throws DcmVRException. GetPixelData calls it for every fragment
        /// it reads, including the closing delimiter. Items are appended in order, and duplicates
        /// are not checked.
        /// </summary>
        public void AddSequenceItem(SequenceItem item)
        {
            // Encapsulated pixel data is OB; its fragments are kept as items too.
            if (Vr != VR.SQ && Vr != VR.OW && Vr != VR.OB)
            {
                throw new DcmVRException(ErrorCode.InvalidVR, $"OB, OW or SQ: {Vr}");
            }

            if (Sequence == null) {
                Sequence = new List<SequenceItem> { };
            }

            Sequence.Add(item);
        }

        /// <summary>
        /// USコード指定コンストラクタ
        /// </summary>
        /// <param name="group">グループ</param>
        /// <param name="element">エレメント</param>
        /// <param name="transferSyntax">転送構文</param>
        /// <param name="value">Value</param>
        public DataElement(ushort group, ushort element, DcmTransferSyntax transferSyntax, ushort value)
        {
            // The VR is always US and the VM 1; the number is encoded with the element's byte
            // order.
            CreateDataElement(group, element, transferSyntax, VM.Parse("1"), VR.US, string.Empty);

            DcmStream stream = new DcmStream(this.Endian);
            stream.Add(value);
            Values = stream.Bytes;
        }

        /// <summary>
        /// 文字列値コンストラクタ
        /// </summary>
        /// <param name="group">グループ</param>
        /// <param name="element">エレメント</param>
        /// <param name="transferSyntax">転送構文</param>
        /// <param name="value">Value</param>
        public DataElement(ushort group, ushort element, DcmTransferSyntax transferSyntax, string value)
        {
            // Unlike SetString, no VR or VM check runs here. The text is encoded as ASCII without
            // consulting Charcterset, and a null value is stored as an empty string.
            myTag = DcmDictionary.Instance().Find(group, element);
            if (myTag == null)
            {
                throw new DcmException(ErrorCode.NoElementInDictionary, string.Format(Properties.Resources.E0001, group, element));
            }

            SetVr(myTag.Vr[0]);
            SetEndian(transferSyntax.Endian);
            SetIsPixcelData(DcmDictionary.IsPixcelDataElement(Group, Element));

            DcmStream stream = new DcmStream(Encoding.ASCII.GetBytes(value ?? string.Empty), transferSyntax.Endian, Vr.PaddingValue);
            Values = stream.Bytes;
        }

        /// <summary>
        /// 日時指定コンストラクタ
        /// </summary>
        /// <param name="group">グループ</param>
        /// <param name="element">エレメント</param>
        /// <param name="transferSyntax">転送構文</param>
        /// <param name="value">値</param>
        public DataElement(ushort group, ushort element, DcmTransferSyntax transferSyntax, DateTime value)
        {
            // SetDateTime formats the value with the first pattern for the dictionary VR. A VR
            // other than DA, DT or TM comes out as DcmDataFormatException, because
            // GetString(DateTime) also wraps the VR error it throws itself.
            myTag = DcmDictionary.Instance().Find(group, element);
            if (myTag == null)
            {
                throw new DcmException(ErrorCode.NoElementInDictionary, string.Format(Properties.Resources.E0001, group, element));
            }

            SetVr(myTag.Vr[0]);
            SetEndian(transferSyntax.Endian);
            SetIsPixcelData(DcmDictionary.IsPixcelDataElement(Group, Element));

            SetDateTime(value);
        }

        /// <summary>
        /// 日時レンジ指定コンストラクタ
        /// </summary>
        /// <param name="group">グループ</param>
        /// <param name="element">エレメント</param>
        /// <param name="transferSyntax">転送構文</param>
        /// <param name="value">Value</param>
        public DataElement(ushort group, ushort element, DcmTransferSyntax transferSyntax, DcmRange<DateTime?> value)
        {
            // The VR is checked before anything else, so a non-date tag throws DcmVRException
            // before any value is built. The pixel-data flag is forced off.
            myTag = DcmDictionary.Instance().Find(group, element);
            if (myTag == null)
            {
                throw new DcmException(ErrorCode.NoElementInDictionary, string.Format(Properties.Resources.E0001, group, element));
            }

            SetVr(myTag.Vr[0]);

            if (Vr != VR.DA && Vr != VR.DT && Vr != VR.TM)
            {
                throw new DcmVRException(myTag, Vr);
            }

            SetEndian(transferSyntax.Endian);
            SetIsPixcelData(false);

            SetDateTimeRange(value);
        }

        /// <summary>
        /// 浮動小数値コンストラクタ
        /// </summary>
        /// <param name="group">グループ</param>
        /// <param name="element">エレメント</param>
        /// <param name="transferSyntax">転送構文</param>
        /// <param name="values">Value</param>
        public DataElement(ushort group, ushort element, DcmTransferSyntax transferSyntax, IEnumerable<float> values)
        {
            // The dictionary VR must be FL or OF, or SetFloatArray throws. The VM is not checked,
            // so a single-valued FL tag still accepts a list.
            myTag = DcmDictionary.Instance().Find(group, element);
            if (myTag == null)
            {
                throw new DcmException(ErrorCode.NoElementInDictionary, string.Format(Properties.Resources.E0001, group, element));
            }

            SetVr(myTag.Vr[0]);
            SetEndian(transferSyntax.Endian);
            SetIsPixcelData(DcmDictionary.IsPixcelDataElement(Group, Element));

            SetFloatArray(values);
        }

        /// <summary>
        /// 浮動小数値コンストラクタ
        /// </summary>
        /// <param name="group">グループ</param>
        /// <param name="element">エレメント</param>
        /// <param name="transferSyntax">転送構文</param>
        /// <param name="values">Value</param>
        public DataElement(ushort group, ushort element, DcmTransferSyntax transferSyntax, IEnumerable<double> values)
        {
            // SetDoubleArray requires a multi-valued VM and FD or DS. DS values are written as
            // invariant-culture text joined with backslashes.
            myTag = DcmDictionary.Instance().Find(group, element);
            if (myTag == null)
            {
                throw new DcmException(ErrorCode.NoElementInDictionary, string.Format(Properties.Resources.E0001, group, element));
            }

            SetVr(myTag.Vr[0]);
            SetEndian(transferSyntax.Endian);
            SetIsPixcelData(DcmDictionary.IsPixcelDataElement(Group, Element));

            SetDoubleArray(values);
        }

        /// <summary>
        /// 整数値コンストラクタ
        /// </summary>
        /// <param name="group">グループ</param>
        /// <param name="element">エレメント</param>
        /// <param name="transferSyntax">転送構文</param>
        /// <param name="values">Value</param>
        public DataElement(ushort group, ushort element, DcmTransferSyntax transferSyntax, IEnumerable<int> values)
        {
            // SetIntArray accepts SL or IS with a multi-valued VM, and OW with any VM.
            myTag = DcmDictionary.Instance().Find(group, element);
            if (myTag == null)
            {
                throw new DcmException(ErrorCode.NoElementInDictionary, string.Format(Properties.Resources.E0001, group, element));
            }

            SetVr(myTag.Vr[0]);
            SetEndian(transferSyntax.Endian);
            SetIsPixcelData(DcmDictionary.IsPixcelDataElement(Group, Element));

            SetIntArray(values);
        }

        /// <summary>
        /// Serializes the element with Write into a memory stream and returns exactly the bytes
        /// written: tag, optional VR, length field, then value or items.
        /// </summary>
        public byte[] GetBytes(DcmTransferSyntax syntax)
        {
            byte[] bytes = null;

            using (MemoryStream ms = new MemoryStream())
            {
                Write(ms, syntax);

                bytes = new byte[ms.Length];
                Buffer.BlockCopy(ms.ToArray(), 0, bytes, 0, (int)ms.Length);
            }

            return bytes;
        }

        /// <summary>
        /// データエレメント長をデータ転送構文に基づいて返す
        /// </summary>
        /// <param name="syntax">データ転送構文</param>
        /// <returns>データエレメント長</returns>
        public int GetElementLength(DcmTransferSyntax syntax)
        {
            // The header counts 4 bytes for the tag, then either the VR code plus the length field
            // (explicit VR) or a 4-byte length (implicit VR). For example, implicit VR with a
            // 6-byte value gives 4 + 4 + 6 = 14.
            int dataElementLength = 0;

            // グループ長
            dataElementLength += sizeof(UInt16);
            // エレメント長
            dataElementLength += sizeof(UInt16);

            // Under explicit VR both the code width and the length-field width come from the VR; a
            // 2-byte code with a 2-byte length field adds 4.
            if (syntax.Syntax == DcmTransferSyntax.eSyntax.ExplicitVR)
            {
                dataElementLength += this.Vr.ValueBytes.Length;
                dataElementLength += Vr.ValueFieldLength;
            }
            else
            {
                dataElementLength += sizeof(UInt32);
            }

            // An SQ with a defined Size uses that Size unchanged; with an undefined Size its items
            // are measured, plus a delimiter when needed. Encapsulated pixel data always measures
            // its fragments, since its content lives in Sequence rather than in Values.
            if (Vr == VR.SQ)
            {
                if (Size != DcmDictionary.UndefinedLength)
                {
                    dataElementLength += Size;
                }
                else
                {
                    dataElementLength += GetItemsLength(syntax);
                }
            }
            else if (IsPixcelData && syntax.Format == DcmTransferSyntax.eFormat.Encapsulated)
            {
                dataElementLength += GetItemsLength(syntax);
            }
            else
            {
                // A plain value adds Size, the byte count of Values.
                dataElementLength += Size;
            }

            return dataElementLength;
        }

        #region シーケンスアイテム GetItemsLength

        /// <summary>
        /// シーケンスアイテムのサイズを返す
        /// </summary>
        /// <param name="transferSyntax">転送構文</param>
        /// <returns>シーケンスアイテムのサイズ</returns>
        private int GetItemsLength(DcmTransferSyntax transferSyntax)
        {
            // Sums the encoded length of each item or fragment under the syntax; a null list
            // counts as 0.
            if (transferSyntax == null) {
                throw new DcmException(ErrorCode.ValueNull, Properties.Resources.E0030);
            }

            int size = 0;
            if (Sequence == null)
            {
                return size;
            }

            foreach (SequenceItem item in this.Sequence)
            {
                size += item.GetElementLength(transferSyntax);
            }
            // Encapsulated pixel data read from a stream keeps its delimiter as the last fragment,
            // which is counted above.
            if (Size == DcmDictionary.UndefinedLength && !EndsWithSequenceDelimiter())
            {
                // A delimiter is added only when the length is undefined and the list does not
                // already end with one. This matches the delimiter that Write emits in that case.
                size += SequenceItem.GetDelimitationLength();
            }

            return size;
        }

        /// <summary>
        /// Returns true when the last item carries the sequence delimitation tag, and false for a
        /// null or empty list. GetItemsLength and Write use it so a delimiter kept from parsing is
        /// not counted or written twice.
        /// </summary>
        private bool EndsWithSequenceDelimiter()
        {
            var last = Sequence?.LastOrDefault();
            return last != null && SequenceItem.IsEndOfSeqElement(last.Group, last.Element);
        }

        #endregion

        #region 値取得用関数 GetValueAsString

        /// <summary>
        /// 値を文字列型で返す
        /// </summary>
        public string GetValueAsString()
        {
            // Text VRs go straight to GetString. Binary VRs are formatted only when Size is not 0.
            // The getters pick single or array form from the dictionary VM, and any error during
            // binary conversion returns an empty string instead of an exception.
            object value;

            string strValue = string.Empty;
            if (Vr.Format == VR.DataFormat.Text)
            {
                strValue = GetString();
            }
            else if (Size != 0)
            {
                try
                {
                    // Single-valued case: only UL, SS, US, SL, FL and FD are converted. Any other
                    // binary VR leaves value null, and string.Format turns null into an empty
                    // string.
                    if (Vm.Multiplicity == false)
                    {
                        value = null;
                        if (Vr == VR.UL)
                        {
                            value = GetUInt();
                        }
                        else if (Vr == VR.SS)
                        {
                            value = GetShort();
                        }
                        else if (Vr == VR.US)
                        {
                            value = GetUShort();
                        }
                        else if (Vr == VR.SL)
                        {
                            value = GetInt();
                        }
                        else if (Vr == VR.FL)
                        {
                            value = GetFloat();
                        }
                        else if (Vr == VR.FD)
                        {
                            value = GetDouble();
                        }

                        strValue = string.Format("{0}", value);
                    }
                    else
                    {
                        // Multi-valued case: the array getters for the same VRs, plus AT, which is
                        // read as a list of 16-bit numbers.
                        value = null;
                        if (Vr == VR.UL)
                        {
                            value = GetUIntArray();
                        }
                        else if (Vr == VR.SS)
                        {
                            value = GetShortArray();
                        }
                        else if (Vr == VR.US)
                        {
                            value = GetUShortArray();
                        }
                        else if (Vr == VR.SL)
                        {
                            value = GetIntArray();
                        }
                        else if (Vr == VR.FL)
                        {
                            value = GetFloatArray();
                        }
                        else if (Vr == VR.FD)
                        {
                            value = GetDoubleArray();
                        }
                        else if (Vr == VR.AT)
                        {
                            value = GetUShortArray();
                        }

                        if (value != null)
                        {
                            // Entries are joined with '/', not with the backslash used in stored
                            // text, so US values 1 and 2 print as 1/2.
                            if (value is System.Collections.IEnumerable)
                            {
                                System.Collections.IEnumerable val2 = value as System.Collections.IEnumerable;

                                List<string> lst = new List<string>();

                                foreach (object val3 in val2)
                                {
                                    lst.Add(string.Format("{0}", val3));
                                }
                                strValue = string.Join("/", lst.ToArray());
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
            return strValue;
        }

        #endregion

        #region 数値型操作用関数

        #region UInt操作用関数

        /// <summary>
        /// UL値を取得
        /// </summary>
        public uint GetUInt()
        {
            // Accepts only single-valued UL. Any error from DcmStream is rethrown as
            // DcmDataFormatException carrying the VR, VM and tag.
            if (Vr != VR.UL)
            {
                throw new DcmVRException(myTag, Vr);
            }

            if (Vm.Multiplicity == true)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                return _Value.ToUintValue();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// UL値の配列を取得
        /// </summary>
        public uint[] GetUIntArray()
        {
            // There is no VM check here, unlike GetUInt.
            if (Vr != VR.UL)
            {
                throw new DcmVRException(myTag, Vr);
            }

            try
            {
                return _Value.ToUintValues();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// UL値をセット
        /// </summary>
        public void SetUInt(uint value)
        {
            if (Vr != VR.UL)
            {
                throw new DcmVRException(myTag, Vr);
            }

            if (Vm.Multiplicity == true)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                // BitConverter gives the machine's byte order; reversing when Endian differs gives
                // the element's order. For example, 0x01020304 on a little-endian machine gives 04
                // 03 02 01, kept as is for a little-endian element and reversed to 01 02 03 04 for
                // a big-endian one.
                byte[] valueBytes = BitConverter.GetBytes(value);
                if (DcmStream.LocalMachineEndian() != Endian)
                {
                    Array.Reverse(valueBytes);
                }
                Values = valueBytes;
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// UL値の配列をセット
        /// </summary>
        public void SetUIntArray(IEnumerable<uint> values)
        {
            // There is no VM check. Each value adds 4 bytes in the element's order, so three
            // values make a 12-byte value. An empty input stores an empty array, not null.
            if (Vr != VR.UL)
            {
                throw new DcmVRException(myTag, Vr);
            }

            try
            {
                List<byte> buff = new List<byte>();

                foreach (uint itr in values)
                {
                    byte[] valueBytes = BitConverter.GetBytes(itr);
                    if (DcmStream.LocalMachineEndian() != Endian)
                    {
                        Array.Reverse(valueBytes);
                    }
                    foreach (byte b in valueBytes)
                    {
                        buff.Add(b);
                    }
                }
                Values = buff.ToArray();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        #endregion

        #region Short操作用関数

        /// <summary>
        /// SS値を取得
        /// </summary>
        public short GetShort()
        {
            // Accepts only single-valued SS.
            if (Vr != VR.SS)
            {
                throw new DcmVRException(myTag, Vr);
            }

            if (Vm.Multiplicity == true)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                return _Value.ToShortValue();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// SS値の配列を取得
        /// </summary>
        public short[] GetShortArray()
        {
            // Accepts SS with any VM.
            if (Vr != VR.SS)
            {
                throw new DcmVRException(myTag, Vr);
            }

            try
            {
                return _Value.ToShortValues();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// SS値をセット
        /// </summary>
        public void SetShort(short value)
        {
            if (Vr != VR.SS)
            {
                throw new DcmVRException(myTag, Vr);
            }

            if (Vm.Multiplicity == true)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                // The value takes two bytes, swapped when the element's byte order differs from
                // the machine's.
                byte[] valueBytes = BitConverter.GetBytes(value);
                if (DcmStream.LocalMachineEndian() != Endian)
                {
                    Array.Reverse(valueBytes);
                }
                Values = valueBytes;
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// SS値の配列をセット
        /// </summary>
        public void SetShortArray(IEnumerable<short> values)
        {
            if (Vr != VR.SS)
            {
                throw new DcmVRException(myTag, Vr);
            }

            try
            {
                // Each short adds 2 bytes. Errors raised while enumerating values are also wrapped
                // as DcmDataFormatException.
                List<byte> buff = new List<byte>();

                foreach (short itr in values)
                {
                    byte[] valueBytes = BitConverter.GetBytes(itr);
                    if (DcmStream.LocalMachineEndian() != Endian)
                    {
                        Array.Reverse(valueBytes);
                    }
                    foreach (byte b in valueBytes)
                    {
                        buff.Add(b);
                    }
                }
                Values = buff.ToArray();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        #endregion

        #region UShort操作用関数
        /// <summary>
        /// US値を取得
        /// </summary>
        public ushort GetUShort()
        {
            // Accepts only single-valued US.
            if (Vr != VR.US)
            {
                throw new DcmVRException(myTag, Vr);
            }

            if (Vm.Multiplicity == true)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                return _Value.ToUShortValue();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// US値の配列を取得
        /// </summary>
        public ushort[] GetUShortArray()
        {
            // AT values are read as a flat list of 16-bit numbers with no VM check, so one tag
            // appears as two entries (group, then element). US must be multi-valued.
            if (Vr != VR.US && Vr != VR.AT)
            {
                throw new DcmVRException(myTag, Vr);
            }

            if(Vr == VR.US && Vm.Multiplicity == false)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                return _Value.ToUShortValues();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// US値をセット
        /// </summary>
        public void SetUShort(ushort value)
        {
            if (Vr != VR.US)
            {
                throw new DcmVRException(myTag, Vr);
            }

            if (Vm.Multiplicity == true)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                // The value takes two bytes in the element's byte order.
                byte[] valueBytes = BitConverter.GetBytes(value);
                if (DcmStream.LocalMachineEndian() != Endian)
                {
                    Array.Reverse(valueBytes);
                }
                Values = valueBytes;
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// US値の配列をセット
        /// </summary>
        public void SetUShortArray(IEnumerable<ushort> values)
        {
            // Also accepts AT, writing each 16-bit number in turn; there is no VM check.
            if (Vr != VR.US && Vr != VR.AT)
            {
                throw new DcmVRException(myTag, Vr);
            }

            try
            {
                List<byte> buff = new List<byte>();

                foreach (ushort itr in values)
                {
                    byte[] valueBytes = BitConverter.GetBytes(itr);
                    if (DcmStream.LocalMachineEndian() != Endian)
                    {
                        Array.Reverse(valueBytes);
                    }
                    foreach (byte b in valueBytes)
                    {
                        buff.Add(b);
                    }
                }
                Values = buff.ToArray();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        #endregion

        #region Int操作用関数

        /// <summary>
        /// SL値またはIS値を取得
        /// </summary>
        public int GetInt()
        {
            // Other integer VRs are handed to their own getters before any VM check, and those
            // getters demand a single value. SS and US widen without loss. UL is cast, and under
            // unchecked arithmetic a value above int.MaxValue turns negative.
            if (Vr != VR.IS && Vr != VR.SL)
            {
                if (Vr == VR.SS)
                {
                    return GetShort();
                }
                else if (Vr == VR.US)
                {
                    return GetUShort();
                }
                else if (Vr == VR.UL)
                {
                    return (int)GetUInt();
                }
                else
                {
                    throw new DcmVRException(myTag, Vr);
                }
            }

            // For SL and IS a multi-valued VM throws; such values must be read with GetIntArray.
            if (Vm.Multiplicity == true)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                if (Vr == VR.SL)
                {
                    return _Value.ToIntValue();
                }
                else if (Vr == VR.IS)
                {
                    // IS is stored as text, so the whole string is parsed. int.Parse with default
                    // styles allows leading and trailing white space.
                    return int.Parse(_Value.ToStringValue());
                }
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }

            throw new DcmVRException(myTag, Vr);
        }

        /// <summary>
        /// SL値またはIS値の配列を取得
        /// </summary>
        public int[] GetIntArray()
        {
            // The VM is checked first, so a single-valued tag throws even for SL. An unsupported
            // VR raises DcmVRException inside the try and comes out wrapped in
            // DcmDataFormatException.
            if (Vm.Multiplicity == false)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                if (Vr == VR.SL)
                {
                    return _Value.ToIntValues();
                }
                else if (Vr == VR.IS)
                {
                    // IS text is split on backslashes and each part is parsed: 1\2\3 gives 1, 2
                    // and 3. An empty part makes int.Parse throw.
                    string[] strVals = _Value.ToStringValue().Split(SplitChar);
                    List<int> vals = new List<int>(strVals.Length);
                    foreach (string strVal in strVals)
                    {
                        vals.Add(int.Parse(strVal));
                    }

                    return vals.ToArray();
                }
                else
                {
                    throw new DcmVRException(myTag, Vr);
                }
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// SL値またはIS値をセット
        /// </summary>
        public void SetInt(int value)
        {
            // SL is written as 4 raw bytes. IS goes through SetString as decimal text, so it also
            // passes Vr.CheckValue.
            if (Vm.Multiplicity == true)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            if (Vr == VR.SL)
            {
                try
                {
                    byte[] valueBytes = BitConverter.GetBytes(value);
                    if (DcmStream.LocalMachineEndian() != Endian)
                    {
                        Array.Reverse(valueBytes);
                    }
                    Values = valueBytes;
                }
                catch (Exception e)
                {
                    throw new DcmDataFormatException(Vr, Vm, myTag, e);
                }
            }
            else if (Vr == VR.IS)
            {
                SetString(value.ToString());
            }
            else
            {
                throw new DcmVRException(myTag, Vr);
            }
        }

        /// <summary>
        /// SL値またはIS値の配列をセット
        /// </summary>
        public void SetIntArray(IEnumerable<int> values)
        {
            // OW passes without a multi-valued VM and is then written like SL, 4 bytes per int, so
            // two ints give 8 bytes.
            if (Vm.Multiplicity == false && Vr != VR.OW)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            if (Vr == VR.SL || Vr == VR.OW)
            {
                try
                {
                    List<byte> buff = new List<byte>();

                    foreach (int itr in values)
                    {
                        byte[] valueBytes = BitConverter.GetBytes(itr);
                        if (DcmStream.LocalMachineEndian() != Endian)
                        {
                            Array.Reverse(valueBytes);
                        }
                        foreach (byte b in valueBytes)
                        {
                            buff.Add(b);
                        }
                    }
                    Values = buff.ToArray();
                }
                catch (Exception e)
                {
                    throw new DcmDataFormatException(Vr, Vm, myTag, e);
                }
            }
            else if (Vr == VR.IS)
            {
                // IS values become decimal strings joined by SetStringArray with backslashes, so
                // 10 and 20 give 10\20.
                List<string> vals = new List<string>();
                foreach (int itr in values)
                {
                    vals.Add(itr.ToString());
                }
                SetStringArray(vals.ToArray());
            }
            else
            {
                throw new DcmVRException(myTag, Vr);
            }
        }

        #endregion

        #region Float操作用関数

        /// <summary>
        /// FL値を取得
        /// </summary>
        public float GetFloat()
        {
            // Errors from DcmStream pass through unwrapped here, unlike the other getters.
            if (Vr != VR.FL)
            {
                throw new DcmVRException(myTag, Vr);
            }

            if (Vm.Multiplicity == true)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            return _Value.ToFloatValue();
        }

        /// <summary>
        /// FL値の配列を取得
        /// </summary>
        public float[] GetFloatArray()
        {
            // OF is always read as a list; FL must be multi-valued.
            if (Vr != VR.FL && Vr != VR.OF)
            {
                throw new DcmVRException(myTag, Vr);
            }

            if (Vr != VR.OF && Vm.Multiplicity == false)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                return _Value.ToFloatValues();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// FL値をセット
        /// </summary>
        public void SetFloat(float value)
        {
            if (Vr != VR.FL)
            {
                throw new DcmVRException(myTag, Vr);
            }

            if (Vm.Multiplicity == true)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                // The value takes four bytes in the element's byte order.
                byte[] valueBytes = BitConverter.GetBytes(value);
                if (DcmStream.LocalMachineEndian() != Endian)
                {
                    Array.Reverse(valueBytes);
                }
                Values = valueBytes;
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// FL値の配列をセット
        /// </summary>
        public void SetFloatArray(IEnumerable<float> values)
        {
            // Accepts FL or OF with no VM check; each value adds 4 bytes.
            if (Vr != VR.FL && Vr != VR.OF)
            {
                throw new DcmVRException(myTag, Vr);
            }

            try
            {
                List<byte> buff = new List<byte>();

                foreach (float itr in values)
                {
                    byte[] valueBytes = BitConverter.GetBytes(itr);
                    if (DcmStream.LocalMachineEndian() != Endian)
                    {
                        Array.Reverse(valueBytes);
                    }
                    foreach (byte b in valueBytes)
                    {
                        buff.Add(b);
                    }
                }
                Values = buff.ToArray();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }
        #endregion

        #region Double操作用関数

        /// <summary>
        /// FD値またはDS値を取得
        /// </summary>
        public double GetDouble()
        {
            // For a multi-valued tag the first array entry is returned; indexing an empty array
            // throws, and that error is wrapped.
            if (Vr != VR.FD && Vr != VR.DS)
            {
                throw new DcmVRException(myTag, Vr);
            }

            try
            {
                if (Vm.Multiplicity == true)
                {
                    return GetDoubleArray()[0];
                }
                if (Vr == VR.FD)
                {
                    return _Value.ToDoubleValue();
                }
                else if (Vr == VR.DS)
                {
                    // DS text is parsed with the invariant culture, so the decimal point is '.'
                    // whatever the machine's locale.
                    return double.Parse(_Value.ToStringValue(), CultureInfo.InvariantCulture);
                }
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }

            throw new DcmVRException(myTag, Vr);
        }


        /// <summary>
        /// FD値またはDS値の配列を取得
        /// </summary>
        public double[] GetDoubleArray()
        {
            // Accepts only multi-valued FD or DS.
            if (Vm.Multiplicity == false)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                if (Vr == VR.FD)
                {
                    return _Value.ToDoubleValues();
                }
                else if (Vr == VR.DS)
                {
                    // DS text is split on backslashes and each part parsed with the invariant
                    // culture, so 1.5\2 gives 1.5 and 2.0.
                    string[] strVals = _Value.ToStringValue().Split(SplitChar);
                    List<double> vals = new List<double>(strVals.Length);
                    foreach (string strVal in strVals)
                    {
                        vals.Add(double.Parse(strVal, CultureInfo.InvariantCulture));
                    }

                    return vals.ToArray();
                }
                else
                {
                    throw new DcmVRException(myTag, Vr);
                }
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(Vr, Vm, myTag, e);
            }
        }

        /// <summary>
        /// FD値またはDS値をセット
        /// </summary>
        public void SetDouble(double value)
        {
            if (Vm.Multiplicity == true)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            if (Vr == VR.FD)
            {
                try
                {
                    // The value takes eight bytes in the element's byte order.
                    byte[] valueBytes = BitConverter.GetBytes(value);
                    if (DcmStream.LocalMachineEndian() != Endian)
                    {
                        Array.Reverse(valueBytes);
                    }
                    Values = valueBytes;
                }
                catch (Exception e)
                {
                    throw new DcmDataFormatException(Vr, Vm, myTag, e);
                }
            }
            else if (Vr == VR.DS)
            {
                // DS is written as invariant-culture text, so 0.5 becomes "0.5" even under a
                // locale that uses a comma.
                SetString(value.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                throw new DcmVRException(myTag, Vr);
            }
        }

        /// <summary>
        /// FD値またはDS値をセット
        /// </summary>
        public void SetDoubleArray(IEnumerable<double> values)
        {
            // Accepts only multi-valued FD or DS, in the same way as GetDoubleArray.
            if (Vm.Multiplicity == false)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            if (Vr == VR.FD)
            {
                try
                {
                    List<byte> buff = new List<byte>();

                    foreach (double itr in values)
                    {
                        byte[] valueBytes = BitConverter.GetBytes(itr);
                        if (DcmStream.LocalMachineEndian() != Endian)
                        {
                            Array.Reverse(valueBytes);
                        }
                        foreach (byte b in valueBytes)
                        {
                            buff.Add(b);
                        }
                    }
                    Values = buff.ToArray();
                }
                catch (Exception e)
                {
                    throw new DcmDataFormatException(Vr, Vm, myTag, e);
                }
            }
            else if (Vr == VR.DS)
            {
                List<string> vals = new List<string>();
                foreach (double itr in values)
                {
                    vals.Add(itr.ToString(CultureInfo.InvariantCulture));
                }
                SetStringArray(vals.ToArray());
            }
            else
            {
                throw new DcmVRException(myTag, Vr);
            }
        }

        #endregion

        #region DateTime操作用関数

        /// <summary>
        /// # DC用関数
        /// 日付範囲型を取得
        /// </summary>
        public DcmRange<DateTime?> GetDateTimeRange()
        {
            // The value text is split on '-' into at most two parts. One part is a single value;
            // two parts form a From-To range whose empty side stays null. DcmException and its
            // subclasses pass through unchanged, and any other error becomes
            // DcmDataFormatException with InvalidData.
            try
            {
                if (Vr == VR.DA || Vr == VR.DT || Vr == VR.TM)
                {
                    string[] strVals = _Value.ToStringValue().Split('-');

                    if (strVals.Length > 2)
                    {
                        throw new DcmDataFormatException(myTag);
                    }

                    // One part is parsed with the VR's format list and returned as a single-value
                    // range. The DateTime.Now start value is always overwritten, because the VR is
                    // one of the three checked above.
                    if (strVals.Length == 1)
                    {
                        DateTime val = DateTime.Now;
                        if (Vr == VR.DA)
                        {
                            val = GetDateTime(strVals[0], DcmDictionary.DateFormats);
                        }
                        if (Vr == VR.DT)
                        {
                            val = GetDateTime(strVals[0], DcmDictionary.DateTimeFormats);
                        }
                        if (Vr == VR.TM)
                        {
                            val = GetDateTime(strVals[0], DcmDictionary.TimeFormats);
                        }
                        return new DcmRange<DateTime?>(val);
                    }
                    else
                    {
                        DateTime?[] vals = new DateTime?[2];
                        // Two parts, such as "A-" for a range open at the end: a blank side is
                        // left null instead of being parsed.
                        for (int i = 0; i < 2; i++)
                        {
                            if (string.IsNullOrWhiteSpace(strVals[i]) == false)
                            {
                                if (Vr == VR.DA)
                                {
                                    vals[i] = GetDateTime(strVals[i], DcmDictionary.DateFormats);
                                }
                                if (Vr == VR.DT)
                                {
                                    vals[i] = GetDateTime(strVals[i], DcmDictionary.DateTimeFormats);
                                }
                                if (Vr == VR.TM)
                                {
                                    vals[i] = GetDateTime(strVals[i], DcmDictionary.TimeFormats);
                                }
                            }
                        }

                        return new DcmRange<DateTime?>(vals[0], vals[1]);
                    }
                }
                else
                {
                    throw new DcmVRException(myTag, Vr);
                }
            }
            catch (DcmException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidData, myTag, e.Message);
            }
        }

        /// <summary>
        /// # DC用関数
        ///  　日付範囲型をセット
        /// </summary>
        public void SetDateTimeRange(DcmRange<DateTime?> range)
        {
            // Builds From-To text with the first format in the VR's list. A missing side leaves
            // that side empty, so From alone gives "From-", To alone gives "-To", and both null
            // store an empty string.
            try
            {
                if (Vr == VR.DA || Vr == VR.DT || Vr == VR.TM)
                {
                    StringBuilder buff = new StringBuilder();
                    if (range.From != null || range.To != null)
                    {
                        if (range.From != null)
                        {
                            buff.Append(GetString(range.From.Value));
                        }
                        buff.Append('-');
                        if (range.To != null)
                        {
                            buff.Append(GetString(range.To.Value));
                        }
                    }

                    // SetString checks the text against the VR and VM before storing it.
                    SetString(buff.ToString());
                }
                else
                {
                    throw new DcmVRException(myTag, Vr);
                }
            }
            catch (DcmException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidData, myTag, e.Message);
            }
        }


        /// <summary>
        /// 日付型を取得
        /// </summary>
        public DateTime? GetDateTime()
        {
            // An empty stored text returns null instead of throwing; otherwise the VR picks the
            // format list. Only DcmException errors keep their type; any other error is wrapped.
            try
            {
                if (string.IsNullOrEmpty(_Value.ToStringValue()))
                {
                    return null;
                }
                if (Vr == VR.DA)
                {
                    return GetDateTime(_Value.ToStringValue(), DcmDictionary.DateFormats);
                }
                else if (Vr == VR.DT)
                {
                    return GetDateTime(_Value.ToStringValue(), DcmDictionary.DateTimeFormats);
                }
                else if (Vr == VR.TM)
                {
                    return GetDateTime(_Value.ToStringValue(), DcmDictionary.TimeFormats);
                }
                else
                {
                    throw new DcmVRException(myTag, Vr);
                }
            }
            catch (DcmException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidData, myTag, e.Message);
            }
        }

        /// <summary>
        /// 日付型の配列を取得
        /// </summary>
        public DateTime[] GetDateTimeArray()
        {
            // Each backslash-separated part is parsed with the VR's format list. Every exception,
            // including the VR error thrown inside this method, comes out as
            // DcmDataFormatException.
            if (Vm.Multiplicity == false)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                string[] strVals = _Value.ToStringValue().Split(SplitChar);
                List<DateTime> vals = new();

                string[] formats = null;
                if (Vr == VR.DA)
                {
                    formats = DcmDictionary.DateFormats;
                }
                else if (Vr == VR.DT)
                {
                    formats = DcmDictionary.DateTimeFormats;
                }
                else if (Vr == VR.TM)
                {
                    formats = DcmDictionary.TimeFormats;
                }
                else
                {
                    throw new DcmVRException(myTag, Vr);
                }

                foreach (string strVal in strVals)
                {
                    vals.Add(GetDateTime(strVal, formats));
                }
                return vals.ToArray();
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidData, myTag, e.Message);
            }
        }


        /// <summary>
        /// 日付型をセット
        /// </summary>
        public void SetDateTime(DateTime value)
        {
            // Formats the value with the first pattern for the VR and stores it through SetString,
            // so the text also passes Vr.CheckValue.
            SetString(GetString(value));
        }

        /// <summary>
        /// 日付型の配列をセット
        /// </summary>
        public void SetDateTimeArray(IEnumerable<DateTime> values)
        {
            // A null list stores an empty string. Otherwise each value is formatted with the first
            // pattern in the VR's list, and the results are joined with backslashes.
            if (Vm.Multiplicity == false)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidVmType, myTag, Vm.ToString());
            }

            try
            {
                List<string> vals = new List<string>();
                if (values != null)
                {
                    string format = string.Empty;
                    if (Vr == VR.DA)
                    {
                        format = DcmDictionary.DateFormats[0];
                    }
                    else if (Vr == VR.DT)
                    {
                        format = DcmDictionary.DateTimeFormats[0];
                    }
                    else if (Vr == VR.TM)
                    {
                        format = DcmDictionary.TimeFormats[0];
                    }
                    else
                    {
                        throw new DcmVRException(myTag, Vr);
                    }

                    foreach (DateTime val in values)
                    {
                        vals.Add(val.ToString(format));
                    }
                }
                SetStringArray(vals.ToArray());
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidData, myTag, e.Message);
            }
        }

        /// <summary>
        /// DateTime型を文字列型に変換
        /// </summary>
        private string GetString(DateTime val)
        {
            // Writing uses only the first format of each list, while reading accepts every format
            // in the list.
            try
            {
                string format = string.Empty;
                if (Vr == VR.DA)
                {
                    format = DcmDictionary.DateFormats[0];
                }
                else if (Vr == VR.DT)
                {
                    format = DcmDictionary.DateTimeFormats[0];
                }
                else if (Vr == VR.TM)
                {
                    format = DcmDictionary.TimeFormats[0];
                }

                else
                {
                    throw new DcmVRException(myTag, Vr);
                }

                return val.ToString(format);
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidData, myTag, e.Message);
            }
        }

        /// <summary>
        ///文字列型をDateTime型に変換
        /// </summary>
        private DateTime GetDateTime(string val, string[] formats)
        {
            try
            {
                // Surrounding spaces are trimmed before exact parsing with the invariant culture.
                // With NoCurrentDateDefault, a time-only TM value gets the date year 1, January 1,
                // instead of today's date.
                return DateTime.ParseExact(val.Trim(), formats, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault);
            }
            catch (Exception e)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidData, myTag, e.Message);
            }
        }

        #endregion

        #region String操作用関数

        /// <summary>
        /// 文字列を取得
        /// </summary>
        public string GetString()
        {
            // Rejects any VR whose format is not text.
            if (Vr.Format != VR.DataFormat.Text)
            {
                throw new DcmVRException(myTag, Vr);
            }

            string strVal = null;

            // Encoded VRs decode the raw bytes with Charcterset through DcmEncoding; other text
            // VRs use DcmStream's own string conversion. Only trailing NUL characters are removed;
            // trailing spaces stay.
            if (Vr.TextEncoding == VR.TextEncode.Encoded)
            {
                strVal = DcmEncoding.GetString(Charcterset, _Value.Bytes);
            }
            else
            {
                strVal = _Value.ToStringValue();
            }

            return strVal.TrimEnd('\0');
        }

        /// <summary>
        /// 文字列の配列を取得
        /// </summary>
        public string[] GetStringArray()
        {
            // Splits on backslash; a value with no backslash gives a single entry.
            return GetString().Split(SplitChar);
        }

        /// <summary>
        /// 文字列をセット
        /// </summary>
        public void SetString(string value)
        {
            // Vr.CheckValue validates the text against the VR and VM before the stored bytes
            // change, so if it throws, the old value stays.
            if (Vr.Format != VR.DataFormat.Text)
            {
                throw new DcmVRException(myTag, Vr);
            }

            Vr.CheckValue(value, Vm);

            // Text is written in the character set GetString reads it with.
            Values = Vr.TextEncoding == VR.TextEncode.Encoded ? DcmEncoding.GetEncoders(Charcterset)[0].Encoding.GetBytes(value) : Encoding.ASCII.GetBytes(value);
        }

        /// <summary>
        /// 文字列の配列をセット
        /// </summary>
        public void SetStringArray(IEnumerable<string> values)
        {
            // Joins with backslash, so "A" and "B" become A\B. The joined text is then checked and
            // encoded as one string.
            if (Vr.Format != VR.DataFormat.Text)
            {
                throw new DcmVRException(myTag, Vr);
            }

            string strValue = string.Join(JoinChars, values.ToArray());

            Vr.CheckValue(strValue, Vm);

            // Text is written in the character set GetString reads it with.
            Values = Vr.TextEncoding == VR.TextEncode.Encoded ? DcmEncoding.GetEncoders(Charcterset)[0].Encoding.GetBytes(strValue) : Encoding.ASCII.GetBytes(strValue);
        }

        #endregion

        #region PN操作用関数

        /// <summary>
        /// PN値をセット
        /// </summary>
        public void SetPN(PNValue value)
        {
            // value must not be null; its bytes are stored as they are.
            if (Vr != VR.PN)
            {
                throw new DcmVRException(myTag, Vr, VR.PN);
            }
            Values = value.Bytes;
        }

        #endregion

        #region AS操作用関数

        /// <summary>
        /// AS値をセット
        /// </summary>
        public void SetAS(ASValue value)
        {
            // A null value is rejected before the VR check.
            if (value == null)
            {
                throw new DcmException(ErrorCode.ValueNull, Properties.Resources.E0002);
            }

            if (Vr != VR.AS)
            {
                throw new DcmVRException(myTag, Vr, VR.AS);
            }
            Values = value.Bytes;
        }

        #endregion

        #region SQ操作用関数

        /// <summary>
        /// # DC用関数
        ///  　SQ値を取得
        /// </summary>
        public List<SequenceItem> GetSQ()
        {
            // Returns the element's own list rather than a copy, so changes to it alter this
            // element.
            if (Vr != VR.SQ)
            {
                throw new DcmVRException(myTag, Vr, VR.SQ);
            }

            return Sequence;
        }

        #endregion

        #endregion

        /// <summary>
        /// ダンプ出力を行います。
        /// </summary>
        public void Write(StreamWriter sw, DcmTransferSyntax transferSyntax, int depth)
        {
            // Writes a text dump. Each line is ToString prefixed with one '>' per nesting level,
            // and depth -1 means no prefix; depth 2 gives ">>(8,10) ...".
            if (transferSyntax == null) {
                throw new DcmException(ErrorCode.ValueNull, Properties.Resources.E0030);
            }

            string strValue = this.ToString();

            if (IsPixcelData == false)
            {
                if (depth != -1)
                {
                    StringBuilder depthStr = new StringBuilder();
                    for (int i = 0; i < depth; i++)
                    {
                        depthStr.Append('>');
                    }
                    depthStr.Append(strValue);
                    strValue = depthStr.ToString();
                }

                sw.WriteLine(strValue);

                // Items are written at depth + 1, so their elements get one more '>' than this
                // line.
                if (Vr == VR.SQ)
                {
                    depth++;

                    foreach (SequenceItem item in Sequence)
                    {
                        item.Write(sw, transferSyntax, depth);
                    }

                    depth--;
                }
            }
            else
            {
                // Pixel data lines never get a prefix. Encapsulated pixel data prints only its
                // fragments, with no line for the element itself.
                if (transferSyntax.Format == DcmTransferSyntax.eFormat.Encapsulated)
                {
                    foreach (SequenceItem fragment in Sequence)
                    {
                        fragment.Write(sw, transferSyntax, depth);
                    }
                }
                else
                {
                    sw.WriteLine(strValue);
                }
            }
        }

        /// <summary>
        /// バイトストリームへの書き込みを行います。
        /// </summary>
        public void Write(Stream output, DcmTransferSyntax transferSyntax)
        {
            // Writes the tag, the VR code (explicit VR only), the length field and the value.
            // Group and element take 2 bytes each, in the syntax's byte order.
            if (transferSyntax == null) {
                throw new DcmException(ErrorCode.ValueNull, Properties.Resources.E0030);
            }

            DcmStream groupStream = new DcmStream(this.Group);
            output.Write(groupStream.GetBytes(transferSyntax.Endian),0, groupStream.Length);

            DcmStream elementStream = new DcmStream(this.Element);
            output.Write(elementStream.GetBytes(transferSyntax.Endian),0, elementStream.Length);

            if (transferSyntax.Syntax == DcmTransferSyntax.eSyntax.ExplicitVR)
            {
                // Writes Vr.ValueFieldLength bytes of the VR's byte form.
                output.Write(Vr.ValueBytes, 0, Vr.ValueFieldLength);
            }

            DcmStream lengthStream = null;
            // The length field is 4 bytes under implicit VR. Under explicit VR it is 2 bytes when
            // the VR's length field is 2, which keeps only the low 16 bits of Size, and 4 bytes
            // otherwise. Size is written as it is, including the undefined-length marker.
            if (transferSyntax.Syntax == DcmTransferSyntax.eSyntax.ImplicitVR)
            {
                lengthStream = new DcmStream(this.Size);
            }
            else if (Vr.ValueFieldLength == 2)
            {
                lengthStream = new DcmStream((ushort)this.Size);
            }
            else
            {
                lengthStream = new DcmStream(this.Size);
            }
            output.Write(lengthStream.GetBytes(transferSyntax.Endian), 0, lengthStream.Length);

            // SQ items follow, then a delimiter only when Size is the undefined-length marker.
            // With a defined Size, a reader stops by counting bytes instead.
            if (Vr == VR.SQ)
            {
                foreach (SequenceItem item in Sequence)
                {
                    item.Write(output, transferSyntax);
                }
                if (Size == DcmDictionary.UndefinedLength)
                {
                    SequenceItem.WriteEndOfSeqElement(output, transferSyntax, 0);
                }
            }
            else if (IsPixcelData == true && transferSyntax.Format == DcmTransferSyntax.eFormat.Encapsulated)
            {
                // Fragments are written in order, then a delimiter unless the last fragment
                // already is one. Lists read from a stream and lists built by hand therefore both
                // end with a delimiter.
                foreach (SequenceItem fragment in Sequence)
                {
                    fragment.Write(output, transferSyntax);
                }
                // Fragments read from a stream end with the sequence delimiter; added ones get it here.
                if (!EndsWithSequenceDelimiter())
                {
                    SequenceItem.WriteEndOfSeqElement(output, transferSyntax, 0);
                }
            }
            else
            {
                // A plain value writes the stored bytes as they are; _Value must be set here.
                output.Write(_Value.Bytes, 0, _Value.Length);
            }
        }

        #region Public Static

        /// <summary>
        /// Reads one element starting at the stream's position and leaves the position after it,
        /// including any nested items or fragments. It returns null when the stream is already at
        /// its end, which the item and sequence loops use as a stop signal.
        /// </summary>
        public static DataElement GetElement(Stream input, DcmDictionary dictionary, DcmTransferSyntax transferSyntax)
        {
            if (transferSyntax == null) {
                throw new DcmException(ErrorCode.ValueNull, Properties.Resources.E0030);
            }

            VR vr;

            // 空のデータがきた場合
            DataElement element = null;
            if (input.Position == input.Length)
            {
                // 呼出し先でnullの場合を認識しないとだめ
                return element;
            }

            vr = VR.NONE;
            int valueLength;

            // Tagの取得
            ushort group = DcmStream.GetUShort(input, transferSyntax.Endian);
            // The tag is read as two 16-bit numbers in the syntax's byte order and then looked up;
            // a null tag means the dictionary does not know it.
            ushort elem = DcmStream.GetUShort(input, transferSyntax.Endian);

            // Tagが辞書内にあるか検索
            DcmDictionary.Tag tag = dictionary.Find(group, elem);

            if (transferSyntax.Syntax == DcmTransferSyntax.eSyntax.ExplicitVR)
            {
                // VRの取得
                vr = VR.GetInstance(input);

                // For a VR whose length field is wider than 2 bytes, the bytes after the VR code
                // are skipped (2 for a 4-byte field), so the stream stands at the length.
                if (vr.ValueFieldLength != 2)
                {
                    input.Position += (vr.ValueFieldLength - 2);
                }
            }

            valueLength = 0;
            // A sequence delimiter becomes an element with no value, and the 4 bytes after its
            // header are skipped in place of a length.
            if (SequenceItem.IsSeqDelimitation(group, elem))
            {
                valueLength = SequenceItem.SeqDelimitationLen;
                element = new DataElement(
                    group, elem, vr, VM.Parse("1"), transferSyntax, null);
                input.Position += 4;
            }
            else
            {
                valueLength = GetValueLength(input, vr, transferSyntax);

                // エレメント生成
                if (tag == null)
                {
                    // タグ情報がない場合は不定長を表すか判断
                    if (valueLength == DcmDictionary.UndefinedLength && vr != VR.SQ)
                    {
                        // An unknown tag with undefined length is made an SQ, so its content is
                        // read as items rather than as a byte run of that length.
                        vr = VR.SQ;
                    }
                    // Unknown tags get a VM of 1. Under implicit VR they keep VR.NONE unless they
                    // were made SQ above.
                    element = new DataElement(group, elem, vr, VM.Parse("1"), transferSyntax, null);
                }
                else
                {
                    // Under implicit VR no VR was read from the stream, so the dictionary's first
                    // VR is used.
                    if (vr == VR.NONE && tag.Vr.Length != 0)
                    {
                        vr = tag.Vr[0];
                    }

                    // タグ情報がある場合はタグ情報をもとに生成
                    if (vr == VR.SQ)
                    {
                        // An SQ keeps the length it read as its Size, so Write later reproduces a
                        // defined or undefined length.
                        element = new DataElement(tag, transferSyntax.Endian, valueLength);
                    }
                    else
                    {
                        element = new DataElement(tag, vr, transferSyntax.Endian);
                    }
                }

                // Valueの取得
                if (vr == VR.SQ)
                {
                    // The value length bounds the item loop. A defined length stops once that many
                    // bytes are consumed; the undefined marker stops at the sequence delimiter.
                    GetSequence(input, element.Sequence, dictionary, transferSyntax, valueLength);
                }
                else if (element.IsPixcelData)
                {
                    // Pixel data is read as fragments or as one plain block, depending on the
                    // syntax's format.
                    GetPixelData(element, transferSyntax, valueLength, input);
                }
                else
                {
                    // Any other element is read as exactly valueLength raw bytes.
                    element.Values = ReadValueBytes(input, valueLength);
                }
            }

            return element;
        }

        /// <summary>
        /// Under the encapsulated format, reads fragment headers and their bytes one by one, adding
        /// each to element.Sequence, until a sequence delimiter or the end of input; the
        /// valueLength passed in is not used there. Under a native format, reads valueLength bytes
        /// and rejects the undefined-length marker.
        /// </summary>
        private static void GetPixelData(DataElement element, DcmTransferSyntax transferSyntax, int valueLength, Stream input)
        {
            if (transferSyntax == null) {
                throw new DcmException(ErrorCode.ValueNull, Properties.Resources.E0030);
            }

            if (transferSyntax.Format == DcmTransferSyntax.eFormat.Encapsulated) {
                SequenceItem fragment;

                do {
                    // フラグメント
                    fragment = new SequenceItem(input, transferSyntax.Endian, input.Position);
                    // Each fragment's own length decides how many bytes follow its header.
                    valueLength = fragment.Size;

                    fragment.Values = ReadValueBytes(input, valueLength);

                    element.AddSequenceItem(fragment);
                    // The sequence delimiter is kept as the last fragment, so Write gives it back.
                } while (!SequenceItem.IsEndOfSeqElement(fragment.Group, fragment.Element) && input.Position != input.Length);
            } else {
                if (valueLength == DcmDictionary.UndefinedLength)
                {
                    throw new DcmException(ErrorCode.InvalidData, string.Format(Properties.Resources.E0000, valueLength));
                }

                element.Values = ReadValueBytes(input, valueLength);
            }
        }

        /// <summary>
        /// Reads a value of the given length after checking that it fits in the rest of the stream.
        /// With 10 bytes left, a length of 12 throws InvalidData, and so does a negative length.
        /// </summary>
        private static byte[] ReadValueBytes(Stream input, int valueLength)
        {
            if (valueLength < 0 || valueLength > input.Length - input.Position)
            {
                throw new DcmException(ErrorCode.InvalidData, string.Format(Properties.Resources.E0000, valueLength));
            }

            byte[] bytes = new byte[valueLength];
            input.Read(bytes, 0, valueLength);
            return bytes;
        }

        /// <summary>
        /// Appends items read from input to sequence and returns at once if input is already at its
        /// end. With sqValueSize as the undefined marker it loops until GetSequenceItem returns
        /// null at the delimiter. Otherwise it loops until the bytes consumed since entry equal
        /// sqValueSize; a size of 0 stops after one pass that reads nothing.
        /// </summary>
        private static void GetSequence(Stream input, List<SequenceItem> sequence, DcmDictionary dictionary, DcmTransferSyntax transferSyntax, int sqValueSize)
        {
            if (transferSyntax == null) {
                throw new DcmException(ErrorCode.ValueNull, Properties.Resources.E0030);
            }

            long itemLength = 0;

            if (input.Position == input.Length)
            {
                return;
            }

            long pos = input.Position;

            while (true)
            {
                SequenceItem item = GetSequenceItem(input, dictionary, transferSyntax, sqValueSize);

                if (item != null)
                {
                    sequence.Add(item);
                }

                if (sqValueSize == DcmDictionary.UndefinedLength)
                {
                    if (item == null)
                    {
                        break;
                    }
                }
                else
                {
                    // The loop stops only on an exact match. With a size of 40 and items of 16 and
                    // 24 bytes, it ends after the second item.
                    itemLength = input.Position - pos;
                    if (sqValueSize == itemLength)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads one item header and its elements. A sequence size of 0 returns null without
        /// reading anything. A sequence delimiter returns null after its header is consumed, and an
        /// empty item is returned with no elements.
        /// </summary>
        private static SequenceItem GetSequenceItem(Stream input, DcmDictionary dictionary, DcmTransferSyntax transferSyntax, int valueSize)
        {
            if (transferSyntax == null) {
                throw new DcmException(ErrorCode.ValueNull, Properties.Resources.E0030);
            }

            SequenceItem item = null;

            if (valueSize == 0) {
                return item;
            }

            // シーケンスアイテム（FF,FE,E0,00）
            item = new SequenceItem(input, transferSyntax.Endian, input.Position);

            // シーケンスアイテムELEMENT
            if (SequenceItem.IsEndOfSeqElement(item.Group, item.Element))
            {
                // シーケンスアイテムのサイズ0はEmpty
                return null;
            }

            // An item keeps its own length style, whatever the sequence's: an empty defined-length
            // item holds nothing.
            if (item.Size == 0)
            {
                return item;
            }

            // The position is taken after the header, so the bytes consumed can be compared with
            // the item's length.
            long dataElementPos = input.Position;

            while (true)
            {
                DataElement dataElement = GetElement(input, dictionary, transferSyntax);
                if (item.Size != DcmDictionary.UndefinedLength)
                {
                    // シーケンスアイテムのサイズ指定がある場合
                    if (dataElement != null)
                    {
                        item.Add(dataElement);
                    }

                    // A defined-length item stops at the end of input or once exactly item.Size
                    // bytes have been consumed.
                    if (dataElement == null || input.Position - dataElementPos == item.Size)
                    {
                        break;
                    }
                }
                else
                {
                    // シーケンスアイテムのサイズ指定がない場合
                    if (dataElement == null || SequenceItem.IsEndOfSeqItem(dataElement.Group, dataElement.Element))
                    {
                        break;
                    }
                    // In an undefined-length item, only elements before the item delimiter are
                    // kept; the delimiter itself is not added.
                    item.Add(dataElement);
                }
            }

            return item;
        }

        /// <summary>
        /// Implicit VR always has a 4-byte length. Explicit VR reads a field of the VR's declared
        /// width, and a width of 0 reads nothing and gives length 0.
        /// </summary>
        private static int GetValueLength(Stream input, VR vr, DcmTransferSyntax transferSyntax)
        {
            if (transferSyntax == null) {
                throw new DcmException(ErrorCode.ValueNull, Properties.Resources.E0030);
            }


            if (transferSyntax.Syntax == DcmTransferSyntax.eSyntax.ImplicitVR)
            {
                return DcmStream.GetInteger(input, transferSyntax.Endian);
            }
            else
            {
                if (vr.ValueFieldLength != 0)
                {
                    return DcmStream.GetValueLength(input, transferSyntax.Endian, vr.ValueFieldLength);
                }
            }

            // 何かあると困るのでValueなし
            return 0;
        }

        #endregion

        #endregion
    }
}
