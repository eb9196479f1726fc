using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace BelmeLor.UI.Common.Helper;

public static class AppHelper
{
    /// <summary>
    /// Lets the user pick a folder, starting in initialFolder when it exists; null when cancelled.
    /// </summary>
    public static string SelectFolder(string description, string initialFolder)
    {
        OpenFolderDialog dialog = new() { Title = description };
        if (!string.IsNullOrEmpty(initialFolder) && Directory.Exists(initialFolder))
        {
            dialog.InitialDirectory = initialFolder;
        }

        System.Windows.Window owner = WindowHelper.GetActiveWindow();
        bool? result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
        return result == true ? dialog.FolderName : null;
    }

    /// <summary>
    /// Opens Explorer on a folder, or on a file's folder with the file selected.
    /// </summary>
    public static void OpenExplorer(string path)
    {
        string arguments = File.Exists(path) ? $"/select,\"{path}\"" : $"\"{path}\"";
        using Process process = Process.Start(new ProcessStartInfo("explorer.exe", arguments) { UseShellExecute = true });
    }
}
