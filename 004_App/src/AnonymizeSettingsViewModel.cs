using System.Collections.ObjectModel;

using BelmeLor.Common;
using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.UI.Common.ViewModel;

using App.Dialogs;

/// <summary>
/// 匿名化設定を編集上ViewModel(変更通知付き)
/// </summary>
public sealed partial class AnonymizeSettingsViewModel : WindowViewModelBase
{
	private readonly ObservableCollection<AnonymizeItemViewModel> items = new();

	private AnonymizeItemViewModel? selectedItem = null;

	private RelayCommand<string>? searchCommand;
	private RelayCommand? addNewCommand;
	private RelayCommand? deleteCommand;
	private RelayCommand? editCommand;
	private RelayCommand? lodeDefaultCommand;
	private RelayCommand? okCommand;
	private RelayCommand? cancelCommand;
	private AnonymizeSetting settings;
	private string? filterText = null;
	private bool isDirty;
	private bool? selectAllState = true;

	private readonly List<AnonymizeItemViewModel> snapshotItems = new();

	/// <summary>
	/// Settings are loaded before the commands are set up, because the commands depend on the
	/// loaded items.
	/// </summary>
	public AnonymizeSettingsViewModel()
	{
		this.LoadSetting(App2.LoadAnonymizeSetting());
		this.GetCommands().ForEach(InitCommand);
	}

	public ObservableCollection<AnonymizeItemViewModel> Items => this.items;

	public AnonymizeItemViewModel? SelectedItem
	{
		get => this.selectedItem;
		set
		{
			if (!this.SetProperty(ref this.selectedItem, value))
			{
				return;
			}

			// Every command's CanExecute depends on the selection, so all are refreshed when it
			// changes.
			this.GetCommands().ForEach(RefreshOnSelect);
		}
	}

	public bool RemovePrivateTags
	{
		// This reads and writes the settings object directly, so the change reaches the saved
		// setting with no separate copy step.
		get => this.settings.RemoveAllPrivateTags;
		set
		{
			if (this.settings.RemoveAllPrivateTags == value)
			{
				return;
			}

			this.settings.RemoveAllPrivateTags = value;

			this.OnPropertyChanged(nameof(this.RemovePrivateTags));
		}
	}

	/// <summary>
	/// Null is the mixed state and never pushes checks to items; true or false sets every visible
	/// item.
	/// </summary>
	public bool? IsSelectAll
	{
		get => this.selectAllState;
		set
		{
			if (this.selectAllState == value)
			{
				return;
			}

			this.selectAllState = value;
			this.OnPropertyChanged(nameof(this.IsSelectAll));

			// The snapshot is cleared and updates are suspended while each item is checked; on
			// dispose, updates resume, Items is re-announced and the current filter is reapplied
			// once instead of once per item.
			if (this.selectAllState.HasValue)
			{
				using DisposeAction unlockAllFlag = new(
				() => { this.BeginUpdate(); this.snapshotItems.Clear(); },
				() =>
				{
					this.EndUpdate();
					this.OnPropertyChanged(nameof(this.Items));
					this.SearchCommand.Execute(this.filterText);
				});

				this.Items.ForEach(item => item.IsChecked = this.IsSelectAll.Value);
			}
		}
	}

	public RelayCommand<string> SearchCommand => this.searchCommand ??= new RelayCommand<string>(this.OnSearch);

	public RelayCommand AddNewCommand => this.addNewCommand ??= new RelayCommand(this.OnAddNew, CanAddNew);

	public RelayCommand DeleteCommand => this.deleteCommand ??= new RelayCommand(this.OnDelete, this.CanDelete);

	public RelayCommand EditCommand => this.editCommand ??= new RelayCommand(this.OnEdit, this.CanEdit);

	public RelayCommand LodeDefaultCommand => this.lodeDefaultCommand ??= new RelayCommand(this.OnLodeDefault, CanLoadDefault);

	public RelayCommand OKCommand => this.okCommand ??= new RelayCommand(this.OnOk);

	public RelayCommand CancelCommand => this.cancelCommand ??= new RelayCommand(this.OnCancel);
}
