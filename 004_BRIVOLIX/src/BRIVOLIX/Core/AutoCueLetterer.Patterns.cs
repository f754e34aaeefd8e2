namespace BRIVOLIX.Core;

using System;
using System.Text.RegularExpressions;
using Microsoft.FSharp.Core;

public static partial class AutoCueLetterer
{
    /// <summary>
    /// Tells which part of subsitutionRegex a match is: Choice1 a {n} number override, Choice2 a
    /// {ABC} letter override, Choice3 a '#' run with its step, Choice4 a '$' run with its step (the
    /// step group is empty when no step was written).
    /// </summary>
    internal static FSharpChoice<Group, Group, Tuple<Group, Group>, Tuple<Group, Group>> arq(Match m)
    {
        Group numOverride = m.Groups["numOverride"];
        if (numOverride.Success)
        {
            return FSharpChoice<Group, Group, Tuple<Group, Group>, Tuple<Group, Group>>.NewChoice1Of4(numOverride);
        }
        Group letterOverride = m.Groups["letterOverride"];
        if (letterOverride.Success)
        {
            return FSharpChoice<Group, Group, Tuple<Group, Group>, Tuple<Group, Group>>.NewChoice2Of4(letterOverride);
        }
        Group numReplacement = m.Groups["numReplacement"];
        if (numReplacement.Success)
        {
            return FSharpChoice<Group, Group, Tuple<Group, Group>, Tuple<Group, Group>>.NewChoice3Of4(new Tuple<Group, Group>(numReplacement, m.Groups["incr"]));
        }
        return FSharpChoice<Group, Group, Tuple<Group, Group>, Tuple<Group, Group>>.NewChoice4Of4(new Tuple<Group, Group>(m.Groups["letterReplacement"], m.Groups["incr"]));
    }
}
