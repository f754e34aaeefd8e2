using System.Collections.Generic;
using Argu;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using BRIVOLIX.Core.CLI;

#nullable enable

namespace c.i.Core{
    /// <summary>
    /// Static settings for the command-line parser and the recent-history state; every field is
    /// readonly except the counter.
    /// </summary>
    internal static class CLI{
        internal static readonly ArgumentParser<Arguments> argumentParser;
        internal static readonly FSharpOption<string> defaultAddress;
        internal static readonly FSharpOption<string> defaultUrl;
        internal static readonly FSharpOption<int> defaultPort;
        internal static readonly FSharpOption<IExiter> exiter;
        internal static readonly FSharpOption<bool> defaultFlag;
        internal static readonly string versionName;
        /// <summary>
        /// The history list is an immutable F# list, so adding an entry builds a new list instead
        /// of changing this one.
        /// </summary>
        internal static readonly FSharpList<string> history;
        internal static readonly int historyCount;
        internal static readonly IEnumerable<int> historyIndices;
        internal static readonly IEnumerable<int> orderedIndices;
        internal static readonly IEnumerator<int> indexEnumerator;
        internal static readonly string historyKey;
        internal static readonly IEnumerable<string> historyKeys;
        /// <summary>
        /// This is the only mutable field here, so any change to it is shared by every caller.
        /// </summary>
        internal static int counter;
    }
}
