/*
 * Base for an export operation picked by radio button: becoming active reruns its rules,
 * rule-error changes are passed on as OnSettingValidateChanged, and OutputAsync anonymizes the
 * loaded RT data for subclasses to call from ExecuteAsync.
 */
using BelmeLor.DICOM.RT;
using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.UI.Common.ViewModel;

using App.Dialogs;

public abstract class AnonymizeOperationBase : ValidatableViewModelBase
{
	public abstract ExportMode OutputType { get; }

	/// <summary>
	/// ラジオボタンで選択されているか
	/// </summary>
	private bool _isActive = false;
	public bool IsActive
	{
		get => this._isActive;
		set
		{
			if (!this.SetProperty(ref this._isActive, value))
			{
				return;
			}

			// Reached only on a real change; rules such as FolderOutputOperation's folder check
			// depend on IsActive, so they are rerun.
			this.TryValidate();
		}
	}

	/// <summary>
	/// Raised when the operation's validation errors change.
	/// </summary>
	public event EventHandler? OnSettingValidateChanged;

	protected AnonymizeOperationBase()
	{
		this.ErrorsChanged += (sender, e) => this.OnSettingValidateChanged?.Invoke(this, EventArgs.Empty);
	}

	/// <summary>
	/// A run needs a loaded source and an operation whose rules all pass.
	/// </summary>
	public bool Validate(string? sourceFolder)
	{
		return !string.IsNullOrEmpty(sourceFolder) && this.TryValidate().IsValid;
	}

	public static async Task<List<RTAnoymizeResult>> OutputAsync(DicomRT rt, AnonymizeSetting setting, IProgress<RTAnoymizeResult>? progress)
	{
		List<RTAnoymizeResult> result = new();
		RTAnonymizer anonymizer = new(rt);
		result.AddRange(await anonymizer.ExecuteAsync(setting, progress));

		// Private tags are removed after the results are gathered, so this removal adds nothing to
		// the returned list.
		if (setting.RemoveAllPrivateTags)
		{
			anonymizer.RemovePrivateTag();
		}

		return result;
	}

	public abstract Task<string?> ExecuteAsync(string folder, DicomRT rt, AnonymizeSetting setting, CancellationToken cancellationToken, IProgress<RTAnoymizeResult>? progress = null);
}
