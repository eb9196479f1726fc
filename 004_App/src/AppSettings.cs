public sealed partial class AppSettings
{
    /// <summary>
    /// Static, so one data folder is shared by all instances.
    /// </summary>
    private static string s_dataFolder;
    private string _folder;
    private string _filePath;
    public AppSettings()
    {
    }
}
