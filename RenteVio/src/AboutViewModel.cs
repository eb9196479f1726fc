using System.Windows.Media.Imaging;

using BelmeLor.UI.Common.ViewModel;

/// <summary>
/// アプリケーション情報ウィンドウのViewModel
/// </summary>
public sealed partial class AboutViewModel : WindowViewModelBase
{
	private string? _version;
	private string? _copyright;
	private string? _appName;
	private BitmapSource? _icon;
	private RelayCommand? _closeCommand;

	public string? Version
	{
		get => _version;
		set => SetProperty(ref _version, value);
	}

	public string? Copyright
	{
		get => _copyright;
		set => SetProperty(ref _copyright, value);
	}

	public string? AppName
	{
		get => _appName;
		set => SetProperty(ref _appName, value);
	}

	public BitmapSource? Icon
	{
		get => _icon;
		set => SetProperty(ref _icon, value);
	}

	/// <summary>
	/// Built on first read and then kept, so bindings always get the same command instance.
	/// </summary>
	public RelayCommand CloseCommand => _closeCommand ??= new RelayCommand(OnClose);
}
