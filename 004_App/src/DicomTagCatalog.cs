using System.Collections.ObjectModel;

using BelmeLor.UI.Common.ViewModel;

public sealed partial class DicomTagCatalog : WindowViewModelBase
{
	private readonly ObservableCollection<TagViewModel> items = new();
	private TagViewModel? selectedItem;
	private bool hideAlreadySelected;
	private RelayCommand<string>? searchCommand;
	private RelayCommand? okCommand;
	private RelayCommand? cancelCommand;
	private readonly List<TagViewModel> sourceItems;
	private string? lastSearchText;

	/// <summary>
	/// The list is kept by reference and filtered into Items; the constructor runs an initial
	/// search with null text so Items is filled before the dialog shows.
	/// </summary>
	public DicomTagCatalog(List<TagViewModel> sourceItems)
	{
		this.sourceItems = sourceItems;
		this.SearchCommand.Execute(null);
	}

	public ObservableCollection<TagViewModel> Items => this.items;

	/// <summary>
	/// OK depends on a selection, so its enabled state is refreshed whenever the selection changes.
	/// </summary>
	public TagViewModel? SelectedItem
	{
		get => this.selectedItem;
		set
		{
			if (!this.SetProperty(ref this.selectedItem, value))
			{
				return;
			}

			this.OKCommand.NotifyCanExecuteChanged();
		}
	}

	/// <summary>
	/// Toggling re-runs the last search text, so the filter is reapplied without the user typing
	/// again.
	/// </summary>
	public bool HideAlreadySelectedItems
	{
		get => this.hideAlreadySelected;
		set
		{
			if (!this.SetProperty(ref this.hideAlreadySelected, value))
			{
				return;
			}

			this.SearchCommand.Execute(this.lastSearchText);
		}
	}

	public RelayCommand<string> SearchCommand => this.searchCommand ??= new RelayCommand<string>(this.OnSearch);

	public RelayCommand OKCommand => this.okCommand ??= new RelayCommand(this.OnOk, this.CanOk);

	public RelayCommand CancelCommand => this.cancelCommand ??= new RelayCommand(this.OnCancel);
}
