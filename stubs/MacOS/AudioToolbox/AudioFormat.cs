// Stand-in for the AudioToolbox format types of the macOS bindings: AudioStreamBasicDescription,
// AudioFormatType, AudioFormatFlags, AudioStreamPacketDescription and AudioValueRange (laid out as
// CoreAudio's C structs, which the native stand-in writes AudioValueRange arrays in).
using System;
using System.Runtime.InteropServices;

namespace AudioToolbox
{
    public enum AudioFormatType : uint
    {
        LinearPCM = 1819304813, // 'lpcm'
    }

    [Flags]
    public enum AudioFormatFlags : uint
    {
        IsFloat = 1 << 0,
        IsSignedInteger = 1 << 2,
        IsPacked = 1 << 3,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct AudioStreamBasicDescription
    {
        public double SampleRate;
        public AudioFormatType Format;
        public AudioFormatFlags FormatFlags;
        public int BytesPerPacket;
        public int FramesPerPacket;
        public int BytesPerFrame;
        public int ChannelsPerFrame;
        public int BitsPerChannel;
        public int Reserved;

        public AudioStreamBasicDescription(AudioFormatType formatType) : this()
        {
            Format = formatType;
        }
    }

    /// <summary>Only passed (empty) to EnqueueBuffer: linear PCM has no packet descriptions.</summary>
    public struct AudioStreamPacketDescription
    {
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct AudioValueRange
    {
        public double Minimum;
        public double Maximum;
    }
}
