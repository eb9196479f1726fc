namespace App.Dialogs;

using System;
using System.Globalization;
using System.Windows.Data;

/// <summary>
/// Explicit values keep the numbers stable if they are stored or compared as integers.
/// </summary>
public enum ExportMode {
    Folder = 0,
    ZipFile = 1,
    Overwrite = 2,
}

/// <summary>
/// Binds a radio button to one ExportMode (the converter parameter): checked when the mode is the
/// selected one, and checking it selects that mode.
/// </summary>
public sealed class ExportModeConverter : IValueConverter {
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, parameter);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? parameter : Binding.DoNothing;
}
