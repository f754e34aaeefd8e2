/*
 * Finds where the last path separator sits in a string, treating both '/' and '\' as separators on
 * every platform. GetLastPathSepIndex scans the string's characters from the end, using a shared
 * predicate object that implements the F# function type.
 */
using System.IO;
using Fable.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;
using BRIVOLIX.Core.Remoting;
using Fsi = System.IO.File;

namespace BRIVOLIX.Core
{
  using Match = System.Text.RegularExpressions.Match;
  using MatchCollection = System.Text.RegularExpressions.MatchCollection;
  using MatchEvaluator = System.Text.RegularExpressions.MatchEvaluator;
  using Regex = System.Text.RegularExpressions.Regex;

  using System.Runtime.CompilerServices;
  using System.IO;
  using Microsoft.FSharp.Core;
  using Microsoft.FSharp.Control;

  /// <summary>
  /// Convenience functions for path strings, mostly on directories vs files
  /// </summary>
  public static class PathExt
  {
    /// <summary>
    /// Returns None when the string has no separator, including when it is empty; otherwise returns
    /// Some with the zero-based index. For example, "a/b\c" gives Some 3, because the backslash
    /// comes after the slash.
    /// </summary>
    internal static FSharpOption<int> GetLastPathSepIndex(string path) =>
      Microsoft.FSharp.Collections.ArrayModule.TryFindIndexBack<char>(PathSeparatorTest.Instance, path.ToCharArray());

    internal sealed class PathSeparatorTest : FSharpFunc<char, bool>
    {
      /// <summary>
      /// The predicate has no state, so one shared instance serves every call.
      /// </summary>
      internal static readonly PathSeparatorTest Instance = new PathSeparatorTest();

      public override bool Invoke(char c) => c == '/' || c == '\\';
    }
  }
}
