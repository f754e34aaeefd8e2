using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using NAudio.MacOS;
using NAudio.Wave;
using BRIVOLIX.Core.Audio;
using AudioDevice = BRIVOLIX.Core.Audio.AudioDevice;

namespace BRIVOLIX.MacOS;

public class MacOSAudioApi : IDisposable, IAudioHost
{
    /// <summary>
    /// Listeners are released only when disposing is true; once isDisposed is set, later calls
    /// return at once.
    /// </summary>
    public void Dispose(bool disposing)
    {
        if (isDisposed)
            return;

        if (disposing)
        {
            adListener.Dispose();
            ddcListener.Dispose();
            dcListener.Dispose();
        }

        isDisposed = true;
    }

    HostId IAudioHost.Id => HostId.AppleCoreAudio;

    /// <summary>
    /// Levels arrive as doubles but the player takes floats, so the master level and each channel
    /// level are narrowed, e.g. 0.75 becomes 0.75f.
    /// </summary>
    IAudioRenderer IAudioHost.CreateRenderer(SynchronizationContext audioThreadCtx, AudioDeviceId outputDeviceId, PackedChannelMap<double> initialLevels) =>
        new WavePlayerAudioOutput<AudioToolboxReader>(
            audioThreadCtx: audioThreadCtx,
            createWavePlayerForDevice: ff,
            outputDeviceId: outputDeviceId,
            sampleProvider: FuncConvert.FromFunc<string, AudioToolboxReader>(path => new AudioToolboxReader(path)),
            initialLevels: new PackedChannelMap<float>((float)initialLevels.master, Array.ConvertAll(initialLevels.channels, static d => (float)d))
        );

    IObservable<FSharpOption<AudioDevice>> IAudioHost.DefaultDevice => defaultDevice;
    IObservable<FSharpList<AudioDevice>> IAudioHost.Devices => devices;

    Tuple<AudioDevice, IWavePlayer, WaveFormat> IAudioHost.CreateWavePlayerForDevice(string deviceId)
    {
        // The lookup and the output are both built from the same UID, so the returned device
        // describes the device the player plays on.
        var native = NAudio.MacOS.AudioDevice.FindDeviceByUID(deviceId);
        var ato = new AudioToolboxOut(deviceId);
        return new(AudioDevice.fromCoreAudioDevice(native), ato, ato.OutputFormat);
    }

    void IDisposable.Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only output-scope devices are listed.
    /// </summary>
    internal IEnumerable<NAudio.MacOS.AudioDevice> getDevices() =>
        NAudio.MacOS.AudioDevice.GetAudioDevices(NAudio.MacOS.AudioObject.AudioDeviceScope.Output);

    internal NAudio.MacOS.AudioDevice getDefaultDevice() =>
        NAudio.MacOS.AudioDevice.GetDefaultOutputDevice();

    internal FSharpFunc<AudioDeviceId, Tuple<AudioDevice, IWavePlayer, WaveFormat>> ff;
    internal IObservable<FSharpList<AudioDevice>> devices;
    internal IObservable<FSharpOption<AudioDevice>> defaultDevice;
    internal AudioDeviceListener adListener;
    internal IDisposable ddcListener;
    internal IDisposable  dcListener;
    internal bool isDisposed;
}
