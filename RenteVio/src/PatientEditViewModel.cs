/*
 * Dialog view model for the patient name and patient ID replacements of the anonymize setting. It
 * works on the setting loaded from the file: Init fills the fields from it, Accept changes only
 * the checked items and saves the whole setting back, and DetailCommand opens the full settings
 * dialog and reloads everything when that dialog is accepted.
 */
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
    private RelayCommand detailCommand;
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
        set => SetProperty(ref _patientName, value, Messages.PatientName);
    }
    public bool EnableEditPatientName { get => _enableEditPatientName; set => SetProperty(ref _enableEditPatientName, value, Messages.CheckEditPatientName); }
    public string PatientID
    {
        get => _patientID;
        set => SetProperty(ref _patientID, value, Messages.PatientID);
    }
    public bool EnableEditPatientID { get => _enableEditPatientID; set => SetProperty(ref _enableEditPatientID, value, Messages.CheckEditPatientID); }
    public RelayCommand DetailCommand => detailCommand ??= new RelayCommand(async () =>
    {
        var dialog = new ViewModelDialogWindow();
        using (new WaitCursor(null))
        {
            // The wait cursor covers only the await for the settings view model, not the dialog
            // itself.
            dialog.DataContext = await AnonymizeSettingsViewModel.GetInstance();
        }
        // Only an accepted dialog reloads; Init then replaces the setting and all four fields, so
        // edits made here and not yet accepted are lost.
        if (WindowHelper.ShowDialog(dialog, 0.3) == true)
            Init();
    });
    public RelayCommand OKCommand => okCommand ??= new RelayCommand(Accept);
    public RelayCommand CancelCommand => cancelCommand ??= new RelayCommand(Cancel);

    /// <summary>
    /// DICOM tags (0010,0010) Patient's Name and (0010,0020) Patient ID share group 0x0010.
    /// </summary>
    private const ushort PatientGroup = 0x0010;
    private const ushort PatientNameElement = 0x0010;
    private const ushort PatientIDElement = 0x0020;

    /// <summary>
    /// Reads the saved setting: each field shows its item's replace value, and its check is on
    /// when the item replaces the tag.
    /// </summary>
    private void Init()
    {
        _anonymizeSetting = App2.LoadAnonymizeSetting();
        // A setting without an item list gets an empty one, so FindItem and SetReplace can work on
        // it.
        _anonymizeSetting.Items ??= new();

        AnonymizeItem nameItem = FindItem(PatientNameElement);
        // A missing item shows an empty field and, through IsReplaced, an unchecked box.
        PatientName = nameItem?.ReplaceValue ?? string.Empty;
        EnableEditPatientName = IsReplaced(nameItem);

        AnonymizeItem idItem = FindItem(PatientIDElement);
        PatientID = idItem?.ReplaceValue ?? string.Empty;
        EnableEditPatientID = IsReplaced(idItem);
    }

    /// <summary>
    /// If several items match, only the first is read or changed.
    /// </summary>
    private AnonymizeItem FindItem(ushort element) => _anonymizeSetting.Items.FirstOrDefault(item => item.Group == PatientGroup && item.Element == element);

    /// <summary>
    /// For example, an item that is a target but whose action is not Replace counts as not
    /// replaced.
    /// </summary>
    private static bool IsReplaced(AnonymizeItem item) => item is not null && item.IsTarget && item.Action == AnonymizeItem.AnonymizingAction.Replace;

    /// <summary>
    /// A checked field replaces its tag with the text shown; an unchecked one leaves the setting's
    /// item as it is. The setting is saved, because the run reads it from the file.
    /// </summary>
    private void Accept()
    {
        if (EnableEditPatientName)
            SetReplace(PatientNameElement, PatientName);
        if (EnableEditPatientID)
            SetReplace(PatientIDElement, PatientID);

        App2.SaveAnonymizeSetting(_anonymizeSetting);
        CloseDialog(true);
    }

    private void SetReplace(ushort element, string value)
    {
        AnonymizeItem item = FindItem(element);
        if (item == null)
        {
            item = new AnonymizeItem(PatientGroup, element, AnonymizeItem.AnonymizingAction.Replace);
            _anonymizeSetting.Items.Add(item);
        }
        // An existing item may have had another action or been off; both are forced so that the
        // tag is replaced with the value.
        item.IsTarget = true;
        item.Action = AnonymizeItem.AnonymizingAction.Replace;
        item.ReplaceValue = value;
    }

    private void Cancel() => CloseDialog(false);
}
