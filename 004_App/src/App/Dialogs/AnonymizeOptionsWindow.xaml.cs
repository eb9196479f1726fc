namespace App.Dialogs;
using BelmeLor.UI.Common.ViewModel;
using MahApps.Metro.Controls;

using System;
using System.Windows;
public sealed partial class AnonymizeOptionsWindow : MetroWindow {
    public AnonymizeOptionsWindow() {
        this.InitializeComponent();

        // A fresh identifier per window lets ProgressDialog.Show target this window's host when
        // several are open.
        this.MainDialogHost.Identifier = Guid.NewGuid().ToString();
        this.DataContextChanged += this.AnonymizeOptionsWindow_DataContextChanged;
    }

    /// <summary>
    /// Hands the view model both the window and the host identifier so it can open dialogs here.
    /// </summary>
    void AnonymizeOptionsWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
        if (e.NewValue is IWindowViewModel vm) {
            vm.Wnd = this;
            vm.HostIdentifier = this.MainDialogHost.Identifier;
        }
    }
}
