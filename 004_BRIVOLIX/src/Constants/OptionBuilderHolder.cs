/*
 * Holds the single MaybeBuilder, created in the static constructor, that OptionBuilder.maybe
 * returns.
 */
namespace Constants;

using System.Diagnostics;
using BRIVOLIX.Core;

internal static class OptionBuilderHolder
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly OptionBuilder.MaybeBuilder Maybe = null;

    static OptionBuilderHolder()
    {
        Maybe = new OptionBuilder.MaybeBuilder();
    }
}
