/*
 * Holds the commands that the track mixer's Read applies on the audio thread, as a union: an
 * abstract base with a numeric tag and one sealed subclass per case. The New factories fix each
 * case's tag. Apply switches on Tag, then casts to the matching subclass, and sends every tag past
 * 4 to the track-levels case. Predelays stay in milliseconds here and become output frames only
 * when applied, at the output rate of that Read.
 */
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;

namespace BRIVOLIX.Core.Audio;

/// <summary>
/// A command as the audio thread takes it from the track's queue: predelays still in milliseconds;
/// a start's and the track's levels and crosspoints already narrowed to float, updates and fades
/// as they were sent.
/// </summary>
[Serializable]
[CompilationMapping(SourceConstructFlags.SumType)]
internal abstract class InternalAudioRendererMessage
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int _tag;

    [DebuggerNonUserCode]
    internal InternalAudioRendererMessage(int _tag)
    {
        this._tag = _tag;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Tag
    {
        [DebuggerNonUserCode]
        get { return _tag; }
    }

    /// <summary>
    /// If a Clear has removed the target from the loaded set before Apply runs, the start is
    /// dropped without a word.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static InternalAudioRendererMessage NewStartLoadedInstance(double predelay, Guid target, float[,] crosspointMatrix, PackedChannelMap<float> levels, double[] slices)
    {
        return new StartLoadedInstance(predelay, target, crosspointMatrix, levels, slices);
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static InternalAudioRendererMessage NewUpdatePlayingInstance(Guid target, AudioCommands.UpdateSoundInstance update)
    {
        return new UpdatePlayingInstance(target, update);
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
    public static InternalAudioRendererMessage NewStopPlayingInstance(double predelay, Guid target)
    {
        return new StopPlayingInstance(predelay, target);
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
    public static InternalAudioRendererMessage NewFadeInstance(AudioCommands.PackedFadeInstance item)
    {
        return new FadeInstance(item);
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
    public static InternalAudioRendererMessage NewDevampPlayingInstance(double predelay, Guid target)
    {
        return new DevampPlayingInstance(predelay, target);
    }

    [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
    public static InternalAudioRendererMessage NewSetTrackLevels(PackedChannelMap<float> item)
    {
        return new SetTrackLevels(item);
    }

    [Serializable]
    internal sealed class StartLoadedInstance : InternalAudioRendererMessage
    {
        /// <summary>
        /// Converted with the output rate: 250 ms at 48000 Hz gives (int)(250 * 48000 / 1000) =
        /// 12000 frames of silence before the sound.
        /// </summary>
        internal readonly double predelay;
        internal readonly Guid target;
        internal readonly float[,] crosspointMatrix;
        internal readonly PackedChannelMap<float> levels;
        /// <summary>
        /// Times in the sound itself, turned into the sound's own frames by the instance; null
        /// counts as no slices, so the sound plays once.
        /// </summary>
        internal readonly double[] slices;

        internal StartLoadedInstance(double predelay, Guid target, float[,] crosspointMatrix, PackedChannelMap<float> levels, double[] slices) : base(0)
        {
            this.predelay = predelay;
            this.target = target;
            this.crosspointMatrix = crosspointMatrix;
            this.levels = levels;
            this.slices = slices;
        }
    }

    [Serializable]
    internal sealed class UpdatePlayingInstance : InternalAudioRendererMessage
    {
        internal readonly Guid target;
        /// <summary>
        /// Its crosspoints are still double; Apply narrows each gain to float and replaces routing
        /// and levels at once, dropping any fade under way.
        /// </summary>
        internal readonly AudioCommands.UpdateSoundInstance update;

        internal UpdatePlayingInstance(Guid target, AudioCommands.UpdateSoundInstance update) : base(1)
        {
            this.target = target;
            this.update = update;
        }
    }

    [Serializable]
    internal sealed class StopPlayingInstance : InternalAudioRendererMessage
    {
        /// <summary>
        /// Becomes a frame countdown: 10 ms at 44100 Hz is 441 frames. The Read in which it falls
        /// due cuts the instance there and disposes its stream.
        /// </summary>
        internal readonly double predelay;
        internal readonly Guid target;

        internal StopPlayingInstance(double predelay, Guid target) : base(2)
        {
            this.predelay = predelay;
            this.target = target;
        }
    }

    [Serializable]
    internal sealed class FadeInstance : InternalAudioRendererMessage
    {
        /// <summary>
        /// Carries its own target, delay, duration and double levels, all converted when applied.
        /// </summary>
        internal readonly AudioCommands.PackedFadeInstance item;

        internal FadeInstance(AudioCommands.PackedFadeInstance item) : base(3)
        {
            this.item = item;
        }
    }

    [Serializable]
    internal sealed class DevampPlayingInstance : InternalAudioRendererMessage
    {
        internal readonly double predelay;
        internal readonly Guid target;

        internal DevampPlayingInstance(double predelay, Guid target) : base(4)
        {
            this.predelay = predelay;
            this.target = target;
        }
    }

    [Serializable]
    internal sealed class SetTrackLevels : InternalAudioRendererMessage
    {
        /// <summary>
        /// Replaces the track levels whole; Read takes the field once per call, so one mix is
        /// scaled by a single set.
        /// </summary>
        internal readonly PackedChannelMap<float> item;

        internal SetTrackLevels(PackedChannelMap<float> item) : base(5)
        {
            this.item = item;
        }
    }
}
