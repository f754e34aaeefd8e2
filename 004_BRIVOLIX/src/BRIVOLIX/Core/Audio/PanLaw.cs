/*
 * Lists five ways of dividing gain between the sides of a pan or crossfade. Each way is a single
 * shared instance that carries only a tag. Equality, hashing and ordering all work on the tag, so
 * laws sort in Tags order and two references to the same law are equal. Code that applies a law
 * tells the cases apart by Tag or by instance.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Audio
{
    /// <summary>
    /// How gain is shared between the two sides of a pan or crossfade.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class PanLaw : IEquatable<PanLaw>, IStructuralEquatable, IComparable<PanLaw>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Case numbers 0 to 4, in the order the static properties are declared. CompareTo and
        /// GetHashCode derive their results from these, so renumbering changes sort order and
        /// hashes.
        /// </summary>
        public static class Tags
        {
            public const int ConstantPower = 0;
            public const int Linear = 1;
            public const int LinearConstantPowerCompromise = 2;
            public const int InvConstantPower = 3;
            public const int InvLinearConstantPowerCompromise = 4;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Internal, so callers outside the assembly cannot make a tag beyond 0 to 4 and must use
        /// the five static properties.
        /// </summary>
        [DebuggerNonUserCode]
        internal PanLaw(int _tag)
        {
            this._tag = _tag;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get { return _tag; }
        }

        /// <summary>
        /// Each case is built once when the type is initialised and then reused, so ConstantPower
        /// returns the same object on every read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PanLaw _unique_ConstantPower = new PanLaw(0);

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static PanLaw ConstantPower
        {
            [DebuggerNonUserCode]
            get { return _unique_ConstantPower; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PanLaw _unique_Linear = new PanLaw(1);

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static PanLaw Linear
        {
            [DebuggerNonUserCode]
            get { return _unique_Linear; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PanLaw _unique_LinearConstantPowerCompromise = new PanLaw(2);

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static PanLaw LinearConstantPowerCompromise
        {
            [DebuggerNonUserCode]
            get { return _unique_LinearConstantPowerCompromise; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PanLaw _unique_InvConstantPower = new PanLaw(3);

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static PanLaw InvConstantPower
        {
            [DebuggerNonUserCode]
            get { return _unique_InvConstantPower; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly PanLaw _unique_InvLinearConstantPowerCompromise = new PanLaw(4);

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static PanLaw InvLinearConstantPowerCompromise
        {
            [DebuggerNonUserCode]
            get { return _unique_InvLinearConstantPowerCompromise; }
        }

        public int CompareTo(PanLaw obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // An argument of another type throws InvalidCastException here. Null passes through
            // and is treated as smaller.
            return CompareTo((object)(PanLaw)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            PanLaw that = (PanLaw)obj;
            if (that == null) return 1;
            // The sign is the tag difference: Linear (1) against InvConstantPower (3) gives -2, so
            // Linear sorts first.
            if (_tag != that._tag) return _tag - that._tag;
            return 0;
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            // Returns the tag, 0 to 4, so each law hashes to a distinct value and the comparer
            // argument goes unused.
            return _tag;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Matches on the tag alone. The comparer is not consulted, since there are no fields
            // to compare.
            return obj is PanLaw that && _tag == that._tag;
        }

        public bool Equals(PanLaw obj)
        {
            return obj != null && _tag == obj._tag;
        }

        public sealed override bool Equals(object obj)
        {
            return obj is PanLaw that && Equals(that);
        }
    }
}
