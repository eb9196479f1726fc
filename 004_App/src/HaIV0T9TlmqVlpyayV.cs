using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BelmeLor.AIVOT.Properties;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.RT;
using BelmeLor.DICOM.RT.Anonymizer;
using App.Dialogs;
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
    }
    public override ExportMode OutputType => _outputType;
    public string Folder
    {
        get => _folder;
        set
        {
            // SetProperty returns false when the value is unchanged, so the settings write and
            // validation run only on a real change.
            if (!SetProperty(ref _folder, value, CommonResource.Folder))
                return;
            // The chosen folder is stored in the app settings at once, before validation, so even
            // a rejected folder is kept.
            App2.GetAppSettings().SetFolder(value);
            // The validation task is discarded; results reach the UI through the validator rather
            // than through this setter.
            _ = TryValidate();
        }
    }
    public RelayCommand SelectFolderCommand => selectFolderCommand ??= new RelayCommand(SelectFolder, () => true);
    private async Task<string> Send(DicomRT source, AnonymizeSetting setting, CancellationToken cancellationToken, IProgress<RTAnoymizeResult> progress)
    {
        // The anonymized files are saved even after failures if the user confirms; Cancel returns
        // null and nothing is written.
        var errRlt = await AnonymizeOperationBase.Send(source, setting, progress);
        if (errRlt?.Any(x => x.Success == false) == true && MessageBox.Show(Messages.Confirm_AnonymizeErrorSave, string.Empty, MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
            return null;
        try
        {
            // The zip save runs on a worker thread so the UI stays responsive; cancellation is
            // passed through to the save.
            await Task.Run(() => DataStore.SaveZipFileAndSubmitSuccessFiles(source, Folder, cancellationToken));
            return Folder;
        }
        catch (Exception)
        {
            throw;
        }
    }
}
public sealed partial class StudyRecord
{
    private readonly string _studyInstanceUID;
    /// <summary>
    /// A record starts from one file; further files of the same study are added to Files later.
    /// </summary>
    public StudyRecord(string folder, DcmFile file)
    {
        Files.Add(new FileSummary(file));
        Folder = folder;
        AddNewSeries(file.StudyInstanceUID);
        PatientID = file.PatientID;
        PatientName = file.PatientName;
    }
    public string Folder { get; set; }
    public string PatientID { get; init; }
    public string PatientName { get; init; }
    public List<FileSummary> Files { get; set; } = new List<FileSummary>();
}
