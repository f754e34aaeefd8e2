using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using NAudio.Wave;
using BRIVOLIX.Core;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Threading;

namespace BRIVOLIX.Core.Audio;

/// <summary>
/// The track mixer: the audio thread's half. Read takes the queued messages, mixes every playing
/// instance into the output channels and scales the mix by the track's levels.
/// </summary>
public partial class AudioTrackSampleProvider<T>
{
    /// <summary>
    /// The dictionaries are shared with the caller (CopyWith hands its own on). A missing channel
    /// map means every level at 1; the output plays IEEE float at 44100 Hz until the renderer sets
    /// its device's rate. The predelay is already carried by the instances CopyWith rebased.
    /// </summary>
    public AudioTrackSampleProvider(int nOutputChannels, int predelayInSamples, FSharpFunc<string, T> openAudioFile, ConcurrentDictionary<Guid, string> soundInstanceSources, ConcurrentDictionary<Guid, T> loadedSoundInstances, ConcurrentDictionary<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>> playingSoundInstances, FSharpOption<PackedChannelMap<float>> channelMap, FSharpOption<ILoggerFactory> loggerFactory)
    {
        this.nOutputChannels = nOutputChannels;
        this.openAudioFile = openAudioFile;
        this.soundInstanceSources = soundInstanceSources;
        this.loadedSoundInstances = loadedSoundInstances;
        this.playingSoundInstances = playingSoundInstances;
        this.pendingMessages = ImmutableQueue<InternalAudioRendererMessage>.Empty;
        this.channelMap = channelMap != null ? channelMap.Value : new PackedChannelMap<float>(1f, ArrayModule.Create(nOutputChannels, 1f));
        this.loggerFactory = loggerFactory != null ? loggerFactory.Value : NullLoggerFactory.Instance;
        this.logger = this.loggerFactory.CreateLogger<AudioTrackSampleProvider<T>>();
        this.instBuffer = Array.Empty<float>();
        this.outputFormat = WaveFormat.CreateIeeeFloatWaveFormat(44100, nOutputChannels);
    }

    int ISampleProvider.Read(float[] buffer, int offset, int count)
    {
        // The whole queue is taken at once; messages enqueued meanwhile wait for the next Read.
        ImmutableQueue<InternalAudioRendererMessage> messages = Interlocked.Exchange(ref pendingMessages, ImmutableQueue<InternalAudioRendererMessage>.Empty);
        // A start takes its stream under the lock a clear disposes the loaded streams under.
        lock (loadedSoundInstances)
        {
            foreach (InternalAudioRendererMessage message in messages)
            {
                Apply(message);
            }
        }
        int frames = count / nOutputChannels;
        // Cleared as floats: the player's SampleToWaveProvider hands in a byte array seen as floats
        // (NAudio's WaveBuffer), of which Array.Clear would clear only count bytes.
        buffer.AsSpan(offset, count).Clear();
        if (instBuffer.Length < count)
        {
            instBuffer = new float[count];
        }
        // Likewise the streams are read under it, so none is disposed in the middle of a read.
        lock (loadedSoundInstances)
        {
            foreach (KeyValuePair<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>> playing in playingSoundInstances)
            {
                SoundInstanceSampleProvider<T> instance = playing.Value.Item1;
                FSharpValueOption<int> stopIn = playing.Value.Item2;
                // A stop due within this Read cuts the instance off at its frame.
                bool stopping = stopIn.IsValueSome && stopIn.Item <= frames;
                int wanted = (stopping ? stopIn.Item : frames) * nOutputChannels;
                int read = instance.Read(instBuffer, 0, wanted, outputFormat.SampleRate);
                for (int i = 0; i < read; i++)
                {
                    buffer[offset + i] += instBuffer[i];
                }
                if (stopping || read < wanted)
                {
                    EndInstance(playing.Key);
                }
                else if (stopIn.IsValueSome)
                {
                    // TryUpdate leaves alone an instance a Clear removed meanwhile.
                    playingSoundInstances.TryUpdate(playing.Key, new Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>(instance, FSharpValueOption<int>.NewValueSome(stopIn.Item - frames)), playing.Value);
                }
            }
        }
        PackedChannelMap<float> trackLevels = channelMap;
        for (int frame = 0; frame < frames; frame++)
        {
            for (int channel = 0; channel < nOutputChannels; channel++)
            {
                buffer[offset + frame * nOutputChannels + channel] *= trackLevels.master * SoundInstanceSampleProvider<T>.Level(trackLevels, channel);
            }
        }
        return count;
    }

