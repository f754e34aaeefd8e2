/*
 * Groups the five API implementations the UI server serves into one record. The constructor takes
 * each implementation once and stores it in a readonly field, and a read-only property of the same
 * name hands it back. The CompilationMapping field indexes 0 to 4 fix the record's field order,
 * which follows the constructor's parameter order. UIRunner beside it holds no members.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Remoting;

namespace BRIVOLIX.Core.UIServer
{
    /// <summary>
    /// The APIs the UI server exposes, each served by UIServer.app under its own record type's
    /// routes.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AppApi
    {
        /// <summary>
        /// The backing fields are hidden from the debugger so only the properties show, and each
        /// one is written once, in the constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly IGlobalsApi _globalsApi;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly IStateApi _stateApi;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly INetworkPatchApi _networkPatchApi;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly IAudioApi _audioApi;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly ILicenseApi _licenseApi;

        /// <summary>
        /// Nothing is checked here: a null implementation is stored as given and later returned by
        /// its property.
        /// </summary>
        public AppApi(IGlobalsApi globalsApi, IStateApi stateApi, INetworkPatchApi networkPatchApi, IAudioApi audioApi, ILicenseApi licenseApi)
        {
            this._globalsApi = globalsApi;
            this._stateApi = stateApi;
            this._networkPatchApi = networkPatchApi;
            this._audioApi = audioApi;
            this._licenseApi = licenseApi;
        }

        /// <summary>
        /// Field index 0 marks globalsApi as the record's first field, and the other properties
        /// follow as 1 to 4.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public IGlobalsApi globalsApi
        {
            [DebuggerNonUserCode]
            get { return _globalsApi; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public IStateApi stateApi
        {
            [DebuggerNonUserCode]
            get { return _stateApi; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public INetworkPatchApi networkPatchApi
        {
            [DebuggerNonUserCode]
            get { return _networkPatchApi; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public IAudioApi audioApi
        {
            [DebuggerNonUserCode]
            get { return _audioApi; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public ILicenseApi licenseApi
        {
            [DebuggerNonUserCode]
            get { return _licenseApi; }
        }
    }

    /// <summary>
    /// The category the runner logs under.
    /// </summary>
    [Serializable]
    public sealed class UIRunner
    {
    }
}
