/*
 * Holds the state of the anonymizer window. That state is the loaded studies in dicomRtItems, one
 * row view model per file in Files, the output operations keyed by ExportMode, and the commands
 * bound to the window. The operation for the selected mode is marked active: Folder at
 * construction, then whichever mode SelecteOutputType is given. LoadPaths fills both lists
 * together, and the isBusy flag it sets turns off every command guard except Version's while it
 * works. Once the window is known, it receives the activation and drop handlers that start
 * loading.
 */
#pragma warning disable CA1416

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using BelmeLor.AIVOT.Properties;
using BelmeLor.Common;
using BelmeLor.Common.Helper;
using BelmeLor.DICOM.RT;
using BelmeLor.Tool.RenteVio;
using BelmeLor.UI.Common.ViewModel;
using App.Dialogs;
using CommunityToolkit.Mvvm.Input;

public sealed partial class AnonymizerViewModel : WindowViewModelBase
{
    private readonly string title;
    private bool hideOverwrite;
    private ExportMode selectedOutputType;
    private RelayCommand loadCommand;
    private RelayCommand clearCommand;
    private RelayCommand runCommand;
    private RelayCommand settingCommand;
    private RelayCommand versionCommand;
    /// <summary>
    /// Output operations by mode; RunCommand_Execute validates and runs the one for
    /// SelecteOutputType.
    /// </summary>
    private readonly Dictionary<ExportMode, AnonymizeOperationBase> outputSettingMap;
    /// <summary>
    /// Set while LoadPaths or a run works; the command guards and MainWindow_Drop test it.
    /// </summary>
    private bool isBusy;
    private readonly CommandLineOptions commandOptions;
    /// <summary>
    /// Folder of the last successful load, cleared by clear_Execute and handed to the output
    /// operation on a run.
    /// </summary>
    private string sourceFolder;
    private readonly ObservableCollection<ResultRowViewModel> files = new();
    /// <summary>
    /// Kept in step with files: LoadPaths and clear_Execute change both lists together.
    /// </summary>
    private readonly List<StudyRecord> dicomRtItems = new();

    #region Constructors

    public AnonymizerViewModel(CommandLineOptions options)
    {
        commandOptions = options;
        HideOverWrite = commandOptions.DisableOverWrite;

        Assembly assembly = Assembly.GetExecutingAssembly();
        // The title joins the executing assembly's name with its informational version.
        Title = $"{assembly.GetName()?.Name} Ver. {AssemblyHelper.GetAssemblyInfoVersion(assembly)}";

        OutputSettings = new()
        {
            { ExportMode.Folder, new FolderOutputOperation() },
            { ExportMode.ZipFile, new FolderSelectionViewModel() },
            { ExportMode.Overwrite, new OverwriteAnonymizer() },
        };

        // A validation change in any operation makes LoadCommand re-read its guard.
        OutputSettings.Values.ForEach(r => r.OnSettingValidateChanged += ((sender, e) => { LoadCommand.NotifyCanExecuteChanged(); }));
        // Folder is the active operation before any mode is selected.
        OutputSettings[ExportMode.Folder].IsActive = true;

        OnTargetWindowChanged += (sender, e) =>
        {
            AnonymizerViewModel_OnTargetWindowChanged(sender, e);
        };
    }

    #endregion Constructors

    #region Properties

    public string Title
    {
        get => title;
        init => title = value;
    }

    public bool HideOverWrite
    {
        get => hideOverwrite;
        set => SetProperty(ref hideOverwrite, value);
    }

    public ExportMode SelecteOutputType
    {
        get => selectedOutputType;
        set
        {
            // SetProperty returns false for an unchanged value, so the active flags are rewritten
            // only on a real change.
            if (!SetProperty(ref selectedOutputType, value))
            {
                return;
            }

            // Deactivate all
            OutputSettings.Values.ForEach(t => t.IsActive = false);

            // Active selected output type.
            OutputSettings[value].IsActive = true;
        }
    }

    #endregion Properties

    #region Commands

    /// <summary>
    /// Gets the load command.
    /// </summary>
    /// <value>The load command.</value>
    public RelayCommand LoadCommand => loadCommand ??= new RelayCommand(OpenFolder_Execute, when_LoadCommand);

    /// <summary>
    /// Gets the clear command.
    /// </summary>
    /// <value>The clear command.</value>
    public RelayCommand ClearCommand => clearCommand ??= new RelayCommand(clear_Execute, when_ClearCommand);

    /// <summary>
    /// Gets the run command.
    /// </summary>
    /// <value>The run command.</value>
    public RelayCommand RunCommand => runCommand ??= new RelayCommand(RunCommand_Execute, when_RunCommand);

    /// <summary>
    /// Gets the setting command.
    /// </summary>
    /// <value>The setting command.</value>
    public RelayCommand SettingCommand => settingCommand ??= new RelayCommand(OpenSettings_Execute, when_SettingCommand);

