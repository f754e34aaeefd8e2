/*
 * Holds shared read-only tables that the static constructor builds once: zero-byte padding sets
 * for strings and blobs, a one-byte type-tag prefix, a concurrent cache of compiled patterns keyed
 * by string, and a regex for brace spans.
 */
using System;
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using Microsoft.FSharp.Core;
using FSharp;

namespace FSharp.Startup {
    internal static class Osc {
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly byte[][] StringPadding;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly byte[][] BlobPadding;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly byte[] TypeTagPrefix;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly System.Collections.Concurrent.ConcurrentDictionary<string, System.Text.RegularExpressions.Regex> PatternCache;
[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly System.Text.RegularExpressions.Regex BracePattern;

        static Osc() {
            StringPadding = new byte[][] { new byte[] { 0, 0, 0, 0 }, new byte[] { 0, 0, 0 }, new byte[] { 0, 0 }, new byte[] { 0 } };
            BlobPadding = new byte[][] { Array.Empty<byte>(), new byte[] { 0, 0, 0 }, new byte[] { 0, 0 }, new byte[] { 0 } };
            TypeTagPrefix = new byte[] { (byte)',' };
            PatternCache = new System.Collections.Concurrent.ConcurrentDictionary<string, System.Text.RegularExpressions.Regex>();
            // Greedy match from the first '{' to the last '}' on a line; '.' does not cross
            // newlines.
            BracePattern = new System.Text.RegularExpressions.Regex("\\{.*\\}");
        }
    }
}
