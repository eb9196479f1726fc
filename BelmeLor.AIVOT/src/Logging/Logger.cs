using System;

namespace BelmeLor.AIVOT.Logging;

/// <summary>
/// The application log, written through NLog to the targets that SetupLogger configures.
/// </summary>
public static class Logger
{
    private static readonly NLog.Logger s_logger = NLog.LogManager.GetLogger("BelmeLor");

    public static void Error(string message, Exception ex)
    {
        s_logger.Error(ex, message);
    }

    public static void Fatal(string message, Exception ex)
    {
        s_logger.Fatal(ex, message);
    }
}
