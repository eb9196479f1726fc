/*
 * In-dialog progress panel. Show builds it, sets the optional cancel action and opens it in the
 * given host without waiting. Callers then update text through SetMessage and close it through
 * CloseDialog with the same host. Clicking the button runs the cancel action once.
 */
namespace App.Dialogs;
using BelmeLor.AIVOT.Logging;
using BelmeLor.UI.Common.Helper;

using System;
using System.Windows;
using System.Windows.Controls;
public sealed partial class ProgressDialog : UserControl {
    /// <summary>
    /// The button stays hidden until a cancel action is set, so a dialog without one cannot be
    /// dismissed by the user.
    /// </summary>
    public ProgressDialog() {
        this.InitializeComponent();
        this.ConfirmButton.IsEnabled = false;
        this.ConfirmButton.Visibility = Visibility.Collapsed;
    }

    Action cancelAction;

    public static ProgressDialog Show(object host, Action cancel) {
        ProgressDialog dialog = new();
        dialog.SetCancelAction(cancel);
        // The task DialogHost.Show returns completes only when the dialog closes, so it is
        // discarded and the caller gets the dialog back at once.
        _ = MaterialDesignThemes.Wpf.DialogHost.Show(dialog, host);

        return dialog;
    }

    public static void CloseDialog(object host) {
        try {
            if (host == null) { return; }
            // Closing a host with no open dialog is skipped, and any other failure from Close is
            // logged instead of thrown.
            if (!MaterialDesignThemes.Wpf.DialogHost.IsDialogOpen(host)) { return; }
            MaterialDesignThemes.Wpf.DialogHost.Close(host);
        } catch (Exception ex) {
            Logger.Error("MaterialDesignThemes.Wpf.DialogHost.Close(host)", ex);
        }
    }


    public Action GetCancelAction() {
        return this.cancelAction;
    }

    public void SetCancelAction(Action action) {
        this.cancelAction = action;
        bool hasAction = action != null;
        this.ConfirmButton.Visibility = hasAction ? Visibility.Visible : Visibility.Collapsed;
        this.ConfirmButton.IsEnabled = hasAction;
    }

    public void SetMessage(string text) {
        // A TextBlock may only be touched on its UI thread, and progress text can come from worker
        // threads.
        DispatcherHelper.CheckBeginInvokeOnUI(() => {
            this.StatusText.Text = text;
        });
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e) {
        this.StatusText.Text = $" 取消中...";
        // Disabling the button keeps a second click from running the cancel action again.
        this.ConfirmButton.IsEnabled = false;
        this.cancelAction?.Invoke();
    }
}
