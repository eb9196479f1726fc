/*
 * Plain view-model window owned by the active window at creation. It has no dialog host of its
 * own, so an IWindowViewModel DataContext receives only the window reference.
 */
namespace App.Dialogs;

using BelmeLor.UI.Common.Helper;
using BelmeLor.UI.Common.ViewModel;

using MahApps.Metro.Controls;

using System.Windows;
public sealed partial class ViewModelWindow : MetroWindow {
    public ViewModelWindow() {
        this.InitializeComponent();
      
        this.Owner = WindowHelper.GetActiveWindow();
        this.DataContextChanged += ViewModelWindow_DataContextChanged;
    }

    void ViewModelWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
        if (e.NewValue is IWindowViewModel vm) {
            vm.Wnd = this;
        }
    }
}
