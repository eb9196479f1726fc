namespace App.Dialogs;

/// <summary>
/// Explicit values keep the numbers stable if they are stored or compared as integers.
/// </summary>
public enum ExportMode {
    Folder = 0,
    ZipFile = 1,
    Overwrite = 2,
}
