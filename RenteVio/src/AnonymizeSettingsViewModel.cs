using System.Collections.ObjectModel;

using System.ComponentModel;

using BelmeLor.Common;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.UI.Common.Helper;
using BelmeLor.UI.Common.ViewModel;

using App.Dialogs;

using RenteVio.ViewModels;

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
	private bool? selectAllState = true;
	private bool isUpdating;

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
				using DisposeAction updateScope = new(
				() => { this.BeginUpdate(); this.snapshotItems.Clear(); },
				() =>
				{
					this.EndUpdate();
					this.OnPropertyChanged(nameof(this.Items));
					this.SearchCommand.Execute(this.filterText);
				});

				this.Items.ForEach(item => item.IsTarget = this.IsSelectAll.Value);
			}
		}
	}

	public RelayCommand<string> SearchCommand => this.searchCommand ??= new RelayCommand<string>(this.OnSearch);

	public RelayCommand AddNewCommand => this.addNewCommand ??= new RelayCommand(this.OnAddNew, CanAddNew);

	public RelayCommand DeleteCommand => this.deleteCommand ??= new RelayCommand(this.OnDelete, this.CanDelete);

	public RelayCommand EditCommand => this.editCommand ??= new RelayCommand(this.OnEdit, this.CanEdit);

	public RelayCommand LodeDefaultCommand => this.lodeDefaultCommand ??= new RelayCommand(this.OnLoadDefault, CanLoadDefault);

	public RelayCommand OKCommand => this.okCommand ??= new RelayCommand(this.OnOk);

	public RelayCommand CancelCommand => this.cancelCommand ??= new RelayCommand(this.OnCancel);

	/// <summary>
	/// Built off the UI thread, because the constructor reads the setting file; each call gives a
	/// fresh instance, so a cancelled dialog leaves nothing behind.
	/// </summary>
	public static Task<AnonymizeSettingsViewModel> GetInstance() => Task.Run(() => new AnonymizeSettingsViewModel());

	/// <summary>
	/// Items whose tag the dictionary does not know (private tags) stay in the setting and are
	/// saved with it, but get no row, because AnonymizeItemViewModel rejects them.
	/// </summary>
	private void LoadSetting(AnonymizeSetting setting)
	{
		setting.Items ??= new();
		this.settings = setting;
		this.snapshotItems.Clear();
		this.OnSearch(this.filterText);
		this.OnPropertyChanged(nameof(this.RemovePrivateTags));
	}

	private static void InitCommand(RelayCommand command) => command.NotifyCanExecuteChanged();

	private static void RefreshOnSelect(RelayCommand command) => command.NotifyCanExecuteChanged();

	private void BeginUpdate() => this.isUpdating = true;

	private void EndUpdate() => this.isUpdating = false;

	/// <summary>
	/// A checked or unchecked row moves the header check to true, false or the mixed state, except
	/// while select-all itself is checking the rows.
	/// </summary>
	private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		if (!this.isUpdating && e.PropertyName == nameof(AnonymizeItemViewModel.IsTarget))
		{
			this.UpdateSelectAllState();
		}
	}

	private void UpdateSelectAllState()
	{
		bool? state = this.Items.All(item => item.IsTarget) ? true : this.Items.Any(item => item.IsTarget) ? null : false;
		if (this.selectAllState != state)
		{
			this.selectAllState = state;
			this.OnPropertyChanged(nameof(this.IsSelectAll));
		}
	}

	/// <summary>
	/// The text is kept so select-all can reapply it; rows are rebuilt from the setting when the
	/// snapshot is empty, and a row matches when its tag, name or value holds the text.
	/// </summary>
	private void OnSearch(string? text)
	{
		this.filterText = text;

		if (this.snapshotItems.Count == 0)
		{
			foreach (AnonymizeItem item in this.settings.Items.Where(item => DcmDictionary.Instance().Find(item.Group, item.Element) is not null))
			{
				this.snapshotItems.Add(this.CreateRow(item));
			}
		}

		this.Items.Clear();
		foreach (AnonymizeItemViewModel row in this.snapshotItems.Where(row => string.IsNullOrEmpty(text)
			|| $"{row.Group},{row.Element} {row.Group}{row.Element} {row.Name} {row.Value}".Contains(text, StringComparison.OrdinalIgnoreCase)))
		{
			this.Items.Add(row);
		}

		if (!this.isUpdating)
		{
			this.UpdateSelectAllState();
		}
	}

	private AnonymizeItemViewModel CreateRow(AnonymizeItem item)
	{
		AnonymizeItemViewModel row = new(item);
		row.PropertyChanged += this.OnItemPropertyChanged;
		return row;
	}

	private bool CanAddNew() => true;

	/// <summary>
	/// The new item joins the setting and the rows only when the edit dialog returns true.
	/// </summary>
	private void OnAddNew()
	{
		AnonymizeItemEditViewModel viewModel = new(this.settings.Items);
		if (WindowHelper.ShowDialog(new ViewModelWindow { DataContext = viewModel }, 0.3) != true)
		{
			return;
		}

		this.settings.Items.Add(viewModel.Item!);
		AnonymizeItemViewModel row = this.CreateRow(viewModel.Item!);
		this.snapshotItems.Add(row);
		this.Items.Add(row);
		this.SelectedItem = row;
	}

	private bool CanDelete() => this.SelectedItem is not null;

	private void OnDelete()
	{
		AnonymizeItemViewModel row = this.SelectedItem!;
		this.settings.Items.Remove(row.Item);
		this.snapshotItems.Remove(row);
		this.Items.Remove(row);
		this.SelectedItem = null;
	}

	private bool CanEdit() => this.SelectedItem is not null;

	/// <summary>
	/// The dialog edits a copy; on true the row's item takes the copy's values in place.
	/// </summary>
	private void OnEdit()
	{
		AnonymizeItemViewModel row = this.SelectedItem!;
		AnonymizeItemEditViewModel viewModel = new(this.settings.Items, row.Item);
		if (WindowHelper.ShowDialog(new ViewModelWindow { DataContext = viewModel }, 0.3) != true)
		{
			return;
		}

		row.Item = viewModel.Item!;
	}

	private bool CanLoadDefault() => true;

	/// <summary>
	/// The default setting replaces the items and the private-tag choice; nothing is written until
	/// OK.
	/// </summary>
	private void OnLoadDefault()
	{
		this.SelectedItem = null;
		this.LoadSetting(AnonymizeSetting.CreateDefaultSetting());
	}

	private void OnOk()
	{
		App2.SaveAnonymizeSetting(this.settings);
		this.CloseDialog(true);
	}

	/// <summary>
	/// Nothing is saved, so the setting file stays as it was.
	/// </summary>
	private void OnCancel() => this.CloseDialog(false);
}
