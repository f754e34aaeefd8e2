/*
 * Turns renderer commands into internal messages on a lock-free immutable queue, and keeps the
 * per-track maps from sound instance id to source path, opened stream and playing instance that
 * those messages refer to. Enqueue opens a source stream when an instance first starts, narrows
 * gains and levels from double to float, and then queues a message, drops the command, or empties
 * the queue on a clear. CopyWith builds a provider with another output channel count and predelay,
 * passing each playing instance through PlayingInstanceRebaser. Most public members call
 * ThrowIfDisposed first, and disposal hands the opened streams to LoadedInstanceDisposer.
 */
using Microsoft.Extensions.Logging;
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

[Serializable]
public partial class AudioTrackSampleProvider<T> : IDisposable, ISampleProvider where T : WaveStream, ISampleProvider
{
    /// <summary>
    /// Maps a sound instance id to the file path that Enqueue opens on the first start of that id;
    /// SetSoundInstanceFile writes it and ReadSoundInstanceInfo reads it.
    /// </summary>
    internal ConcurrentDictionary<Guid, string> soundInstanceSources;
    /// <summary>
    /// Replaced atomically rather than locked: Enqueue appends with ImmutableInterlocked.Enqueue
    /// and a clear swaps in an empty queue with Interlocked.Exchange.
    /// </summary>
    internal ImmutableQueue<InternalAudioRendererMessage> pendingMessages;
    /// <summary>
    /// Playing instances by id, each paired with an optional int; CopyWith rebuilds these through
    /// PlayingInstanceRebaser and a clear empties the map.
    /// </summary>
    internal ConcurrentDictionary<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>> playingSoundInstances;
    internal FSharpFunc<string, T> openAudioFile;
    internal int nOutputChannels;
    /// <summary>
    /// Streams already opened by openAudioFile, keyed by instance id; a key present here turns a
    /// later start of the same id into a dropped command.
    /// </summary>
    internal ConcurrentDictionary<Guid, T> loadedSoundInstances;
    internal PackedChannelMap<float> channelMap;
    internal float[] instBuffer;
    [DebuggerNonUserCode]
    WaveFormat ISampleProvider.WaveFormat
    {
        [DebuggerNonUserCode]
        get
        {
            return outputFormat;
        }
    }
    internal WaveFormat outputFormat;
    /// <summary>
    /// Only the playing map is rebuilt, mapped entry by entry into a new dictionary; openAudioFile,
    /// the source and loaded-stream dictionaries, channelMap and loggerFactory go to the new
    /// provider's constructor as they are.
    /// </summary>
    public AudioTrackSampleProvider<T> CopyWith(int newOutputChannelsCount, int predelayInSamples)
    {
        ThrowIfDisposed();
        ConcurrentDictionary<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>> playing = playingSoundInstances;
        ConcurrentDictionary<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>> rebased;
        rebased = new ConcurrentDictionary<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>>(SeqModule.Map<KeyValuePair<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>>, KeyValuePair<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>>>(new PlayingInstanceRebaser<T>(newOutputChannelsCount, predelayInSamples), playing));
        return new AudioTrackSampleProvider<T>(newOutputChannelsCount, predelayInSamples, openAudioFile, soundInstanceSources, loadedSoundInstances, rebased, FSharpOption<PackedChannelMap<float>>.Some(channelMap), FSharpOption<ILoggerFactory>.Some(loggerFactory));
    }

