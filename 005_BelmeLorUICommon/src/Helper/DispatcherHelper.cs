using System;
using System.Windows.Threading;

namespace BelmeLor.UI.Common.Helper;

public static class DispatcherHelper
{
    public static Dispatcher UIDispatcher { get; private set; }

    /// <summary>
    /// Remembers the dispatcher of the calling (UI) thread; call it at startup.
    /// </summary>
    public static void Initialize()
    {
        UIDispatcher = Dispatcher.CurrentDispatcher;
    }

    /// <summary>
    /// Runs the action now when on the UI thread (or before Initialize), else queues it there.
    /// </summary>
    public static void CheckBeginInvokeOnUI(Action action)
    {
        if (action == null)
        {
            return;
        }

        if (UIDispatcher == null || UIDispatcher.CheckAccess())
        {
            action();
        }
        else
        {
            _ = UIDispatcher.BeginInvoke(action);
        }
    }
}
