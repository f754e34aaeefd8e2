/*
 * Converts audio formats between NAudio's WaveFormat and macOS Core Audio's
 * AudioStreamBasicDescription, and declares the native calls used to read Core Audio object
 * properties. The conversions support only signed-integer PCM and IEEE float, and throw for
 * anything else. FourCC and the selector and status enums hold Core Audio's four-character codes
 * packed into 32-bit integers. Native binds CoreFoundation and AudioUnit entry points. Reading a
 * property usually takes two calls: AudioObjectGetPropertyDataSize gives the byte count, then
 * AudioObjectGetPropertyData fills a buffer of that size.
 */
using System;
using AudioToolbox;
using NAudio.Wave;
using System.Runtime.InteropServices;

namespace NAudio.MacOS;

public static class Extensions
{
    /// <summary>
    /// Both supported encodings map to LinearPCM marked packed, meaning samples fill their full bit
    /// width with no padding; any other encoding throws NotImplementedException.
    /// </summary>
    public static (AudioFormatType formatType, AudioFormatFlags formatFlags) ToAudioFormat(this WaveFormatEncoding encoding)
    {
        return encoding switch
        {
            WaveFormatEncoding.Pcm => (AudioFormatType.LinearPCM, AudioFormatFlags.IsSignedInteger | AudioFormatFlags.IsPacked),
            WaveFormatEncoding.IeeeFloat => (AudioFormatType.LinearPCM, AudioFormatFlags.IsFloat | AudioFormatFlags.IsPacked),
            _ => throw new NotImplementedException("Encoding mapping not implemented: " + encoding.ToString()),
        };
    }

    public static AudioStreamBasicDescription ToAudioStreamBasicDescription(this WaveFormat format)
    {
        (var formatType, var formatFlags) = format.Encoding.ToAudioFormat();

        // Bytes per frame, one sample for each channel; for example 16-bit stereo gives 16 * 2 / 8
        // = 4.
        int sampleSize = format.BitsPerSample * format.Channels / 8;
        // Uncompressed linear PCM has one frame per packet, so BytesPerPacket equals
        // BytesPerFrame.
        int framesPerPacket = 1;

        return new(formatType)
        {
            SampleRate = format.SampleRate,
            FormatFlags = formatFlags,
            ChannelsPerFrame = format.Channels,
            BitsPerChannel = format.BitsPerSample,
            BytesPerFrame = sampleSize,
            BytesPerPacket = sampleSize * framesPerPacket,
            FramesPerPacket = framesPerPacket,
        };
    }

    public static WaveFormat ToWaveFormat(this AudioStreamBasicDescription asbd)
    {
        // Rejects only rates strictly between 0 and 1, which the int casts below would turn into
        // 0; a rate of exactly 0 passes this check.
        if (asbd.SampleRate < 1 & asbd.SampleRate > 0)
        {
            throw new ArgumentException("Fractional sample rates not supported by NAudio");
        }

        if ((int)asbd.Format == (int)AudioFormatType.LinearPCM)
        {
            if (asbd.FormatFlags.HasFlag(AudioFormatFlags.IsSignedInteger) && asbd.FormatFlags.HasFlag(AudioFormatFlags.IsPacked))
            {
                // Arguments are sample rate, channels, average bytes per second, block align and
                // bits per sample, all in integer arithmetic; for 16-bit stereo at 44100 Hz this
                // gives 16 * 2 / 8 = 4 bytes per block, 4 * 44100 = 176400 bytes per second, and 4
                // * 8 / 2 = 16 bits. Zero channels would throw DivideByZeroException.
                return WaveFormat.CreateCustomFormat(WaveFormatEncoding.Pcm, (int)asbd.SampleRate, asbd.ChannelsPerFrame,
                    (int)(asbd.BitsPerChannel * asbd.ChannelsPerFrame / 8 * asbd.SampleRate),
                    asbd.BitsPerChannel * asbd.ChannelsPerFrame / 8, asbd.BytesPerFrame * 8 / asbd.ChannelsPerFrame);
            }
            else if (asbd.FormatFlags.HasFlag(AudioFormatFlags.IsFloat) && asbd.FormatFlags.HasFlag(AudioFormatFlags.IsPacked))
            {
                // BitsPerChannel is not passed here; the bit depth comes from NAudio's float
                // factory.
                return WaveFormat.CreateIeeeFloatWaveFormat((int)asbd.SampleRate, asbd.ChannelsPerFrame);
            }
            else
            {
                throw new ArgumentException("Invalid FormatFlags combination", nameof(asbd));
            }
        }
        else
        {
            throw new NotImplementedException("Encoding mapping not implemented for " + asbd.Format.ToString());
        }
    }
}

