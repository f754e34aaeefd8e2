/*
 * Checks automatic cue naming. Names feeds each cue template to AutoCueLetterer.displayName
 * together with the state returned by the previous call, starting from AutoCueLetterer.empty, so
 * numbers and letters carry over from cue to cue. The other tests cover the substitution check and
 * Base26 conversion on their own.
 */
using System;
using System.Collections.Generic;
using BRIVOLIX.Core;
using Xunit;

namespace BRIVOLIX.Core.Tests
{
    public class AutoCueLettererTests
    {
        /// <summary>
        /// Each result is a pair of the name and the next state; dropping Item2 would restart every
        /// cue from the empty state, and "Q#" would then give Q1 every time.
        /// </summary>
        static List<string> Names(params string[] cues)
        {
            var names = new List<string>();
            var state = AutoCueLetterer.empty;
            foreach (var cue in cues)
            {
                var result = AutoCueLetterer.displayName(cue, state);
                names.Add(result.Item1);
                state = result.Item2;
            }
            return names;
        }

        [Fact]
        public void DisplayNameNumbersAndLettersSuccessiveCues()
        {
            // Traced from the expected names: "{10}" names a cue 10 outright and the "##" after it
            // goes on to 11; "$" gives A then B; "{AA}" sets the letters, and the next "$" is B;
            // "$$" gives C padded with A to two letters, "CA", just as "###" pads 1 to "001".
            Assert.Equal(
                new[] { "Q1", "Q2", "Q7", "10", "11", "A", "B", "AA", "B", "CA", "Intro" },
                Names("Q#", "Q#", "Q#5", "{10}", "##", "$", "$", "{AA}", "$", "$$", "Intro"));
        }

        [Fact]
        public void NumberRunsPadToTheirWidth()
        {
            Assert.Equal(new[] { "001", "002" }, Names("###", "###"));
        }

        [Fact]
        public void ContainsSubstitutionLooksForDollarOrHash()
        {
            Assert.True(AutoCueLetterer.containsSubstitution("Cue #"));
            Assert.True(AutoCueLetterer.containsSubstitution("Act $"));
            // A number in braces alone does not count as a substitution.
            Assert.False(AutoCueLetterer.containsSubstitution("{12} Intro"));
        }

        [Fact]
        public void Base26ParseAndToString()
        {
            // A is zero, so "BA" is 1×26+0 = 26 and 702 = 1×676 + 1×26 + 0 gives "BBA"; a leading
            // A adds nothing to the value.
            Assert.Equal(0, Base26.parse("A"));
            Assert.Equal(26, Base26.parse("BA"));
            Assert.Equal("A", Base26.toString(0));
            Assert.Equal("Z", Base26.toString(25));
            Assert.Equal("BA", Base26.toString(26));
            Assert.Equal("BBA", Base26.toString(702));
            Assert.Equal(702, Base26.parse(Base26.toString(702)));
        }
    }
}
