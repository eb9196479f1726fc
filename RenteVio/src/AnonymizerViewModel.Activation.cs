/*
 * Applies the command line options on the window's first activation. A destination folder switches
 * output to folder mode and fills in that folder, and a source folder is loaded through
 * LoadFolder, which passes the single path on to LoadPaths.
 */
#pragma warning disable CA1416

using System;
using System.Threading.Tasks;
using System.Windows;
using BelmeLor.AIVOT.Logging;
using BelmeLor.AIVOT.Properties;
using BelmeLor.UI.Common.Helper;
using App.Dialogs;

public sealed partial class AnonymizerViewModel
{
    private async void Wnd_Activated(object sender, EventArgs e)
    {
        // Removing the handler first limits it to the first activation, so later focus changes do
        // not reload the folder.
        Wnd.Activated -= Wnd_Activated;

        if (HasValue(commandOptions.DestinationFolder))
        {
            SelecteOutputType = ExportMode.Folder;
            ((FolderOutputOperation)OutputSettings[ExportMode.Folder]).Folder = commandOptions.DestinationFolder;
        }

        if (!HasValue(commandOptions.SourceFolder))
        {
            return;
        }

        try
        {
            await LoadFolder(commandOptions.SourceFolder);
            // Set only when the load returns without throwing.
            sourceFolder = commandOptions.SourceFolder;
        }
        catch (Exception ex)
        {
            Logger.Error("Folder load failed", ex);
            _ = MessageBox.Show(WindowHelper.GetActiveWindow(), $"{Resources.FolderLoadFailed}{Environment.NewLine}{ex.Message}", string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}

// Load command handlers

public sealed partial class AnonymizerViewModel
{
    private async Task LoadFolder(string path)
    {
        await LoadPaths(new string[] { path });
    }
}
#pragma warning restore CA1416
