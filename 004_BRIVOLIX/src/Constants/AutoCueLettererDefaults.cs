/*
 * Builds the empty letterer state and the substitution regex once, in the static constructor, for
 * AutoCueLetterer's empty and subsitutionRegex.
 */
namespace Constants;

using System.Diagnostics;
using System.Text.RegularExpressions;
using BRIVOLIX.Core;

internal static class AutoCueLettererDefaults
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly AutoCueLettererState Empty;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly Regex SubstitutionPattern;

    static AutoCueLettererDefaults()
    {
        Empty = new AutoCueLettererState(null, null, null);
        // Matches braced digits or capital letters as overrides, or else a run of # or $ with an
        // optional increment that must contain a nonzero digit.
        SubstitutionPattern = new Regex("\\{((?<numOverride>\\d+)|(?<letterOverride>[A-Z]+))\\}|(((?<numReplacement>#+)|(?<letterReplacement>\\$+))(?<incr>[0-9]*[1-9][0-9]*)?)");
    }
}
