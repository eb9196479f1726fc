/*
 * Holds one DICOM file as a file meta header (FileMetaInfo) plus a DcmDataset, and reads, queries,
 * edits and writes it. Load decides whether the stream carries its own header, reads the top-level
 * elements in stream order with the header's transfer syntax, and then pushes the Specific
 * Character Set down into text elements and sequence items. Tag lookups send the header group to
 * FileMetaInfo and every other group to the dataset; HaveValue and the typed getters treat a
 * zero-size element as absent. Save copies the dataset's SOP Instance UID into the header, writes
 * the header, then the dataset. Static helpers scan a path or stream for tags without keeping a
 * DcmFile.
 */
using BelmeLor.DICOM.Common;
using BelmeLor.DICOM.Data;
using System.Collections;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BelmeLor.DICOM.IO;

public partial class DcmFile : IEnumerable
{
    /// <summary>
    /// Null only while the Stream constructor runs; Load then fills it, because a null header is
    /// always replaced from the stream.
    /// </summary>
    private FileMetaInfo? _metaInfo;
    private DcmDataset? _dataset = new DcmDataset();
    /// <summary>
    /// Set only through the Plane property; GetPlaneType computes a plane but does not store it
    /// here.
    /// </summary>
    private PlaneType _plane = PlaneType.None;
    private string _path;

    /// <summary>
    /// None is 0, so a new DcmFile and any failed GetPlaneType report None.
    /// </summary>
    public enum PlaneType
    {
        None = 0,
        Axial,
        Coronal,
        Sagittal,
    }
    /// <summary>
    /// A tag to look for with the static GetElement overloads; Item stays null until a matching
    /// element is found.
    /// </summary>
    public class SearchItem
    {
        public readonly ushort Group;
        public readonly ushort Element;
        private DataElement? _element;

        public SearchItem(ushort group, ushort element)
        {
            Group = group;
            Element = element;
        }

        public DataElement? Item
        {
            get => _element;
            set => _element = value;
        }

    }

    /// <summary>
    /// Starts with an empty header, so a later Load of a stream without a header reads it with that
    /// header's transfer syntax.
    /// </summary>
    internal DcmFile()
    {
        this._metaInfo = new FileMetaInfo();
    }

    /// <summary>
    /// Read dicom data from input stream.
    /// </summary>
    /// <param name="stream">input stream</param>
    public DcmFile(Stream stream)
    {
        // _metaInfo is still null here, so Load takes the header from the stream, or an empty one
        // if none is found there.
        this.Load(stream);
    }

    /// <summary>
    /// create
    /// </summary>
    /// <param name="meta"></param>
    public DcmFile(FileMetaInfo meta)
    {
        this._metaInfo = meta;
        // Keeps the dataset's syntax equal to the header's, as Load also does.
        this.Elements.TransferSyntax = meta.TransferSyntax;
    }

    /// <summary>
    /// Copy
    /// </summary>
    /// <param name="src"></param>
    public DcmFile(DcmFile src)
    {
        // Header and dataset are built anew from src's; Plane is not copied and stays None.
        this._metaInfo = new FileMetaInfo(src.FileMetaInfomation);
        this._dataset = new DcmDataset(src.Elements);
        SetPath(src.Path);
    }

    /// <summary>
    /// Load from specified path.
    /// </summary>
    /// <param name="path">load path</param>
    public DcmFile(string path)
    {
        try
        {
            // The path is recorded before loading; exceptions that are not DcmException are
            // wrapped as GeneralException with their message and inner exception.
            SetPath(path);
            this.Load(path);
        }
        catch (DcmException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new DcmException(ErrorCode.GeneralException, ex.Message, ex);
        }
    }

    public static IEnumerable<PlaneType> EnumSelectablePlaneType()
    {
        // Starts at None + 2, so it yields Coronal and Sagittal.
        for (int type = (int)PlaneType.None + 2; type <= (int)PlaneType.Sagittal; ++type)
        {
            yield return (PlaneType)type;
        }
    }

