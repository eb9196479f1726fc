using System.Collections.ObjectModel;

using BelmeLor.AIVOT.Logging;
using BelmeLor.AIVOT.Properties;
using BelmeLor.DICOM.Data;
using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.UI.Common;
using BelmeLor.UI.Common.Helper;
using BelmeLor.UI.Common.ViewModel;

using App.Dialogs;

/// <summary>
/// 匿名化設定を編集するViewModel
/// </summary>
public sealed partial class AnonymizeItemEditViewModel : WindowViewModelBase
{
	private readonly bool _isNewItem;

	private readonly string _title;

	/// <summary>値の置換可能なActionの一覧</summary>
	private readonly ObservableCollection<AnonymizeItem.AnonymizingAction> _selectableActions = new()
	{
		AnonymizeItem.AnonymizingAction.Replace,
		AnonymizeItem.AnonymizingAction.Empty,
		AnonymizeItem.AnonymizingAction.Remove,
	};

	private AnonymizeItem.AnonymizingAction _selectedAction = AnonymizeItem.AnonymizingAction.Replace;
	private string? _value = null;
	private AnonymizeItem? _item;
	private RelayCommand? _dictionaryCommand;
	private RelayCommand? _okCommand;
	private RelayCommand? _cancelCommand;
	private readonly List<AnonymizeItem> _items;
	private DcmDictionary.Tag? _tag = null;

	/// <summary>
	/// Edit mode works on a copy of the selected item, so cancelling leaves the caller's item
	/// unchanged; deletion is not allowed here.
	/// </summary>
	public AnonymizeItemEditViewModel(List<AnonymizeItem> items, AnonymizeItem selected)
	{
		this._title = Resources.Edit;
		this._isNewItem = false;
		this._items = items;
		this.Item = new AnonymizeItem(selected);
		this.FireValidate();
	}

	/// <summary>
	/// Add mode starts with no item and no tag, so value editing stays disabled until a tag is
	/// picked from the dictionary.
	/// </summary>
	public AnonymizeItemEditViewModel(List<AnonymizeItem> items)
	{
		this._title = Resources.AddNew;
		this._isNewItem = true;
		this._items = items;
		this.FireValidate();
	}

	public string Title
	{
		get => this._title;
		init => this._title = value;
	}

	public string? Group => this._item?.Group.ToString("X4");
	public string? Element => this._item?.Element.ToString("X4");
	public string? Vr => this._tag?.Vr[0].Value;
	public string? Description => this._tag?.Description;
	public ObservableCollection<AnonymizeItem.AnonymizingAction> SelectableActions => this._selectableActions;

	public AnonymizeItem.AnonymizingAction SelectedAction
	{
		get => this._selectedAction;
		set
		{
			this._selectedAction = value;
			this.OnPropertyChanged(nameof(this.SelectedAction));

			if (this.Item is not null)
			{
				this.Item.Action = value;
			}

			// 画面上の値更新
			this.OnPropertyChanged(nameof(this.EnableEditValue));
			this.TryValidate(this.ValidateValue);
			this.TryValidate(this.ValidateSelectedAction);
		}
	}

	/// <summary>
	/// A value can only be typed for Replace, and only once the item's group and element resolve to
	/// a dictionary tag.
	/// </summary>
	public bool EnableEditValue => this._item is not null && this._tag is not null && this._item.Action == AnonymizeItem.AnonymizingAction.Replace;

	public string? Value
	{
		get => this._value;
		set
		{
			// The equality check stops the feedback loop when the Item setter pushes ReplaceValue
			// back into Value.
			if (this._value == value)
			{
				return;
			}

			this._value = value;
			this.OnPropertyChanged();

			if (this.Item is not null)
			{
				this.Item.ReplaceValue = value;
			}

			// 強制発火しないとバリデーションが有効にならない
			this.TryValidate(this.ValidateSelectedAction);
			this.TryValidate(this.ValidateValue);
		}
	}

	public bool EnableSelectTag => this.DictionaryCommand.CanExecute(null);

	public AnonymizeItem? Item
	{
		get => this._item;
		// The setter dereferences the new value, so it must never be assigned null.
		private set
		{
			if (ReferenceEquals(this._item, value))
			{
				return;
			}

			this._item = value;

			// タグ取得
			this._tag = DcmDictionary.Instance().Find(this.Item!.Group, this.Item.Element);

			// 強制通知
			this.OnPropertyChanged(nameof(this.Item));
			this.OnPropertyChanged(nameof(this.Group));
			this.OnPropertyChanged(nameof(this.Element));
			this.OnPropertyChanged(nameof(this.EnableSelectTag));
			this.OnPropertyChanged(nameof(this.Description));
			this.OnPropertyChanged(nameof(this.Vr));
			this.OnPropertyChanged(nameof(this.EnableEditValue));

			// ここでも値を通知しないと更新されなかった
			this.SelectedAction = value!.Action;
			this.Value = value.ReplaceValue;
			this.FireValidate(tag: this._tag);

			this.TryValidate(this.ValidateGroupElement);
		}
	}

