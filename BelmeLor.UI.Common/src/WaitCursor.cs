using System;
using System.Windows;
using System.Windows.Input;

namespace BelmeLor.UI.Common;

/// <summary>
/// Shows the wait cursor until disposed: over the element when one is given, else over the whole
/// application.
/// </summary>
public sealed class WaitCursor : IDisposable
{
    private readonly FrameworkElement _element;
    private readonly Cursor _previous;
    private bool _disposed;

    public WaitCursor(FrameworkElement element = null)
    {
        _element = element;
        if (_element != null)
        {
            _previous = _element.Cursor;
            _element.Cursor = Cursors.Wait;
        }
        else
        {
            _previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }

    public void Dispose()
    {
        if (_disposed)
        {
            return;
        }

        _disposed = true;
        if (_element != null)
        {
            _element.Cursor = _previous;
        }
        else
        {
            Mouse.OverrideCursor = _previous;
        }
    }
}
