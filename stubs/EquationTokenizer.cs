// Stand-in for QuickConverter's EquationTokenizer (package QuickConverter, not served here): it keeps the
// namespaces registered for equations in XAML. No XAML of the program holds an equation.
using System;
using System.Collections.Generic;

namespace QuickConverter;

public static class EquationTokenizer
{
    private static readonly HashSet<(string? Namespace, string Assembly)> s_namespaces = new();

    /// <summary>
    /// Registers the namespace of the type (with its assembly); false when it was registered already.
    /// </summary>
    public static bool AddNamespace(Type type)
    {
        return s_namespaces.Add((type.Namespace, type.Assembly.FullName!));
    }
}