public class FourCC
{
    /// <summary>
    /// Takes bytes from most to least significant, so the first character is the high byte; each
    /// byte becomes a char in the 0 to 255 range.
    /// </summary>
    public static string UInt2String(uint value)
    {
        return new string([
            (char)(byte)(value >> 24),
            (char)(byte)(value >> 16),
            (char)(byte)(value >> 8),
            (char)(byte)(value >> 0),
        ]);
    }

    public static uint String2UInt(string value)
    {
        // Inverse of UInt2String for four one-byte characters; for example "abcd" becomes
        // 0x61626364. A shorter string throws IndexOutOfRangeException, characters past the fourth
        // are ignored, and characters above 0xFF are not masked and spill into the neighbouring
        // byte.
        return ((uint)value[0]) << 24 | ((uint)value[1]) << 16 | ((uint)value[2]) << 8 | value[3];
    }
}

/// <summary>
/// Each value is the big-endian packing of the code in its comment, matching FourCC.String2UInt;
/// for example 'name' gives 0x6E616D65 = 1851878757.
/// </summary>
public enum AudioDevicePropertySelector
{
    ConfigurationApplication = 1667330160, // 'capp'
    DeviceUID = 1969841184, // 'uid '
    ModelUID = 1836411236, // 'muid'
    TransportType = 1953653102, // 'tran'
    RelatedDevices = 1634429294, // 'akin'
    ClockDomain = 1668049764, // 'clkd'

    DeviceIsAlive = 1818850926, // 'livn'
    DeviceIsRunning = 1735354734, // 'goin'
    DeviceCanBeDefaultDevice = 1684434036, // 'dflt'
    DeviceCanBeDefaultSystemDevice = 1936092276, // 'sflt'

    Latency = 1819569763, // 'ltnc'
    Streams = 1937009955, // 'stm#'
    AudioObjectPropertyControlList = 1668575852, // 'ctrl'
    SafetyOffset = 1935763060, // 'saft'

    NominalSampleRate = 1853059700, // 'nsrt'
    AvailableNominalSampleRates = 1853059619, // 'nsr#'
    Icon = 1768124270, // 'icon'
    IsHidden = 1751737454, // 'hidn'
    PreferredChannelsForStereo = 1684236338, // 'dch2'
    PreferredChannelLayout = 1936879204, // 'srnd'

    PropertyPlugIn = 1886156135, // 'plug'
    DeviceHasChanged = 1684629094, // 'diff'
    DeviceIsRunningSomewhere = 1735356005, // 'gone'
    ProcessorOverload = 1870030194, // 'over'
    HogMode = 1869180523, // 'oink'
    BufferFrameSize = 1718839674, // 'fsiz'
    BufferFrameSizeRange = 1718843939, // 'fsz#'
    UsesVariableBufferFrameSizes = 1986425722, // 'vfsz'
    IOCycleUsage = 1852012899, // 'ncyc'
    StreamConfiguration = 1936482681, // 'slay'
    IOProcStreamUsage = 1937077093, // 'suse'
    ActualSampleRate = 1634955892, // 'asrt'
    ClockDevice = 1634755428, // 'apcd'
    IOThreadOSWorkgroup = 1869838183, // 'oswg'

    DeviceName = 1851878757, // 'name'
}

/// <summary>
/// Status codes returned by the Core Audio property calls in Native; zero means success and the
/// others are four-character codes.
/// </summary>
public enum AudioHardwareStatus
{
    HardwareNoError = 0,
    // kAudioHardware Errors
    HardwareNotRunningError = 1937010544, // 'stop'
    HardwareUnspecifiedError = 2003329396, // 'what'
    HardwareUnknownPropertyError = 2003332927, // 'who?'
    HardwareBadPropertySizeError = 561211770, // '!siz'
    HardwareIllegalOperationError = 1852797029, // 'nope'
    HardwareBadObjectError = 560947818,//  '!obj'
    HardwareBadDeviceError = 560227702,//  '!dev'
    HardwareBadStreamError = 561214578,//  '!str'
    HardwareUnsupportedOperationError = 1970171760, // 'unop'

