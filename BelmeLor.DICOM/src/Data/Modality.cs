namespace BelmeLor.DICOM.Data
{
    /// <summary>
    /// Modality (0008,0060) codes of the RT objects.
    /// </summary>
    public static class Modality
    {
        public const string RTIMAGE = "RTIMAGE";
        public const string RTPLAN = "RTPLAN";
        public const string INTENSITYMAP = "INTENSITYMAP";
        public const string RTRECORD = "RTRECORD";
        public const string RTDOSE = "RTDOSE";
        public const string RTSTRUCT = "RTSTRUCT";
    }
}
