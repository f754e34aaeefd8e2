/*
 * Plain record types carry the remoting contract between the UI and the server: Globals holds four
 * strings, and the two API records hold async functions that the server builds and the UI calls.
 * Each record is built once by its constructor and only read after that, through a getter per
 * field. Nothing runs when a record is built, because the API records only hold their functions.
 * The server side runs only when the UI invokes a function and the returned async is started. For
 * INetworkPatchApi, NetworkPatchApi.create builds every function over one patch mailbox, so calls
 * from different windows are handled one message at a time.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using static FSharp.Osc;

namespace BRIVOLIX.Core.Remoting
{
    /// <summary>
    /// Facts about the running program, read on every call.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Globals
    {
        /// <summary>
        /// The backing fields are readonly and hidden in the debugger. The constructor is the only
        /// place that sets them, so a Globals never changes after it is built.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _directorySeparator;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _appVersion;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _runtimeVersion;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _osVersion;

        /// <summary>
        /// Stores the four strings as given, with no check. A null or empty value passes through
        /// unchanged to its getter.
        /// </summary>
        public Globals(string directorySeparator, string appVersion, string runtimeVersion, string osVersion)
        {
            this._directorySeparator = directorySeparator;
            this._appVersion = appVersion;
            this._runtimeVersion = runtimeVersion;
            this._osVersion = osVersion;
        }

        /// <summary>
        /// The CompilationMapping Field indexes 0 to 3 give the record's field order, which follows
        /// the constructor's parameter order. A field added later needs the next index and a
        /// constructor parameter in the matching place.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string directorySeparator
        {
            [DebuggerNonUserCode]
            get { return _directorySeparator; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string appVersion
        {
            [DebuggerNonUserCode]
            get { return _appVersion; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string runtimeVersion
        {
            [DebuggerNonUserCode]
            get { return _runtimeVersion; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string osVersion
        {
            [DebuggerNonUserCode]
            get { return _osVersion; }
        }
    }

    /// <summary>
    /// The globals API the UI calls: the program's facts and the latest released version.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class IGlobalsApi
    {
        /// <summary>
        /// Only the functions are stored. Invoking getGlobals with unit gives a fresh async each
        /// time, and the values are produced when that async runs.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<Globals>> _getGlobals;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<string>> _getLatestReleasedVersion;

        /// <summary>
        /// Arguments are positional. getGlobals comes before getLatestReleasedVersion, matching
        /// Field indexes 0 and 1.
        /// </summary>
        public IGlobalsApi(FSharpFunc<Unit, FSharpAsync<Globals>> getGlobals, FSharpFunc<Unit, FSharpAsync<string>> getLatestReleasedVersion)
        {
            this._getGlobals = getGlobals;
            this._getLatestReleasedVersion = getLatestReleasedVersion;
        }

        /// <summary>
        /// Invoking this returns a cold async. Nothing is read until the caller starts or awaits
        /// it.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpFunc<Unit, FSharpAsync<Globals>> getGlobals
        {
            [DebuggerNonUserCode]
            get { return _getGlobals; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpFunc<Unit, FSharpAsync<string>> getLatestReleasedVersion
        {
            [DebuggerNonUserCode]
            get { return _getLatestReleasedVersion; }
        }
    }

    /// <summary>
    /// The network patch API: OSC messages out to the patch's send connection, and the patch
    /// itself (its send and receive connections).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class INetworkPatchApi
    {
        /// <summary>
        /// Each tuple pairs a delay with a message, and the list is sent in its given order. An
        /// empty list gives an async that sends nothing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<FSharpList<Tuple<double, OscMessage>>, FSharpAsync<Unit>> _SendOscMessages;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<NetworkPatch>> _GetPatch;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<NetworkPatch, FSharpAsync<Unit>> _SetPatch;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<OscConnection, FSharpAsync<Unit>> _SetSendConnection;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<OscConnection, FSharpAsync<Unit>> _SetReceiveConnection;

        /// <summary>
        /// NetworkPatchApi.create passes the five functions by position in exactly this order.
        /// SetSendConnection and SetReceiveConnection have the same type, so swapping them still
        /// compiles but sends each change to the other connection.
        /// </summary>
        public INetworkPatchApi(
            FSharpFunc<FSharpList<Tuple<double, OscMessage>>, FSharpAsync<Unit>> SendOscMessages,
            FSharpFunc<Unit, FSharpAsync<NetworkPatch>> GetPatch,
            FSharpFunc<NetworkPatch, FSharpAsync<Unit>> SetPatch,
            FSharpFunc<OscConnection, FSharpAsync<Unit>> SetSendConnection,
            FSharpFunc<OscConnection, FSharpAsync<Unit>> SetReceiveConnection)
        {
            this._SendOscMessages = SendOscMessages;
            this._GetPatch = GetPatch;
            this._SetPatch = SetPatch;
            this._SetSendConnection = SetSendConnection;
            this._SetReceiveConnection = SetReceiveConnection;
        }

        /// <summary>
        /// Sends the messages, each after its predelay in milliseconds, to the send connection
        /// (nothing when it is disabled).
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpFunc<FSharpList<Tuple<double, OscMessage>>, FSharpAsync<Unit>> SendOscMessages
        {
            [DebuggerNonUserCode]
            get { return _SendOscMessages; }
        }

        /// <summary>
        /// Takes unit and answers the patch the patch mailbox holds when the async runs. A later
        /// set can change the patch the next call returns.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpFunc<Unit, FSharpAsync<NetworkPatch>> GetPatch
        {
            [DebuggerNonUserCode]
            get { return _GetPatch; }
        }

        /// <summary>
        /// The returned async completes through the patch mailbox. Calls made while another change
        /// is pending are handled after it, not alongside it.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpFunc<NetworkPatch, FSharpAsync<Unit>> SetPatch
        {
            [DebuggerNonUserCode]
            get { return _SetPatch; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpFunc<OscConnection, FSharpAsync<Unit>> SetSendConnection
        {
            [DebuggerNonUserCode]
            get { return _SetSendConnection; }
        }

        /// <summary>
        /// Same type as SetSendConnection at Field index 3. Only the index and the constructor
        /// position tell the two apart.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpFunc<OscConnection, FSharpAsync<Unit>> SetReceiveConnection
        {
            [DebuggerNonUserCode]
            get { return _SetReceiveConnection; }
        }
    }
}
