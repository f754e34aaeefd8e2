/*
 * Writes 2000 known 16-bit stereo samples to a temporary WAV with NAudio's WaveFileWriter. It
 * reads them back through AudioToolboxReader, opened by a relative path, both as raw bytes and as
 * floats. It then checks length, position at the end, seeking to 0 and the float scaling. A path
 * that does not exist must raise CoreAudioException.
 */
using System;
using System.IO;
using NAudio.Wave;
using Xunit;

namespace NAudio.MacOS.Tests
{
    public class AudioToolboxReaderTests
    {
        [Fact]
        public void ReadsTheFormatAndSamplesOfAWavFile()
        {
            var path = Path.Combine(Path.GetTempPath(), $"naudio-macos-reader-{Guid.NewGuid():N}.wav");
            var samples = new short[2000];
            // At i=0 the value is -30000, while i=1999 gives 43963, which the unchecked cast wraps
            // to -21573.
            for (var i = 0; i < samples.Length; i++) samples[i] = (short)(i * 37 - 30000);
            using (var writer = new WaveFileWriter(path, new WaveFormat(44100, 16, 2)))
            {
                writer.WriteSamples(samples, 0, samples.Length);
            }
            try
            {
                // A path relative to the working folder opens too.
                using var reader = new AudioToolboxReader(Path.GetRelativePath(Environment.CurrentDirectory, path));

                Assert.Equal(new WaveFormat(44100, 16, 2), reader.WaveFormat);
                // Length counts bytes: 2000 shorts × 2 = 4000.
                Assert.Equal(samples.Length * 2, reader.Length);
                // The 8 extra bytes make the request larger than the data, so the read must stop
                // at 4000.
                var bytes = new byte[samples.Length * 2 + 8];
                Assert.Equal(samples.Length * 2, reader.Read(bytes, 0, bytes.Length));
                Assert.Equal(samples, ToShorts(bytes, samples.Length));
                // At the end nothing more is read and the position stays.
                Assert.Equal(0, reader.Read(bytes, 0, bytes.Length));
                Assert.Equal(samples.Length * 2, reader.Position);

                reader.Position = 0;
                var floats = new float[samples.Length];
                // The float overload counts samples, not bytes.
                Assert.Equal(samples.Length, reader.Read(floats, 0, floats.Length));
                // Expected scaling is s/32768, e.g. -16384 becomes -0.5.
                Assert.Equal(Array.ConvertAll(samples, s => s / 32768f), floats);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AFileThatCannotBeOpenedThrows()
        {
            var path = Path.Combine(Path.GetTempPath(), $"naudio-macos-missing-{Guid.NewGuid():N}.wav");
            Assert.Throws<CoreAudioException>(() => new AudioToolboxReader(path));
        }

        private static short[] ToShorts(byte[] bytes, int count)
        {
            var result = new short[count];
            // BlockCopy counts bytes, hence count × 2.
            Buffer.BlockCopy(bytes, 0, result, 0, count * 2);
            return result;
        }
    }
}
