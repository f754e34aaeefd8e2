/*
 * Exposes an AudioTrackSampleProvider through IAudioRenderer: source paths and info reads are
 * forwarded to the provider, command lists are fed one by one to Enqueue, device switches are
 * posted to the audio thread's SynchronizationContext, and the current device is published through
 * a BehaviorSubject.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using NAudio.Wave;
using BRIVOLIX.Core;
using System;
using System.Reactive.Subjects;
using System.Threading;

namespace BRIVOLIX.Core.Audio;

[Serializable]
public partial class WavePlayerAudioOutput<T> : IDisposable, IAudioRenderer where T : WaveStream, ISampleProvider
{
    internal FSharpFunc<AudioDeviceId, Tuple<AudioDevice, IWavePlayer, WaveFormat>> createPlayerForDevice;
    internal SynchronizationContext audioThreadCtx;
    internal FSharpRef<Output> _output;
    internal bool disposed;
    internal object outputLock;
    internal bool playerNeedsInitialization;
    internal AudioTrackSampleProvider<T> sampleProvider;
    internal BehaviorSubject<AudioDevice> device;
    /// <summary>
    /// Disposes only the player of the current output, and only once; the disposed flag makes later
    /// calls return at once.
    /// </summary>
    public void Dispose(bool disposing)
    {
        if (disposed)
        {
            return;
        }
        if (disposing)
        {
            ((IDisposable)_output.contents.player).Dispose();
        }
        disposed = true;
    }

    public void Dispose()
    {
        Dispose(true);
    }
    void IAudioRenderer.SetSoundInstanceFile(Guid id, string filePath)
    {
        this.sampleProvider.SetSoundInstanceFile(id, filePath);
    }
    FSharpAsync<SoundInstanceInfo> IAudioRenderer.ReadSoundInstanceInfo(Guid id)
    {
        return this.sampleProvider.ReadSoundInstanceInfo(id);
    }

    /// <summary>
    /// Walks the F# list cell by cell; TailOrNull is null only on the empty terminator, so each
    /// command is sent in order and an empty list sends nothing.
    /// </summary>
    void IAudioRenderer.Enqueue(FSharpList<AudioRendererCommand> msgs)
    {
        FSharpList<AudioRendererCommand> current = msgs;
        FSharpList<AudioRendererCommand> tail = current.TailOrNull;
        while (tail != null)
        {
            AudioRendererCommand value = current.HeadOrDefault;
            Enqueue(value);
            current = tail;
            tail = current.TailOrNull;
        }
    }

    void IAudioRenderer.SetOutputDevice(AudioDeviceId newDeviceId)
    {
        // The switch runs later on the audio thread, so this call can return before the device has
        // changed.
        audioThreadCtx.Post(new SendOrPostCallback(new OutputDeviceSwitcher<T>(this, newDeviceId).Invoke), (object)null);
    }

    IObservable<AudioDevice> IAudioRenderer.OutputDevice
    {
        get
        {
            // A BehaviorSubject replays its latest device to each new subscriber.
            return device;
        }
    }

    void IDisposable.Dispose()
    {
        Dispose(true);
    }
}
