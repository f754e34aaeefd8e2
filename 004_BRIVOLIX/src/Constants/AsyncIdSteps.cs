/*
 * Provides the building blocks of F# async workflows that give IntIdFactory an integer ID per key
 * name and wrap it as a typed Id<T>. Each class is an FSharpFunc whose public fields hold the
 * values it captured. The Success classes finish a workflow at once with a stored value, the
 * Delayed classes postpone building until the workflow runs, and the Bind classes chain one
 * computation into a binder. GetOrCreateId takes the current value for a key from the factory's
 * nextIdValues map, or on a miss reads and parses the stored value, then passes that value to tx.
 * NewTypedIdAsync gets an integer through ObjectNamedIdStep and wraps it in an Id<T> tagged with
 * T's full name.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core;

namespace Constants
{
    internal static partial class AsyncIdSteps
    {
        /// <summary>
        /// Completes the async at once with the captured id. It is the body built for a key found
        /// in nextIdValues.
        /// </summary>
        internal sealed class IdSuccessContinuation : FSharpFunc<AsyncActivation<int>, AsyncReturn>
        {
            public int id;

            internal IdSuccessContinuation(int id)
            {
                this.id = id;
            }

            public override AsyncReturn Invoke(AsyncActivation<int> ctxt) =>
                AsyncActivation<int>.Success(ctxt, id);
        }

        /// <summary>
        /// Sits inside DefaultAsyncBuilder.Delay, so the async for the cached id is only created
        /// when the workflow starts.
        /// </summary>
        internal sealed class DelayedIdReturn : FSharpFunc<Unit, FSharpAsync<int>>
        {
            public int id;

            internal DelayedIdReturn(int id)
            {
                this.id = id;
            }

            public override FSharpAsync<int> Invoke(Unit unitVar) =>
                AsyncPrimitives.MakeAsync<int>(new IdSuccessContinuation(id));
        }

        /// <summary>
        /// Completes the async at once with the id that ParseOptionalId has already worked out.
        /// </summary>
        internal sealed class ReturnValueContinuation : FSharpFunc<AsyncActivation<int>, AsyncReturn>
        {
            public int value;

            internal ReturnValueContinuation(int value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<int> ctxt) =>
                AsyncActivation<int>.Success(ctxt, value);
        }

        /// <summary>
        /// Turns the stored optional string into an integer, defaulting to 0. For example, Some
        /// "42" gives 42, while Some "abc" or None gives 0, so a key with no usable stored value
        /// starts from 0.
        /// </summary>
        internal sealed class ParseOptionalId : FSharpFunc<FSharpOption<string>, FSharpAsync<int>>
        {
            internal static readonly ParseOptionalId Instance = new ParseOptionalId();

            public override FSharpAsync<int> Invoke(FSharpOption<string> value)
            {
                int id = 0;
                if (value != null && int.TryParse(value.Value, out int parsed))
                {
                    id = parsed;
                }
                return AsyncPrimitives.MakeAsync<int>(new ReturnValueContinuation(id));
            }
        }

        /// <summary>
        /// Runs the stored-value lookup first, then passes its optional string to the binder, which
        /// is ParseOptionalId.
        /// </summary>
        internal sealed class BindParsedId : FSharpFunc<AsyncActivation<int>, AsyncReturn>
        {
            public FSharpAsync<FSharpOption<string>> computation;
            public FSharpFunc<FSharpOption<string>, FSharpAsync<int>> binder;

            internal BindParsedId(FSharpAsync<FSharpOption<string>> computation, FSharpFunc<FSharpOption<string>, FSharpAsync<int>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<int> ctxt) =>
                AsyncPrimitives.Bind<int, FSharpOption<string>>(ctxt, computation, binder);
        }

        internal sealed partial class LoadStoredIdValue : FSharpFunc<Unit, FSharpAsync<int>>
        {
            public IntIdFactory @this;
            public string keyName;

            public override FSharpAsync<int> Invoke(Unit unitVar)
            {
                // Sends stateApi.yo the pair (true, keyName) and gets back an async optional
                // string. This read only happens when the key is missing from nextIdValues.
                FSharpAsync<FSharpOption<string>> stored = @this.stateApi.yo.Invoke(new Tuple<bool, string>(true, keyName));
                return AsyncPrimitives.MakeAsync<int>(new BindParsedId(stored, ParseOptionalId.Instance));
            }
        }

        /// <summary>
        /// Completes the async at once with the captured id, the same way IdSuccessContinuation
        /// does.
        /// </summary>
        internal sealed class IdValueSuccess : FSharpFunc<AsyncActivation<int>, AsyncReturn>
        {
            public int id;

            internal IdValueSuccess(int id)
            {
                this.id = id;
            }

            public override AsyncReturn Invoke(AsyncActivation<int> ctxt) =>
                AsyncActivation<int>.Success(ctxt, id);
        }

        /// <summary>
        /// Postpones building an IdValueSuccess async until the enclosing workflow runs.
        /// </summary>
        internal sealed class DelayedIdValueSuccess : FSharpFunc<Unit, FSharpAsync<int>>
        {
            public int id;

            internal DelayedIdValueSuccess(int id)
            {
                this.id = id;
            }

            public override FSharpAsync<int> Invoke(Unit unitVar) =>
                AsyncPrimitives.MakeAsync<int>(new IdValueSuccess(id));
        }

        /// <summary>
        /// Runs a unit-returning computation, then continues with a binder that yields an int.
        /// </summary>
        internal sealed class BindUnitThen : FSharpFunc<AsyncActivation<int>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;
            public FSharpFunc<Unit, FSharpAsync<int>> binder;

            internal BindUnitThen(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<int>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<int> ctxt) =>
                AsyncPrimitives.Bind<int, Unit>(ctxt, computation, binder);
        }

        /// <summary>
        /// Runs the int computation, then passes its result to the binder, which produces the final
        /// int.
        /// </summary>
        internal sealed class BindIntThen : FSharpFunc<AsyncActivation<int>, AsyncReturn>
        {
            public FSharpAsync<int> computation;
            public FSharpFunc<int, FSharpAsync<int>> binder;

            internal BindIntThen(FSharpAsync<int> computation, FSharpFunc<int, FSharpAsync<int>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<int> ctxt) =>
                AsyncPrimitives.Bind<int, int>(ctxt, computation, binder);
        }

        internal sealed partial class GetOrCreateId : FSharpFunc<Unit, FSharpAsync<int>>
        {
            public IntIdFactory @this;
            public string keyName;

            public override FSharpAsync<int> Invoke(Unit unitVar)
            {
                // The in-memory map wins over the store. Only a key absent from nextIdValues
                // causes the stored value to be read and parsed.
                FSharpOption<int> cached = MapModule.TryFind<string, int>(keyName, @this.nextIdValues);
                FSharpAsync<int> current = cached != null
                    ? ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<int>(new DelayedIdReturn(cached.Value))
                    : ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<int>(new LoadStoredIdValue(@this, keyName));
                // tx receives the current value whether it came from the map or from the store.
                FSharpFunc<int, FSharpAsync<int>> next = new tx(@this, keyName);
                return AsyncPrimitives.MakeAsync<int>(new BindIntThen(current, next));
            }
        }

        internal sealed partial class TypeNamedIdStep<T> : FSharpFunc<Unit, FSharpAsync<int>>
        {
            public IntIdFactory @this;

            /// <summary>
            /// The key comes from T's full name. For example, T = System.String gives
            /// "IntId&lt;System.String&gt;".
            /// </summary>
            public override FSharpAsync<int> Invoke(Unit unitVar) =>
                @this.NextValueByNameAsync($"IntId<{typeof(T).FullName}>");
        }

        internal sealed partial class ObjectNamedIdStep : FSharpFunc<Unit, FSharpAsync<int>>
        {
            public IntIdFactory @this;

            /// <summary>
            /// This step always uses the key "IntId&lt;System.Object&gt;", whatever type it is used
            /// for.
            /// </summary>
            public override FSharpAsync<int> Invoke(Unit unitVar) =>
                @this.NextValueByNameAsync($"IntId<{typeof(object).FullName}>");
        }

        internal sealed class TypedIdSuccess<T> : FSharpFunc<AsyncActivation<Id<T>>, AsyncReturn>
        {
            public Id<T> value;

            internal TypedIdSuccess(Id<T> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<Id<T>> ctxt) =>
                AsyncActivation<Id<T>>.Success(ctxt, value);
        }

        internal sealed class MakeTypedId<T> : FSharpFunc<int, FSharpAsync<Id<T>>>
        {
            internal static readonly MakeTypedId<T> Instance = new MakeTypedId<T>();

            public override FSharpAsync<Id<T>> Invoke(int value)
            {
                // The Id takes its name from T and its number from the workflow. For example, T =
                // System.String and value 5 give Id("System.String", 5).
                Id<T> id = new Id<T>(typeof(T).FullName, value);
                return AsyncPrimitives.MakeAsync<Id<T>>(new TypedIdSuccess<T>(id));
            }
        }

        internal sealed class BindTypedId<T> : FSharpFunc<AsyncActivation<Id<T>>, AsyncReturn>
        {
            public FSharpAsync<int> computation;
            public FSharpFunc<int, FSharpAsync<Id<T>>> binder;

            internal BindTypedId(FSharpAsync<int> computation, FSharpFunc<int, FSharpAsync<Id<T>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Id<T>> ctxt) =>
                AsyncPrimitives.Bind<Id<T>, int>(ctxt, computation, binder);
        }

        internal sealed partial class NewTypedIdAsync<T> : FSharpFunc<Unit, FSharpAsync<Id<T>>>
        {
            public IntIdFactory @this;

            public override FSharpAsync<Id<T>> Invoke(Unit unitVar)
            {
                // The integer comes from ObjectNamedIdStep, so for every T the number is taken
                // under the "IntId<System.Object>" key, while the Id is still tagged with T's own
                // full name.
                FSharpAsync<int> nextValue = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<int>(new ObjectNamedIdStep(@this));
                return AsyncPrimitives.MakeAsync<Id<T>>(new BindTypedId<T>(nextValue, MakeTypedId<T>.Instance));
            }
        }
    }
}
