using Microsoft.FSharp.Core;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using System;
using System.Collections.Concurrent;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Reactive.Subjects;
using System.Threading;

namespace BRIVOLIX.Core.Audio;

/// <summary>
/// The renderer: one track mixer played through the wave player of its output device. The player
/// is initialized and started with the first command, so an idle renderer leaves its device alone.
/// </summary>
public partial class WavePlayerAudioOutput<T>
{
    /// <summary>
    /// Opens the player of outputDeviceId and builds the mixer in the device's format, its files
    /// opened with sampleProvider, its track levels starting at initialLevels.
    /// </summary>
    public WavePlayerAudioOutput(SynchronizationContext audioThreadCtx, FSharpFunc<AudioDeviceId, Tuple<AudioDevice, IWavePlayer, WaveFormat>> createWavePlayerForDevice, AudioDeviceId outputDeviceId, FSharpFunc<string, T> sampleProvider, PackedChannelMap<float> initialLevels)
    {
        this.audioThreadCtx = audioThreadCtx;
        this.createPlayerForDevice = createWavePlayerForDevice;
        this.outputLock = new object();
        Tuple<AudioDevice, IWavePlayer, WaveFormat> output = createPlayerForDevice.Invoke(outputDeviceId);
        this.sampleProvider = new AudioTrackSampleProvider<T>(output.Item3.Channels, 0, sampleProvider, new ConcurrentDictionary<Guid, string>(), new ConcurrentDictionary<Guid, T>(), new ConcurrentDictionary<Guid, Tuple<SoundInstanceSampleProvider<T>, FSharpValueOption<int>>>(), FSharpOption<PackedChannelMap<float>>.Some(initialLevels), null);
        this.sampleProvider.outputFormat = WaveFormat.CreateIeeeFloatWaveFormat(output.Item3.SampleRate, output.Item3.Channels);
        this._output = new FSharpRef<Output>(new Output(output.Item2));
        this.playerNeedsInitialization = true;
        this.device = new BehaviorSubject<AudioDevice>(output.Item1);
    }

    public void Enqueue(AudioRendererCommand cmd)
    {
        lock (outputLock)
        {
            sampleProvider.Enqueue(cmd);
            if (playerNeedsInitialization)
            {
                StartPlayer();
            }
        }
    }

    /// <summary>
    /// Hands the mixer to the current player and starts it; called under outputLock.
    /// </summary>
    internal void StartPlayer()
    {
        IWavePlayer player = _output.contents.player;
        player.Init(new SampleToWaveProvider(sampleProvider));
        player.Play();
        playerNeedsInitialization = false;
    }
}

/// <summary>
/// What a renderer plays through.
/// </summary>
[Serializable]
[CompilationMapping(SourceConstructFlags.RecordType)]
internal sealed class Output
{
    internal readonly IWavePlayer _player;

    public Output(IWavePlayer player)
    {
        this._player = player;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public IWavePlayer player
    {
        [DebuggerNonUserCode]
        get { return _player; }
    }
}

/// <summary>
/// Moves a renderer to another device, on the audio thread's context: opens the new device's
/// player first (so a device that cannot be opened leaves the renderer where it was), then stops
/// and disposes the old one and carries the mixer, with its playing instances and queued messages,
/// over to the new device's channel count and rate. A player that was playing goes on on the new
/// device; the new device is then reported on OutputDevice.
/// </summary>
[Serializable]
internal sealed class OutputDeviceSwitcher<T> where T : WaveStream, ISampleProvider
{
    public WavePlayerAudioOutput<T> @this;
    public AudioDeviceId newDeviceId;

    [DebuggerNonUserCode]
    internal OutputDeviceSwitcher(WavePlayerAudioOutput<T> @this, AudioDeviceId newDeviceId)
    {
        this.@this = @this;
        this.newDeviceId = newDeviceId;
    }

    public void Invoke(object state)
    {
        Tuple<AudioDevice, IWavePlayer, WaveFormat> output = @this.createPlayerForDevice.Invoke(newDeviceId);
        lock (@this.outputLock)
        {
            IWavePlayer oldPlayer = @this._output.contents.player;
            oldPlayer.Stop();
            oldPlayer.Dispose();
            AudioTrackSampleProvider<T> oldProvider = @this.sampleProvider;
            // The old mixer is not disposed: it shares its loaded streams with the new one.
            AudioTrackSampleProvider<T> newProvider = oldProvider.CopyWith(output.Item3.Channels, 0);
            newProvider.outputFormat = WaveFormat.CreateIeeeFloatWaveFormat(output.Item3.SampleRate, output.Item3.Channels);
            newProvider.pendingMessages = Interlocked.Exchange(ref oldProvider.pendingMessages, ImmutableQueue<InternalAudioRendererMessage>.Empty);
            @this.sampleProvider = newProvider;
            @this._output.contents = new Output(output.Item2);
            if (!@this.playerNeedsInitialization)
            {
                @this.StartPlayer();
            }
        }
        @this.device.OnNext(output.Item1);
    }
}
