namespace BelmeLor.Tool.RenteVio.Resources;

/// <summary>
/// The maker's hidden string table. Its strings stay hidden: each accessor gives back an empty string.
/// </summary>
internal static class Constants
{
    internal static string DI00 => string.Empty;
}
