/*
 * Exercises MacOSAudioApi through its IAudioHost interface. It checks the device list and default
 * device, a renderer that writes what it plays to the WAV file BRIVOLIX_AUDIO_OUT names, and how a
 * renderer for another host's device is handled. Observables are read through First, which blocks
 * for one value up to ten seconds. The renderer test sets a process-wide environment variable,
 * which is why test parallelization is off for the whole assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using BRIVOLIX.Core.Audio;
using BRIVOLIX.MacOS;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using NAudio.Wave;
using Xunit;

// The renderer test sets BRIVOLIX_AUDIO_OUT for the process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRIVOLIX.MacOS.Tests;

public class MacOSAudioApiTests
{
    private const string StandInUid = "standin-output-0";
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

    /// <summary>
    /// Takes only the first value and throws TimeoutException if none comes within Timeout, so a
    /// silent observable fails the test instead of hanging it.
    /// </summary>
    private static T First<T>(IObservable<T> source) => source.Take(1).Timeout(Timeout).Wait();

    [Fact]
    public void DevicesAndDefaultDeviceGiveTheStandInDevice()
    {
        using var api = new MacOSAudioApi(null, null);
        IAudioHost host = api;
        var expected = new AudioDevice(new AudioDeviceId(HostId.AppleCoreAudio, StandInUid), "Stand-in Output", 2);

        // The host lists exactly one device, and answers the same one as its default.
        Assert.Equal(new[] { expected }, First(host.Devices).ToArray());
        Assert.Equal(FSharpOption<AudioDevice>.Some(expected), First(host.DefaultDevice));
    }

    [Fact]
    public void RendererPlaysAWavSoundInstanceIntoTheOutputFile()
    {
        string dir = Path.Combine(Path.GetTempPath(), "brivolix-macos-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string outPath = Path.Combine(dir, "out.wav"), soundPath = Path.Combine(dir, "sound.wav");
        // A tenth of a second of stereo at the device's rate, never zero, left and right apart.
        const int rate = 48000, frames = 4800;
        // Left is positive and right negative, from 0.001 at frame 0 up to 1.0 at frame 999, then
        // round again; frame 1000 gives 0.001 and -0.001. No sample is zero, so zero can mark
        // silence when the output is read.
        float Sample(int frame, int channel) => (channel == 0 ? 1 : -1) * (frame % 1000 + 1) / 1000f;
        using (var writer = new WaveFileWriter(soundPath, WaveFormat.CreateIeeeFloatWaveFormat(rate, 2)))
        {
            for (int f = 0; f < frames; f++)
            {
                writer.WriteSample(Sample(f, 0));
                writer.WriteSample(Sample(f, 1));
            }
        }

        // Set before the api is created and cleared in the finally below, so a failing test leaves
        // no output path behind for the next one.
        Environment.SetEnvironmentVariable("BRIVOLIX_AUDIO_OUT", outPath);
        try
        {
            using var api = new MacOSAudioApi(null, null);
            var levels = new PackedChannelMap<double>(1, new[] { 1.0, 1.0 });
            IAudioRenderer renderer = ((IAudioHost)api).CreateRenderer(new SynchronizationContext(), new AudioDeviceId(HostId.AppleCoreAudio, StandInUid), levels);
            try
            {
                Guid id = Guid.NewGuid();
                renderer.SetSoundInstanceFile(id, soundPath);
                // An identity matrix, so channel 0 of the sound should reach output channel 0 and
                // channel 1 output channel 1.
                double[][] matrix = { new[] { 1.0, 0.0 }, new[] { 0.0, 1.0 } };
                renderer.Enqueue(ListModule.OfArray(new[] { AudioRendererCommand.NewStartInstance(new AudioCommands.StartInstance(id, matrix, levels, 0, new double[0])) }));

                // Wait (bounded) until 0.8 s has reached the file: the queue's priming (about two
                // 0.1 s buffers of silence), the sound, and silence after it.
                long wanted = 44 + 8L * frames * 8;
                var clock = Stopwatch.StartNew();
                // Eight bytes a stereo float frame times 4800 × 8 = 38400 frames is 0.8 s at 48000
                // Hz, plus 44 bytes counted for the header: 307244 bytes. The loop gives up at
                // Timeout without failing, leaving the checks below to judge the file.
                while ((!File.Exists(outPath) || new FileInfo(outPath).Length < wanted) && clock.Elapsed < Timeout)
                {
                    Thread.Sleep(20);
                }
            }
            finally
            {
                renderer.Dispose();
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("BRIVOLIX_AUDIO_OUT", null);
        }

        try
        {
            using var reader = new WaveFileReader(outPath);
            // The output must be 48000 Hz stereo IEEE float, the same format the sound was written
            // in.
            Assert.Equal(WaveFormat.CreateIeeeFloatWaveFormat(rate, 2), reader.WaveFormat);
            // SampleCount counts frames here, hence times two to make room for both channels.
            var samples = new float[reader.SampleCount * 2];
            int read = reader.ToSampleProvider().Read(samples, 0, samples.Length);
            // Silence before (the queue's priming) and after aside, the sound arrives whole and in order.
            float[] played = samples.Take(read).Where(s => s != 0f).ToArray();
            // Dropping every zero leaves 9600 values for 4800 frames. Each is checked against
            // Sample with frame i / 2 and channel i % 2, since channels are interleaved; index 5
            // is frame 2, right.
            Assert.Equal(frames * 2, played.Length);
            for (int i = 0; i < played.Length; i++)
            {
                Assert.Equal(Sample(i / 2, i % 2), played[i], 1e-6f);
            }
        }
        finally
        {
            // The temp folder is deleted recursively whether or not the checks pass.
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void RendererForAnotherHostsDeviceIsRefusedUnlessTheFallbackOpenerOpensIt()
    {
        var otherHostsDevice = new AudioDeviceId(HostId.NullHost, StandInUid);
        var levels = new PackedChannelMap<double>(1, new[] { 1.0, 1.0 });

        using (var api = new MacOSAudioApi(null, null))
        {
            // Without a fallback opener, a device id of another host fails with an
            // ArgumentException on deviceId.HostId.
            var error = Assert.Throws<ArgumentException>(() => ((IAudioHost)api).CreateRenderer(new SynchronizationContext(), otherHostsDevice, levels));
            Assert.Equal("deviceId.HostId", error.ParamName);
        }

        // The fallback captures this variable, assigned only once the api exists, so the opener
        // can call back into that same api to open the device StandInUid names.
        IAudioHost fallbackHost = null;
        var fallback = FSharpFunc<AudioDeviceId, Tuple<AudioDevice, IWavePlayer, WaveFormat>>.FromConverter(_ => fallbackHost.CreateWavePlayerForDevice(StandInUid));
        using (var api = new MacOSAudioApi(FSharpOption<FSharpFunc<AudioDeviceId, Tuple<AudioDevice, IWavePlayer, WaveFormat>>>.Some(fallback), null))
        {
            fallbackHost = api;
            using IAudioRenderer renderer = fallbackHost.CreateRenderer(new SynchronizationContext(), otherHostsDevice, levels);
            // The renderer's output device is the one the fallback opened, with the AppleCoreAudio
            // host id rather than the id it was asked for.
            Assert.Equal(new AudioDeviceId(HostId.AppleCoreAudio, StandInUid), First(renderer.OutputDevice).Id);
        }
    }
}
