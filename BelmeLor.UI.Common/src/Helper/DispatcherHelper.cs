using System;
using System.Windows.Threading;

namespace BelmeLor.UI.Common.Helper;

public static class DispatcherHelper
{
    private static Dispatcher s_uiDispatcher;

    /// <summary>
    /// Remembers the dispatcher of the calling (UI) thread; call it at startup.
    /// </summary>
    public static void Initialize()
    {
        s_uiDispatcher = Dispatcher.CurrentDispatcher;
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

        if (s_uiDispatcher == null || s_uiDispatcher.CheckAccess())
        {
            action();
        }
        else
        {
            _ = s_uiDispatcher.BeginInvoke(action);
        }
    }
}
