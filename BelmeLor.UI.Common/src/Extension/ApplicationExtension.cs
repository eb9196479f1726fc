using System;
using System.IO;
using System.Windows;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace BelmeLor.UI.Common.Extension;

public static class ApplicationExtension
{
    /// <summary>
    /// Sends the log (BelmeLor.AIVOT.Logging.Logger) to "%APPDATA%\BelmeLor\{appName}\Logs\{appName}.log",
    /// records the start with the first line of the licence text, and flushes the log when the
    /// application exits.
    /// </summary>
    public static void SetupLogger(this Application app, Stream licenseText, string appName)
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BelmeLor", appName, "Logs");
        FileTarget file = new("file")
        {
            FileName = Path.Combine(folder, appName + ".log"),
            Layout = "${longdate} ${level:uppercase=true} ${logger} ${message} ${exception:format=tostring}",
        };

        LoggingConfiguration configuration = new();
        configuration.AddRule(LogLevel.Info, LogLevel.Fatal, file);
        LogManager.Configuration = configuration;
        app.Exit += (sender, e) => LogManager.Shutdown();

        using StreamReader reader = new(licenseText, leaveOpen: true);
        LogManager.GetLogger(appName).Info($"{appName} started; licence: {reader.ReadLine()}");
    }
}
