/*
 * Acts as the macOS Core Audio host: it publishes the output device list and the default output
 * device as observables, and builds renderers that play through wave players. Two BehaviorSubjects
 * hold the latest native device list and default device. The listener's events are bridged into
 * observers that update them, and Select converts each emission into the core AudioDevice types.
 * Renderers get ff as their player factory, which is the caller's function or the built-in one.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core.CompilerServices;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using NAudio.MacOS;
using NAudio.Wave;
using BRIVOLIX.Core.Audio;
using Audio.MacOS.Internal;
using AudioDevice = BRIVOLIX.Core.Audio.AudioDevice;

namespace BRIVOLIX.MacOS;

public class MacOSAudioApi : IDisposable, IAudioHost
{
    /// <summary>
    /// Renderers open their players with openFallbackDevice where given, else on this host by
    /// device id. The device list and the default device start from what the host has now and
    /// follow its change notifications, which are logged to logger.
    /// </summary>
    public MacOSAudioApi(FSharpOption<FSharpFunc<AudioDeviceId, Tuple<AudioDevice, IWavePlayer, WaveFormat>>> openFallbackDevice, FSharpOption<ILogger<MacOSAudioApi>> logger)
    {
        // This ref cell is handed to the default factory before the object is finished, and it
        // stays null until the constructor's last step fills it, so anything that reads it earlier
        // sees null.
        FSharpRef<MacOSAudioApi> @this = new FSharpRef<MacOSAudioApi>(null);
        ILogger<MacOSAudioApi> ml = logger != null ? logger.Value : NullLogger<MacOSAudioApi>.Instance;
        ff = openFallbackDevice != null ? openFallbackDevice.Value : new MacOSAudioClosures.DeviceWavePlayerFactory { @this = @this };
        // The BehaviorSubject starts with the devices present now and replays its latest value, so
        // a new subscriber gets the current list at once instead of waiting for a change.
        BehaviorSubject<IEnumerable<NAudio.MacOS.AudioDevice>> allNativeDevices = new BehaviorSubject<IEnumerable<NAudio.MacOS.AudioDevice>>(getDevices());
        BehaviorSubject<FSharpOption<NAudio.MacOS.AudioDevice>> nativeDefaultDevice = new BehaviorSubject<FSharpOption<NAudio.MacOS.AudioDevice>>(FSharpOption<NAudio.MacOS.AudioDevice>.Some(getDefaultDevice()));
        // Select runs the converter on every emission for each subscriber.
        devices = allNativeDevices.Select(MacOSAudioClosures.DeviceListConverter.Instance.Invoke);
        defaultDevice = nativeDefaultDevice.Select(MacOSAudioClosures.NativeDeviceConverter.Instance.Invoke);
        adListener = new AudioDeviceListener();
        // Bridges the listener's event into an observable through its add and remove handlers; the
        // observer gets the logger and the subject it updates, and the returned IDisposable
        // removes the handler.
        ddcListener = ObservableModule.Subscribe(FuncConvert.FromAction<AudioDeviceListener.DefaultDeviceChangedEventArgs>(new MacOSAudioClosures.DefaultDeviceChangedObserver(ml, nativeDefaultDevice).Invoke), RuntimeHelpers.CreateEvent<EventHandler<AudioDeviceListener.DefaultDeviceChangedEventArgs>, AudioDeviceListener.DefaultDeviceChangedEventArgs>(new MacOSAudioClosures.DefaultDeviceChangedSubscriber(adListener), new MacOSAudioClosures.DefaultDeviceChangedUnsubscriber(adListener), MacOSAudioClosures.DefaultDeviceChangedHandlerFactory.Instance));
        dcListener = ObservableModule.Subscribe(FuncConvert.FromAction<AudioDeviceListener.DevicesChangedEventArgs>(new MacOSAudioClosures.DevicesChangedObserver(ml, allNativeDevices).Invoke), RuntimeHelpers.CreateEvent<EventHandler<AudioDeviceListener.DevicesChangedEventArgs>, AudioDeviceListener.DevicesChangedEventArgs>(new MacOSAudioClosures.DevicesChangedSubscriber(adListener), new MacOSAudioClosures.DevicesChangedUnsubscriber(adListener), MacOSAudioClosures.DevicesChangedHandlerFactory.Instance));
        @this.contents = this;
    }

    /// <summary>
    /// isDisposed makes repeat calls do nothing; the listener and subscriptions are released only
    /// when disposing is true, and otherwise the object is only marked disposed.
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
    /// Levels arrive as doubles and are narrowed element by element to float, so master 0.5 with
    /// channels [1.0, 0.25] becomes 0.5f and [1f, 0.25f]; each source path is read with an
    /// AudioToolboxReader.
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

    /// <summary>
    /// Looks up the native device by UID for its description, opens an AudioToolboxOut on the same
    /// id, and returns that player's OutputFormat.
    /// </summary>
    Tuple<AudioDevice, IWavePlayer, WaveFormat> IAudioHost.CreateWavePlayerForDevice(string deviceId)
    {
        var native = NAudio.MacOS.AudioDevice.FindDeviceByUID(deviceId);
        var ato = new AudioToolboxOut(deviceId);
        return new(AudioDeviceModule.fromCoreAudioDevice(native), ato, ato.OutputFormat);
    }

    void IDisposable.Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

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
