using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Audio;

namespace BRIVOLIX.MacOS;

/// <summary>
/// The module of functions on devices (named with the Module suffix, as the audio model's AudioDevice
/// type is opened beside it).
/// </summary>
[CompilationMapping(SourceConstructFlags.Module)]
public static class AudioDeviceModule
{
    /// <summary>
    /// The device as this audio layer names it: on this host, by its UID, which CreateWavePlayerForDevice
    /// looks up.
    /// </summary>
    public static BRIVOLIX.Core.Audio.AudioDevice fromCoreAudioDevice(NAudio.MacOS.AudioDevice d) =>
        new BRIVOLIX.Core.Audio.AudioDevice(new AudioDeviceId(HostId.AppleCoreAudio, d.DeviceUID), d.DeviceName, d.OutputChannels);
}
