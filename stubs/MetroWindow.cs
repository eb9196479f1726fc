// Stand-in for MahApps.Metro's MetroWindow (package MahApps.Metro, not served here): the program's
// windows derive from it and use no member of its own, so it is a plain WPF Window.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls;

public class MetroWindow : Window
{
}
