/*
 * Describes output devices as hosts report them, as two immutable records with structural
 * equality, hashing and ordering. AudioDeviceId pairs a HostId with the host's own device string
 * and is the part to key on; AudioDevice adds the display name and channel count. Comparison goes
 * field by field in declaration order, while hashing folds the same fields in reverse order. Both
 * Equals overloads and GetHashCode agree, so either record can key a dictionary or set.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Audio
{
    /// <summary>
    /// Names an output device: the host it belongs to and the host's id for it.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AudioDeviceId : IEquatable<AudioDeviceId>, IStructuralEquatable, IComparable<AudioDeviceId>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly HostId _hostId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _deviceId;

        /// <summary>
        /// Both values are stored as given; a null deviceId is not rejected here.
        /// </summary>
        public AudioDeviceId(HostId hostId, string deviceId)
        {
            this._hostId = hostId;
            this._deviceId = deviceId;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public HostId hostId
        {
            [DebuggerNonUserCode]
            get { return _hostId; }
        }

        /// <summary>
        /// The host's own id of the device (on CoreAudio its UID).
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string deviceId
        {
            [DebuggerNonUserCode]
            get { return _deviceId; }
        }

        public int CompareTo(AudioDeviceId obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Casts first, so passing another type throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((object)(AudioDeviceId)obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Orders by hostId first, then by deviceId. F# generic comparison orders strings
        /// ordinally, so "B" sorts before "a". A null argument returns 1.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            AudioDeviceId that = (AudioDeviceId)obj;
            if (that == null) return 1;
            int c;
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<HostId>(comp, _hostId, that._hostId);
            if (c != 0) return c;
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<string>(comp, _deviceId, that._deviceId);
        }

        /// <summary>
        /// Worked through with C for the constant on each line: h = C + hash(deviceId), since both
        /// shifts of 0 are 0. Then h' = C + hash(hostId) + (h &lt;&lt; 6) + (h &gt;&gt; 2).
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int h = 0;
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<string>(comp, _deviceId) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<HostId>(comp, _hostId) + ((h << 6) + (h >> 2)));
            return h;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is AudioDeviceId that && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<HostId>(comp, _hostId, that._hostId) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<string>(comp, _deviceId, that._deviceId);
        }

        /// <summary>
        /// Equal only when both the host and the device string match, so the same device string
        /// under another host is a different device.
        /// </summary>
        public bool Equals(AudioDeviceId obj)
        {
            return obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<HostId>(_hostId, obj._hostId) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<string>(_deviceId, obj._deviceId);
        }

        /// <summary>
        /// Does the type test, then uses the typed Equals; null and other types give false.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            return obj is AudioDeviceId that && Equals(that);
        }
    }

    /// <summary>
    /// An output device as a host lists it.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AudioDevice : IEquatable<AudioDevice>, IStructuralEquatable, IComparable<AudioDevice>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AudioDeviceId _Id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _Name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _OutputChannels;

        /// <summary>
        /// OutputChannels is stored without a check, so zero or negative counts are accepted.
        /// </summary>
        public AudioDevice(AudioDeviceId Id, string Name, int OutputChannels)
        {
            this._Id = Id;
            this._Name = Name;
            this._OutputChannels = OutputChannels;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public AudioDeviceId Id
        {
            [DebuggerNonUserCode]
            get { return _Id; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string Name
        {
            [DebuggerNonUserCode]
            get { return _Name; }
        }

        /// <summary>
        /// Number of output channels the device has.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public int OutputChannels
        {
            [DebuggerNonUserCode]
            get { return _OutputChannels; }
        }

        public int CompareTo(AudioDevice obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Same cast rule as AudioDeviceId: another type throws, and null compares as smaller.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((object)(AudioDevice)obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Compares Id, then Name, then OutputChannels, and returns the first non-zero result. A
        /// sorted list of devices therefore groups by HostId first, because AudioDeviceId compares
        /// the host before the device string.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            AudioDevice that = (AudioDevice)obj;
            if (that == null) return 1;
            int c;
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<AudioDeviceId>(comp, _Id, that._Id);
            if (c != 0) return c;
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<string>(comp, _Name, that._Name);
            if (c != 0) return c;
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<int>(comp, _OutputChannels, that._OutputChannels);
        }

        /// <summary>
        /// Folds OutputChannels, then Name, then Id, mixing in the previous value at each step as
        /// AudioDeviceId does.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int h = 0;
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<int>(comp, _OutputChannels) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<string>(comp, _Name) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<AudioDeviceId>(comp, _Id) + ((h << 6) + (h >> 2)));
            return h;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is AudioDevice that && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<AudioDeviceId>(comp, _Id, that._Id) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<string>(comp, _Name, that._Name) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<int>(comp, _OutputChannels, that._OutputChannels);
        }

        /// <summary>
        /// Compares every field, so the same device listed again with a new name or channel count
        /// is not equal to the old record. To track a device across listings, match on Id instead.
        /// </summary>
        public bool Equals(AudioDevice obj)
        {
            return obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<AudioDeviceId>(_Id, obj._Id) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<string>(_Name, obj._Name) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<int>(_OutputChannels, obj._OutputChannels);
        }

        public sealed override bool Equals(object obj)
        {
            return obj is AudioDevice that && Equals(that);
        }
    }
}