    public static IEnumerable<PlaneType> EnumPlaneType()
    {
        // Starts at None + 1, so Axial, Coronal and Sagittal are all listed.
        for (int type = (int)PlaneType.None + 1; type <= (int)PlaneType.Sagittal; ++type)
        {
            yield return (PlaneType)type;
        }
    }

    public DcmTransferSyntax TransferSyntax
    {
        get { return this.FileMetaInfomation.TransferSyntax; }
    }

    public DcmTransferSyntax.eSyntax Syntax
    {
        get { return this.TransferSyntax.Syntax; }
    }

    public DcmStream.eEndian Endian
    {
        get { return this.TransferSyntax.Endian; }
    }

    public DcmDataset Elements
    {
        get { return _dataset; }
    }

    public FileMetaInfo FileMetaInfomation
    {
        get { return _metaInfo; }
    }

    /// <summary>
    /// Is multiframe image.
    /// </summary>
    public bool IsMultiFrame
    {
        get
        {
            // False when NumberOfFrames is missing or empty; any other value than 1, for example 3
            // or 0, gives true.
            bool multiframe = false;
            if (_dataset == null)
            {
                throw new DcmException(ErrorCode.InvalidPropertyCall, "ファイルを読み込んでください。");
            }

            DataElement? elem = HaveValue(DcmTag.NumberOfFrames.Group, DcmTag.NumberOfFrames.Element);
            if (elem != null)
            {
                multiframe = (elem.GetInt() != 1);
            }
            return multiframe;
        }
    }

    /// <summary>
    /// Gets the number of frames.
    /// </summary>
    public int FrameCount
    {
        get
        {
            // Defaults to 1 when NumberOfFrames is missing or has zero size.
            int count = 1;
            if (_dataset == null)
            {
                throw new DcmException(ErrorCode.InvalidPropertyCall, "ファイルを読み込んでください。");
            }
            DataElement? elem = HaveValue(DcmTag.NumberOfFrames.Group, DcmTag.NumberOfFrames.Element);
            if (elem != null)
            {
                count = elem.GetInt();
            }
            return count;
        }
    }

    /// <summary>
    /// Determines if the dataset contains a palette lookup table.
    /// </summary>
    public bool HavePalette
    {
        get
        {
            // True only when all three palette data elements are present and non-empty; the first
            // missing one ends the check.
            DataElement? reds = HaveValue(DcmTag.RedPaletteColorLookupTableData.Group, DcmTag.RedPaletteColorLookupTableData.Element);
            if (reds == null)
            {
                return false;
            }
            DataElement? greens = HaveValue(DcmTag.GreenPaletteColorLookupTableData.Group, DcmTag.GreenPaletteColorLookupTableData.Element);
            if (greens == null)
            {
                return false;
            }
            DataElement? blues = HaveValue(DcmTag.BluePaletteColorLookupTableData.Group, DcmTag.BluePaletteColorLookupTableData.Element);
            return blues != null;
        }
    }

    public string? StudyID
    {
        get { return GetStringValue(DcmTag.StudyID.Group, DcmTag.StudyID.Element, null); }
    }

    public DateTime? StudyDateTime
    {
        get
        {
            // A missing date gives null even when a time is present; a missing time gives the date
            // value as GetDateTimeValue returned it.
            DateTime? date = GetDateTimeValue(DcmTag.StudyDate.Group, DcmTag.StudyDate.Element, null);
            DateTime? time = GetDateTimeValue(DcmTag.StudyTime.Group, DcmTag.StudyTime.Element, null);
            if (!date.HasValue)
            {
                return null;
            }
            else if (!time.HasValue)
            {
                return date;
            }
            else
            {
                // Joins the date part of date with the time part of time through a formatted
                // string. Fractions of a second beyond milliseconds are dropped.
                return DateTime.ParseExact(date.Value.ToString("yyyyMMdd") + time.Value.ToString("HHmmss.fff"), "yyyyMMddHHmmss.fff", null);
            }
        }
    }

