/*
 * Keeps a shared table from DICOM group and element numbers to Tag records, each holding a VR
 * list, a VM, a keyword, a retired flag and a repeating flag, and answers lookups from it.
 * Instance() creates the single DcmDictionary under a lock and fills it in LoadDefaultDictionary.
 * That method clears both tables and feeds each built-in string block through MergeDictionary,
 * where Tag(string) parses a six-field line and InsertToDictionary keeps the first entry for each
 * group and element. Load(path) repeats that reset and then merges the lines of a text file, so
 * file entries can only add tags the built-in list lacks. Find and the indexer answer odd groups
 * by rule, read the main table for other known groups (making up a group-length tag for a missing
 * element 0x0000), and send groups absent from that table to the XX ranges in the repeating table.
 * Save writes every main-table entry with Tag.ToString, and SaveDefaultDictionary does the same
 * for a freshly loaded built-in list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;
using BelmeLor.DICOM.Common;

namespace BelmeLor.DICOM.Data
{
    /// <summary>
    /// タグとVRを紐づけその他タグ情報を取得するための辞書です。
    /// </summary>
    public class DcmDictionary : System.Collections.IEnumerable
    {
        #region 定数定義
        /// <summary>
        /// データエレメント長が不定のときに定義される値を示します。
        /// </summary>
        public static readonly int UndefinedLength = -1;

        /// <summary>
        /// グループ長グループエレメント番号を示します。
        /// </summary>
        public static readonly UInt16 GroupLengthElement = 0x0000;

        /// <summary>
        /// コマンドグループ番号を示します。
        /// </summary>
        public static readonly byte CmdGroup = 0x00;

        /// <summary>
        /// 有効な日付形式を一覧で表します。
        /// </summary>
        public static readonly string[] DateFormats =
        {
            "yyyyMMdd",
            "yyyy.MM.dd",
            "yyyy/MM/dd",
            "yyyy-MM-dd",
            "yyyy年MM月dd日",
            "yyyy年M月d日"
        };

        /// <summary>
        /// 有効な日時形式を一覧で表します。
        /// </summary>
        public static readonly string[] DateTimeFormats =
        {
            "yyyyMMddHHmmss",
            "yyyyMMddHHmmss.fff",
            "yyyyMMddHHmmss.ffffff",
            "yyyyMMddHHmmsszzzz",
            "yyyyMMddHHmmss.fffzzzz",
            "yyyyMMddHHmmss.ffffffzzzz",
            "yyyyMMddHHmmss+00:00",
            "yyyyMMddHHmmss.fff+00:00"
        };

        /// <summary>
        /// 有効な時刻形式を一覧で表します。
        /// </summary>
        public static readonly string[] TimeFormats =
        {
            "HHmmss",
            "HHmmss.FFFFFF",
            "HHmm",
            "HH",
            "HH:mm",
            "HH:mm:ss",
            "HH:mm:ss.fff",
            "HH:mm:ss.ffffff",
            "HH:mm.ffffff",
            "HH:mm.fff",
            "HH:mm:ss.ffffff&zzzz",
            "HH:mm:ss.fff&zzzz",
            "HH:mm:ss&zzzz",
            "HH:mm&zzzz",
            "HH:mm:ss.ffffff *zzzz",
            "HH:mm:ss.fff *zzzz",
            "HH:mm:ss *zzzz",
            "HH:mm *zzzz",
            "HH:mm:ss.ffffff +00:00",
            "HH:mm:ss.ffffff +00:00"
        };

        #endregion

        /// <summary>
        /// タグ辞書(グループ番号→エレメント番号→タグ)
        /// </summary>
        private readonly Dictionary<UInt16, Dictionary<UInt16, Tag>> mDict = new Dictionary<UInt16, Dictionary<UInt16, Tag>>();

        /// <summary>
        /// 反復タグ辞書(グループ番号→エレメント番号→タグ)
        /// </summary>
        private readonly Dictionary<UInt16, Dictionary<UInt16, Tag>> mRepeatTagDict = new Dictionary<UInt16, Dictionary<UInt16, Tag>>();

        /// <summary>
        /// インスタンス
        /// </summary>
        private static DcmDictionary _instance = null;
        /// <summary>
        /// Instance() is the one member that locks this object, and it holds the lock only while it
        /// checks, creates and first loads the instance. Load, Save, Find and the list methods read
        /// or change the two tables without taking it.
        /// </summary>
        private static readonly object _instanceLock = new object();

        /// <summary>
        /// 辞書を読み込みます。
        /// </summary>
        public static void Load()
        {
            // This resets the main table to the built-in list and drops any entries merged from a
            // file. On first use Instance() has already loaded the defaults once, so they load
            // twice. The second pass clears first and gives the same content.
            Instance().LoadDefaultDictionary();
        }
        /// <summary>
        /// 辞書を読み込みます。
        /// </summary>
        public static void Load(string path)
        {
            // The defaults are reloaded before merging. Entries merged by an earlier call
            // therefore leave the main table, and the new file adds only tags the built-in list
            // lacks.
            try
            {
                // LoadDefaultDictionary begins with ClearTagList. If a built-in line fails
                // part-way, the shared tables are left holding only the lines merged before it,
                // and the file below is never read.
                Instance().LoadDefaultDictionary();

                // A null or empty path loads the defaults only, without error. A path of spaces is
                // passed on and fails as InvalidFile.
                if (!string.IsNullOrEmpty(path))
                {
                    // A file whose third line has five fields traces like this: lines one and two
                    // are parsed and inserted, and the third throws InvalidData from Tag(string).
                    // The handler in MergeDictionary(path) replaces that with InvalidFile, which
                    // passes the DcmException catch below unchanged, and the first two lines stay
                    // merged.
                    Instance().MergeDictionary(path);
                }
            }
            catch (DcmException)
            {
                // DcmException passes through unchanged, including InvalidFile from the file
                // merge. Any other exception is wrapped as GeneralException with the cause kept.
                throw;
            }
            catch (Exception ex)
            {
                // An exception reaching this line cannot come from the file merge, which turns
                // every failure into DcmException. It therefore comes from the Instance() call or
                // the default reload above.
                throw new DcmException(ErrorCode.GeneralException, ex);
            }
        }

        /// <summary>
        /// インスタンスを取得します。
        /// </summary>
        /// <returns>インスタンス</returns>
        public static DcmDictionary Instance()
        {
            // Threads reading files at the same time wait here until the first one has loaded
            // the built-in list.
            lock (_instanceLock)
            {
                // The test and the assignment below happen under one lock, so two threads cannot
                // both create an instance. A thread arriving second waits at the lock and then
                // finds the field already set.
                if (_instance == null)
                {
                    // The field is set before loading. If loading throws, the next call returns
                    // this partly filled instance and does not try to load again.
                    _instance = new DcmDictionary();
                    // On this new instance the ClearTagList inside LoadDefaultDictionary clears
                    // tables that are already empty, and the built-in blocks then fill them in the
                    // order they are listed.
                    _instance.LoadDefaultDictionary();
                }
            }
            // The returned instance always has had the built-in list loaded, so Find works without
            // calling Load first.
            return _instance;
        }

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        private DcmDictionary() { }
        /// <summary>
        /// タグ情報を消去します。
        /// </summary>
        private void ClearTagList()
        {
            // Both tables are cleared, so no repeating entry from an earlier file answers for its
            // range after a reload.
            mDict.Clear();
            // Tag objects handed out earlier by Find, GetTagList or enumeration are not affected
            // and stay valid for callers holding them. After a reload rebuilds the tables they are
            // no longer in either one, because every reload parses new Tag objects.
            mRepeatTagDict.Clear();
        }
        /// <summary>
        /// 辞書ファイルを読み込みます。
        /// </summary>
        internal void MergeDictionary(string path)
        {
            // The whole file is read before any line is merged, so a read failure adds nothing. A
            // bad line part-way through still leaves the lines before it merged on top of the
            // defaults.
            try
            {
                // The initial null is never read; the loop condition assigns each line before it
                // is tested.
                string line = null;
                // All lines are buffered here, so no Tag is built until the reader below has been
                // disposed and the file closed. A file of 200 lines becomes a 200-element array.
                List<string> list = new List<string>();
                // Without a byte-order mark the reader assumes UTF-8, which matches what
                // StreamWriter writes by default in Save. Japanese text therefore survives a save
                // and reload.
                using (StreamReader sr = new StreamReader(path))
                {
                    // ReadLine drops the line terminator and returns null only at the end of the
                    // stream. A last line without a newline is still read, and one trailing
                    // newline adds no line. A second newline at the end yields an empty string,
                    // which splits into one field and fails the six-field check.
                    while ((line = sr.ReadLine()) != null)
                    {
                        // Lines are kept exactly as read, with no trimming and no comment syntax.
                        // A blank line splits into one field rather than six and rejects the file,
                        // and surrounding spaces make the hex fields fail.
                        list.Add(line);
                    }
                }
                // The file lines take the same private path as the built-in blocks, so the same
                // parse and first-wins rules apply to them. An empty file gives an empty array,
                // which merges nothing and raises nothing, so Load(path) on an empty file leaves
                // just the defaults.
                MergeDictionary(list.ToArray());
            }
            catch (Exception)
            {
                // Every failure becomes InvalidFile with this fixed message, and the original
                // exception is not attached. A missing file and a malformed line look the same to
                // callers.
                throw new DcmException(ErrorCode.InvalidFile, "辞書の読み込みに失敗しました。");

            }
        }
        /// <summary>
        /// 辞書に登録されたタグを列挙します。
        /// </summary>
        /// <returns>Iterator</returns>
        public System.Collections.IEnumerator GetEnumerator()
        {
            // Only the main table is enumerated, which includes odd groups and repeating entries
            // under their base group. No sorting is done; the order follows Dictionary
            // enumeration. Items are produced lazily, so a Load call that adds entries during
            // enumeration makes the next step throw InvalidOperationException.
            foreach (KeyValuePair<ushort, Dictionary<ushort, Tag>> kvp in mDict)
            {
                // Within one group the elements come in the inner Dictionary's order, which is not
                // guaranteed to be ascending element number.
                foreach (KeyValuePair<ushort, Tag> kvp2 in kvp.Value)
                {
                    // The stored Tag is yielded, not a copy. Its fields are readonly, but its Vr
                    // array is the one the table holds, so changing an item of that array changes
                    // what Find returns for that tag afterwards.
                    yield return kvp2.Value;
                }
            }
        }
        /// <summary>
        /// 辞書を登録を行います。
        /// </summary>
        /// <param name="lines">辞書の各行</param>
        private void MergeDictionary(string[] lines)
        {
            // Lines are handled in order, so first-wins applies within one array too. The loop
            // stops at the first bad line, and lines already inserted before it stay in both
            // tables.
            foreach (string s in lines)
            {
                // The try wraps one line at a time so each failure is classified where it happens.
                // It does not skip bad lines, because both handlers below throw and end the loop.
                try
                {
                    // Every line is parsed before the duplicate check, so a line whose tag is
                    // already stored must still parse. If it does not, loading stops even though
                    // its entry would have been dropped.
                    Tag tag = new Tag(s);
                    // A repeating tag also goes into the main table under its base group, for
                    // example 0x6000. Find for exactly 0x6000 reads it from there. Enumeration and
                    // Save see it once through the main table.
                    InsertToDictionary(tag, mDict);
                    // Repeating is set only by the XX form of the group field, and no built-in
                    // line uses that form, so only lines merged from a file take this branch.
                    if ( tag.Repeating )
                    {
                        // The same Tag object is stored in both tables, keyed by base group and
                        // element.
                        InsertToDictionary(tag, mRepeatTagDict);
                    }
                }
                catch (DcmException)
                {
                    // Tag(string) already turns its own failures into DcmException, and they pass
                    // through here unchanged.
                    throw;
                }
                catch (Exception ex)
                {
                    // This covers failures outside the parse, such as in insertion, which reach
                    // the caller as a data-format error with the cause attached.
                    throw new DcmDataFormatException(ex);
                }
            }
        }
        /// <summary>
        /// 辞書を登録を行います。
        /// </summary>
        /// <param name="tag">タグ</param>
        /// <param name="dict">辞書</param>
        private static void InsertToDictionary(Tag tag, Dictionary<UInt16, Dictionary<UInt16, Tag>> dict)
        {
            // The first entry stored for a group and element wins, and later ones are dropped
            // without error. In the built-in list, 0028,0104 is given first as US and then as
            // US/SS, and the US entry is the one kept. A merged file cannot replace a built-in
            // tag; it can only add tags the list lacks.
            if (!dict.ContainsKey(tag.Group))
            {
                // A group seen for the first time gets a new inner dictionary seeded with this
                // element, so no group key maps to an empty dictionary. Entries leave only when
                // the outer table is cleared.
                Dictionary<System.UInt16, Tag> _tlist = new Dictionary<ushort, Tag> { { tag.Element, tag } };
                // Add cannot meet a duplicate key here, because ContainsKey for the same group
                // returned false just before.
                dict.Add(tag.Group, _tlist);
            }
            else
            {
                // The indexer finds the group here, since this branch runs only after ContainsKey
                // returned true.
                Dictionary<System.UInt16, Tag> _tlist = dict[tag.Group];
                // A duplicate element is ignored here rather than reported, so neither loading nor
                // merging ever signals a conflict between two lines.
                if (!_tlist.ContainsKey(tag.Element))
                {
                    // A later line for the same element, such as the second 0008,113A line with
                    // its different sixth field, is parsed by the caller and then discarded at
                    // this test.
                    _tlist.Add(tag.Element, tag);
                }
            }
        }
        /// <summary>
        /// 辞書テーブルから指定したタグが格納されているタグのリストを取得します。
        /// </summary>
        /// <param name="group">グループ番号(0xXXXX)</param>
        /// <returns>タグのリスト。</returns>
        public List<Tag> GetTagList(ushort group)
        {
            // This reads only the main table. A group inside a repeating range, other than its
            // base, gives an empty list even though Find answers for it, and no made-up
            // group-length entry is added.
            if (!mDict.ContainsKey(group))
            {
                // An unknown group gives a new empty list, never null.
                return new List<Tag>();
            }

            // The group is known to be present from the test above, so this indexer does not
            // throw.
            Dictionary<System.UInt16, Tag> _list = mDict[group];
            // A new list is built on each call, so changing it leaves the table untouched. The Tag
            // objects in it are the stored ones.
            List<Tag> tlist = new List<Tag>();
            // Copies are made in the inner Dictionary's order, so the list is not sorted by
            // element number.
            foreach (KeyValuePair<System.UInt16, Tag> kvp in _list)
            {
                tlist.Add(kvp.Value);
            }
            // For group 0x0028 the list includes the stored 0028,0000 entry. No other built-in
            // group stores an element 0x0000, so their lists hold none unless a merged file adds
            // one.
            return tlist;
        }
        /// <summary>
        /// 辞書に登録されたグループ番号を取得します。
        /// </summary>
        /// <returns></returns>
        public List<ushort> GetGroupList()
        {
            // This is a snapshot of the main-table keys, including odd groups and repeating bases.
            List<ushort> glist = new List<ushort>();
            // Keys come in the outer Dictionary's order and are not sorted.
            foreach (KeyValuePair<ushort, Dictionary<ushort, Tag>> kvp in mDict)
            {
                // Each key appears once, since dictionary keys are unique. Groups such as 0x0400
                // and 0xFFFA, which come from blocks named after other groups, are listed like the
                // rest.
                glist.Add(kvp.Key);
            }
            // A new list is built on each call, so changing it does not touch the table.
            return glist;
        }
        /// <summary>
        /// 指定したタグの情報を辞書から取得します。
        /// </summary>
        /// <param name="group">グループ番号(0xXXXX)</param>
        /// <param name="element">エレメント番号(0xXXXX)</param>
        /// <returns>タグ情報</returns>
        public Tag Find(ushort group, ushort element)
        {
        	// The checks run in a fixed order: private group, then group missing from the main
        	// table, then element. A group present in the main table never falls back to the
        	// repeating table, even for elements it lacks. A group missing from the main table
        	// gets no made-up group-length tag, because it goes to Find_RepeatTag instead. Null
        	// always means no answer.
        	try
        	{
                // Odd groups are private and are answered before any table is read. Element 0x0000
                // gets a made-up group-length tag and every other element gets null. Entries
                // stored under an odd group, such as FCFD,A7C0 in the built-in list, are never
                // returned here, although enumeration, Save and GetTagList still include them.
                if (IsPrivateTag(group))
                {
                    // Find(0x0009, 0x0000) and Find(0xFCFD, 0x0000) both take this branch and get
                    // a made-up UL tag without any table being read.
                    if (IsGroupLengthTag(element))
                    {
                        // GetGroupLengthTag builds a new Tag on every call, so two calls for the
                        // same group return distinct objects. Compare results by Group and Element
                        // rather than by reference.
                        return GetGroupLengthTag(group);
                    }
                    else
                    {
                        // Because this odd test runs before the repeating search, an odd group
                        // inside an XX range returns null here for any element other than 0x0000.
                        // With a base of 0x6000 loaded, 0x6010 reaches Find_RepeatTag but 0x6011
                        // stops at this line.
                        return null;
                    }
                }
                else if (!mDict.ContainsKey(group))
                {
                    //反復タグ
                    return Find_RepeatTag(group, element);
                }
                // タグ情報取得処理
                Dictionary<UInt16, Tag> etag = mDict[group];
                // For a group in the table that lacks element 0x0000, a group-length tag is still
                // made up. A stored 0x0000 entry, such as 0028,0000, is returned as stored instead
                // of this.
                if (!etag.ContainsKey(element))
                {
                    // Null is the answer for a missing element unless that element is 0x0000.
                    Tag tag = null;
                    // IsGroupLengthTag ignores the group, so any loaded group that lacks a stored
                    // 0x0000 entry is given one here.
                    if (IsGroupLengthTag(element))
                    {
                        // Find(0x0010, 0x0000) ends here: group 0010 is loaded but stores no
                        // element 0x0000, so a new UL tag with group 0x0010 is returned.
                        tag = GetGroupLengthTag(group);
                    }
                    // Any other missing element gives null without trying the repeating table.
                    // Find(0x0002, 0x0004) is one such case, since group 0002 is loaded but its
                    // element 0004 is not.
                    return tag;
                }
                else
                {
                    // The stored object itself is returned. Find(0x0028, 0x0010) gives the Rows
                    // line from the 0028 block, not the later copy in the FCFD block, which was
                    // dropped on insertion.
                    return etag[element];
                }
            }
        	catch(Exception)
        	{
        		// This also turns the KeyNotFoundException from Find_RepeatTag into null, so
        		// callers cannot tell an unknown tag from a failed lookup.
        		return null;
        	}
        }

        /// <summary>
        /// インデックスでのアクセス
        /// </summary>
        public Tag this[ushort group, ushort element]
        {
            // There is no setter, so entries cannot be added or replaced through the indexer; only
            // the load and merge path changes the tables.
            get
            {
                // Same rules as Find, so null means the tag is unknown.
                return Find(group, element);
            }
        }

        /// <summary>
        /// 指定したグループのグループ長タグを取得します。
        /// </summary>
        /// <param name="group">グループ番号(0xXXXX)</param>
        /// <returns>グループ長タグ</returns>
        public static Tag GetGroupLengthTag(ushort group)
        {
            // A new tag is made on each call: VR UL, VM "1", not retired, not repeating. The group
            // is kept as given, even when odd, so 0x0009 gives a tag of group 0x0009, element
            // 0x0000.
            return new Tag(group, GroupLengthElement, VR.UL, "1", "Group Length");
        }

        /// <summary>
        /// 指定したタグの情報を反復タグ辞書から取得します。
        /// </summary>
        /// <param name="group">グループ番号(0xXXXX)</param>
        /// <param name="element">エレメント番号(0xXXXX)</param>
        /// <returns>タグ情報</returns>
        private Tag Find_RepeatTag(ushort group, ushort element)
        {
        	// This stays null when no base range holds the group. The built-in list has no XX
        	// groups, so only entries from a merged file can be found here.
        	Tag repeat_Tag = null;
            // Each key is the base group of one XX range, and its value holds the elements that
            // range defines. Keys are visited in the Dictionary's order, not by base number.
            foreach (KeyValuePair<ushort, Dictionary<ushort, Tag>> kvp in mRepeatTagDict)
            {
            	// dictGrp is the base group under which MergeDictionary stored the range.
            	ushort dictGrp;
                // For a range read from "60XX" this is 0x6000.
                dictGrp = kvp.Key;
                // Each base covers itself and the next 0x1E (30) group numbers. Base 0x6000
                // matches 0x6000 through 0x601E, so 0x6010 is found and 0x6020 is not. The sum is
                // computed as int, so a base near 0xFFFF cannot wrap round to a small number.
                if (group >= dictGrp && group <= dictGrp + 0x1E)
                {
                    // If the first matching base lacks this element, the indexer throws
                    // KeyNotFoundException instead of moving on to another base. Find catches it
                    // and returns null.
                    Tag tag = kvp.Value[element];
                    // A new tag is made for each lookup, carrying the group that was asked for. It
                    // shares the stored tag's Vr array and VM object, and it keeps Repeating true,
                    // so its ToString for group 0x6010 writes "60XX" like its base.
                    repeat_Tag = new Tag(group, tag.Element, tag.Vr, tag.Vm, tag.Description, tag.Retired, tag.Repeating);
                    // The first base whose range holds the group ends the search. Overlapping
                    // ranges are therefore decided by the Dictionary enumeration order, not by
                    // which base is nearest.
                    break;
                }
            }
            // The returned tag is a new object on each call, distinct from the stored one that
            // enumeration or GetTagList yields for the base group.
            return repeat_Tag;
        }

        /// <summary>
        /// 辞書をファイルに保存します。
        /// </summary>
        /// <param name="path">ファイル名</param>
        public void Save(string path)
        {
            // This writes only what this instance holds and replaces any existing file. Each line
            // carries the six fields Tag(string) reads: the group or its XX form, the element,
            // Description, the VRs, the VM, and "R" or nothing.
            using (StreamWriter sw = new StreamWriter(path))
            {
                // If a ToString call throws part-way, the using block still closes the writer, and
                // the file keeps the lines already written.
                foreach (Tag tag in this)
                {
                    // Descriptions parsed from a line cannot contain a comma, so they write back
                    // as one field.
                    sw.WriteLine(tag.ToString());
                }
            }
        }
        /// <summary>
        /// デフォルトの辞書をファイルに保存します。
        /// </summary>
        /// <param name="path">ファイル名</param>
        public static void SaveDefaultDictionary(string path)
        {
            // The writer is opened before the defaults load, so the file is created or emptied
            // even if loading throws.
            using (StreamWriter sw = new StreamWriter(path))
            {
                // A separate instance is used, so the shared instance is not reset and entries
                // merged from a file are not written.
                DcmDictionary dict = new DcmDictionary();
                // The temporary instance is local to this method, so no lock is taken while it
                // loads.
                dict.LoadDefaultDictionary();
                // Lines dropped as duplicates during loading are not written, so the file has one
                // line per group and element, for example a single 0008,113A line.
                foreach (Tag tag in dict)
                {
                    // A tag that is not retired ends its line with a comma, because its sixth
                    // field is empty.
                    sw.WriteLine(tag.ToString());
                }
            }
        }

        /// <summary>
        /// 指定されたタグがピクセルデータかをチェックを行います。
        /// </summary>
        /// <param name="group">グループ番号(0xXXXX)</param>
        /// <param name="element">エレメント番号(0xXXXX)</param>
        /// <returns>true:ピクセルデータ false:上記以外</returns>
        public static bool IsPixcelDataElement(ushort group, ushort element)
        {
            // Only the exact pair 7FE0,0010 counts; no other group or element is treated as pixel
            // data.
            return (group == 0x7FE0 && element == 0x0010);
        }

        /// <summary>
        /// 指定されたタグがプライベートタグかをチェックを行います。
        /// </summary>
        /// <param name="group">グループ番号(0xXXXX)</param>
        /// <returns>true:プライベートタグ false:上記以外</returns>
        public static bool IsPrivateTag(ushort group)
        {
            // The lowest bit of the group decides. 0x0009 and 0xFCFD are private; 0x0008 and
            // 0xFFFE are not.
            return group % 2 != 0;
        }
        /// <summary>
        /// 指定されたタグがグループ長タグかをチェックを行います。
        /// </summary>
        /// <param name="element">エレメント番号(0xXXXX)</param>
        /// <returns>true:グループ長タグ false:上記以外</returns>
        public static bool IsGroupLengthTag(ushort element)
        {
            // The group is not looked at: element 0x0000 counts as group length in every group.
            return element == GroupLengthElement;
        }

        /// <summary>
        /// デフォルトで用意されている辞書を登録を行います。
        /// </summary>
        private void LoadDefaultDictionary()
        {
            // Clearing first makes the built-in list the first writer to the main table. Its
            // entries therefore take precedence over anything merged from a file afterwards.
            ClearTagList();
            // Each line holds group, element, keyword, VR, VM and an upper-case name, in six comma
            // fields. Tag(string) keeps the keyword as Description and reads the sixth field only
            // for the Retired flag, which only a name marked "(RETIRED)" sets.
            string[] dictFile01 =
            {
                "0002,0001,FileMetaInformationVersion,OB,1,FILE META INFORMATION VERSION" ,
                "0002,0002,MediaStorageSOPClassUID,UI,1,MEDIA STORAGE SOP CLASS UID" ,
                "0002,0003,MediaStorageSOPInstanceUID,UI,1,MEDIA STORAGE SOP INSTANCE UID" ,
                "0002,0010,TransferSyntaxUID,UI,1,TRANSFER SYNTAX UID" ,
                "0002,0012,ImplementationClassUID,UI,1,IMPLEMENTATION CLASS UID" ,
                "0002,0013,ImplementationVersionName,SH,1,IMPLEMENTATION VERSION NAME" ,
                "0002,0016,SourceApplicationEntityTitle,AE,1,SOURCE APPLICATION ENTITY TITLE" ,
                "0002,0100,PrivateInformationCreatorUID,UI,1,PRIVATE INFORMATION CREATOR UID" ,
                "0002,0102,PrivateInformation,OB,1-n,PRIVATE INFORMATION"
            };

            // Blocks are merged in the order listed. Because the first entry wins, order matters
            // only where two blocks share a tag, as with the 0028 lines repeated in the FCFD
            // block.
            MergeDictionary(dictFile01);
            // Group 0004 has 19 lines and no repeated element, so each line that parses adds an
            // entry. Element 151A has hex letters in the element field, which TryParse reads under
            // AllowHexSpecifier.
            string[] dictFile04 =
            {
                "0004,1130,FileSetID,CS,1,FILE SET ID" ,
                "0004,1141,FileSetDescriptorFileID,CS,1-8,FILE SET DESCRIPTOR FILE ID" ,
                "0004,1142,SpecificCharacterSetOfFileSetDescriptorFile,CS,1,SPECIFIC CHARACTER SET OF FILE SET DESCRIPTOR FILE" ,
                "0004,1200,OffsetOfTheFirstDirectoryRecordOfTheRootDirectoryEntity,UL,1,OFFSET OF THE FIRST DIRECTORY RECORD OF THE ROOT DIRECTORY ENTITY" ,
                "0004,1202,OffsetOfTheLastDirectoryRecordOfTheRootDirectoryEntity,UL,1,OFFSET OF THE LAST DIRECTORY RECORD OF THE ROOT DIRECTORY ENTITY" ,
                "0004,1212,FileSetConsistencyFlag,US,1,FILE SET CONSISTENCY FLAG" ,
                "0004,1220,DirectoryRecordSequence,SQ,1,DIRECTORY RECORD SEQUENCE" ,
                "0004,1400,OffsetOfTheNextDirectoryRecord,UL,1,OFFSET OF THE NEXT DIRECTORY RECORD" ,
                "0004,1410,RecordInUseFlag,US,1,RECORD IN USE FLAG" ,
                "0004,1420,OffsetOfReferencedLowerLevelDirectoryEntity,UL,1,OFFSET OF REFERENCED LOWER LEVEL DIRECTORY ENTITY" ,
                "0004,1430,DirectoryRecordType,CS,1,DIRECTORY RECORD TYPE" ,
                "0004,1432,PrivateRecordUID,UI,1,PRIVATE RECORD UID" ,
                "0004,1500,ReferencedFileID,CS,1-8,REFERENCED FILE ID" ,
                "0004,1504,MRDRDirectoryRecordOffset,UL,1,MRDR DIRECTORY RECORD OFFSET" ,
                "0004,1510,ReferencedSOPClassUIDInFile,UI,1,REFERENCED SOP CLASS UID IN FILE" ,
                "0004,1511,ReferencedSOPInstanceUIDInFile,UI,1,REFERENCED SOP INSTANCE UID IN FILE" ,
                "0004,1512,ReferencedTransferSyntaxUIDInFile,UI,1,REFERENCED TRANSFER SYNTAX UID IN FILE" ,
                "0004,151A,ReferencedRelatedGeneralSOPClassUIDInFile,UI,1-n,REFERENCED RELATED GENERAL SOP CLASS UID IN FILE" ,
                "0004,1600,NumberOfReferences,UL,1,NUMBER OF REFERENCES"
            };
            // Blocks 0002 and 0004 share no group or element, so the order of these first two
            // merges decides no duplicate.
            MergeDictionary(dictFile04);
            // The lines from 0008,0051 to the end are not in ascending element order. Lookups go
            // by key, so a line's position in the array matters only where its element repeats, as
            // with 0008,113A.
            string[] dictFile08 =
            {
                "0008,0001,LengthToEnd,UL,1,Length To End" ,
                "0008,0005,SpecificCharacterSet,CS,1-n,SPECIFIC CHARACTER SET" ,
                "0008,0006,LanguageCodeSequence,SQ,1,LANGUAGE CODE SEQUENCE" ,
                "0008,0008,ImageType,CS,2-n,IMAGE TYPE" ,
                "0008,0010,RecognitionCode,SH,1,RECOGNITION CODE" ,
                "0008,0012,InstanceCreationDate,DA,1,INSTANCE CREATION DATE" ,
                "0008,0013,InstanceCreationTime,TM,1,INSTANCE CREATION TIME" ,
                "0008,0014,InstanceCreatorUID,UI,1,INSTANCE CREATOR UID" ,
                "0008,0016,SOPClassUID,UI,1,SOP CLASS UID" ,
                "0008,0018,SOPInstanceUID,UI,1,SOP INSTANCE UID" ,
                "0008,0020,StudyDate,DA,1,STUDY DATE" ,
                "0008,0021,SeriesDate,DA,1,SERIES DATE" ,
                "0008,0022,AcquisitionDate,DA,1,ACQUISITION DATE" ,
                "0008,0023,ContentDate,DA,1,CONTENT DATE" ,
                "0008,0024,OverlayDate,DA,1,OVERLAY DATE" ,
                "0008,0025,CurveDate,DA,1,CURVE DATE" ,
                "0008,002A,AcquisitionDatetime,DT,1,ACQUISITION DATETIME",
                "0008,0030,StudyTime,TM,1,STUDY TIME" ,
                "0008,0031,SeriesTime,TM,1,SERIES TIME" ,
                "0008,0032,AcquisitionTime,TM,1,ACQUISITION TIME" ,
                "0008,0033,ContentTime,TM,1,CONTENT TIME" ,
                "0008,0034,OverlayTime,TM,1,OVERLAY TIME" ,
                "0008,0035,CurveTime,TM,1,CURVE TIME" ,
                "0008,0040,DataSetType,US,1,DATA SET TYPE" ,
                "0008,0041,DataSetSubtype,LO,1,DATA SET SUBTYPE" ,
                "0008,0042,NuclearMedicineSeriesType,CS,1,NUCLEAR MEDICINE SERIES TYPE" ,
                "0008,0050,AccessionNumber,SH,1,ACCESSION NUMBER" ,
                "0008,0052,QueryRetrieveLevel,CS,1,QUERY/RETRIEVE LEVEL" ,
                "0008,0054,RetrieveAETitle,AE,1-n,RETRIEVE AE TITLE" ,
                "0008,0058,FailedSOPInstanceUIDList,UI,1-n,FAILED SOP INSTANCE UID LIST" ,
                "0008,0060,Modality,CS,1,MODALITY" ,
                "0008,0061,ModalitiesInStudy,CS,1-n,MODALITIES IN STUDY" ,
                "0008,0065,AnatomicRegionsInStudyCodeSequence,SQ,1-n,ANATOMIC REGIONS IN STUDY CODE SEQUENCE" ,
                "0008,0070,Manufacturer,LO,1,MANUFACTURER" ,
                "0008,0080,InstitutionName,LO,1,INSTITUTION NAME" ,
                "0008,0081,InstitutionAddress,ST,1,INSTITUTION ADDRESS" ,
                "0008,0082,InstitutionCodeSequence,ST,1,Institution Code Sequence" ,
                "0008,0090,ReferringPhysicianName,PN,1,REFERRING PHYSICIAN'S NAME" ,
                "0008,0092,ReferringPhysicianAddress,ST,1,REFERRING PHYSICIAN'S ADDRESS",
                "0008,0094,ReferringPhysicianTelephoneNumbers,SH,1-n,REFERRING PHYSICIAN'S TELEPHONE NUMBERS" ,
                "0008,0096,ReferringPhysicianIDSequence,SQ,1,REFERRING PHYSICIAN IDENTIFICATION SEQUENCE" ,
                "0008,0100,CodeValue,SH,1,CODE VALUE" ,
                "0008,0102,CodingSchemeDesignator,SH,1,CODING SCHEME DESIGNATOR" ,
                "0008,0103,CodingSchemeVersion,SH,1,CODING SCHEME VERSION" ,
                "0008,0104,CodeMeaning,LO,1,CODE MEANING" ,
                "0008,0105,MappingResource,CS,1,MAPPING RESOURCE" ,
                "0008,0106,ContextGroupVersion,DT,1,CONTEXT GROUP VERSION" ,
                "0008,0107,ContextGroupLocalVersion,DT,1,CONTEXT GROUP LOCAL VERSION" ,
                "0008,0108,ExtendedCodeMeaning,LT,1,EXTENDED CODE MEANING" ,
                "0008,0109,CodeSetExtensionFlag,SH,1,CODING SCHEME EXTENSION FLAG" ,
                "0008,010A,PrivateCodingSchemeCreatorUID,UI,1,PRIVATE CODING SCHEME CREATOR UID" ,
                "0008,010B,CodeSetExtensionCreatorUID,UI,1,CODE SET EXTENSION CREATOR UID" ,
                "0008,010C,PrivateCodeSetExtensionFlag,SH,1,PRIVATE CODING SCHEME EXTENSION FLAG" ,
                "0008,010D,CodeSetExtensionOrganizationUID,UI,1,CODE SET EXTENSION ORGANIZATION UID" ,
                "0008,010E,CodeSetExtensionCreatorUID,UI,1,CODE SET EXTENSION ORGANIZATION CREATOR UID" ,
                "0008,010F,CodeSetExtensionFlag,SH,1,CODING SCHEME EXTENSION FLAG" ,
                "0008,0110,CodingSchemeResponsibilityUID,UI,1,CODING SCHEME RESPONSIBILITY UID" ,
                "0008,0114,CodingSchemeURLType,CS,1,CODING SCHEME URL TYPE" ,
                "0008,0115,CodingSchemeURL,ST,1,CODING SCHEME URL" ,
                "0008,0120,ContextIdentifier,LO,1,CONTEXT IDENTIFIER" ,
                "0008,0121,CodingSchemeIdentificationSequence,SQ,1,CODING SCHEME IDENTIFICATION SEQUENCE" ,
                "0008,0122,CodingSchemeRegistry,LO,1,CODING SCHEME REGISTRY" ,
                "0008,0123,CodingSchemeExternalID,ST,1,CODING SCHEME EXTERNAL ID" ,
                "0008,0124,CodingSchemeName,ST,1,CODING SCHEME NAME" ,
                "0008,0125,CodingSchemeResponsibleOrganization,ST,1,CODING SCHEME RESPONSIBLE ORGANIZATION" ,
                "0008,0126,ContextUID,UI,1,CONTEXT UID" ,
                "0008,0127,MappingResourceUID,UI,1,MAPPING RESOURCE UID" ,
                "0008,0128,LongCodeValue,UC,1,LONG CODE VALUE" ,
                "0008,0129,URNCodeValue,UR,1,URN CODE VALUE" ,
                "0008,0130,EquivalentCodeSequence,SQ,1,EQUIVALENT CODE SEQUENCE" ,
                "0008,0140,RelationshipType,CS,1,RELATIONSHIP TYPE" ,
                "0008,0180,ContextGroupLocalVersion,DT,1,CONTEXT GROUP LOCAL VERSION" ,
                "0008,0201,CodeSetExtensionLabel,UC,1,CODE SET EXTENSION LABEL" ,
                "0008,0202,PrivateCodingSchemeExtensionUID,UI,1,PRIVATE CODING SCHEME EXTENSION UID" ,
                "0008,0203,PrivateCodingSchemeExtensionOrganizationUID,UI,1,PRIVATE CODING SCHEME EXTENSION ORGANIZATION UID" ,
                "0008,0204,PrivateCodingSchemeExtensionCreatorUID,UI,1,PRIVATE CODING SCHEME EXTENSION CREATOR UID" ,
                "0008,0205,PrivateContextGroupExtensionFlag,CS,1,PRIVATE CONTEXT GROUP EXTENSION FLAG" ,
                "0008,0206,PrivateContextGroupExtensionOrganizationUID,UI,1,PRIVATE CONTEXT GROUP EXTENSION ORGANIZATION UID" ,
                "0008,0207,PrivateContextGroupExtensionCreatorUID,UI,1,PRIVATE CONTEXT GROUP EXTENSION CREATOR UID" ,
                "0008,0208,PrivateContextGroupExtensionLabel,UC,1,PRIVATE CONTEXT GROUP EXTENSION LABEL" ,
                "0008,1000,NetworkID,AE,1,NETWORK ID" ,
                "0008,1010,StationName,SH,1,STATION NAME" ,
                "0008,1030,StudyDescription,LO,1,STUDY DESCRIPTION" ,
                "0008,1032,ProcedureCodeSequence,SQ,1,PROCEDURE CODE SEQUENCE" ,
                "0008,103E,SeriesDescription,LO,1,SERIES DESCRIPTION" ,
                "0008,1040,InstitutionalDepartmentName,LO,1,INSTITUTIONAL DEPARTMENT NAME" ,
                "0008,1048,PhysiciansOfRecord,PN,1-n,PHYSICIAN'S OF RECORD" ,
                "0008,1049,PhysiciansOfRecordIDSequence,SQ,1,PHYSICIAN'S OF RECORD IDENTIFICATION SEQUENCE" ,
                "0008,1050,PerformingPhysicianName,PN,1-n,PERFORMING PHYSICIAN'S NAME" ,
                "0008,1052,PerformingPhysicianIDSequence,SQ,1,PERFORMING PHYSICIAN IDENTIFICATION SEQUENCE" ,
                "0008,1060,NameOfPhysiciansReadingStudy,PN,1-n,NAME OF PHYSICIANS READING STUDY" ,
                "0008,1062,PhysiciansReadingStudyIDSequence,SQ,1,PHYSICIANS READING STUDY IDENTIFICATION SEQUENCE" ,
                "0008,1070,OperatorsName,PN,1-n,OPERATOR'S NAME" ,
                "0008,1072,OperatorIdentificationSequence,SQ,1,OPERATOR IDENTIFICATION SEQUENCE" ,
                "0008,1080,AdmittingDiagnosticsDescription,LO,1-n,ADMITTING DIAGNOSIS DESCRIPTION" ,
                "0008,1084,AdmittingDiagnosticsCodeSequence,SQ,1,ADMITTING DIAGNOSIS CODE SEQUENCE" ,
                "0008,1090,ManufacturerModelName,LO,1,MANUFACTURER'S MODEL NAME" ,
                "0008,1100,ReferencedResultsSequence,SQ,1,REFERENCED RESULTS SEQUENCE" ,
                "0008,1110,ReferencedStudySequence,SQ,1,REFERENCED STUDY SEQUENCE" ,
                "0008,1111,ReferencedPerformedProcedureStepSequence,SQ,1,REFERENCED PERFORMED PROCEDURE STEP SEQUENCE" ,
                "0008,1115,ReferencedSeriesSequence,SQ,1,REFERENCED SERIES SEQUENCE" ,
                "0008,1120,ReferencedPatientSequence,SQ,1,REFERENCED PATIENT SEQUENCE" ,
                "0008,1125,ReferencedVisitSequence,SQ,1,REFERENCED VISIT SEQUENCE" ,
                "0008,1130,ReferencedOverlaySequence,SQ,1,REFERENCED OVERLAY SEQUENCE" ,
                "0008,1134,ReferencedStereometricInstanceSequence,SQ,1,REFERENCED STEREOMETRIC INSTANCE SEQUENCE" ,
                "0008,113A,ReferencedWaveformSequence,SQ,1,REFERENCED WAVEFORM SEQUENCE" ,
                "0008,113A,ReferencedWaveformSequence,SQ,1,REFERENCED CURVE SEQUENCE" ,
                "0008,1140,ReferencedImageSequence,SQ,1,REFERENCED IMAGE SEQUENCE" ,
                "0008,114A,ReferencedInstanceSequence,SQ,1,REFERENCED INSTANCE SEQUENCE" ,
                "0008,1150,ReferencedSOPClassUID,UI,1,REFERENCED SOP CLASS UID" ,
                "0008,1155,ReferencedSOPInstanceUID,UI,1,REFERENCED SOP INSTANCE UID" ,
                "0008,1160,ReferencedFrameNumber,IS,1-n,REFERENCED FRAME NUMBER" ,
                "0008,2111,DerivationDescription,ST,1,DERIVATION DESCRIPTION" ,
                "0008,0051,IssuerOfAccessionNumberSequence,SQ,1,ISSUER OF ACCESSION NUMBER SEQUENCE" ,
                "0008,0063,AnatomicRegionsInStudyCodeSequence,SQ,1,ANATOMIC REGIONS IN STUDY CODE SEQUENCE" ,
                "0008,009D,ConsultingPhysicianIdentificationSequence,SQ,1,CONSULTING PHYSICIAN IDENTIFICATION SEQUENCE" ,
                "0008,0220,ResponsibleGroupCodeSequence,SQ,1,RESPONSIBLE GROUP CODE SEQUENCE" ,
                "0008,0300,PrivateDataElementCharacteristicsSequence,SQ,1,PRIVATE DATA ELEMENT CHARACTERISTICS SEQUENCE" ,
                "0008,0305,DeidentificationActionSequence,SQ,1,DEIDENTIFICATION ACTION SEQUENCE" ,
                "0008,0310,PrivateDataElementDefinitionSequence,SQ,1,PRIVATE DATA ELEMENT DEFINITION SEQUENCE" ,
                "0008,103F,SeriesDescriptionCodeSequence,SQ,1,SERIES DESCRIPTION CODE SEQUENCE" ,
                "0008,1041,InstitutionalDepartmentTypeCodeSequence,SQ,1,INSTITUTIONAL DEPARTMENT TYPE CODE SEQUENCE" ,
                "0008,114B,ReferencedRealWorldValueMappingInstanceSequence,SQ,1,REFERENCED REAL WORLD VALUE MAPPING INSTANCE SEQUENCE" ,
                "0008,1156,DefinitionSourceSequence,SQ,1,DEFINITION SOURCE SEQUENCE" ,
                "0008,1164,FrameExtractionSequence,SQ,1,FRAME EXTRACTION SEQUENCE" ,
                "0008,1198,FailedSOPSequence,SQ,1,FAILED SOP SEQUENCE" ,
                "0008,1199,ReferencedSOPSequence,SQ,1,REFERENCED SOP SEQUENCE" ,
                "0008,119A,OtherFailuresSequence,SQ,1,OTHER FAILURES SEQUENCE" ,
                "0008,1200,StudiesContainingOtherReferencedInstancesSequence,SQ,1,STUDIES CONTAINING OTHER REFERENCED INSTANCES SEQUENCE" ,
                "0008,1250,RelatedSeriesSequence,SQ,1,RELATED SERIES SEQUENCE" ,
                "0008,2112,SourceImageSequence,SQ,1,SOURCE IMAGE SEQUENCE" ,
                "0008,2133,EventTimerSequence,SQ,1,EVENT TIMER SEQUENCE" ,
                "0008,2135,EventCodeSequence,SQ,1,EVENT CODE SEQUENCE" ,
                "0008,2218,AnatomicRegionSequence,SQ,1,ANATOMIC REGION SEQUENCE" ,
                "0008,2220,AnatomicRegionModifierSequence,SQ,1,ANATOMIC REGION MODIFIER SEQUENCE" ,
                "0008,2228,PrimaryAnatomicStructureSequence,SQ,1,PRIMARY ANATOMIC STRUCTURE SEQUENCE" ,
                "0008,2230,PrimaryAnatomicStructureModifierSequence,SQ,1,PRIMARY ANATOMIC STRUCTURE MODIFIER SEQUENCE" ,
                "0008,3001,AlternateRepresentationSequence,SQ,1,ALTERNATE REPRESENTATION SEQUENCE" ,
                "0008,3011,SourceIrradiationEventSequence,SQ,1,SOURCE IRRADIATION EVENT SEQUENCE" ,
                "0008,9092,ReferencedImageEvidenceSequence,SQ,1,REFERENCED IMAGE EVIDENCE SEQUENCE" ,
                "0008,9121,ReferencedRawDataSequence,SQ,1,REFERENCED RAW DATA SEQUENCE" ,
                "0008,9124,DerivationImageSequence,SQ,1,DERIVATION IMAGE SEQUENCE" ,
                "0008,9154,SourceImageEvidenceSequence,SQ,1,SOURCE IMAGE EVIDENCE SEQUENCE" ,
                "0008,9215,DerivationCodeSequence,SQ,1,DERIVATION CODE SEQUENCE" ,
                "0008,9237,ReferencedPresentationStateSequence,SQ,1,REFERENCED PRESENTATION STATE SEQUENCE" ,
                "0008,9410,ReferencedOtherPlaneSequence,SQ,1,REFERENCED OTHER PLANE SEQUENCE" ,
                "0008,9458,FrameDisplaySequence,SQ,1,FRAME DISPLAY SEQUENCE"
            };

            // First-wins compares group and element only, not the keyword. 0008,010B and 0008,010E
            // share the keyword CodeSetExtensionCreatorUID, and 0008,0107 and 0008,0180 share
            // ContextGroupLocalVersion, yet all four are stored.
            MergeDictionary(dictFile08);
            // 0008,113A is listed twice, and the first description is the one kept.
            string[] dictFile10 =
            {
                "0010,0010,PatientsName,PN,1,PATIENT'S NAME" ,
                "0010,0020,PatientID,LO,1,PATIENT ID" ,
                "0010,0021,IssuerOfPatientID,LO,1,ISSUER OF PATIENT ID" ,
                "0010,0022,TypeOfPatientID,CS,1,TYPE OF PATIENT ID" ,
                "0010,0030,PatientsBirthDate,DA,1,PATIENT'S BIRTH DATE" ,
                "0010,0032,PatientsBirthTime,TM,1,PATIENT'S BIRTH TIME" ,
                "0010,0040,PatientsSex,CS,1,PATIENT'S SEX" ,
                "0010,0050,PatientsInsurancePlanCodeSequence,SQ,1,PATIENT'S INSURANCE PLAN CODE SEQUENCE" ,
                "0010,0101,PatientsPrimaryLanguageCodeSequence,SQ,1,PATIENT'S PRIMARY LANGUAGE CODE SEQUENCE" ,
                "0010,0102,PatientsPrimaryLanguageModifierCodeSequence,SQ,1,PATIENT'S PRIMARY LANGUAGE MODIFIER CODE SEQUENCE" ,
                "0010,1000,OtherPatientIDs,LO,1-n,OTHER PATIENT IDS" ,
                "0010,1001,OtherPatientNames,PN,1-n,OTHER PATIENT NAMES" ,
                "0010,1002,OtherPatientIDsSequence,SQ,1,OTHER PATIENT IDS SEQUENCE" ,
                "0010,1005,PatientsBirthName,PN,1,PATIENT'S BIRTH NAME" ,
                "0010,1010,PatientsAge,AS,1,PATIENT'S AGE" ,
                "0010,1020,PatientsSize,DS,1,PATIENT'S SIZE" ,
                "0010,1030,PatientsWeight,DS,1,PATIENT'S WEIGHT" ,
                "0010,1040,PatientsAddress,LO,1,PATIENT'S ADDRESS" ,
                "0010,1050,InsurancePlanIdentification,LO,1-n,INSURANCE PLAN IDENTIFICATION" ,
                "0010,1060,PatientsMotherBirthName,PN,1,PATIENT'S MOTHER'S BIRTH NAME" ,
                "0010,1080,MilitaryRank,LO,1,MILITARY RANK" ,
                "0010,1081,BranchOfService,LO,1,BRANCH OF SERVICE" ,
                "0010,1090,MedicalRecordLocator,LO,1,MEDICAL RECORD LOCATOR" ,
                "0010,2000,MedicalAlerts,LO,1-n,MEDICAL ALERTS" ,
                "0010,2110,Allergies,LO,1-n,ALLERGIES" ,
                "0010,2150,CountryOfResidence,LO,1,COUNTRY OF RESIDENCE" ,
                "0010,2152,RegionOfResidence,LO,1,REGION OF RESIDENCE" ,
                "0010,2154,PatientsTelephoneNumbers,SH,1-n,PATIENT'S TELEPHONE NUMBERS" ,
                "0010,2160,EthnicGroup,SH,1,ETHNIC GROUP" ,
                "0010,21A0,SmokingStatus,CS,1,SMOKING STATUS" ,
                "0010,21B0,AdditionalPatientHistory,LT,1,ADDITIONAL PATIENT HISTORY" ,
                "0010,21C0,PregnancyStatus,US,1,PREGNANCY STATUS" ,
                "0010,21D0,LastMenstrualDate,DA,1,LAST MENSTRUAL DATE" ,
                "0010,2180,Occupation,SH,1,OCCUPATION" ,
                "0010,21F0,PatientsReligiousPreference,LO,1,PATIENT'S RELIGIOUS PREFERENCE" ,
                "0010,4000,PatientComments,LT,1,PATIENT'S COMMENTS"
            };

            // No group 0010 entry exists before this merge and none of its lines repeats an
            // element, so each line that parses here adds exactly one entry.
            MergeDictionary(dictFile10);
            // Where a tag is listed twice here, the first line wins. 0018,0031 keeps VM 1 with an
            // empty sixth field, so it is not retired. 0018,1046 keeps VM 1-n, also not retired.
            string[] dictFile18 =
            {
                "0018,0010,ContrastBolusAgent,LO,1,CONTRAST/BOLUS AGENT" ,
                "0018,0012,ContrastBolusAgentSequence,SQ,1,CONTRAST/BOLUS AGENT SEQUENCE" ,
                "0018,0014,ContrastBolusAdministartionRouteSequence,SQ,1,CONTRAST/BOLUS ADMINISTRATION ROUTE SEQUENCE" ,
                "0018,0015,BodyPartExamined,CS,1,BODY PART EXAMINED" ,
                "0018,0020,ScanningSequence,CS,1-n,SCANNING SEQUENCE" ,
                "0018,0021,SequenceVariant,CS,1-n,SEQUENCE VARIANT" ,
                "0018,0022,ScanOptions,CS,1-n,SCAN OPTIONS" ,
                "0018,0023,MRAcquisitionType,CS,1,MR ACQUISITION TYPE" ,
                "0018,0024,SequenceName,SH,1,SEQUENCE NAME" ,
                "0018,0025,AngioFlag,CS,1,ANGIO FLAG" ,
                "0018,0026,InterventionDrugInformationSequence,SQ,1,INTERVENTION DRUG INFORMATION SEQUENCE" ,
                "0018,0027,InterventionDrugStopTime,TM,1,INTERVENTION DRUG STOP TIME" ,
                "0018,0028,InterventionDrugDose,DS,1,INTERVENTION DRUG DOSE" ,
                "0018,0029,InterventionDrugSequence,SQ,1," ,
                "0018,002A,InterventionDrugInformationSequences,SQ,1,INTERVENTION DRUG SEQUENCE" ,
                "0018,0030,Radionuclide,LO,1-n,RADIONUCLIDE" ,
                "0018,0031,Radiopharmaceutical,LO,1," ,
                "0018,0031,Radiopharmaceutical,LO,1-n,RADIOPHARMACEUTICAL" ,
                "0018,0032,EnergyWindowCenterline,DS,1,ENERGY WINDOW CENTERLINE" ,
                "0018,0033,EnergyWindowTotalWidth,DS,1-n,ENERGY WINDOW TOTAL WIDTH" ,
                "0018,0034,InterventionDrugName,LO,1,INTERVENTION DRUG NAME" ,
                "0018,0035,InterventionDrugStartTime,TM,1,INTERVENTION DRUG START TIME" ,
                "0018,0036,InterventionSequence,SQ,1,INTERVENTION SEQUENCE" ,
                "0018,0037,TherapyType,CS,1,THERAPY TYPE" ,
                "0018,0038,InterventionStatus,CS,1,INTERVENTION STATUS" ,
                "0018,0039,TherapyDescription,CS,1,THERAPY DESCRIPTION" ,
                "0018,003A,InterventionDescription,ST,1,INTERVENTION DESCRIPTION" ,
                "0018,0040,CineRate,IS,1,CINE RATE" ,
                "0018,0050,SliceThickness,DS,1,SLICE THICKNESS" ,
                "0018,0060,KVP,DS,1,KVP" ,
                "0018,0070,CountsAccumulated,IS,1,COUNTS ACCUMULATED" ,
                "0018,0071,AcquisitionTerminationCondition,CS,1,ACQUISITION TERMINATION CONDITION" ,
                "0018,0072,EffectiveDuration,DS,1,EFFECTIVE DURATION" ,
                "0018,0073,AcquisitionStartCondition,CS,1,ACQUISITION START CONDITION" ,
                "0018,0074,AcquisitionStartConditionData,IS,1,ACQUISITION START CONDITION DATA" ,
                "0018,0075,AcquisitionTerminationConditionData,IS,1,ACQUISITION TERMINATION CONDITION DATA" ,
                "0018,0080,RepetitionTime,DS,1,REPETITION TIME" ,
                "0018,0081,EchoTime,DS,1,ECHO TIME" ,
                "0018,0082,InversionTime,DS,1,INVERSION TIME" ,
                "0018,0083,NumberOfAverages,DS,1,NUMBER OF AVERAGES" ,
                "0018,0084,ImagingFrequency,DS,1,IMAGING FREQUENCY" ,
                "0018,0085,ImagedNucleus,SH,1,IMAGED NUCLEUS" ,
                "0018,0086,EchoNumbers,IS,1-n,ECHO NUMBERS" ,
                "0018,0087,MagneticFieldStrength,DS,1,MAGNETIC FIELD STRENGTH" ,
                "0018,0088,SpacingBetweenSlices,DS,1,SPACING BETWEEN SLICES" ,
                "0018,0089,NumberOfPhaseEncodingSteps,IS,1,NUMBER OF PHASE ENCODING STEPS" ,
                "0018,0090,DataCollectionDiameter,DS,1,DATA COLLECTION DIAMETER" ,
                "0018,0091,EchoTrainLength,IS,1,ECHO TRAIN LENGTH" ,
                "0018,0093,PercentSampling,DS,1,PERCENT SAMPLING" ,
                "0018,0094,PercentPhaseFieldOfView,DS,1,PERCENT PHASE FIELD OF VIEW" ,
                "0018,0095,PixelBandwidth,DS,1,PIXEL BANDWIDTH" ,
                "0018,1000,DeviceSerialNumber,LO,1,DEVICE SERIAL NUMBER" ,
                "0018,1004,PlateID,LO,1,PLATE ID" ,
                "0018,1010,SecondaryCaptureDeviceID,LO,1,SECONDARY CAPTURE DEVICE ID" ,
                "0018,1012,DateSecondaryCapture,DA,1,DATE OF SECONDARY CAPTURE" ,
                "0018,1014,TimeOfSecondaryCapture,TM,1,TIME OF SECONDARY CAPTURE" ,
                "0018,1016,SecondaryCaptureDeviceManufacturer,LO,1,SECONDARY CAPTURE DEVICE MANUFACTURER" ,
                "0018,1018,SecondaryCaptureDeviceManufacturerModelName,LO,1,SECONDARY CAPTURE DEVICE MANUFACTURER MODEL NAME" ,
                "0018,1019,SecondaryCaptureDeviceSpftwareVersions,LO,1-n,SECONDARY CAPTURE DEVICE SOFTWARE VERSION" ,
                "0018,1020,SoftwareVersions,LO,1-n,SOFTWARE VERSION" ,
                "0018,1022,VideoImageFormatAcquired,SH,1,VIDEO IMAGE FORMAT ACQUIRED" ,
                "0018,1023,DigitalImageFormatAcquired,LO,1,DIGITAL IMAGE FORMAT ACQUIRED" ,
                "0018,1030,ProtocolName,LO,1,PROTOCOL NAME" ,
                "0018,1040,ContrastBolusRoute,LO,1,CONTRAST/BOLUS ROUTE" ,
                "0018,1041,ContrastBolusVolume,DS,1,CONTRAST/BOLUS VOLUME" ,
                "0018,1042,ContrastBolusStartTime,TM,1,CONTRAST/BOLUS START TIME" ,
                "0018,1043,ContrastBolusStopTime,TM,1,CONTRAST/BOLUS STOP TIME" ,
                "0018,1044,ContrastBolusTotalDose,DS,1,CONTRAST/BOLUS TOTAL DOSE" ,
                "0018,1045,SyringeCounts,IS,1,SYRINGE COUNTS" ,
                "0018,1046,ContrastFlowRate,DS,1-n," ,
                "0018,1046,ContrastFlowRate,DS,1,CONTRAST FLOW RATE" ,
                "0018,1047,ContrastFlowDuration,DS,1-n,ContrastFlowDuration" ,
                "0018,1048,ContrastBolusIngredient,CS,1,CONTRAST/BOLUS INGREDIENT" ,
                "0018,1049,ContrastBolusIngredientConcentration,DS,1,CONTRAST/BOLUS INGREDIENT CONCENTRATION" ,
                "0018,1050,SpatialResolution,DS,1,SPATIAL RESOLUTION" ,
                "0018,1060,TriggerTime,DS,1,TRIGGER TIME" ,
                "0018,1061,TriggerSourceOrType,LO,1,TRIGGER SOURCE OR TYPE" ,
                "0018,1062,NominalInterval,IS,1,NOMINAL INTERVAL" ,
                "0018,1063,FrameTime,DS,1,FRAME TIME" ,
                "0018,1064,FramingType,LO,1,FRAMING TYPE" ,
                "0018,1065,FrameTimeVector,DS,1-n,FRAME TIME VECTOR" ,
                "0018,1066,FrameDelay,DS,1,FRAME DELAY" ,
                "0018,1070,RadionuclideRoute,LO,1,RADIONUCLIDE ROUTE" ,
                "0018,1071,RadionuclideVolume,DS,1,RADIONUCLIDE VOLUME" ,
                "0018,1072,RadionuclideStartTime,TM,1,RADIONUCLIDE START TIME" ,
                "0018,1073,RadionuclideStopTime,TM,1,RADIONUCLIDE STOP TIME" ,
                "0018,1074,RadionuclideTotalDose,DS,1,RADIONUCLIDE TOTAL DOSE" ,
                "0018,1075,RadionuclideHalfLife,DS,1,RADIONUCLIDE HALF LIFE" ,
                "0018,1076,RadionuclidePositronFraction,DS,1,RADIONUCLIDE POSITRON FRACTION" ,
                "0018,1077,RadiopharmaceuticalSpecificActivity,DS,1,RADIOPHARMACEUTICAL SPECIFIC ACTIVITY" ,
                "0018,1080,BeatRejectionFlag,CS,1,BEAT REJECTION FLAG" ,
                "0018,1081,LowRRValue,IS,1,LOW R-R VALUE" ,
                "0018,1082,HighRRValue,IS,1,HIGH R-R VALUE" ,
                "0018,1083,IntervalsAcquired,IS,1,INTERVALS ACQUIRED" ,
                "0018,1084,IntervalsRejected,IS,1,INTERVALS REJECTED" ,
                "0018,1085,PVCRejection,LO,1,PVC REJECTION" ,
                "0018,1086,SkipBeats,IS,1,SKIP BEATS" ,
                "0018,1088,HeartRate,IS,1,HEART RATE" ,
                "0018,1090,CardiacNumberOfImages,IS,1,CARDIAC NUMBER OF IMAGES" ,
                "0018,1094,TriggerWindow,IS,1,TRIGGER WINDOW" ,
                "0018,1100,ReconstructionDiameter,DS,1,RECONSTRUCTION DIAMETER" ,
                "0018,1110,DistanceSourceToDetector,DS,1,DISTANCE SOURCE TO DETECTOR" ,
                "0018,1111,DistanceSourceToPatient,DS,1,DISTANCE SOURCE TO PATIENT" ,
                "0018,1120,GantryDitectorTilt,DS,1,GANTRY/DETECTOR TILT" ,
                "0018,1130,TableHeight,DS,1,TABLE HEIGHT" ,
                "0018,1140,RotationDirection,CS,1,ROTATION DIRECTION" ,
                "0018,1141,AngularPosition,DS,1,ANGULAR POSITION" ,
                "0018,1142,RadialPosition,DS,1-n,ANGULAR POSITION" ,
                "0018,1143,ScanArc,DS,1,SCAN ARC" ,
                "0018,1144,AngularStep,DS,1,ANGULAR STEP" ,
                "0018,1145,CenterOfRotationOffset,DS,1,CENTER OF ROTATION OFFSET" ,
                "0018,1146,RotationOffset,DS,1,ROTATION OFFSET" ,
                "0018,1147,FieldOfViewShape,CS,1,FIELD OF VIEW SHAPE" ,
                "0018,1149,FieldOfViewDimensions,IS,1-n,FIELD OF VIEW DIMENSIONS" ,
                "0018,1150,ExposureTime,IS,1,EXPOSURE TIME" ,
                "0018,1151,TubeCurrent,IS,1,TUBE CURRENT" ,
                "0018,1152,Exposure,IS,1,EXPOSURE" ,
                "0018,1160,FilterType,SH,1,FILTER TYPE" ,
                "0018,1170,GeneratorPower,IS,1,GENERATOR POWER" ,
                "0018,1180,CollimatorGridName,SH,1,COLLIMATOR/GRID NAME" ,
                "0018,1181,CollimatorType,CS,1,COLLIMATOR TYPE" ,
                "0018,1182,FocalDistance,IS,1-n,FOCAL DISTANCE" ,
                "0018,1183,XFocusCenter,DS,1-n,X FOCUS CENTER" ,
                "0018,1184,YFocusCenter,DS,1-n,Y FOCUS CENTER" ,
                "0018,1190,FocalSpot,DS,1-n,FOCAL SPOT" ,
                "0018,1191,AnodeTargetMaterial,CS,1,ANODE TARGET MATERIAL" ,
                "0018,11A0,BodyPartThickness,DS,1,BODY PART THICKNESS" ,
                "0018,11A2,CompressionForce,DS,1,COMPRESSION FORCE" ,
                "0018,1200,DateOfLastCalibration,DA,1-n,DATE OF LAST CALIBRATION" ,
                "0018,1201,TimeOfLastCalibration,TM,1-n,TIME OF LAST CALIBRATION" ,
                "0018,1210,ConvolutionKernel,SH,1-n,CONVOLUTION KERNAL" ,
                "0018,1242,ActualFrameDuration,IS,1,ACTUAL FRAME DURATION" ,
                "0018,1243,CountRate,IS,1,COUNT RATE" ,
                "0018,1244,PreferredPlaybackSequencing,US,1,PREFERRED PLAYBACK SEQUENCING" ,
                "0018,1250,ReceivingCoil,SH,1,RECEIVING COIL" ,
                "0018,1251,TransmittingCoil,SH,1,TRANSMITTING COIL" ,
                "0018,1260,PlateType,SH,1,PLATE TYPE" ,
                "0018,1261,PhosphorType,LO,1,PHOSPHOR TYPE" ,
                "0018,1300,ScanVelocity,DS,1,SCAN VELOCITY" ,
                "0018,1301,WholeBodyTechnique,CS,1,WHOLE BODY TECHNIQUE" ,
                "0018,1302,ScanLength,IS,1,SCAN LENGTH" ,
                "0018,1310,AcquisitionMatrix,US,4,ACQUISITION MATRIX" ,
                "0018,1312,InPlanePhaseEncodingDirection,CS,1,IN-PLANE PHASE ENCODING DIRECTION" ,
                "0018,1314,FlipAngle,DS,1,FLIP ANGLE" ,
                "0018,1315,VariableFlipAngleFlag,CS,1,VARIABLE FLIP ANGLE FLAG" ,
                "0018,1316,SAR,DS,1,SAR" ,
                "0018,1318,dBdt,DS,1,dB/dt" ,
                "0018,1400,AcquisitionDeviceProcessingDescription,LO,1,ACQUISITION DEVICE PROCESSING DESCRIPTION" ,
                "0018,1401,AcquisitionDeviceProcessingCode,LO,1,ACQUISITION DEVICE PROCESSING CODE" ,
                "0018,1402,CassetteOrientation,CS,1,CASSETTE ORIENTATION" ,
                "0018,1403,CassetteSize,CS,1,CASSETTE SIZE" ,
                "0018,1404,ExposuresOnPlate,US,1,EXPOSURES ON PLATE" ,
                "0018,1405,RelativeXRayExposure,IS,1,RELATIVE XRAY EXPOSURE" ,
                "0018,1450,ColumnAngulation,DS,1,COLUMN ANGULATION" ,
                "0018,1460,TomoLayerHeight,DS,1,TOMO LAYER HEIGHT" ,
                "0018,1470,TomoAngle,DS,1,TOMO ANGLE" ,
                "0018,1480,TomoTime,DS,1,TOMO TIME" ,
                "0018,1490,TomoType,CS,1,TOMO TYPE" ,
                "0018,1491,TomoClass,CS,1,TOMO CLASS" ,
                "0018,1495,NumberofTomosynthesisSourceImages,IS,1,NUMBER OF TOMOSYNTHESIS SOURCE IMAGES" ,
                "0018,1500,PositionerMotion,CS,1,POSITIONER MOTION" ,
                "0018,1508,PositionerType,CS,1,POSITIONER TYPE" ,
                "0018,1510,PositionerPrimaryAngle,DS,1,POSITIONER PRIMARY ANGLE" ,
                "0018,1511,PositionerSecondaryAngle,DS,1,POSITIONER SECONDARY ANGLE" ,
                "0018,1520,PositionerPrimaryAngleIncrement,DS,1-n,POSITIONER PRIMARY ANGLE INCREMENT" ,
                "0018,1521,PositionerSecondaryAngleIncrement,DS,1-n,POSITIONER SECONDARY ANGLE INCREMENT" ,
                "0018,1530,DetectorPrimaryAngle,DS,1,DETECTOR PRIMARY ANGLE" ,
                "0018,1531,DetectorSecondaryAngle,DS,1,DETECTOR SECONDARY ANGLE" ,
                "0018,1600,ShutterShape,CS,1-n,SHUTTER SHAPE" ,
                "0018,1602,ShutterLeftVerticalEdge,IS,1,SHUTTER LEFT VERTICAL EDGE" ,
                "0018,1604,ShutterRightVerticalEdge,IS,1,SHUTTER RIGHT VERTICAL EDGE" ,
                "0018,1606,ShutterUpperHorizontalEdge,IS,1,SHUTTER UPPER HORIZONTAL EDGE" ,
                "0018,1608,ShutterLowerHorizontalEdge,IS,1,SHUTTER LOWER HORIZONTAL EDGE" ,
                "0018,1610,CenterOfCircularShutter,IS,2,CENTER OF CIRCULAR SHUTTER" ,
                "0018,1612,RadiusOfCircularShutter,IS,1,RADIUS OF CIRCULAR SHUTTER" ,
                "0018,1620,VerticesOfPolygonalShutter,IS,2-2n,VERTICES OF POLYGONAL SHUTTER" ,
                "0018,1622,ShutterPresentationValue,US,1,SHUTTER PRESENTATION VALUE" ,
                "0018,1623,ShutterOverlayGroup,US,1,SHUTTER OVERLAY GROUP" ,
                "0018,1700,CollimatorShape,CS,1-n,COLLIMATOR SHAPE" ,
                "0018,1702,CollimatorLeftVertivalEdge,IS,1,COLLIMATOR LEFT VERTICAL EDGE" ,
                "0018,1704,CollimatorRightVertivalEdge,IS,1,COLLIMATOR RIGHT VERTICAL EDGE" ,
                "0018,1706,CollimatorUpperHorizontalEdge,IS,1,COLLIMATOR UPPER HORIZONTAL EDGE ",
                "0018,1708,CollimatorLowerHorizontalEdge,IS,1,COLLIMATOR LOWER HORIZONTAL EDGE" ,
                "0018,1710,CenterOfCircularCollimator,IS,2,CENTER OF CIRCULAR COLLIMATOR" ,
                "0018,1712,RadiusOfCircularCollimator,IS,1,RADIUS OF CIRCULAR COLLIMATOR" ,
                "0018,1720,VerticesOfPolygonalCollimator,IS,2-2n,VERTICES OF POLYGONAL COLLIMATOR" ,
                "0018,1800,AcqiisitionTimeSynchronized,CS,1,ACQUISITION TIME SYNCHRONIZED" ,
                "0018,1801,TimeSource,SH,1,TIME SOURCE" ,
                "0018,1802,TimeDistributionProtocol,CS,1,TIME DISTRIBUTION PROTOCOL" ,
                "0018,1810,AcquisitionTimestamp,DT,1,ACQUISITION TIMESTAMP" ,
                "0018,1900,TimeOfDayCodeSequence,SQ,1,TIME OF DAY CODE SEQUENCE" ,
                "0018,4000,AcquisitionComments,LT,1,ACQUISITION COMMENTS" ,
                "0018,5000,OutputPower,SH,1-n,OUTPUT POWER" ,
                "0018,5010,TransducerData,LO,1-n,TRANSDUCER DATA" ,
                "0018,5012,FocusDepth,DS,1,FOCUS DEPTH" ,
                "0018,5020,ProcessingFunction,LO,1,PROCESSING FUNCTION" ,
                "0018,5021,PostprocessingFunction,LO,1,POSTPROCESSING FUNCTION" ,
                "0018,5022,MechanicalIndex,DS,1,MECHANICAL INDEX" ,
                "0018,5024,BoneThermalIndex,DS,1,BONE THERMAL INDEX" ,
                "0018,5026,CranialThermalIndex,DS,1,CRANIAL THERMAL INDEX" ,
                "0018,5027,SoftTissueThermalIndex,DS,1,SOFT TISSUE THERMAL INDEX" ,
                "0018,5028,SoftTissueFocusThermalIndex,DS,1,SOFT TISSUE FOCUS THERMAL INDEX" ,
                "0018,5029,SoftTissueSurfaceThermalIndex,DS,1,SOFT TISSUE SURFACE THERMAL INDEX" ,
                "0018,5030,DepthOfScanField,DS,1,DEPTH OF SCAN FIELD" ,
                "0018,5050,DepthOfVisualizationField,DB,1,DEPTH OF VISUALIZATION FIELD" ,
                "0018,5100,PatientPosition,CS,1,PATIENT POSITION" ,
                "0018,5101,ViewPosition,CS,1,VIEW POSITION" ,
                "0018,6000,SensitivityCorrectionFactor,DS,1,SENSITIVITY CORRECTION FACTOR",
                "0018,6001,Sensitivity,DS,1,SENSITIVITY" ,
                "0018,6011,SequenceOfUltrasoundRegions,SQ,1,SEQUENCE OF ULTRASOUND REGIONS" ,
                "0018,6012,RegionSpatialFormat,US,1,REGION SPATIAL FORMAT" ,
                "0018,6014,RegionDataType,US,1,REGION DATA TYPE" ,
                "0018,6016,RegionFlags,UL,1,REGION FLAGS" ,
                "0018,6018,RegionLocationMinX0,UL,1,REGION LOCATION MIN X0" ,
                "0018,6020,RegionLocationMinY0,UL,1,REGION LOCATION MIN Y0" ,
                "0018,6022,RegionLocationMaxX1,UL,1,REGION LOCATION MAX X1" ,
                "0018,6024,RegionLocationMaxY1,UL,1,REGION LOCATION MAX Y1" ,
                "0018,6026,ReferencePixelX0,SL,1,REFERENCE PIXEL X0" ,
                "0018,6028,ReferencePixelY0,SL,1,REFERENCE PIXEL Y0" ,
                "0018,602C,PhysicalUnitsXDirection,US,1,PHYSICAL UNITS X DIRECTION" ,
                "0018,602E,PhysicalUnitsYDirection,US,1,PHYSICAL UNITS Y DIRECTION" ,
                "0018,6030,ReferencePixelPhysicalValueX,FD,1,REFERENCE PIXEL PHYSICAL VALUE X" ,
                "0018,6032,ReferencePixelPhysicalValueY,FD,1,REFERENCE PIXEL PHYSICAL VALUE Y" ,
                "0018,6034,PhysicalDeltaX,FD,1,PHYSICAL DELTA X" ,
                "0018,6036,PhysicalDeltaY,FD,1,PHYSICAL DELTA Y" ,
                "0018,6038,TransducerFrequency,UL,1,TRANSDUCER FREQUENCY" ,
                "0018,603A,TransducerType,CS,1,TRANSDUCER TYPE" ,
                "0018,603C,PulseRepetitionFrequency,UL,1,PULSE REPETITION FREQUENCY" ,
                "0018,6040,DopplerCorrectionAngle,FD,1,DOPPLER CORRECTION ANGLE" ,
                "0018,6042,SteeringAngle,FD,1,STEERING ANGLE" ,
                "0018,6046,DopplerSampleVolumeXPosition,UL,1,DOPPLER SAMPLE VOLUME X POSITION" ,
                "0018,6048,DopplerSampleVolumeYPosition,UL,1,DOPPLER SAMPLE VOLUME Y POSITION" ,
                "0018,604A,TMLinePositionX0,UL,1,TM-LINE POSITION X0" ,
                "0018,604C,TMLinePositionY0,UL,1,TM-LINE POSITION Y0" ,
                "0018,604E,TMLinePositionX1,UL,1,TM-LINE POSITION X1" ,
                "0018,6050,TMLinePositionY1,UL,1,TM-LINE POSITION Y1" ,
                "0018,6052,PixelComponentOrganization,US,1,PIXEL COMPONENT ORGANIZATION" ,
                "0018,6054,PixelComponentMask,UL,1,PIXEL COMPONENT MASK" ,
                "0018,6056,PixelComponentRangeStart,UL,1,PIXEL COMPONENT RANGE START" ,
                "0018,6058,PixelComponentRangeStart,UL,1,PIXEL COMPONENT RANGE START" ,
                "0018,605A,PixelComponentPhysicalUnits,US,1,PIXEL COMPONENT PHYSICAL UNITS" ,
                "0018,605C,PixelComponentDataType,US,1,PIXEL COMPONENT DATA TYPE" ,
                "0018,605E,NumberOfTableBreakPoints,UL,1,NUMBER OF TABLE BREAK POINTS" ,
                "0018,6060,TableOfXBreakPoints,UL,1-n,TABLE OF X BREAK POINTS" ,
                "0018,6062,TableOfYBreakPoints,FD,1-n,TABLE OF Y BREAK POINTS" ,
                "0018,6064,NumberOfTableEntries,UL,1,NUMBER OF TABLE ENTRIES" ,
                "0018,6066,TableOfPixelValues,UL,1-n,TABLE OF PIXEL VALUES" ,
                "0018,6068,TableOfParameterValues,FL,1-n,TABLE OF PARAMETER VALUES" ,
                "0018,7000,DetectorConditionsNominalFlag,CS,?,DETECTOR CONDITIONS NOMINAL FLAG" ,
                "0018,7001,DetectorTemperature,DS,?,DETECTOR TEMPERATURE" ,
                "0018,7004,DetectorType,CS,1,DETECTOR TYPE" ,
                "0018,7005,DetectorConfiguration,CS,1,DETECTOR CONFIGURATION" ,
                "0018,7006,DetectorDescription,LT,1,DETECTOR DESCRIPTION" ,
                "0018,7008,DetectorMode,LT,1,DETECTOR MODE" ,
                "0018,700A,DetectorID,SH,1,DETECTOR ID" ,
                "0018,700C,DateOfLastDetectorCalibration,DA,1,DATE OF LAST DETECTOR CALIBRATION" ,
                "0018,700E,TimeOfLastDetectorCalibration,TM,1,TIME OF LAST DETECTOR CALIBRATION" ,
                "0018,7010,ExposuresOnDetectorSinceLastCalibration,IS,1,EXPOSURES ON DETECTOR SINCE LAST CALIBRATION" ,
                "0018,7011,ExposuresOnDetectorSinceManufactured,IS,1,EXPOSURES ON DETECTOR SINCE MANUFACTURED" ,
                "0018,7012,DetectorTimeSinceLastExposure,DS,1,DETECTOR TIME SINCE LAST EXPOSURE" ,
                "0018,7014,DetectorActiveTime,DS,1,DETECTOR ACTIVE TIME" ,
                "0018,7016,DetectorActivationOffsetFromExposure,DS,1,DETECTOR ACTIVATION OFFSET FROM EXPOSURE" ,
                "0018,701A,DetectorBinning,DS,2,DETECTOR BINNING" ,
                "0018,7020,DetectorElementPhysicalSize,DS,1,DETECTOR ELEMENT PHYSICAL SIZE" ,
                "0018,7022,DetectorElementSpacing,DS,1,DETECTOR ELEMENT SPACING" ,
                "0018,7024,DetectorActiveShape,CS,1,DETECTOR ACTIVE SHAPE" ,
                "0018,7026,DetectorActiveDimensions,DS,1-2,DETECTOR ACTIVE DIMENSIONS" ,
                "0018,7028,DetectorActiveOrigin,DS,2,DETECTOR ACTIVE ORIGIN" ,
                "0018,702A,DetectorManufacturerName,LO,1,DETECTOR MANUFACTURER NAME" ,
                "0018,702B,DetectorManufacturerModelName,LO,1,DETECTOR MANUFACTURER MODEL NAME" ,
                "0018,7030,FieldOfViewOrigin,DS,2,FIELD OF VIEW ORIGIN" ,
                "0018,7032,FieldOfViewRotation,DS,1,FIELD OF VIEW ROTATION" ,
                "0018,7034,FieldOfVIewHorizontalFlip,CS,1,FIELD OF VIEW HORIZONTAL FLIP" ,
                "0018,7040,GridAbsorbingMaterial,LT,1,GRID ABSORBING MATERIAL" ,
                "0018,7041,GridSpacingMaterial,LT,1,GRID SPACING MATERIAL" ,
                "0018,7042,GridThickness,DS,1,GRID THICKNESS" ,
                "0018,7044,GridPitch,DS,1,GRID PITCH" ,
                "0018,7046,GridAspectRatio,IS,2,GRID ASPECT RATIO" ,
                "0018,7048,GridPeriod,DS,1,GRID PERIOD" ,
                "0018,704C,GridFocalDistance,DS,1,GRID FOCAL DISTANCE" ,
                "0018,7050,FilterMaterial,CS,1,FILTER MATERIAL" ,
                "0018,7052,FilterThicknessMinimum,DS,1,FILTER THICKNESS MINIMUM" ,
                "0018,7054,FilterThicknessMaximum,DS,1,FILTER THICKNESS MAXIMUM" ,
                "0018,7060,ExposureControlMode,CS,1,EXPOSURE CONTROL MODE" ,
                "0018,7062,ExposureControlModeDescription,LT,1,EXPOSURE CONTROL MODE DESCRIPTION" ,
                "0018,7064,ExposureStatus,CS,1,EXPOSURE STATUS" ,
                "0018,7065,PhototimerSetting,DS,1,PHOTOTIMER SETTING"
            };

            // No sixth field in this block is "R" or ends in "(RETIRED)", so every 0018 entry is
            // stored with Retired false. 0018,6056 and 0018,6058 share a keyword but not an
            // element, so both are kept.
            MergeDictionary(dictFile18);
            // Group 0020 repeats no element. Fixed counts such as 3 for 0020,0032 and 6 for
            // 0020,0037 are VM text handed to VM.Parse in the same way as "1-n".
            string[] dictFile20 =
            {
                "0020,000D,StudyInstanceUID,UI,1,STUDY INSTANCE UID" ,
                "0020,000E,SeriesInstanceUID,UI,1,SERIES INSTANCE UID" ,
                "0020,0010,StudyID,SH,1,STUDY ID" ,
                "0020,0011,SeriesNumber,IS,1,SERIES NUMBER" ,
                "0020,0012,AcquisitionNumber,IS,1,ACQUISITION NUMBER" ,
                "0020,0013,InstanceNumber,IS,1,INSTANCE NUMBER" ,
                "0020,0014,IsotopeNumber,IS,1,ISOTOPE NUMBER" ,
                "0020,0015,PhaseNumber,IS,1,PHASE NUMBER" ,
                "0020,0016,IntervalNumber,IS,1,INTERVAL NUMBER" ,
                "0020,0017,TimeSlotNumber,IS,1,TIME SLOT NUMBER" ,
                "0020,0018,AngleNumber,IS,1,ANGLE NUMBER" ,
                "0020,0019,ItemNumber,IS,1,ITEM NUMBER" ,
                "0020,0020,PatientOrientation,CS,2,PATIENT ORIENTATION" ,
                "0020,0022,OverlayNumber,IS,1,OVERLAY NUMBER" ,
                "0020,0024,CurveNumber,IS,1,CURVE NUMBER" ,
                "0020,0026,LUTNumber,IS,1,LUT NUMBER" ,
                "0020,0030,ImagePosition,DS,3,IMAGE POSITION" ,
                "0020,0032,ImagePositionPatient,DS,3,IMAGE POSITION PATIENT" ,
                "0020,0035,ImageOrientation,DS,6,IMAGE ORIENTATION" ,
                "0020,0037,ImageOrientationPatient,DS,6,IMAGE ORIENTATION PATIENT" ,
                "0020,0050,Location,DS,1,LOCATION" ,
                "0020,0052,FrameOfReferenceUID,UI,1,FRAME OF REFERENCE UID" ,
                "0020,0060,Laterarity,CS,1,LATERALITY" ,
                "0020,0062,ImageLaterality,CS,1,IMAGE LATERALITY" ,
                "0020,0070,ImageGeometryType,LO,1,IMAGE GEOMETRY TYPE" ,
                "0020,0080,MaskingImage,CS,1-n,MASKING IMAGE" ,
                "0020,0100,TemporalPositionIdentifier,IS,1,TEMPORARY POSITION IDENTIFIER" ,
                "0020,0105,NumberOfTemporalPositions,IS,1,NUMBER OF TEMPORAL POSITIONS" ,
                "0020,0110,TemporalResolution,DS,1,TEMPORAL RESOLUTION" ,
                "0020,0200,SynchronizationFrameOfReferenceUID,UI,1,SYNCHRONIZATION FRAME OF REFERENCE UID" ,
                "0020,1000,SeriesInStudy,IS,1,SERIES IN STUDY" ,
                "0020,1001,AcquisitionsInSeries,IS,1,ACQUISITIONS IN SERIES" ,
                "0020,1002,ImagesInAcquisition,IS,1,IMAGES IN ACQUISITION" ,
                "0020,1003,ImagesInSeries,IS,1,IMAGES IN SERIES" ,
                "0020,1004,AcquisitionsInStudy,IS,1,ACQUISITIONS IN STUDY" ,
                "0020,1005,ImagesInStudy,IS,1,IMAGES IN STUDY" ,
                "0020,1020,Reference,LO,1-n,REFERENCE" ,
                "0020,1040,PositionReferenceIndicator,LO,1,POSITION REFERENCE INDICATOR" ,
                "0020,1041,SliceLocation,DS,1,SLICE LOCATION" ,
                "0020,1070,OtherStudyNumbers,IS,1-n,OTHER STUDY NUMBERS" ,
                "0020,1200,NumberOfPatientRelatedStudies,IS,1,NUMBER OF PATIENTS RELATED STUDIES" ,
                "0020,1202,NumberOfPatientRelatedSeries,IS,1,NUMBER OF PATIENT RELATED SERIES" ,
                "0020,1204,NumberOfPatientRelatedInstances,IS,1,NUMBER OF PATIENT RELATED INSTANCES" ,
                "0020,1206,NumberOfStudyRelatedSeries,IS,1,NUMBER OF STUDY RELATED SERIES" ,
                "0020,1208,NumberOfStudyRelatedInstances,IS,1,NUMBER OF STUDY RELATED INSTANCES" ,
                "0020,1209,NumberOfSeriesRelatedInstances,IS,1,NUMBER OF SERIES RELATED INSTANCES" ,
                "0020,1504,CombinedImaes,CS,1,COMBINED IMAGES" ,
                "0020,3100,SourceImageID,CS,1,SOURCE IMAGE ID" ,
                "0020,3401,ModifyingDeviceID,CS,1,MODIFYING DEVICE ID" ,
                "0020,3402,ModifiedImageID,CS,1,MODIFIED IMAGE ID" ,
                "0020,3403,ModifiedImageDate,DA,1,MODIFIED IMAGE DATE" ,
                "0020,3404,ModifyingDeviceManufacturer,LO,1,MODIFYING DEVICE MANUFACTURER" ,
                "0020,3405,ModifiedImageTime,TM,1,MODIFIED IMAGE TIME" ,
                "0020,3406,ModifiedImageDescription,LO,1,MODIFIED IMAGE DESCRIPTION" ,
                "0020,4000,ImageComments,LT,1,IMAGE COMMENTS",
                "0020,5000,OriginalImageIdentification,AT,1-n,ORIGINAL IMAGE IDENTIFICATION" ,
                "0020,5002,OriginalImageIdentificationNomenclature,LO,1-n,ORIGINAL IMAGE IDENTIFICATION NOMENCLATURE"
            };

            // Group 0020 is now a key in the main table, so Find never sends any 0020 lookup to
            // Find_RepeatTag, even for elements this block lacks.
            MergeDictionary(dictFile20);
            // Sixth fields ending in OBSOLETE, as for 0022,1064 to 0022,1070, do not end in
            // "(RETIRED)", so those entries still load with Retired false.
            string[] dictFile22 =
            {
                "0022,0001,LightPathFilterPassThroughWavelength,US,1,LIGHT PATH FILTER PASS THROUGH WAVELENGTH" ,
                "0022,0002,LightPathFilterPassBand,US,2,LIGHT PATH FILTER PASS BAND" ,
                "0022,0003,ImagePathFilterPassThroughWavelength,US,1,IMAGE PATH FILTER PASS THROUGH WAVELENGTH" ,
                "0022,0004,ImagePathFilterPassBand,US,2,IMAGE PATH FILTER PASS BAND" ,
                "0022,0005,PatientEyeMovementCommanded,CS,1,PATIENT EYE MOVEMENT COMMANDED" ,
                "0022,0006,PatientEyeMovementCommandCodeSequence,SQ,1,PATIENT EYE MOVEMENT COMMAND CODE SEQUENCE" ,
                "0022,0007,SphericalLensPower,FL,1,SPHERICAL LENS POWER" ,
                "0022,0008,CylinderLensPower,FL,1,CYLINDER LENS POWER" ,
                "0022,0009,CylinderAxis,FL,1,CYLINDER AXIS" ,
                "0022,000A,EmmetropicMagnification,FL,1,EMMETROPIC MAGNIFICATION" ,
                "0022,000B,IntraOcularPressure,FL,1,INTRA OCULAR PRESSURE" ,
                "0022,000C,HorizontalFieldOfView,FL,1,HORIZONTAL FIELD OF VIEW" ,
                "0022,000D,PupilDilated,CS,1,PUPIL DILATED" ,
                "0022,000E,DegreeOfDilation,FL,1,DEGREE OF DILATION" ,
                "0022,0010,StereoBaselineAngle,FL,1,STEREO BASELINE ANGLE" ,
                "0022,0011,StereoBaselineDisplacement,FL,1,STEREO BASELINE DISPLACEMENT" ,
                "0022,0012,StereoHorizontalPixelOffset,FL,1,STEREO HORIZONTAL PIXEL OFFSET" ,
                "0022,0013,StreeoVerticalPixelOffset,FL,1,STEREO VERTICAL PIXEL OFFSET" ,
                "0022,0014,StereoRotation,FL,1,STEREO ROTATION" ,
                "0022,0015,AcquisitionDeviceTypeCode,SQ,1,ACQUISITION DEVICE TYPE CODE" ,
                "0022,0016,IlluminationTypeCodeSequence,SQ,1,ILLUMINATION TYPE CODE SEQUENCE" ,
                "0022,0017,LightPathFilterTypeStackCodeSequence,SQ,1,LIGHT PATH FILTER TYPE STACK CODE SEQUENCE" ,
                "0022,0018,ImagePathFilterTypeStackCodeSequence,SQ,1,IMAGE PATH FILTER TYPE STACK CODE SEQUENCE" ,
                "0022,0019,LensesCodeSequence,SQ,1,LENSES CODE SEQUENCE" ,
                "0022,001A,ChannelDescriptionCodeSequence,SQ,1,CHANNEL DESCRIPTION CODE SEQUENCE" ,
                "0022,001B,RefractiveStateSequence,SQ,1,REFRACTIVE STATE SEQUENCE" ,
                "0022,001C,MydriaticAgentCodeSequence,SQ,1,MYDRIATIC AGENT CODE SEQUENCE" ,
                "0022,001D,RelativeImagePositionCodeSequence,SQ,1,RELATIVE IMAGE POSITION CODE SEQUENCE" ,
                "0022,0020,CameraAngleOfView,FL,1,CAMERA ANGLE OF VIEW" ,
                "0022,0021,StereoPairsSequence,SQ,1,STEREO PAIRS SEQUENCE" ,
                "0022,0022,LeftImageSequence,SQ,1,LEFT IMAGE SEQUENCE" ,
                "0022,0023,RightImageSequence,SQ,1,RIGHT IMAGE SEQUENCE" ,
                "0022,0028,StereoPairsPresent,CS,1,STEREO PAIRS PRESENT" ,
                "0022,0030,AxialLengthOfTheEye,FL,1,AXIAL LENGTH OF THE EYE" ,
                "0022,0031,OphthamologicFrameLocationSequence,SQ,1,OPHTHAMOLOGIC FRAME LOCATION SEQUENCE" ,
                "0022,0032,ReferenceCoordinates,FL,2,REFERENCE COORDINATES" ,
                "0022,0035,DepthSpatialResolution,FL,1,DEPTH SPATIAL RESOLUTION" ,
                "0022,0036,MaximumDepthDistortion,FL,1,MAXIMUM DEPTH DISTORTION" ,
                "0022,0037,AlongScanSpatialResolution,FL,1,ALONG SCAN SPATIAL RESOLUTION" ,
                "0022,0038,MaximumAlongScanDistortion,FL,1,MAXIMUM ALONG SCAN DISTORTION" ,
                "0022,0039,OphthamologicImageOrientation,CS,1,OPHTHAMOLOGIC IMAGE ORIENTATION" ,
                "0022,0041,DepthOfTransverseImage,FL,1,DEPTH OF TRANSVERSE IMAGE" ,
                "0022,0042,MydriaticAgentConcentrationUnitsSequence,SQ,1,MYDIATIC AGENT CONCENTRATION UNITS SEQUENCE" ,
                "0022,0048,AcrossScanSpatialResolution,FL,1,ACROSS SCAN SPATIAL RESOLUTION" ,
                "0022,0049,MaximumAcrossScanDistortion,FL,1,MAXIMUM ACROSS SCAN DISTORTION" ,
                "0022,004E,MydriaticAgentConcentration,DS,1,MYDIATIC AGENT CONCENTRATION" ,
                "0022,0055,IlluminationWaveLength,FL,1,ILLUMINATION WAVE LENGTH" ,
                "0022,0056,IlluminationPower,FL,1,ILLUMINATION POWER" ,
                "0022,0057,IlluminationBandwidth,FL,1,ILLUMINATION BANDWIDTH" ,
                "0022,0058,MydriaticAgentSequence,SQ,1,MYDRIATIC AGENT SEQUENCE" ,
                "0022,0215,OphthalmicAxialMeasurementsRightEyeSequence,SQ,1,OPHTHALMIC AXIAL MESUREMENTS RIGHT EYE SEQUENCE" ,
                "0022,0216,OphthalmicAxialMeasurementsLeftEyeSequence,SQ,1,OPHTHALMIC AXIAL MESUREMENTS LEFT EYE SEQUENCE" ,
                "0022,0217,OphthalmicAxialMeasurementsDeviceType,CS,1,OPHTHALMIC AXIAL MEASUREMENTS DEVICE TYPE" ,
                "0022,0218,OphthalmicAxialLengthMeasurementsType,CS,1,OPHTHALMIC AXIAL LENGTH MEASUREMENTS TYPE" ,
                "0022,0219,OphthalmicAxialLengthSequence,SQ,1,OPHTHALMIC AXIAL LENGTH SEQUENCE" ,
                "0022,0220,OphthalmicAxialLength,FL,1,OPHTHALMIC AXIAL LENGTH" ,
                "0022,0225,OphthalmicAxialLengthMeasurementModifiers,SQ,1,OPHTHALMIC AXIAL LENGTH MEASUREMENT MODIFIERS" ,
                "0022,0250,SignalToNoiseRatio,FL,1,SIGNAL TO NOISE RATIO" ,
                "0022,0253,OphthalmicAxialLengthVelocity,FL,1,OPHTHALMIC AXIAL LENGTH VELOCITY" ,
                "0022,0254,LensStatusCodeSequence,SQ,1,LENS STATUS CODE SEQUENCE" ,
                "0022,0255,VitreousStatusCodeSeqeunce,SQ,1,VITREOUS STATUS CODE SEQEUNCE" ,
                "0022,0256,IOLFormulaCodeSequence,SQ,1,IOL FORMULA CODE SEQUENCE" ,
                "0022,0257,IOLFormulaDetail,LO,1,IOL FORMULA DETAIL" ,
                "0022,0259,KeratometerIndexCodeSeqeunce,SQ,1,KERATOMETER INDEX CODE SEQEUNCE" ,
                "0022,0260,SourceOfOphthalmicAxialLengthCodeSequence,SQ,1,SOURCE OF OPHTHALMIC AXIAL LENGTH CODE SEQUENCE" ,
                "0022,0261,TargetRefraction,FL,1,TARGET REFRACTION" ,
                "0022,0262,RefractiveProcedureOccurred,CS,1,REFRACTIVE PROCEDUREOCCURRED" ,
                "0022,0263,RefractiveSurgeryTypeCodeSequence,SQ,1,REFRACTIVE SURGERY TYPE CODE SEQUENCE" ,
                "0022,1010,OphthalmicUltrasoundMehtodCodeSequence,SQ,1,OPHTHALMIC ULTRASOUND METHOD CODE SEQUENCE" ,
                "0022,1015,OphthalmicAxialLengthMeasurementsSequence,SQ,1,OPHTHALMIC AXIAL LENGTH MEASUREMENTS SEQUENCE" ,
                "0022,1019,IOLPower,FL,1,IOL POWER" ,
                "0022,1020,PredictedRefractiveError,FL,1,PREDICTED REFRACTIVE ERROR" ,
                "0022,1028,OphthalmicAxialLengthVelocityMehtodCodeSequence,SQ,1,OPHTHALMIC AXIAL LENGTH VELOCITY METHOD CODE SEQUENCE" ,
                "0022,1029,LensStatusDescription,LO,1,LENS STATUS DESCRIPTION" ,
                "0022,1030,VitreousStatusDescription,LO,1,VITREOUS STATUS DESCRIPTION" ,
                "0022,1037,KeratometryMeasurementTypeCodeSequence,SQ,1,KERATOMETRY MEASUREMENT TYPE CODE SEQEUNCE" ,
                "0022,1039,OphthalmicAxialLengthQualityMetricTypeCodeSequence,SQ,1,OPHTHALMIC AXIAL LENGTH QUALITY METRIC TYPE CODE SEQUENCE" ,
                "0022,1050,OphthalmicAxialLengthQualityMetricSequence,SQ,1,OPHTHALMIC AXIAL LENGTH QUALITY METRIC SEQUENCE" ,
                "0022,1052,OphthalmicAxialLengthQualityMetricTypeDescription,LO,1,OPHTHALMIC AXIAL LENGTH QUALITY METRIC TYPE DESCRIPTION" ,
                "0022,1060,IOLPowerSequence,SQ,1,IOL POWER SEQUENCE" ,
                "0022,1062,LensConstantSequence,SQ,1,LENS CONSTANT SEQUENCE" ,
                "0022,1063,IOLManufacturer,LO,1,IOL MANUFACTURER" ,
                "0022,1064,LensConstantDescription,LO,1,LENS CONSTANT DESCRIPTION OBSOLETE" ,
                "0022,1067,IOLPostion,FL,1,IOL POSITION OBSOLETE" ,
                "0022,1068,LensConstantOffset,FL,1,LENS CONSTANT OFFSET OBSOLETE" ,
                "0022,1070,DefaultLensConstant,SQ,1,DEFAULT LENS CONSTANT OBSOLETE" ,
                "0022,1073,PredictedRefractiveErorrSequence,SQ,1,PREDICTED REFRACTIVE ERROR SEQUENCE" ,
                "0022,1077,IOLPowerForExactEmmetropia,FL,1,IOL POWER FOR EXACT EMMETROPIA" ,
                "0022,1078,IOLPowerForExactTargetRefraction,FL,1,IOL POWER FOR EXACT TARGET REFRACTION",
                "0022,1079,AnteriorChamberDepthDefintionCodeSequence,SQ,1,ANTERIOR CHAMBER DEPTH DEFINITION CODE SEQUENCE" ,
                "0022,1080,LensThicknessSequence,SQ,1,LENS THICKNESS SEQUENCE" ,
                "0022,1081,AnteriorChamberDepthSequence,SQ,1,ANTERIOR CHAMBER DEPTH SEQUENCE" ,
                "0022,1082,LensThickness,FL,1,LENS THICKNESS" ,
                "0022,1083,AnteriorChamberDepth,FL,1,ANTERIOR CHAMBER DEPTH" ,
                "0022,1085,SourceOfLensThicknessDataCodeSequence,SQ,1,SOURCE OF LENS THICKNESS DATA CODE SEQUENCE" ,
                "0022,1087,SourceOfAnteriorChamberDepthDataCodeSequence,SQ,1,SOURCE OF ANTERIOR CHAMBER DEPTH DATA CODE SEQUENCE" ,
                "0022,1090,SourceOfRefractiveMeasurementsSequence,SQ,1,SOURCE OF REFRACTIVE MEASUREMENTS SEQUENCE" ,
                "0022,1091,SourceOfRefractiveMeasurementsCodeSequence,SQ,1,SOURCE OF REFRACTIVE MEASUREMENTS CODE SEQUENCE" ,
                "0022,1100,OphthalmicAxialLengthMeasurementModified,CS,1,OPHTHALMIC AXIAL LENGTH MEASUREMENT MODIFIED" ,
                "0022,1196,AxialLengthDataSourceDescription,IS,1,AXIAL LENGTH DATA SOURCE DESCRIPTION" ,
                "0022,1197,LensThicknessDataSourceDescription,IS,1,LENS THICKNESS DATA SOURCE DESCRIPTION" ,
                "0022,1198,AnteriorChamberDepthDataSourceDescription,IS,1,ANTERIOR CHAMBER DEPTH DATA SOURCE DESCRIPTION" ,
                "0022,1199,SourceOfRefractiveMeasuremnetsDataSourceDescription,IS,1,SOURCE OF REFRACITVE MEASUREMENTS DATA SOURCE DESCRIPTION"
            };
            // Each merge call can end the load. An exception from a later block leaves
            // LoadDefaultDictionary at that call, keeping groups 0002 through 0022 merged so far
            // and skipping every block after it.
            MergeDictionary(dictFile22);
            // Tags 0028,0104 to 0028,0111 each keep the US line over the US/SS line after it.
            // 0028,1100 keeps its first line, with VM 4 and an empty sixth field, over the three
            // after it. 0028,1200 to 0028,1203 each keep their first line.
            string[] dictFile28 =
            {
                "0028,0000,ImageSelectionGroupLength,UL,1,GROUP LENGTH" ,
                "0028,0001,SamplesPerPixcel,US,1,SAMPLES PER PIXEL" ,
                "0028,0002,SamplesPerPixel,US,1,SAMPLES PER PIXEL" ,
                "0028,0004,PhotometricInterpretation,CS,1,PHOTOMETRIC INTERPRETATION" ,
                "0028,0005,ScaleFactor,OB,1,SCALE FACTOR" ,
                "0028,0006,PlanarConfiguration,US,1,PLANAR CONFIGURATION" ,
                "0028,0008,NumberOfFrames,IS,1,NUMBER OF FRAMES" ,
                "0028,0009,FrameIncrementPointer,AT,1-n,FRAME INCREMENT POINTER" ,
                "0028,0010,Rows,US,1,ROWS" ,
                "0028,0011,Columns,US,1,COLUMNS" ,
                "0028,0012,Planes,US,1,PLANES" ,
                "0028,0030,PixelSpacing,DS,2,PIXEL SPACING" ,
                "0028,0031,ZoomFactor,DS,2,ZOOM FACTOR" ,
                "0028,0032,ZoomCenter,DS,2,ZOOM CENTER",
                "0028,0034,PixelAspectRatio,IS,2,PIXEL ASPECT RATIO" ,
                "0028,0040,ImageFormat,CS,1,IMAGE FORMAT" ,
                "0028,0050,ManipulatedImage,LO,1-n,MANIPULATED IMAGE" ,
                "0028,0051,CorrectedImage,CS,1-n,CORRECTED IMAGE" ,
                "0028,005F,CompensationCenter,LO,1,COMPENSATION CENTER" ,
                "0028,0060,CompressionCode,CS,1,COMPRESSION CODE" ,
                "0028,0100,BitsAllocated,US,1,BITS ALLOCATED" ,
                "0028,0101,BitsStored,US,1,BITS STORED" ,
                "0028,0102,HighBit,US,1,HIGH BIT" ,
                "0028,0103,PixelRepresentation,US,1,PIXEL REPRESENTATION" ,
                "0028,0104,SmallestValidPixelValue,US,1,SMALLEST VALID PIXEL VALUE" ,
                "0028,0104,SmallestValidPixelValue,US/SS,1,SMALLEST VALID PIXEL VALUE" ,
                "0028,0105,LargestValidPixelValue,US,1,LARGEST VALID PIXEL VALUE" ,
                "0028,0105,LargestValidPixelValue,US/SS,1,LARGEST VALID PIXEL VALUE" ,
                "0028,0106,SmallestImagePixelValue,US,1,SMALLEST IMAGE PIXEL VALUE" ,
                "0028,0106,SmallestImagePixelValue,US/SS,1,SMALLEST IMAGE PIXEL VALUE" ,
                "0028,0107,LargestImagePixelValue,US,1,LARGEST IMAGE PIXEL VALUE" ,
                "0028,0107,LargestImagePixelValue,US/SS,1,LARGEST IMAGE PIXEL VALUE" ,
                "0028,0108,SmallestPixelValueInSeries,US,1,SMALLEST PIXEL VALUE IN SERIES" ,
                "0028,0108,SmallestPixelValueInSeries,US/SS,1,SMALLEST PIXEL VALUE IN SERIES" ,
                "0028,0109,LargestPixelValueInSeries,US,1,LARGEST PIXEL VALUE IN SERIES" ,
                "0028,0109,LargestPixelValueInSeries,US/SS,1,LARGEST PIXEL VALUE IN SERIES" ,
                "0028,0110,SmallestPixelValueInPlane,US,1,SMALLEST PIXEL VALUE IN PLANE" ,
                "0028,0110,SmallestPixelValueInPlane,US/SS,1,SMALLEST PIXEL VALUE IN PLANE" ,
                "0028,0111,LargestPixelValueInPlane,US,1,LARGEST PIXEL VALUE IN PLANE" ,
                "0028,0111,LargestPixelValueInPlane,US/SS,1,LARGEST PIXEL VALUE IN PLANE" ,
                "0028,0112,PixelPaddingValue,US,1,PIXEL PADDING VALUE" ,
                "0028,0120,PixelPaddingRangeLimit,-,1,PIXEL PADDING RANGE LIMIT" ,
                "0028,0200,,,,IMAGE LOCATION" ,
                "0028,0300,QualityControlImage,CS,1,QUALITY CONTROL IMAGE" ,
                "0028,0301,BurnedInAnnotation,CS,1,BURNED IN ANNOTATION" ,
                "0028,0400,TransformLabel,LO,1,TRANSFORM LABEL" ,
                "0028,0401,TransformVersionNumber,LO,1,TRANSFORM VERSION NUMBER" ,
                "0028,0402,NumberOfTransformSteps,US,1,NUMBER OF TRANSFORM STEPS" ,
                "0028,0403,SequenceOfCompressedData,LO,1,SEQUENCE OF COMPRESSED DATA" ,
                "0028,0404,DetailsOfCoefficients,AT,1-n,DETAILS OF COEFFICIENTS" ,
                "0028,1040,DataFrameAssignment,CS,1,DATA FRAME ASSIGNMENT" ,
                "0028,1050,WindowCenter,DS,1-n,WINDOW CENTER" ,
                "0028,1051,WindowWidth,DS,1-n,WINDOW WIDTH" ,
                "0028,1052,RescaleIntercept,DS,1,RESCALE INTERCEPT" ,
                "0028,1053,RescaleSlope,DS,1,RESCALE SLOPE" ,
                "0028,1054,RescaleType,LO,1,RESCALE TYPE" ,
                "0028,1055,WindowCenterWidthExplanation,LO,1-n,WINDOW CENTER & WIDTH EXPLANATION" ,
                "0028,1080,GrayScale,CS,1,GRAY SCALE" ,
                "0028,1090,RecommendedViewingMode,CS,1,RECOMMENDED VIEWING MODE" ,
                "0028,1100,GrayLookupTableDescriptor,US,4," ,
                "0028,1100,GrayLookupTableDescriptor,US,3,GRAY LOOKUP TABLE DESCRIPTOR (RED)" ,
                "0028,1100,GrayLookupTableDescriptor,US/SS,4," ,
                "0028,1100,RedPaletteColorLookupTableDescriptor,US,3,RED PALETTE COLOR LOOKUP TABLE DESCRIPTOR" ,
                "0028,1101,GrayLookupTableDescriptor,US,3,GRAY LOOKUP TABLE DESCRIPTOR (GREEN)" ,
                "0028,1101,GreenPaletteColorLookupTableDescriptor,US,3,GREEN PALETTE COLOR LOOKUP TABLE DESCRIPTOR" ,
                "0028,1102,GrayLookupTableDescriptor,US,3,GRAY LOOKUP TABLE DESCRIPTOR (BLUE)" ,
                "0028,1102,BluePaletteColorLookupTableDescriptor,US,3,BLUE PALETTE COLOR LOOKUP TABLE DESCRIPTOR" ,
                "0028,1103,GrayLookupTableDescriptor,US,3,GRAY LOOKUP TABLE DESCRIPTOR (ALPHA)" ,
                "0028,1103,AlphaPaletteColorLookupTableDescriptor,US,3,ALPHA PALETTE COLOR LOOKUP TABLE DESCRIPTOR" ,
                "0028,1111,LargeRedPaletteColorLookupTableDescriptor,US,4,LARGE RED PALETTE COLOR LOOKUP TABLE DESCRIPTOR" ,
                "0028,1112,LargeGreenPaletteColorLookupTableDescriptor,US,4,LARGE GREEN PALETTE COLOR LOOKUP TABLE DESCRIPTOR" ,
                "0028,1113,LargeBluePaletteColorLookupTableDescriptor,US,4,LARGE BLUE PALETTE COLOR LOOKUP TABLE DESCRIPTOR" ,
                "0028,111A,PaletteColorLookupTableUID,UI,4,PALETTE COLOR LOOKUP TABLE DESCRIPTOR" ,
                "0028,1200,GrayLookupTableData,US,4-n,GRAY LOOKUP TABLE DATA (RED)" ,
                "0028,1200,RedPaletteColorLookupTable,NaN,4-n,RED PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1201,GrayLookupTableData,US,4-n,GRAY LOOKUP TABLE DATA (GREEN)" ,
                "0028,1201,GreenPaletteColorLookupTableData,US,4-n,GREEN PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1202,GrayLookupTableData,US,4-n,GRAY LOOKUP TABLE DATA (BLUE)" ,
                "0028,1202,BluePaletteColorLookupTableData,US,4-n,BLUE PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1203,GrayLookupTableData,US,4-n,GRAY LOOKUP TABLE DATA (ALPHA)" ,
                "0028,1203,AlphaPaletteColorLookupTableData,US,4-n,ALPHA PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1211,LargeRedPaletteColorLookupTableData,OW,1,LARGE RED PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1212,LargeGreenPaletteColorLookupTabelData,OW,1,LARGE GREEN PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1213,LargeBluePaletteColorLookupTabelData,OW,1,LARGE BLUE PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1214,LargePaletteColorLookupTabelData,OW,1,LARGE PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1221,SegmentedRedPaletteColorLookupTableData,OW,1,SEGMENTED RED PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1222,SegmentedGreenPaletteColorLookupTableData,OW,1,SEGMENTED GREEN PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1223,SegmentedBluePaletteColorLookupTableData,OW,1,SEGMENTED BLUE PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1300,BreastImplantPresent,CS,1,BREAST IMPLANT PRESENT" ,
                "0028,1350,PartialView,CS,1,PARTIAL VIEW" ,
                "0028,1351,PartialViewDescription,ST,1,PARTIAL VIEW DESCRIPTION" ,
                "0028,1352,PartialViewCodeSequence,SQ,1,PARTIAL VIEW CODE SEQUENCE" ,
                "0028,135A,SpatialLocationsPreserved,CS,,SPATIAL LOCATIONS PRESERVED" ,
                "0028,1401,DataFrameAssignmentSequence,SQ,1,DATA FRAME ASSING SEQUENCE" ,
                "0028,1402,DataPathAssignment,CS,1,DATA PATH ASSIGNMENT" ,
                "0028,1403,BitsMappedToColorLookupTable,US,1,BITS MAPPED TO COLOR LOOKUP TABLE" ,
                "0028,1404,BlendingLookupTableDescriptor,US,3,BLENDING LOOKUP TABLE DESCRIPTOR" ,
                "0028,1405,BlendingLookupTableData,OW,1,BLENDING LOOKUP TABLE DATA" ,
                "0028,1406,EnhancedPaletteColorLookupTableSequence,SQ,1,ENHANCED PALETTE COLOR LOOKUP TABLE SEQUENCE",
                "0028,1407,BlendingLUT1Sequence,SQ,1,BLENDING LUT 1 SEQUENCE" ,
                "0028,1408,BlendingLUT1TransferFunction,CS,1,BLENDING LUT 1 TRANSFER FUNCTION" ,
                "0028,1409,BlendingWeightConstant,FD,1,BLENDING WEIGHT CONSTANT" ,
                "0028,140A,BlendingLookupTableDescriptor,US,3,BLENDING LOOKUP TABLE DESCRIPTOR" ,
                "0028,140B,BlendingLookupTableData,OW,1,BLENDING LOOKUP TABLE DATA" ,
                "0028,140C,BlendingLUT2Sequence,SQ,1,BLENDING LU2 SEQUENCE" ,
                "0028,140D,BlendingLUT2TransferFunction,CS,1,BLENDING LUT 2 TRANSFER FUNCTION" ,
                "0028,140E,DataPathID,CS,1,DATA PATH ID" ,
                "0028,140F,RGBLUTTransferFunction,CS,1,RGB LUT TRANSFER FUNCTION" ,
                "0028,1410,AlphaLUTTransferFunction,CS,1,ALPHA LUT TRANSFER FUNCTION" ,
                "0028,2000,ICCProfile,OB,1,ICC PROFILE" ,
                "0028,2110,LossyImageCompression,CS,1,LOSSY IMAGE COMPRESSION" ,
                "0028,2112,LossyImageCompressionRatio,DS,1-n,LOSSY IMAGE COMPRESSION RATIO" ,
                "0028,3000,ModalityLUTSequence,SQ,1,MODALITY LUT SEQUENCE" ,
                "0028,3002,LUTDescriptor,US,3,LUT DESCRIPTOR" ,
                "0028,3003,LUTExplanation,LO,1,LUT EXPLANATION" ,
                "0028,3004,ModalityLUTType,LO,1,MODALITY LUT TYPE" ,
                "0028,3006,LUTData,US/OW,1-n,LUT DATA" ,
                "0028,3010,VOILUTSequence,SQ,1,VOI LUT SEQUENCE" ,
                "0028,4000,ImagePresentationComments,LT,1,IMAGE PRESENTATION COMMENTS" ,
                "0028,5000,BiPlaneAcquisitionSequence,SQ,1,BI-PLANE ACQUISITION SEQUENCE" ,
                "0028,6010,RepresentativeFrameRepresentation,US,1,REPRESENTATIVE FRAME NUMBER" ,
                "0028,6020,FrameNumbersOfInterest,US,1-n,FRAME NUMBERS OF INTEREST (FOI)" ,
                "0028,6022,FrameOfInterestDescription,LO,1-n,FRAME OF INTEREST DESCRIPTION" ,
                "0028,6030,MaskPointer,US,1-n,MASK POINTER(S)" ,
                "0028,6040,RWavePointer,US,1-n,R WAVE POINTER" ,
                "0028,6100,MaskSubMultiplication,SQ,1,MASK SUBTRACTION SEQUENCE" ,
                "0028,6101,MaskOperation,CS,1,MASK OPERATION" ,
                "0028,6102,ApplicableFrameRange,US,1-2n,APPLICABLE FRAME RANGE" ,
                "0028,6110,MaskFrameNumbers,US,1-n,MASK FRAME NUMBERS" ,
                "0028,6112,ContrastFrameAveraging,US,1,CONTRAST FRAME AVERAGING" ,
                "0028,6114,MaskSubPixelShift,FL,2,MASK SUB-PIXEL SHIFT" ,
                "0028,6120,TIDOffset,SS,1,TID OFFSET" ,
                "0028,6190,MaskOperationExplanation,ST,1,MASK OPERATION EXPLANATION" ,
                "0028,7000,EquipmentAdministratorSequence,SQ,1,EQUIPMENT ADMINISTRATOR SEQUENCE" ,
                "0028,7001,NumberOfDisplaySubsystems,US,1,NUMBER OF DISPLAY SUBSYSTEMS" ,
                "0028,7002,CurrentConfigurationID,US,1,CURRENT CONFIGURATION ID" ,
                "0028,7003,DisplaySubsystemID,US,1,DISPLAY SUBSYSTEM ID" ,
                "0028,7004,DisplaySubsystemName,SH,1,DISPLAY SUBSYSTEM NAME" ,
                "0028,7005,DisplaySubsystemDescription,LO,1,DISPLAY SUBSYSTEM DESCRIPTION" ,
                "0028,7006,SystemStatus,CS,1,SYSTEM STATUS" ,
                "0028,7007,SystemStatusComment,LO,1,SYSTEM STATUS COMMENT" ,
                "0028,7008,TargetLuminanceCharacteristicsSequence,SQ,1,TARGET LUMINANCE CHARACTERISTICS SEQUENCE" ,
                "0028,7009,LuminanceCharacteristicsID,US,1,LUMINANCE CHARACTERISTICS ID" ,
                "0028,700A,DisplaySubsystemConfigurationSequence,SQ,1,DISPLAY SUBSYSTEM CONFIGURATION SEQUENCE" ,
                "0028,700B,ConfigurationID,US,1,CONFIGURATION ID" ,
                "0028,700C,ConfigurationName,SH,1,CONFIGURATION NAME" ,
                "0028,700D,ConfigurationDescription,LO,1,CONFIGURATION DESCRIPTION" ,
                "0028,700E,ReferencedTargetLuminanceCharacteristicsID,US,1,REFERENCED TARGET LUMINANCE CHARACTERISTICS ID" ,
                "0028,700F,QAResultSequence,SQ,1,QA RESULT SEQUENCE",
                "0028,7010,DisplaySubsystemQAResultsSequence,SQ,1,DISPLAY SUBSYSTEM QA RESULT SEQUENCE" ,
                "0028,7011,ConfigurationQAResultsSequence,SQ,1,CONFIGURATION QA RESULT SEQUENCE" ,
                "0028,7012,MeasurementEquipmentSequence,SQ,1,MEASUREMENT EQUIPMENT SEQUENCE" ,
                "0028,7014,MeasurementEquipmentTypeDescription,CS,1,MEASUREMENT EQUIPMENT DESCRIPTION" ,
                "0028,7015,LuminanceResponseDescription,CS,1,LUMINANCE RESPONSE DESCRIPTION" ,
                "0028,7016,LuminanceResponsePointSequence,SQ,1,LUMINANCE RESPONSE POINT SEQUENCE" ,
                "0028,7017,LuminanceResultSequence,SQ,1,LUMINANCE RESULT SEQUENCE" ,
                "0028,7018,AmbientLightResult,CS,1,AMBIENT LIGHT RESULT" ,
                "0028,7019,DetailedAmbientLightMeasurementSequence,SQ,1,DETAILED AMBIENT LIGHT MEASUREMENT SEQUENCE" ,
                "0028,7020,AmbientLightMeasurementDevice,CS,1,AMBIENT LIGHT MEASUREMENT DEVICE" ,
                "0028,7021,AmbientLightMeasurementDeviceID,LO,1,AMBIENT LIGHT MEASUREMENT DEVICE ID" ,
                "0028,7022,AmbientLightMeasurementError,DS,1,AMBIENT LIGHT MEASUREMENT ERROR" ,
                "0028,7030,LuminanceLevelLuminance,CS,1,LUMINANCE LEVEL LUMINANCE" ,
                "0028,7031,MeasuredLuminance,CS,1,MEASURED LUMINANCE" ,
                "0028,7032,LuminanceUncertanity,CS,1,LUMINANCE UNCERTAINTY" ,
                "0028,7033,FullyDisplaySquarePosition,CS,1,FULLY DISPLAYED SQUARE POSITION" ,
                "0028,7034,HalfValueSquarePosition,CS,1,HALF VALUE SQUARE POSITION" ,
                "0028,7035,QuarterValueSquarePosition,CS,1,QUARTER VALUE SQUARE POSITION" ,
                "0028,7036,ThreeQuarterValueSquarePosition,CS,1,THREE QUARTER VALUE SQUARE POSITION" ,
                "0028,7037,DefaultDisplayLuminance,CS,1,DEFAULT DISPLAY LUMINANCE" ,
                "0028,7038,GrayscaleDefinedLuminancePair,CS,1,GRAYSCALE DEFINED LUMINANCE PAIR",
                "0028,7039,DAmbientLightMeasurementDeviceDescription,CS,1,AMBIENT LIGHT MEASUREMENT DEVICE DESCRIPTION" ,
                "0028,7040,DisplaySubsystemGlobalFunctionalTestResult,CS,1,DISPLAY SUBSYSTEM GLOBAL FUNCTIONAL TEST RESULT" ,
                "0028,7041,DisplaySubsystemFunctionalTestMethodCodeSequence,SQ,1,DISPLAY SUBSYSTEM FUNCTIONAL TEST METHOD CODE SEQUENCE",
                "0028,9001,DataPointRows,UL,1,DATA POINT ROWS" ,
                "0028,9002,DataPointColumns,UL,1,DATA POINT COLUMNS" ,
                "0028,9003,SignalDomainColumns,CS,1,SIGNAL DOMAIN COLUMNS" ,
                "0028,ACF2,ContourOffsetVector,OF,Vector,CONTOUR OFFSET VECTOR",
                "0028,ACF3,ContourCountVector,US,Vector,CONTOUR COUNT VECTOR"
            };
            // From here on Find(0x0028, 0x0000) returns the stored UL entry with keyword
            // ImageSelectionGroupLength rather than a made-up Group Length tag. 0028 is the one
            // built-in group where that happens.
            MergeDictionary(dictFile28);
            // Group 0032 repeats no element, so each line that parses adds one entry.
            string[] dictFile32 =
            {
                "0032,000A,StudyStatusID,CS,1,STUDY STATUS ID" ,
                "0032,000C,StudyPriorityID,CS,1,STUDY PRIORITY ID" ,
                "0032,0012,StudyIDIssuer,LO,1,STUDY ID ISSUER" ,
                "0032,0032,StudyVerifiedDate,DA,1,STUDY VERIFIED DATE" ,
                "0032,0033,StudyVerifiedTime,TM,1,STUDY VERIFIED TIME" ,
                "0032,0034,StudyReadDate,DA,1,STUDY READ DATE" ,
                "0032,0035,StudyReadTime,TM,1,STUDY READ TIME" ,
                "0032,1000,ScheduledStudyStartDate,DA,1,SCHEDULED STUDY START DATE" ,
                "0032,1001,ScheduledStudyStartTime,TM,1,SCHEDULED STUDY START TIME" ,
                "0032,1010,ScheduledStudyStopDate,DA,1,SCHEDULED STUDY STOP DATE" ,
                "0032,1011,ScheduledStudyStopTime,TM,1,SCHEDULED STUDY STOP TIME" ,
                "0032,1020,ScheduledStudyLocation,LO,1,SCHEDULED STUDY LOCATION" ,
                "0032,1021,SCheudledStudyLocationAETitle,AE,1-n,SCHEDULED STUDY LOCATION AE TITLE" ,
                "0032,1030,ReasonForStudy,LO,1,REASON FOR STUDY" ,
                "0032,1032,RequestingPhysician,PN,1,REQUESTING PHYSICIAN" ,
                "0032,1033,RequestingService,LO,1,REQUESTING SERVICE" ,
                "0032,1060,RequestedProcedureDescription,LO,1,REQUESTED PROCEDURE DESCRIPTION" ,
                "0032,1064,RequestedProcedureCodeSequence,SQ,1,REQUESTED PROCEDURE CODE SEQUENCE" ,
                "0032,1070,RequestedConstrastAgent,LO,1,REQUESTED CONTRAST AGENT" ,
                "0032,4000,StudyComments,LT,1,STUDY COMMENTS"
            };
            MergeDictionary(dictFile32);
            // Keywords here are stored as Description exactly as written, for example
            // ScheudledAdmissionDate for 0038,001A, and Save writes them back the same way.
            string[] dictFile38 =
            {
                "0038,0004,ReferencedPatientAlias,SQ,1,REFERENCED PATIENT ALIAS" ,
                "0038,0008,VisitStatusID,CS,1,VISIT STATUS ID" ,
                "0038,0010,AdmissionID,LO,1,ADMISSION ID" ,
                "0038,0011,IssuerOfAdmissionID,LO,1,ISSUER OF ADMISSION ID" ,
                "0038,0016,RouteOfAdmissions,LO,1,ROUTE OF ADMISSIONS" ,
                "0038,001A,ScheudledAdmissionDate,DA,1,SCHEUDLED ADMISSION DATE" ,
                "0038,001B,ScheudledAdmissionTime,TM,1,SCHEUDLED TIME ADMISSION" ,
                "0038,001C,ScheudledDischargeDate,DA,1,SCHEUDLED DISCHARGE DATE" ,
                "0038,001D,ScheudledDischargeTime,TM,1,SCHEUDLED DISCHARGE TIME" ,
                "0038,001E,ScheudledPatientInstitutionResidence,LO,1,SCHEUDLED PATIENT INSTITUTION RESIDENCE" ,
                "0038,0020,AdmittingDate,DA,1,ADMITTING DATE" ,
                "0038,0021,AdmittingTime,TM,1,ADMITTING TIME" ,
                "0038,0040,DischargeDate,DA,1,DISCHARGE DATE" ,
                "0038,0041,DischargeTime,TM,1,DISCHARGE TIME" ,
                "0038,0050,SpecialNeeds,LO,1,SPECIAL NEEDS" ,
                "0038,0300,CurrentPatientLocation,LO,1,CURRENT PATIENT LOCATION" ,
                "0038,0400,PatientInstitutionResidence,LO,1,PATIENT'S INSTITUTION RESIDENCE" ,
                "0038,0500,PatientState,LO,1,PATIENT STATE" ,
                "0038,4000,VisitComments,LT,1,VISIT COMMENTS"
            };
            MergeDictionary(dictFile38);
            // 0040,A507 keeps OD and 0040,A508 keeps SQ from their first lines. Both have "-" as
            // the sixth field, so both are retired.
            string[] dictFile40 =
            {
                "0040,0001,ScheudledStationAETitle,AE,1-n,SCHEUDLED STATION AE TITLE" ,
                "0040,0002,ScheudledProcedureStepStartDate,DA,1,SCHEUDLED PROCEDURE STEP START DATE" ,
                "0040,0003,ScheudledProcedureStepStartTime,TM,1,SCHEUDLED PROCEDURE STEP START TIME" ,
                "0040,0004,ScheudledProcedureStepEndDate,DA,1,SCHEUDLED PROCEDURE STEP END DATE" ,
                "0040,0005,ScheudledProcedureStepEndTime,TM,1,SCHEUDLED PROCEDURE STEP END TIME" ,
                "0040,0006,ScheduledPerformingPhysicianName,PN,1,SCHEDULED PERFORMING PHYSICIAN NAME" ,
                "0040,0007,ScheudledProcedureStepDescription,LO,1,SCHEUDLED PROCEDURE STEP DESCRIPTION" ,
                "0040,0008,ScheudledProtocolCodeSequence,SQ,1,SCHEUDLED PROTOCOL CODE SEQUENCE" ,
                "0040,0009,ScheudledProcedureStepID,SH,1,SCHEUDLED PROCEDURE STEP ID" ,
                "0040,0010,StageCodeSequence,SQ,1,STAGE CODE SEQUENCE" ,
                "0040,0012,PreProcess,ST,1,PRE-PROCESS" ,
                "0040,0100,ScheudledProcedureStepSequence,SQ,1,SCHEUDLED PROCEDURE STEP SEQUENCE" ,
                "0040,0220,ReferencedEnterceParametersSequence,SQ,1,REFERENCED GENERAL PURPOSE SCHEUDLED PROCEDURE STEP SEQUENCE" ,
                "0040,0240,ScheudledStationName,SH,1-n,SCHEDULED STATION NAME" ,
                "0040,0241,SchedukedProcedureStepLocation,SH,1,SCHEUDLED PROCEDURE STEP LOCATION" ,
                "0040,0244,PreformedProcedureStepStartDate,DA,1,PREFORMED PROCEDURE STEP START DATE" ,
                "0040,0245,PreformedProcedureStepStartTime,TM,1,PREFORMED PROCEDURE STEP START TIME" ,
                "0040,0250,PreformedProcedureCompletionDate,DA,1,PREFORMED PROCEDURE COMPLETION DATE" ,
                "0040,0251,PreformedProcedureCompletionTime,TM,1,PREFORMED PROCEDURE COMPLETION TIME" ,
                "0040,0253,PerformedProcedureStepID,SH,1,PERFORMED PROCEDURE STEP ID" ,
                "0040,0254,PerformedProcedureStepDescription,LO,1,PERFORMED PROCEDURE STEP DESCRIPTION" ,
                "0040,0255,PerformedProcedureTypeDescription,LO,1,PERFORMED PROTOCOL TYPE DESCRIPTION" ,
                "0040,0260,PerformedProtocolCodeSequence,SQ,1,PERFORMED PROTOCOL CODE SEQUENCE" ,
                "0040,0270,ScheudledStepAttributesSequence,SQ,1,SCHEUDLED STEP ATTRIBUTES SEQUENCE" ,
                "0040,0275,RequestAttributesSequence,SQ,1,REQUEST ATTRIBUTES SEQUENCE" ,
                "0040,0280,CommentsOnThePerformedProcedureSteps,ST,1,COMMENTS ON THE PERFORMED PROCEDURE STEPS" ,
                "0040,0293,QuantitySequence,SQ,1,QUANTITY SEQUENCE" ,
                "0040,0294,Quantity,DS,1,QUANTITY" ,
                "0040,0295,MeasuringUnitSequence,SQ,1,MEASURING UNIT SEQUENCE" ,
                "0040,0296,BillingItemSequence,SQ,1,BILLING ITEM SEQUENCE" ,
                "0040,0300,TotalTimeOfFluoroscopy,US,1,TOTAL TIME OF FLUOROSCOPY" ,
                "0040,0301,TotalNumberOfExposures,US,1,TOTAL NUMBER OF EXPOSURES" ,
                "0040,0302,EntranceDose,US,1,ENTRANCE DOSE" ,
                "0040,0303,ExposedArea,US,1-2,EXPOSED AREA" ,
                "0040,0306,DistanceSourceToEntrance,DS,1,DISTANCE SOURCE TO ENTRANCE" ,
                "0040,0307,DistanceSourceToSupport,DS,1,DISTANCE SOURCE TO SUPPORT" ,
                "0040,0310,CommentsOnRadiationDose,ST,1,COMMENTS ON RADIATION DOSE" ,
                "0040,0312,XRayOutput,DS,1,X-RAY OUTPUT" ,
                "0040,0314,HalfValueLayer,DS,1,HALF VALUE LAYER" ,
                "0040,0316,OrganDose,DS,1,ORGAN DOSE" ,
                "0040,0318,OrganExposed,CS,1,ORGAN EXPOSED" ,
                "0040,0400,CommentsOnScheudledProcedureStep,LT,1,COMMENTS ON THE SCHEUDLED PROCEDURE STEP" ,
                "0040,050A,SpecimenAccessionNumber,LO,1,SPECIMEN ACCESSION NUMBER" ,
                "0040,0550,SpecimenSequence,SQ,1,SPECIMEN SEQUENCE" ,
                "0040,0551,SpecimenIdentifier,LO,1,SPECIMEN IDENTIFIER" ,
                "0040,0552,SpecimenDescriptionSequence,SQ,1,SPECIMEN DESCRIPTION SEQUENCE" ,
                "0040,0553,SpecimenDescription,ST,1,SPECIMEN DESCRIPTION" ,
                "0040,0555,AcquisitionContextSequence,SQ,1,ACQUISITION CONTEXT SEQUENCE" ,
                "0040,0556,AcquisitionContextDescription,ST,1,ACQUISITION CONTEXT DESCRIPTION" ,
                "0040,059A,SpecimenTypeCodeSequence,SQ,1,SPECIMEN TYPE CODE SEQUENCE" ,
                "0040,06FA,SlideIdentifier,LO,1,SLIDE IDENTIFIER" ,
                "0040,071A,ImageCenterPointCoordinatesSequence,SQ,1,IMAGE CENTER POINT COORDINATE SEQUENCE" ,
                "0040,072A,XOffs_InSlideCoordinateSystem,DS,1,X OFFSET IN SLIDE COORDINATE SYSTEM" ,
                "0040,073A,YOffsetInSlideCoordinateSystem,DS,1,Y OFFSET IN SLIDE COORDINATE SYSTEM" ,
                "0040,074A,ZOffsetInSlideCoordinateSystem,DS,1,Z OFFSET IN SLIDE COORDINATE SYSTEM" ,
                "0040,08D8,PixelSpacingSequence,SQ,1,PIXEL SPACING SEQUENCE" ,
                "0040,08DA,CoordinateSystemAxisCodeSequence,SQ,1,COORDINATE SYSTEM AXIS CODE SEQUENCE" ,
                "0040,08EA,MeasurementUnitsCodeSequence,SQ,1,MEASUREMENT UNITS CODE SEQUENCE" ,
                "0040,09F8,VitalStainCodeSequence,SQ,1,VITAL STAIN CODE SEQUENCE" ,
                "0040,1001,RequestedProcedureID,SH,1,REQUESTED PROCEDURE ID" ,
                "0040,1004,PatientTransportArrangements,LO,1,PATIENT TRANSPORT ARRANGEMENTS" ,
                "0040,1005,ScheduledProcedureStepLocation,LO,1,SCHEUDLED PROCEDURE STEP LOCATION" ,
                "0040,1010,NamesOfIntendedRecipientsOfResults,PN,1-n,NAMES OF INTENDED RECIPIENTS OF RESULTS" ,
                "0040,1011,IntendedRecipientsOfResultsIDSequence,SQ,1,INTENDED RECIPIENT OF RESULTS ID SEQUENCE" ,
                "0040,1101,PersonIdentificationCodeSequence,SQ,1,PERSON IDENTIFICATION CODE SEQUENCE" ,
                "0040,1102,PersonsAddress,ST,1,PERSON'S ADDRESS" ,
                "0040,1103,PersonsTelephoneNumbers,LO,1-n,PERSON'S TELEPHONE NUMBER" ,
                "0040,1400,RequestedProcedureComments,LT,1,REQUESTED PROCEDURE COMMENT" ,
                "0040,2001,ReasonForTheImagingServiceRequest,LO,1,REASON FOR THE IMAGING SERVICE REQUEST" ,
                "0040,2004,IssueDateOfImagingServiceRequest,DA,1,ISSUE DATE OF IMAGING SERVICE REQUEST" ,
                "0040,2005,IssueTimeOfImagingServiceRequest,TM,1,ISSUE TIME OF IMAGING SERVICE REQUEST" ,
                "0040,2006,PlacerOrderNumberOfImagingServiceRequest,SH,1,PLACER ORDER NUMBER OF IMAGING SERVICE REQUEST" ,
                "0040,2007,FillerOrderNumberOfImagingServiceRequest,SH,1,FILLER ORDER NUMBER OF IMAGING SERVICE REQUEST" ,
                "0040,2008,OrderEnteredBy,PN,1,ORDER ENTERED BY" ,
                "0040,2009,OrderEntererLocation,SH,1,ORDER ENTERER LOCATION" ,
                "0040,2010,OrderCallbackPhoneNumber,SH,1,ORDER CALLBACK PHONE NUMBER" ,
                "0040,2016,PlacerOrderNumberSchedupoedProcedureStepSequence,LO,1,PLACER ORDER NUMBER OF SCHEUDLED PROCEDURE STEP SEQUENCE" ,
                "0040,2017,FillerOrderNumberSchedupoedProcedureStepSequence,LO,1,FILLER ORDER NUMBER OF SCHEUDLED PROCEDURE STEP SEQUENCE" ,
                "0040,2400,ImagineServiceRequestComments,LT,1,IMAGING SERVICE REQUEST COMMENTS" ,
                "0040,3001,ConfidentialityConstraintOnPatientDataDescription,LO,1,CONFIDENTIALITY CONSTRAINT ON PATIENT DATA DESCRIPTION" ,
                "0040,4010,PerformedProcedureStepStatus,CS,1,PERFORMED PROCEDURE STEP STATUS" ,
                "0040,4011,PerformedProcedureStepID,CS,1,PERFORMED PROCEDURE STEP ID" ,
                "0040,4012,PerformedProcedureStepDescription,LO,1,PERFORMED PROCEDURE STEP DESCRIPTION" ,
                "0040,4013,PerformedProcedureTypeDescription,LO,1,PERFORMED PROCEDURE TYPE DESCRIPTION" ,
                "0040,4014,PerformedProtocolType,CS,1-n,PERFORMED PROTOCOL TYPE" ,
                "0040,4015,PerformedProtocolCodeSequence,SQ,1,PERFORMED PROTOCOL CODE SEQUENCE" ,
                "0040,4016,PerformedProtocolCodeMeaning,LO,1,PERFORMED PROTOCOL CODE MEANING" ,
                "0040,4018,ScheudledStepAttributesSequence,SQ,1,SCHEUDLED STEP ATTRIBUTES SEQUENCE" ,
                "0040,4019,RequestAttributesSequence,SQ,1,REQUEST ATTRIBUTES SEQUENCE" ,
                "0040,4020,CommentsOnThePerformedProcedureStep,ST,1,COMMENTS ON THE PERFORMED PROCEDURE STEP" ,
                "0040,4021,PerformedProcedureStepStartDateAndTime,DT,1,PERFORMED PROCEDURE STEP START DATE AND TIME" ,
                "0040,4022,PerformedProcedureStepEndDateAndTime,DT,1,PERFORMED PROCEDURE STEP END DATE AND TIME" ,
                "0040,4023,ContinuationFlag,CS,1,CONTINUATION FLAG" ,
                "0040,4025,PerformedProcedureStepCancelationReason,LO,1,PERFORMED PROCEDURE STEP CANCELATION REASON" ,
                "0040,4030,QuntityInformationSequence,SQ,1,QUANTITY INFORMATION SEQUENCE" ,
                "0040,4222,CoordinateSystemAxisCode,CS,1,COORDINATE SYSTEM AXIS CODE" ,
                "0040,4229,ObjectiveLensPower,FL,1,OBJECTIVE LENS POWER" ,
                "0040,4230,ObjectiveLensNumericalAperture,FL,1,OBJECTIVE LENS NUMERICAL APERTURE" ,
                "0040,4231,PaletteColorLookupTableSequence,SQ,1,PALETTE COLOR LOOKUP TABLE SEQUENCE" ,
                "0040,4501,SchedupoedHumanPerformersSequence,SQ,1,SCHEDUPOED HUMAN PERFORMERS SEQUENCE" ,
                "0040,4502,ActualHumanPerformersSequence,SQ,1,ACTUAL HUMAN PERFORMERS SEQUENCE" ,
                "0040,4503,HumanPerformersCode,LO,1,HUMAN PERFORMERS CODE" ,
                "0040,4504,HumanPerformersOrganization,LO,1,HUMAN PERFORMERS ORGANIZATION" ,
                "0040,4505,HumanPerformersName,PN,1,HUMAN PERFORMERS NAME",
                "0040,4523,RawDataHandling,CS,1,RAW DATA HANDLING" ,
                "0040,5006,ScheudledProcedureStepPriority,CS,1,SCHEUDLED PROCEDURE STEP PRIORITY" ,
                "0040,5008,ResultsDestinationAETitle,AE,1,RESULTS DESTINATION AE TITLE" ,
                "0040,A504,ContrastBolusManufacturer,LO,1,CONTRAST/BOLUS MANUFACTURER" ,
                "0040,A507,ThroughPlaneSpacing,OD,1,-" ,
                "0040,A507,ThroughPlaneSpacing,SQ,1,THROUGH PLANE SPACING" ,
                "0040,A508,InPlaneSpacing,SQ,1,-" ,
                "0040,A508,InPlaneSpacing,DS,1,IN-PLANE SPACING" ,
                "0040,A509,SmallestPitch,DS,1,SMALLEST PITCH" ,
                "0040,A50A,LargestPitch,DS,1,LARGEST PITCH" ,
                "0040,A50B,ParallelHoleCollimator,CS,1,PARALLEL HOLE COLLIMATOR" ,
                "0040,A50C,FocalLength,DS,1,FUCNTIONAL LENGTH",
                "0040,A50D,ScanDirection,CS,1,SCAN DIRECTION" ,
                "0040,A50E,DataSamplingInterval,DS,1,DATA SAMPLING INTERVAL" ,
                "0040,A50F,AngularStep,DS,1,ANGULAR STEP" ,
                "0040,A510,Latency,DS,1,LATENCY" ,
                "0040,E010,RetrieveURI,UR,1,RETRIEVE URI" ,
                "0040,E011,RetrieveLocationUID,UI,1,RETRIEVE LOCATION UID"
            };
            // The second A507 and A508 lines are parsed and then dropped, so SQ never becomes the
            // VR of A507 and DS never becomes that of A508.
            MergeDictionary(dictFile40);
            // This block holds group 0040 entries as well as 0050. The names of the blocks do not
            // limit which groups they add. 0050,0012 keeps OD, 0050,0014 keeps FL and 0050,0020
            // keeps FL from their first lines.
            string[] dictFile50 =
            {
                "0040,A604,DocumentTitle,ST,1,DOCUMENT TITLE" ,
                "0040,A701,ContextGroupIdentification,SQ,1,CONTEXT GROUP IDENTIFICATION" ,
                "0040,A730,ContentSequence,SQ,1,CONTENT SEQUENCE" ,
                "0040,DB02,TemplateExtensionOrganizationUID,UI,1,TEMPLATE EXTENSION ORGANIZATION UID" ,
                "0040,DB03,TemplateExtensionCreatorUID,UI,1,TEMPLATE EXTENSION CREATOR UID" ,
                "0040,DB03,TemplateExtensionCreatorUID,UI,1,TEMPLATE EXTENSION CREATOR UID" ,
                "0050,0004,CalibrationImage,CS,1,CALIBRATION IMAGE" ,
                "0050,0010,DeviceSequence,SQ,1,DEVICE SEQUENCE" ,
                "0050,0012,DeviceLength,OD,1,DEVICE LENGTH" ,
                "0050,0012,DeviceLength,SQ,1,-" ,
                "0050,0014,DeviceDiameter,FL,1,DEVICE DIAMETER" ,
                "0050,0014,DeviceDiameter,SQ,1,-" ,
                "0050,0016,DeviceDiameterUnits,CS,1,DEVICE DIAMETER UNITS" ,
                "0050,0018,DeviceVolume,FL,1,DEVICE VOLUME" ,
                "0050,0020,InterMarkerDistance,FL,1,INTERMARKER DISTANCE" ,
                "0050,0019,DeviceVolume,CS,1,-" ,
                "0050,0020,InterMarkerDistance,SQ,1,-" ,
                "0050,0022,DeviceDescription,ST,1,DEVICE DESCRIPTION"
            };
            // Group 0040 already exists from dictFile40, so the 0040 lines here join that group's
            // inner dictionary. The second 0040,DB03 line is identical to the first and is
            // dropped. 0050,0019 has a single line and is kept with VR CS.
            MergeDictionary(dictFile50);
            // 0054,0012 keeps VM 1 from the first of its two lines.
            string[] dictFile54 =
            {
                "0054,0010,EnergyWindowVector,US,1-n,ENERGY WINDOW VECTOR" ,
                "0054,0011,NumberOfEnergyWindows,US,1,NUMBER OF ENERGY WINDOW" ,
                "0054,0012,EnergyWindowInformationSequence,SQ,1,ENERGY WINDOW INFORMATION SEQUENCE" ,
                "0054,0012,EnergyWindowInformationSequeunce,SQ,1-n,ENERGY WINDOW INFORMATION SEQUENCE" ,
                "0054,0013,EnergyWindowRangeSequence,SQ,1,ENERGY WINDOW RANGE SEQUENCE" ,
                "0054,0014,EnergyWindowLowerLimit,DS,1,ENERGY WINDOW LOWER LIMIT" ,
                "0054,0015,EnergyWindowUpperLimit,DS,1,ENERGY WINDOW UPPER LIMIT" ,
                "0054,0018,EnergyWindowName,SH,1,ENERGY WINDOW NAME" ,
                "0054,0020,DetectorVector,US,1-n,DETECTOR VECTOR" ,
                "0054,0021,NumberOfDetectors,US,1,NUMBER OF DETECTORS" ,
                "0054,0022,DetectorInformationSequence,SQ,1,DETECTOR INFORMATION SEQUENCE" ,
                "0054,0030,PhaseVector,US,1-n,PHASE VECTOR" ,
                "0054,0031,NumberOfPhases,US,1,NUMBER OF PHASES" ,
                "0054,0032,PhaseInformationSequence,SQ,1,PHASE INFORMATION SEQUENCE" ,
                "0054,0033,NumberOfFramesInPhase,US,1,NUMBER OF FRAMES IN PHASE" ,
                "0054,0036,PhaseDelay,IS,1,PHASE DELAY" ,
                "0054,0038,PauseBetweenFrames,IS,1,PAULSE BETWEEN FRAMES" ,
                "0054,0039,PhaseDescription,CS,1,PHASE DESCRIPTION" ,
                "0054,0050,RotationVector,US,1-n,ROTATION VECTOR" ,
                "0054,0051,NumberOfRotations,US,1,NUMBER OF ROTATIONS" ,
                "0054,0052,RotationInformationSequence,SQ,1,ROTATION INFORMATION SEQUENCE" ,
                "0054,0053,NumberOfFramesInRotation,US,1,NUMBER OF FRAMES IN ROTATION" ,
                "0054,0060,RRIntervalVector,US,1-n,R-R INTERVAL VECTOR" ,
                "0054,0061,NumberOfRRIntervals,US,1,NUMBER OF R-R INTERVALS" ,
                "0054,0062,GatedInformationSequence,SQ,1,GATED INFORMATION SEQUENCE" ,
                "0054,0063,DataInformationSequence,SQ,1,DATA INFORMATION SEQUENCE" ,
                "0054,0070,TimeSlotVector,US,1-n,TIME SLOT VECTOR" ,
                "0054,0071,NumberOfTimeSlots,US,1,NUMBER OF TIME SLOTS" ,
                "0054,0072,TimeSlotInformationSequence,SQ,1,TIME SLOT INFORMATION SEQUENCE" ,
                "0054,0073,TimeSlotTime,DS,1,TIME SLOT TIME" ,
                "0054,0080,SliceVector,US,1-n,SLICE VECTOR" ,
                "0054,0081,NumberOfSlices,US,1,NUMBER OF SLICES" ,
                "0054,0090,AngularViewVector,US,1-n,ANGULAR VIEW VECTOR" ,
                "0054,0100,TimeSliceVector,US,1-n,TIME SLICE VECTOR" ,
                "0054,0101,NumberOfTimeSlices,US,1,NUMBER OF TIME SLICES" ,
                "0054,0200,StartAngle,DS,1,START ANGLE" ,
                "0054,0202,TypeOfDetectorMotion,CS,1,TYPE OF DETECTOR MOTION" ,
                "0054,0210,TriggerVector,IS,1-n,TRIGGER VECTOR" ,
                "0054,0211,NumberOfTriggerInPhase,US,1,NUMBER OF TRIGGER IN PHASE" ,
                "0054,0220,ViewCodeSequence,SQ,1,VIEW CODE SEQUENCE" ,
                "0054,0222,ViewModifierCodeSequence,SQ,1,VIEW MODIFIER CODE SEQUENCE" ,
                "0054,0300,RadionuclideCodeSequence,SQ,1,RADIONUCLIDE CODE SEQUENCE" ,
                "0054,0302,AdministrationRouteCodeSequence,SQ,1,ADMINISTRATION ROUTE CODE SEQUENCE" ,
                "0054,0304,RadiopharmaceuticalCodeSequence,SQ,1,RADIOPHARMACEUTICAL CODE SEQUENCE" ,
                "0054,0306,CalibrationDataSequence,SQ,1,CALIBRATION DATA SEQUENCE" ,
                "0054,0308,EnergyWindowNumber,US,1,ENERGY WINDOW NUMBER" ,
                "0054,0400,ImageID,SH,1,IMAGE ID" ,
                "0054,0410,PatientOrientationCodeSequence,SQ,1,PATIENT ORIENTATION CODE SEQUENCE" ,
                "0054,0412,PatientOrientationModifierCodeSequence,SQ,1,PATIENT ORIENTATION MODIFIER CODE SEQUENCE" ,
                "0054,0414,PatientGantryRelationshipCodeSequence,SQ,1,PATIENT GANTRY RELATIONSHIP CODE SEQUENCE" ,
                "0054,1000,SeriesType,CS,1-n,SERIES TYPE" ,
                "0054,1001,Units,CS,1,UNITS" ,
                "0054,1002,CountsSource,CS,1,COUNTS SOURCE" ,
                "0054,1004,ReprojectionMethod,CS,1,REPROJECTION METHOD" ,
                "0054,1100,RandomsCorrectionMethod,CS,1,RANDOMS CORRECTION METHOD" ,
                "0054,1101,AttenuationCorrectionMethod,LO,1,ATTENUATION CORRECTION METHOD" ,
                "0054,1102,DecayCorrection,CS,1,DECAY CORRECTION" ,
                "0054,1103,ReconstructionMethod,LO,1,RECONSTRUCTION METHOD" ,
                "0054,1104,DetectorLinesOfResponseUsed,LO,1,DETECTOR LINES OF RESPONSE USED" ,
                "0054,1105,ScatterCorrectionMethod,LO,1,SCATTER CORRECTION METHOD" ,
                "0054,1200,AxialAcceptance,DS,1,AXIAL ACCEPTANCE" ,
                "0054,1201,AxialMash,IS,2,AXIAL MASH" ,
                "0054,1202,TransverseMash,IS,1,TRANSVERSE MASH" ,
                "0054,1203,DetectorElementSize,DS,2,DETECTOR ELEMENT SIZE" ,
                "0054,1210,CoincidenceWindowWidth,DS,1,COINCIDENCE WINDOW WIDTH" ,
                "0054,1220,SecondaryCountsType,CS,1-n,SECONDARY COUNTS TYPE" ,
                "0054,1300,FrameReferenceTime,DS,1,FRAME REFERENCE TIME" ,
                "0054,1310,PrimaryPromptCountsAccumulated,IS,1,PRIMARY PROMPT COUNTS ACCUMULATATED" ,
                "0054,1311,SecondaryCountsAccumulated,IS,1-n,SECONDARY COUNTS ACCUMULATED" ,
                "0054,1320,SliceSensitivityFactor,DS,1,SLICE SENSITIVITY FACTOR" ,
                "0054,1321,DecayFactor,DS,1,DECAY FACTOR" ,
                "0054,1322,DoseCalibrationFactor,DS,1,DOSE CALIBRATION FACTOR" ,
                "0054,1323,SceterFractionFactor,DS,1,SCATTER FRACTION FACTOR" ,
                "0054,1324,DeadTimeFactor,DS,1,DEAD TIME FACTOR" ,
                "0054,1330,ImageIndex,US,1,IMAGE INDEX" ,
                "0054,1400,CountsIncluded,CS,1-n,COUNTS INCLUDED" ,
                "0054,1401,DeadTimeCorrectionFlag,CS,1,DEAD TIME CORRECTION FLAG" ,
                "0054,3010,RadiopharmaceuticalInformationSequence,SQ,1,RADIOPHARMACEUTICAL INFORMATION SEQUENCE" ,
                "0054,3011,ResidualSyringeCounts,IS,1,RESIDUAL SYRINGE COUNTS" ,
                "0054,3012,RadiopharmaceuticalWarnings,ST,1,RADIOPHARMACEUTICAL WARNINGS"
            };
            // 0054,0012 keeps the keyword EnergyWindowInformationSequence from its first line; the
            // second line's spelling is parsed and then discarded.
            MergeDictionary(dictFile54);
            // 0060,3004 and 0060,3006 give two VRs as "SS/US". The array VR.Parse returns is
            // stored, and ToString later joins its items with spaces.
            string[] dictFile60 =
            {
                "0060,3000,HistogramSequence,SQ,1,HISTOGRAM SEQUENCE" ,
                "0060,3002,HistogramNumberOfBins,US,1,HISTOGRAM NUMBER OF BINS" ,
                "0060,3004,HistogramFirstBinValue,SS/US,1,HISTOGRAM FIRST BIN VALUE" ,
                "0060,3006,HistogramLastBinValue,SS/US,1,HISTOGRAM LAST BIN VALUE" ,
                "0060,3008,HistogramBinWidth,US,1,HISTOGRAM BIN WIDTH" ,
                "0060,3010,HistogramExplanation,LO,1,HISTOGRAM EXPLANATION" ,
                "0060,3020,HistogramData,UL,1-n,HISTOGRAM DATA"
            };
            MergeDictionary(dictFile60);
            // 0070,0050 and 0070,0051 keep their first lines, with VR US.
            string[] dictFile70 =
            {
                "0070,0001,GraphicAnnotationSequence,SQ,1,GRAPHIC ANNOTATION SEQUENCE" ,
                "0070,0002,GraphicLayer,CS,1,GRAPHIC LAYER" ,
                "0070,0003,BoundingBoxAnnotationUnits,CS,1,BOUNDING BOX ANNOTATION UNITS" ,
                "0070,0004,AnchorPointAnnotationUnits,CS,1,ANCHOR POINT ANNOTATION UNITS" ,
                "0070,0005,GraphicAnnotationUnits,CS,1,GRAPHIC ANNOTATION UNITS" ,
                "0070,0006,UnformattedTextValue,ST,1,UNFORMATTED TEXT VALUE" ,
                "0070,0008,TextObjectSequence,SQ,1,TEXT OBJECT SEQEUNCE" ,
                "0070,0009,GraphicObjectSequence,SQ,1,GRAPHIC OBJECT SEOQUENCE" ,
                "0070,0010,BoundingBoxTopLeftHandCorner,FL,2,BOUNDING BOX TOP LEFT HAND CORNER" ,
                "0070,0011,BoundingBoxBottomRightHandCorner,FL,2,BOUNDING BOX BOTTOM RIGHT HAND CORNER" ,
                "0070,0012,BoundingBoxTextHorizontalJustification,CS,1,BOUNDING BOX TEXT HORIZONTAL JUSTIFICATION" ,
                "0070,0014,AnchorPoint,FL,2,ANCHOR POINT" ,
                "0070,0015,AnchorPointVisibility,CS,1,ANCHOR POINT VISIBILITY" ,
                "0070,0020,GraphicDimensions,US,1,GRAPHIC DIMENSIONS" ,
                "0070,0021,NumberOfGraphicPoints,US,1,NUMBER OF GRAPHIC POINTS" ,
                "0070,0022,GraphicData,FL,2-n,GRAPHIC DATA" ,
                "0070,0023,GraphicType,CS,1,GRAPHIC TYPE" ,
                "0070,0024,GraphicFilled,CS,1,GRAPHIC FILLED" ,
                "0070,0040,ImageRotationRetired,IS,1,IMAGE ROTATION(RETIRED)" ,
                "0070,0041,ImageHorizontalFlip,CS,1,IMAGE HORIZONTAL FLIP" ,
                "0070,0042,ImageRotation,US,1,IMAGE ROTATION" ,
                "0070,0050,DisplayedAreaTopLeftHandCornerTrial,US,2,DISPLAYED AREA TOP LEFT HAND CORNER(TRIAL)" ,
                "0070,0050,DisplayedAreaTopLeftHandCorner,SL,2,DISPLAYED AREA TOP LEFT HAND CORNER" ,
                "0070,0051,DisplayedAreaBottomRightHandCornerTrial,US,2,DISPLAYED AREA BTM RT HAND CORNER(TRIAL)" ,
                "0070,0051,DisplayedAreaBtmRtHandCorner,SL,2,DISPLAYED AREA BTM RT HAND CORNER" ,
                "0070,0052,DisplayedAreaSelectionSequence,SQ,1,DISPLAYED AREA SELECTION SEQUENCE" ,
                "0070,0060,GraphicLayerSequence,SQ,1,GRAPHIC LAYER SEQUENCE" ,
                "0070,0062,GraphicLayerOrder,IS,1,GRAPHIC LAYER ORDER" ,
                "0070,0066,GraphicLayerRecommendedDisplayGrayscaleValue,US,1,GRAPHIC LAYER RECOMMENDED DISPLAY GRAYSCALE VALUE" ,
                "0070,0067,GraphicLayerRecommmendedDisplayRGBValue,US,3,GRAPHIC LAYER RECOMMENDED DISPLAY CIELab VALUE" ,
                "0070,0068,GraphicLayerDescription,LO,1,GRAPHIC LAYER DESCRIPTION" ,
                "0070,0080,ConutourOffsetVector,FL,1-n,CONTOUR OFFSET VECTOR" ,
                "0070,0081,ContourCountVector,US,1-n,CONTOUR COUNT VECTOR" ,
                "0070,0082,ContourUnitsVector,FL,1-n,CONTOUR UNITS VECTOR" ,
                "0070,0091,BoundingBoxAnnotationUnits,CS,1,BOUNDING BOX ANNOTATION UNITS" ,
                "0070,0092,AnchorPointAnnotationUnits,CS,1,ANCHOR POINT ANNOTATION UNITS" ,
                "0070,0093,GraphicAnnotationUnits,CS,1,GRAPHIC ANNOTATION UNITS" ,
                "0070,0094,BoundingBoxTextHorizontalJustification,CS,1,BOUNDING BOX TEXT HORIZONTAL JUSTIFICATION" ,
                "0070,0099,UnformattedTextValue,ST,1-n,UNFORMATTED TEXT VALUE" ,
                "0070,00A0,BoundingBallAnnotationUnits,CS,1,BOUNDING BALL ANNOTATION UNITS" ,
                "0070,00A1,AnchorPointAnnotationUnits,CS,1,ANCHOR POINT ANNOTATION UNITS" ,
                "0070,00A2,GraphicAnnotationUnits,CS,1,GRAPHIC ANNOTATION UNITS" ,
                "0070,00A3,UnformattedTextValue,ST,1-n,UNFORMATTED TEXT VALUE" ,
                "0070,00A4,BoudingBoxTextHorizontalJustification,CS,1,BOUNDING BOX TEXT HORIZONTAL JUSTIFICATION" ,
                "0070,00A5,BoundingBoxTopLeftHandCorner,FL,2,BOUNDING BOX TOP LEFT HAND CORNER" ,
                "0070,00A6,BoundingBoxBottomRightHandCornerSequence,SQ,1,BOUNDING BOX BOTTOM RIGHT HAND CORNER SEQUENCE" ,
                "0070,00A8,GraphicObjectread,OF,1,GRAPHIC OBJECT READ" ,
                "0070,00A9,UnformattedTextValue,ST,1-n,UNFORMATTED TEXT VALUE" ,
                "0070,0100,TopCoordinateBoudingBoxTop,US,1,TOP COORDINATE BOUNDING BOX TOP" ,
                "0070,0101,BottomCoordinateBoundingBoxTop,US,1,BOTTOM COORDINATE BOUNDING BOX TOP" ,
                "0070,0102,LeftCoordinateBondingBoxTop,US,1,LEFT COORDINATE BONDING BOX TOP" ,
                "0070,0103,RightCoordinateBoundingBoxTop,US,1,RIGHT COORDINATE BONDING BOX TOP" ,
                "0070,0104,TopCoordinateTextObject,US,1,TOP COORDINATE TEXT OBJECT" ,
                "0070,0105,BottomCoordinateTextObject,US,1,BOTTOM COORDINATE TEXT OBJECT" ,
                "0070,0106,LeftCoordinateTextObject,US,1,LEFT COORDINATE TEXT OBJECT" ,
                "0070,0107,RightCoordinateTextObject,US,1,RIGHT COORDINATE TEXT OBJECT" ,
                "0070,0108,AppropriateBondingBallTop,US,1,APPROPRIATE BONDING BALL TOP" ,
                "0070,0109,AppropriateCenterPoint,US,1,APPROPRIATE CENTER POINT" ,
                "0070,00B0,GraphicLayerRecomendedDisplayCIELab,US,1-n,GRAPHIC LAYER RECOMENDED DISPLAY CIELab VALUE" ,
                "0070,0241,BlendingLUT1TransferFunction,CS,1,BLENDING LUT 1 TRANSFER FUNCTION",
                "0070,0242,BlendingWeightConstant,FD,1,BLENDING WEIGHT CONSTANT" ,
                "0070,0243,BlendingLookupTAbleDescriptor,US,3,BLENDING LOOKUP TABLE DESCRIPTOR" ,
                "0070,0244,BlendingLookupTableData,OW,1,BLENDING LOOKUP TABLE DATA" ,
                "0070,0245,BlendingLUT2Sequence,SQ,1,BLENDING LUT 2 SEQUENCE" ,
                "0070,0246,BlendingLUT2TransferFunction,CS,1,BLENDING LUT 2 TRANSFER FUNCTION" ,
                "0070,0247,DataPathID,CS,1,DATA PATH ID" ,
                "0070,0248,RGBLutTransferFunction,CS,1,RGB LUT TRANSFER FUNCTION" ,
                "0070,0249,AlphaLUTTransferFunction,CS,1,ALPHA LUT TRANSFER FUNCTION" ,
                "0070,0401,GraphicLayerRecomemndedDisplayCIELabValue,US,3,GRAPHIC LAYER RECOMMENDED DISPLAY CIELab VALUE" ,
                "0070,0402,GraphicLayerRecomemndedDisplayGrayscaleValue,US,1,GRAPHIC LAYER RECOMMENDED DISPLAY GRAYSCALE VALUE" ,
                "0070,0403,GraphicLayerRecomemndedDisplayRGBValue,US,3,GRAPHIC LAYER RECOMMENDED DISPLAY RGB VALUE" ,
                "0070,1101,PresentationSizeMode,CS,1,PRESENTATION SIZE MODE" ,
                "0070,1102,PresentationPixelSpacing,DS,2,PRESENTATION PIXEL SPACING" ,
                "0070,1103,PresentationPixelAspectRatio,IS,2,PRESENTATION PIXEL ASPECT RATIO" ,
                "0070,1104,PresentationPixelMagnificationRatio,FL,1,PRESENTATION PIXEL MAGNIFICATION RATIO" ,
                "0070,1201,GraphicGroupLabel,LO,1,GRAPHIC GROUP LABEL" ,
                "0070,1202,GraphicGroupDescription,ST,1,GRAPHIC GROUP DESCRIPTION" ,
                "0070,1203,CompoundGraphicSequence,SQ,1,COMPOUND GRAPHIC SEQUENCE" ,
                "0070,1204,CompoundGraphicInstanceID,UL,1,COMPOUND GRAPHIC INSTANCE ID" ,
                "0070,1205,FontName,LO,1,FONT NAME" ,
                "0070,1206,FontNameType,CS,1,FONT NAME TYPE" ,
                "0070,1207,CSSFontName,LO,1,CSS FONT NAME" ,
                "0070,1230,TextSequence,SQ,1,TEXT SEQUENCE",
                "0070,1231,LineSequence,SQ,1,LINE SEQUENCE" ,
                "0070,1232,TextLocationSequence,SQ,1,TEXT LOCATION SEQUENCE" ,
                "0070,1233,TextFirstLineStart,FD,1,TEXT FIRST LINE START" ,
                "0070,1300,PresentationPixelSpacing,DS,2,PRESENTATION PIXEL SPACING" ,
                "0070,1301,PresentationPixelAspectRatio,IS,2,PRESENTATION PIXEL ASPECT RATIO" ,
                "0070,1302,PresentationPixelMagnificationRatio,FL,1,PRESENTATION PIXEL MAGNIFICATION RATIO" ,
                "0070,1401,ShutterPresetationColorCIELabValue,US,3,SHUTTER PRESENTATION COLOR CIELab VALUE" ,
                "0070,1402,ShutterOverlayGRoup,US,1,SHUTTER OVERLAY GROUP" ,
                "0070,1403,ShutterPresentationColorCIELabValue,US,3,SHUTTER PRESENTATION COLOR CIELab VALUE"
            };
            // 0070,0040 is the one line in this block whose sixth field ends in "(RETIRED)", so it
            // is stored with Retired true and Save writes "R" as its last field.
            MergeDictionary(dictFile70);
            // This block adds group 0400 as well as 0088. 0400,1101 is listed twice and the first
            // description is kept.
            string[] dictFile88 =
            {
                "0088,0130,StorageMediaFileSetID,SH,1,STORAGE MEDIA FILE-SET ID" ,
                "0088,0140,StorageMediaFilesetUID,UI,1,STORAGE MEDIA FILE-SET UID" ,
                "0088,0200,IconImageSequence,SQ,1,ICON IMAGE SEQUENCE" ,
                "0088,0904,TopicTitle,LO,1,TOPIC TITLE" ,
                "0088,0906,TopicSubject,ST,1,TOPIC SUBJECT" ,
                "0088,0910,TopicAuthor,LO,1,TOPIC AUTHOR" ,
                "0088,0912,TopicKeywords,LO,32,TOPIC KEYWORD",
                "0400,0100,DigitalSignatureUID,UI,1,DIGITAL SIGNATURE UID" ,
                "0400,0105,DigitalSignatureDateTime,DT,1,DIGITAL SIGNATURE DATETIME" ,
                "0400,0110,CertificateType,CS,1,CERTIFICATE TYPE" ,
                "0400,0115,CertificateOfSigner,OB,1,CERTIFICATE OF SIGNER" ,
                "0400,0120,Signature,OB,1,SIGNTURE" ,
                "0400,0305,CertifiedTimestampType,CS,1,CERTIFIED TIMESTAMP TYPE" ,
                "0400,0310,CertifiedTimestamp,OB,1,CERTIFIED TIMESTAMP" ,
                "0400,0401,DigitalSignaturePurposeCodeSequence,SQ,1,DIGITAL SIGNATURE PURPOSE CODE SEQUENCE" ,
                "0400,0402,ReferencedDigitalSignatureSequence,SQ,1,REFERENCED DIGITAL SIGNATURE SEQUENCE" ,
                "0400,0403,ReferencedSOPInstanceMACSequence,SQ,1,REFERENCED SOP INSTANCE MAC SEQUENCE" ,
                "0400,0404,MAC,OB,1,MAC" ,
                "0400,0500,EncryptedAttributesSequence,SQ,1,ENCRYPTED ATTRIBUTES SEQUENCE" ,
                "0400,0510,EncryptedContentTransferSyntaxUID,UI,1,ENCRYPTED CONTENT TRANSFER SYNTAX UID" ,
                "0400,0520,EncryptedConent,OB,1,ENCRYPTED CONTENT" ,
                "0400,0550,ModifiedAttributesSequence,SQ,1,MODIFIED ATTRIBUTES SEQUENCE" ,
                "0400,0561,OriginalAttributesSequence,SQ,1,ORIGINAL ATTRIBUTES SEQUENCE" ,
                "0400,0562,AttributeModificationDateTime,DT,1,ATTRIBUTE MODIFICATION DATETIME" ,
                "0400,0563,ModifyingSystem,LO,1,MODIFYING SYSTEM" ,
                "0400,0564,SourceOfPreviousValues,LO,1,SOURCE OF PREVIOUS VALUES" ,
                "0400,0565,ReasonForTheAttributeModification,CS,1,REASON FOR THE ATTRIBUTE MODIFICATION" ,
                "0400,0800,InstanceOriginStatus,CS,1,INSTANCE ORIGIN STATUS" ,
                "0400,0816,SpecifierOfTheCharacterSetWithWhichTheEncryptedAttributesAreEncoded,CS,1,SPECIFIER OF THE CHARACTER SET WITH WHICH THE ENCRYPTED ATTRIBUTES ARE ENCODED" ,
                "0400,0817,ModifiedAttributesSequence,SQ,1,MODIFIED ATTRIBUTES SEQUENCE" ,
                "0400,1027,MappingResourceResourceDrivedFromWhichTheEquivalenceInformationDerived,CS,1,MAPPING RESOURCE RESOURCE DRIVED FROM WHICH THE EQUIVALENCE INFORMATION DERIVED" ,
                "0400,1028,EquivalenceCategoryOfTheEquivalentEntities,CS,1,EQUIVALENCE CATEGORY OF EQUIVALENT ENTITIES" ,
                "0400,1029,CodeSetVersion,CS,1,CODE SET VERSION" ,
                "0400,1033,PerformedProtocolIdentification,LO,1,PERFORMED PROTOCOL IDENTIFICATION" ,
                "0400,1034,PerformedProtocolTypeCodeSequence,SQ,1,PERFORMED PROTOCOL TYPE CODE SEQEUNCE" ,
                "0400,1035,MappingResource,LO,1,MAPPING RESOURCE" ,
                "0400,1037,PerformedSeriesSequence,SQ,1,PERFORMED SERIES SEQEUNCE" ,
                "0400,1101,ContentCreatorsIdentificationCodeSequence,SQ,1,CONTENT CREATORS IDENTIFICATION CODE SEQUENCE" ,
                "0400,10A0,IdentificationCodeSequence,SQ,1,IDENTIFICATION CODE SEQEUNCE" ,
                "0400,10AA,ReferencedResultroAuxiliaryMaterialSequence,SQ,1,REFERENCED RESULT OR AUXILIARY SEQUENCE" ,
                "0400,10B0,OldTagValue,SH,1,OLD TAG VALUE" ,
                "0400,10C0,NewTagValue,SH,1,NEW TAG VALUE" ,
                "0400,1101,ContentCreatorsIdentificationCodeSequence,SQ,1,CONTENT CREATOR'S IDENTIFICATION CODE SEQUENCE" ,
                "0400,2000,ReplacedImageSequence,SQ,1,REPLACED IMAGE SEQEUNCE" ,
                "0400,1110,IdentificationCodeSequence,SQ,1,IDENTIFICATION CODE SEQUENCE" ,
                "0400,2110,PeriordicOrIrregularSequence,SQ,1,PERIODIC OR IRREGULAR SEQEUNCE" ,
                "0400,2130,EventTimeOffsetSequence,SQ,1,EVENT TIME OFFSET SEQUENCE" ,
                "0400,2140,EventCode,SQ,1,EVENT CODE SEQEUNCE" ,
                "0400,2141,MACCalculationTransferSyntax,SQ,1,MAC CALCULATION TRANSFER SYNTAX" ,
                "0400,2200,EncrptedData,OB,1,ENCRYPYTED DATA" ,
                "0400,2500,ContextIdentifer,OB,1,CONTEXT IDENTIFIER"
            };
            // After this merge both 0x0088 and 0x0400 are keys, so GetGroupList lists 0x0400
            // although no block is named after it.
            MergeDictionary(dictFile88);
            // Group 3002 repeats no element; 3002,0034 carries the fixed VM text "4".
            string[] dictFile3002 =
            {
                "3002,0002,RTImageLabel,SH,1,RT IMAGE LABEL" ,
                "3002,0003,RTImageName,LO,1,RT IMAGE NAME" ,
                "3002,0004,RTImageDescription,ST,1,RT IMAGE DESCRIPTION" ,
                "3002,000A,ReportedValuesOrigin,CS,1,REPORTED VALUES ORIGIN" ,
                "3002,000C,RTImagePlane,CS,1,RT IMAGE PLANE" ,
                "3002,000D,XRayImageReceptorTranslation,DS,3,X RAY IMAGE RECEPTOR TRANSLATION" ,
                "3002,000E,XRayImageReceptorAngle,DS,1,X RAY IMAGE RECEPTOR ANGLE" ,
                "3002,0010,RTImageOrientation,DS,6,RT IMAGE ORIENTATION" ,
                "3002,0011,ImagePlanePixelSpacing,DS,2,IMAGE PLANE PIXEL SPACING" ,
                "3002,0012,RTImagePosition,DS,2,RT IMAGE POSITION" ,
                "3002,0020,RadiationMachineName,SH,1,RADIATION MACHINE NAME" ,
                "3002,0022,RadiationMachineSAD,DS,1,RADIATION MACHINE SAD" ,
                "3002,0024,RadiationMachineSSD,DS,1,RADIATION MACHINE SSD" ,
                "3002,0026,RTImageSID,DS,1,RT IMAGE SID" ,
                "3002,0028,SourceToReferenceObjectDistance,DS,1,SOURCE TO REFERENCE OBJECT DISTANCE" ,
                "3002,0029,FractionNumber,IS,1,FRACTION NUMBER" ,
                "3002,0030,ExposureSequence,SQ,1,EXPOSURE SEQUENCE" ,
                "3002,0032,MetersetExposure,DS,1,METERSET EXPOSURE" ,
                "3002,0034,DiaphragmPosition,DS,4,DIAPHRAGM POSITION" ,
                "3002,0040,FluenceMapSequence,SQ,1,FLUENCE MAP SEQUENCE" ,
                "3002,0041,FluenceDataSource,CS,1,FLUENCE DATA SOURCE" ,
                "3002,0042,FluenceDataScale,DS,1,FLUENCE DATA SCALE" ,
                "3002,0050,PrimaryFluenceModeSequence,SQ,1,PRIMARY FLUENCE MODE SEQUENCE" ,
                "3002,0051,FluenceMode,CS,1,FLUENCE MODE" ,
                "3002,0052,FluenceModeID,SH,1,FLUENCE MODE ID"
            };
            MergeDictionary(dictFile3002);
            // Group 3004 repeats no element. VM texts such as "1-3" and "2-2n" are passed to
            // VM.Parse unchanged.
            string[] dictFile3004 =
            {
                "3004,0001,DVHType,CS,1,DVH TYPE" ,
                "3004,0002,DoseUnits,CS,1,DOSE UNITS" ,
                "3004,0004,DoseType,CS,1,DOSE TYPE" ,
                "3004,0005,SpatialTransformOfDose,CS,1,SPATIAL TRANSFORM OF DOSE" ,
                "3004,0006,DoseComment,LO,1,DOSE COMMENT" ,
                "3004,0008,NormalizationPoint,DS,3,NORMALIZATION POINT" ,
                "3004,000A,DoseSummationType,CS,1,DOSE SUMMATION TYPE" ,
                "3004,000C,GridFrameOffsetVector,DS,2-n,GRID FRAME OFFSET VECTOR" ,
                "3004,000E,DoseGridScaling,DS,1,DOSE GRID SCALING" ,
                "3004,0010,RTDoseROISequence,SQ,1,RT DOSE ROI SEQUENCE" ,
                "3004,0012,DoseValue,DS,1,DOSE VALUE" ,
                "3004,0014,TissueHeterogeneityCorrection,CS,1-3,TISSUE HETEROGENEITY CORRECTION" ,
                "3004,0040,DVHNormalizationPoint,DS,3,DVH NORMALIZATION POINT" ,
                "3004,0042,DVHNormalizationDoseValue,DS,1,DVH NORMALIZATION DOSE VALUE" ,
                "3004,0050,DVHSequence,SQ,1,DVH SEQUENCE" ,
                "3004,0052,DVHDoseScaling,DS,1,DVH DOSE SCALING" ,
                "3004,0054,DVHVolumeUnits,CS,1,DVH VOLUME UNITS" ,
                "3004,0056,DVHNumberOfBins,IS,1,DVH NUMBER OF BINS" ,
                "3004,0058,DVHData,DS,2-2n,DVH DATA" ,
                "3004,0060,DVHReferencedROISequence,SQ,1,DVH REFERENCED ROI SEQUENCE" ,
                "3004,0062,DVHROIContributionType,CS,1,DVHROI CONTRIBUTION TYPE" ,
                "3004,0070,DVHMinimumDose,DS,1,DVH MINIMUM DOSE" ,
                "3004,0072,DVHMaximumDose,DS,1,DVH MAXIMUM DOSE" ,
                "3004,0074,DVHMeanDose,DS,1,DVH MEAN DOSE"
            };
            MergeDictionary(dictFile3004);
            // Group 3006 repeats no element. 3006,00C6 has the fixed VM 16, and 3006,0050 has the
            // form "3-3n".
            string[] dictFile3006 =
            {
                "3006,0002,StructureSetLabel,SH,1,STRUCTURE SET LABEL" ,
                "3006,0004,StructureSetName,LO,1,STRUCTURE SET NAME" ,
                "3006,0006,StructureSetDescription,ST,1,STRUCTURE SET DESCRIPTION" ,
                "3006,0008,StructureSetDate,DA,1,STRUCTURE SET DATE" ,
                "3006,0009,StructureSetTime,TM,1,STRUCTURE SET TIME" ,
                "3006,0010,ReferencedFrameOfReferenceSequence,SQ,1,REFERENCED FRAME OF REFERENCE SEQUENCE" ,
                "3006,0012,RTReferencedStudySequence,SQ,1,RT REFERENCED STUDY SEQUENCE" ,
                "3006,0014,RTReferencedSeriesSequence,SQ,1,RT REFERENCED SERIES SEQUENCE" ,
                "3006,0016,ContourImageSequence,SQ,1,CONTOUR IMAGE SEQUENCE" ,
                "3006,0018,PredecessorStructureSetSequence,SQ,1,PREDECESSOR STRUCTURE SET SEQUENCE" ,
                "3006,0020,StructureSetROISequence,SQ,1,STRUCTURE SET ROI SEQUENCE" ,
                "3006,0022,ROINumber,IS,1,ROI NUMBER" ,
                "3006,0024,ReferencedFrameOfReferenceUID,UI,1,REFERENCED FRAME OF REFERENCE UID" ,
                "3006,0026,ROIName,LO,1,ROI NAME" ,
                "3006,0028,ROIDescription,ST,1,ROI DESCRIPTION" ,
                "3006,002A,ROIDisplayColor,IS,3,ROI DISPLAY COLOR" ,
                "3006,002C,ROIVolume,DS,1,ROI VOLUME" ,
                "3006,0030,RTRelatedROISequence,SQ,1,RT RELATED ROI SEQUENCE" ,
                "3006,0033,RTROIRelationship,CS,1,RT ROI RELATIONSHIP" ,
                "3006,0036,ROIGenerationAlgorithm,CS,1,ROI GENERATION ALGORITHM" ,
                "3006,0037,ROIDerivationAlgorithmIdentificationSequence,SQ,1,ROI DERIVATION ALGORITHM IDENTIFICATION SEQUENCE" ,
                "3006,0038,ROIGenerationDescription,LO,1,ROI GENERATION DESCRIPTION" ,
                "3006,0039,ROIContourSequence,SQ,1,ROI CONTOUR SEQUENCE" ,
                "3006,0040,ContourSequence,SQ,1,CONTOUR SEQUENCE" ,
                "3006,0042,ContourGeometricType,CS,1,CONTOUR GEOMETRIC TYPE" ,
                "3006,0044,ContourSlabThickness,DS,1,CONTOUR SLAB THICKNESS" ,
                "3006,0045,ContourOffsetVector,DS,3,CONTOUR OFFSET VECTOR" ,
                "3006,0046,NumberOfContourPoints,IS,1,NUMBER OF CONTOUR POINTS" ,
                "3006,0048,ContourNumber,IS,1,CONTOUR NUMBER" ,
                "3006,0049,AttachedContours,IS,1-n,ATTACHED CONTOURS" ,
                "3006,004A,SourcePixelPlanesCharacteristicsSequence,SQ,1,SOURCE PIXEL PLANES CHARACTERISTICS SEQUENCE" ,
                "3006,0050,ContourData,DS,3-3n,CONTOUR DATA" ,
                "3006,0080,RTROIObservationsSequence,SQ,1,RT ROI OBSERVATIONS SEQUENCE" ,
                "3006,0082,ObservationNumber,IS,1,OBSERVATION NUMBER" ,
                "3006,0084,ReferencedROINumber,IS,1,REFERENCED ROI NUMBER" ,
                "3006,0085,ROIObservationLabel,SH,1,ROI OBSERVATION LABEL" ,
                "3006,0086,RTROIIdentificationCodeSequence,SQ,1,RT ROI IDENTIFICATION CODE SEQUENCE" ,
                "3006,0088,ROIObservationDescription,ST,1,ROI OBSERVATION DESCRIPTION" ,
                "3006,00A0,RelatedRTROIObservationsSequence,SQ,1,RELATED RT ROI OBSERVATIONS SEQUENCE" ,
                "3006,00A4,RTROIInterpretedType,CS,1,RT ROI INTERPRETED TYPE" ,
                "3006,00A6,ROIInterpreter,PN,1,ROI INTERPRETER" ,
                "3006,00B0,ROIPhysicalPropertiesSequence,SQ,1,ROI PHYSICAL PROPERTIES SEQUENCE" ,
                "3006,00B2,ROIPhysicalProperty,CS,1,ROI PHYSICAL PROPERTY" ,
                "3006,00B4,ROIPhysicalPropertyValue,DS,1,ROI PHYSICAL PROPERTY VALUE" ,
                "3006,00B6,ROIElementalCompositionSequence,SQ,1,ROI ELEMENTAL COMPOSITION SEQUENCE" ,
                "3006,00B7,ROIElementalCompositionAtomicNumber,US,1,ROI ELEMENTAL COMPOSITION ATOMIC NUMBER" ,
                "3006,00B8,ROIElementalCompositionAtomicMassFraction,FL,1,ROI ELEMENTAL COMPOSITION ATOMIC MASS FRACTION" ,
                "3006,00B9,AdditionalRTROIIdentificationCodeSequence,SQ,1,ADDITIONAL RT ROI IDENTIFICATION CODE SEQUENCE" ,
                "3006,00C0,FrameOfReferenceRelationshipSequence,SQ,1,FRAME OF REFERENCE RELATIONSHIP SEQUENCE" ,
                "3006,00C2,RelatedFrameOfReferenceUID,UI,1,RELATED FRAME OF REFERENCE UID" ,
                "3006,00C4,FrameOfReferenceTransformationType,CS,1,FRAME OF REFERENCE TRANSFORMATION TYPE" ,
                "3006,00C6,FrameOfReferenceTransformationMatrix,DS,16,FRAME OF REFERENCE TRANSFORMATION MATRIX" ,
                "3006,00C8,FrameOfReferenceTransformationComment,LO,1,FRAME OF REFERENCE TRANSFORMATION COMMENT" ,
                "3006,00C9,PatientLocationCoordinatesSequence,SQ,1,PATIENT LOCATION COORDINATES SEQUENCE" ,
                "3006,00CA,PatientLocationCoordinatesCodeSequence,SQ,1,PATIENT LOCATION COORDINATES CODE SEQUENCE" ,
                "3006,00CB,PatientSupportPositionSequence,SQ,1,PATIENT SUPPORT POSITION SEQUENCE"
            };
            MergeDictionary(dictFile3006);
            // Many tags repeat up to three times here, and each keeps its first line, which for a
            // tag DICOM defines in group 300A names DICOM's attribute: 300A,0002 is RTPlanLabel SH
            // rather than DocumentDescription LO or ChannelSensitiviy DS, and 300A,002C and
            // 300A,0046 are DS. The lines after 300A,0223 add the rest of the RT Plan attributes
            // and every sequence of the group.
            string[] dictFile300A =
            {
                "300A,0001,DocumentLabel,SH,1,DOCUMENT LABEL" ,
                "300A,0002,RTPlanLabel,SH,1,RT PLAN LABEL" ,
                "300A,0004,RTPlanDescription,ST,1,RT PLAN DESCRIPTION" ,
                "300A,0005,DocumentCreationTime,TM,1,DOCUMENT CREATION TIME" ,
                "300A,0010,DoseReferenceSequence,SQ,1,DOSE REFERENCE SEQUENCE" ,
                "300A,0014,DoseReferenceStructureType,CS,1,DOSE REFERENCE STRUCTURE TYPE" ,
                "300A,0018,DoseReferencePointCoordinates,DS,3,DOSE REFERENCE POINT COORDINATES" ,
                "300A,001C,DocumentAuthorIdentificationCodeSequence,SQ,1,DOCUMENT AUTHOR IDENTIFICATION CODE SEQUENCE" ,
                "300A,0022,DeliveryWarningDose,DS,1,DELIVERY WARNING DOSE" ,
                "300A,0024,ReviewerIdentificationCode,SQ,1,REVIEWER IDENTIFICATION CODE" ,
                "300A,0026,TargetPrescriptionDose,DS,1,TARGET PRESCRIPTION DOSE" ,
                "300A,0028,TargetUnderdoseVolumeFraction,DS,1,TARGET UNDERDOSE VOLUME FRACTION" ,
                "300A,002A,OrganAtRiskFullVolumeDose,DS,1,ORGAN AT RISK FULL VOLUME DOSE" ,
                "300A,002C,OrganAtRiskMaximumDose,DS,1,ORGAN AT RISK MAXIMUM DOSE",
                "300A,002E,ProcedureIdentificationCodeSequence,SQ,1,PROCEDURE IDENTIFICATION CODE SEQEUNCE" ,
                "300A,0010,DocumentCreator,PN,1,DOCUMENT CREATOR",
                "300A,0014,DocumentCreatorIdentificationCodeSequence,SQ,1,DOCUMENT CREATOR IDENTIFICATION CODE SEQEUNCE" ,
                "300A,0018,DocumentAuthor,PN,1,DOCUMENT AUTHOR" ,
                "300A,001C,DocumentAuthorIdentificationCodeSequence,SQ,1,DOCUMENT AUTHOR IDENTIFICATION CODE SEQEUNCE" ,
                "300A,0022,ReviewerName,PN,1,REVIEWER NAME" ,
                "300A,0024,ReviewerIdentificationCodeSequence,SQ,1,REVIEWER IDENTIFICATION CODE SEQEUNCE" ,
                "300A,0026,VerifyingOrganization,LO,1,VERIFYING ORGANIZATION" ,
                "300A,0028,VerificationDateTime,DT,1,VERIFICATION DATE TIME" ,
                "300A,002A,ObserverDateTime,DT,1,OBSERVER DATE TIME" ,
                "300A,002C,ObserserType,CS,1,OBSERVER TYPE",
                "300A,002E,ProcedureIdentificationCodeSequence,SQ,1,PROCEDURE IDENTIFICATION CODE SEQEUNCE" ,
                "300A,0030,ObjectBinaryIdentifier,OD,1," ,
                "300A,0030,AdministrationRouteCodeSequence,SQ,1,ADMINISTRATION ROUTE CODE SEQEUNCE" ,
                "300A,0032,VisualAcuity,OD,1," ,
                "300A,0032,VisualAcuity,FL,1,VISUAL ACUITY" ,
                "300A,0032,LateralityCodeSequence,SQ,1,LATERALITY CODE SEQEUNCE" ,
                "300A,0034,CoordinateSystemAxisCodeSequence,SQ,1,COORDINATE SYSTEM AXIS CODE SEQEUNCE" ,
                "300A,0036,NormalRangesCodeSequence,SQ,1,NORMAL RANGES CODE SEQEUNCE" ,
                "300A,0040,ToleranceTableSequence,SQ,1,TOLERANCE TABLE SEQUENCE" ,
                "300A,0042,ToleranceTableNumber,IS,1,TOLERANCE TABLE NUMBER" ,
                "300A,0044,GantryAngleTolerance,DS,1,GANTRY ANGLE TOLERANCE" ,
                "300A,0046,BeamLimitingDeviceAngleTolerance,DS,1,BEAM LIMITING DEVICE ANGLE TOLERANCE" ,
                "300A,0046,ExpectedValue,FD,1,EXPECTED VALUE" ,
                "300A,0046,GeneralizedDefinedGroupMemberMapping,OD,1-n,GENERALIZED DEFINED GROUP MEMBER MAPPING" ,
                "300A,0046,GeneralizedDefinedGroupMemberMapping,US,1,GENERALIZED DEFINED GROUP MEMBER MAPPING" ,
                "300A,0046,UIDMappingSequence,SQ,1,UID MAPPING SEQEUNCE" ,
                "300A,0046,VisualAcuityMeasurementSequence,SQ,1,VISUAL ACUITY MEASUREMENT SEQEUNCE" ,
                "300A,0046,WaveformReferenceValue,UL,1-n,WAVEFORM REFERENCE VALUE" ,
                "300A,0048,BeamLimitingDeviceToleranceSequence,SQ,1,BEAM LIMITING DEVICE TOLERANCE SEQUENCE" ,
                "300A,004A,BeamLimitingDevicePositionTolerance,DS,1,BEAM LIMITING DEVICE POSITION TOLERANCE" ,
                "300A,004C,PatientSupportAngleTolerance,DS,1,PATIENT SUPPORT ANGLE TOLERANCE" ,
                "300A,0008,WaveformBitsAllocated,US,1,WAVEFORM BITS ALLOCATED" ,
                "300A,004A,WaveformDataDisplayScale,FD,1,WAVEFORM DATA DISPLAY SCALE" ,
                "300A,004C,WaveformDisplayBackgroundCIELabValue,US,3,WAVEFORM DISPLAY BACKGROUND CIELab VALUE" ,
                "300A,0050,TableTopRollAngleTolerance,FL,1,TABLE TOP ROLL ANGLE TOLERANCE" ,
                "300A,0051,TableTopVerticalPositionTolerance,DS,1,TABLE TOP VERTICAL POSITION TOLERANCE" ,
                "300A,0052,TableTopLongitudinalPositionTolerance,DS,1,TABLE TOP LONGITUDINAL POSITION TOLERANCE" ,
                "300A,0010,DocumentCreator,PR,1,DOCUMENT CREATOR" ,
                "300A,0014,DocumentCreatorIdentificationCodeSequence,SQ,1,DOCUMENT CREATOR IDENTIFICATION CODE SEQEUNCE" ,
                "300A,0018,DocumentAuthor,PN,1,DOCUMENT AUTHOR" ,
                "300A,001C,DocumnetAuthorIdentificationCodeSequence,SQ,1,DOCUMENT AUTHOR IDENTIFICATION CODE SEQEUNCE" ,
                "300A,0022,ReviewerName,PN,1,REVIEWER NAME" ,
                "300A,0024,ReviewerIdentificationCodeSequence,SQ,1,REVIEWER IDENTIFICATION CODE SEQEUNCE" ,
                "300A,0026,VerifyingOrganization,LO,1,VERIFYING ORGANIZATION" ,
                "300A,0028,VerificationDateTime,DT,1,VERIFICATION DATE TIME" ,
                "300A,002A,ObserverDateTime,DT,1,OBSERVER DATE TIME" ,
                "300A,002C,ObserverType,OB,1,OBSERVER TYPE",
                "300A,002E,ProcedureIdentificationCodeSequence,SQ,1,PROCEDURE IDENTIFICATION CODE SEQEUNCE" ,
                "300A,0130,SourceToSurfaceDistance,DS,1,SOURCE TO SURFACE DISTANCE" ,
                "300A,0131,AverageBeamDosePointSourceToExternalContourDistance,FL,1,AVERAGE BEAM DOSE POINT SOURCE TO EXTERNAL CONTOUR DISTANCE" ,
                "300A,0132,SourceToExternalContourDistance,FL,1,SOURCE TO EXTERNAL CONTOUR DISTANCE" ,
                "300A,0134,CumulativeMetersetWeight,DS,1,CUMULATIVE METERSET WEIGHT" ,
                "300A,0002,ChannelSensitiviy,DS,1,CHANNEL SENSITIVITY" ,
                "300A,0138,ChannelSensitiviyUnitSequence,SQ,1,CHANNEL SENSITIVITY UNIT SEQEUNCE" ,
                "300A,0139,ChannelSensitivityScale,DS,1,CHANNEL SENSITIVITY SCALE" ,
                "300A,013A,ChannelOffset,DS,1,CHANNEL OFFSET" ,
                "300A,013B,WaveformBitsStored,US,1,WAVEFORM BITS STORED" ,
                "300A,013C,FilterLowFrequency,DS,1,FILTER LOW FREQUENCY" ,
                "300A,013D,FilterHighFrequency,DS,1,FILTER HIGH FREQUENCY" ,
                "300A,013E,NotchFilterFrequency,DS,1,NOTCH FILTER FREQUENCY" ,
                "300A,013F,NotchFilterBandwidth,DS,1,NOTCH FILTER BANDWIDTH" ,
                "300A,0205,WaveformAnnotationSequence,SQ,1,WAVEFORM ANNOTATION SEQEUNCE",
                "300A,0211,AnnotationGroupLabel,LO,1,ANNOTATION GROUP LABEL" ,
                "300A,0212,SourceNumber,IS,1,SOURCE NUMBER" ,
                "300A,0213,AnnotationGroupDescription,LO,1,ANNOTATION GROUP DESCRIPTION" ,
                "300A,0214,SourceType,CS,1,SOURCE TYPE" ,
                "300A,0215,AnnotationGroupCreationDateTime,DT,1,ANNOTATION GROUP CREATION DATE TIME" ,
                "300A,0216,SourceManufacturer,LO,1,SOURCE MANUFACTURER" ,
                "300A,0217,AnnotationGroupDescription,LO,1,ANNOTATION GROUP DESCRIPTION" ,
                "300A,0218,ActiveSourceDiameter,DS,1,ACTIVE SOURCE DIAMETER" ,
                "300A,0219,AnnotationGroupModificator,PN,1,ANNOTATION MODIFICATOR" ,
                "300A,0220,AnnotationGroupLength,SL,1,ANNOTATION GROUP LENGTH ",
                "300A,0222,SourceEncapsulationNominalThickness,DS,1,SOURCE ENCAPSULATION NOMINAL THICKNESS" ,
                "300A,0223,AnnotationGroupDefinedText,CS,1,ANNOTATION GROUP DEFINED TEXT" ,
                "300A,0003,RTPlanName,LO,1,RT PLAN NAME" ,
                "300A,0006,RTPlanDate,DA,1,RT PLAN DATE" ,
                "300A,0007,RTPlanTime,TM,1,RT PLAN TIME" ,
                "300A,0009,TreatmentProtocols,LO,1-n,TREATMENT PROTOCOLS" ,
                "300A,000A,PlanIntent,CS,1,PLAN INTENT" ,
                "300A,000B,TreatmentSites,LO,1-n,TREATMENT SITES" ,
                "300A,000C,RTPlanGeometry,CS,1,RT PLAN GEOMETRY" ,
                "300A,000E,PrescriptionDescription,ST,1,PRESCRIPTION DESCRIPTION" ,
                "300A,0012,DoseReferenceNumber,IS,1,DOSE REFERENCE NUMBER" ,
                "300A,0013,DoseReferenceUID,UI,1,DOSE REFERENCE UID" ,
                "300A,0015,NominalBeamEnergyUnit,CS,1,NOMINAL BEAM ENERGY UNIT" ,
                "300A,0016,DoseReferenceDescription,LO,1,DOSE REFERENCE DESCRIPTION" ,
                "300A,001A,NominalPriorDose,DS,1,NOMINAL PRIOR DOSE" ,
                "300A,0020,DoseReferenceType,CS,1,DOSE REFERENCE TYPE" ,
                "300A,0021,ConstraintWeight,DS,1,CONSTRAINT WEIGHT" ,
                "300A,0023,DeliveryMaximumDose,DS,1,DELIVERY MAXIMUM DOSE" ,
                "300A,0025,TargetMinimumDose,DS,1,TARGET MINIMUM DOSE" ,
                "300A,0027,TargetMaximumDose,DS,1,TARGET MAXIMUM DOSE" ,
                "300A,002B,OrganAtRiskLimitDose,DS,1,ORGAN AT RISK LIMIT DOSE" ,
                "300A,002D,OrganAtRiskOverdoseVolumeFraction,DS,1,ORGAN AT RISK OVERDOSE VOLUME FRACTION" ,
                "300A,0043,ToleranceTableLabel,SH,1,TOLERANCE TABLE LABEL" ,
                "300A,004B,SnoutPositionTolerance,FL,1,SNOUT POSITION TOLERANCE" ,
                "300A,004E,TableTopEccentricAngleTolerance,DS,1,TABLE TOP ECCENTRIC ANGLE TOLERANCE" ,
                "300A,004F,TableTopPitchAngleTolerance,FL,1,TABLE TOP PITCH ANGLE TOLERANCE" ,
                "300A,0053,TableTopLateralPositionTolerance,DS,1,TABLE TOP LATERAL POSITION TOLERANCE" ,
                "300A,0055,RTPlanRelationship,CS,1,RT PLAN RELATIONSHIP" ,
                "300A,0070,FractionGroupSequence,SQ,1,FRACTION GROUP SEQUENCE" ,
                "300A,0071,FractionGroupNumber,IS,1,FRACTION GROUP NUMBER" ,
                "300A,0072,FractionGroupDescription,LO,1,FRACTION GROUP DESCRIPTION" ,
                "300A,0078,NumberOfFractionsPlanned,IS,1,NUMBER OF FRACTIONS PLANNED" ,
                "300A,0079,NumberOfFractionPatternDigitsPerDay,IS,1,NUMBER OF FRACTION PATTERN DIGITS PER DAY" ,
                "300A,007A,RepeatFractionCycleLength,IS,1,REPEAT FRACTION CYCLE LENGTH" ,
                "300A,007B,FractionPattern,LT,1,FRACTION PATTERN" ,
                "300A,0080,NumberOfBeams,IS,1,NUMBER OF BEAMS" ,
                "300A,0082,BeamDoseSpecificationPoint,DS,3,BEAM DOSE SPECIFICATION POINT" ,
                "300A,0083,ReferencedDoseReferenceUID,UI,1,REFERENCED DOSE REFERENCE UID" ,
                "300A,0084,BeamDose,DS,1,BEAM DOSE" ,
                "300A,0086,BeamMeterset,DS,1,BEAM METERSET" ,
                "300A,0088,BeamDosePointDepth,FL,1,BEAM DOSE POINT DEPTH" ,
                "300A,0089,BeamDosePointEquivalentDepth,FL,1,BEAM DOSE POINT EQUIVALENT DEPTH" ,
                "300A,008A,BeamDosePointSSD,FL,1,BEAM DOSE POINT SSD" ,
                "300A,008B,BeamDoseMeaning,CS,1,BEAM DOSE MEANING" ,
                "300A,008C,BeamDoseVerificationControlPointSequence,SQ,1,BEAM DOSE VERIFICATION CONTROL POINT SEQUENCE" ,
                "300A,008D,AverageBeamDosePointDepth,FL,1,AVERAGE BEAM DOSE POINT DEPTH" ,
                "300A,008E,AverageBeamDosePointEquivalentDepth,FL,1,AVERAGE BEAM DOSE POINT EQUIVALENT DEPTH" ,
                "300A,008F,AverageBeamDosePointSSD,FL,1,AVERAGE BEAM DOSE POINT SSD" ,
                "300A,0090,BeamDoseType,CS,1,BEAM DOSE TYPE" ,
                "300A,0091,AlternateBeamDose,DS,1,ALTERNATE BEAM DOSE" ,
                "300A,0092,AlternateBeamDoseType,CS,1,ALTERNATE BEAM DOSE TYPE" ,
                "300A,0093,DepthValueAveragingFlag,CS,1,DEPTH VALUE AVERAGING FLAG" ,
                "300A,0094,BeamDosePointSourceToExternalContourDistance,DS,1,BEAM DOSE POINT SOURCE TO EXTERNAL CONTOUR DISTANCE" ,
                "300A,00A0,NumberOfBrachyApplicationSetups,IS,1,NUMBER OF BRACHY APPLICATION SETUPS" ,
                "300A,00A2,BrachyApplicationSetupDoseSpecificationPoint,DS,3,BRACHY APPLICATION SETUP DOSE SPECIFICATION POINT" ,
                "300A,00A4,BrachyApplicationSetupDose,DS,1,BRACHY APPLICATION SETUP DOSE" ,
                "300A,00B0,BeamSequence,SQ,1,BEAM SEQUENCE" ,
                "300A,00B2,TreatmentMachineName,SH,1,TREATMENT MACHINE NAME" ,
                "300A,00B3,PrimaryDosimeterUnit,CS,1,PRIMARY DOSIMETER UNIT" ,
                "300A,00B4,SourceAxisDistance,DS,1,SOURCE AXIS DISTANCE" ,
                "300A,00B6,BeamLimitingDeviceSequence,SQ,1,BEAM LIMITING DEVICE SEQUENCE" ,
                "300A,00B8,RTBeamLimitingDeviceType,CS,1,RT BEAM LIMITING DEVICE TYPE" ,
                "300A,00BA,SourceToBeamLimitingDeviceDistance,DS,1,SOURCE TO BEAM LIMITING DEVICE DISTANCE" ,
                "300A,00BB,IsocenterToBeamLimitingDeviceDistance,FL,1,ISOCENTER TO BEAM LIMITING DEVICE DISTANCE" ,
                "300A,00BC,NumberOfLeafJawPairs,IS,1,NUMBER OF LEAF JAW PAIRS" ,
                "300A,00BE,LeafPositionBoundaries,DS,3-n,LEAF POSITION BOUNDARIES" ,
                "300A,00C0,BeamNumber,IS,1,BEAM NUMBER" ,
                "300A,00C2,BeamName,LO,1,BEAM NAME" ,
                "300A,00C3,BeamDescription,ST,1,BEAM DESCRIPTION" ,
                "300A,00C4,BeamType,CS,1,BEAM TYPE" ,
                "300A,00C5,BeamDeliveryDurationLimit,FD,1,BEAM DELIVERY DURATION LIMIT" ,
                "300A,00C6,RadiationType,CS,1,RADIATION TYPE" ,
                "300A,00C7,HighDoseTechniqueType,CS,1,HIGH DOSE TECHNIQUE TYPE" ,
                "300A,00C8,ReferenceImageNumber,IS,1,REFERENCE IMAGE NUMBER" ,
                "300A,00CA,PlannedVerificationImageSequence,SQ,1,PLANNED VERIFICATION IMAGE SEQUENCE" ,
                "300A,00CC,ImagingDeviceSpecificAcquisitionParameters,LO,1-n,IMAGING DEVICE SPECIFIC ACQUISITION PARAMETERS" ,
                "300A,00CE,TreatmentDeliveryType,CS,1,TREATMENT DELIVERY TYPE" ,
                "300A,00D0,NumberOfWedges,IS,1,NUMBER OF WEDGES" ,
                "300A,00D1,WedgeSequence,SQ,1,WEDGE SEQUENCE" ,
                "300A,00D2,WedgeNumber,IS,1,WEDGE NUMBER" ,
                "300A,00D3,WedgeType,CS,1,WEDGE TYPE" ,
                "300A,00D4,WedgeID,SH,1,WEDGE ID" ,
                "300A,00D5,WedgeAngle,IS,1,WEDGE ANGLE" ,
                "300A,00D6,WedgeFactor,DS,1,WEDGE FACTOR" ,
                "300A,00D7,TotalWedgeTrayWaterEquivalentThickness,FL,1,TOTAL WEDGE TRAY WATER EQUIVALENT THICKNESS" ,
                "300A,00D8,WedgeOrientation,DS,1,WEDGE ORIENTATION" ,
                "300A,00D9,IsocenterToWedgeTrayDistance,FL,1,ISOCENTER TO WEDGE TRAY DISTANCE" ,
                "300A,00DA,SourceToWedgeTrayDistance,DS,1,SOURCE TO WEDGE TRAY DISTANCE" ,
                "300A,00DB,WedgeThinEdgePosition,FL,1,WEDGE THIN EDGE POSITION" ,
                "300A,00DC,BolusID,SH,1,BOLUS ID" ,
                "300A,00DD,BolusDescription,ST,1,BOLUS DESCRIPTION" ,
                "300A,00DE,EffectiveWedgeAngle,DS,1,EFFECTIVE WEDGE ANGLE" ,
                "300A,00E0,NumberOfCompensators,IS,1,NUMBER OF COMPENSATORS" ,
                "300A,00E1,MaterialID,SH,1,MATERIAL ID" ,
                "300A,00E2,TotalCompensatorTrayFactor,DS,1,TOTAL COMPENSATOR TRAY FACTOR" ,
                "300A,00E3,CompensatorSequence,SQ,1,COMPENSATOR SEQUENCE" ,
                "300A,00E4,CompensatorNumber,IS,1,COMPENSATOR NUMBER" ,
                "300A,00E5,CompensatorID,SH,1,COMPENSATOR ID" ,
                "300A,00E6,SourceToCompensatorTrayDistance,DS,1,SOURCE TO COMPENSATOR TRAY DISTANCE" ,
                "300A,00E7,CompensatorRows,IS,1,COMPENSATOR ROWS" ,
                "300A,00E8,CompensatorColumns,IS,1,COMPENSATOR COLUMNS" ,
                "300A,00E9,CompensatorPixelSpacing,DS,2,COMPENSATOR PIXEL SPACING" ,
                "300A,00EA,CompensatorPosition,DS,2,COMPENSATOR POSITION" ,
                "300A,00EB,CompensatorTransmissionData,DS,1-n,COMPENSATOR TRANSMISSION DATA" ,
                "300A,00EC,CompensatorThicknessData,DS,1-n,COMPENSATOR THICKNESS DATA" ,
                "300A,00ED,NumberOfBoli,IS,1,NUMBER OF BOLI" ,
                "300A,00EE,CompensatorType,CS,1,COMPENSATOR TYPE" ,
                "300A,00EF,CompensatorTrayID,SH,1,COMPENSATOR TRAY ID" ,
                "300A,00F0,NumberOfBlocks,IS,1,NUMBER OF BLOCKS" ,
                "300A,00F2,TotalBlockTrayFactor,DS,1,TOTAL BLOCK TRAY FACTOR" ,
                "300A,00F3,TotalBlockTrayWaterEquivalentThickness,FL,1,TOTAL BLOCK TRAY WATER EQUIVALENT THICKNESS" ,
                "300A,00F4,BlockSequence,SQ,1,BLOCK SEQUENCE" ,
                "300A,00F5,BlockTrayID,SH,1,BLOCK TRAY ID" ,
                "300A,00F6,SourceToBlockTrayDistance,DS,1,SOURCE TO BLOCK TRAY DISTANCE" ,
                "300A,00F7,IsocenterToBlockTrayDistance,FL,1,ISOCENTER TO BLOCK TRAY DISTANCE" ,
                "300A,00F8,BlockType,CS,1,BLOCK TYPE" ,
                "300A,00F9,AccessoryCode,LO,1,ACCESSORY CODE" ,
                "300A,00FA,BlockDivergence,CS,1,BLOCK DIVERGENCE" ,
                "300A,00FB,BlockMountingPosition,CS,1,BLOCK MOUNTING POSITION" ,
                "300A,00FC,BlockNumber,IS,1,BLOCK NUMBER" ,
                "300A,00FE,BlockName,LO,1,BLOCK NAME" ,
                "300A,0100,BlockThickness,DS,1,BLOCK THICKNESS" ,
                "300A,0102,BlockTransmission,DS,1,BLOCK TRANSMISSION" ,
                "300A,0104,BlockNumberOfPoints,IS,1,BLOCK NUMBER OF POINTS" ,
                "300A,0106,BlockData,DS,2-2n,BLOCK DATA" ,
                "300A,0107,ApplicatorSequence,SQ,1,APPLICATOR SEQUENCE" ,
                "300A,0108,ApplicatorID,SH,1,APPLICATOR ID" ,
                "300A,0109,ApplicatorType,CS,1,APPLICATOR TYPE" ,
                "300A,010A,ApplicatorDescription,LO,1,APPLICATOR DESCRIPTION" ,
                "300A,010C,CumulativeDoseReferenceCoefficient,DS,1,CUMULATIVE DOSE REFERENCE COEFFICIENT" ,
                "300A,010E,FinalCumulativeMetersetWeight,DS,1,FINAL CUMULATIVE METERSET WEIGHT" ,
                "300A,0110,NumberOfControlPoints,IS,1,NUMBER OF CONTROL POINTS" ,
                "300A,0111,ControlPointSequence,SQ,1,CONTROL POINT SEQUENCE" ,
                "300A,0112,ControlPointIndex,IS,1,CONTROL POINT INDEX" ,
                "300A,0114,NominalBeamEnergy,DS,1,NOMINAL BEAM ENERGY" ,
                "300A,0115,DoseRateSet,DS,1,DOSE RATE SET" ,
                "300A,0116,WedgePositionSequence,SQ,1,WEDGE POSITION SEQUENCE" ,
                "300A,0118,WedgePosition,CS,1,WEDGE POSITION" ,
                "300A,011A,BeamLimitingDevicePositionSequence,SQ,1,BEAM LIMITING DEVICE POSITION SEQUENCE" ,
                "300A,011C,LeafJawPositions,DS,2-2n,LEAF JAW POSITIONS" ,
                "300A,011E,GantryAngle,DS,1,GANTRY ANGLE" ,
                "300A,011F,GantryRotationDirection,CS,1,GANTRY ROTATION DIRECTION" ,
                "300A,0120,BeamLimitingDeviceAngle,DS,1,BEAM LIMITING DEVICE ANGLE" ,
                "300A,0121,BeamLimitingDeviceRotationDirection,CS,1,BEAM LIMITING DEVICE ROTATION DIRECTION" ,
                "300A,0122,PatientSupportAngle,DS,1,PATIENT SUPPORT ANGLE" ,
                "300A,0123,PatientSupportRotationDirection,CS,1,PATIENT SUPPORT ROTATION DIRECTION" ,
                "300A,0124,TableTopEccentricAxisDistance,DS,1,TABLE TOP ECCENTRIC AXIS DISTANCE" ,
                "300A,0125,TableTopEccentricAngle,DS,1,TABLE TOP ECCENTRIC ANGLE" ,
                "300A,0126,TableTopEccentricRotationDirection,CS,1,TABLE TOP ECCENTRIC ROTATION DIRECTION" ,
                "300A,0128,TableTopVerticalPosition,DS,1,TABLE TOP VERTICAL POSITION" ,
                "300A,0129,TableTopLongitudinalPosition,DS,1,TABLE TOP LONGITUDINAL POSITION" ,
                "300A,012A,TableTopLateralPosition,DS,1,TABLE TOP LATERAL POSITION" ,
                "300A,012C,IsocenterPosition,DS,3,ISOCENTER POSITION" ,
                "300A,012E,SurfaceEntryPoint,DS,3,SURFACE ENTRY POINT" ,
                "300A,0133,ExternalContourEntryPoint,FL,3,EXTERNAL CONTOUR ENTRY POINT" ,
                "300A,0140,TableTopPitchAngle,FL,1,TABLE TOP PITCH ANGLE" ,
                "300A,0142,TableTopPitchRotationDirection,CS,1,TABLE TOP PITCH ROTATION DIRECTION" ,
                "300A,0144,TableTopRollAngle,FL,1,TABLE TOP ROLL ANGLE" ,
                "300A,0146,TableTopRollRotationDirection,CS,1,TABLE TOP ROLL ROTATION DIRECTION" ,
                "300A,0148,HeadFixationAngle,FL,1,HEAD FIXATION ANGLE" ,
                "300A,014A,GantryPitchAngle,FL,1,GANTRY PITCH ANGLE" ,
                "300A,014C,GantryPitchRotationDirection,CS,1,GANTRY PITCH ROTATION DIRECTION" ,
                "300A,014E,GantryPitchAngleTolerance,FL,1,GANTRY PITCH ANGLE TOLERANCE" ,
                "300A,0150,FixationEye,CS,1,FIXATION EYE" ,
                "300A,0151,ChairHeadFramePosition,DS,1,CHAIR HEAD FRAME POSITION" ,
                "300A,0152,HeadFixationAngleTolerance,DS,1,HEAD FIXATION ANGLE TOLERANCE" ,
                "300A,0153,ChairHeadFramePositionTolerance,DS,1,CHAIR HEAD FRAME POSITION TOLERANCE" ,
                "300A,0154,FixationLightAzimuthalAngleTolerance,DS,1,FIXATION LIGHT AZIMUTHAL ANGLE TOLERANCE" ,
                "300A,0155,FixationLightPolarAngleTolerance,DS,1,FIXATION LIGHT POLAR ANGLE TOLERANCE" ,
                "300A,0180,PatientSetupSequence,SQ,1,PATIENT SETUP SEQUENCE" ,
                "300A,0182,PatientSetupNumber,IS,1,PATIENT SETUP NUMBER" ,
                "300A,0183,PatientSetupLabel,LO,1,PATIENT SETUP LABEL" ,
                "300A,0184,PatientAdditionalPosition,LO,1,PATIENT ADDITIONAL POSITION" ,
                "300A,0190,FixationDeviceSequence,SQ,1,FIXATION DEVICE SEQUENCE" ,
                "300A,0192,FixationDeviceType,CS,1,FIXATION DEVICE TYPE" ,
                "300A,0194,FixationDeviceLabel,SH,1,FIXATION DEVICE LABEL" ,
                "300A,0196,FixationDeviceDescription,ST,1,FIXATION DEVICE DESCRIPTION" ,
                "300A,0198,FixationDevicePosition,SH,1,FIXATION DEVICE POSITION" ,
                "300A,0199,FixationDevicePitchAngle,FL,1,FIXATION DEVICE PITCH ANGLE" ,
                "300A,019A,FixationDeviceRollAngle,FL,1,FIXATION DEVICE ROLL ANGLE" ,
                "300A,01A0,ShieldingDeviceSequence,SQ,1,SHIELDING DEVICE SEQUENCE" ,
                "300A,01A2,ShieldingDeviceType,CS,1,SHIELDING DEVICE TYPE" ,
                "300A,01A4,ShieldingDeviceLabel,SH,1,SHIELDING DEVICE LABEL" ,
                "300A,01A6,ShieldingDeviceDescription,ST,1,SHIELDING DEVICE DESCRIPTION" ,
                "300A,01A8,ShieldingDevicePosition,SH,1,SHIELDING DEVICE POSITION" ,
                "300A,01B0,SetupTechnique,CS,1,SETUP TECHNIQUE" ,
                "300A,01B2,SetupTechniqueDescription,ST,1,SETUP TECHNIQUE DESCRIPTION" ,
                "300A,01B4,SetupDeviceSequence,SQ,1,SETUP DEVICE SEQUENCE" ,
                "300A,01B6,SetupDeviceType,CS,1,SETUP DEVICE TYPE" ,
                "300A,01B8,SetupDeviceLabel,SH,1,SETUP DEVICE LABEL" ,
                "300A,01BA,SetupDeviceDescription,ST,1,SETUP DEVICE DESCRIPTION" ,
                "300A,01BC,SetupDeviceParameter,DS,1,SETUP DEVICE PARAMETER" ,
                "300A,01D0,SetupReferenceDescription,ST,1,SETUP REFERENCE DESCRIPTION" ,
                "300A,01D2,TableTopVerticalSetupDisplacement,DS,1,TABLE TOP VERTICAL SETUP DISPLACEMENT" ,
                "300A,01D4,TableTopLongitudinalSetupDisplacement,DS,1,TABLE TOP LONGITUDINAL SETUP DISPLACEMENT" ,
                "300A,01D6,TableTopLateralSetupDisplacement,DS,1,TABLE TOP LATERAL SETUP DISPLACEMENT" ,
                "300A,0206,TreatmentMachineSequence,SQ,1,TREATMENT MACHINE SEQUENCE" ,
                "300A,0210,SourceSequence,SQ,1,SOURCE SEQUENCE" ,
                "300A,0230,ApplicationSetupSequence,SQ,1,APPLICATION SETUP SEQUENCE" ,
                "300A,0260,BrachyAccessoryDeviceSequence,SQ,1,BRACHY ACCESSORY DEVICE SEQUENCE" ,
                "300A,0280,ChannelSequence,SQ,1,CHANNEL SEQUENCE" ,
                "300A,02B0,ChannelShieldSequence,SQ,1,CHANNEL SHIELD SEQUENCE" ,
                "300A,02D0,BrachyControlPointSequence,SQ,1,BRACHY CONTROL POINT SEQUENCE" ,
                "300A,02EA,IonRangeCompensatorSequence,SQ,1,ION RANGE COMPENSATOR SEQUENCE" ,
                "300A,030C,SnoutSequence,SQ,1,SNOUT SEQUENCE" ,
                "300A,0314,RangeShifterSequence,SQ,1,RANGE SHIFTER SEQUENCE" ,
                "300A,0332,LateralSpreadingDeviceSequence,SQ,1,LATERAL SPREADING DEVICE SEQUENCE" ,
                "300A,0342,RangeModulatorSequence,SQ,1,RANGE MODULATOR SEQUENCE" ,
                "300A,0360,RangeShifterSettingsSequence,SQ,1,RANGE SHIFTER SETTINGS SEQUENCE" ,
                "300A,0370,LateralSpreadingDeviceSettingsSequence,SQ,1,LATERAL SPREADING DEVICE SETTINGS SEQUENCE" ,
                "300A,0380,RangeModulatorSettingsSequence,SQ,1,RANGE MODULATOR SETTINGS SEQUENCE" ,
                "300A,03A0,IonToleranceTableSequence,SQ,1,ION TOLERANCE TABLE SEQUENCE" ,
                "300A,03A2,IonBeamSequence,SQ,1,ION BEAM SEQUENCE" ,
                "300A,03A4,IonBeamLimitingDeviceSequence,SQ,1,ION BEAM LIMITING DEVICE SEQUENCE" ,
                "300A,03A6,IonBlockSequence,SQ,1,ION BLOCK SEQUENCE" ,
                "300A,03A8,IonControlPointSequence,SQ,1,ION CONTROL POINT SEQUENCE" ,
                "300A,03AA,IonWedgeSequence,SQ,1,ION WEDGE SEQUENCE" ,
                "300A,03AC,IonWedgePositionSequence,SQ,1,ION WEDGE POSITION SEQUENCE" ,
                "300A,0401,ReferencedSetupImageSequence,SQ,1,REFERENCED SETUP IMAGE SEQUENCE" ,
                "300A,0410,MotionSynchronizationSequence,SQ,1,MOTION SYNCHRONIZATION SEQUENCE" ,
                "300A,0420,GeneralAccessorySequence,SQ,1,GENERAL ACCESSORY SEQUENCE" ,
                "300A,0431,ApplicatorGeometrySequence,SQ,1,APPLICATOR GEOMETRY SEQUENCE" ,
                "300A,0441,BlockSlabSequence,SQ,1,BLOCK SLAB SEQUENCE" ,
                "300A,0450,DeviceMotionControlSequence,SQ,1,DEVICE MOTION CONTROL SEQUENCE" ,
                "300A,0453,DeviceMotionParameterCodeSequence,SQ,1,DEVICE MOTION PARAMETER CODE SEQUENCE" ,
                "300A,0505,DepthDoseParametersSequence,SQ,1,DEPTH DOSE PARAMETERS SEQUENCE" ,
                "300A,0506,DeliveredDepthDoseParametersSequence,SQ,1,DELIVERED DEPTH DOSE PARAMETERS SEQUENCE" ,
                "300A,060A,TreatmentPositionGroupSequence,SQ,1,TREATMENT POSITION GROUP SEQUENCE" ,
                "300A,0610,RTAccessoryHolderSlotSequence,SQ,1,RT ACCESSORY HOLDER SLOT SEQUENCE" ,
                "300A,0614,RTAccessoryHolderDefinitionSequence,SQ,1,RT ACCESSORY HOLDER DEFINITION SEQUENCE" ,
                "300A,0616,RTRadiationSequence,SQ,1,RT RADIATION SEQUENCE" ,
                "300A,0617,RadiationDoseSequence,SQ,1,RADIATION DOSE SEQUENCE" ,
                "300A,0618,RadiationDoseIdentificationSequence,SQ,1,RADIATION DOSE IDENTIFICATION SEQUENCE" ,
                "300A,061C,DoseValuesSequence,SQ,1,DOSE VALUES SEQUENCE" ,
                "300A,061F,RadiationDoseValuesParametersSequence,SQ,1,RADIATION DOSE VALUES PARAMETERS SEQUENCE" ,
                "300A,0620,MetersetToDoseMappingSequence,SQ,1,METERSET TO DOSE MAPPING SEQUENCE" ,
                "300A,0621,ExpectedInVivoMeasurementValuesSequence,SQ,1,EXPECTED IN VIVO MEASUREMENT VALUES SEQUENCE" ,
                "300A,0629,RTToleranceSetSequence,SQ,1,RT TOLERANCE SET SEQUENCE" ,
                "300A,062B,AttributeToleranceValuesSequence,SQ,1,ATTRIBUTE TOLERANCE VALUES SEQUENCE" ,
                "300A,062D,PatientSupportPositionToleranceSequence,SQ,1,PATIENT SUPPORT POSITION TOLERANCE SEQUENCE" ,
                "300A,062F,CArmPhotonElectronControlPointSequence,SQ,1,C ARM PHOTON ELECTRON CONTROL POINT SEQUENCE" ,
                "300A,0630,ReferencedRTRadiationSequence,SQ,1,REFERENCED RT RADIATION SEQUENCE" ,
                "300A,0631,ReferencedRTInstanceSequence,SQ,1,REFERENCED RT INSTANCE SEQUENCE" ,
                "300A,0632,ReferencedRTPatientSetupSequence,SQ,1,REFERENCED RT PATIENT SETUP SEQUENCE" ,
                "300A,0635,TreatmentMachineSpecialModeCodeSequence,SQ,1,TREATMENT MACHINE SPECIAL MODE CODE SEQUENCE" ,
                "300A,063A,TreatmentDeviceIdentificationSequence,SQ,1,TREATMENT DEVICE IDENTIFICATION SEQUENCE" ,
                "300A,063B,ReferencedRTPhysicianIntentSequence,SQ,1,REFERENCED RT PHYSICIAN INTENT SEQUENCE" ,
                "300A,063E,DeliveryRateUnitSequence,SQ,1,DELIVERY RATE UNIT SEQUENCE" ,
                "300A,063F,TreatmentPositionSequence,SQ,1,TREATMENT POSITION SEQUENCE" ,
                "300A,0644,ParallelRTBeamDelimiterDeviceOrientationLabelCodeSequence,SQ,1,PARALLEL RT BEAM DELIMITER DEVICE ORIENTATION LABEL CODE SEQUENCE" ,
                "300A,0646,FixedRTBeamDelimiterDeviceSequence,SQ,1,FIXED RT BEAM DELIMITER DEVICE SEQUENCE" ,
                "300A,0647,ParallelRTBeamDelimiterDeviceSequence,SQ,1,PARALLEL RT BEAM DELIMITER DEVICE SEQUENCE" ,
                "300A,064C,RTBeamDelimiterGeometrySequence,SQ,1,RT BEAM DELIMITER GEOMETRY SEQUENCE" ,
                "300A,064D,RTBeamLimitingDeviceDefinitionSequence,SQ,1,RT BEAM LIMITING DEVICE DEFINITION SEQUENCE" ,
                "300A,0651,WedgeDefinitionSequence,SQ,1,WEDGE DEFINITION SEQUENCE" ,
                "300A,0656,RTBeamLimitingDeviceOpeningSequence,SQ,1,RT BEAM LIMITING DEVICE OPENING SEQUENCE" ,
                "300A,0658,RadiationDosimeterUnitSequence,SQ,1,RADIATION DOSIMETER UNIT SEQUENCE" ,
                "300A,0659,RTDeviceDistanceReferenceLocationCodeSequence,SQ,1,RT DEVICE DISTANCE REFERENCE LOCATION CODE SEQUENCE" ,
                "300A,065A,RadiationDeviceConfigurationAndCommissioningKeySequence,SQ,1,RADIATION DEVICE CONFIGURATION AND COMMISSIONING KEY SEQUENCE" ,
                "300A,065B,PatientSupportPositionParameterSequence,SQ,1,PATIENT SUPPORT POSITION PARAMETER SEQUENCE" ,
                "300A,065D,PatientSupportPositionDeviceParameterSequence,SQ,1,PATIENT SUPPORT POSITION DEVICE PARAMETER SEQUENCE" ,
                "300A,0660,PatientSupportPositionDeviceToleranceSequence,SQ,1,PATIENT SUPPORT POSITION DEVICE TOLERANCE SEQUENCE" ,
                "300A,0662,CompensatorDefinitionSequence,SQ,1,COMPENSATOR DEFINITION SEQUENCE" ,
                "300A,0667,CompensatorShapeFabricationCodeSequence,SQ,1,COMPENSATOR SHAPE FABRICATION CODE SEQUENCE" ,
                "300A,0668,CompensatorShapeSequence,SQ,1,COMPENSATOR SHAPE SEQUENCE" ,
                "300A,066A,BlockDefinitionSequence,SQ,1,BLOCK DEFINITION SEQUENCE" ,
                "300A,066F,BlockEdgeDataSequence,SQ,1,BLOCK EDGE DATA SEQUENCE" ,
                "300A,0671,GeneralAccessoryDefinitionSequence,SQ,1,GENERAL ACCESSORY DEFINITION SEQUENCE" ,
                "300A,0673,BolusDefinitionSequence,SQ,1,BOLUS DEFINITION SEQUENCE" ,
                "300A,0677,EquipmentReferencePointCoordinatesSequence,SQ,1,EQUIPMENT REFERENCE POINT COORDINATES SEQUENCE" ,
                "300A,0678,EquipmentReferencePointCodeSequence,SQ,1,EQUIPMENT REFERENCE POINT CODE SEQUENCE" ,
                "300A,067B,RadiationGenerationModeSequence,SQ,1,RADIATION GENERATION MODE SEQUENCE" ,
                "300A,067E,RadiationGenerationModeMachineCodeSequence,SQ,1,RADIATION GENERATION MODE MACHINE CODE SEQUENCE" ,
                "300A,067F,RadiationTypeCodeSequence,SQ,1,RADIATION TYPE CODE SEQUENCE" ,
                "300A,0683,RadiationFluenceModifierCodeSequence,SQ,1,RADIATION FLUENCE MODIFIER CODE SEQUENCE" ,
                "300A,0684,EnergyUnitCodeSequence,SQ,1,ENERGY UNIT CODE SEQUENCE" ,
                "300A,0686,PatientSupportDevicesSequence,SQ,1,PATIENT SUPPORT DEVICES SEQUENCE" ,
                "300A,0689,BeamAreaLimitSequence,SQ,1,BEAM AREA LIMIT SEQUENCE" ,
                "300A,068A,ReferencedRTPrescriptionSequence,SQ,1,REFERENCED RT PRESCRIPTION SEQUENCE" ,
                "300A,0702,ReferencedRTRadiationSetSequence,SQ,1,REFERENCED RT RADIATION SET SEQUENCE" ,
                "300A,0703,ReferencedRTRadiationRecordSequence,SQ,1,REFERENCED RT RADIATION RECORD SEQUENCE" ,
                "300A,0715,RTTreatmentTerminationReasonCodeSequence,SQ,1,RT TREATMENT TERMINATION REASON CODE SEQUENCE" ,
                "300A,0716,MachineSpecificTreatmentTerminationCodeSequence,SQ,1,MACHINE SPECIFIC TREATMENT TERMINATION CODE SEQUENCE" ,
                "300A,0722,RTRadiationSalvageRecordControlPointSequence,SQ,1,RT RADIATION SALVAGE RECORD CONTROL POINT SEQUENCE" ,
                "300A,0731,TreatmentToleranceViolationSequence,SQ,1,TREATMENT TOLERANCE VIOLATION SEQUENCE" ,
                "300A,0733,TreatmentToleranceViolationAttributeSequence,SQ,1,TREATMENT TOLERANCE VIOLATION ATTRIBUTE SEQUENCE" ,
                "300A,073E,AlternateValueSequence,SQ,1,ALTERNATE VALUE SEQUENCE" ,
                "300A,073F,ConfirmationSequence,SQ,1,CONFIRMATION SEQUENCE" ,
                "300A,0740,InterlockSequence,SQ,1,INTERLOCK SEQUENCE" ,
                "300A,0743,InterlockOriginatingDeviceSequence,SQ,1,INTERLOCK ORIGINATING DEVICE SEQUENCE" ,
                "300A,0744,InterlockCodeSequence,SQ,1,INTERLOCK CODE SEQUENCE" ,
                "300A,0745,InterlockResolutionCodeSequence,SQ,1,INTERLOCK RESOLUTION CODE SEQUENCE" ,
                "300A,0746,InterlockResolutionUserSequence,SQ,1,INTERLOCK RESOLUTION USER SEQUENCE" ,
                "300A,0761,TreatmentToleranceViolationTypeCodeSequence,SQ,1,TREATMENT TOLERANCE VIOLATION TYPE CODE SEQUENCE" ,
                "300A,0762,TreatmentToleranceViolationCauseCodeSequence,SQ,1,TREATMENT TOLERANCE VIOLATION CAUSE CODE SEQUENCE" ,
                "300A,0772,MeasuredMetersetToDoseMappingSequence,SQ,1,MEASURED METERSET TO DOSE MAPPING SEQUENCE" ,
                "300A,0774,DoseMeasurementDeviceCodeSequence,SQ,1,DOSE MEASUREMENT DEVICE CODE SEQUENCE" ,
                "300A,0780,AdditionalParameterRecordingInstanceSequence,SQ,1,ADDITIONAL PARAMETER RECORDING INSTANCE SEQUENCE" ,
                "300A,0784,RTPatientPositionScopeSequence,SQ,1,RT PATIENT POSITION SCOPE SEQUENCE" ,
                "300A,0787,OmittedRadiationSequence,SQ,1,OMITTED RADIATION SEQUENCE" ,
                "300A,0788,ReasonForOmissionCodeSequence,SQ,1,REASON FOR OMISSION CODE SEQUENCE" ,
                "300A,0789,RTDeliveryStartPatientPositionSequence,SQ,1,RT DELIVERY START PATIENT POSITION SEQUENCE" ,
                "300A,078A,RTTreatmentPreparationPatientPositionSequence,SQ,1,RT TREATMENT PREPARATION PATIENT POSITION SEQUENCE" ,
                "300A,078B,ReferencedRTTreatmentPreparationSequence,SQ,1,REFERENCED RT TREATMENT PREPARATION SEQUENCE" ,
                "300A,078C,ReferencedPatientSetupPhotoSequence,SQ,1,REFERENCED PATIENT SETUP PHOTO SEQUENCE" ,
                "300A,078D,PatientTreatmentPreparationMethodCodeSequence,SQ,1,PATIENT TREATMENT PREPARATION METHOD CODE SEQUENCE" ,
                "300A,078F,PatientTreatmentPreparationDeviceSequence,SQ,1,PATIENT TREATMENT PREPARATION DEVICE SEQUENCE" ,
                "300A,0790,PatientTreatmentPreparationProcedureSequence,SQ,1,PATIENT TREATMENT PREPARATION PROCEDURE SEQUENCE" ,
                "300A,0791,PatientTreatmentPreparationProcedureCodeSequence,SQ,1,PATIENT TREATMENT PREPARATION PROCEDURE CODE SEQUENCE" ,
                "300A,0793,PatientTreatmentPreparationProcedureParameterSequence,SQ,1,PATIENT TREATMENT PREPARATION PROCEDURE PARAMETER SEQUENCE" ,
                "300A,0797,RTRadiationTaskSequence,SQ,1,RT RADIATION TASK SEQUENCE" ,
                "300A,0798,RTPatientPositionDisplacementSequence,SQ,1,RT PATIENT POSITION DISPLACEMENT SEQUENCE" ,
                "300A,0799,RTPatientPositionSequence,SQ,1,RT PATIENT POSITION SEQUENCE" ,
                "300A,079C,PatientSupportDisplacementSequence,SQ,1,PATIENT SUPPORT DISPLACEMENT SEQUENCE" ,
                "300A,079D,DisplacementReferenceLocationCodeSequence,SQ,1,DISPLACEMENT REFERENCE LOCATION CODE SEQUENCE"
            };
            // 300A,0046 has seven lines, and only the first, BeamLimitingDeviceAngleTolerance with
            // VR DS, is stored; the other six cost a parse each. Likewise 300A,0032 keeps the
            // VisualAcuity line with VR OD, and 300A,0010 keeps DoseReferenceSequence with VR SQ.
            MergeDictionary(dictFile300A);
            // Group 300C repeats no element, so each line that parses adds one entry.
            string[] dictFile300C =
            {
                "300C,0002,ReferencedRTPlanSequence,SQ,1,REFERENCED RT PLAN SEQUENCE" ,
                "300C,0004,ReferencedBeamSequence,SQ,1,REFERENCED BEAM SEQUENCE" ,
                "300C,0006,ReferencedBeamNumber,IS,1,REFERENCED BEAM NUMBER" ,
                "300C,0007,ReferencedReferenceImageNumber,IS,1,REFERENCED REFERENCE IMAGE NUMBER" ,
                "300C,0008,StartCumulativeMetersetWeight,DS,1,START CUMULATIVE METERSET WEIGHT" ,
                "300C,0009,EndCumulativeMetersetWeight,DS,1,END CUMULATIVE METERSET WEIGHT" ,
                "300C,000A,ReferencedBrachyApplicationSetupSequence,SQ,1,REFERENCED BRACHY APPLICATION SETUP SEQUENCE" ,
                "300C,000C,ReferencedBrachyApplicationSetupNumber,IS,1,REFERENCED BRACHY APPLICATION SETUP NUMBER" ,
                "300C,000E,ReferencedSourceNumber,IS,1,REFERENCED SOURCE NUMBER" ,
                "300C,0020,ReferencedFractionGroupSequence,SQ,1,REFERENCED FRACTION GROUP SEQUENCE" ,
                "300C,0022,ReferencedFractionGroupNumber,IS,1,REFERENCED FRACTION GROUP NUMBER" ,
                "300C,0040,ReferencedVerificationImageSequence,SQ,1,REFERENCED VERIFICATION IMAGE SEQUENCE" ,
                "300C,0042,ReferencedReferenceImageSequence,SQ,1,REFERENCED REFERENCE IMAGE SEQUENCE" ,
                "300C,0050,ReferencedDoseReferenceSequence,SQ,1,REFERENCED DOSE REFERENCE SEQUENCE" ,
                "300C,0051,ReferencedDoseReferenceNumber,IS,1,REFERENCED DOSE REFERENCE NUMBER" ,
                "300C,0055,BrachyReferencedDoseReferenceSequence,SQ,1,BRACHY REFERENCED DOSE REFERENCE SEQUENCE" ,
                "300C,0060,ReferencedStructureSetSequence,SQ,1,REFERENCED STRUCTURE SET SEQUENCE" ,
                "300C,006A,ReferencedPatientSetupNumber,IS,1,REFERENCED PATIENT SETUP NUMBER" ,
                "300C,0080,ReferencedDoseSequence,SQ,1,REFERENCED DOSE SEQUENCE" ,
                "300C,00A0,ReferencedToleranceTableNumber,IS,1,REFERENCED TOLERANCE TABLE NUMBER" ,
                "300C,00B0,ReferencedBolusSequence,SQ,1,REFERENCED BOLUS SEQUENCE" ,
                "300C,00C0,ReferencedWedgeNumber,IS,1,REFERENCED WEDGE NUMBER" ,
                "300C,00D0,ReferencedCompensatorNumber,IS,1,REFERENCED COMPENSATOR NUMBER" ,
                "300C,00E0,ReferencedBlockNumber,IS,1,REFERENCED BLOCK NUMBER" ,
                "300C,00F0,ReferencedControlPointIndex,IS,1,REFERENCED CONTROL POINT INDEX" ,
                "300C,00F2,ReferencedControlPointSequence,SQ,1,REFERENCED CONTROL POINT SEQUENCE" ,
                "300C,00F4,ReferencedStartControlPointIndex,IS,1,REFERENCED START CONTROL POINT INDEX" ,
                "300C,00F6,ReferencedStopControlPointIndex,IS,1,REFERENCED STOP CONTROL POINT INDEX" ,
                "300C,0100,ReferencedRangeShifterNumber,IS,1,REFERENCED RANGE SHIFTER NUMBER" ,
                "300C,0102,ReferencedLateralSpreadingDeviceNumber,IS,1,REFERENCED LATERAL SPREADING DEVICE NUMBER" ,
                "300C,0104,ReferencedRangeModulatorNumber,IS,1,REFERENCED RANGE MODULATOR NUMBER" ,
                "300C,0111,OmittedBeamTaskSequence,SQ,1,OMITTED BEAM TASK SEQUENCE" ,
                "300C,0112,ReasonForOmission,CS,1,REASON FOR OMISSION" ,
                "300C,0113,ReasonForOmissionDescription,LO,1,REASON FOR OMISSION DESCRIPTION" ,
                "300C,0114,PrescriptionOverviewSequence,SQ,1,PRESCRIPTION OVERVIEW SEQUENCE" ,
                "300C,0115,TotalPrescriptionDose,FL,1,TOTAL PRESCRIPTION DOSE" ,
                "300C,0116,PlanOverviewSequence,SQ,1,PLAN OVERVIEW SEQUENCE" ,
                "300C,0117,PlanOverviewIndex,US,1,PLAN OVERVIEW INDEX" ,
                "300C,0118,ReferencedPlanOverviewIndex,US,1,REFERENCED PLAN OVERVIEW INDEX" ,
                "300C,0119,NumberOfFractionsIncluded,US,1,NUMBER OF FRACTIONS INCLUDED" ,
                "300C,0120,DoseCalibrationConditionsSequence,SQ,1,DOSE CALIBRATION CONDITIONS SEQUENCE" ,
                "300C,0121,AbsorbedDoseToMetersetRatio,FD,1,ABSORBED DOSE TO METERSET RATIO" ,
                "300C,0122,DelineatedRadiationFieldSize,FD,2,DELINEATED RADIATION FIELD SIZE" ,
                "300C,0123,DoseCalibrationConditionsVerifiedFlag,CS,1,DOSE CALIBRATION CONDITIONS VERIFIED FLAG" ,
                "300C,0124,CalibrationReferencePointDepth,FD,1,CALIBRATION REFERENCE POINT DEPTH" ,
                "300C,0125,GatingBeamHoldTransitionSequence,SQ,1,GATING BEAM HOLD TRANSITION SEQUENCE" ,
                "300C,0126,BeamHoldTransition,CS,1,BEAM HOLD TRANSITION" ,
                "300C,0127,BeamHoldTransitionDateTime,DT,1,BEAM HOLD TRANSITION DATE TIME" ,
                "300C,0128,BeamHoldOriginatingDeviceSequence,SQ,1,BEAM HOLD ORIGINATING DEVICE SEQUENCE"
            };
            MergeDictionary(dictFile300C);
            // 300E,0008 ReviewerName is in a different group from the 300A,0022 ReviewerName
            // lines, so it is stored as its own entry.
            string[] dictFile300E =
            {
                "300E,0002,ApprovalStatus,CS,1,APPROVAL STATUS" ,
                "300E,0004,ReviewDate,DA,1,REVIEW DATE" ,
                "300E,0005,ReviewTime,TM,1,REVIEW TIME" ,
                "300E,0008,ReviewerName,PN,1,REVIEWER NAME"
            };
            MergeDictionary(dictFile300E);
            // IsPixcelDataElement tests the same pair, 7FE0,0010, by number and does not read this
            // entry.
            string[] dictFile7FE0 =
            {
                "7FE0,0010,PixelData,OW/OB,1,PIXEL DATA"
            };
            MergeDictionary(dictFile7FE0);
            // Only FCFD,A7C0 and FFFA,FFFA are new in this block. Every 0028 line repeats a tag
            // already loaded and is dropped, so 0028,1201 stays US with VM 4-n and 0028,0106 stays
            // US. FCFD is an odd group, so Find never returns that entry.
            string[] dictFileFCFD =
            {
                "FCFD,A7C0,DigitalSignaturesSequence,SQ,1,DIGITAL SIGNATURES SEQEUNCE" ,
                "FFFA,FFFA,DigitalSignaturesSequence,SQ,1,DIGITAL SIGNATURES SEQEUNCE",
                "0028,0010,Rows,US,1,ROWS" ,
                "0028,0011,Columns,US,1,COLUMNS" ,
                "0028,0100,BitsAllocated,US,1,BITS ALLOCATED" ,
                "0028,0101,BitsStored,US,1,BITS STORED" ,
                "0028,0102,HighBit,US,1,HIGH BIT" ,
                "0028,0103,PixelRepresentation,US,1,PIXEL REPRESENTATION" ,
                "0028,1101,RedPaletteColorLookupTableDescriptor,US,3,RED PALETTE COLOR LOOKUP TABLE DESCRIPTOR" ,
                "0028,1102,GreenPaletteColorLookupTableDescriptor,US,3,GREEN PALETTE COLOR LOOKUP TABLE DESCRIPTOR" ,
                "0028,1103,BluePaletteColorLookupTableDescriptor,US,3,BLUE PALETTE COLOR LOOKUP TABLE DESCRIPTOR" ,
                "0028,1201,GreenPaletteColorLookupTableData,OW,1,GREEN PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,1202,BluePaletteColorLookupTableData,OW,1,BLUE PALETTE COLOR LOOKUP TABLE DATA" ,
                "0028,0106,SmallestImagePixelValue,US/SS,1,SMALLEST IMAGE PIXEL VALUE" ,
                "0028,0107,LargestImagePixelValue,US/SS,1,LARGEST IMAGE PIXEL VALUE"
            };
            // FFFA is even, so Find(0xFFFA, 0xFFFA) returns the DigitalSignaturesSequence entry
            // added here, while the same keyword under FCFD stays out of Find's reach.
            MergeDictionary(dictFileFCFD);
            // FFFC is an even group, so Find returns FFFC,FFFC from the main table like any public
            // tag.
            string[] dictFileFFFC =
            {
                "FFFC,FFFC,DataSetTrailing,OB,1,DATA SET TRAILING"
            };
            MergeDictionary(dictFileFFFC);
            // FFFE is even, so Find reaches these item and delimiter entries through the main
            // table; each is stored with VR SQ as written here.
            string[] dictFileFFFE =
            {
                "FFFE,E000,Item,SQ,1,ITEM" ,
                "FFFE,E00D,ItemDelimiterItem,SQ,1,ITEM DELIMITER ITEM" ,
                "FFFE,E0DD,SequenceDelimitationItem,SQ,1,SEQUENCE DELIMITATION ITEM"
            };
            // This is the last block. When it returns, mRepeatTagDict is still empty, since no
            // built-in group field uses the XX form.
            MergeDictionary(dictFileFFFE);
        }

        #region Public 定数定義

        /// <summary>
        /// グループの種類を表します。
        /// </summary>
        public enum eGroups : int
        {
            /// <summary>
            /// メタ情報
            /// </summary>
            Meta = 0x02,
            /// <summary>
            /// ディレクトリ情報
            /// </summary>
            Directory = 0x04,
            /// <summary>
            /// スタディ
            /// </summary>
            Study = 0x08,
            /// <summary>
            /// 患者
            /// </summary>
            Patient = 0x10,
            /// <summary>
            /// 画像
            /// </summary>
            Image = 0x28
        }
        #endregion

        /// <summary>
        /// タグ
        /// </summary>
        public class Tag
        {
            #region Public Fields
            /// <summary>
            /// グループ番号
            /// </summary>
            public readonly UInt16 Group;
            /// <summary>
            /// エレメント番号
            /// </summary>
            public readonly UInt16 Element;
            /// <summary>
            /// VR の配列
            /// </summary>
            public readonly VR[] Vr;
            /// <summary>
            /// VM
            /// </summary>
            public readonly VM Vm;
            /// <summary>
            /// 説明
            /// </summary>
            public readonly string Description;
            /// <summary>
            /// 引退
            /// </summary>
            public readonly bool Retired;
            /// <summary>
            /// 反復
            /// </summary>
            public readonly bool Repeating;
            #endregion

            #region Public Constructors
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="group">グループ番号(0xXXXX)</param>
            /// <param name="element">エレメント番号(0xXXXX)</param>
            public Tag(UInt16 group, UInt16 element)
            {
                // Vr, Vm and Description stay null. ToString walks Vr, so it throws on a tag built
                // this way.
                Group = group;
                Element = element;
                // Retired is not assigned here and keeps its default false. Repeating is set
                // explicitly to the same value.
                Repeating = false;
            }
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="group">グループ番号(0xXXXX)</param>
            /// <param name="element">エレメント番号(0xXXXX)</param>
            /// <param name="vr">VR</param>
            /// <param name="vm">VM</param>
            /// <param name="desc">説明</param>
            public Tag(UInt16 group, UInt16 element, VR vr, string vm, string desc)
            {
                // The single VR is wrapped in a one-element array, so ToString writes it with no
                // separator. Retired and Repeating are always false here.
                Group = group;
                Element = element;
                // The list is used only to build the one-element array below.
                List<VR> vrs = new List<VR>();
                vrs.Add(vr);
                // ToArray gives a new array for each tag, so group-length tags from separate
                // GetGroupLengthTag calls do not share one.
                Vr = vrs.ToArray();
                // GetGroupLengthTag passes "Group Length", unlike the keyword style that loaded
                // lines store, such as ImageSelectionGroupLength for 0028,0000.
                Description = desc;
                // The VM text goes through the VM constructor here, while Tag(string) uses
                // VM.Parse; GetGroupLengthTag passes "1".
                Vm = new VM(vm);
                Retired = false;
                // With Repeating false, ToString writes the full group, so a group-length tag for
                // 0x0009 prints as "0009,0000".
                Repeating = false;
            }
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="group">グループ番号(0xXXXX)</param>
            /// <param name="element">エレメント番号(0xXXXX)</param>
            /// <param name="vrs">VRリスト</param>
            /// <param name="vm">VM</param>
            /// <param name="desc">説明</param>
            /// <param name="bRetired">引退</param>
            /// <param name="bRepeating">反復</param>
            public Tag(UInt16 group, UInt16 element, VR[] vrs, VM vm, string desc, bool bRetired, bool bRepeating)
            {
                // The arrays and VM are stored as given, not copied. Tags built by Find_RepeatTag
                // share their Vr array with the stored entry.
                Group = group;
                Element = element;
                Vr = vrs;
                // Description may be null here; string.Format in ToString renders a null argument
                // as an empty field.
                Description = desc;
                // Vm is printed through its own ToString, and a null Vm also becomes an empty
                // field.
                Vm = vm;
                // bRetired decides whether ToString ends the line with "R".
                Retired = bRetired;
                // bRepeating decides whether ToString writes the XX form; passing true for group
                // 0x0028 would print "00XX".
                Repeating = bRepeating;
            }
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="line">辞書の1行(グループ,エレメント,説明,VR,VM,引退)</param>
            public Tag(string line)
            {
                // Everything below, including VR.Parse and VM.Parse, runs inside this try, so any
                // failure leaves as some DcmException. A null line fails at Split and becomes
                // GeneralException.
                try
                {
                    // There is no quoting, so a comma inside any field changes the count and
                    // rejects the line. Trailing empty fields do count: "a,b,c,d,e," has six.
                    string[] _values = line.Split(',');
                    // Exactly six fields are needed; a blank line or a seventh field fails.
                    if (_values.Length != 6)
                    {
                        // This is thrown inside the try, but the DcmException catch passes it on
                        // unchanged as InvalidData rather than as GeneralException.
                        throw new DcmException(ErrorCode.InvalidData, "辞書の読み込みに失敗しました。");
                    }
                    // Repeating is false unless the XX branch below sets it.
                    Repeating = false;
                    // The hex-only style allows no whitespace and no prefix. "0028" and "7fe0"
                    // parse, but " 0028" and "0x0028" fail. For the group, a failure here does not
                    // throw at once but falls through to the XX check.
                    if (!UInt16.TryParse(_values[0], NumberStyles.AllowHexSpecifier, NumberFormatInfo.CurrentInfo, out Group))
                    {
                        // This is reached only when the group is not plain hex. The pattern is
                        // case-sensitive and not anchored, so "60XX" takes this path and "60xx"
                        // does not. Any text holding two upper-case hex digits followed by XX also
                        // gets here. The Parse below then throws on whatever is left that is not
                        // hex, and the outer catch wraps that as GeneralException.
                        if (Regex.IsMatch(_values[0], "[0-9A-F]{2}XX"))
                        {
                            // Every X becomes 0, so "60XX" gives group 0x6000. That is the base of
                            // the range Find_RepeatTag searches, and Repeating is what makes
                            // ToString write the XX form back out.
                            _values[0] = _values[0].Replace("X", "0");
                            // For "60XX" the text is now "6000", which parses to 0x6000. A longer
                            // field can still fail: "AB12XX" matches on "12XX" and becomes
                            // "AB1200". Parse then throws OverflowException, which is wrapped
                            // below as GeneralException.
                            Group = UInt16.Parse(_values[0], NumberStyles.AllowHexSpecifier);
                            // This is set only after Parse succeeds, so a field that fails above
                            // never produces a repeating tag.
                            Repeating = true;
                        }
                        else
                        {
                            // Fields such as "6XXX" or an empty string end here, since neither is
                            // plain hex nor holds two upper-case hex digits followed by XX. The
                            // FormatException is wrapped below as GeneralException.
                            throw new FormatException();
                        }
                    }
                    // The element field has no XX form. Anything that is not plain hex in it
                    // rejects the whole line.
                    if (!UInt16.TryParse(_values[1], NumberStyles.AllowHexSpecifier, NumberFormatInfo.CurrentInfo, out Element))
                    {
                        // Values above FFFF, such as "10000", also fail TryParse and end here.
                        throw new FormatException();
                    }
                    // The third field is stored as Description; for built-in lines that is the
                    // keyword, such as "Rows".
                    Description = _values[2];
                    // The fourth field goes to VR.Parse as written. Built-in lines separate VRs
                    // with "/", as in "US/SS" and "OW/OB", and the returned array is what ToString
                    // later joins with spaces.
                    Vr = VR.Parse(_values[3]);
                    // VM.Parse receives the fifth field; built-in lines use forms such as "1",
                    // "1-n", "2-2n" and "3-3n".
                    Vm = VM.Parse(_values[4]);
                    // The sixth field sets Retired when it is "R", as ToString writes it, or a
                    // built-in name marked "(RETIRED)"; the upper-case names of the other built-in
                    // lines, and an empty field, give false. The text itself is not kept.
                    Retired = _values[5] == "R" || _values[5].EndsWith("(RETIRED)");
                }
                catch (DcmException)
                {
                    // throw; keeps the stack trace of the original DcmException, whether it came
                    // from the count check or from VR.Parse or VM.Parse.
                    throw;
                }
                catch (Exception ex)
                {
                    // Other failures, such as the FormatException from a hex field, become
                    // GeneralException with the cause attached.
                    throw new DcmException(ErrorCode.GeneralException, ex);
                }
            }
            #endregion

            #region Public Methods
            /// <summary>
            /// 文字列化を行います。
            /// </summary>
            /// <returns>文字列</returns>
            public override string ToString()
            {
                // This holds the first two of the six fields, group and element, joined by a
                // comma.
                string _grp = null;
                // A repeating tag keeps only its first two hex digits, so group 0x6010 prints as
                // "60XX", which parses back to base 0x6000.
                if (Repeating)
                {
                    // X4 gives four upper-case digits and Substring keeps the first two, so 0x6000
                    // and 0x60FF both become "60XX".
                    string _cmp = string.Format("{0}{1}", Group.ToString("X4").Substring(0, 2), "XX");
                    // The element keeps all four digits, giving for example "60XX,3000".
                    _grp = string.Format("{0},{1}", _cmp, Element.ToString("X4"));
                }
                else
                {
                    // X4 pads with zeros, so group 2 and element 0x10 give "0002,0010", which
                    // TryParse with AllowHexSpecifier reads back to the same numbers.
                    _grp = string.Format("{0},{1}", Group.ToString("X4"), Element.ToString("X4"));
                }

                string _vr = string.Empty;
                // VRs are joined by single spaces, so US and SS give "US SS". With an empty array,
                // removing the last character throws, so at least one VR is required.
                foreach (VR _v in Vr)
                {
                    // For a tag with two VRs the loop leaves two names, each followed by one
                    // space, and the Remove below drops only the final space.
                    _vr += _v.ToString();
                    _vr += ' ';
                }
                // 最後のスペース
                _vr = _vr.Remove(_vr.Length - 1);
                // A retired tag ends with "R", which Tag(string) reads back as Retired true;
                // otherwise the field is empty and reads back as false.
                string _retired = Retired ? "R" : string.Empty;     // 引退

                // The output has the same six-field order Tag(string) reads: group, element,
                // Description, VRs, VM, retired.
                return string.Format("{0},{1},{2},{3},{4}", _grp, Description, _vr, Vm, _retired);
            }
            #endregion
        }
    }
}