    internal void Apply(InternalAudioRendererMessage message)
    {
        Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>> playing;
        switch (message.Tag)
        {
            case 0:
            {
                InternalAudioRendererMessage.StartLoadedInstance start = (InternalAudioRendererMessage.StartLoadedInstance)message;
                T stream;
                // A Clear since the start was queued has dropped the stream: nothing to play.
                if (loadedSoundInstances.TryGetValue(start.target, out stream))
                {
                    SoundInstanceSampleProvider<T> instance = new SoundInstanceSampleProvider<T>(stream, nOutputChannels, start.crosspointMatrix, start.levels, MillisecondsToFrames(start.predelay), start.slices);
                    playingSoundInstances[start.target] = new Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>(instance, FSharpValueOption<int>.ValueNone);
                }
                break;
            }
            case 1:
            {
                InternalAudioRendererMessage.UpdatePlayingInstance update = (InternalAudioRendererMessage.UpdatePlayingInstance)message;
                if (TryGetPlaying(update.target, out playing))
                {
                    float[,] matrix = ExtraTopLevelOperators.CreateArray2D<IEnumerable<float>, float>(SeqModule.Map<double[], IEnumerable<float>>(new CrosspointRowConverter(GainConverter.Instance), update.update.crosspointMatrix));
                    playing.Item1.Update(matrix, ToFloatLevels(update.update.levels));
                }
                break;
            }
            case 2:
            {
                InternalAudioRendererMessage.StopPlayingInstance stop = (InternalAudioRendererMessage.StopPlayingInstance)message;
                if (TryGetPlaying(stop.target, out playing))
                {
                    playingSoundInstances[stop.target] = new Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>(playing.Item1, FSharpValueOption<int>.NewValueSome(MillisecondsToFrames(stop.predelay)));
                }
                break;
            }
            case 3:
            {
                AudioCommands.PackedFadeInstance fade = ((InternalAudioRendererMessage.FadeInstance)message).item;
                if (TryGetPlaying(fade.target, out playing))
                {
                    playing.Item1.Fade(MillisecondsToFrames(fade.predelay), MillisecondsToFrames(fade.duration), ToFloatLevels(fade.levels));
                }
                break;
            }
            case 4:
            {
                InternalAudioRendererMessage.DevampPlayingInstance devamp = (InternalAudioRendererMessage.DevampPlayingInstance)message;
                if (TryGetPlaying(devamp.target, out playing))
                {
                    playing.Item1.Devamp(MillisecondsToFrames(devamp.predelay));
                }
                break;
            }
            default:
            {
                channelMap = ((InternalAudioRendererMessage.SetTrackLevels)message).item;
                break;
            }
        }
    }

    internal bool TryGetPlaying(Guid target, out Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>> playing)
    {
        if (playingSoundInstances.TryGetValue(target, out playing))
        {
            return true;
        }
        logger.LogDebug("Sound instance {Target} is not playing", target);
        return false;
    }

    /// <summary>
    /// An ended instance leaves the playing and the loaded set and its stream is disposed, so a
    /// later start loads it anew.
    /// </summary>
    internal void EndInstance(Guid target)
    {
        Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>> playing;
        playingSoundInstances.TryRemove(target, out playing);
        T stream;
        if (loadedSoundInstances.TryRemove(target, out stream))
        {
            stream.Dispose();
        }
    }

