using System.IO;
using BelmeLor.AIVOT.Properties;
using BelmeLor.DICOM.RT;
using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.UI.Common.Helper;
using MvvmValidation;

using App.Dialogs;

/// <summary>
/// 匿名化後のRT_PlanをDICOM形式でローカルに出力するViewModelです。
/// </summary>
internal sealed partial class FolderOutputOperation : AnonymizeOperationBase
{
	private string? _folder;
	private RelayCommand? _selectFolderCommand;

	public FolderOutputOperation()
	{
		this.Validator.AddRule(nameof(this.Folder), this.ValidateFolder);
		// The folder chosen in an earlier session comes back.
		this._folder = App2.GetAppSettings().GetOutputFolder();
	}

	public override ExportMode OutputType { get; }

	public string? Folder
	{
		get => this._folder;
		set
		{
			if (!this.SetProperty(ref this._folder, value))
			{
				return;
			}

			// Every accepted change to the folder is saved to the app settings at once, so the
			// choice is remembered across sessions.
			App2.GetAppSettings().SetOutputFolder(value);
			this.TryValidate();
		}
	}

	public RelayCommand SelectFolderCommand => this._selectFolderCommand ??= new RelayCommand(this.OnSelectFolder, CanSelectFolder);

	private void OnSelectFolder()
	{
		string? folder = AppHelper.SelectFolder(CommonResource.Folder, this.Folder);
		if (!string.IsNullOrEmpty(folder))
		{
			this.Folder = folder;
		}
	}

	private bool CanSelectFolder()
	{
		return true;
	}

	/// <summary>
	/// Only the operation chosen by the radio buttons needs an existing output folder.
	/// </summary>
	private RuleResult ValidateFolder()
	{
		return RuleResult.Assert(!this.IsActive || Directory.Exists(this.Folder), "The output folder does not exist.");
	}

	public override async Task<string?> ExecuteAsync(string folder, DicomRT rt, AnonymizeSetting setting, CancellationToken cancellationToken, IProgress<RTAnoymizeResult>? progress = null)
	{
		List<RTAnoymizeResult> results = await OutputAsync(rt, setting, progress);

		// When any tag failed, the user must confirm with OK; anything else cancels and returns
		// null without writing files.
		if (results?.Any(item => item.Result == RTAnoymizeResult.AnoymizeResult.Fail) == true
				&& MessageBox.Show(Messages.Confirm_AnonymizeErrorSave, string.Empty, MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
		{ // 置換エラーがあり、保存をやめる場合はここで終了
			return null;
		}

		// Saving runs on a worker thread so the UI stays responsive; the files are written to
		// the bound Folder, not the source folder passed in.
		await Task.Run(() =>
		{
			rt.Save(this.Folder);
		});
		return this.Folder;
	}
}
