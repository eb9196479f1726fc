using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace BelmeLor.UI.Common.Helper;

public static class WindowHelper
{
    /// <summary>
    /// The application's active window, or its main window when none is active.
    /// </summary>
    public static Window GetActiveWindow()
    {
        Application application = Application.Current;
        if (application == null)
        {
            return null;
        }

        return application.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive) ?? application.MainWindow;
    }

    /// <summary>
    /// Shows the window modally; while it is open its owner is shaded with black of this opacity.
    /// </summary>
    public static bool? ShowDialog(this Window window, double opacity)
    {
        UIElement ownerContent = window.Owner?.Content as UIElement;
        AdornerLayer layer = ownerContent != null ? AdornerLayer.GetAdornerLayer(ownerContent) : null;
        ShadeAdorner shade = layer != null ? new ShadeAdorner(ownerContent, opacity) : null;
        if (shade != null)
        {
            layer.Add(shade);
        }

        try
        {
            return window.ShowDialog();
        }
        finally
        {
            if (shade != null)
            {
                layer.Remove(shade);
            }
        }
    }

    /// <summary>
    /// Brings the window back to the front, restoring it when minimized.
    /// </summary>
    public static void Activate(Window window)
    {
        if (window.WindowState == WindowState.Minimized)
        {
            window.WindowState = WindowState.Normal;
        }

        _ = window.Activate();
    }

    private sealed class ShadeAdorner : Adorner
    {
        private readonly Brush _brush;

        public ShadeAdorner(UIElement adornedElement, double opacity)
            : base(adornedElement)
        {
            _brush = new SolidColorBrush(Colors.Black) { Opacity = opacity };
            _brush.Freeze();
            IsHitTestVisible = false;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(_brush, null, new Rect(AdornedElement.RenderSize));
        }
    }
}
