/*
 * Enumerates the audio back ends as four fixed instances, one per case, each carrying only a tag
 * from Tags. Comparison, equality and hashing all reduce to that tag, so order follows case order
 * and two references to the same case are equal. ToString gives the case name, and HostIdModule
 * builds on it: AllHostIds lists the cases in tag order, and NameAndIdClosure pairs each case with
 * its ToString text so hosts can be keyed by name.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace BRIVOLIX.Core.Audio
{
    /// <summary>
    /// The audio back ends a device can belong to. The name of a host is its case name.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class HostId : IEquatable<HostId>, IStructuralEquatable, IComparable<HostId>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Tag numbers per case. They match the values passed to the constructors below and the
        /// order CompareTo uses.
        /// </summary>
        public static class Tags
        {
            public const int AppleCoreAudio = 0;
            public const int WindowsWasapi = 1;
            public const int WindowsAsio = 2;
            public const int NullHost = 3;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Internal, so code outside the assembly gets hosts only through the four static
        /// properties and cannot make another tag.
        /// </summary>
        [DebuggerNonUserCode]
        internal HostId(int _tag)
        {
            this._tag = _tag;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get { return _tag; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly HostId _unique_AppleCoreAudio = new HostId(0);

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static HostId AppleCoreAudio
        {
            [DebuggerNonUserCode]
            get { return _unique_AppleCoreAudio; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly HostId _unique_WindowsWasapi = new HostId(1);

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static HostId WindowsWasapi
        {
            [DebuggerNonUserCode]
            get { return _unique_WindowsWasapi; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly HostId _unique_WindowsAsio = new HostId(2);

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static HostId WindowsAsio
        {
            [DebuggerNonUserCode]
            get { return _unique_WindowsAsio; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly HostId _unique_NullHost = new HostId(3);

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static HostId NullHost
        {
            [DebuggerNonUserCode]
            get { return _unique_NullHost; }
        }

        public override string ToString()
        {
            // Any tag other than 0, 1 or 2 falls to the default and prints as NullHost.
            switch (_tag)
            {
                case 0: return "AppleCoreAudio";
                case 1: return "WindowsWasapi";
                case 2: return "WindowsAsio";
                default: return "NullHost";
            }
        }

        public int CompareTo(HostId obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // A non-HostId argument throws InvalidCastException here. Null goes on and sorts below
            // any host.
            return CompareTo((object)(HostId)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            HostId that = (HostId)obj;
            if (that == null) return 1;
            // The tag difference gives the sign: WindowsAsio (2) against AppleCoreAudio (0)
            // returns 2, and the reverse returns -2. Tags span 0 to 3, so the subtraction cannot
            // overflow.
            if (_tag != that._tag) return _tag - that._tag;
            return 0;
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            // The tag itself is the hash, 0 to 3. This agrees with Equals, which also compares
            // tags only.
            return _tag;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is HostId that && _tag == that._tag;
        }

        public bool Equals(HostId obj)
        {
            return obj != null && _tag == obj._tag;
        }

        public sealed override bool Equals(object obj)
        {
            return obj is HostId that && Equals(that);
        }
    }

    /// <summary>
    /// AllHostIds is an expression-bodied property, so each read builds a new four-element list.
    /// The elements are the same singleton case instances every time.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class HostIdModule
    {
        /// <summary>
        /// Every host id, in case order.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Value)]
        public static FSharpList<HostId> AllHostIds =>
            FSharpList<HostId>.Cons(HostId.AppleCoreAudio, FSharpList<HostId>.Cons(HostId.WindowsWasapi, FSharpList<HostId>.Cons(HostId.WindowsAsio, FSharpList<HostId>.Cons(HostId.NullHost, FSharpList<HostId>.Empty))));

        /// <summary>
        /// Pairs a host id with its name, for lookups of hosts by name.
        /// </summary>
        [Serializable]
        internal sealed class NameAndIdClosure : FSharpFunc<HostId, Tuple<string, HostId>>
        {
            /// <summary>
            /// One shared closure object. It keeps no state, so a single instance serves every
            /// call.
            /// </summary>
            internal static readonly NameAndIdClosure Instance = new NameAndIdClosure();

            public override Tuple<string, HostId> Invoke(HostId hostId)
            {
                // The name comes from ToString, so WindowsWasapi yields ("WindowsWasapi",
                // WindowsWasapi). Changing a name in ToString changes the key a lookup must use.
                return new Tuple<string, HostId>(hostId.ToString(), hostId);
            }
        }
    }
}