    internal int MillisecondsToFrames(double milliseconds)
    {
        return (int)(milliseconds * outputFormat.SampleRate / 1000.0);
    }

    internal static PackedChannelMap<float> ToFloatLevels(PackedChannelMap<double> levels)
    {
        return new PackedChannelMap<float>((float)levels.master, Array.ConvertAll(levels.channels, static level => (float)level));
    }
}

/// <summary>
/// Rebuilds a playing instance for another output channel count and predelay; its stop countdown
/// stays.
/// </summary>
[Serializable]
internal sealed class PlayingInstanceRebaser<T> : FSharpFunc<KeyValuePair<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>>, KeyValuePair<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>>> where T : WaveStream, ISampleProvider
{
    public int newOutputChannelsCount;
    public int predelayInSamples;

    [DebuggerNonUserCode]
    internal PlayingInstanceRebaser(int newOutputChannelsCount, int predelayInSamples)
    {
        this.newOutputChannelsCount = newOutputChannelsCount;
        this.predelayInSamples = predelayInSamples;
    }

    public override KeyValuePair<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>> Invoke(KeyValuePair<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>> kv)
    {
        return new KeyValuePair<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>>(kv.Key, new Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>(kv.Value.Item1.Rebase(newOutputChannelsCount, predelayInSamples), kv.Value.Item2));
    }
}

/// <summary>
/// A crosspoint gain as the mixer uses it: narrowed to float, like the levels.
/// </summary>
[Serializable]
internal sealed class GainConverter : FSharpFunc<double, float>
{
    internal static readonly GainConverter Instance = new GainConverter();

    [DebuggerNonUserCode]
    internal GainConverter()
    {
    }

    public override float Invoke(double gain)
    {
        return (float)gain;
    }
}

[Serializable]
internal sealed class CrosspointRowConverter : FSharpFunc<double[], IEnumerable<float>>
{
    public FSharpFunc<double, float> gainConverter;

    [DebuggerNonUserCode]
    internal CrosspointRowConverter(FSharpFunc<double, float> gainConverter)
    {
        this.gainConverter = gainConverter;
    }

    public override IEnumerable<float> Invoke(double[] row)
    {
        return SeqModule.Map<double, float>(gainConverter, row);
    }
}

/// <summary>
/// Opens the file, reads its channel count and sample rate, and closes it again.
/// </summary>
[Serializable]
internal sealed class ReadSoundInstanceInfoWorkflow<T> : FSharpFunc<Unit, FSharpAsync<SoundInstanceInfo>> where T : WaveStream, ISampleProvider
{
    public AudioTrackSampleProvider<T> @this;
    public FSharpRef<string> filePath;

    [DebuggerNonUserCode]
    internal ReadSoundInstanceInfoWorkflow(AudioTrackSampleProvider<T> @this, FSharpRef<string> filePath)
    {
        this.@this = @this;
        this.filePath = filePath;
    }

    public override FSharpAsync<SoundInstanceInfo> Invoke(Unit unitVar)
    {
        T stream = @this.openAudioFile.Invoke(filePath.contents);
        try
        {
            WaveFormat format = ((WaveStream)stream).WaveFormat;
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<SoundInstanceInfo>(new SoundInstanceInfo(format.Channels, format.SampleRate));
        }
        finally
        {
            stream.Dispose();
        }
    }
}

[Serializable]
internal sealed class LoadedInstanceDisposer<T> : FSharpFunc<KeyValuePair<Guid, T>, Unit> where T : WaveStream, ISampleProvider
{
    internal static readonly LoadedInstanceDisposer<T> Instance = new LoadedInstanceDisposer<T>();

    [DebuggerNonUserCode]
    internal LoadedInstanceDisposer()
    {
    }

    public override Unit Invoke(KeyValuePair<Guid, T> kv)
    {
        kv.Value.Dispose();
        return null;
    }
}
