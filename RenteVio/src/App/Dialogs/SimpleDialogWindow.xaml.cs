/*
 * Content dialog window owned by the active window. Its content dialog host gets a new GUID
 * identifier at construction. The window and that identifier are handed to any IWindowViewModel
 * assigned as DataContext.
 */
namespace App.Dialogs;

using BelmeLor.UI.Common.Helper;
using BelmeLor.UI.Common.ViewModel;

using MahApps.Metro.Controls;

using System;
using System.Windows;
public sealed partial class SimpleDialogWindow : MetroWindow {
    public SimpleDialogWindow() {
        this.InitializeComponent();

        this.Owner = WindowHelper.GetActiveWindow();
        this.ContentDialogHost.Identifier = Guid.NewGuid().ToString();
        this.DataContextChanged += SimpleDialogWindow_DataContextChanged;
    }

    /// <summary>
    /// Other DataContext types are ignored, and nothing is cleared when the DataContext changes
    /// away.
    /// </summary>
    private void SimpleDialogWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
        if (e.NewValue is IWindowViewModel vm) {
            vm.Wnd = this;
            vm.HostIdentifier = this.ContentDialogHost.Identifier;
        }
    }
}