	/// <summary>
	/// The catalog is built behind a wait cursor; any failure while picking a tag is logged and
	/// shown, not rethrown.
	/// </summary>
	public RelayCommand DictionaryCommand => this._dictionaryCommand ??= new RelayCommand(async () =>
	{
		try
		{
			DicomTagCatalog viewModel;
			using (WaitCursor waitCursor = new())
			{
				viewModel = await DicomTagCatalog.CreateAsync(this._items);
			}

			if (WindowHelper.ShowDialog(new DialogInputWindow { DataContext = viewModel }, 0.3) != true)
			{
				return;
			}

			DcmDictionary.Tag tag = viewModel.SelectedItem!.Tag;
			// The new item is created with Empty and then gets the action and value that were on
			// screen before (the Item setter shows the new item's own), so picking a different tag
			// keeps the user's choices.
			AnonymizeItem.AnonymizingAction action = this.SelectedAction;
			string? value = this.Value;
			this.Item = new(tag.Group, tag.Element, AnonymizeItem.AnonymizingAction.Empty);
			this.SelectedAction = action;
			this.Value = value;
			this.TryValidate(this.FireValidateReplaceDefinition);
		}
		catch (Exception ex)
		{
			Logger.Error("タグ選択時にエラー", ex);
			_ = MessageBox.Show(WindowHelper.GetActiveWindow()!, "タグ選択時にエラー\r\n" + ex.Message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
		}
	}, this.CanSelectTag);

	public RelayCommand OKCommand => this._okCommand ??= new RelayCommand(this.OnOk, this.CanOk);

	public RelayCommand CancelCommand => this._cancelCommand ??= new RelayCommand(this.OnCancel);

	/// <summary>検証エラーの一覧(改行区切り)</summary>
	public string ErrorMessage => string.Join(Environment.NewLine, this._ruleResults.Values.Where(result => !result.IsValid).SelectMany(result => result.Errors));

	private readonly Dictionary<string, RuleResult> _ruleResults = new();

	/// <summary>
	/// Runs every rule. The rules read the item's tag from _tag, which the Item setter has just set
	/// to the tag passed here.
	/// </summary>
	private void FireValidate(DcmDictionary.Tag? tag = null)
	{
		this.TryValidate(this.FireValidateReplaceDefinition);
		this.TryValidate(this.ValidateGroupElement);
		this.TryValidate(this.ValidateSelectedAction);
		this.TryValidate(this.ValidateValue);
	}

	/// <summary>
	/// Runs one rule, keeps its result under the rule's name until the rule runs again, and
	/// refreshes the error text and OK.
	/// </summary>
	private bool TryValidate(Func<RuleResult> rule)
	{
		RuleResult result = rule();
		this._ruleResults[rule.Method.Name] = result;
		this.OnPropertyChanged(nameof(this.ErrorMessage));
		this.OKCommand.NotifyCanExecuteChanged();
		return result.IsValid;
	}

	/// <summary>置換対象のタグが選択され、辞書に定義されていること</summary>
	private RuleResult FireValidateReplaceDefinition()
		=> this._item is not null && this._tag is not null ? RuleResult.Valid() : RuleResult.Invalid("Select a tag.");

	/// <summary>
	/// Only a new item can take a tag already in the list; an edited item keeps its own tag, which
	/// the list holds.
	/// </summary>
	private RuleResult ValidateGroupElement()
		=> this._isNewItem && this._item is not null && this._items.Any(item => item.Group == this._item.Group && item.Element == this._item.Element)
			? RuleResult.Invalid("This tag is already in the list.")
			: RuleResult.Valid();

	/// <summary>置換(Replace)には値が必要</summary>
	private RuleResult ValidateSelectedAction()
		=> this.SelectedAction == AnonymizeItem.AnonymizingAction.Replace && string.IsNullOrEmpty(this.Value)
			? RuleResult.Invalid("Enter the replacement value.")
			: RuleResult.Valid();

	/// <summary>
	/// A replace value must suit the tag's VR; the VR's checker throws on a value it rejects.
	/// </summary>
	private RuleResult ValidateValue()
	{
		if (this.SelectedAction != AnonymizeItem.AnonymizingAction.Replace || this._tag is null || string.IsNullOrEmpty(this.Value))
		{
			return RuleResult.Valid();
		}

		try
		{
			return this._tag.Vr[0].CheckValue(this.Value, this._tag.Vm) ? RuleResult.Valid() : RuleResult.Invalid(this._tag.Vr[0].Description);
		}
		catch (Exception ex)
		{
			return RuleResult.Invalid(ex.Message);
		}
	}

	/// <summary>
	/// A tag is picked only for a new item (_isNewItem is set in add mode only).
	/// </summary>
	private bool CanSelectTag() => this._isNewItem;

	private bool CanOk() => this._item is not null && this._ruleResults.Values.All(result => result.IsValid);

	private void OnOk() => this.CloseDialog(true);

	private void OnCancel() => this.CloseDialog(false);
}