    public string? StudyInstanceUID
    {
        // Trailing padding is trimmed; StudyID, SOPInstanceUID and SOPClassUID are returned
        // untrimmed.
        get { return GetStringValue(DcmTag.StudyInstanceUID.Group, DcmTag.StudyInstanceUID.Element, null)?.TrimEnd(); }
    }

    public string? SeriesInstanceUID
    {
        get { return GetStringValue(DcmTag.SeriesInstanceUID.Group, DcmTag.SeriesInstanceUID.Element, null)?.TrimEnd(); }
    }

    public int? SeriesNumber
    {
        get
        {
            var element = HaveValue(DcmTag.SeriesNumber.Group, DcmTag.SeriesNumber.Element);
            return element != null ? element.GetInt() : null;
        }
    }

    public string? PatientID
    {
        get { return GetStringValue(DcmTag.PatientID.Group, DcmTag.PatientID.Element, null)?.TrimEnd(); }
    }

    public string? PatientName
    {
        get { return GetStringValue(DcmTag.PatientName.Group, DcmTag.PatientName.Element, null)?.TrimEnd(); }
    }

    public string? FrameOfReferenceUID
    {
        get { return GetStringValue(DcmTag.FrameOfReferenceUID.Group, DcmTag.FrameOfReferenceUID.Element, null)?.TrimEnd(); }
    }

    public int Width
    {
        get
        {
            // Missing or zero-size Columns throws ElementNotContain rather than returning a
            // default.
            if (HaveValue(DcmTag.Columns.Group, DcmTag.Columns.Element) == null)
            {
                throw new DcmException(ErrorCode.ElementNotContain, "Columsが存在しません。");
            }
            return this[DcmTag.Columns.Group, DcmTag.Columns.Element].GetInt();
        }
    }

    public int Height
    {
        get
        {
            if (HaveValue(DcmTag.Rows.Group, DcmTag.Rows.Element) == null)
            {
                throw new DcmException(ErrorCode.ElementNotContain, "Rowsが存在しません。");
            }
            return this[DcmTag.Rows.Group, DcmTag.Rows.Element].GetInt();
        }
    }

    public string? SOPInstanceUID
    {
        get { return GetStringValue(DcmTag.SOPInstanceUID.Group, DcmTag.SOPInstanceUID.Element, null); }
    }
    public string? SOPClassUID
    {
        get { return GetStringValue(DcmTag.SOPClassUID.Group, DcmTag.SOPClassUID.Element, null); }
    }

    public string? Modality
    {
        get { return GetStringValue(DcmTag.Modality.Group, DcmTag.Modality.Element, null)?.TrimEnd(); }
    }

    /// <summary>
    /// Double値配列で取得
    /// </summary>
    public double[]? ImagePositionPatient
    {
        get
        {
            var tag = DcmTag.ImagePositionPatient;
            var val = this[tag.Group, tag.Element];
            if (val == null)
            {
                return null;
            }
            // Multi-valued decimal strings are split on backslash and read with '.' as the decimal
            // separator. Any part that double.Parse rejects throws to the caller instead of
            // returning null.
            return val.GetString()
                .Split('\\')
                .Select(x => double.Parse(x, System.Globalization.CultureInfo.InvariantCulture))
                .ToArray();
        }
    }

    /// <summary>
    /// Double値配列で取得
    /// </summary>
    public double[]? PixelSpacing
    {
        get
        {
            var tag = DcmTag.PixelSpacing;
            var val = this[tag.Group, tag.Element];
            if (val == null)
            {
                return null;
            }
            // Same parsing as ImagePositionPatient: "0.5\0.5" gives { 0.5, 0.5 }.
            return val.GetString()
                .Split('\\')
                .Select(x => double.Parse(x, System.Globalization.CultureInfo.InvariantCulture))
                .ToArray();
        }
    }

    public PlaneType Plane
    {
        get
        {
            return _plane;
        }
        set
        {
            _plane = value;
        }
    }

