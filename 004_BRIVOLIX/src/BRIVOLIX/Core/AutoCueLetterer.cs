/*
 * Rewrites cue names by replacing each substitution token with a number, a zero-padded count or a
 * run of capital letters. It carries a small state from one name to the next: the last letter
 * value, the letter width and the last number. displayName runs the shared regex over the name and
 * hands every match to a SubstitutionEvaluator, which builds that token's text and writes the next
 * state into a ref cell it shares with displayName. Every match reads the state passed into
 * displayName, not one written by an earlier match in the same name, so the cell ends with what
 * the last match wrote. Callers pass the returned state into the next call, starting from empty.
 */
namespace BRIVOLIX.Core;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.FSharp.Core;

[CompilationMapping(SourceConstructFlags.Module)]
public static partial class AutoCueLetterer
{
    /// <summary>
    /// Returns true only for '$' and '#', so containsSubstitution looks at those two characters
    /// alone and returns false for a name whose only tokens are braced overrides.
    /// </summary>
    [Serializable]
    internal sealed class SubstitutionCharPredicate : FSharpFunc<char, bool>
    {
        internal SubstitutionCharPredicate()
        {
        }

        public override bool Invoke(char c)
        {
            if (c == '$')
            {
                return true;
            }

            return c == '#';
        }

        internal static readonly SubstitutionCharPredicate Instance = new SubstitutionCharPredicate();
    }

    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [SpecialName]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class SubstitutionEvaluator
    {
        /// <summary>
        /// The state as it stood when displayName was called; every branch computes from it.
        /// </summary>
        public AutoCueLettererState lettererState;

        /// <summary>
        /// Ref cell shared with displayName; each match overwrites it, and displayName returns
        /// whatever it holds after the last match.
        /// </summary>
        public FSharpRef<AutoCueLettererState> UpdatedState;

        public SubstitutionEvaluator(AutoCueLettererState lettererState, FSharpRef<AutoCueLettererState> updatedState)
        {
            this.lettererState = lettererState;
            UpdatedState = updatedState;
        }

        internal string Invoke(Match m)
        {
            // arq yields one of four cases, each carrying the regex groups that case works on, and
            // the Tag picks the branch below.
            var choice = arq(m);

            switch (choice.Tag)
            {
                case 0:
                    {
                        var numOverride = ((FSharpChoice<Group, Group, Tuple<Group, Group>, Tuple<Group, Group>>.Choice1Of4)choice)
                            .Item;

                        var @value = numOverride.Value;

                        // int.Parse throws OverflowException for a digit string beyond the int
                        // range.
                        var overrideNumber = int.Parse(@value);

                        // A negative value keeps the previous number; otherwise it replaces it, so
                        // the next count continues from it. The letter fields stay as they were,
                        // and the digits are returned unchanged.
                        UpdatedState.contents = new AutoCueLettererState(lettererState.wr, lettererState.ws, overrideNumber < 0 ? lettererState.wt : FSharpOption<int>.Some(overrideNumber));

                        return @value;
                    }
                case 2:
                    {
                        var replacement = ((FSharpChoice<Group, Group, Tuple<Group, Group>, Tuple<Group, Group>>.Choice3Of4)choice)
                            .Item;

                        var hashes = replacement.Item1;

                        var increment = replacement.Item2;

                        // Example: with a previous number of 4, a hash group of two characters and
                        // an increment group "2", step is 2, next is 6 and width is 2, so "00"
                        // formats it as "06". With no previous number the first count is 1,
                        // whatever the step.
                        int step = increment.Length > 0
                            ? int.Parse(increment.Value)
                            : 1;

                        var wt = lettererState.wt;

                        int next;

                        if (wt == null)
                        {
                            next = 1;
                        }
                        else
                        {
                            next = wt.Value + step;
                        }

                        var width = hashes.Value.Length;

                        UpdatedState.contents = new AutoCueLettererState(lettererState.wr, lettererState.ws, FSharpOption<int>.Some(next));

                        // A custom format of width zeros pads to at least width digits and never
                        // truncates, so 123 at width 2 prints "123".
                        return next.ToString(StringModule.Replicate(width, "0"));
                    }
                case 3:
                    {
                        var dollars = ((FSharpChoice<Group, Group, Tuple<Group, Group>, Tuple<Group, Group>>.Choice4Of4)choice).Item
                            .Item1;

                        var increment = ((FSharpChoice<Group, Group, Tuple<Group, Group>, Tuple<Group, Group>>.Choice4Of4)choice).Item
                            .Item2;

                        int width = dollars.Length;

                        int step = increment.Length > 0
                            ? int.Parse(increment.Value)
                            : 1;

                        var wr = lettererState.wr;

                        int next;

                        // With no previous letters the count starts at 0, which Base26 writes as
                        // "A".
                        if (wr == null)
                        {
                            next = 0;
                        }
                        else
                        {
                            next = wr.Value + step;
                        }

                        var ws = lettererState.ws;

                        // Rescales the value when the letter width changes, so the previous
                        // letters keep their place value at the new width.
                        int letterNumber;

                        if (ws == null)
                        {
                            letterNumber = next;
                        }
                        else if (ws.Value <= width)
                        {
                            // Example: previous letters "B" (value 1, width 1) and a two-character
                            // dollar group give next 2; ws 1 is at most width 2, so the value is 2
                            // × 26 = 52, which Base26 writes as "CA".
                            letterNumber = next * Operators.OperatorIntrinsics.PowInt32(26, width - ws.Value);
                        }
                        else
                        {
                            // Example: previous letters "AB" (value 1, width 2) and a
                            // one-character dollar group give next 2, then 2 / 26 + 1 = 1, written
                            // "B". Integer division drops the lower digits before one is added.
                            letterNumber = next / Operators.OperatorIntrinsics.PowInt32(26, ws.Value - width) + 1;
                        }

                        UpdatedState.contents = new AutoCueLettererState(FSharpOption<int>.Some(letterNumber), FSharpOption<int>.Some(width), lettererState.wt);

                        // PadLeft with 'A' adds leading zero digits, since 'A' is 0 in Base26:
                        // from the empty state a two-character dollar group gives value 0, "A",
                        // padded to "AA".
                        return Base26.toString(letterNumber).PadLeft(width, 'A');
                    }
                case 1:
                default:
                    {
                        var letterOverride = ((FSharpChoice<Group, Group, Tuple<Group, Group>, Tuple<Group, Group>>.Choice2Of4)choice)
                            .Item;

                        var letters = letterOverride.Value;

                        var length = letters.Length;

                        // The letters are stored as their Base26 value and their length, for
                        // example "CA" gives value 52 and width 2, so later dollar tokens count on
                        // from there; the number field is kept.
                        UpdatedState.contents = new AutoCueLettererState(FSharpOption<int>.Some(Base26.parse(letters)), FSharpOption<int>.Some(length), lettererState.wt);

                        return letters;
                    }
            }
        }
    }

