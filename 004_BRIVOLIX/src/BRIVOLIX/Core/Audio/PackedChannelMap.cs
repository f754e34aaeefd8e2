/*
 * Holds one T for the master bus and an array of T for the channels, and gives the pair equality,
 * hashing and ordering over both fields. Comparison looks at master first and falls to the
 * channels only on a tie, while equality needs both to match. The array is stored as passed in and
 * returned as is by channels, so changes made through either reference show up in the map.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Audio
{
    /// <summary>
    /// A value for the master bus and one for each channel, e.g. the levels of a track.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class PackedChannelMap<T> : IEquatable<PackedChannelMap<T>>, IStructuralEquatable, IComparable<PackedChannelMap<T>>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly T _master;

        /// <summary>
        /// Shared with the caller, not copied. Changing its elements later changes the map's hash
        /// and equality, so leave it unchanged while the map sits in a hashed collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly T[] _channels;

        /// <summary>
        /// No checks are made: master may be any T and channels may be any length, including empty.
        /// </summary>
        public PackedChannelMap(T master, T[] channels)
        {
            this._master = master;
            this._channels = channels;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public T master
        {
            [DebuggerNonUserCode]
            get { return _master; }
        }

        /// <summary>
        /// One value per channel, by channel index.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public T[] channels
        {
            [DebuggerNonUserCode]
            get { return _channels; }
        }

        public int CompareTo(PackedChannelMap<T> obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((object)(PackedChannelMap<T>)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            PackedChannelMap<T> that = (PackedChannelMap<T>)obj;
            if (that == null) return 1;
            int c;
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<T>(comp, _master, that._master);
            if (c != 0) return c;
            // Reached only when the masters compare equal. The arrays are then compared through F#
            // generic comparison with the same comparer.
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<T[]>(comp, _channels, that._channels);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int h = 0;
            // Channels are mixed in first and master second, the reverse of the compare order.
            // With h at 0, this step gives -1640531527 plus the array hash, which the next line
            // shifts into its sum.
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<T[]>(comp, _channels) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<T>(comp, _master) + ((h << 6) + (h >> 2)));
            return h;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is PackedChannelMap<T> that && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<T>(comp, _master, that._master) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<T[]>(comp, _channels, that._channels);
        }

        public bool Equals(PackedChannelMap<T> obj)
        {
            return obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<T>(_master, obj._master) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<T[]>(_channels, obj._channels);
        }

        public sealed override bool Equals(object obj)
        {
            return obj is PackedChannelMap<T> that && Equals(that);
        }
    }
}
