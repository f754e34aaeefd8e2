using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Linq;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Audio
{
	/// <summary>
	/// The audio hosts the program can use, one of them the default, found by their ids.
	/// </summary>
	[Serializable]
	public sealed class AudioHostProvider
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal readonly IAudioHost defaultHost;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal readonly FSharpList<IAudioHost> hosts;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal readonly FSharpMap<HostId, IAudioHost> hostsById;

		public AudioHostProvider(IAudioHost defaultHost, FSharpList<IAudioHost> hosts)
		{
			this.defaultHost = defaultHost;
			this.hosts = hosts;
			this.hostsById = MapModule.OfSeq(hosts.Select(host => Tuple.Create(host.Id, host)));
		}

		/// <summary>
		/// Throws KeyNotFoundException for a host id the provider does not hold.
		/// </summary>
		public IAudioHost this[HostId hostId] => hostsById[hostId];

		public IAudioHost DefaultHost => defaultHost;

		/// <summary>
		/// Every host, the default first.
		/// </summary>
		public FSharpList<IAudioHost> Hosts => hosts;

		/// <summary>
		/// The default host's default output device.
		/// </summary>
		public IObservable<FSharpOption<AudioDevice>> DefaultDevice => defaultHost.DefaultDevice;

		/// <summary>
		/// The devices of all hosts in one list, in host order, anew whenever a host's list changes.
		/// </summary>
		public IObservable<FSharpList<AudioDevice>> Devices =>
			Observable.CombineLatest(hosts.Select(host => host.Devices)).Select(lists => ListModule.Concat(lists));
	}

	[CompilationMapping(SourceConstructFlags.Module)]
	public static class AudioHostProviderModule
	{
		/// <summary>
		/// The default host and the others; where two share an id, the indexer finds the later.
		/// </summary>
		public static AudioHostProvider ofSeq(IAudioHost defaultHost, IEnumerable<IAudioHost> otherHosts)
		{
			return new AudioHostProvider(defaultHost, FSharpList<IAudioHost>.Cons(defaultHost, ListModule.OfSeq(otherHosts)));
		}
	}
}
