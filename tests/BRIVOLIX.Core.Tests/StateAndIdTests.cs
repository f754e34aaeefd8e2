/*
 * Checks the in-memory state store and the integer ID factory built on it. StateApi.create makes a
 * store with no logging; the helpers run its asynchronous calls to completion, and IntIdFactory
 * reads and writes one counter entry in that store per type, so a second factory over the same
 * store continues the same numbering.
 */
using System;
using BRIVOLIX.Core;
using BRIVOLIX.Core.Remoting;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;

namespace BRIVOLIX.Core.Tests
{
    public class StateAndIdTests
    {
        /// <summary>
        /// Waits at most 10000 ms, so a call that hangs fails the test instead of blocking it.
        /// </summary>
        static T Run<T>(FSharpAsync<T> computation) =>
            FSharpAsync.RunSynchronously(computation, FSharpOption<int>.Some(10000), null);

        /// <summary>
        /// The boolean first member of each tuple is always true in these helpers.
        /// </summary>
        static void Set(IStateApi api, string key, FSharpOption<string> value) =>
            Run(api.yn.Invoke(Tuple.Create(true, key, value)));

        static FSharpOption<string> Get(IStateApi api, string key) =>
            Run(api.yo.Invoke(Tuple.Create(true, key)));

        [Fact]
        public void StateApiSetsGetsAndRemoves()
        {
            var api = StateApi.create(NullLogger.Instance);
            Assert.Null(Get(api, "k"));
            Set(api, "k", FSharpOption<string>.Some("v"));
            Assert.Equal("v", Get(api, "k").Value);
            // Setting None (null) removes the key, so the next read gives None again.
            Set(api, "k", null);
            Assert.Null(Get(api, "k"));
        }

        [Fact]
        public void IntIdFactoryCountsEachTypeSeparately()
        {
            var api = StateApi.create(NullLogger.Instance);
            var factory = new IntIdFactory(api);
            // Each type has its own counter: string goes 0, 1, 2 while Uri starts again at 0.
            Assert.Equal(0, Run(factory.CreateAsync<string>()).value);
            Assert.Equal(1, Run(factory.CreateAsync<string>()).value);
            var first = Run(factory.CreateAsync<Uri>());
            Assert.Equal(0, first.value);
            // The ID records the full name of the type it was made for.
            Assert.Equal(typeof(Uri).FullName, first.typeName);
            Assert.Equal(2, Run(factory.CreateAsync<string>()).value);
            // The next number is kept in the state, so a new factory over it goes on from there.
            Assert.Equal("3", Get(api, "IntId<System.String>").Value);
            Assert.Equal(3, Run(new IntIdFactory(api).CreateAsync<string>()).value);
        }

        [Fact]
        public void IntIdFactoryRefusesNegativeIds()
        {
            var api = StateApi.create(NullLogger.Instance);
            // A negative value placed in the counter makes the next CreateAsync throw instead of
            // handing out that ID.
            Set(api, "IntId<System.String>", FSharpOption<string>.Some("-5"));
            var error = Assert.Throws<Exception>(() => Run(new IntIdFactory(api).CreateAsync<string>()));
            Assert.Contains("Negative IDs are not supported", error.Message);
        }
    }
}
