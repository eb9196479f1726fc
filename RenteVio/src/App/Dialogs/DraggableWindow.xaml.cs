/*
 * Borderless window that moves when dragged with the left mouse button. It is owned by the active
 * window and hands itself to an IWindowViewModel DataContext; it has no dialog host identifier.
 */
namespace App.Dialogs;
using BelmeLor.UI.Common.Helper;
using BelmeLor.UI.Common.ViewModel;

using System.Windows;
using System.Windows.Input;
public sealed partial class DraggableWindow : System.Windows.Window {
    public DraggableWindow() {
        this.InitializeComponent();

        this.Owner = WindowHelper.GetActiveWindow();
        this.DataContextChanged += this.DraggableWindow_DataContextChanged;
    }

    /// <summary>
    /// DragMove throws unless the left button is down, which holds inside this handler.
    /// </summary>
    void DraggableWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => this.DragMove();

    void DraggableWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
        if (e.NewValue is IWindowViewModel vm) {
            vm.Wnd = this;
        }
    }
}
