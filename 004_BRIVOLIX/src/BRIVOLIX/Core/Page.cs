/*
 * Represents the UI's pages as a field-less union: each of the five cases is one shared instance
 * holding a tag from 0 to 4, and equality, hashing and ordering read only that tag. Sort order
 * therefore follows declaration order: Landing, Project, About, NetworkPatch, Licenses.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core
{
    /// <summary>
    /// The pages of the UI; PageModule.toPage gives each one's route.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class Page : IEquatable<Page>, IStructuralEquatable, IComparable<Page>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// These constants equal the values the static instances are built with and that Tag
        /// returns, so a switch on Tag can use them.
        /// </summary>
        public static class Tags
        {
            public const int Landing = 0;
            public const int Project = 1;
            public const int About = 2;
            public const int NetworkPatch = 3;
            public const int Licenses = 4;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        [DebuggerNonUserCode]
        internal Page(int _tag)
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
        /// Built once per case during type initialisation, so each static property returns the same
        /// object every time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Page _unique_Landing = new Page(0);

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Page Landing
        {
            [DebuggerNonUserCode]
            get { return _unique_Landing; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Page _unique_Project = new Page(1);

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Page Project
        {
            [DebuggerNonUserCode]
            get { return _unique_Project; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Page _unique_About = new Page(2);

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static Page About
        {
            [DebuggerNonUserCode]
            get { return _unique_About; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Page _unique_NetworkPatch = new Page(3);

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static Page NetworkPatch
        {
            [DebuggerNonUserCode]
            get { return _unique_NetworkPatch; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Page _unique_Licenses = new Page(4);

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static Page Licenses
        {
            [DebuggerNonUserCode]
            get { return _unique_Licenses; }
        }

        public int CompareTo(Page obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // Casts before comparing, so an object of another type throws InvalidCastException
            // rather than returning a result.
            return CompareTo((object)(Page)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            Page that = (Page)obj;
            // A null other page ranks below any page.
            if (that == null) return 1;
            // The tag difference gives the ordering, e.g. About (2) against Landing (0) returns 2;
            // with tags 0 to 4 the subtraction stays small and cannot overflow.
            if (_tag != that._tag) return _tag - that._tag;
            return 0;
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            // The tag itself is the hash, so the comparer is unused and pages that are equal
            // always hash alike.
            return _tag;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Equal only to another Page with the same tag; null or any other type gives false,
            // and the comparer is ignored.
            return obj is Page that && _tag == that._tag;
        }

        public bool Equals(Page obj)
        {
            // A null argument gives false instead of throwing.
            return obj != null && _tag == obj._tag;
        }

        public sealed override bool Equals(object obj)
        {
            return obj is Page that && Equals(that);
        }
    }
}
