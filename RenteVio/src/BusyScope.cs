using System;
using System.Windows;
using BelmeLor.UI.Common.Helper;
using App.Dialogs;

public sealed partial class BusyScope : IDisposable
{
    private readonly object _key;
    private ProgressDialog? _dialog;
    private Window? _parentWindow;
    private readonly bool _hadParentWindow;

    public BusyScope(object key, Action? cleanup = null)
    {
        _parentWindow = WindowHelper.GetActiveWindow();
        // The flag records whether an active window existed when the scope was opened.
        _hadParentWindow = _parentWindow != null;
        // The handler is subscribed here and removed in Dispose, so the scope must be disposed to
        // release the window.
        if (_parentWindow != null) _parentWindow.Closed += OnWindowClosed;
        _key = key;
        _dialog = ProgressDialog.Show(_key, cleanup);
    }

    public void Dispose()
    {
        // The dialog is closed either while the parent is still held or when there was no parent
        // at all.
        if (_parentWindow != null || !_hadParentWindow)
            ProgressDialog.CloseDialog(_key);
        _dialog = null;
        Window? parentWindow = _parentWindow;
        if (parentWindow != null)
        {
            // Focus goes back to the window that was active before the progress dialog opened.
            WindowHelper.Activate(parentWindow);
            parentWindow.Closed -= OnWindowClosed;
        }
        _parentWindow = null;
    }

    /// <summary>
    /// Shows the message in the progress dialog; callable from any thread.
    /// </summary>
    public void UpdateMessage(string message)
    {
        _dialog?.SetMessage(message);
    }

    /// <summary>
    /// The parent window is gone with its dialog host: Dispose then neither closes the dialog nor
    /// activates the window.
    /// </summary>
    private void OnWindowClosed(object? sender, EventArgs e)
    {
        if (_parentWindow != null)
        {
            _parentWindow.Closed -= OnWindowClosed;
        }
        _parentWindow = null;
    }
}
