/*
 * Holds fixed audio defaults that the static constructor builds once, before the class is first
 * used: the supported host ids, a lookup from host name to id, a default SoundInstanceInfo and the
 * list of pan laws. F# lists and maps are immutable, so these values can be read without being
 * changed.
 */
using Microsoft.FSharp.Collections;
using System.Diagnostics;

namespace Constants;

internal static class AudioDefaults
{
    /// <summary>
    /// DebuggerBrowsable Never hides each of these fields from debugger variable windows.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpMap<string, BRIVOLIX.Core.Audio.HostId> HostIdsByName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpList<BRIVOLIX.Core.Audio.HostId> SupportedHostIds;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly BRIVOLIX.Core.Audio.SoundInstanceInfo DefaultSoundInfo;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly FSharpList<BRIVOLIX.Core.Audio.PanLaw> PanLaws;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static int Index;

    static AudioDefaults()
    {
        // Nested Cons calls build the list head first, so the order is AppleCoreAudio,
        // WindowsWasapi, WindowsAsio, then NullHost.
        SupportedHostIds = FSharpList<BRIVOLIX.Core.Audio.HostId>.Cons(BRIVOLIX.Core.Audio.HostId.AppleCoreAudio, FSharpList<BRIVOLIX.Core.Audio.HostId>.Cons(BRIVOLIX.Core.Audio.HostId.WindowsWasapi, FSharpList<BRIVOLIX.Core.Audio.HostId>.Cons(BRIVOLIX.Core.Audio.HostId.WindowsAsio, FSharpList<BRIVOLIX.Core.Audio.HostId>.Cons(BRIVOLIX.Core.Audio.HostId.NullHost, FSharpList<BRIVOLIX.Core.Audio.HostId>.Empty))));
        // Pairs every id in HostIdModule.AllHostIds with a name through NameAndIdClosure, not just
        // the ids in SupportedHostIds. If two pairs share a name, MapModule.OfSeq keeps the later
        // one.
        HostIdsByName = Microsoft.FSharp.Collections.MapModule.OfSeq<string, BRIVOLIX.Core.Audio.HostId>(Microsoft.FSharp.Collections.SeqModule.Map<BRIVOLIX.Core.Audio.HostId, System.Tuple<string, BRIVOLIX.Core.Audio.HostId>>(BRIVOLIX.Core.Audio.HostIdModule.NameAndIdClosure.Instance, BRIVOLIX.Core.Audio.HostIdModule.AllHostIds));
        DefaultSoundInfo = new BRIVOLIX.Core.Audio.SoundInstanceInfo(2, 44100);
        // Builds five pan laws, with ConstantPower first and InvLinearConstantPowerCompromise
        // last.
        PanLaws = FSharpList<BRIVOLIX.Core.Audio.PanLaw>.Cons(BRIVOLIX.Core.Audio.PanLaw.ConstantPower, FSharpList<BRIVOLIX.Core.Audio.PanLaw>.Cons(BRIVOLIX.Core.Audio.PanLaw.Linear, FSharpList<BRIVOLIX.Core.Audio.PanLaw>.Cons(BRIVOLIX.Core.Audio.PanLaw.LinearConstantPowerCompromise, FSharpList<BRIVOLIX.Core.Audio.PanLaw>.Cons(BRIVOLIX.Core.Audio.PanLaw.InvConstantPower, FSharpList<BRIVOLIX.Core.Audio.PanLaw>.Cons(BRIVOLIX.Core.Audio.PanLaw.InvLinearConstantPowerCompromise, FSharpList<BRIVOLIX.Core.Audio.PanLaw>.Empty)))));
    }
}
