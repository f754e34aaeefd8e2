/*
 * Test doubles for the audio renderer: Rig builds a WavePlayerAudioOutput whose players are
 * FakeWavePlayers and whose sound files open as WavSources, recording both in lists. Tests write
 * WAV files with Sound, send commands with Send, and read the mixed output by calling Pull on the
 * newest player, on the test's own thread. Dispose releases the renderer before deleting the
 * temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive.Linq;
using System.Threading;
using BRIVOLIX.Core.Audio;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using NAudio.Wave;

namespace BRIVOLIX.Core.Audio.Tests;

/// <summary>
/// A WAV file as the renderer's sound stream: a WaveStream that also gives float samples, as the
/// program's own file reader does.
/// </summary>
public sealed class WavSource : WaveStream, ISampleProvider
{
    private readonly WaveFileReader reader;
    /// <summary>
    /// A sample view over the same reader, so float and byte reads advance one shared position.
    /// </summary>
    private readonly ISampleProvider samples;
    /// <summary>
    /// Set whether or not disposing is true, so tests can check each opened file was closed.
    /// </summary>
    public bool Disposed;

    public WavSource(string path)
    {
        reader = new WaveFileReader(path);
        samples = reader.ToSampleProvider();
    }

    public override WaveFormat WaveFormat => reader.WaveFormat;
    public override long Length => reader.Length;
    public override long Position { get => reader.Position; set => reader.Position = value; }
    public override int Read(byte[] buffer, int offset, int count) => reader.Read(buffer, offset, count);
    public int Read(float[] buffer, int offset, int count) => samples.Read(buffer, offset, count);

    protected override void Dispose(bool disposing)
    {
        if (disposing) reader.Dispose();
        Disposed = true;
        base.Dispose(disposing);
    }
}

/// <summary>
/// A wave player that plays nothing by itself: the test pulls from what it was given.
/// </summary>
public sealed class FakeWavePlayer : IWavePlayer
{
    /// <summary>
    /// Set by Init; Pull before Init fails on the null provider.
    /// </summary>
    public IWaveProvider Provider;
    public bool Playing;
    public bool Disposed;

    public void Init(IWaveProvider waveProvider) => Provider = waveProvider;
    public void Play() => Playing = true;
    public void Stop() => Playing = false;
    public void Pause() => Playing = false;
    public void Dispose() => Disposed = true;
    public float Volume { get; set; } = 1f;
    public PlaybackState PlaybackState => Playing ? PlaybackState.Playing : PlaybackState.Stopped;
    public WaveFormat OutputWaveFormat => Provider?.WaveFormat;
    /// <summary>
    /// Subscriptions are dropped, so this event never fires.
    /// </summary>
    public event EventHandler<StoppedEventArgs> PlaybackStopped { add { } remove { } }

    public float[] Pull(int frames)
    {
        int channels = Provider.WaveFormat.Channels;
        // Assumes 32-bit float output: four bytes per sample, channels interleaved.
        byte[] bytes = new byte[frames * channels * 4];
        int read = Provider.Read(bytes, 0, bytes.Length);
        // A short read gives a shorter array, and the result counts samples, not frames: two
        // stereo frames give four values.
        float[] samples = new float[read / 4];
        Buffer.BlockCopy(bytes, 0, samples, 0, read);
        return samples;
    }
}

/// <summary>
/// Renderers on devices named "dev0", "dev1", ... (one per channel count given), all at one rate
/// unless each device's rate is given.
/// </summary>
public sealed class Rig : IDisposable
{
    public const int Rate = 1000; // one frame per millisecond
    /// <summary>
    /// A fresh folder per rig, so tests don't share files.
    /// </summary>
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "brivolix-audio-tests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Grows by one each time the renderer asks for a player, as it does on a device switch.
    /// </summary>
    public readonly List<FakeWavePlayer> Players = new List<FakeWavePlayer>();
    public readonly List<WavSource> Opened = new List<WavSource>();
    public readonly AudioDevice[] Devices;
    public readonly IAudioRenderer Renderer;

    public Rig(params int[] deviceChannels) : this(null, deviceChannels)
    {
    }

    public Rig(int[] deviceRates, int[] deviceChannels)
    {
        Directory.CreateDirectory(Dir);
        Devices = new AudioDevice[deviceChannels.Length];
        for (int i = 0; i < deviceChannels.Length; i++)
        {
            Devices[i] = new AudioDevice(new AudioDeviceId(HostId.NullHost, "dev" + i), "Device " + i, deviceChannels[i]);
        }
        // An unknown id throws ArgumentException; the format is float at the device's rate from
        // deviceRates by its index, or Rate when none were given, with the device's channel count:
        // with rates 48000 and 44100, dev1 gets 44100 Hz.
        var createPlayer = FSharpFunc<AudioDeviceId, Tuple<AudioDevice, IWavePlayer, WaveFormat>>.FromConverter(id =>
        {
            AudioDevice device = Array.Find(Devices, d => d.Id.Equals(id)) ?? throw new ArgumentException("no such device", nameof(id));
            var player = new FakeWavePlayer();
            Players.Add(player);
            return Tuple.Create(device, (IWavePlayer)player, WaveFormat.CreateIeeeFloatWaveFormat(deviceRates?[Array.IndexOf(Devices, device)] ?? Rate, device.OutputChannels));
        });
        Renderer = new WavePlayerAudioOutput<WavSource>(
            audioThreadCtx: new SynchronizationContext(),
            createWavePlayerForDevice: createPlayer,
            outputDeviceId: Devices[0].Id,
            sampleProvider: FuncConvert.FromFunc<string, WavSource>(path =>
            {
                var source = new WavSource(path);
                Opened.Add(source);
                return source;
            }),
            initialLevels: new PackedChannelMap<float>(1f, Array.ConvertAll(new int[deviceChannels[0]], _ => 1f)));
    }

    /// <summary>
    /// The newest player, which after a switch is the current device's.
    /// </summary>
    public FakeWavePlayer Player => Players[Players.Count - 1];

    /// <summary>
    /// Writes a float WAV whose sample for (frame, channel) is given, and sets it as the file of a
    /// new sound instance of the renderer.
    /// </summary>
    public Guid Sound(int channels, int frames, Func<int, int, float> sample, int rate = Rate)
    {
        Guid id = Guid.NewGuid();
        string path = Path.Combine(Dir, id + ".wav");
        // Samples are written frame by frame, channel after channel; disposing the writer finishes
        // the header before the renderer is given the path.
        using (var writer = new WaveFileWriter(path, WaveFormat.CreateIeeeFloatWaveFormat(rate, channels)))
        {
            for (int f = 0; f < frames; f++)
                for (int c = 0; c < channels; c++)
                    writer.WriteSample(sample(f, c));
        }
        Renderer.SetSoundInstanceFile(id, path);
        return id;
    }

    /// <summary>
    /// All commands go as one F# list, in the given order.
    /// </summary>
    public void Send(params AudioRendererCommand[] commands) => Renderer.Enqueue(ListModule.OfArray(commands));

    public static PackedChannelMap<double> Levels(double master, params double[] channels) => new PackedChannelMap<double>(master, channels);

    /// <summary>
    /// Levels are the instance's own; predelay and slices are milliseconds, which are frames at the
    /// default Rate.
    /// </summary>
    public static AudioRendererCommand Start(Guid id, double[][] matrix, PackedChannelMap<double> levels, double predelay = 0, params double[] slices) =>
        AudioRendererCommand.NewStartInstance(new AudioCommands.StartInstance(id, matrix, levels, predelay, slices));

    /// <summary>A mono sound on a one-channel output at full level.</summary>
    public static AudioRendererCommand StartMono(Guid id, double predelay = 0, params double[] slices) =>
        Start(id, new[] { new[] { 1.0 } }, Levels(1, 1), predelay, slices);

    public void Dispose()
    {
        // Renderer first, so its files are closed before the folder goes; a failed delete is
        // ignored.
        Renderer.Dispose();
        try { Directory.Delete(Dir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
    }
}
