using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core
{
    /// <summary>
    /// What AutoCueLetterer.displayName carries from one cue to the next.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AutoCueLettererState
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<int> _wr;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<int> _ws;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<int> _wt;

        public AutoCueLettererState(FSharpOption<int> wr, FSharpOption<int> ws, FSharpOption<int> wt)
        {
            this._wr = wr;
            this._ws = ws;
            this._wt = wt;
        }

        /// <summary>
        /// The last letter number given by a '$' run (A = 0).
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<int> wr
        {
            [DebuggerNonUserCode]
            get { return _wr; }
        }

        /// <summary>
        /// How many letters that run had.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<int> ws
        {
            [DebuggerNonUserCode]
            get { return _ws; }
        }

        /// <summary>
        /// The last number given by a '#' run or a {n} override.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<int> wt
        {
            [DebuggerNonUserCode]
            get { return _wt; }
        }
    }
}
