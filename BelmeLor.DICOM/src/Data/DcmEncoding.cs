/*
 * Maps DICOM Specific Character Set terms to .NET code pages and decodes text values with them.
 * Field initializers build one shared instance per term, and the static constructor indexes them
 * by Name. GetEncoders uses that index to turn a backslash-separated (0008,0005) value into an
 * ordered array, with unknown terms resolving to DEFAULT. With a single term, GetString decodes
 * the whole buffer with that code page. With several terms, it reads the bytes as ASCII, cuts the
 * value at the escape sequences of the listed sets, and decodes each run with the set whose escape
 * came before it, starting from the first listed set.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace BelmeLor.DICOM.Data
{
    /// <summary>
    /// Summary description for DcmEncoding.
    /// </summary>
    public class DcmEncoding
    {
        #region Fields

        public int CodePage = -1;
        public string EscapeSeq; //ESC
        public string Name;
        /// <summary>
        /// Keyed by Name. Field initializers run before the static constructor body, so every
        /// instance below already exists when it is added here.
        /// </summary>
        private static Dictionary<string, DcmEncoding> _map = new Dictionary<string, DcmEncoding>();

        public static DcmEncoding ASCII = new DcmEncoding("ISO_IR 6", 20127, ((char)0x1B) + "(B");

        /// <summary>
        /// The _EX entries carry the ISO_IR spelling and the plain entries the ISO 2022 spelling of
        /// the same code page, so both forms of a term resolve. None of them has an escape, so
        /// GetString never switches into one in the middle of a value.
        /// </summary>
        public static DcmEncoding LATIN_1_EX = new DcmEncoding("ISO_IR 100", 28591, String.Empty);
        public static DcmEncoding LATIN_2_EX = new DcmEncoding("ISO_IR 101", 28592, String.Empty);
        public static DcmEncoding LATIN_3_EX = new DcmEncoding("ISO_IR 109", 28593, String.Empty);
        public static DcmEncoding LATIN_4_EX = new DcmEncoding("ISO_IR 110", 28594, String.Empty);
        public static DcmEncoding CYRILLIC_EX = new DcmEncoding("ISO_IR 144", 28595, String.Empty);
        public static DcmEncoding ARABIC_EX = new DcmEncoding("ISO_IR 127", 28596, String.Empty);
        public static DcmEncoding GREEK_EX = new DcmEncoding("ISO_IR 126", 28597, String.Empty);
        public static DcmEncoding HEBREW_EX = new DcmEncoding("ISO_IR 138", 28598, String.Empty);
        public static DcmEncoding LATIN_5_EX = new DcmEncoding("ISO_IR 148", 28599, String.Empty);

        public static DcmEncoding LATIN_1 = new DcmEncoding("ISO 2022 IR 100", 28591, String.Empty);
        public static DcmEncoding LATIN_2 = new DcmEncoding("ISO 2022 IR 101", 28592, String.Empty);
        public static DcmEncoding LATIN_3 = new DcmEncoding("ISO 2022 IR 109", 28593, String.Empty);
        public static DcmEncoding LATIN_4 = new DcmEncoding("ISO 2022 IR 110", 28594, String.Empty);
        public static DcmEncoding CYRILLIC = new DcmEncoding("ISO 2022 IR 144", 28595, String.Empty);
        public static DcmEncoding ARABIC = new DcmEncoding("ISO 2022 IR 127", 28596, String.Empty);
        public static DcmEncoding GREEK = new DcmEncoding("ISO 2022 IR 126", 28597, String.Empty);
        public static DcmEncoding HEBREW = new DcmEncoding("ISO 2022 IR 138", 28598, String.Empty);
        public static DcmEncoding LATIN_5 = new DcmEncoding("ISO 2022 IR 148", 28599, String.Empty);

        public static DcmEncoding JAPANESE = new DcmEncoding("ISO 2022 IR 13", 932, String.Empty);
        public static DcmEncoding THAI = new DcmEncoding("ISO 2022 IR 166", 874, String.Empty);
        /// <summary>
        /// Its Name is the empty string. An empty term in a multi-valued set such as "\ISO 2022 IR
        /// 87" lands here, and so does any term that GetEncoding cannot find.
        /// </summary>
        public static DcmEncoding DEFAULT = new DcmEncoding(String.Empty, 20127, ((char)0x1B) + "(B");

        /// <summary>
        /// Each sequence is the escape that designates the set in the value (PS3.5 6.1.2.5.3).
        /// </summary>
        public static DcmEncoding JAPANESE_KANJI_1 = new DcmEncoding("ISO 2022 IR 87", 50222, ((char)0x1B) + "$B");
        public static DcmEncoding JAPANESE_KANJI_2 = new DcmEncoding("ISO 2022 IR 159", 50222, ((char)0x1B) + "$(D");
        public static DcmEncoding KOREAN = new DcmEncoding("ISO 2022 IR 149", 20949, ((char)0x1B) + "$)C"); // Not KSC 5601

        public static DcmEncoding UNICODE_UTF8 = new DcmEncoding("ISO_IR 192", 65001, String.Empty);
        public static DcmEncoding GB18030 = new DcmEncoding("GB18030", 54936, String.Empty);

        #endregion

        #region Constructors

        static DcmEncoding()
        {
            // Code pages other than ASCII, Latin-1 and UTF-8 (ISO_IR 101 and the others mapped
            // below) come from this provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            _map[ASCII.Name] = ASCII;

            _map[LATIN_1_EX.Name] = LATIN_1_EX;
            _map[LATIN_2_EX.Name] = LATIN_2_EX;
            _map[LATIN_3_EX.Name] = LATIN_3_EX;
            _map[LATIN_4_EX.Name] = LATIN_4_EX;
            _map[CYRILLIC_EX.Name] = CYRILLIC_EX;
            _map[ARABIC_EX.Name] = ARABIC_EX;
            _map[GREEK_EX.Name] = GREEK_EX;
            _map[HEBREW_EX.Name] = HEBREW_EX;
            _map[LATIN_5_EX.Name] = LATIN_5_EX;

            _map[LATIN_1.Name] = LATIN_1;
            _map[LATIN_2.Name] = LATIN_2;
            _map[LATIN_3.Name] = LATIN_3;
            _map[LATIN_4.Name] = LATIN_4;
            _map[CYRILLIC.Name] = CYRILLIC;
            _map[ARABIC.Name] = ARABIC;
            _map[GREEK.Name] = GREEK;
            _map[HEBREW.Name] = HEBREW;
            _map[LATIN_5.Name] = LATIN_5;

            _map[JAPANESE.Name] = JAPANESE;
            _map[THAI.Name] = THAI;
            _map[DEFAULT.Name] = DEFAULT;

            _map[JAPANESE_KANJI_1.Name] = JAPANESE_KANJI_1;
            _map[JAPANESE_KANJI_2.Name] = JAPANESE_KANJI_2;
            _map[KOREAN.Name] = KOREAN;
            _map[UNICODE_UTF8.Name] = UNICODE_UTF8;
            _map[GB18030.Name] = GB18030;
        }

        /// <summary>
        /// Internal, so code outside the assembly only gets the static instances.
        /// </summary>
        internal DcmEncoding(string name, int codePage, string escapeSeq)
        {
            CodePage = codePage;
            EscapeSeq = escapeSeq;
            Name = name;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Resolved on every read. Code pages beyond the built-in ones depend on the provider
        /// registered in the static constructor.
        /// </summary>
        public Encoding Encoding
        {
            get { return Encoding.GetEncoding(CodePage); }
        }

        // (0008,0005) SpecificCharacterSet 
        public static ushort TagGroup { get { return 0x0008; } }
        public static ushort TagElement { get { return 0x0005; } }

        #endregion

        public override string ToString()
        {
            return Name;
        }

        #region Methods

        public static string GetString(byte[] buffer)
        {
            // Code page 20127 is single-byte, so each byte becomes exactly one char.
            return DEFAULT.Encoding.GetString(buffer);
        }
        public static string GetString(string specificCharacter, byte[] buffer)
        {
            if (string.IsNullOrEmpty(specificCharacter))
                return GetString(buffer);

            // With one term, the whole buffer goes to that decoder in one step, escape bytes
            // included.
            DcmEncoding[] e = GetEncoders(specificCharacter);
            if (e.Length == 1)
                return Encoding.GetEncoding(e[0].CodePage).GetString(buffer);

            // Because DEFAULT maps one byte to one char, every index in line is also the offset of
            // that byte in buffer. The loop finds escapes in line and copies the matching ranges
            // out of buffer.
            string line = DEFAULT.Encoding.GetString(buffer);

            // Text before the first escape is decoded with the first listed set.
            DcmEncoding cur = e[0];
            string data = string.Empty;

            int k, m, ii;
            byte[] esc, runBytes;

            bool isJapanese = false;
           
            // Both JIS sets use code page 50222; if either is listed, the ISO-2022-JP path below
            // becomes possible.
            foreach (DcmEncoding dce in e)
            {
                if (dce.CodePage == 50222)
                {
                    isJapanese = true;
                    break;
                }
            }

            // Each pass decodes the run from ix up to the nearest escape, then moves past that
            // escape and makes its set current.
            for (int ix = 0; ix < line.Length; ix = ii)
            {
                // k starts at the end of line. When no escape lies ahead, the run reaches the end
                // and curName stays empty.
                k = line.Length;

                string curEsc = string.Empty;
                string curName = string.Empty;

                foreach (DcmEncoding enc in e)
                {
                    string s = enc.EscapeSeq;
                    if (string.IsNullOrEmpty(s))
                        continue; // ESC_LATIN_1 = "" is not an escape sequence.

                    // The earliest escape wins. On a tie, the strict < keeps the set listed first.
                    int index = line.IndexOf(s, ix, StringComparison.Ordinal);
                    if (index != -1 && index < k)
                    {
                        k = index;
                        curEsc = s;
                        curName = enc.Name;
                    }
                }

                // An escape exactly at ix gives an empty run, so only the current set changes.
                if (k > ix)
                {
                    m = k - ix;
                    runBytes = new byte[m];

                    // This applies only when the first pass finds no escape at all. The entire
                    // buffer is then decoded as ISO-2022-JP and the loop stops with that result.
                    if (isJapanese && k == line.Length && ix == 0)
                    {
                        //修正因为哲别解释器原因，iso 2022 jp字符集数据格式错误了
                        //参考https://www-01.ibm.com/support/docview.wss?uid=nas8N1016276
                        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                        data = Encoding.GetEncoding("ISO-2022-JP").GetString(buffer);
                        break;
                    }

                    // The 50222 decoder needs its escapes inside the bytes, so the run is wrapped
                    // as cur.EscapeSeq + text + ESC ( B. For a 4-byte Kanji run this gives 3 + 4 +
                    // 3 = 10 bytes.
                    if (cur.CodePage == 50222)
                    {
                        // escape sequences are always ASCII
                        esc = Encoding.ASCII.GetBytes(cur.EscapeSeq);
                        byte[] def = Encoding.ASCII.GetBytes(DEFAULT.EscapeSeq);
                        byte[] text = new byte[m];
                        // The escape bytes in buffer were skipped when ii moved past them. They
                        // are put back from cur.EscapeSeq, and def (ESC ( B) closes the run so the
                        // decoder ends in ASCII.
                        Buffer.BlockCopy(buffer, ix, text, 0, m);

                        runBytes = new byte[m + esc.Length + def.Length];
                        Buffer.BlockCopy(esc, 0, runBytes, 0, esc.Length);
                        Buffer.BlockCopy(text, 0, runBytes, esc.Length, text.Length);
                        Buffer.BlockCopy(def, 0, runBytes, text.Length + esc.Length, def.Length);
                    }
                    else
                    {
                        runBytes = new byte[m];
                        Buffer.BlockCopy(buffer, ix, runBytes, 0, m);
                    }

                    Encoding en = Encoding.GetEncoding(cur.CodePage);
                    data += en.GetString(runBytes);
                }

                // Steps over the escape. If none was found, curEsc is empty, so ii equals
                // line.Length and the loop ends.
                ii = k + curEsc.Length;
                // Example: after ESC $ B, curName is "ISO 2022 IR 87" and the next run decodes as
                // Kanji. After ESC ( B of a listed DEFAULT, or when no escape was found, the empty
                // name maps back to DEFAULT.
                cur = GetEncoding(curName);
            }
            return data;
        }

        /// <summary>
        /// Search in byte a sequence 
        /// </summary>
        /// <param name="escSeq">Sequence of byte to found</param>
        /// <param name="buffer">Buffer where sequence to be found</param>
        /// <param name="offset">offset of begin</param>
        /// <returns></returns>
        private static int Find(byte[] escSeq, byte[] buffer, int offset)
        {
            // Returns the first position at or after offset where all bytes of escSeq match. A
            // match must leave at least one byte after it. If nothing matches, the result is 0.
            int matches = 0;
            for (int i = offset; i < buffer.Length; i++)
            {
                if (buffer[i] == escSeq[0] && i + escSeq.Length < buffer.Length)
                {
                    for (int j = 0; j < escSeq.Length; j++)
                    {
                        if (escSeq[j] != buffer[j + i])
                            break;
                        if (j == escSeq.Length - 1)
                        {
                            matches++;
                            return i;
                        }
                    }
                }
            }
            return matches;
        }

        private static DcmEncoding GetEncoding(string name)
        {
            DcmEncoding val;
            // Uses the dictionary's case-sensitive exact match. Any name it does not hold yields
            // DEFAULT, not null.
            if (_map.TryGetValue(name, out val))
                return val;
            return DEFAULT;
        }

        public static DcmEncoding[] GetEncoders(string specificCharacter)
        {
            // A null value is treated as empty, which yields [DEFAULT] through the lookup of "".
            specificCharacter = specificCharacter ?? String.Empty;
            List<DcmEncoding> list = new List<DcmEncoding>();
            // Example: "\ISO 2022 IR 149" splits into "" and "ISO 2022 IR 149", giving [DEFAULT,
            // KOREAN]. Each term is trimmed before lookup.
            string[] nms = specificCharacter.Split('\\');
            if (nms.Length == 0)
            {
                list.Add(DEFAULT);
            }
            else
            {
                foreach (string name in nms)
                    list.Add(GetEncoding(name.Trim()));
            }
            return list.ToArray();
        }
        #endregion
    }
}
