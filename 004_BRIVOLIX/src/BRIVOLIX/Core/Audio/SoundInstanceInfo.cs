/*
 * Holds a sound's channel count and sample rate as an immutable pair with equality, hashing and
 * ordering. Ordering sorts by channel count first and by sample rate only among equal counts,
 * while equality needs both to match. The constructor stores the values as given.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Audio
{
    /// <summary>
    /// The format of a loaded sound: its channel count and sample rate (Hz).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SoundInstanceInfo : IEquatable<SoundInstanceInfo>, IStructuralEquatable, IComparable<SoundInstanceInfo>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _channels;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _sampleRate;

        /// <summary>
        /// No range checks are made: zero or negative values are stored as given.
        /// </summary>
        public SoundInstanceInfo(int channels, int sampleRate)
        {
            this._channels = channels;
            this._sampleRate = sampleRate;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public int channels
        {
            [DebuggerNonUserCode]
            get { return _channels; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public int sampleRate
        {
            [DebuggerNonUserCode]
            get { return _sampleRate; }
        }

        public int CompareTo(SoundInstanceInfo obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((object)(SoundInstanceInfo)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            SoundInstanceInfo that = (SoundInstanceInfo)obj;
            if (that == null) return 1;
            int c;
            // Channels decide the order first: (2, 44100) against (1, 48000) is positive because 2
            // > 1, whatever the rates.
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<int>(comp, _channels, that._channels);
            if (c != 0) return c;
            // Reached only on equal channel counts; for example, (2, 44100) against (2, 48000)
            // returns a negative value.
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<int>(comp, _sampleRate, that._sampleRate);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int h = 0;
            // Sample rate is mixed first and channels second. From h = 0, this line gives
            // -1640531527 plus the sample-rate hash, which the next line shifts left 6 and right 2
            // and adds to the channel hash.
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<int>(comp, _sampleRate) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<int>(comp, _channels) + ((h << 6) + (h >> 2)));
            return h;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is SoundInstanceInfo that && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<int>(comp, _channels, that._channels) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<int>(comp, _sampleRate, that._sampleRate);
        }

        public bool Equals(SoundInstanceInfo obj)
        {
            // Both fields must match, so two separate instances with equal values are equal, such
            // as new SoundInstanceInfo(2, 48000) made twice.
            return obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<int>(_channels, obj._channels) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<int>(_sampleRate, obj._sampleRate);
        }

        public sealed override bool Equals(object obj)
        {
            return obj is SoundInstanceInfo that && Equals(that);
        }
    }
}
