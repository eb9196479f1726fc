/*
 * Input dialog window owned by whichever window is active at construction. Its dialog host gets a
 * fresh GUID identifier, which is passed to any IWindowViewModel that becomes its DataContext.
 */
namespace App.Dialogs;

using BelmeLor.UI.Common.Helper;
using BelmeLor.UI.Common.ViewModel;

using MahApps.Metro.Controls;

using System;
using System.Windows;
public sealed partial class DialogInputWindow : MetroWindow {
    public DialogInputWindow() {
        this.InitializeComponent();

        this.Owner = WindowHelper.GetActiveWindow();
        // A new GUID per instance keeps each open window's host identifier unique, so dialogs
        // shown by that identifier land here.
        this.DialogHost.Identifier = Guid.NewGuid().ToString();
        this.DataContextChanged += DialogInputWindow_DataContextChanged;
    }

    private void DialogInputWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
        if (e.NewValue is IWindowViewModel vm) {
            vm.Wnd = this;
            vm.HostIdentifier = this.DialogHost.Identifier;
        }
    }
}
