using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core;

namespace Constants
{
    internal static partial class AsyncIdSteps
    {
        internal sealed partial class LoadStoredIdValue
        {
            internal LoadStoredIdValue(IntIdFactory @this, string keyName)
            {
                this.@this = @this;
                this.keyName = keyName;
            }
        }

        internal sealed partial class ObjectNamedIdStep
        {
            internal ObjectNamedIdStep(IntIdFactory @this)
            {
                this.@this = @this;
            }
        }

        /// <summary>
        /// Gives out the key's current number and records the one after it as the key's next
        /// number, in the factory's map and in the state, before the number is returned.
        /// </summary>
        internal sealed class tx : FSharpFunc<int, FSharpAsync<int>>
        {
            public IntIdFactory @this;
            public string keyName;

            internal tx(IntIdFactory @this, string keyName)
            {
                this.@this = @this;
                this.keyName = keyName;
            }

            public override FSharpAsync<int> Invoke(int id)
            {
                int next = id + 1;
                @this.nextIdValues = MapModule.Add<string, int>(keyName, next, @this.nextIdValues);
                FSharpAsync<Unit> stored = @this.stateApi.yn.Invoke(new Tuple<bool, string, FSharpOption<string>>(true, keyName, FSharpOption<string>.Some(next.ToString())));
                return AsyncPrimitives.MakeAsync<int>(new BindUnitThen(stored, new DelayedIdValueSuccess(id)));
            }
        }
    }
}
