/*
 * Bundles the audio operations as nine function-valued fields, each set once by the constructor
 * and exposed through a read-only property, so an implementation is supplied simply by passing
 * functions in. Every operation returns an F# async; createRenderer, loadSound, sendCommands and
 * readSoundInstanceInfo report failure through an FSharpResult whose error side is
 * ErrorMessage<string>, while broadcast, setOutputDevice and the three device and host queries
 * return plain values. The AudioRendererId from createRenderer is the key that loadSound,
 * setOutputDevice and readSoundInstanceInfo take, and readSoundInstanceInfo takes the same
 * renderer and Guid pair that loadSound is given.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Audio;

namespace BRIVOLIX.Core.Remoting
{
    /// <summary>
    /// The audio API the UI calls: renderers, sounds, commands and devices.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class IAudioApi
    {
        /// <summary>
        /// Takes the output device and the initial track levels as one tuple and yields, on
        /// success, the renderer id that the renderer-scoped operations need.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Tuple<AudioDeviceId, PackedChannelMap<double>>, FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>> _createRenderer;

        /// <summary>
        /// The tuple holds the renderer, the Guid that names the sound instance, and the file
        /// string, in that order.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Tuple<AudioRendererId, Guid, string>, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> _loadSound;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<FSharpList<AudioCommand>, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> _sendCommands;

        /// <summary>
        /// Its async yields only Unit, so the caller gets no Result to check for a renderer that
        /// failed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<FSharpList<AudioRendererCommand>, FSharpAsync<Unit>> _broadcast;

        /// <summary>
        /// From C#, the Unit argument of this and the next two functions is passed as null, the
        /// runtime value of F# unit.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<FSharpList<AudioDevice>>> _getDevices;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<HostId>> _getDefaultHost;

        /// <summary>
        /// The async result may be None, which is null at runtime, so check it before reading
        /// Value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<FSharpOption<AudioDevice>>> _getDefaultDevice;

        /// <summary>
        /// Invoke the outer function with the renderer to get a function, then Invoke that with the
        /// device, or call FSharpFunc.InvokeFast with both at once.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<AudioRendererId, FSharpFunc<AudioDeviceId, FSharpAsync<Unit>>> _setOutputDevice;

        /// <summary>
        /// Yields the SoundInstanceInfo for one renderer and sound Guid, or an ErrorMessage when
        /// that pair cannot be read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Tuple<AudioRendererId, Guid>, FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>> _readSoundInstanceInfo;

        /// <summary>
        /// Keeps every function as passed, without null checks; a missing function shows up only
        /// when its property is invoked, as a NullReferenceException.
        /// </summary>
        public IAudioApi(
            FSharpFunc<Tuple<AudioDeviceId, PackedChannelMap<double>>, FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>> createRenderer,
            FSharpFunc<Tuple<AudioRendererId, Guid, string>, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> loadSound,
            FSharpFunc<FSharpList<AudioCommand>, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> sendCommands,
            FSharpFunc<FSharpList<AudioRendererCommand>, FSharpAsync<Unit>> broadcast,
            FSharpFunc<Unit, FSharpAsync<FSharpList<AudioDevice>>> getDevices,
            FSharpFunc<Unit, FSharpAsync<HostId>> getDefaultHost,
            FSharpFunc<Unit, FSharpAsync<FSharpOption<AudioDevice>>> getDefaultDevice,
            FSharpFunc<AudioRendererId, FSharpFunc<AudioDeviceId, FSharpAsync<Unit>>> setOutputDevice,
            FSharpFunc<Tuple<AudioRendererId, Guid>, FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>> readSoundInstanceInfo)
        {
            this._createRenderer = createRenderer;
            this._loadSound = loadSound;
            this._sendCommands = sendCommands;
            this._broadcast = broadcast;
            this._getDevices = getDevices;
            this._getDefaultHost = getDefaultHost;
            this._getDefaultDevice = getDefaultDevice;
            this._setOutputDevice = setOutputDevice;
            this._readSoundInstanceInfo = readSoundInstanceInfo;
        }

        /// <summary>
        /// Creates a renderer on an output device with initial track levels.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpFunc<Tuple<AudioDeviceId, PackedChannelMap<double>>, FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>> createRenderer
        {
            [DebuggerNonUserCode]
            get { return _createRenderer; }
        }

        /// <summary>
        /// Loads a sound file into a renderer as the sound instance with the given id.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpFunc<Tuple<AudioRendererId, Guid, string>, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> loadSound
        {
            [DebuggerNonUserCode]
            get { return _loadSound; }
        }

        /// <summary>
        /// Sends renderer commands and OSC messages, in order.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpFunc<FSharpList<AudioCommand>, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> sendCommands
        {
            // A single list carries both kinds of command, and the async yields one Result for the
            // whole list rather than one per command.
            [DebuggerNonUserCode]
            get { return _sendCommands; }
        }

        /// <summary>
        /// Sends the same renderer commands to every renderer.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpFunc<FSharpList<AudioRendererCommand>, FSharpAsync<Unit>> broadcast
        {
            [DebuggerNonUserCode]
            get { return _broadcast; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpFunc<Unit, FSharpAsync<FSharpList<AudioDevice>>> getDevices
        {
            [DebuggerNonUserCode]
            get { return _getDevices; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpFunc<Unit, FSharpAsync<HostId>> getDefaultHost
        {
            [DebuggerNonUserCode]
            get { return _getDefaultHost; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public FSharpFunc<Unit, FSharpAsync<FSharpOption<AudioDevice>>> getDefaultDevice
        {
            [DebuggerNonUserCode]
            get { return _getDefaultDevice; }
        }

        /// <summary>
        /// Moves a renderer to another output device (curried: renderer, then device).
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public FSharpFunc<AudioRendererId, FSharpFunc<AudioDeviceId, FSharpAsync<Unit>>> setOutputDevice
        {
            [DebuggerNonUserCode]
            get { return _setOutputDevice; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 8)]
        public FSharpFunc<Tuple<AudioRendererId, Guid>, FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>> readSoundInstanceInfo
        {
            [DebuggerNonUserCode]
            get { return _readSoundInstanceInfo; }
        }
    }
}
