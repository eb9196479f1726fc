using System.Collections.Generic;
using System.IO;
using BelmeLor.Common.Helper;
using Newtonsoft.Json;

/// <summary>
/// The folders the user chose last, kept in a file of the data folder so that they come back at the
/// next start.
/// </summary>
public sealed partial class AppSettings
{
    private const string FileName = "AppSettings.json";
    private const string DicomRtFolderKey = "DicomRtFolder";
    private const string OutputFolderKey = "OutputFolder";
    private const string FolderKey = "Folder";

    /// <summary>
    /// Static, so one data folder is shared by all instances.
    /// </summary>
    private static string s_dataFolder;
    /// <summary>
    /// The zip export's folder.
    /// </summary>
    private string _folder;
    private string _filePath;
    private string _dicomRtFolder;
    private string _outputFolder;
    public AppSettings()
    {
    }

    /// <summary>
    /// Sets the data folder that Load and Save use.
    /// </summary>
    public static void Initialize(string dataFolder)
    {
        s_dataFolder = dataFolder;
    }

    /// <summary>
    /// Reads the settings file of the data folder; a missing or broken file gives empty settings.
    /// </summary>
    public static AppSettings Load()
    {
        AppSettings settings = new() { _filePath = Path.Combine(s_dataFolder, FileName) };
        if (!File.Exists(settings._filePath))
        {
            return settings;
        }

        Dictionary<string, string> values;
        try
        {
            values = JsonHelper.LoadWithHeader<Dictionary<string, string>>(settings._filePath).body;
        }
        catch (JsonException)
        {
            return settings;
        }

        if (values != null)
        {
            settings._dicomRtFolder = values.GetValueOrDefault(DicomRtFolderKey);
            settings._outputFolder = values.GetValueOrDefault(OutputFolderKey);
            settings._folder = values.GetValueOrDefault(FolderKey);
        }

        return settings;
    }

    public void Save()
    {
        Dictionary<string, string> values = new()
        {
            [DicomRtFolderKey] = _dicomRtFolder,
            [OutputFolderKey] = _outputFolder,
            [FolderKey] = _folder,
        };
        JsonHelper.Save(_filePath, FileName, body: values);
    }

    /// <summary>
    /// The folder last loaded with the folder picker.
    /// </summary>
    public string GetDicomRtFolder() => _dicomRtFolder;

    public void SetDicomRtFolder(string folder) => _dicomRtFolder = folder;

    /// <summary>
    /// The folder export's output folder.
    /// </summary>
    public string GetOutputFolder() => _outputFolder;

    public void SetOutputFolder(string folder) => _outputFolder = folder;

    /// <summary>
    /// The zip export's folder.
    /// </summary>
    public string GetFolder() => _folder;

    public void SetFolder(string folder) => _folder = folder;
}
