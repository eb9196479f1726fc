using System.Collections.ObjectModel;

using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.RT.Anonymizer;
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

	/// <summary>
	/// Offers the dictionary's tags, built off the UI thread, except private ones (the dictionary
	/// finds none of them) and the UIDs the anonymizer makes anew; a tag already in items is
	/// marked selected.
	/// </summary>
	public static Task<DicomTagCatalog> CreateAsync(List<AnonymizeItem> items) => Task.Run(() =>
	{
		HashSet<(uint Group, uint Element)> excludedTags = GetExcludedTags().ToHashSet();
		List<TagViewModel> tags = DcmDictionary.Instance().Cast<DcmDictionary.Tag>()
			.Where(tag => !DcmDictionary.IsPrivateTag(tag.Group) && !excludedTags.Contains((tag.Group, tag.Element)))
			.Select(tag => new TagViewModel(tag, items.Any(item => item.Group == tag.Group && item.Element == tag.Element)))
			.ToList();
		return new DicomTagCatalog(tags);
	});

	/// <summary>
	/// The text is kept for the "hide already selected" toggle; a tag matches when its group and
	/// element (e.g. "0010,0020" or "00100020") or its description holds the text.
	/// </summary>
	private void OnSearch(string? text)
	{
		this.lastSearchText = text;

		this.Items.Clear();
		foreach (TagViewModel tag in this.sourceItems.Where(tag => !(this.HideAlreadySelectedItems && tag.IsSelected)
			&& (string.IsNullOrEmpty(text) || $"{tag.Group},{tag.Element} {tag.Group}{tag.Element} {tag.Description}".Contains(text, StringComparison.OrdinalIgnoreCase))))
		{
			this.Items.Add(tag);
		}
	}

	private bool CanOk() => this.SelectedItem is not null;

	private void OnOk() => this.CloseDialog(true);

	private void OnCancel() => this.CloseDialog(false);
}
