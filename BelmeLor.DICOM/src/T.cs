namespace BelmeLor.DICOM
{
    /// <summary>
    /// The maker's hidden string table. The strings stay hidden: every id gives an empty string.
    /// </summary>
    public static class T
    {
        public static string E(int id)
        {
            return string.Empty;
        }
    }
}
