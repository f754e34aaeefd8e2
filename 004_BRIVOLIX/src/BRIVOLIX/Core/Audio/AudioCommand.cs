/*
 * Models the two commands the UI side issues as a closed tagged union: an abstract base holds an
 * integer tag, and one nested subclass per case carries that case's payload. Every constructor is
 * internal, so values come only from the static New* factories. Readers test Tag against the Tags
 * constants, or type-test the subclass, and then read that case's properties. The renderer case
 * bundles an ordered F# list of AudioRendererCommand values with the AudioRendererId they are
 * meant for.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace BRIVOLIX.Core.Audio
{
    /// <summary>
    /// A command the UI sends: an OSC message to send after its predelay (milliseconds), or commands
    /// for one renderer.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract partial class AudioCommand
    {
        /// <summary>
        /// Each constant must equal the number the matching subclass passes to the base
        /// constructor, or a switch on Tag picks the wrong case.
        /// </summary>
        public static class Tags
        {
            public const int SendOscMessage = 0;
            public const int AudioRendererCommands = 1;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Only the case subclasses call this, and nothing writes the tag afterwards, so a value's
        /// case is fixed for its whole lifetime.
        /// </summary>
        [DebuggerNonUserCode]
        internal AudioCommand(int _tag)
        {
            this._tag = _tag;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get { return _tag; }
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AudioCommand NewSendOscMessage(double _predelay, global::FSharp.Osc.OscMessage item2)
        {
            return new SendOscMessage(_predelay, item2);
        }

        /// <summary>
        /// True only for tag 0; to test for the renderer case, compare Tag with
        /// Tags.AudioRendererCommands.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsSendOscMessage
        {
            [DebuggerNonUserCode]
            get { return _tag == 0; }
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AudioCommand NewAudioRendererCommands(AudioRendererId item1, FSharpList<AudioRendererCommand> item2)
        {
            return new AudioRendererCommands(item1, item2);
        }

        [Serializable]
        public class SendOscMessage : AudioCommand
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly double _predelay;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly global::FSharp.Osc.OscMessage item2;

            /// <summary>
            /// The predelay is stored as given; nothing here checks that it is finite or
            /// non-negative.
            /// </summary>
            [DebuggerNonUserCode]
            internal SendOscMessage(double _predelay, global::FSharp.Osc.OscMessage item2) : base(0)
            {
                this._predelay = _predelay;
                this.item2 = item2;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public double predelay
            {
                [DebuggerNonUserCode]
                get { return _predelay; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
            public global::FSharp.Osc.OscMessage Item2
            {
                [DebuggerNonUserCode]
                get { return item2; }
            }
        }

        [Serializable]
        public class AudioRendererCommands : AudioCommand
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AudioRendererId item1;

            /// <summary>
            /// An immutable F# list, which may be empty, in which case the command carries no
            /// renderer commands at all.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpList<AudioRendererCommand> item2;

            [DebuggerNonUserCode]
            internal AudioRendererCommands(AudioRendererId item1, FSharpList<AudioRendererCommand> item2) : base(1)
            {
                this.item1 = item1;
                this.item2 = item2;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public AudioRendererId Item1
            {
                [DebuggerNonUserCode]
                get { return item1; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
            public FSharpList<AudioRendererCommand> Item2
            {
                [DebuggerNonUserCode]
                get { return item2; }
            }
        }
    }
}
