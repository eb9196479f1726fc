/*
 * Reads a DICOMDIR file and rebuilds its record hierarchy as a tree of DirItem nodes. Load opens
 * the file through DcmFile and walks the (0004,1220) Directory Record Sequence. The walk follows
 * each record's (0004,1400) next-record offset to collect siblings and its (0004,1420) lower-level
 * offset to descend to children. A dictionary keyed by item offset is drained as records are
 * placed, so each record is used at most once. GetItems and GetReferencedFilePath then search or
 * resolve against the built tree, and GetItems and the indexer need Load to have run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.Common;

namespace BelmeLor.DICOM.IO
{
    public class DcmDIR
    {
        /// <summary>
        /// IsDICOMDIR compares this name with the file-name part of a path using case-sensitive
        /// string equality.
        /// </summary>
        public static readonly string FILE_NAME = T.E(482512993);
        /// <summary>
        /// Top-level records, which form the first sibling chain of the sequence. SetChildren adds
        /// to this list without clearing it.
        /// </summary>
        private List<DirItem> _Children;
        /// <summary>
        /// Stays null until Load runs, so Path returns an empty string for a DcmDIR built with no
        /// path.
        /// </summary>
        private DcmFile? _DcmFile = null;
        public DcmDIR()
        {
            _Children = new List<DirItem>();
        }
        /// <summary>
        /// A DcmException is rethrown unchanged, and any other exception is wrapped with
        /// ErrorCode.GeneralException, so callers only need to catch DcmException.
        /// </summary>
        public DcmDIR(string path)
        {
            try
            {
                _Children = new List<DirItem>();

                Load(path);
            }
            catch (DcmException) { throw; }
            catch (Exception ex)
            {
                throw new DcmException(ErrorCode.GeneralException, ex);
            }
        }

        public static bool IsDICOMDIR(string path)
        {
            // Only the name is compared, so the folder is ignored, and a name that differs only in
            // letter case does not match.
            return System.IO.Path.GetFileName(path) == FILE_NAME;
        }

        public FileMetaInfo? FileMetaInfomation
        {
            get { return _DcmFile?.FileMetaInfomation; }
        }

        public List<DirItem> Children
        {
            get { return _Children; }
        }

        private void SetChildren(List<DirItem> children)
        {
            _Children = children;
        }

        public string Path
        {
            get
            {
                if (_DcmFile == null) { return string.Empty; }
                return _DcmFile.Path;
            }
        }

        public DataElement? this[ushort group, ushort element]
        {
            get
            {
                // Reads the file's top-level data set, not the elements of any directory record.
                return _DcmFile![group, element];
            }
        }

        /// <summary>
        /// The file a record names in (0004,1500) Referenced File ID, as a path on this machine: the
        /// ID's components (its backslash-separated values) are joined under the DICOMDIR's folder.
        /// Null when the record names no file.
        /// </summary>
        public string? GetReferencedFilePath(DirItem item)
        {
            var fileId = item[0x0004, 0x1500];
            if (fileId == null) { return null; }

            // Example: for Path C:\data\DICOMDIR and ID values "DICOM" and "IMG001 ", the result
            // is C:\data\DICOM\IMG001, because Trim drops the padding space.
            var parts = new List<string> { System.IO.Path.GetDirectoryName(this.Path) ?? string.Empty };
            foreach (var component in fileId.GetStringArray())
            {
                parts.Add(component.Trim());
            }
            return System.IO.Path.Combine(parts.ToArray());
        }

        public void Load(string path)
        {
            _DcmFile = new DcmFile(path);

            // Passing a DcmFile selects the tree-building overload, not the one that swaps the
            // list.
            SetChildren(_DcmFile);
        }

        /// <summary>
        /// 指定したディレクトリレコードタイプの要素を探索して取得する
        /// </summary>
        /// <param name="type">ディレクトリレコードタイプ</param>
        /// <returns>ディレクトリレコードアイテムの配列</returns>
        public DirItem[] GetItems(eDirectroyRecordType type)
        {
            List<DirItem> result = new List<DcmDIR.DirItem>();

            // When the sequence is absent, an empty array is returned instead of throwing.
            var tDirectoryRecord = _DcmFile![0x0004, 0x1220];
            if (tDirectoryRecord == null)
            {
                return result.ToArray();
            }

            // Search is depth-first pre-order, so each record comes before its children and
            // siblings keep their chain order.
            foreach (var item in this.Children)
            {
                SearchItem(type, item, result);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Matches at any depth, and the children of a matching record are still searched.
        /// </summary>
        private static void SearchItem(eDirectroyRecordType type, DirItem item, List<DirItem> out_items)
        {
            if (item.RecordType == type)
            {
                out_items.Add(item);
            }

            foreach (var child in item.Children)
            {
                SearchItem(type, child, out_items);
            }
        }

        private void SetChildren(DcmFile dcmFile)
        {
            var tDirectoryRecord = dcmFile[0x0004, 0x1220];
            if (tDirectoryRecord == null)
            {
                // A missing sequence, or one whose VR is not SQ, ends Load with InvalidData.
                throw new DcmDataFormatException(ErrorCode.InvalidData, T.E(482513008));
            }
            if (tDirectoryRecord.Vr != VR.SQ)
            {
                throw new DcmDataFormatException(ErrorCode.InvalidData, T.E(482512980));
            }

            // The offset values in (0004,1400) and (0004,1420) are looked up here by TagOffset.
            // When two items share an offset, the later one overwrites the earlier.
            var sequenceDic = new Dictionary<long, SequenceItem>();
            foreach (var item in tDirectoryRecord.Sequence)
            {
                sequenceDic[item.TagOffset] = item;
            }

            // A directory with no records has no tree.
            if (tDirectoryRecord.Sequence.Count == 0)
            {
                return;
            }

            // The first sequence item starts the root chain. It is removed first so that no offset
            // can lead back to it.
            sequenceDic.Remove(tDirectoryRecord.Sequence[0].TagOffset);
            SetSiblingAndChild(tDirectoryRecord.Sequence[0], this.Children, sequenceDic);

            // Root-level counterpart of the recursive SetChildren overload. A record with no
            // (0004,1420) element, or with value 0, has no children.
            foreach (var child in this.Children)
            {
                var offset = child[0x0004, 0x1420];
                if (offset != null)
                {
                    var offsetValue = offset.GetUInt();
                    if (offsetValue != 0)
                    {
                        if (!sequenceDic.Remove(offsetValue, out var lowerItem))
                        {
                            // If a lower-level offset is unknown or already used, this return ends
                            // the whole build, and the tree stays as built so far.
                            return;
                        }

                        SetChildren(lowerItem, child.Children, sequenceDic);
                    }
                }
            }
        }

        /// <summary>
        /// Adds current, then jumps to the item its (0004,1400) offset names, until it reaches 0 or
        /// an offset no longer in the dictionary. Removal makes a looping chain stop. Example:
        /// items at 400, 520 and 700, where 400 points to 520 and 520 points to 0, give [400, 520]
        /// and leave 700 in the dictionary.
        /// </summary>
        private static void SetSiblingAndChild(SequenceItem item, List<DirItem> children, Dictionary<long, SequenceItem> sequenceDic)
        {
            SequenceItem? current = item;
            while (current != null)
            {
                children.Add(new DirItem(current));
                uint offsetToNextDirectoryRecordItem = current[0x0004, 0x1400].GetUInt();
                if (offsetToNextDirectoryRecordItem == 0)
                {
                    return;
                }
                if (!sequenceDic.Remove(offsetToNextDirectoryRecordItem, out current))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Builds one sibling chain, then recurses into each member's lower-level chain. A missing
        /// (0004,1420) element counts as 0.
        /// </summary>
        private static void SetChildren(SequenceItem item, List<DirItem> children, Dictionary<long, SequenceItem> sequenceDic)
        {
            SetSiblingAndChild(item, children, sequenceDic);
            foreach (var child in children)
            {
                var offsetDe = child[0x0004, 0x1420];
                uint offset = (offsetDe == null) ? 0 : offsetDe.GetUInt();
                if (offset != 0)
                {
                    if (!sequenceDic.Remove(offset, out var lowerItem))
                    {
                        // This return skips only the remaining siblings at this depth. The
                        // caller's loop goes on with its own siblings.
                        return;
                    }

                    SetChildren(lowerItem, child.Children, sequenceDic);
                }
            }
        }

        /// <summary>
        /// Wraps one directory record. DcmDIR fills Children, and enumeration yields only the
        /// direct children.
        /// </summary>
        public class DirItem : IEnumerable<DirItem>
        {
            private List<DirItem> _ChildrenDirItem;
            private readonly SequenceItem _Item;
            public DirItem(SequenceItem sq)
            {
                _ChildrenDirItem = new List<DirItem>();
                this._Item = sq;
            }

            public List<DirItem> Children { get => _ChildrenDirItem; set => _ChildrenDirItem = value; }

            /// <summary>
            /// Worked out again from (0004,1430) on each read, so the result is not cached.
            /// </summary>
            public eDirectroyRecordType RecordType { get => GetRecordType(this._Item[0x0004, 0x1430]); }

            public DataElement? this[ushort group, ushort element]
            {
                // Reads this record's own elements, not those of its children.
                get { return this._Item?[group, element]; }
            }
            public override string ToString()
            {
                string tvalue = string.Empty;
                var tDataElement = this._Item[0x0004, 0x1430];
                if (tDataElement != null)
                {
                    // With no (0004,1430) element, the formatted text gets an empty value.
                    tvalue = tDataElement.GetString();
                }

                return string.Format(T.E(482513711), tvalue);
            }
            public IEnumerator<DirItem> GetEnumerator()
            {
                foreach (var item in _ChildrenDirItem)
                {
                    yield return item;
                }
            }
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            /// <summary>
            /// A missing element gives UNKNOWN. The trimmed text is first compared with every enum
            /// name, including UNKNOWN, and then with the ten entries in the table below. Anything
            /// else maps to UNKNOWN.
            /// </summary>
            private static eDirectroyRecordType GetRecordType(DataElement? recordType)
            {
                if (recordType == null) { return eDirectroyRecordType.UNKNOWN; }

                string value = recordType.GetString().Trim();
                foreach (eDirectroyRecordType element in Enum.GetValues(typeof(eDirectroyRecordType)))
                {
                    if (element.ToString() == value) { return element; }
                }

                // The table is rebuilt on every call. Its strings are compared with the same
                // trimmed value.
                KeyValuePair<eDirectroyRecordType, string>[] pairs = new[]
                {
                    new KeyValuePair<eDirectroyRecordType, string>(eDirectroyRecordType.KEY_OBJECT_DOC,     T.E(482513723)),
                    new KeyValuePair<eDirectroyRecordType, string>(eDirectroyRecordType.MODALITY_LUT,       T.E(482513668)),
                    new KeyValuePair<eDirectroyRecordType, string>(eDirectroyRecordType.RT_DOSE,            T.E(482513683)),
                    new KeyValuePair<eDirectroyRecordType, string>(eDirectroyRecordType.RT_PLAN,            T.E(482513125)),
                    new KeyValuePair<eDirectroyRecordType, string>(eDirectroyRecordType.RT_STRUCTURE_SET,   T.E(482513143)),
                    new KeyValuePair<eDirectroyRecordType, string>(eDirectroyRecordType.RT_TREAT_RECORD,    T.E(482513118)),
                    new KeyValuePair<eDirectroyRecordType, string>(eDirectroyRecordType.SR_DOCUMENT,        T.E(482513064)),
                    new KeyValuePair<eDirectroyRecordType, string>(eDirectroyRecordType.STORED_PRINT,       T.E(482513078)),
                    new KeyValuePair<eDirectroyRecordType, string>(eDirectroyRecordType.STUDY_COMPONENT,    T.E(482513029)),
                    new KeyValuePair<eDirectroyRecordType, string>(eDirectroyRecordType.VOI_LUT,            T.E(482513007)),
                };

                foreach (KeyValuePair<eDirectroyRecordType, string> pair in pairs)
                {
                    if (pair.Value == value) { return pair.Key; }
                }

                return eDirectroyRecordType.UNKNOWN;
            }
        }

        /// <summary>
        /// GetRecordType matches member names as text, so renaming a member changes which record
        /// types are recognised. UNKNOWN marks a missing or unmatched type.
        /// </summary>
        public enum eDirectroyRecordType
        {
            CURVE,
            FIDUCIAL,
            IMAGE,
            INTERPRETATION,
            KEY_OBJECT_DOC,
            MODALITY_LUT,
            MRDR,
            OVERLAY,
            PATIENT,
            PRESENTATION,
            PRIVATE,
            RAW_DATA,
            REGISTRATION,
            RESULTS,
            RT_DOSE,
            RT_PLAN,
            RT_STRUCTURE_SET,
            RT_TREAT_RECORD,
            SERIES,
            SPECTROSCOPY,
            SR_DOCUMENT,
            STORED_PRINT,
            STUDY,
            STUDY_COMPONENT,
            TOPIC,
            VISIT,
            VOI_LUT,
            WAVEFORM,
            UNKNOWN,
        }
    }
}
