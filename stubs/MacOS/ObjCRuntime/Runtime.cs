// Stand-in for ObjCRuntime.Runtime of the macOS bindings: its events about exceptions that cross
// between managed code and the native side. Here the native side is the main loop of the
// NSApplication stand-in: an exception that escapes code it runs is handed to MarshalManagedException
// (see AppKit/NSApplication.cs). No Objective-C code runs here, so MarshalObjectiveCException is
// only subscribed to.
using System;
using Foundation;

namespace ObjCRuntime
{
    public enum MarshalManagedExceptionMode
    {
        Default = 0,
        Abort = 3,
    }

    public enum MarshalObjectiveCExceptionMode
    {
        ThrowManagedException = 2,
    }

    public class MarshalManagedExceptionEventArgs
    {
        public MarshalManagedExceptionEventArgs(Exception exception, MarshalManagedExceptionMode exceptionMode)
        {
            Exception = exception;
            ExceptionMode = exceptionMode;
        }

        public Exception Exception { get; }

        public MarshalManagedExceptionMode ExceptionMode { get; set; }
    }

    public class MarshalObjectiveCExceptionEventArgs
    {
        public NSException Exception { get; }

        public MarshalObjectiveCExceptionMode ExceptionMode { get; set; }
    }

    public delegate void MarshalManagedExceptionHandler(object sender, MarshalManagedExceptionEventArgs args);

    public delegate void MarshalObjectiveCExceptionHandler(object sender, MarshalObjectiveCExceptionEventArgs args);

    public static class Runtime
    {
        public static event MarshalManagedExceptionHandler MarshalManagedException;

        public static event MarshalObjectiveCExceptionHandler MarshalObjectiveCException;

        /// <summary>Hands an exception that escaped to the native side to the handlers; returns the mode they chose.</summary>
        internal static MarshalManagedExceptionMode OnMarshalManagedException(Exception exception)
        {
            var args = new MarshalManagedExceptionEventArgs(exception, MarshalManagedExceptionMode.Default);
            MarshalManagedException?.Invoke(null, args);
            return args.ExceptionMode;
        }
    }
}
