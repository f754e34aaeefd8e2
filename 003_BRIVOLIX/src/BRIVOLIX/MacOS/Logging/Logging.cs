using System;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.MacOS;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class Logging
{
    /// <summary>
    /// Logs every exception no code caught, as the process ends with it.
    /// </summary>
    public static void logUnhandledExceptions(ILogger ml)
    {
        AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            FSharp.Logf.logf<FSharpFunc<object, Unit>>(ml, LogLevel.Critical, new PrintfFormat<FSharpFunc<object, Unit>, Unit, string, Unit, object>("Unhandled exception: %O{exn}")).Invoke(args.ExceptionObject);
    }
}