    public string Path
    {
        get { return _path; }
    }

    private void SetPath(string value)
    {
        _path = value;
    }

    public static DataElement? GetElement(string path, ushort group, ushort element)
    {
        DataElement val;
        DataElement? ret = null;

        using (FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            var dic = DcmDictionary.Instance();
            FileMetaInfo metaInfo = new FileMetaInfo(input);

            // The group checked is the header's group, so the answer comes from the header and the
            // dataset is not read.
            if (group == DcmTag.MediaStorageSOPClassUID.Group)
            {
                return metaInfo[group, element];
            }

            DcmTransferSyntax ts = metaInfo.TransferSyntax;
            // Reads elements one by one and stops at the first match, so the rest of the file is
            // not parsed; null when the stream ends first.
            while ((val = DataElement.GetElement(input, dic, ts)) != null)
            {
                if (val.Group != group || val.Element != element)
                {
                    continue;
                }
                ret = val;
                break;
            }
        }

        return ret;
    }

    public static int GetElement(string path, IEnumerable<SearchItem> targets)
    {
        int count = 0;
        using (FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            count = GetElement(input, targets);
        }
        return count;
    }

    /// <summary>
    /// Returns how many targets got an Item, or 0 when the stream is not DICOM or anything throws.
    /// targets is enumerated several times, so it must yield the same SearchItem objects each time,
    /// or the assignments are lost.
    /// </summary>
    public static int GetElement(Stream input, IEnumerable<SearchItem> targets)
    {
        int count = 0;
        try
        {

            var dic = DcmDictionary.Instance();
            if (!IsDicomFile(input))
            {
                return 0;
            }

            var meta = new FileMetaInfo(input);
            var ts = meta.TransferSyntax;
            foreach (var item in targets)
            {
                // Every target is first looked up in the header. Example: three targets with one
                // found here gives count 1, and scanning stops as soon as count reaches 3.
                item.Item = meta[item.Group, item.Element];
                if (item.Item != null)
                {
                    ++count;
                }
            }
            if (count == targets.Count())
            {
                return count;
            }

            DataElement val;
            while ((val = DataElement.GetElement(input, dic, ts)) != null)
            {
                foreach (var item in targets)
                {
                    // Targets already filled, from the header or an earlier element, are skipped;
                    // two targets with the same tag are both filled by one element.
                    if (item.Item != null || item.Group != val.Group || item.Element != val.Element)
                    {
                        continue;
                    }
                    item.Item = val;
                    ++count;
                    if (count == targets.Count())
                    {
                        return count;
                    }
                }
            }
        }
        catch (Exception)
        {
            return 0;
        }
        return count;
    }

    public static long GetDatasetPostion(string path)
    {
        long position = 0;
        using (FileStream input = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            // Parsing the header leaves the stream just past it, which is the offset where the
            // dataset starts.
            new FileMetaInfo(input);
            position = input.Position;
        }
        return position;
    }

    public DataElement[] GetElements()
    {
        List<DataElement> elements = new List<DataElement>();
        // Uses this class's enumerator, so header elements come before dataset elements.
        foreach (DataElement obj in this)
        {
            elements.Add(obj);
        }
        return elements.ToArray();
    }

    public void Insert(DataElement element)
    {
        // Header tags go into FileMetaInfo and all others into the dataset, where Insert replaces
        // an equal tag or places the element in tag order.
        if (FileMetaInfo.IsMetaInfoTag(element))
        {
            this.FileMetaInfomation.Insert(element);
        }
        else
        {
            this.Elements.Insert(element);
        }
    }

    public void Remove(DataElement? element)
    {
        if (element == null)
        {
            return;
        }
        if (FileMetaInfo.IsMetaInfoTag(element))
        {
            this.FileMetaInfomation.Remove(element);
        }
        else
        {
            this.Elements.Remove(element);
        }
    }

    public void Remove(ushort group, ushort element)
    {
        // A tag that is not found gives null, which Remove ignores.
        Remove(this[group, element]);
    }

