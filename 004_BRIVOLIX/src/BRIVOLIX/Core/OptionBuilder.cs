/*
 * Exposes one shared MaybeBuilder, created in Constants.OptionBuilderHolder, as the auto-opened
 * value maybe.
 */
namespace BRIVOLIX.Core;

using Microsoft.FSharp.Core;

[AutoOpen]
[CompilationMapping(SourceConstructFlags.Module)]
public static partial class OptionBuilder
{
    [CompilationMapping(SourceConstructFlags.Value)]
    public static OptionBuilder.MaybeBuilder maybe => Constants.OptionBuilderHolder.Maybe;
}
