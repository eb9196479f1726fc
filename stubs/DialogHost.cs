// Stand-in for MaterialDesignThemes' DialogHost (package MaterialDesignThemes, not served here): a content
// control that shows a dialog's content over its own content, found by its Identifier, until Close removes it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf;

public class DialogHost : ContentControl
{
    private static readonly HashSet<DialogHost> s_loadedInstances = new();

    private static readonly DependencyProperty DialogContentProperty =
        DependencyProperty.Register(nameof(DialogContent), typeof(object), typeof(DialogHost));

    private static readonly DependencyProperty IsOpenProperty =
        DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(DialogHost));

    private static readonly ControlTemplate s_template = CreateTemplate();

    private TaskCompletionSource<object?>? _closed;

    public DialogHost()
    {
        Template = s_template;
        Loaded += (sender, e) => s_loadedInstances.Add(this);
        Unloaded += (sender, e) => s_loadedInstances.Remove(this);
    }

    public object? Identifier { get; set; }

    private object? DialogContent
    {
        get => GetValue(DialogContentProperty);
        set => SetValue(DialogContentProperty, value);
    }

    private bool IsOpen
    {
        get => (bool)GetValue(IsOpenProperty);
        set => SetValue(IsOpenProperty, value);
    }

    /// <summary>
    /// Shows the content in the loaded host with this identifier; the task ends when the dialog is closed.
    /// As in the package, a failure (no such host, a dialog already open) ends the task, not the call.
    /// </summary>
    public static Task<object?> Show(object content, object? dialogIdentifier)
    {
        DialogHost host;
        try
        {
            host = GetInstance(dialogIdentifier);
        }
        catch (InvalidOperationException ex)
        {
            return Task.FromException<object?>(ex);
        }

        if (host.IsOpen)
        {
            return Task.FromException<object?>(new InvalidOperationException("DialogHost is already open."));
        }

        host._closed = new TaskCompletionSource<object?>();
        host.DialogContent = content;
        host.IsOpen = true;
        return host._closed.Task;
    }

    public static bool IsDialogOpen(object? dialogIdentifier) => GetInstance(dialogIdentifier).IsOpen;

    /// <summary>
    /// Removes the open dialog's content from the host.
    /// </summary>
    public static void Close(object? dialogIdentifier)
    {
        DialogHost host = GetInstance(dialogIdentifier);
        if (!host.IsOpen)
        {
            throw new InvalidOperationException("DialogHost is not open.");
        }

        host.IsOpen = false;
        host.DialogContent = null;
        TaskCompletionSource<object?>? closed = host._closed;
        host._closed = null;
        closed?.TrySetResult(null);
    }

    /// <summary>
    /// The host's own content, and above it a shaded layer with the dialog's content in the middle,
    /// shown only while a dialog is open.
    /// </summary>
    private static ControlTemplate CreateTemplate()
    {
        FrameworkElementFactory root = new(typeof(Grid));
        root.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));

        FrameworkElementFactory overlay = new(typeof(Grid));
        overlay.SetValue(Panel.BackgroundProperty, new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)));
        overlay.SetBinding(VisibilityProperty, new Binding
        {
            Path = new PropertyPath(IsOpenProperty),
            RelativeSource = RelativeSource.TemplatedParent,
            Converter = new BooleanToVisibilityConverter(),
        });

        FrameworkElementFactory card = new(typeof(Border));
        card.SetValue(Border.BackgroundProperty, Brushes.White);
        card.SetValue(Border.PaddingProperty, new Thickness(16));
        card.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Center);
        card.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);

        FrameworkElementFactory dialog = new(typeof(ContentPresenter));
        dialog.SetBinding(ContentPresenter.ContentProperty, new Binding
        {
            Path = new PropertyPath(DialogContentProperty),
            RelativeSource = RelativeSource.TemplatedParent,
        });

        card.AppendChild(dialog);
        overlay.AppendChild(card);
        root.AppendChild(overlay);
        return new ControlTemplate(typeof(DialogHost)) { VisualTree = root };
    }

    private static DialogHost GetInstance(object? dialogIdentifier)
    {
        if (s_loadedInstances.Count == 0)
        {
            throw new InvalidOperationException("No loaded DialogHost instances.");
        }

        List<DialogHost> hosts = s_loadedInstances.Where(host => Equals(host.Identifier, dialogIdentifier)).ToList();
        return hosts.Count switch
        {
            0 => throw new InvalidOperationException("No loaded DialogHost has an Identifier matching the dialog identifier."),
            1 => hosts[0],
            _ => throw new InvalidOperationException("Multiple loaded DialogHost instances have the same Identifier."),
        };
    }
}
