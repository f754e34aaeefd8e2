/*
 * Turns a ChannelKey into a display label: a channel key shows its stored index plus one, and
 * every other key shows "Master". humanReadableShortName drops the "Channel " prefix.
 */
namespace BRIVOLIX.Core.Audio;

using System;
using Microsoft.FSharp.Core;

[CompilationMapping(SourceConstructFlags.Module)]
public static class ChannelKeyModule
{
    public static string humanReadableName(ChannelKey _arg1)
    {
        if (_arg1.IsChannel)
        {
            System.Int32 idx = _arg1.Item;
            // The printf format is applied to idx + 1, so Item 0 yields "Channel 1" and Item 7
            // yields "Channel 8".
            return PrintfModule.PrintFormatToStringThen<FSharpFunc<int, string>>(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<int, string>, Microsoft.FSharp.Core.Unit, string, string, int>("Channel %d")).Invoke(idx + 1);
        }
        else
        {
            return "Master";
        }
    }

    public static string humanReadableShortName(ChannelKey _arg1)
    {
        if (_arg1.IsChannel)
        {
            System.Int32 idx = _arg1.Item;
            // Uses the same numbering as humanReadableName, so Item 0 yields "1".
            return PrintfModule.PrintFormatToStringThen<FSharpFunc<int, string>>(new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<int, string>, Microsoft.FSharp.Core.Unit, string, string, int>("%d")).Invoke(idx + 1);
        }
        else
        {
            return "Master";
        }
    }
}
