namespace BRIVOLIX.Core;

using System;
using Microsoft.FSharp.Core;

public static partial class OptionBuilder
{
    /// <summary>
    /// Computation expression for options: a None stops the chain and is the result.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public sealed class MaybeBuilder
    {
        public FSharpOption<b> Bind<a, b>(FSharpOption<a> m, FSharpFunc<a, FSharpOption<b>> f)
        {
            return m == null ? null : f.Invoke(m.Value);
        }
    }
}
