/*
 * Plays an IWaveProvider on a macOS output device through an AudioToolbox output queue, behind
 * NAudio's IWavePlayer interface. The constructor picks either the default device or the one
 * matching a UID, and builds an IEEE float format from that device's nominal sample rate and
 * output channel count. It then creates the queue in that format. Init hands the source, a
 * BufferedWaveProvider and the queue to AudioToolboxOutImpl, which does the playing. Play, Pause
 * and Volume require Init to have run first, while Stop, PlaybackState and Dispose also work
 * before it.
 */
using AudioToolbox;
using CoreFoundation;
using NAudio.MacOS;
using AudioQueue = AudioToolbox.AudioQueue;

namespace NAudio.Wave;

#nullable enable
public class AudioToolboxOut : IWavePlayer
{
    private readonly OutputAudioQueue outputAudioQueue;
    private readonly string? deviceId;
    private AudioToolboxOutImpl? impl;
    private readonly WaveFormat outputFormat;
    private readonly AudioStreamBasicDescription outputFormatDescription;

    public AudioToolboxOut(string? deviceId = null)
    {
        // FindDeviceByUID throws ArgumentException when no device has that UID.
        var device = deviceId is null ? NAudio.MacOS.AudioDevice.GetDefaultOutputDevice() : NAudio.MacOS.AudioDevice.FindDeviceByUID(deviceId);
        var numChannels = device.OutputChannels;
        // The sample rate is truncated to an int. For example, 44100.0 becomes 44100.
        this.outputFormat = WaveFormat.CreateIeeeFloatWaveFormat((int)device.NominalSampleRate,numChannels);
        this.outputFormatDescription = this.outputFormat.ToAudioStreamBasicDescription();

        var oaq = new OutputAudioQueue(this.outputFormatDescription);


        this.outputAudioQueue = oaq;
        this.deviceId = deviceId;
    }

    public WaveFormat OutputFormat => this.outputFormat;
    public WaveFormat OutputWaveFormat => this.outputFormat;

    public AudioStreamBasicDescription OutputFormatDescription => this.outputFormatDescription;

    public event EventHandler<StoppedEventArgs>? PlaybackStopped;

    private AudioToolboxOutImpl Impl => this.impl ?? throw new InvalidOperationException("Init() has not been called yet");

    public void Init(IWaveProvider waveProvider)
    {
        if (this.impl != null) throw new InvalidOperationException("Init() has already been called");

        var queueBufferedProvider = new BufferedWaveProvider(waveProvider.WaveFormat);
        this.impl = new AudioToolboxOutImpl(waveProvider, queueBufferedProvider, this.outputAudioQueue, this.deviceId);
        this.impl.PlaybackStopped += this.Impl_PlaybackStopped;
        // This is set after the impl exists, because the length is 8 times the impl's BufferSize.
        queueBufferedProvider.BufferLength = 8 * this.impl.BufferSize;
    }

    private void Impl_PlaybackStopped(object? sender, StoppedEventArgs e)
    {
        this.PlaybackStopped?.Invoke(this, e);
    }

    public void Pause()
    {
        this.Impl.Pause();
    }

    public void Play()
    {
        this.Impl.Play();
    }

    public void Stop()
    {
        if (this.impl != null) this.impl.Stop();
    }

    public void Dispose()
    {
        // Once Init has run, the impl is disposed. The queue is disposed directly here only when
        // no impl was ever created.
        if (this.impl != null)
        {
            this.impl.Dispose();
            this.impl.PlaybackStopped -= this.Impl_PlaybackStopped;
        }
        else
        {
            this.outputAudioQueue.Dispose();
        }

        GC.SuppressFinalize(this);
    }

    public float Volume
    {
        get => this.Impl.Volume;
        set => this.Impl.Volume = value;
    }

    /// <summary>
    /// Reports Stopped before Init has run.
    /// </summary>
    public PlaybackState PlaybackState => this.impl?.PlaybackState ?? PlaybackState.Stopped;
}
