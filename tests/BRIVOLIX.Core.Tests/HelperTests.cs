/*
 * Checks small shared helpers from the core library: page routes, channel names, interpolation
 * over sorted points, path prefixes, memoization and the documents folder per platform. Each test
 * calls the helper directly with fixed inputs, except documentsDirectory, which is compared with
 * the current user's personal folder.
 */
using System;
using System.IO;
using BRIVOLIX.Core;
using BRIVOLIX.Core.Audio;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Xunit;

namespace BRIVOLIX.Core.Tests
{
    public class HelperTests
    {
        [Fact]
        public void ToPageGivesEachPagesRoute()
        {
            Assert.Equal("#/landing", PageModule.toPage(Page.Landing));
            Assert.Equal("#/project", PageModule.toPage(Page.Project));
            Assert.Equal("#/network-patch", PageModule.toPage(Page.NetworkPatch));
            Assert.Equal("#/licenses", PageModule.toPage(Page.Licenses));
        }

        [Fact]
        public void ChannelKeyNamesCountFromOne()
        {
            // Channels are stored from zero but shown from one: Channel(0) is "Channel 1" and
            // Channel(3) is "4".
            Assert.Equal("Channel 1", ChannelKeyModule.humanReadableName(ChannelKey.NewChannel(0)));
            Assert.Equal("Master", ChannelKeyModule.humanReadableName(ChannelKey.Master));
            Assert.Equal("4", ChannelKeyModule.humanReadableShortName(ChannelKey.NewChannel(3)));
            Assert.Equal("Master", ChannelKeyModule.humanReadableShortName(ChannelKey.Master));
        }

        [Fact]
        public void LerpSortedSeqInterpolatesAndClamps()
        {
            // Points sorted by x; the first argument of lerpSortedSeq is the value returned when
            // there are no points.
            var points = new[] { Tuple.Create(0.0, 10.0), Tuple.Create(10.0, 20.0), Tuple.Create(20.0, 0.0) };
            // 5 lies halfway between (0,10) and (10,20), so 10 + 0.5×10 = 15; 15 lies halfway
            // between (10,20) and (20,0), giving 20 − 0.5×20 = 10.
            Assert.Equal(15.0, HelperFunctions.lerpSortedSeq(-1.0, points, 5.0));
            Assert.Equal(10.0, HelperFunctions.lerpSortedSeq(-1.0, points, 15.0));
            // Outside the points the value clamps: below 0 it is the first y (10), past 20 it is
            // the last y (0).
            Assert.Equal(10.0, HelperFunctions.lerpSortedSeq(-1.0, points, -3.0));
            Assert.Equal(0.0, HelperFunctions.lerpSortedSeq(-1.0, points, 25.0));
            // No points give the default -1; a single point gives its y (7) whatever x is.
            Assert.Equal(-1.0, HelperFunctions.lerpSortedSeq(-1.0, new Tuple<double, double>[0], 5.0));
            Assert.Equal(7.0, HelperFunctions.lerpSortedSeq(-1.0, new[] { Tuple.Create(3.0, 7.0) }, 5.0));
        }

        [Fact]
        public void IsSubpathOfMatchesPrefixes()
        {
            var full = ListModule.OfArray(new[] { "a", "b", "c" });
            // The second list must be a prefix of the first: the empty list always is, ["a","c"]
            // breaks off at the second item, and a longer list never is.
            Assert.True(HelperFunctions.isSubpathOf(full, ListModule.OfArray(new[] { "a", "b" })));
            Assert.True(HelperFunctions.isSubpathOf(full, FSharpList<string>.Empty));
            Assert.False(HelperFunctions.isSubpathOf(full, ListModule.OfArray(new[] { "a", "c" })));
            Assert.False(HelperFunctions.isSubpathOf(full, ListModule.OfArray(new[] { "a", "b", "c", "d" })));
        }

        [Fact]
        public void MemoizeCallsTheFunctionOncePerArgument()
        {
            int calls = 0;
            // The counter records how often the wrapped function actually runs.
            var square = HelperFunctions.memoize(FuncConvert.FromFunc<int, int>(x => { calls++; return x * x; }));
            Assert.Equal(9, square.Invoke(3));
            Assert.Equal(9, square.Invoke(3));
            Assert.Equal(16, square.Invoke(4));
            // Two distinct arguments, so two calls; the repeated 3 is answered from the cache.
            Assert.Equal(2, calls);
        }

        [Fact]
        public void DocumentsDirectoryAddsDocumentsOnUnix()
        {
            string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // On Unix and MacOSX "Documents" is appended to the personal folder; on Win32NT the
            // personal folder is used as is.
            Assert.Equal(Path.Combine(personal, "Documents"), HelperFunctions.documentsDirectory(FSharpOption<PlatformID>.Some(PlatformID.Unix)));
            Assert.Equal(Path.Combine(personal, "Documents"), HelperFunctions.documentsDirectory(FSharpOption<PlatformID>.Some(PlatformID.MacOSX)));
            Assert.Equal(personal, HelperFunctions.documentsDirectory(FSharpOption<PlatformID>.Some(PlatformID.Win32NT)));
        }
    }
}
