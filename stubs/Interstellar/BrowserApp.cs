// Stand-in for Interstellar's BrowserApp<'TWindow>: an app is the function the platform host runs
// with the main (UI) thread's context and a function that makes a window from a config; the app
// ends when the async it returns ends.
using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Interstellar
{
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class BrowserApp<TWindow>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<SynchronizationContext, FSharpFunc<FSharpFunc<BrowserWindowConfig<TWindow>, IBrowserWindow<TWindow>>, FSharpAsync<Unit>>> _run;

        public BrowserApp(FSharpFunc<SynchronizationContext, FSharpFunc<FSharpFunc<BrowserWindowConfig<TWindow>, IBrowserWindow<TWindow>>, FSharpAsync<Unit>>> run)
        {
            this._run = run;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpFunc<SynchronizationContext, FSharpFunc<FSharpFunc<BrowserWindowConfig<TWindow>, IBrowserWindow<TWindow>>, FSharpAsync<Unit>>> run
        {
            [DebuggerNonUserCode]
            get { return _run; }
        }
    }
}
