/*
 * Describes the app's OSC network settings. OscProtocol chooses UDP or TCP, OscConnection adds an
 * enabled flag, a host and a port, and NetworkPatch pairs one connection for sending with one for
 * receiving. All three types are immutable and get structural equality, hashing and ordering.
 * These walk their fields in declaration order, with NetworkPatch deferring to OscConnection and
 * OscConnection deferring to OscProtocol. NetworkPatchModule.init builds the patch that new
 * sessions start from.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Remoting
{
    /// <summary>
    /// The transport of an OSC connection.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class OscProtocol : IEquatable<OscProtocol>, IStructuralEquatable, IComparable<OscProtocol>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// These values are stored in _tag; UDP is 0 and TCP is 1, which also fixes the order
        /// CompareTo gives.
        /// </summary>
        public static class Tags
        {
            public const int UDP = 0;
            public const int TCP = 1;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// The internal constructor means code outside the assembly only ever sees the two shared
        /// instances.
        /// </summary>
        [DebuggerNonUserCode]
        internal OscProtocol(int _tag)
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
        /// Each case is one shared object, so every UDP value is reference-equal to every other.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly OscProtocol _unique_UDP = new OscProtocol(0);

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static OscProtocol UDP
        {
            [DebuggerNonUserCode]
            get { return _unique_UDP; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly OscProtocol _unique_TCP = new OscProtocol(1);

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static OscProtocol TCP
        {
            [DebuggerNonUserCode]
            get { return _unique_TCP; }
        }

        /// <summary>
        /// A tag test; a value that is not TCP is UDP, because only two tags exist.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsTCP
        {
            [DebuggerNonUserCode]
            get { return _tag == 1; }
        }

        public int CompareTo(OscProtocol obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((object)(OscProtocol)obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Orders by tag difference: UDP against TCP gives 0 - 1 = -1, so UDP sorts first, and
        /// equal tags give 0.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            // A non-OscProtocol argument throws InvalidCastException here, while null yields 1.
            OscProtocol that = (OscProtocol)obj;
            if (that == null) return 1;
            if (_tag != that._tag) return _tag - that._tag;
            return 0;
        }

        /// <summary>
        /// The tag alone identifies the case, so the hash is just the tag (0 or 1) and the comparer
        /// is ignored.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            return _tag;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Null or another type gives false, because the type pattern fails before the tags are
            // read.
            return obj is OscProtocol that && _tag == that._tag;
        }

        public bool Equals(OscProtocol obj)
        {
            return obj != null && _tag == obj._tag;
        }

        public sealed override bool Equals(object obj)
        {
            return obj is OscProtocol that && Equals(that);
        }
    }

    /// <summary>
    /// Where OSC messages are sent to, or received on.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class OscConnection : IEquatable<OscConnection>, IStructuralEquatable, IComparable<OscConnection>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Backing field for enabled; in CompareTo it is the first key, and disabled orders before
        /// enabled.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool _enabled;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly OscProtocol _protocol;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _host;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _port;

        /// <summary>
        /// Stores the values unchecked: any int is accepted as port and any string, including null,
        /// as host.
        /// </summary>
        public OscConnection(bool enabled, OscProtocol protocol, string host, int port)
        {
            this._enabled = enabled;
            this._protocol = protocol;
            this._host = host;
            this._port = port;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public bool enabled
        {
            [DebuggerNonUserCode]
            get { return _enabled; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public OscProtocol protocol
        {
            [DebuggerNonUserCode]
            get { return _protocol; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string host
        {
            [DebuggerNonUserCode]
            get { return _host; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public int port
        {
            [DebuggerNonUserCode]
            get { return _port; }
        }

        public int CompareTo(OscConnection obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((object)(OscConnection)obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Compares enabled, then protocol, then host, then port, and stops at the first
        /// difference. Example: init's two connections tie on the first three fields, and 8000
        /// against 9000 makes the send connection order first.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            OscConnection that = (OscConnection)obj;
            if (that == null) return 1;
            int c;
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<bool>(comp, _enabled, that._enabled);
            if (c != 0) return c;
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<OscProtocol>(comp, _protocol, that._protocol);
            if (c != 0) return c;
            // F#'s generic comparison of strings is ordinal, so host names order by character code
            // and are case-sensitive.
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<string>(comp, _host, that._host);
            if (c != 0) return c;
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<int>(comp, _port, that._port);
        }

        /// <summary>
        /// Mixes field hashes from the last field to the first, each step being h = constant +
        /// (fieldHash + (h &lt;&lt; 6) + (h &gt;&gt; 2)). Starting from 0, port is folded in first
        /// and enabled last.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int h = 0;
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<int>(comp, _port) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<string>(comp, _host) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<OscProtocol>(comp, _protocol) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<bool>(comp, _enabled) + ((h << 6) + (h >> 2)));
            return h;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Equal only when all four fields match under the supplied comparer; evaluation stops
            // at the first mismatch.
            return obj is OscConnection that && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<bool>(comp, _enabled, that._enabled) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<OscProtocol>(comp, _protocol, that._protocol) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<string>(comp, _host, that._host) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<int>(comp, _port, that._port);
        }

        public bool Equals(OscConnection obj)
        {
            // The typed form checks null first and then the same four fields, without a comparer.
            return obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<bool>(_enabled, obj._enabled) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<OscProtocol>(_protocol, obj._protocol) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<string>(_host, obj._host) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<int>(_port, obj._port);
        }

        public sealed override bool Equals(object obj)
        {
            return obj is OscConnection that && Equals(that);
        }
    }

    /// <summary>
    /// The app's OSC connections: one to send messages on, one to receive them on.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class NetworkPatch : IEquatable<NetworkPatch>, IStructuralEquatable, IComparable<NetworkPatch>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Both connections are OscConnection values; NetworkPatch compares, hashes and equates
        /// them through OscConnection's members.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly OscConnection _sendConnection;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly OscConnection _receiveConnection;

        /// <summary>
        /// Keeps the two connections as given, with no check that they differ or that either is
        /// enabled.
        /// </summary>
        public NetworkPatch(OscConnection sendConnection, OscConnection receiveConnection)
        {
            this._sendConnection = sendConnection;
            this._receiveConnection = receiveConnection;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public OscConnection sendConnection
        {
            [DebuggerNonUserCode]
            get { return _sendConnection; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public OscConnection receiveConnection
        {
            [DebuggerNonUserCode]
            get { return _receiveConnection; }
        }

        public int CompareTo(NetworkPatch obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((object)(NetworkPatch)obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// The send connection decides first, and the receive connection matters only when the send
        /// connections compare equal.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            NetworkPatch that = (NetworkPatch)obj;
            if (that == null) return 1;
            int c;
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<OscConnection>(comp, _sendConnection, that._sendConnection);
            if (c != 0) return c;
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<OscConnection>(comp, _receiveConnection, that._receiveConnection);
        }

        /// <summary>
        /// Hashes the receive connection first and the send connection second, so swapping the two
        /// connections generally changes the hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int h = 0;
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<OscConnection>(comp, _receiveConnection) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<OscConnection>(comp, _sendConnection) + ((h << 6) + (h >> 2)));
            return h;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Requires both connections to be equal; the send side is checked first.
            return obj is NetworkPatch that && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<OscConnection>(comp, _sendConnection, that._sendConnection) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<OscConnection>(comp, _receiveConnection, that._receiveConnection);
        }

        public bool Equals(NetworkPatch obj)
        {
            return obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<OscConnection>(_sendConnection, obj._sendConnection) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<OscConnection>(_receiveConnection, obj._receiveConnection);
        }

        public sealed override bool Equals(object obj)
        {
            return obj is NetworkPatch that && Equals(that);
        }
    }

    /// <summary>
    /// Holds the functions that go with NetworkPatch, here only the default value.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class NetworkPatchModule
    {
        /// <summary>
        /// The patch a new session starts from: both connections off, UDP on the local machine.
        /// </summary>
        public static NetworkPatch init()
        {
            return new NetworkPatch(new OscConnection(false, OscProtocol.UDP, "127.0.0.1", 8000), new OscConnection(false, OscProtocol.UDP, "127.0.0.1", 9000));
        }
    }
}
