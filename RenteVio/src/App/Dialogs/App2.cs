/*
 * Starts the WPF application: OnStartup applies the command-line culture, sets up logging from an
 * embedded license resource, prepares the settings files under the roaming data folder, hooks the
 * global exception handlers and then shows AnonymizeOptionsWindow bound to an AnonymizerViewModel
 * built from the parsed options. The static getters hand the loaded AppSettings and the anonymize
 * setting file to the view models, and OnExit writes AppSettings back.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using BelmeLor.AIVOT;
using BelmeLor.AIVOT.Logging;
using BelmeLor.AIVOT.Properties;
using BelmeLor.DICOM;
using BelmeLor.DICOM.RT.Anonymizer;
using BelmeLor.Tool.RenteVio;
using BelmeLor.UI.Common.Extension;
using BelmeLor.UI.Common.Helper;
using Application = System.Windows.Application;

namespace App.Dialogs
{
    public sealed partial class App2 : Application
    {
        private static AppSettings _appSettings;

        public static AppSettings GetAppSettings()
        {
            return _appSettings;
        }

        private static void SetAppSettings(AppSettings value)
        {
            _appSettings = value;
        }

        public static string GetDataFolder()
        {
            // Settings live under the user's roaming AppData folder, for example
            // "%APPDATA%\BelmeLor\RenteVio".
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BelmeLor", "RenteVio");
        }

        public static string GetSettingsPath()
        {
            return Path.Combine(GetDataFolder(), @"Setting.json");
        }

        public static AnonymizeSetting LoadAnonymizeSetting()
        {
            return AnonymizeSetting.Load(GetSettingsPath());
        }

        public static void SaveAnonymizeSetting(AnonymizeSetting setting)
        {
            // A null setting is skipped, so nothing is written.
            setting?.Save(GetSettingsPath());
        }

        public void ReloadSettings()
        {
            // Loads the anonymize setting and writes it straight back to Setting.json, so the file
            // is rewritten in the form Save produces before the main window is created.
            SaveAnonymizeSetting(LoadAnonymizeSetting());
        }

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            DispatcherHelper.Initialize();
            CommandLineOptions options = CommandLineOptions.Parse(e.Args);
            if (options.Culture != null)
                ResourceService.Instance.ChangeCulture(options.Culture);
            Assembly assembly = Assembly.GetExecutingAssembly();
            string strResourceName = "License/RenteVio_License.txt";
            // The stream is disposed as soon as SetupLogger returns, so the logger has to finish
            // reading it within that call.
            using (Stream stream = assembly.GetManifestResourceStream(strResourceName))
            {
                // A null stream means no resource is embedded under that name; startup stops with
                // the name appended to the message.
                if (stream == null)
                    throw new FileNotFoundException(CommonResource.License_Validation_Failed_Invalid_File + strResourceName);
                this.SetupLogger(stream, "RenteVio");
            }
            // Must run before AppSettings.Load below, which builds its file path from this folder.
            AppSettings.Initialize(GetDataFolder());
            ReloadSettings();
            Implementation.AppId = 3;
            DispatcherUnhandledException += OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            // Registers the namespaces of these two types, System and System.Windows, with
            // QuickConverter's tokenizer before the main window is created.
            _ = QuickConverter.EquationTokenizer.AddNamespace(typeof(object));
            _ = QuickConverter.EquationTokenizer.AddNamespace(typeof(Visibility));
            SetAppSettings(AppSettings.Load());
            var mainVM = new AnonymizerViewModel(options);
            // The process ends when the main window closes, even if other windows are still open.
            Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
            Current.MainWindow = new AnonymizeOptionsWindow();
            Current.MainWindow.DataContext = mainVM;
            Current.MainWindow.Show();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            // GetAppSettings holds what OnStartup stored through SetAppSettings; it is null until
            // that step has run.
            GetAppSettings().Save();
        }

        private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Logger.Fatal(CommonResource.ErrorFatal, e.Exception);
            _ = System.Windows.MessageBox.Show($"{Messages.Error_Unhandle}{Environment.NewLine}{e.Exception.Message}", ApplicationHelper.ProductName!, MessageBoxButton.OK, MessageBoxImage.Hand);
            if (System.Windows.Application.Current != null)
                System.Windows.Application.Current.Shutdown();
        }
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, in which case the cast gives null; the
            // message box shows its text either way.
            Logger.Fatal(CommonResource.ErrorFatal, e.ExceptionObject as Exception);
            _ = System.Windows.MessageBox.Show($"{Messages.Error_Unhandle}{Environment.NewLine}{e.ExceptionObject}", ApplicationHelper.ProductName!, MessageBoxButton.OK, MessageBoxImage.Hand);
            if (System.Windows.Application.Current != null)
                System.Windows.Application.Current.Shutdown();
        }
    }
}
