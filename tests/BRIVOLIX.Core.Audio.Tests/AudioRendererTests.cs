/*
 * Drives a WavePlayerAudioOutput through the Rig helper: each test writes WAV files, enqueues
 * renderer commands, then pulls float samples from the fake player and checks them frame by frame.
 * The rig runs at 1000 Hz, so every millisecond argument (predelay, slice, fade time) equals that
 * many frames and timings read straight off sample indices. Later tests cover device switching,
 * sample-rate conversion, host lookup, and the rules on restarting, clearing and unknown
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using BRIVOLIX.Core.Audio;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;

namespace BRIVOLIX.Core.Audio.Tests;

public class AudioRendererTests
{
    /// <summary>
    /// Mixed values go through several float multiplies, so they are compared within 1e-5 rather
    /// than exactly.
    /// </summary>
    private const float Tol = 1e-5f;

    [Fact]
    public void StartedInstancePlaysFileRoutedByMatrixAndScaledByLevelsAfterPredelay()
    {
        using var rig = new Rig(3);
        // Left rises 0.01, 0.02, ...; right is minus that.
        Guid id = rig.Sound(2, 50, (f, c) => (c == 0 ? 1 : -1) * (f + 1) / 100f);
        // Rows are the file's two channels and columns the three outputs: output 2 takes half of
        // left plus a quarter of right.
        double[][] matrix = { new[] { 1.0, 0.0, 0.5 }, new[] { 0.0, 1.0, 0.25 } };
        // Instance levels are master 0.5 times per-output 1, 0.5, 1; the 10 ms predelay is 10
        // frames of silence.
        rig.Send(Rig.Start(id, matrix, Rig.Levels(0.5, 1, 0.5, 1), predelay: 10));

        float[] output = rig.Player.Pull(30);

        Assert.True(rig.Player.Playing);
        for (int frame = 0; frame < 30; frame++)
        {
            // Output frame 10 carries file frame 0, so left is (frame − 9)/100; at frame 12 that
            // is 0.03, giving 0.015, −0.0075 and (0.015 − 0.0075) × 0.5 = 0.00375 on the three
            // outputs.
            float left = frame < 10 ? 0 : (frame - 9) / 100f, right = -left;
            Assert.Equal(left * 0.5f, output[frame * 3], Tol);
            Assert.Equal(right * 0.5f * 0.5f, output[frame * 3 + 1], Tol);
            Assert.Equal((0.5f * left + 0.25f * right) * 0.5f, output[frame * 3 + 2], Tol);
        }
    }

    [Fact]
    public void StopEndsPlayingInstanceAfterItsPredelay()
    {
        using var rig = new Rig(1);
        Guid id = rig.Sound(1, 1000, (f, c) => 1f);
        rig.Send(Rig.StartMono(id));
        Assert.All(rig.Player.Pull(10), s => Assert.Equal(1f, s));

        // The stop's 5 ms predelay counts from the next pulled frame, so five more ones play; the
        // 1000-frame file is far from its end, so the silence comes from the stop.
        rig.Send(AudioRendererCommand.NewStopInstance(new AudioCommands.StopInstance(5, id)));

        Assert.Equal(new float[] { 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 }, rig.Player.Pull(12));
        Assert.All(rig.Player.Pull(10), s => Assert.Equal(0f, s));
    }

    [Fact]
    public void DevampLetsVampingPartRunOnIntoTheRestAndTheInstanceEnds()
    {
        using var rig = new Rig(1);
        Guid id = rig.Sound(1, 30, (f, c) => f + 1);
        // Sliced at 10 ms: frames 0-9 vamp until the devamp.
        rig.Send(Rig.StartMono(id, 0, 10));
        // The slice loops: 1..10, 1..10, 1..5.
        float[] vamping = rig.Player.Pull(25);
        for (int frame = 0; frame < 25; frame++)
            Assert.Equal(frame % 10 + 1, vamping[frame]);

        // With no predelay the devamp leaves the loop where it stands, so play resumes at file
        // frame 5, value 6.
        rig.Send(AudioRendererCommand.NewDevampInstance(new AudioCommands.DevampInstance(0, id)));
        float[] after = rig.Player.Pull(30);

        // The last five of the thirty stay zero: after file frame 29 the instance ends and does
        // not loop back.
        float[] expected = new float[30];
        for (int frame = 0; frame < 25; frame++)
            expected[frame] = frame + 6; // 6..10, then 11..30
        Assert.Equal(expected, after);
        Assert.All(rig.Player.Pull(10), s => Assert.Equal(0f, s));
    }

    [Fact]
    public void FadeMovesInstanceLevelToTheNewLevelsOverItsDuration()
    {
        using var rig = new Rig(1);
        Guid id = rig.Sound(1, 1000, (f, c) => 1f);
        rig.Send(Rig.StartMono(id));
        rig.Player.Pull(5);

        // Predelay 4, duration 10, target master 0 with channel level 1.
        rig.Send(AudioRendererCommand.NewFadeInstance(new AudioCommands.PackedFadeInstance(4, id, 10, Rig.Levels(0, 1))));
        float[] output = rig.Player.Pull(20);

        for (int frame = 0; frame < 20; frame++)
        {
            // A linear ramp: frame 9 is 1 − 5/10 = 0.5, and from frame 14 it holds at 0.
            float expected = frame < 4 ? 1f : Math.Max(0f, 1f - (frame - 4) / 10f);
            Assert.Equal(expected, output[frame], Tol);
        }
    }

    [Fact]
    public void TrackLevelsScaleTheOutputByMasterAndChannel()
    {
        using var rig = new Rig(2);
        Guid id = rig.Sound(2, 100, (f, c) => 0.8f);
        rig.Send(Rig.Start(id, new[] { new[] { 1.0, 0.0 }, new[] { 0.0, 1.0 } }, Rig.Levels(1, 1, 1)));
        // Sent before any pull, so it applies from frame 0: 0.8 × 0.5 = 0.4 on output 0 and 0.4 ×
        // 0.25 = 0.1 on output 1, the instance levels being all 1.
        rig.Send(AudioRendererCommand.NewSetTrackLevels(Rig.Levels(0.5, 1, 0.25)));

        float[] output = rig.Player.Pull(10);

        for (int frame = 0; frame < 10; frame++)
        {
            Assert.Equal(0.8f * 0.5f, output[frame * 2], Tol);
            Assert.Equal(0.8f * 0.5f * 0.25f, output[frame * 2 + 1], Tol);
        }
    }

    [Fact]
    public void ReadSoundInstanceInfoGivesTheFilesChannelsAndSampleRate()
    {
        using var rig = new Rig(2);
        // Three channels at 22050 Hz against a two-channel 1000 Hz device, so the info must come
        // from the file.
        Guid id = rig.Sound(3, 10, (f, c) => 0f, rate: 22050);

        SoundInstanceInfo info = FSharpAsync.RunSynchronously(rig.Renderer.ReadSoundInstanceInfo(id), FSharpOption<int>.Some(5000), null);

        Assert.Equal(new SoundInstanceInfo(3, 22050), info);
    }

    [Fact]
    public async Task RendererPlaysThroughHostsPlayerAndSwitchesToAnotherDevice()
    {
        using var rig = new Rig(1, 2);
        Guid id = rig.Sound(1, 100, (f, c) => f + 1);
        rig.Send(Rig.StartMono(id));
        FakeWavePlayer first = rig.Player;
        Assert.Equal(new float[] { 1, 2, 3, 4 }, first.Pull(4));

        // Subscribed before the switch so the change is not missed; WaitAsync bounds the wait to
        // five seconds.
        Task<AudioDevice> switched = rig.Renderer.OutputDevice.Where(d => d.Equals(rig.Devices[1])).FirstAsync().ToTask();
        rig.Renderer.SetOutputDevice(rig.Devices[1].Id);
        Assert.Equal(rig.Devices[1], await switched.WaitAsync(TimeSpan.FromSeconds(5)));

        // Player gives the newest fake, the one made for dev1.
        FakeWavePlayer second = rig.Player;
        Assert.NotSame(first, second);
        Assert.True(first.Disposed);
        Assert.True(second.Playing);
        // The instance goes on where it was, on the new device's two channels (the second silent:
        // the crosspoints name only the first).
        Assert.Equal(new float[] { 5, 0, 6, 0 }, second.Pull(2));
    }

    [Fact]
    public void SoundAtAnotherRateThanTheDevicesPlaysAtItsOwnFrequencyAndLength()
    {
        using var rig = new Rig(new[] { 48000 }, new[] { 1 });
        // Half a second of an 880 Hz tone at 44.1 kHz.
        Guid id = rig.Sound(1, 22050, (f, c) => (float)Math.Sin(2 * Math.PI * 880 * f / 44100), rate: 44100);
        rig.Send(Rig.StartMono(id));

        // 100 pulls of 300 frames give 30000 frames, more than the converted half second.
        var output = new List<float>();
        for (int i = 0; i < 100; i++)
            output.AddRange(rig.Player.Pull(300));

        // Half a second at 48 kHz is 24000 frames; the range leaves a ten-frame margin below that.
        int length = output.FindLastIndex(s => s != 0) + 1;
        Assert.InRange(length, 23990, 24000);
        Assert.InRange(Frequency(output.GetRange(0, length), 48000), 878, 882);
    }

    [Fact]
    public async Task ConversionFollowsTheRateOfTheDeviceTheRendererMovesTo()
    {
        using var rig = new Rig(new[] { 48000, 44100 }, new[] { 1, 2 });
        Guid id = rig.Sound(1, 44100, (f, c) => (float)Math.Sin(2 * Math.PI * 880 * f / 44100), rate: 44100);
        rig.Send(Rig.StartMono(id));
        // A tenth of a second at 48 kHz, so the one-second tone still sounds after the switch.
        rig.Player.Pull(4800);

        Task<AudioDevice> switched = rig.Renderer.OutputDevice.Where(d => d.Equals(rig.Devices[1])).FirstAsync().ToTask();
        rig.Renderer.SetOutputDevice(rig.Devices[1].Id);
        await switched.WaitAsync(TimeSpan.FromSeconds(5));
        float[] stereo = rig.Player.Pull(22050);

        float[] left = new float[22050];
        for (int frame = 0; frame < left.Length; frame++)
            left[frame] = stereo[frame * 2];
        // Were conversion left at 48 kHz, samples played at 44.1 kHz would measure about 880 ×
        // 44100 / 48000 ≈ 808 Hz.
        Assert.InRange(Frequency(left, 44100), 878, 882);
    }

    /// <summary>A tone's frequency from its zero crossings.</summary>
    private static double Frequency(IReadOnlyList<float> samples, int rate)
    {
        int crossings = 0;
        for (int i = 1; i < samples.Count; i++)
            if (samples[i - 1] < 0 != samples[i] < 0)
                crossings++;
        // Each cycle crosses zero twice: 880 Hz over 22050 samples at 44100 Hz is 440 cycles,
        // about 880 crossings, and 880 / 2 × 44100 / 22050 = 880.
        return crossings / 2.0 * rate / samples.Count;
    }

    [Fact]
    public void AudioHostProviderFindsHostByIdAndThrowsForOneItLacks()
    {
        var macHost = new FakeHost(HostId.AppleCoreAudio);
        var nullHost = new FakeHost(HostId.NullHost);
        AudioHostProvider provider = AudioHostProviderModule.ofSeq(macHost, ListModule.OfArray(new IAudioHost[] { nullHost }));

        Assert.Same(nullHost, provider[HostId.NullHost]);
        Assert.Same(macHost, provider[HostId.AppleCoreAudio]);
        // A host absent from the provider makes the indexer throw KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => provider[HostId.WindowsAsio]);
    }

    // Rules the jobs rest on.

    [Fact]
    public void SecondStartOfPlayingInstanceIsIgnoredButAnEndedInstanceStartsAgain()
    {
        using var rig = new Rig(1);
        Guid id = rig.Sound(1, 6, (f, c) => f + 1);
        rig.Send(Rig.StartMono(id));
        Assert.Equal(new float[] { 1, 2, 3 }, rig.Player.Pull(3));
        // Ignored while playing: the next pulls go on 4, 5, 6, then 0 once the six frames end.
        rig.Send(Rig.StartMono(id));
        Assert.Equal(new float[] { 4, 5, 6, 0 }, rig.Player.Pull(4));

        // The instance has ended, so this start plays it again from the first frame.
        rig.Send(Rig.StartMono(id));
        Assert.Equal(new float[] { 1, 2 }, rig.Player.Pull(2));
    }

    [Fact]
    public void ClearDropsPlayingInstancesAndQueuedCommands()
    {
        using var rig = new Rig(1);
        Guid playing = rig.Sound(1, 100, (f, c) => 1f);
        Guid queued = rig.Sound(1, 100, (f, c) => 2f);
        rig.Send(Rig.StartMono(playing));
        rig.Player.Pull(1);
        // Start and clear go in one batch, so the clear drops the start queued ahead of it as well
        // as the playing instance.
        rig.Send(Rig.StartMono(queued), AudioRendererCommand.Clear);

        Assert.All(rig.Player.Pull(5), s => Assert.Equal(0f, s));
        // Both files were opened at their start; the clear closes them.
        Assert.Equal(2, rig.Opened.Count);
        Assert.All(rig.Opened, source => Assert.True(source.Disposed));
    }

    [Fact]
    public void InstanceWithoutFileFailsToStartAndToGiveItsInfo()
    {
        using var rig = new Rig(1);
        Guid unknown = Guid.NewGuid();

        Assert.Throws<KeyNotFoundException>(() => rig.Send(Rig.StartMono(unknown)));
        // The ArgumentException comes from the call itself, before the returned async is ever run.
        Assert.Throws<ArgumentException>(() => rig.Renderer.ReadSoundInstanceInfo(unknown));
    }

    /// <summary>
    /// Only Id is used by the provider; the device streams are empty and both create methods throw
    /// NotSupportedException.
    /// </summary>
    private sealed class FakeHost : IAudioHost
    {
        public FakeHost(HostId id) => Id = id;
        public HostId Id { get; }
        public IObservable<FSharpList<AudioDevice>> Devices => Observable.Return(FSharpList<AudioDevice>.Empty);
        public IObservable<FSharpOption<AudioDevice>> DefaultDevice => Observable.Return(FSharpOption<AudioDevice>.None);
        public IAudioRenderer CreateRenderer(System.Threading.SynchronizationContext ctx, AudioDeviceId device, PackedChannelMap<double> levels) => throw new NotSupportedException();
        public Tuple<AudioDevice, NAudio.Wave.IWavePlayer, NAudio.Wave.WaveFormat> CreateWavePlayerForDevice(string deviceId) => throw new NotSupportedException();
        public void Dispose() { }
    }
}
