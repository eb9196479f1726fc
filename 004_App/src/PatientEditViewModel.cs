using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.UI.Common;
using BelmeLor.UI.Common.Helper;
using BelmeLor.UI.Common.ViewModel;
using App.Dialogs;
using CommunityToolkit.Mvvm.Input;
using Messages = BelmeLor.AIVOT.Properties.Messages;

public sealed partial class PatientEditViewModel : WindowViewModelBase
{
    private string _patientName;
    private bool _enableEditPatientName;

    private string _patientID;

    private bool _enableEditPatientID;
    private RelayCommand selectCommand;
    private RelayCommand okCommand;
    private RelayCommand cancelCommand;
    private AnonymizeSetting _anonymizeSetting;
    public PatientEditViewModel()
    {
        Init();
    }


    public string PatientName
    {
        get => _patientName;
        // The third argument names the property for display, not for change notification.
        set => SetProperty(ref _patientName, value, Messages.PatientName);
    }
    public bool EnableEditPatientName { get => _enableEditPatientName; set => SetProperty(ref _enableEditPatientName, value, Messages.CheckEditPatientName); }
    public string PatientID
    {
        get => _patientID;
        set => SetProperty(ref _patientID, value, Messages.PatientID);
    }
    public bool EnableEditPatientID { get => _enableEditPatientID; set => SetProperty(ref _enableEditPatientID, value, Messages.CheckEditPatientID); }
    /// <summary>
    /// The settings dialog's view model is loaded under a wait cursor; the form is reloaded only
    /// when the dialog returns true.
    /// </summary>
    public RelayCommand DetailCommand => selectCommand ??= new RelayCommand(async () =>
    {
        var dialog = new ViewModelDialogWindow();
        using (new WaitCursor(null))
        {
            dialog.DataContext = await AnonymizeSettingsViewModel.GetAsync();
        }
        // 0.3 is passed to the dialog helper along with the window.
        if (WindowHelper.ShowDialog(dialog, 0.3) == true)
            Init();
    });
    public RelayCommand OKCommand => okCommand ??= new RelayCommand(Accept);
    public RelayCommand CancelCommand => cancelCommand ??= new RelayCommand(Cancel);
}
