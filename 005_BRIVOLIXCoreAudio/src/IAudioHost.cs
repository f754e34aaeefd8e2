/*
 * Contracts for an audio host that publishes observable device lists and builds renderers or wave
 * players for a device, and for a renderer driven by queued commands.
 */
using System;
using System.Threading;
using NAudio.Wave;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Audio
{
	public interface IAudioHost : IDisposable
	{
		HostId Id { get; }

		IObservable<FSharpList<AudioDevice>> Devices { get; }
		/// <summary>
		/// An empty option means no default device is currently published.
		/// </summary>
		IObservable<FSharpOption<AudioDevice>> DefaultDevice { get; }

		/// Bind the inner renderer to a device.
		IAudioRenderer CreateRenderer(SynchronizationContext audioThreadCtx, AudioDeviceId outputDevice, PackedChannelMap<double> initialLevels);

		/// <summary>
		/// Returns the matched device together with a player and a wave format as one tuple.
		/// </summary>
		Tuple<AudioDevice, IWavePlayer, WaveFormat> CreateWavePlayerForDevice(string deviceId);
	}

	public interface IAudioRenderer : IDisposable
	{
		void Enqueue(FSharpList<AudioRendererCommand> commands);

		void SetSoundInstanceFile(Guid soundInstanceId, string filePath);

		void SetOutputDevice(AudioDeviceId newOutputDevice);

		IObservable<AudioDevice> OutputDevice { get; }

		FSharpAsync<SoundInstanceInfo> ReadSoundInstanceInfo(Guid soundInstanceId);
	}
}
