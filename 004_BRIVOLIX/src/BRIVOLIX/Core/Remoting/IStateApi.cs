using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;

namespace BRIVOLIX.Core.Remoting
{
    /// <summary>
    /// Key/value state kept by the server for the UI.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class IStateApi
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Tuple<bool, string, FSharpOption<string>>, FSharpAsync<Unit>> _yn;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Tuple<bool, string>, FSharpAsync<FSharpOption<string>>> _yo;

        public IStateApi(FSharpFunc<Tuple<bool, string, FSharpOption<string>>, FSharpAsync<Unit>> yn, FSharpFunc<Tuple<bool, string>, FSharpAsync<FSharpOption<string>>> yo)
        {
            this._yn = yn;
            this._yo = yo;
        }

        /// <summary>
        /// Sets a key's value; None removes the key.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpFunc<Tuple<bool, string, FSharpOption<string>>, FSharpAsync<Unit>> yn
        {
            [DebuggerNonUserCode]
            get { return _yn; }
        }

        /// <summary>
        /// Reads a key's value (None when absent), logging the lookup when the flag is set.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpFunc<Tuple<bool, string>, FSharpAsync<FSharpOption<string>>> yo
        {
            [DebuggerNonUserCode]
            get { return _yo; }
        }
    }
}