    internal ILoggerFactory loggerFactory;
    /// <summary>
    /// Each command first becomes an F# choice: Choice1Of2 carries a message to queue, Choice2Of2
    /// false means drop the command, and Choice2Of2 true means clear the queue. The default branch
    /// handles StartInstance.
    /// </summary>
    public void Enqueue(AudioRendererCommand cmd)
    {
        ThrowIfDisposed();
        FSharpChoice<InternalAudioRendererMessage, bool> message;
        FSharpChoice<InternalAudioRendererMessage, bool> result;
        switch (cmd.Tag)
        {
            default:
            {
                AudioRendererCommand.StartInstance startCommand = (AudioRendererCommand.StartInstance)cmd;
                AudioCommands.StartInstance start = startCommand.Item;
                // A start is queued only when its target is not yet loaded; otherwise it becomes
                // Choice2Of2 false and nothing is queued.
                if (!loadedSoundInstances.ContainsKey(start.target))
                {
                    // The stream is opened and stored on the calling thread before the message is
                    // queued; the path lookup uses the indexer, which throws KeyNotFoundException
                    // if no path was set for the id.
                    T stream = openAudioFile.Invoke(soundInstanceSources[start.target]);
                    loadedSoundInstances[start.target] = stream;
                    double[][] crosspointMatrix = start.crosspointMatrix;
                    FSharpFunc<double, float> gainConverter = GainConverter.Instance;
                    // Each row of the double crosspoint matrix is mapped to floats by
                    // CrosspointRowConverter with GainConverter, and the rows are stacked, so a
                    // 2-row, 6-column input gives a float[2,6].
                    float[,] matrix = ExtraTopLevelOperators.CreateArray2D<IEnumerable<float>, float>(SeqModule.Map<double[], IEnumerable<float>>(new CrosspointRowConverter(gainConverter), crosspointMatrix));
                    PackedChannelMap<double> levels = start.levels;
                    float master = (float)levels.master;
                    double[] channels = levels.channels;
                    // Levels are narrowed element by element, master included, so master 0.5 with
                    // channels {1.0, 0.25} becomes 0.5f with {1.0f, 0.25f}; a null channel array
                    // throws ArgumentNullException.
                    if (channels == null)
                    {
                        throw new ArgumentNullException("array");
                    }
                    float[] floatChannels = new float[channels.Length];
                    for (int index = 0; index < floatChannels.Length; index++)
                    {
                        floatChannels[index] = (float)channels[index];
                    }
                    PackedChannelMap<float> trackLevels = new PackedChannelMap<float>(master, floatChannels);
                    result = FSharpChoice<InternalAudioRendererMessage, bool>.NewChoice1Of2(InternalAudioRendererMessage.NewStartLoadedInstance(start.predelay, start.target, matrix, trackLevels, start.slices));
                }
                else
                {
                    result = FSharpChoice<InternalAudioRendererMessage, bool>.NewChoice2Of2(false);
                }
                break;
            }
            case 1:
            {
                AudioRendererCommand.UpdateInstance updateCommand = (AudioRendererCommand.UpdateInstance)cmd;
                AudioCommands.UpdateSoundInstance update = updateCommand.Item2;
                Guid target = updateCommand.target;
                result = FSharpChoice<InternalAudioRendererMessage, bool>.NewChoice1Of2(InternalAudioRendererMessage.NewUpdatePlayingInstance(target, update));
                break;
            }
            case 2:
            {
                AudioRendererCommand.StopInstance stopCommand = (AudioRendererCommand.StopInstance)cmd;
                AudioCommands.StopInstance stop = stopCommand.Item;
                result = FSharpChoice<InternalAudioRendererMessage, bool>.NewChoice1Of2(InternalAudioRendererMessage.NewStopPlayingInstance(stop.predelay, stop.target));
                break;
            }
            case 3:
            {
                AudioRendererCommand.FadeInstance fadeCommand = (AudioRendererCommand.FadeInstance)cmd;
                AudioCommands.PackedFadeInstance fade = fadeCommand.Item;
                result = FSharpChoice<InternalAudioRendererMessage, bool>.NewChoice1Of2(InternalAudioRendererMessage.NewFadeInstance(fade));
                break;
            }
            case 4:
            {
                AudioRendererCommand.DevampInstance devampCommand = (AudioRendererCommand.DevampInstance)cmd;
                AudioCommands.DevampInstance devamp = devampCommand.Item;
                result = FSharpChoice<InternalAudioRendererMessage, bool>.NewChoice1Of2(InternalAudioRendererMessage.NewDevampPlayingInstance(devamp.predelay, devamp.target));
                break;
            }
            case 5:
            {
                // Same double-to-float narrowing as a start, but the levels travel in a
                // SetTrackLevels message.
                AudioRendererCommand.SetTrackLevels levelsCommand = (AudioRendererCommand.SetTrackLevels)cmd;
                PackedChannelMap<double> levels = levelsCommand.Item;
                float master = (float)levels.master;
                double[] channels = levels.channels;
                if (channels == null)
                {
                    throw new ArgumentNullException("array");
                }
                float[] floatChannels = new float[channels.Length];
                for (int index = 0; index < floatChannels.Length; index++)
                {
                    floatChannels[index] = (float)channels[index];
                }
                PackedChannelMap<float> trackLevels = new PackedChannelMap<float>(master, floatChannels);
                result = FSharpChoice<InternalAudioRendererMessage, bool>.NewChoice1Of2(InternalAudioRendererMessage.NewSetTrackLevels(trackLevels));
                break;
            }
            case 6:
            {
                // A clear disposes the loaded streams and empties both the loaded and playing maps,
                // under the lock the mix reads the streams under, then falls through to empty the
                // message queue.
                lock (loadedSoundInstances)
                {
                    SeqModule.Iterate<KeyValuePair<Guid, T>>(LoadedInstanceDisposer<T>.Instance, loadedSoundInstances);
                    loadedSoundInstances.Clear();
                    playingSoundInstances.Clear();
                }
                // True marks a clear, so after the switch the pending queue is swapped for an
                // empty one.
                result = FSharpChoice<InternalAudioRendererMessage, bool>.NewChoice2Of2(true);
                break;
            }
        }
        message = result;
        // Choice2Of2 false returns with nothing queued; Choice2Of2 true leaves this if and reaches
        // the Interlocked.Exchange below.
        if (message is FSharpChoice<InternalAudioRendererMessage, bool>.Choice2Of2 clearQueue)
        {
            if (!clearQueue.Item)
            {
                return;
            }
        }
        else
        {
            InternalAudioRendererMessage internalMessage = ((FSharpChoice<InternalAudioRendererMessage, bool>.Choice1Of2)message).Item;
            // ImmutableInterlocked retries its compare-and-swap until the longer queue is
            // published, so concurrent callers need no lock.
            ImmutableInterlocked.Enqueue(ref pendingMessages, internalMessage);
            return;
        }
        Interlocked.Exchange(ref pendingMessages, ImmutableQueue<InternalAudioRendererMessage>.Empty);
    }

