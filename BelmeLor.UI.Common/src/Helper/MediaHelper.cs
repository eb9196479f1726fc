using System.Windows.Media;

namespace BelmeLor.UI.Common.Helper;

public static class MediaHelper
{
    /// <summary>
    /// A frozen brush of the colour given as text ("#RRGGBB", "#AARRGGBB" or a colour name).
    /// </summary>
    public static Brush ToBrush(string color)
    {
        SolidColorBrush brush = new((Color)ColorConverter.ConvertFromString(color));
        brush.Freeze();
        return brush;
    }
}
