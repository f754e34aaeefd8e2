/*
 * Wraps a Guid as the identity of one renderer, with equality, hashing and ordering that all look
 * only at that Guid. create draws a new Guid on each call, while NewAudioRendererId wraps a Guid
 * the caller already holds. Two ids built from the same Guid are equal and hash alike even though
 * they are separate objects.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Audio
{
    /// <summary>
    /// Identifies a renderer (one track's output) created through the audio API.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class AudioRendererId : IEquatable<AudioRendererId>, IStructuralEquatable, IComparable<AudioRendererId>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The only state, and readonly, so an id keeps the same hash for its whole life, as a key
        /// in a dictionary or set needs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Guid item;

        [DebuggerNonUserCode]
        internal AudioRendererId(Guid item)
        {
            this.item = item;
        }

        /// <summary>
        /// Always 0, because there is a single case.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get { return 0; }
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AudioRendererId NewAudioRendererId(Guid item)
        {
            return new AudioRendererId(item);
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public Guid Item
        {
            [DebuggerNonUserCode]
            get { return item; }
        }

        /// <summary>
        /// A fresh id on every call.
        /// </summary>
        public static AudioRendererId create()
        {
            return NewAudioRendererId(Guid.NewGuid());
        }

        public int CompareTo(AudioRendererId obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // A non-null argument of another type throws InvalidCastException at the cast. Null
            // reaches the three-argument overload and compares as smaller.
            return CompareTo((object)(AudioRendererId)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            AudioRendererId that = (AudioRendererId)obj;
            if (that == null) return 1;
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Guid>(comp, this.item, that.item);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int h = 0;
            // With h starting at 0 the shift term is 0, so the result is -1640531527 plus the
            // Guid's hash. For example, a Guid hash of 5 gives -1640531522.
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Guid>(comp, this.item) + ((h << 6) + (h >> 2)));
            return h;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is AudioRendererId that && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Guid>(comp, this.item, that.item);
        }

        public bool Equals(AudioRendererId obj)
        {
            return obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Guid>(this.item, obj.item);
        }

        public sealed override bool Equals(object obj)
        {
            return obj is AudioRendererId that && Equals(that);
        }
    }
}
