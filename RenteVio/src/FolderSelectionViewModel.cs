/*
 * Zip export operation: anonymizes a DicomRT and saves it as a zip file in the folder held by
 * Folder. That folder is restored from AppSettings when the view model is built and written back
 * to AppSettings on each change, and it is validated only while this operation is the active one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BelmeLor.AIVOT.Properties;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.RT;
using BelmeLor.DICOM.RT.Anonymizer;
using App.Dialogs;
using BelmeLor.UI.Common.Helper;
using CommunityToolkit.Mvvm.Input;
using MvvmValidation;

internal sealed partial class FolderSelectionViewModel : AnonymizeOperationBase
{
    private readonly ExportMode _outputType = ExportMode.ZipFile;
    private string _folder;
    private RelayCommand selectFolderCommand;
    public FolderSelectionViewModel()
    {
        Validator.AddRule(nameof(Folder), ValidateFolderProperty);
        // The folder chosen in an earlier session comes back.
        _folder = App2.GetAppSettings().GetFolder();
    }
    public override ExportMode OutputType => _outputType;
    public string Folder
    {
        get => _folder;
        set
        {
            // SetProperty returns false when the value is unchanged, so neither the settings nor
            // the validation are touched then.
            if (!SetProperty(ref _folder, value, CommonResource.Folder))
                return;
            App2.GetAppSettings().SetFolder(value);
            _ = TryValidate();
        }
    }
    public RelayCommand SelectFolderCommand => selectFolderCommand ??= new RelayCommand(SelectFolder, () => true);
    private void SelectFolder()
    {
        string folder = AppHelper.SelectFolder(CommonResource.Folder, Folder);
        // A null or empty result leaves Folder as it was.
        if (!string.IsNullOrEmpty(folder))
            Folder = folder;
    }
    /// <summary>
    /// Only the operation chosen by the radio buttons needs an existing folder for the zip file.
    /// </summary>
    private RuleResult ValidateFolderProperty()
    {
        return RuleResult.Assert(!IsActive || System.IO.Directory.Exists(Folder), "The output folder does not exist.");
    }
    /// <summary>
    /// The folder argument is ignored; the zip always goes to the Folder property.
    /// </summary>
    public override Task<string?> ExecuteAsync(string folder, DicomRT rt, AnonymizeSetting setting, CancellationToken cancellationToken, IProgress<RTAnoymizeResult>? progress = null) => AnonymizeAndSaveZip(rt, setting, cancellationToken, progress);
    private async Task<string> AnonymizeAndSaveZip(DicomRT source, AnonymizeSetting setting, CancellationToken cancellationToken, IProgress<RTAnoymizeResult> progress)
    {
        var results = await AnonymizeOperationBase.OutputAsync(source, setting, progress);
        // When any file failed to anonymize the user must confirm with OK, otherwise null is
        // returned and nothing is saved; a null results list skips the question and saves.
        if (results?.Any(x => x.Result == RTAnoymizeResult.AnoymizeResult.Fail) == true && MessageBox.Show(Messages.Confirm_AnonymizeErrorSave, string.Empty, MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
            return null;
        // The cancellation token reaches only this save step, not the anonymization above.
        await Task.Run(() => DataStore.SaveZipFile(source, Folder, cancellationToken));
        return Folder;
    }
}
