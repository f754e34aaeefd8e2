// Stand-in for AudioToolbox.AudioFile (and AudioFileType) of the macOS bindings: reads WAV files by
// handing on to NAudio's WaveFileReader.
using System;
using NAudio.Wave;
using CoreFoundation;

namespace AudioToolbox
{
    public enum AudioFileType : uint
    {
    }

    public class AudioFile : IDisposable
    {
        readonly WaveFileReader reader;

        AudioFile(WaveFileReader reader)
        {
            this.reader = reader;
        }

        /// <summary>Null when the URL is not a file that can be read as a WAV file.</summary>
        public static AudioFile OpenRead(CFUrl url, AudioFileType fileTypeHint = 0)
        {
            var path = url?.FileSystemPath;
            if (path == null) return null;
            try
            {
                return new AudioFile(new WaveFileReader(path));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The file's linear PCM format; null for an encoding that is not linear PCM.</summary>
        public AudioStreamBasicDescription? DataFormat
        {
            get
            {
                var format = reader.WaveFormat;
                var encoding = format is WaveFormatExtensible extensible ? SubFormatEncoding(extensible.SubFormat) : format.Encoding;
                AudioFormatFlags flags;
                if (encoding == WaveFormatEncoding.IeeeFloat) flags = AudioFormatFlags.IsFloat | AudioFormatFlags.IsPacked;
                else if (encoding == WaveFormatEncoding.Pcm) flags = format.BitsPerSample > 8 ? AudioFormatFlags.IsSignedInteger | AudioFormatFlags.IsPacked : AudioFormatFlags.IsPacked;
                else return null;
                return new AudioStreamBasicDescription(AudioFormatType.LinearPCM)
                {
                    SampleRate = format.SampleRate,
                    FormatFlags = flags,
                    BytesPerPacket = format.BlockAlign,
                    FramesPerPacket = 1,
                    BytesPerFrame = format.BlockAlign,
                    ChannelsPerFrame = format.Channels,
                    BitsPerChannel = format.BitsPerSample,
                };
            }
        }

        static WaveFormatEncoding SubFormatEncoding(Guid subFormat) =>
            subFormat == NAudio.Dmo.AudioMediaSubtypes.MEDIASUBTYPE_IEEE_FLOAT ? WaveFormatEncoding.IeeeFloat
            : subFormat == NAudio.Dmo.AudioMediaSubtypes.MEDIASUBTYPE_PCM ? WaveFormatEncoding.Pcm
            : WaveFormatEncoding.Extensible;

        /// <summary>Length of the audio data in bytes.</summary>
        public long Length => reader.Length;

        /// <summary>
        /// Reads whole frames of audio data from a byte offset; returns the bytes read, or -1 where
        /// none are left to read.
        /// </summary>
        public int Read(long startingByte, byte[] buffer, int offset, int count, bool useCache)
        {
            lock (reader)
            {
                reader.Position = startingByte;
                var read = reader.Read(buffer, offset, count - count % reader.WaveFormat.BlockAlign);
                return read > 0 || count < reader.WaveFormat.BlockAlign ? read : -1;
            }
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