    /// <summary>
    /// Adds or overwrites the path for an id; a stream already loaded for that id is not reopened,
    /// because a start only opens ids missing from loadedSoundInstances.
    /// </summary>
    public void SetSoundInstanceFile(Guid id, string filePath)
    {
        ThrowIfDisposed();
        ((IDictionary<Guid, string>)this.soundInstanceSources)[id] = filePath;
    }

    /// <summary>
    /// An unknown id throws ArgumentException at once, before any async work; a known id yields a
    /// delayed workflow holding the path in an FSharpRef that does nothing until the caller runs
    /// it.
    /// </summary>
    public FSharpAsync<SoundInstanceInfo> ReadSoundInstanceInfo(Guid id)
    {
        ThrowIfDisposed();
        FSharpRef<string> filePath = new FSharpRef<string>((string)null);
        string source;
        if (soundInstanceSources.TryGetValue(id, out source))
        {
            filePath.contents = source;
        }
        else
        {
            throw new ArgumentException("", "id");
        }
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<SoundInstanceInfo>(new ReadSoundInstanceInfoWorkflow<T>(this, filePath));
    }

    internal ILogger<AudioTrackSampleProvider<T>> logger;
    internal bool disposed;
    /// <summary>
    /// Repeated calls return early on the disposed flag; with disposing true each loaded stream
    /// goes to LoadedInstanceDisposer, but the dictionaries keep their entries.
    /// </summary>
    public void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }
        if (disposing)
        {
            SeqModule.Iterate<KeyValuePair<Guid, T>>(LoadedInstanceDisposer<T>.Instance, loadedSoundInstances);
        }
        disposed = true;
    }

    void IDisposable.Dispose()
    {
        Dispose(true);
    }

    public void Dispose()
    {
        Dispose(true);
    }
    internal void ThrowIfDisposed()
    {
        if (disposed)
        {
            throw new ObjectDisposedException("AudioTrackSampleProvider");
        }
    }
}
