/*
 * Drives AudioToolboxOut end to end with two synthetic providers. A source that ends must not be
 * polled in a tight loop, and Dispose must end the thread that reads it. The default device's
 * audio must reach a WAV file named by an environment variable, in order, with Playing and Stopped
 * states and a PlaybackStopped event. A provider whose rate or channel count differs from the
 * device is accepted by Init, but Play rejects it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using NAudio.Wave;
using Xunit;

namespace NAudio.MacOS.Tests
{
    public class AudioToolboxOutTests
    {
        /// <summary>Float samples 0.001, 0.002 ... 1.0, over and over: never zero, so silence tells apart.</summary>
        private sealed class RampProvider : IWaveProvider
        {
            private long next;

            public RampProvider(WaveFormat waveFormat)
            {
                WaveFormat = waveFormat;
            }

            public WaveFormat WaveFormat { get; }

            /// <summary>
            /// Index n maps to (n mod 1000 + 1)/1000: n=0 gives 0.001, n=999 gives 1.0 and n=1000
            /// wraps back to 0.001, so a value never equals 0.
            /// </summary>
            public static float Sample(long n) => (n % 1000 + 1) / 1000f;

            public int Read(byte[] buffer, int offset, int count)
            {
                // Only whole 4-byte floats are written: for count 10 two samples go in and 8 is
                // returned, and the last two bytes stay untouched.
                for (var i = 0; i + 4 <= count; i += 4)
                {
                    BitConverter.TryWriteBytes(buffer.AsSpan(offset + i), Sample(next++));
                }
                return count - count % 4;
            }
        }

        /// <summary>A tenth of a second of silence, then nothing: a source that has ended.</summary>
        private sealed class EndingProvider : IWaveProvider
        {
            private int left;
            public int Reads;
            public Thread ReadingThread;

            public EndingProvider(WaveFormat waveFormat)
            {
                WaveFormat = waveFormat;
                // Byte budget of a tenth of a second: at 48 kHz stereo float,
                // AverageBytesPerSecond 384000 gives 38400.
                left = waveFormat.AverageBytesPerSecond / 10;
            }

            public WaveFormat WaveFormat { get; }

            public int Read(byte[] buffer, int offset, int count)
            {
                Reads++;
                // Recorded so the test can later join the thread that did the reading.
                ReadingThread = Thread.CurrentThread;
                // Once left reaches 0 every call returns 0, the end-of-stream signal.
                var read = Math.Min(count, left);
                Array.Clear(buffer, offset, read);
                left -= read;
                return read;
            }
        }

        [Fact]
        public void ASourceThatEndedIsNotReadOverAndOverAndDisposeEndsTheBufferThread()
        {
            var output = new AudioToolboxOut();
            var source = new EndingProvider(output.OutputFormat);
            output.Init(source);
            output.Play();
            Thread.Sleep(500);
            // The player keeps running after the source returns 0; fewer than 100 reads in half a
            // second shows it is not spinning on the ended source.
            Assert.True(source.Reads < 100, $"{source.Reads} reads in half a second");

            output.Dispose();
            // Joining the reading thread proves Dispose ended it within five seconds.
            Assert.True(source.ReadingThread.Join(TimeSpan.FromSeconds(5)));
        }

        [Fact]
        public void PlaysAWaveProviderIntoTheOutputFile()
        {
            var path = Path.Combine(Path.GetTempPath(), $"naudio-macos-out-{Guid.NewGuid():N}.wav");
            var device = AudioDevice.GetDefaultOutputDevice();
            // Set before AudioToolboxOut is constructed; the test then expects the played audio to
            // appear as a WAV file at this path.
            Environment.SetEnvironmentVariable("BRIVOLIX_AUDIO_OUT", path);
            try
            {
                using var output = new AudioToolboxOut(device.DeviceUID);
                using var stopped = new ManualResetEventSlim();
                output.PlaybackStopped += (_, _) => stopped.Set();
                output.Init(new RampProvider(output.OutputFormat));

                output.Play();
                Assert.Equal(PlaybackState.Playing, output.PlaybackState);
                // Wait (bounded) until a quarter second of audio has reached the file.
                var wanted = 44 + output.OutputFormat.AverageBytesPerSecond / 4;
                var clock = Stopwatch.StartNew();
                while ((!File.Exists(path) || new FileInfo(path).Length < wanted) && clock.Elapsed < TimeSpan.FromSeconds(10))
                {
                    Thread.Sleep(20);
                }
                output.Stop();

                Assert.True(stopped.Wait(TimeSpan.FromSeconds(5)));
                Assert.Equal(PlaybackState.Stopped, output.PlaybackState);
            }
            finally
            {
                // Cleared in finally so no later test writes its output to the file.
                Environment.SetEnvironmentVariable("BRIVOLIX_AUDIO_OUT", null);
            }

            try
            {
                using var reader = new WaveFileReader(path);
                // The file must hold IEEE float at the device's own nominal rate and output
                // channel count.
                Assert.Equal(WaveFormat.CreateIeeeFloatWaveFormat((int)device.NominalSampleRate, device.OutputChannels), reader.WaveFormat);
                var samples = new float[reader.SampleCount * reader.WaveFormat.Channels];
                var read = reader.ToSampleProvider().Read(samples, 0, samples.Length);
                // Silence (the queue's priming, an underrun) aside, the provider's samples arrive in order.
                var played = samples.Take(read).Where(s => s != 0f).ToArray();
                // At least a tenth of a second must survive: 48000 × 2 / 10 = 9600 non-zero
                // samples for stereo at 48 kHz.
                Assert.True(played.Length >= reader.WaveFormat.SampleRate * reader.WaveFormat.Channels / 10, $"only {played.Length} samples played");
                // The nonzero samples are checked against the ramp from its first value. The
                // FirstOrDefault overload with default -1 yields the index of the first mismatch,
                // or -1 when all match.
                var firstWrong = Enumerable.Range(0, played.Length).FirstOrDefault(i => played[i] != RampProvider.Sample(i), -1);
                Assert.Equal(-1, firstWrong);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void RefusesAProviderWhoseFormatIsNotTheDevices()
        {
            using var output = new AudioToolboxOut();
            var format = output.OutputFormat;

            using var otherRate = new AudioToolboxOut();
            // Picks a rate that surely differs from the device's: 22050 when the device runs at
            // 44100, otherwise 44100.
            otherRate.Init(new RampProvider(WaveFormat.CreateIeeeFloatWaveFormat(format.SampleRate == 44100 ? 22050 : 44100, format.Channels)));
            // The mismatch is only caught by Play, not by Init.
            Assert.Throws<InvalidOperationException>(() => otherRate.Play());

            using var otherChannels = new AudioToolboxOut();
            otherChannels.Init(new RampProvider(WaveFormat.CreateIeeeFloatWaveFormat(format.SampleRate, format.Channels + 1)));
            Assert.Throws<InvalidOperationException>(() => otherChannels.Play());
        }
    }
}
