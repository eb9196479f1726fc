/*
 * Dialog window hosting a view model, owned by whichever window is active when it is created. Its
 * main dialog host gets a unique GUID identifier. An IWindowViewModel DataContext receives both
 * the window and that identifier.
 */
namespace App.Dialogs;

using BelmeLor.UI.Common.Helper;
using BelmeLor.UI.Common.ViewModel;

using MahApps.Metro.Controls;

using System;
using System.Windows;
public sealed partial class ViewModelDialogWindow : MetroWindow {
    public ViewModelDialogWindow() {
        this.InitializeComponent();

        // Owner is fixed once here, so a window created with no active window has no owner.
        this.Owner = WindowHelper.GetActiveWindow();
        this.MainDialogHost.Identifier = Guid.NewGuid().ToString();
        this.DataContextChanged += ViewModelDialogWindow_DataContextChanged;
    }

    private void ViewModelDialogWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
        if (e.NewValue is IWindowViewModel vm) {
            vm.Wnd = this;
            vm.HostIdentifier = this.MainDialogHost.Identifier;
        }
    }
}