    /// <summary>
    /// Gets the Version command.
    /// </summary>
    /// <value>The Version command.</value>
    public RelayCommand VersionCommand => versionCommand ??= new RelayCommand(() => ShowMessageBox(Resources.AppName, $"{ResourceAssembly.GetAssemblyInfo()}"), () => true);

    #endregion Commands

    #region Files

    public ObservableCollection<ResultRowViewModel> Files => files;

    /// <summary>
    /// Both counts show NA when empty; because they are computed, clear_Execute and LoadPaths raise
    /// OnPropertyChanged for them after changing the lists.
    /// </summary>
    public string LoadedDicomRtCount => dicomRtItems.Any() ? dicomRtItems.Count.ToString() : Resources.NA;

    public string LoadedFiles => Files.Any() ? Files.Count.ToString() : Resources.NA;

    #endregion Files

    #region Validation

    public Dictionary<ExportMode, AnonymizeOperationBase> OutputSettings
    {
        get => outputSettingMap;
        init => outputSettingMap = value;
    }

    #endregion Validation

    #region Methods

    private bool when_LoadCommand() => !isBusy;

    /// <summary>
    /// Clear needs rows and run needs loaded studies, and both also need the idle state.
    /// </summary>
    private bool when_ClearCommand() => !isBusy && Files.Any();

    private bool when_RunCommand() => !isBusy && dicomRtItems.Any();

    private bool when_SettingCommand() => !isBusy;

    private void clear_Execute()
    {
        dicomRtItems.Clear();
        Files.Clear();
        sourceFolder = null;

        RefreshCommands();

        OnPropertyChanged(nameof(LoadedFiles));
        OnPropertyChanged(nameof(LoadedDicomRtCount));
    }

    private void RefreshCommands()
    {
        // Null entries from GetCommands are skipped by the null-conditional call.
        GetCommands().ForEach(command => command?.NotifyCanExecuteChanged());
    }

    /// <summary>
    /// Whitespace-only strings count as missing, so a blank command line option is ignored.
    /// </summary>
    private static bool HasValue(string value) => !string.IsNullOrWhiteSpace(value);

    /// <summary>
    /// Once the window is known, its first activation applies the command line folders and drops
    /// onto it load their paths.
    /// </summary>
    private void AnonymizerViewModel_OnTargetWindowChanged(object sender, EventArgs e)
    {
        if (Wnd == null)
        {
            return;
        }

        // Wnd_Activated removes itself after its first run, and drops go to MainWindow_Drop with
        // their event args.
        Wnd.Activated += Wnd_Activated;
        Wnd.AllowDrop = true;
        Wnd.Drop += (s, args) => MainWindow_Drop(args);
    }

    /// <summary>
    /// Loads the dicom RT.
    /// </summary>
    private async Task LoadPaths(IEnumerable<string> paths)
    {
        try
        {
            CancellationTokenSource cancellationTokenSource = new();
            CancellationToken ct = cancellationTokenSource.Token;

            isBusy = true;
            RefreshCommands();

            using BusyScope busyScope = new(HostIdentifier, () => cancellationTokenSource.Cancel());

            // Routes the converter's status messages to the busy display.
            IProgress<string> progress = new Progress<string>(message => busyScope.UpdateMessage(message));
            List<StudyRecord> loadedItems = new();

            foreach (string path in paths)
            {
                // A fresh converter per path, so the errors checked below belong to this path
                // only.
                ConverterState converter = new(DicomRTSetting.GetDefaultSetting());
                List<StudyRecord> items = await converter.LoadAsync(path, progress, ct);

                // Any error stops the whole load after the message; the lists are replaced only
                // after the loop, so the previous load stays shown and the finally still clears
                // the busy state.
                if (converter.GetErrors().Any())
                {
                    StringBuilder message = new("Failed to load the following files:");
                    message.AppendLine();
                    foreach (string error in converter.GetErrors())
                    {
                        message.AppendLine($"  - {error}");
                    }

                    _ = MessageBox.Show(Wnd, message.ToString(), "Load Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // A null result adds nothing.
                if (items != null)
                {
                    loadedItems.AddRange(items);
                }
            }

            // Reached only when every path loaded without error or cancellation, so a failed load
            // never leaves the lists half replaced.
            dicomRtItems.Clear();
            Files.Clear();

            // For example, two records with 3 and 2 files give two studies and five rows, each row
            // tied to its record.
            foreach (StudyRecord record in loadedItems)
            {
                dicomRtItems.Add(record);
                foreach (ResultRowViewModel row in record.Files.Select(file => new ResultRowViewModel(record, file)))
                {
                    Files.Add(row);
                }
            }
        }
        catch (OperationCanceledException) { }
        finally
        {
            // Collecting, waiting for finalizers and collecting again lets objects freed by
            // finalizers be reclaimed in the second pass, after the busy scope was disposed on
            // leaving the try block.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            isBusy = false;
            RefreshCommands();

            OnPropertyChanged(nameof(LoadedFiles));
            OnPropertyChanged(nameof(LoadedDicomRtCount));
        }
    }

    #endregion Methods
}

#pragma warning restore CA1416
