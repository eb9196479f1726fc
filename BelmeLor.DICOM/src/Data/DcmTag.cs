namespace BelmeLor.DICOM.Data
{
    /// <summary>
    /// Tags DcmFile reads by name.
    /// </summary>
    public static class DcmTag
    {
        public static readonly DcmDictionary.Tag MediaStorageSOPClassUID = new DcmDictionary.Tag(0x0002, 0x0002);
        public static readonly DcmDictionary.Tag SOPClassUID = new DcmDictionary.Tag(0x0008, 0x0016);
        public static readonly DcmDictionary.Tag SOPInstanceUID = new DcmDictionary.Tag(0x0008, 0x0018);
        public static readonly DcmDictionary.Tag StudyDate = new DcmDictionary.Tag(0x0008, 0x0020);
        public static readonly DcmDictionary.Tag StudyTime = new DcmDictionary.Tag(0x0008, 0x0030);
        public static readonly DcmDictionary.Tag Modality = new DcmDictionary.Tag(0x0008, 0x0060);
        public static readonly DcmDictionary.Tag PatientName = new DcmDictionary.Tag(0x0010, 0x0010);
        public static readonly DcmDictionary.Tag PatientID = new DcmDictionary.Tag(0x0010, 0x0020);
        public static readonly DcmDictionary.Tag StudyInstanceUID = new DcmDictionary.Tag(0x0020, 0x000D);
        public static readonly DcmDictionary.Tag SeriesInstanceUID = new DcmDictionary.Tag(0x0020, 0x000E);
        public static readonly DcmDictionary.Tag StudyID = new DcmDictionary.Tag(0x0020, 0x0010);
        public static readonly DcmDictionary.Tag SeriesNumber = new DcmDictionary.Tag(0x0020, 0x0011);
        public static readonly DcmDictionary.Tag ImagePositionPatient = new DcmDictionary.Tag(0x0020, 0x0032);
        public static readonly DcmDictionary.Tag ImageOrientationPatient = new DcmDictionary.Tag(0x0020, 0x0037);
        public static readonly DcmDictionary.Tag FrameOfReferenceUID = new DcmDictionary.Tag(0x0020, 0x0052);
        public static readonly DcmDictionary.Tag NumberOfFrames = new DcmDictionary.Tag(0x0028, 0x0008);
        public static readonly DcmDictionary.Tag Rows = new DcmDictionary.Tag(0x0028, 0x0010);
        public static readonly DcmDictionary.Tag Columns = new DcmDictionary.Tag(0x0028, 0x0011);
        public static readonly DcmDictionary.Tag PixelSpacing = new DcmDictionary.Tag(0x0028, 0x0030);
        public static readonly DcmDictionary.Tag RedPaletteColorLookupTableData = new DcmDictionary.Tag(0x0028, 0x1201);
        public static readonly DcmDictionary.Tag GreenPaletteColorLookupTableData = new DcmDictionary.Tag(0x0028, 0x1202);
        public static readonly DcmDictionary.Tag BluePaletteColorLookupTableData = new DcmDictionary.Tag(0x0028, 0x1203);
    }
}