    /// <summary>
    /// Starting state with no letter value, no width and no number.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static AutoCueLettererState empty => Constants.AutoCueLettererDefaults.Empty;


    [CompilationMapping(SourceConstructFlags.Value)]
    public static Regex subsitutionRegex => Constants.AutoCueLettererDefaults.SubstitutionPattern;


    public static bool containsSubstitution(String cueName)
    {
        return StringModule.Exists(SubstitutionCharPredicate.Instance, cueName);
    }

    [CompilationArgumentCounts(new int[] { 1, 1 })]
    public static Tuple<String, AutoCueLettererState> displayName(String cueName, AutoCueLettererState lettererState)
    {
        var refVar = new FSharpRef<AutoCueLettererState>(lettererState);

        // If nothing matches, the evaluator never runs and the input state comes back unchanged.
        // Regex.Replace throws ArgumentNullException on a null cueName.
        return new Tuple<String, AutoCueLettererState>(AutoCueLetterer.subsitutionRegex.Replace(cueName, (MatchEvaluator)new SubstitutionEvaluator(lettererState, refVar).Invoke), refVar.contents);
    }

    /// <summary>
    /// Function value that rewrites a cue name against a fixed state by calling displayName.
    /// </summary>
    [Serializable]
    internal sealed class DisplayNameFunction : FSharpFunc<String, Tuple<String, AutoCueLettererState>>
    {
        public AutoCueLettererState letterer;

        internal DisplayNameFunction(AutoCueLettererState letterer)
        {
            this.letterer = letterer;
        }

        public override Tuple<String, AutoCueLettererState> Invoke(String cue)
        {
            return AutoCueLetterer.displayName(cue, letterer);
        }
    }

    /// <summary>
    /// Takes a name-and-state pair and returns a DisplayNameFunction bound to the pair's state; the
    /// name to rewrite is supplied when that function is invoked.
    /// </summary>
    [Serializable]
    internal sealed class DisplayNameFactory : FSharpFunc<Tuple<String, AutoCueLettererState>, FSharpFunc<String, Tuple<String, AutoCueLettererState>>>
    {
        internal DisplayNameFactory()
        {
        }

        public override FSharpFunc<String, Tuple<String, AutoCueLettererState>> Invoke(Tuple<String, AutoCueLettererState> tupledArg)
        {
            var cue = tupledArg.Item1;

            var letterer = tupledArg.Item2;

            return new DisplayNameFunction(letterer);
        }

        internal static readonly DisplayNameFactory Instance = new DisplayNameFactory();
    }
}