    DeviceUnsupportedFormatError = 560226676,//  '!dat'
    DevicePermissionsError = 560492391,//  '!hog'
}

public enum AudioObjectPropertySelectorExt
{
    // The name of the selector is derived based on the name defined in Apple's AudioHardware.h

    // kAudioObjectPropertyName
    Name = 1819173229, // 'lnam'
}

public static class Native
{
    /// <summary>
    /// Frameworks are bound by absolute system path, so these declarations resolve only on macOS.
    /// </summary>
    [DllImport("/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation", EntryPoint = "CFRelease")]
    internal static extern void CFRelease(IntPtr obj);

    /// <summary>
    /// Reports in outDataSize how many bytes the property's data needs, so the buffer for
    /// AudioObjectGetPropertyData can be sized first.
    /// </summary>
    [DllImport("/System/Library/Frameworks/AudioUnit.framework/AudioUnit", EntryPoint = "AudioObjectGetPropertyDataSize")]
    public static extern AudioHardwareStatus AudioObjectGetPropertyDataSize(AudioObjectId inObjectID, ref AudioObjectPropertyAddress inAddress, ref uint inQualifierDataSize, ref IntPtr inQualifierData, out uint outDataSize);

    /// <summary>
    /// Overload for values that fit in one pointer, such as a CoreFoundation object reference,
    /// which the caller later frees with CFRelease.
    /// </summary>
    [DllImport("/System/Library/Frameworks/AudioUnit.framework/AudioUnit", EntryPoint = "AudioObjectGetPropertyData")]
    public static extern AudioHardwareStatus AudioObjectGetPropertyData(AudioObjectId inObjectID, ref AudioObjectPropertyAddress inAddress, ref uint inQualifierDataSize, ref IntPtr inQualifierData, ref uint ioDataSize, ref IntPtr outData);

    /// <summary>
    /// Overload that writes into caller-owned memory of ioDataSize bytes; on return ioDataSize
    /// holds the number of bytes written.
    /// </summary>
    [DllImport("/System/Library/Frameworks/AudioUnit.framework/AudioUnit", EntryPoint = "AudioObjectGetPropertyData")]
    public static unsafe extern AudioHardwareStatus AudioObjectGetPropertyData(AudioObjectId inObjectID, ref AudioObjectPropertyAddress inAddress, ref uint inQualifierDataSize, ref IntPtr inQualifierData, ref uint ioDataSize, void* outData);

    /// <summary>
    /// Overload that fills an array of object ids; the array length times four bytes should match
    /// ioDataSize.
    /// </summary>
    [DllImport("/System/Library/Frameworks/AudioUnit.framework/AudioUnit", EntryPoint = "AudioObjectGetPropertyData")]
    public static extern AudioHardwareStatus AudioObjectGetPropertyData(AudioObjectId inObjectID, ref AudioObjectPropertyAddress inAddress, ref uint inQualifierDataSize, ref IntPtr inQualifierData, ref uint ioDataSize, AudioObjectId[] outData);

    /// <summary>
    /// The delegate passed in must stay referenced while it is registered, because the native side
    /// holds only a function pointer to it.
    /// </summary>
    [DllImport("/System/Library/Frameworks/AudioUnit.framework/AudioUnit", EntryPoint = "AudioObjectAddPropertyListener")]
    public static extern uint AudioObjectAddPropertyListener(AudioObjectId inObjectID, ref AudioObjectPropertyAddress inAddress, AudioObjectPropertyListenerProc inListener, IntPtr inClientData);

    [DllImport("/System/Library/Frameworks/AudioUnit.framework/AudioUnit", EntryPoint = "AudioObjectRemovePropertyListener")]
    public static extern uint AudioObjectRemovePropertyListener(AudioObjectId inObjectID, ref AudioObjectPropertyAddress inAddress, AudioObjectPropertyListenerProc inListener, IntPtr inClientData);

    /// <summary>
    /// SystemObject is Core Audio's root object, used as the target for system-wide queries.
    /// </summary>
    public enum AudioObjectId : uint
    {
        SystemObject = 1,
    }

    /// <summary>
    /// inAddresses points to inNumberAddresses native property addresses that changed; inClientData
    /// is the pointer given at registration.
    /// </summary>
    public delegate void AudioObjectPropertyListenerProc(AudioObjectId inObjectId, uint inNumberAddresses, IntPtr inAddresses, IntPtr inClientData);
}
