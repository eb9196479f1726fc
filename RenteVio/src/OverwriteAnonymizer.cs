/*
 * Overwrite operation: anonymizes a DicomRT, saves its DICOM files through
 * DataStore.SaveDicomFiles, which takes no target folder, and returns the folder it was given.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BelmeLor.AIVOT.Properties;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.RT;
using BelmeLor.DICOM.RT.Anonymizer;
using App.Dialogs;

internal sealed class OverwriteAnonymizer : AnonymizeOperationBase
{
    private readonly ExportMode _outputType = ExportMode.Overwrite;
    public OverwriteAnonymizer()
    {
    }
    public override ExportMode OutputType => _outputType;
    public override Task<string?> ExecuteAsync(string folder, DicomRT rt, AnonymizeSetting setting, CancellationToken cancellationToken, IProgress<RTAnoymizeResult>? progress = null) => AnonymizeAndOverwrite(rt, setting, cancellationToken, progress, folder);
    private async Task<string> AnonymizeAndOverwrite(DicomRT source, AnonymizeSetting setting, CancellationToken cancellationToken, IProgress<RTAnoymizeResult> progress, string folder)
    {
        var results = await AnonymizeOperationBase.OutputAsync(source, setting, progress);
        // A failed file asks for confirmation; anything but OK returns null and leaves the files
        // unsaved.
        if (results?.Any(x => x.Result == RTAnoymizeResult.AnoymizeResult.Fail) == true && MessageBox.Show(Messages.Confirm_AnonymizeErrorSave, string.Empty, MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
            return null;
        await Task.Run(() => DataStore.SaveDicomFiles(source, cancellationToken));
        // The returned folder is the caller's argument, not one derived from the saved files.
        return folder;
    }
}
