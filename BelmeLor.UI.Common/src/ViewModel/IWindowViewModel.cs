using System.Windows;

namespace BelmeLor.UI.Common.ViewModel;

/// <summary>
/// A view model that a window hands itself and its dialog host's identifier to when it becomes the
/// window's DataContext.
/// </summary>
public interface IWindowViewModel
{
    Window Wnd { get; set; }

    object HostIdentifier { get; set; }
}
