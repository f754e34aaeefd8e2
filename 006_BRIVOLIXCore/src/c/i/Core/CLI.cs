/*
 * Defines the program's command-line arguments and builds their parser once, when the class is
 * first used, plus a helper that pauses start-up until a debugger attaches. Arguments is a
 * single-case union: Wait_For_Debugger is its only value, shared as one instance, and its Usage
 * text is what the parser shows for that flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Argu;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static BRIVOLIX.Core.CLI;
using static FSharp.Logf;

#nullable enable

namespace BRIVOLIX.Core{
    internal static class CLI{
        internal static readonly ArgumentParser<Arguments> argumentParser;
        internal static readonly FSharpOption<string> defaultAddress;
        internal static readonly FSharpOption<string> defaultUrl;
        internal static readonly FSharpOption<int> defaultPort;
        internal static readonly FSharpOption<IExiter> exiter;
        internal static readonly FSharpOption<bool> defaultFlag;
        internal static readonly string versionName;
        internal static readonly FSharpList<string> history;
        internal static readonly int historyCount;
        internal static readonly IEnumerable<int> historyIndices;
        internal static readonly IEnumerable<int> orderedIndices;
        internal static readonly IEnumerator<int> indexEnumerator;
        internal static readonly string historyKey;
        internal static readonly IEnumerable<string> historyKeys;
        internal static int counter;

        static CLI(){
            // Runs before any member of CLI is read, so argumentParser is ready on first use; the
            // static option fields are passed as Create's optional settings.
            argumentParser = ArgumentParser.Create<Arguments>(defaultAddress, defaultUrl, defaultPort, exiter, defaultFlag);
        }

        /// <summary>
        /// The program's name, logged at start-up.
        /// </summary>
        internal static string logoText => "BRIVOLIX";

        /// <summary>
        /// Blocks the calling thread until a debugger is attached to the process.
        /// </summary>
        internal static void awaitDebuggerAttach(ILogger ml){
            // Logs the process id, which fills the %d{pid} hole, so the right process can be
            // chosen to attach to.
            logf<FSharpFunc<int, Unit>>(ml, LogLevel.Warning, new PrintfFormat<FSharpFunc<int, Unit>, Unit, string, Unit, int>("Waiting for a debugger to attach to process %d{pid}")).Invoke(Environment.ProcessId);
            // Polls every 100 ms with no timeout, so without an attached debugger this thread
            // never returns.
            while (!Debugger.IsAttached){
                Thread.Sleep(100);
            }
            logf<Unit>(ml, LogLevel.Information, new PrintfFormat<Unit, Unit, string, Unit, Unit>("Debugger attached"));
        }

        /// <summary>
        /// The command-line arguments.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.SumType)]
        public sealed class Arguments : IArgParserTemplate{
            public static class Tags{
                public const int Wait_For_Debugger = 0;
            }

            internal readonly int _tag;

            /// <summary>
            /// The case carries no data, so one shared instance serves every use and Tag 0
            /// identifies it.
            /// </summary>
            internal static readonly Arguments _unique_Wait_For_Debugger = new Arguments(0);

            internal Arguments(int _tag){
                this._tag = _tag;
            }

            public int Tag => _tag;

            [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
            public static Arguments Wait_For_Debugger => _unique_Wait_For_Debugger;

            public bool IsWait_For_Debugger => _tag == Tags.Wait_For_Debugger;

            /// <summary>
            /// IArgParserTemplate demands this text, which the parser shows as the flag's help.
            /// </summary>
            public string Usage => "wait for a debugger to attach before starting.";
        }
    }
}
