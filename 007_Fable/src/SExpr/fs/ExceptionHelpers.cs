using System;

namespace SExpr.fs {
    using Microsoft.FSharp.Core;


    /// <summary>
    /// Tokens longer than one character, including empty ones, pass through unquoted.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    internal static class ExceptionHelpers {
        /// <summary>
        /// <para>Describes a token for messages: line breaks become &lt;NEWLINE&gt;, single characters are quoted, anything else is kept as-is.</para>
        /// </summary>
        internal static string humanFriendlyName(string token) {
            // Both "\n" and "\r\n" map to the same marker, so messages read alike for either line
            // ending. A lone "\r" has length one and is quoted instead.
            return string.Equals(token, "\n")
              ? "<NEWLINE>"
              : string.Equals(token, "\r\n")
              ? "<NEWLINE>"
              : token.Length == 1
              ? PrintfModule.PrintFormatToStringThen<string>(new PrintfFormat<string, Unit, string, string, string>("'%P()'", new object[] {
                token
              }, (Type[])null))
              : token;
        }
    }
}