    public void Export(string path, bool bDepth)
    {
        // bDepth true passes 0 and false passes -1 to both the header and the element writers.
        int depth = bDepth ? 0 : -1;
        using (StreamWriter writer = new StreamWriter(path)) // 書き込むファイルを開く (UTF-8 BOM無し)
        {
            if (_metaInfo != null)
            {
                _metaInfo.Export(writer, depth);
            }
            if (this.Elements != null)
            {
                // Dataset elements are written with the header's transfer syntax, after the
                // header.
                foreach (DataElement elm in this.Elements)
                {
                    elm.Write(writer, this.TransferSyntax, depth);
                }
            }
        }
    }

    public void Save(string path, bool updatePath = true)
    {
        if (updatePath)
        {
            // The path is updated before the file is opened; FileMode.Create overwrites an
            // existing file.
            SetPath(path);
        }
        using (FileStream output = new FileStream(path, FileMode.Create, FileAccess.Write))
        {
            this.Save(output);
        }
    }

    public void Save(Stream output)
    {
        try
        {
            // The meta header carries the dataset's SOP Instance UID, also after the UID changed.
            var sop = Elements[DcmTag.SOPInstanceUID.Group, DcmTag.SOPInstanceUID.Element];
            if (sop != null)
            {
                // Header elements use Explicit VR Little Endian whatever the dataset's syntax is,
                // which DICOM Part 10 requires of the meta group.
                FileMetaInfomation.Insert(new DataElement(FileMetaInfo.Group, 0x0003, DcmTransferSyntax.GetInstance(DcmUID.ExplicitVRLittleEndian.UID), sop.Values));
            }

            FileMetaInfomation.Write(output);

            /* Datasetをファイルに書く */
            DcmTransferSyntax ts = FileMetaInfomation.TransferSyntax;
            foreach (DataElement elem in this.Elements)
            {
                elem.Write(output, ts);
            }
        }
        catch (DcmException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // Other exceptions are wrapped as GeneralException so callers only have to catch
            // DcmException.
            throw new DcmException(ErrorCode.GeneralException, ex);
        }
    }

    public DataElement? this[ushort group, ushort element]
    {
        get
        {
            // Only the header group is looked up in the header; any other group is looked up only
            // in the dataset.
            if (group == FileMetaInfo.Group)
            {
                return FileMetaInfomation[group, element];
            }

            return Elements.Find(group, element);
        }
    }

    public DataElement[] this[ushort group]
    {
        get
        {
            DataElement[] val;
            if (FileMetaInfo.Group == group)
            {
                val = FileMetaInfomation.Elements.GetElements(group);
            }
            else
            {
                val = Elements.GetElements(group);
            }
            return val;
        }
    }

