/*
 * Handles the user commands of the anonymizer window. Picking or dropping a folder loads its
 * studies through LoadPaths and records the source folder. Running anonymizes each loaded study in
 * turn with the selected output operation, and the settings command opens the anonymize settings
 * dialog. Loading and running both set the shared isBusy flag while they work, and a run uses only
 * what a prior load put into dicomRtItems and Files. Exceptions are caught inside each handler,
 * because an async void method gives its caller no task to observe them.
 */
#pragma warning disable CA1416

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BelmeLor.AIVOT.Logging;
using BelmeLor.AIVOT.Properties;
using BelmeLor.DICOM.RT;
using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.UI.Common;
using BelmeLor.UI.Common.Helper;
using App.Dialogs;

public sealed partial class AnonymizerViewModel
{
    /// <summary>
    /// Opens the folder.
    /// </summary>
    private async void OpenFolder_Execute()
    {
        try
        {
            // The picker opens at the folder saved in the app settings, and a null or empty result
            // leaves the loaded data untouched.
            string folder = AppHelper.SelectFolder(Resources.SelectDicomRTFolder, App2.GetAppSettings().GetDicomRtFolder());
            if (string.IsNullOrEmpty(folder))
            {
                return;
            }

            // The choice is saved before loading, so the next picker starts there even if the load
            // fails.
            App2.GetAppSettings().SetDicomRtFolder(folder);

            await LoadFolder(folder);
            // Assigned only after LoadFolder returns without throwing; RunCommand_Execute
            // validates the output against it.
            sourceFolder = folder;
        }
        catch (Exception ex)
        {
            Logger.Error("Open folder failed", ex);
            _ = MessageBox.Show(WindowHelper.GetActiveWindow(), $"{Resources.FolderLoadFailed}{Environment.NewLine}{ex.Message}", string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// Processes drag and drop events on the window.
    /// </summary>
    /// <param name="e">The <see cref="DragEventArgs"/> instance containing the event data.</param>
    private async void MainWindow_Drop(DragEventArgs e)
    {
        // A drop that is not a file drop, or that holds no paths, is ignored.
        if (e.Data.GetData(DataFormats.FileDrop) is not string[] files || !ListHelper.HasItems(files))
        {
            return;
        }

        // Ignored while a load or run is under way, because LoadPaths clears and refills the lists
        // a run iterates.
        if (isBusy)
        {
            return;
        }

        // A dropped file stands for the folder that holds it and a dropped folder for itself, so a
        // single folder or files from one folder pass and give the source folder; the rest is ignored.
        List<string> directoryNames = files.Select(t => File.Exists(t) ? Path.GetDirectoryName(t) : t).Distinct().ToList();
        // For example, a.dcm and b.dcm from folder D both map to D and pass, while one file from D
        // and one from E give two names and the drop is ignored.
        if (directoryNames.Count() != 1)
        {
            return;
        }

        try
        {
            // The dropped paths themselves are loaded, while the source folder comes from their
            // shared folder.
            await LoadPaths(files);

            sourceFolder = directoryNames.First();
        }
        catch (Exception ex)
        {
            Logger.Error("Drop load failed", ex);
            _ = MessageBox.Show(WindowHelper.GetActiveWindow(), $"{Resources.FolderLoadFailed}{Environment.NewLine}{ex.Message}", string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}

public sealed partial class AnonymizerViewModel
{
    /// <summary>
    /// Handles the Executed event of the RunCommand control.
    /// </summary>
    private async void RunCommand_Execute()
    {
        try
        {
            // The selected output operation checks its own settings against the source folder; a
            // failed check ends the run before any dialog or busy state.
            if (!OutputSettings[SelecteOutputType].Validate(sourceFolder))
            {
                return;
            }

            PatientEditViewModel confirmViewModel = new();

            SimpleDialogWindow confirmWindow = new()
            {
                DataContext = confirmViewModel,
            };

            // Only an explicit true from the confirmation dialog continues; false or null returns.
            bool? dialogResult = confirmWindow.ShowDialog(0.3);

            if (dialogResult is not true)
            {
                return;
            }

            int studyCount = dicomRtItems.Count;
            int studyIndex = 0;
            string lastOutputPath = null;
            AnonymizeSetting setting;

            CancellationTokenSource cancellationTokenSource = new();
            CancellationToken ct = cancellationTokenSource.Token;

            // The anonymize setting is loaded once and shared by every study of this run.
            setting = App2.LoadAnonymizeSetting();

            isBusy = true;
            RefreshCommands();

            // The scope's callback cancels the token that ExecuteAsync receives and that the loop
            // checks after each study.
            using (BusyScope busyScope = new(HostIdentifier, () => cancellationTokenSource.Cancel()))
            {
                // Progress reports find their row by SOPInstanceUID; two rows with the same UID
                // make ToDictionary throw, which ends in the save-failed message.
                Dictionary<string, ResultRowViewModel> rows = Files.ToDictionary(r => r.SOPInstanceUID);

                foreach (StudyRecord item in dicomRtItems)
                {
                    // Showing enough time to the message box to get updated.
                    if (studyCount > 1)
                    {
                        // With three studies the message reads 0/3, 1/3 and 2/3, because the index
                        // is raised only after a study finishes.
                        busyScope.UpdateMessage($"Removing {studyIndex}/{studyCount}");
                        await Task.Delay(100);
                    }
                    // Rows are marked by the progress callback, as their files are done.
                    DicomRT dicomRT = await item.Merge(DicomRTSetting.GetDefaultSetting());

                    // Progress raises its callback on the context captured where it is created,
                    // here the handler's, so the rows can be changed from it.
                    var anonymizeResult = await OutputSettings[SelecteOutputType].ExecuteAsync(
                                                                        sourceFolder,
                                                                        dicomRT,
                                                                        setting,
                                                                        ct,
                                                                        new Progress<RTAnoymizeResult>(r =>
                                                                                {
                                                                                    // Each step reports every file: a failed step marks the row Fail and takes it
                                                                                    // out of this run's dictionary, so a later step's Success in this run does not
                                                                                    // turn it back. The next run builds its dictionary afresh.
                                                                                    if (rows.TryGetValue(r.SOPInstanceUID, out ResultRowViewModel row))
                                                                                    {
                                                                                        if (r.Result == RTAnoymizeResult.AnoymizeResult.Success)
                                                                                        {
                                                                                            row.MarkAnonymized();
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            row.Result = r.Result;
                                                                                            _ = rows.Remove(r.SOPInstanceUID);
                                                                                        }
                                                                                    }
                                                                                }));

                    studyIndex++;
                    // A later non-empty result replaces an earlier one, so the
                    // last returned path is opened.
                    if (!string.IsNullOrEmpty(anonymizeResult))
                    {
                        lastOutputPath = anonymizeResult;
                    }

                    // Cancellation is seen only between studies; the exception is swallowed by the
                    // catch below, so nothing is opened and no error is shown.
                    if (ct.IsCancellationRequested)
                    {
                        ct.ThrowIfCancellationRequested();
                    }
                }
            }

            // If no study returned a path, there is nothing to open.
            if (string.IsNullOrEmpty(lastOutputPath))
            {
                return;
            }

            AppHelper.OpenExplorer(lastOutputPath);
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            Logger.Error("Save Failed", ex);
            _ = MessageBox.Show(WindowHelper.GetActiveWindow(), $"{Resources.FolderSaveFailed}{Environment.NewLine}{ex.Message}", string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
        }
        finally
        {
            // The finally also runs on the early returns, so the flag is cleared and the commands
            // are refreshed on every exit.
            isBusy = false;
            RefreshCommands();
        }
    }
}

// Setting command handlers

public sealed partial class AnonymizerViewModel
{
    /// <summary>
    /// Shows a wait cursor only while the settings view model is obtained, then opens the dialog
    /// modally once that scope is disposed.
    /// </summary>
    private static async void OpenSettings_Execute()
    {
        ViewModelDialogWindow settingWindow = new();

        using (WaitCursor waitCursor = new(null))
        {
            settingWindow.DataContext = await AnonymizeSettingsViewModel.GetInstance();
        }

        _ = settingWindow.ShowDialog(0.3);
    }
}

#pragma warning restore CA1416
