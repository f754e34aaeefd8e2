using System;
using Foundation;
using Serilog.Core;

namespace BRIVOLIX.MacOS;

// The Logging module: OSLogSink is its type, logUnhandledExceptions (Logging.cs) its function.
public static partial class Logging
{
public sealed partial class OSLogSink : IDisposable, ILogEventSink
{
    void IDisposable.Dispose()
    {
        // The guard makes repeated Dispose calls no-ops, so fe is disposed only once.
        if (disposed)
            return;

        ((IDisposable)fe).Dispose();
        disposed = true;
    }

    internal bool disposed;
    internal IFormatProvider nullableFormatProvider;
    internal OSLogTargetState fe;
}
}
