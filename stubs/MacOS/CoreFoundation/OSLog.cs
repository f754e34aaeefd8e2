// Stand-in for CoreFoundation.OSLog (with OSLogLevel) of the macOS bindings: the unified log
// (os_log). Each message is written as one line to standard error, with its subsystem, category
// and level.
using System;

namespace CoreFoundation
{
    public enum OSLogLevel : byte
    {
        Default = 0,
        Info = 1,
        Debug = 2,
        Error = 16,
        Fault = 17,
    }

    public sealed class OSLog : IDisposable
    {
        readonly string subsystem;
        readonly string category;

        public OSLog(string subsystem, string category)
        {
            this.subsystem = subsystem;
            this.category = category;
        }

        public void Log(OSLogLevel level, string message)
        {
            Console.Error.WriteLine(subsystem + "[" + category + "] " + level + ": " + message);
        }

        public void Dispose()
        {
        }
    }
}
