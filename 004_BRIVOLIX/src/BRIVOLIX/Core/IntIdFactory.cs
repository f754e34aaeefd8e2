/*
 * Hands out integer IDs per string key as deferred F# async computations. A typed request turns
 * the type's full name into a key. The key and this factory go to a GetOrCreateId step, and the
 * number that comes back is wrapped as a typed Id.
 */
using System;
using BRIVOLIX.Core.Remoting;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

namespace BRIVOLIX.Core
{
    [System.Serializable]
    public class IntIdFactory
    {
        internal IStateApi stateApi;
        /// <summary>
        /// The next number of each key this factory has drawn from; the state is read only for
        /// keys not in it yet.
        /// </summary>
        internal FSharpMap<string, int> nextIdValues;

        public IntIdFactory(IStateApi stateApi)
        {
            this.stateApi = stateApi;
            nextIdValues = MapModule.Empty<string, int>();
        }

        /// <summary>
        /// For example, t = System.String gives the key IntId&lt;System.String&gt;.
        /// </summary>
        internal string keyName<t>() =>
            $"IntId<{typeof(t).FullName}>";

        /// <summary>
        /// Delay runs the step only when the async is started, so each start draws again rather
        /// than reusing one result.
        /// </summary>
        public FSharpAsync<int> NextValueByNameAsync(string keyName) =>
            DefaultAsyncBuilder.Delay(FuncConvert.FromFunc<Unit, FSharpAsync<int>>(_ =>
                new Constants.AsyncIdSteps.GetOrCreateId { @this = this, keyName = keyName }.Invoke(null)));

        public FSharpAsync<int> NextValueAsync<t>() =>
            DefaultAsyncBuilder.Delay(FuncConvert.FromFunc<Unit, FSharpAsync<int>>(_ =>
                NextValueByNameAsync(keyName<t>())));

        public FSharpAsync<Id<a>> CreateAsync<a>()
        {
            // A negative number from the step fails the computation with an exception instead of
            // becoming an Id; zero is accepted.
            return DefaultAsyncBuilder.Delay(FuncConvert.FromFunc<Unit, FSharpAsync<Id<a>>>(_ =>
                DefaultAsyncBuilder.Bind(NextValueAsync<a>(), FuncConvert.FromFunc<int, FSharpAsync<Id<a>>>(n =>
                    n >= 0 ? DefaultAsyncBuilder.Return(Id.fromValue<a>(n)) : throw new Exception($"Negative IDs are not supported, next ID was {n}")))));
        }
    }
}