    public static bool IsDicomFile(string path)
    {
        bool ret = false;
        using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            ret = IsDicomFile(stream);
        }
        return ret;
    }

    public static bool IsDicomFile(Stream input)
    {
        return FileMetaInfo.IsDicomFile(input);
    }

    /// <summary>
    /// Valueを持ちっているかどうか調べる
    /// </summary>
    /// <param name="group"></param>
    /// <param name="element"></param>
    /// <returns></returns>
    public DataElement? HaveValue(ushort group, ushort element)
    {
        var elment = this[group, element];
        // An element that is present but has zero size counts as absent, so callers get null for
        // it.
        if (elment != null && elment.Size == 0)
        {
            elment = null;
        }
        return elment;
    }

    public void Load(string path)
    {
        // The path is recorded before the stream is opened.
        SetPath(path);
        using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
        {
            this.Load(stream);
        }
    }

    public void Load(Stream input)
    {
        // A stream with its own meta header replaces the header. One without keeps a header that
        // was set beforehand, for example through the FileMetaInfo constructor, and its transfer
        // syntax is used to decode the stream.
        if (_metaInfo == null || IsDicomFile(input))
        { 
            _metaInfo = CreateFileMetaInfo(input);
        }

        var ts = FileMetaInfomation.TransferSyntax;
        var dic = DcmDictionary.Instance();
        // Old dataset elements are cleared, so Load replaces the whole dataset and is not
        // additive.
        Elements.Clear();
        Elements.TransferSyntax = ts;


        DataElement val;


        // AddNew keeps the elements in stream order; DataElement.GetElement returns null at the
        // end of the data.
        while ((val = DataElement.GetElement(input, dic, ts)) != null)
        {
            Elements.AddNew(val);
        }

        // The character set is applied only after every element is read, because the Specific
        // Character Set element must be found first.
        var encodingName = GetSpecificCharacterSet();
        foreach (DataElement elm in Elements)
        {
            SetCharacterSet(elm, encodingName);
        }
    }

    private static void SetCharacterSet(DataElement elm, string encodingName)
    {
        // Only VRs with encoded text get the name; an empty name leaves Charcterset unchanged, but
        // sequences are still searched.
        if (!string.IsNullOrEmpty(encodingName) && elm.Vr.TextEncoding == VR.TextEncode.Encoded)
        {
            elm.Charcterset = encodingName;
        }
        // Text inside a sequence item is in the item's own Specific Character Set where it has
        // one, which also holds for the items nested in it (PS3.3 C.12.1.1.2); else in the
        // enclosing one.
        if (elm.Vr == VR.SQ)
        {
            foreach (SequenceItem item in elm.Sequence)
            {
                var own = item.Elements[DcmEncoding.TagGroup, DcmEncoding.TagElement];
                var itemEncodingName = own != null ? DcmEncoding.GetString(own.Values) : encodingName;
                foreach (DataElement child in item.Elements)
                {
                    SetCharacterSet(child, itemEncodingName);
                }
            }
        }
    }

    /// <summary>
    /// Get the file plan type.
    /// </summary>
    /// <param name="file"></param>
    /// <returns></returns>
    public static PlaneType GetPlaneType(DcmFile file)
    {
        PlaneType type = PlaneType.None;

        try
        {

            // DICOM file only.
            double[,] imageOrientationPatientMat = new double[2, 3];
            // A missing ImageOrientationPatient element or fewer than six values throws here, and
            // the catch gives None.
            double[] o0 = file[DcmTag.ImageOrientationPatient.Group, DcmTag.ImageOrientationPatient.Element].GetDoubleArray();

            imageOrientationPatientMat[0, 0] = o0[0];
            imageOrientationPatientMat[0, 1] = o0[1];
            imageOrientationPatientMat[0, 2] = o0[2];

            imageOrientationPatientMat[1, 0] = o0[3];
            imageOrientationPatientMat[1, 1] = o0[4];
            imageOrientationPatientMat[1, 2] = o0[5];

            double[] o = new double[3];
            // o is the cross product of the row and column direction cosines, the slice normal.
            // Example: row (1,0,0) and column (0,1,0) give (0,0,1), so Axial; row (0,1,0) and
            // column (0,0,-1) give (-1,0,0), so Sagittal.
            o[0] = (imageOrientationPatientMat[0, 1] * imageOrientationPatientMat[1, 2] - imageOrientationPatientMat[0, 2] * imageOrientationPatientMat[1, 1]);
            o[1] = (imageOrientationPatientMat[0, 2] * imageOrientationPatientMat[1, 0] - imageOrientationPatientMat[0, 0] * imageOrientationPatientMat[1, 2]);
            o[2] = (imageOrientationPatientMat[0, 0] * imageOrientationPatientMat[1, 1] - imageOrientationPatientMat[0, 1] * imageOrientationPatientMat[1, 0]);

            // The largest absolute component picks the plane: x Sagittal, y Coronal, otherwise
            // Axial, which also takes ties.
            if (Math.Abs(o[0]) > Math.Abs(o[1]) && Math.Abs(o[0]) > Math.Abs(o[2]))
            {
                type = PlaneType.Sagittal;
            }
            else if (Math.Abs(o[1]) > Math.Abs(o[0]) && Math.Abs(o[1]) > Math.Abs(o[2]))
            {
                type = PlaneType.Coronal;
            }
            else
            {
                type = PlaneType.Axial;
            }
            return type;
        }
        catch (Exception)
        {
            return PlaneType.None;
        }
    }


    public void UpdateSopInstanceUid(string uid)
    {
        // A missing or zero-size SOP Instance UID throws a plain Exception; the header's copy is
        // refreshed only when Save runs.
        var elm = HaveValue(DcmTag.SOPInstanceUID.Group, DcmTag.SOPInstanceUID.Element);
        if (elm == null)
        {
            throw new Exception("SOPInstanceUIDが存在しません");
        }
        elm.SetString(uid);
    }

    public string GetSpecificCharacterSet()
    {
        string result = string.Empty;
        // Only the top-level dataset is read; an empty string means no Specific Character Set.
        var elment = Elements[DcmEncoding.TagGroup, DcmEncoding.TagElement];
        if (elment != null)
        {
            result = DcmEncoding.GetString(elment.Values)!;
        }
        return result;
    }

    public DcmEncoding[] GetSpecificEncoder()
    {
        return DcmEncoding.GetEncoders(GetSpecificCharacterSet())!;
    }

    #region IEnumerable メンバ

    public IEnumerator GetEnumerator()
    {
        // Header elements are yielded first, then dataset elements.
        if (this.FileMetaInfomation != null)
        {
            foreach (var element in this.FileMetaInfomation)
            {
                yield return element;
            }
        }
        if (this.Elements != null)
        {
            foreach (var element in this.Elements)
            {
                yield return element;
            }
        }
    }

    /// <summary>
    /// Tag string valueを取得します。
    /// </summary>
    /// <param name="group"></param>
    /// <param name="element"></param>
    /// <param name="defValue"></param>
    public string? GetStringValue(ushort group, ushort element, string? defValue = null)
    {
        try
        {
            // Missing, zero-size, or a conversion that throws all give defValue.
            DataElement? elm = HaveValue(group, element);
            return elm != null ? elm.GetString() : defValue;
        }
        catch (Exception)
        {
            return defValue;
        }
    }

    public DateTime? GetDateTimeValue(ushort group, ushort element, DateTime? defValue = null)
    {
        try
        {
            DataElement? elm = HaveValue(group, element);
            return elm != null ? elm.GetDateTime() : defValue;

        }
        catch (Exception)
        {
            return defValue;
        }
    }

    public double GetDecimalValue(ushort group, ushort element, double defValue)
    {
        try
        {
            DataElement? elm = HaveValue(group, element);
            return elm != null ? elm.GetDouble() : defValue;

        }
        catch (Exception)
        {
            return defValue;
        }
    }
    #endregion

    private FileMetaInfo CreateFileMetaInfo(Stream input)
    {
        try
        {
            return new FileMetaInfo(input);
        }
        catch (DcmDataFormatException)
        {
            // A stream without a readable header is rewound to 0 and read as a bare dataset with
            // an empty header, so the stream must be seekable.
            input.Position = 0;
            return new FileMetaInfo();
        }
        catch (DcmException)
        {
            throw;
        }
        catch (Exception ex)
        {
            throw new DcmException(ErrorCode.GeneralException, ex);
        }
    }

    public static void InsertElements(IEnumerable<(ushort group, ushort element)> tags, DcmTransferSyntax transferSyntax, DcmFile src, DcmFile dst)
    {
        foreach (var tag in tags)
        {
            var elm = src[tag.group, tag.element];
            if (elm != null && elm.HasValue)
            {
                // Tags absent from src or for which HasValue is false are skipped; each copy is
                // made with transferSyntax and goes through Insert, so an equal tag in dst is
                // replaced.
                dst.Insert(new DataElement(src[tag.group, tag.element]!, transferSyntax));
            }
        }
    }
}
