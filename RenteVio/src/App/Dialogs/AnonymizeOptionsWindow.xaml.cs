namespace App.Dialogs;
using BelmeLor.AIVOT.Logging;
using BelmeLor.DICOM.IO;
using BelmeLor.DICOM.RT;
using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.UI.Common.ViewModel;
using MahApps.Metro.Controls;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
public sealed partial class AnonymizeOptionsWindow : MetroWindow {
    public AnonymizeOptionsWindow() {
        this.InitializeComponent();

        // A fresh identifier per window lets ProgressDialog.Show target this window's host when
        // several are open.
        this.MainDialogHost.Identifier = Guid.NewGuid().ToString();
        this.DataContextChanged += this.AnonymizeOptionsWindow_DataContextChanged;
    }

    /// <summary>
    /// async void: any failure, including a null from FirstOrDefault on an empty folder, is logged
    /// and shown.
    /// </summary>
    public static async void RunAnonymizeAsync() {
        try {
            List<DicomRT> fileList = await DicomRT.LoadFromFolderAsync(@"", DicomRTSetting.GetDefaultSetting());
            DicomRT dicomRT = fileList.FirstOrDefault();
            RTAnonymizer anonymizer = new(dicomRT);

            AnonymizeSetting setting = AnonymizeSetting.CreateDefaultSetting();
            await anonymizer.ExecuteAsync(setting, new Progress<RTAnoymizeResult>(x => Console.WriteLine(x)));
            // Runs after ExecuteAsync completes, so private tags are removed from the anonymized
            // data.
            anonymizer.RemovePrivateTag();
            var dstAnonFolderPath = @"";
            // Numbering starts at 1.dcm and runs on through the image loop.
            int counter = 0;
            foreach (var item in dicomRT.Modality) {
                item.Save(Path.Combine(dstAnonFolderPath, (++counter) + ".dcm"), true);
            }

            // Structure, plan and dose go to RS.dcm, RP.dcm and RD.dcm, each save passing true.
            var structurePath = Path.Combine(dstAnonFolderPath, "RS.dcm");
            dicomRT.Structure.FirstOrDefault().Save(structurePath, true);

            dicomRT.Plan.FirstOrDefault().Save(Path.Combine(dstAnonFolderPath, "RP.dcm"), true);

            dicomRT.Dose.FirstOrDefault().Save(Path.Combine(dstAnonFolderPath, "RD.dcm"), true);

            // The counter goes on from the modality loop, so image files get names of their own.
            foreach (var dcm in dicomRT.Image) {
                var path = Path.Combine(dstAnonFolderPath, (++counter) + ".dcm");
                dcm.Save(path, true);
            }

            // Reloads the structure file that was just written.
            _ = new DcmFile(structurePath);
            dicomRT = null;
            anonymizer = null;
        } catch (Exception ex) {
            Logger.Error("Anonymize failed", ex);
            _ = MessageBox.Show(ex.Message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
        }

    }

    /// <summary>
    /// Hands the view model both the window and the host identifier so it can open dialogs here.
    /// </summary>
    void AnonymizeOptionsWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
        if (e.NewValue is IWindowViewModel vm) {
            vm.Wnd = this;
            vm.HostIdentifier = this.MainDialogHost.Identifier;
        }
    }
}
