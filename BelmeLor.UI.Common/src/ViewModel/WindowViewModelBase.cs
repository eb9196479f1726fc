using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;

namespace BelmeLor.UI.Common.ViewModel;

/// <summary>
/// Base of the view models shown in a window: change notification plus the link to that window.
/// </summary>
public abstract class WindowViewModelBase : ObservableObject, IWindowViewModel
{
    private Window _wnd;

    /// <summary>
    /// Raised when the window showing this view model is set, so the view model can hook its events.
    /// </summary>
    public event EventHandler OnTargetWindowChanged;

    public Window Wnd
    {
        get => _wnd;
        set
        {
            if (ReferenceEquals(_wnd, value))
            {
                return;
            }

            _wnd = value;
            OnTargetWindowChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Identifier of the window's dialog host, where progress dialogs of this view model open.
    /// </summary>
    public object HostIdentifier { get; set; }

    /// <summary>
    /// The application's assembly (its product, version and copyright).
    /// </summary>
    protected static Assembly ResourceAssembly => Application.ResourceAssembly;

    /// <summary>
    /// Sets the field and raises the change under the property's own name; the display name is the
    /// property's label for the user and is not the name bindings listen to.
    /// </summary>
    protected bool SetProperty<T>(ref T field, T value, string displayName, [CallerMemberName] string propertyName = null)
    {
        return base.SetProperty(ref field, value, propertyName);
    }

    public void ShowMessageBox(string caption, string text)
    {
        if (Wnd != null)
        {
            _ = MessageBox.Show(Wnd, text, caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }
        else
        {
            _ = MessageBox.Show(text, caption, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }

    /// <summary>
    /// Closes the window.
    /// </summary>
    protected void OnClose()
    {
        Wnd?.Close();
    }

    /// <summary>
    /// Ends the modal window with this result, which its ShowDialog returns.
    /// </summary>
    protected void CloseDialog(bool dialogResult)
    {
        if (Wnd != null)
        {
            Wnd.DialogResult = dialogResult;
        }
    }
}
