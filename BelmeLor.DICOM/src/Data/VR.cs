/*
 * Describes the value representations (VRs) of the data format as shared, immutable VR instances
 * and gives the operations around them. Each instance holds its two-letter code, its text or
 * binary nature, the size of its explicit length field, its padding byte and a validator delegate.
 * A static constructor registers the instances in a private dictionary, which the Find,
 * GetInstance and Parse methods use to turn a string, a byte array or a stream into a VR. The
 * Check methods validate string values against per-VR length and format rules, splitting
 * multi-valued strings on backslash when the passed VM reports multiplicity. Equality and hashing
 * both go by the code string alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BelmeLor.DICOM.Data
{
    public class VR
    {
        /// <summary>
        /// VR型
        /// </summary>
        public readonly string Value;

        /// <summary>
        /// VR型の説明
        /// </summary>
        public readonly string Description;

        /// <summary>
        /// データの型
        /// </summary>
        public readonly DataFormat Format;

        /// <summary>
        /// Numeric for IS, DS and every VR built by the three-argument constructor, UnKnown for SQ,
        /// UN and NONE, and Text for the other text VRs.
        /// </summary>
        public readonly DataType Type;

        /// <summary>
        /// テキストのエンコード種別
        /// </summary>
        public readonly TextEncode TextEncoding;

        /// <summary>
        /// VR型を示す文字が占めるByte数(2 or 4)
        /// </summary>
        public readonly int ValueFieldLength;

        /// <summary>
        /// 使わないBYTEが発生した際のパディング用
        /// </summary>
        public readonly byte PaddingValue;

        /// <summary>
        /// データの長さ  (Format が Binaly or UnKnown時)
        /// </summary> 
        public readonly int Length;

        /// <summary>
        /// データ長が固定長の場合、true
        /// </summary>
        public readonly bool FixedLenth;

        /// <summary>
        /// Validator that each instance carries, called with a string value and its VM. The named
        /// checkers below either return true or throw; the lambdas used for binary, SQ, UN, UC, UR
        /// and NONE accept every input.
        /// </summary>
        public readonly StringValueChecker CheckValue;

        /// <summary>
        /// Binaly is set by the three-argument constructor and by SQ. UnKnown is set only for UN
        /// and NONE.
        /// </summary>
        public enum DataFormat
        {
            Text,
            Binaly,
            UnKnown
        }

        /// <summary>
        /// Tells numeric VRs apart from text ones independently of Format, so IS and DS are Text in
        /// Format but Numeric in Type.
        /// </summary>
        public enum DataType
        {
            Text,
            Numeric,
            UnKnown
        }
        public enum TextEncode
        {
            /// <summary>
            /// 標準から決められているキャラクタセットでエンコードされている。(ISO_IR 100)
            /// </summary>
            Encoded,

            /// <summary>
            /// テキストではない。
            /// </summary>
            None,

            /// <summary>
            /// 不明/指定なし
            /// </summary>
            UnKnown
        }

        /// <summary>
        /// Arguments are code, description, format, type, encoding, length-field size (2 or 4),
        /// padding byte and checker. Text VRs pad with a space (0x20), except UI, which pads with
        /// 0x00.
        /// </summary>
        public static readonly VR CS = new VR("CS", "Control String", DataFormat.Text, DataType.Text, TextEncode.None, 2, 0x20, CheckCSValue);
        public static readonly VR SH = new VR("SH", "Short String", DataFormat.Text, DataType.Text, TextEncode.Encoded, 2, 0x20, CheckSHValue);
        public static readonly VR LO = new VR("LO", "Long String", DataFormat.Text, DataType.Text, TextEncode.Encoded, 2, 0x20, CheckLOValue);
        public static readonly VR ST = new VR("ST", "Short Text", DataFormat.Text, DataType.Text, TextEncode.Encoded, 2, 0x20, CheckSTValue);
        public static readonly VR LT = new VR("LT", "Long Text", DataFormat.Text, DataType.Text, TextEncode.Encoded, 2, 0x20, CheckLTValue);
        public static readonly VR UT = new VR("UT", "Unlimited Text", DataFormat.Text, DataType.Text, TextEncode.Encoded, 4, 0x20, CheckUTValue);
        public static readonly VR AE = new VR("AE", "Apllication Entity", DataFormat.Text, DataType.Text, TextEncode.None, 2, 0x20, CheckAEValue);
        public static readonly VR PN = new VR("PN", "Person Name", DataFormat.Text, DataType.Text, TextEncode.Encoded, 2, 0x20, CheckPNValue);
        public static readonly VR UI = new VR("UI", "Unique Identifiler", DataFormat.Text, DataType.Text, TextEncode.None, 2, 0x00, CheckUIValue);
        public static readonly VR DA = new VR("DA", "Date", DataFormat.Text, DataType.Text, TextEncode.None, 2, 0x20, CheckDAValue);
        public static readonly VR TM = new VR("TM", "Time", DataFormat.Text, DataType.Text, TextEncode.None, 2, 0x20, CheckTMValue);
        public static readonly VR DT = new VR("DT", "Date Time", DataFormat.Text, DataType.Text, TextEncode.None, 2, 0x20, CheckDTValue);
        public static readonly VR AS = new VR("AS", "Age String", DataFormat.Text, DataType.Text, TextEncode.None, 2, 0x20, CheckASValue);
        public static readonly VR IS = new VR("IS", "Integer String", DataFormat.Text, DataType.Numeric, TextEncode.None, 2, 0x20, CheckISvalue);
        public static readonly VR DS = new VR("DS", "Decimal String", DataFormat.Text, DataType.Numeric, TextEncode.None, 2, 0x20, CheckDSvalue);
        /// <summary>
        /// The short constructor makes these binary numeric VRs with 0x00 padding and a checker
        /// that accepts everything. Only the length-field size, 2 or 4, differs among them.
        /// </summary>
        public static readonly VR SS = new VR("SS", "Signed Short", 2);
        public static readonly VR US = new VR("US", "Unsigned Short", 2);
        public static readonly VR SL = new VR("SL", "Signed Long", 2);
        public static readonly VR UL = new VR("UL", "Unsigned Long", 2);
        public static readonly VR AT = new VR("AT", "Attribute tag", 2);
        public static readonly VR FL = new VR("FL", "Floating Point Single", 2);
        public static readonly VR FD = new VR("FD", "Floating Point Double", 2);
        public static readonly VR OB = new VR("OB", "Other Byte", 4);
        public static readonly VR OW = new VR("OW", "Other Word", 4);
        public static readonly VR OF = new VR("OF", "Other Float", 4);
        // VRs of later editions of the standard; explicit-VR files give them 4-byte lengths.
        public static readonly VR OD = new VR("OD", "Other Double", 4);
        public static readonly VR OL = new VR("OL", "Other Long", 4);
        public static readonly VR OV = new VR("OV", "Other 64-bit Very Long", 4);
        public static readonly VR SV = new VR("SV", "Signed 64-bit Very Long", 4);
        public static readonly VR UV = new VR("UV", "Unsigned 64-bit Very Long", 4);
        public static readonly VR UC = new VR("UC", "Unlimited Characters", DataFormat.Text, DataType.Text, TextEncode.Encoded, 4, 0x20, (String nv, VM thisVm) => { return true; });
        public static readonly VR UR = new VR("UR", "Universal Resource Identifier", DataFormat.Text, DataType.Text, TextEncode.None, 4, 0x20, (String nv, VM thisVm) => { return true; });
        public static readonly VR SQ = new VR("SQ", "Sequence of Items", DataFormat.Binaly, DataType.UnKnown, TextEncode.UnKnown, 4, 0x00, (String nv, VM thisVm) => { return true; });
        public static readonly VR UN = new VR("UN", "Unknown", DataFormat.UnKnown, DataType.UnKnown, TextEncode.UnKnown, 4, 0x00, (String nv, VM thisVm) => { return true; });
        /// <summary>
        /// Returned by Find(string) when a code is unknown. It carries the code "UN" with a
        /// length-field size of 0 and is not put in the dictionary. Because equality compares only
        /// Value, NONE == UN evaluates to true.
        /// </summary>
        public static readonly VR NONE = new VR("UN", "No Describe", DataFormat.UnKnown, DataType.UnKnown, TextEncode.UnKnown, 0, 0x00, (String nv, VM thisVm) => { return true; });

        /// <summary>
        /// Maps each two-letter code to its shared instance. It is filled once by the static
        /// constructor and only read afterwards.
        /// </summary>
        private static readonly Dictionary<string, VR> de = new Dictionary<string, VR>();

        private VR()
        {
        }

        /// <summary>
        /// Stores the given arguments unchanged. Both constructors are internal, so outside code
        /// can only use the predefined instances.
        /// </summary>
        internal VR(string value, string desc, DataFormat format, DataType type, TextEncode encode, int valueFieldLength, byte padding, StringValueChecker checkValue)
        {
            Value = value;
            Description = desc;
            Format = format;
            Type = type;
            TextEncoding = encode;
            ValueFieldLength = valueFieldLength;
            PaddingValue = padding;
            CheckValue = checkValue;
        }

        /// <summary>
        /// Shorthand for a binary numeric VR. It fixes the format, type, encoding, padding and
        /// checker, so only the code, description and length-field size vary.
        /// </summary>
        internal VR(string value, string desc, int valueFieldLength)
        {
            Value = value;
            Description = desc;
            Format = DataFormat.Binaly;
            Type = DataType.Numeric;
            TextEncoding = TextEncode.None;
            ValueFieldLength = valueFieldLength;
            PaddingValue = 0x00;
            CheckValue = (String nv, VM thisVm) => { return true; };
        }

        /// <summary>
        /// Static field initializers run before this body, so every instance above already exists
        /// when it is registered. A new VR must be added here too, or Find and Parse will not
        /// recognise it. NONE is deliberately absent so that the "UN" key maps to UN.
        /// </summary>
        static VR()
        {
            de[CS.Value] = CS;
            de[SH.Value] = SH;
            de[LO.Value] = LO;
            de[ST.Value] = ST;
            de[LT.Value] = LT;
            de[UT.Value] = UT;
            de[AE.Value] = AE;
            de[PN.Value] = PN;
            de[UI.Value] = UI;
            de[DA.Value] = DA;
            de[TM.Value] = TM;
            de[DT.Value] = DT;
            de[AS.Value] = AS;
            de[IS.Value] = IS;
            de[DS.Value] = DS;
            de[SS.Value] = SS;
            de[US.Value] = US;
            de[SL.Value] = SL;
            de[UL.Value] = UL;
            de[AT.Value] = AT;
            de[FL.Value] = FL;
            de[FD.Value] = FD;
            de[OB.Value] = OB;
            de[OW.Value] = OW;
            de[OF.Value] = OF;
            de[OD.Value] = OD;
            de[OL.Value] = OL;
            de[OV.Value] = OV;
            de[SV.Value] = SV;
            de[UV.Value] = UV;
            de[UC.Value] = UC;
            de[UR.Value] = UR;
            de[SQ.Value] = SQ;
            de[UN.Value] = UN;
        }


        /// <summary>
        /// このVRの値のバイト列
        /// </summary>
        public byte[] ValueBytes
        {
            // Builds the bytes of the VR code as written in an explicit-VR header.
            get
            {
                byte[] works = Encoding.ASCII.GetBytes(Value);
                if (ValueFieldLength == 2)
                {
                    return works;
                }
                else
                {
                    // A VR with a 4-byte length field is followed by two reserved zero bytes. For
                    // OB the result is {'O','B',0x00,0x00}, while for SH it is just the two ASCII
                    // bytes.
                    return new byte[] { works[0], works[1], 0x00, 0x00 };
                }
            }
        }

        /// <summary>
        /// String表示
        /// </summary>
        /// <returns></returns>
        public override String ToString()
        {
            return Value;
        }

        /// <summary>
        /// Copies the registered codes into a new array, so callers cannot change the dictionary.
        /// The order follows the dictionary's enumeration, and NONE adds no entry.
        /// </summary>
        public static String[] GetVrStringArray()
        {
            List<string> keys = new List<string>(de.Keys.Count);
            foreach (string skey in de.Keys)
            {
                keys.Add(skey);
            }
            return keys.ToArray();
        }

        /// <summary>
        /// 判定を行うデリゲート
        /// </summary>
        /// <param name="value"></param>
        /// <param name="vm"></param>
        /// <returns></returns>
        public delegate bool StringValueChecker(String value, VM vm);


        #region Check Value
        /// <summary>
        /// Applies a per-value character limit. A single-valued VM checks the whole string, and a
        /// multi-valued one checks each backslash-separated part. For a limit of 16, "ABC\DEF"
        /// passes as multi-valued because each part has 3 chars. Any part over the limit throws
        /// DcmException, never returning false.
        /// </summary>
        private static bool CheckLength(int _sizeoflength, String _value, VM _thisVm)
        {
            if (!_thisVm.Multiplicity)
            {
                if (_value.Length > _sizeoflength)
                {
                    throw new Common.DcmException(Common.ErrorCode.InvalidData, $"value string length must be {_sizeoflength} or less.");
                }
            }
            else
            {
                string[] sl = _value.Split('\\');
                foreach (string s in sl)
                {
                    if (s.Length > _sizeoflength)
                    {
                        throw new Common.DcmException(Common.ErrorCode.InvalidData, $"value string length must be {_sizeoflength} or less.");
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Accepts each value only if it encodes to at most 16 ASCII bytes drawn from uppercase
        /// letters, digits, underscore and space.
        /// </summary>
        private static bool CheckCSValue(String value, VM thisVM)
        {
            List<String> strings = new List<String>();
            if (!thisVM.Multiplicity)
            {
                strings.Add(value);
            }
            else
            {
                foreach (String s in value.Split('\\'))
                {
                    strings.Add(s);
                }
            }

            //各文字列をチェック
            {
                // ASCII.GetBytes turns any non-ASCII character into '?', which is not in this
                // allowed set, so such characters are rejected. Lowercase letters are rejected as
                // well.
                List<byte> al = new List<byte>(System.Text.Encoding.ASCII.GetBytes(" ABCDEFGHIJKLMNOPQRSTUVWXYZ_0123456789"));
                foreach (String s in strings)
                {
                    byte[] bs = System.Text.Encoding.ASCII.GetBytes(s);
                    // The 16-byte limit applies to each backslash-separated part separately, not
                    // to the whole string.
                    if (bs.Length > 16)
                    {
                        throw new Common.DcmException(Common.ErrorCode.InvalidData, "CSvalue is over 16byte.");
                    }
                    foreach (byte b in bs)
                    {
                        if (!al.Contains(b))
                        {
                            throw new Common.DcmException(Common.ErrorCode.InvalidData, "CSvalue is consists only [.,.A-Z,.0–9,_] .");
                        }
                    }
                }
                return true;
            }
        }

        private static bool CheckSHValue(String value, VM thisVM)
        {
            return CheckLength(16, value, thisVM);
        }

        private static bool CheckLOValue(String value, VM thisVM)
        {
            return CheckLength(64, value, thisVM);
        }

        /// <summary>
        /// ST, LT and UT reject a multi-valued VM before any length check. ST then limits the value
        /// to 1024 chars and LT to 10240, while UT has no length limit.
        /// </summary>
        private static bool CheckSTValue(String value, VM thisVM)
        {
            if (thisVM.Multiplicity)
            {
                throw new Common.DcmException(Common.ErrorCode.InvalidData, $"ST value must be single value.");
            }
            return CheckLength(1024, value, thisVM);
        }

        private static bool CheckLTValue(String value, VM thisVM)
        {
            if (thisVM.Multiplicity)
            {
                throw new Common.DcmException(Common.ErrorCode.InvalidData, $"LT value must be single value.");
            }
            return CheckLength(10240, value, thisVM);
        }

        private static bool CheckUTValue(String value, VM thisVM)
        {
            if (thisVM.Multiplicity)
            {
                throw new Common.DcmException(Common.ErrorCode.InvalidData, $"UT value must be single value.");
            }
            return true;
        }

        private static bool CheckAEValue(String value, VM thisVM)
        {
            return CheckLength(16, value, thisVM);
        }

        private static bool CheckPNValue(String value, VM thisVM)
        {
            return CheckLength(64, value, thisVM);
        }

        /// <summary>
        /// A null value returns false instead of throwing. Every other UID failure throws.
        /// </summary>
        private static bool CheckUIValue(String value, VM thisVM)
        {
            if (value == null)
            {
                return false;
            }
            List<String> strings = new List<String>();
            if (!thisVM.Multiplicity)
            {
                strings.Add(value);
            }
            else
            {
                foreach (String s in value.Split('\\'))
                {
                    strings.Add(s);
                }
            }

            //各文字列をチェック
            {
                // A UID part may contain only digits and dots, and each backslash-separated part
                // is limited to 64 bytes.
                List<byte> al = new List<byte>(System.Text.Encoding.ASCII.GetBytes(".0123456789"));
                foreach (String s in strings)
                {
                    byte[] bs = System.Text.Encoding.ASCII.GetBytes(s);
                    if (bs.Length > 64)
                    {
                        throw new Common.DcmException(Common.ErrorCode.InvalidData, "UISll are over 64 chars.");
                    }
                    foreach (byte b in bs)
                    {
                        if (!al.Contains(b))
                        {
                            throw new Common.DcmException(Common.ErrorCode.InvalidData, "UID string is not valid format.");
                        }
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Checks each value against the date formats from DcmDictionary. Each value is also split
        /// on '-' so that both ends of a range are checked.
        /// </summary>
        private static bool CheckDAValue(String value, VM thisVM)
        {
            List<String> strings = new List<String>();
            if (!thisVM.Multiplicity)
            {
                strings.Add(value);
            }
            else
            {
                foreach (String s in value.Split('\\'))
                {
                    strings.Add(s);
                }
            }

            //Format
            StringBuilder sb = null;
            foreach (String s in strings)
            {
                foreach (String ss in s.Split('-'))
                {
                    // Empty pieces are skipped, so an open range such as "-X" or "X-" is checked
                    // only on its non-empty side, and an empty value passes.
                    if (!String.IsNullOrEmpty(ss))
                    {
                        try
                        {
                            // ParseExact with InvariantCulture ties the result to the listed
                            // formats, not to the thread's culture. The parsed DateTime is
                            // discarded; only the exception matters.
                            DateTime.ParseExact(ss, Data.DcmDictionary.DateFormats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.NoCurrentDateDefault);
                        }
                        catch (Exception)
                        {
                            // The error message lists every accepted format, one per line, so the
                            // caller can see what input would have passed.
                            sb = new StringBuilder("is not valid format. it must be one of below.");
                            sb.AppendLine();
                            foreach (String s2 in Data.DcmDictionary.DateFormats)
                            {
                                sb.AppendLine(s2);
                            }
                            throw new Common.DcmDataFormatException(Common.ErrorCode.InvalidData, sb.ToString());
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Same range-splitting check as for dates, but against TimeFormats. Any piece that matches
        /// none of those formats throws DcmDataFormatException.
        /// </summary>
        private static bool CheckTMValue(String value, VM thisVM)
        {
            List<String> strings = new List<String>();
            if (!thisVM.Multiplicity)
            {
                strings.Add(value);
            }
            else
            {
                foreach (String s in value.Split('\\'))
                {
                    strings.Add(s);
                }
            }

            //Format
            StringBuilder sb = null;
            foreach (String s in strings)
            {
                foreach (String ss in s.Split('-'))
                {
                    if (!String.IsNullOrEmpty(ss))
                    {
                        try
                        {
                            DateTime.ParseExact(ss, Data.DcmDictionary.TimeFormats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.NoCurrentDateDefault);
                        }
                        catch (Exception)
                        {
                            sb = new StringBuilder("TM Value is not valid format. it must be one of below.");
                            sb.AppendLine();
                            foreach (String s2 in Data.DcmDictionary.TimeFormats)
                            {
                                sb.AppendLine(s2);
                            }
                            throw new Common.DcmDataFormatException(Common.ErrorCode.InvalidData, sb.ToString());
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same check as for dates, but against DateTimeFormats. Note that every '-' in a value is
        /// treated as a range separator before parsing.
        /// </summary>
        private static bool CheckDTValue(String value, VM thisVM)
        {
            List<String> strings = new List<String>();
            if (!thisVM.Multiplicity)
            {
                strings.Add(value);
            }
            else
            {
                foreach (String s in value.Split('\\'))
                {
                    strings.Add(s);
                }
            }

            //Format
            StringBuilder sb = null;
            foreach (String s in strings)
            {
                foreach (String ss in s.Split('-'))
                {
                    if (!String.IsNullOrEmpty(ss))
                    {
                        try
                        {
                            DateTime.ParseExact(ss, Data.DcmDictionary.DateTimeFormats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.NoCurrentDateDefault);
                        }
                        catch (Exception)
                        {
                            sb = new StringBuilder("DT Value is not valid format. it must be one of below.");
                            sb.AppendLine();
                            foreach (String s2 in Data.DcmDictionary.DateTimeFormats)
                            {
                                sb.AppendLine(s2);
                            }
                            throw new Common.DcmDataFormatException(Common.ErrorCode.InvalidData, sb.ToString());
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Hands the whole string to ASValue without splitting by VM, and returns whatever that
        /// check returns.
        /// </summary>
        private static bool CheckASValue(String value, VM thisVM)
        {
            return VRValues.ASValue.CheckValueFormat(value);
        }

        /// <summary>
        /// Each part must have at most 12 chars and parse as an Int32.
        /// </summary>
        private static bool CheckISvalue(String value, VM thisVM)
        {
            List<String> strings = new List<String>();
            if (!thisVM.Multiplicity)
            {
                strings.Add(value);
            }
            else
            {
                foreach (String s in value.Split('\\'))
                {
                    strings.Add(s);
                }
            }

            //各文字列をチェック
            {
                foreach (String s in strings)
                {
                    // An empty value passes, as with every other VR.
                    if (s.Length == 0)
                    {
                        continue;
                    }
                    try
                    {
                        // This DcmException is thrown inside the try, so the catch below replaces
                        // it. A value that is too long therefore surfaces as
                        // DcmDataFormatException with the generic format message.
                        if (s.Length > 12)
                        {
                            throw new Common.DcmException(Common.ErrorCode.InvalidData, "IS value is over 12 chars.");
                        }
                        // int.Parse uses the current culture with integer style, so a sign and
                        // surrounding whitespace are allowed: "+12" and " 7 " pass. "99999999999"
                        // fits in 12 chars but overflows Int32, and that OverflowException becomes
                        // a format error.
                        int.Parse(s);
                    }
                    catch (Exception)
                    {
                        throw new Common.DcmDataFormatException(Common.ErrorCode.InvalidData, "IS value format is invalid.");
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Each part must have at most 16 chars and parse as a double. For example "-1.5e3" passes,
        /// while "1.5.2" fails.
        /// </summary>
        private static bool CheckDSvalue(String value, VM thisVM)
        {
            List<String> strings = new List<String>();
            if (!thisVM.Multiplicity)
            {
                strings.Add(value);
            }
            else
            {
                foreach (String s in value.Split('\\'))
                {
                    strings.Add(s);
                }
            }

            //各文字列をチェック
            {
                foreach (String s in strings)
                {
                    // An empty part is skipped, so "1.5\\2" with an empty middle value passes
                    // under multiplicity.
                    if (s.Length == 0)
                    {
                        continue;
                    }
                    try
                    {
                        // As with IS, this length exception is caught below and rethrown as
                        // DcmDataFormatException.
                        if (s.Length > 16)
                        {
                            throw new Common.DcmException(Common.ErrorCode.InvalidData, "DS value is over 16 chars.");
                        }
                        // A decimal string always has '.' as its decimal separator, whatever the
                        // running thread's culture.
                        double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        throw new Common.DcmDataFormatException(Common.ErrorCode.InvalidData, $"DS value format is invalid.");
                    }
                }
                return true;
            }
        }
        #endregion

        #region Utility

        /// <summary>
        /// 同値かどうかを判定
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(VR a, VR b)
        {
            // The reference check comes first, so two nulls compare equal and a VR always equals
            // itself. The object casts avoid calling this operator again.
            if ((object)a == (object)b)
            {
                return true;
            }
            // Exactly one side is null here, since the both-null case already returned.
            if ((object)b == null || (object)a == null)
            {
                return false;
            }
            // Distinct instances are equal when their codes match, which is what makes NONE equal
            // to UN.
            return a.Value == b.Value;
        }

        /// <summary>
        /// 同値かどうかを判定
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(VR a, VR b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Non-VR objects and null fail the type test. Anything else goes through ==, so Equals and
        /// the operators agree.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is VR))
            {
                return false;
            }

            return this == (VR)obj;
        }

        /// <summary>
        /// Hashes the code string, which matches the Value-based equality, so equal VRs share a
        /// hash and can be used as dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        /// <summary>
        /// 指定したキーがVRに存在するかどうかを判定し、見つかればVRを返す。見つからなければ VR.NONE を返す
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static VR Find(String value)
        {
            // Trimming lets padded codes match: " SH " finds SH. A miss returns NONE instead of
            // throwing.
            value = value.Trim();
            if (!de.ContainsKey(value))
            {
                return NONE;
            }
            return de[value];
        }

        /// <summary>
        /// 指定したバイト列がVRに存在するかどうかを判定し、見つかればVRを返す。
        /// </summary>
        /// <param name="buffer"></param>
        /// <returns></returns>
        public static VR Find(Byte[] buffer)
        {
            // Unlike the string overload, this indexes the dictionary directly with no trimming
            // and no fallback. An unregistered code therefore throws KeyNotFoundException instead
            // of returning NONE.
            String svr = Encoding.ASCII.GetString(buffer);
            return de[svr];
        }

        public static VR GetInstance(Stream input)
        {
            // Consumes the next two bytes of the stream as the VR code, advancing its position.
            // The lookup goes through Find(string), so an unknown code yields NONE.
            byte[] wbuff = new byte[] { 0x00, 0x00 };
            input.Read(wbuff, 0, 2);

            return VR.Find(Encoding.ASCII.GetString(wbuff));
        }

        /// <summary>
        /// 文字列をパースしてVRの配列を作成する
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static VR[] Parse(String line)
        {
            // Removes every "(" and splits on '/', then resolves each piece with Find, which trims
            // it. For example "(US/SS" gives [US, SS], and an unrecognised piece becomes NONE, so
            // the array length always equals the number of pieces.
            String check = line.Replace("(", "");
            List<VR> candidates = new List<VR>();
            foreach (String s in check.Split('/'))
            {
                candidates.Add(VR.Find(s));
            }
            return candidates.ToArray();
        }
        #endregion
    }
}
