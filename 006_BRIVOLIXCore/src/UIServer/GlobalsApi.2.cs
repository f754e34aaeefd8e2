using System;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static FSharp.Logf;

namespace BRIVOLIX.Core.UIServer
{
    public static partial class GlobalsApi
    {
        /// <summary>
        /// Logs why the latest released version could not be read and answers an empty version,
        /// so the UI offers no update.
        /// </summary>
        internal static FSharpAsync<string> versionCheckFailed(ILogger ml, Exception x)
        {
            logf<FSharpFunc<Exception, Unit>>(ml, LogLevel.Warning, new PrintfFormat<FSharpFunc<Exception, Unit>, Unit, string, Unit, Exception>("Checking the latest released version failed: %O{exn}")).Invoke(x);
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return("");
        }
    }
}
