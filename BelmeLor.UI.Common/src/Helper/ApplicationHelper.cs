using System.Reflection;

namespace BelmeLor.UI.Common.Helper;

public static class ApplicationHelper
{
    /// <summary>
    /// The product name of the running application (its AssemblyProduct).
    /// </summary>
    public static string ProductName => Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
}
