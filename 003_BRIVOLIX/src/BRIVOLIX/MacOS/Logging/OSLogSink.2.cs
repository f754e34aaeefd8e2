using System;
using CoreFoundation;
using Serilog.Events;

namespace BRIVOLIX.MacOS;

public static partial class Logging
{
public sealed partial class OSLogSink
{
    /// <summary>
    /// Writes to the unified log under the subsystem and category; a null format provider renders
    /// with the current culture.
    /// </summary>
    public OSLogSink(string subsystem, string category, IFormatProvider nullableFormatProvider)
    {
        this.nullableFormatProvider = nullableFormatProvider;
        fe = new OSLogTargetState(new OSLog(subsystem, category));
    }

    /// <summary>
    /// One os_log message per event: the rendered message, then the exception if there is one.
    /// </summary>
    public void Emit(LogEvent logEvent)
    {
        string message = logEvent.RenderMessage(nullableFormatProvider);
        if (logEvent.Exception != null)
            message = message + Environment.NewLine + logEvent.Exception;
        fe.log.Log(osLogLevel(logEvent.Level), message);
    }

    /// <summary>
    /// Verbose and Debug are os_log's debug level, Information its info level, Warning its default
    /// level, Error its error level and Fatal its fault level.
    /// </summary>
    internal static OSLogLevel osLogLevel(LogEventLevel level) =>
        level switch
        {
            LogEventLevel.Verbose or LogEventLevel.Debug => OSLogLevel.Debug,
            LogEventLevel.Information => OSLogLevel.Info,
            LogEventLevel.Warning => OSLogLevel.Default,
            LogEventLevel.Error => OSLogLevel.Error,
            _ => OSLogLevel.Fault,
        };
}

/// <summary>
/// The os_log handle a sink writes to, released with the sink.
/// </summary>
public sealed class OSLogTargetState : IDisposable
{
    internal OSLog log;

    public OSLogTargetState(OSLog log)
    {
        this.log = log;
    }

    public void Dispose() => log.Dispose();
}
}
