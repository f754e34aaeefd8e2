/*
 * Defines the seven commands one renderer accepts as a tagged union: a base class with an integer
 * tag, a static factory per case, and nested subclasses that hold each payload. StartInstance,
 * StopInstance, FadeInstance and DevampInstance each wrap one AudioCommands record. UpdateInstance
 * pairs a target Guid with its UpdateSoundInstance, SetTrackLevels carries a level map, and Clear
 * has no payload. Clear is one shared instance of the base class itself, which is why the base is
 * not abstract; readers find the case by Tag and cast to the subclass to reach the payload.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Audio
{
    /// <summary>
    /// A command for one renderer; the renderer's sample provider switches on the tag.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class AudioRendererCommand
    {
        /// <summary>
        /// Each constant must match the number that the corresponding subclass, or the Clear
        /// singleton, passes to the base constructor; any switch on Tag relies on that match.
        /// </summary>
        public static class Tags
        {
            public const int StartInstance = 0;
            public const int UpdateInstance = 1;
            public const int StopInstance = 2;
            public const int FadeInstance = 3;
            public const int DevampInstance = 4;
            public const int SetTrackLevels = 5;
            public const int Clear = 6;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Internal, so values come only from the factories and from Clear, and the tag never
        /// changes afterwards.
        /// </summary>
        [DebuggerNonUserCode]
        internal AudioRendererCommand(int _tag)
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
        /// Inside this class the nested case classes hide the AudioCommands records of the same
        /// names, so the records must be written with the AudioCommands prefix, as here.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static AudioRendererCommand NewStartInstance(AudioCommands.StartInstance item)
        {
            return new StartInstance(item);
        }

        /// <summary>
        /// The record has no target of its own, so the Guid given here is the only thing that names
        /// which instance to update.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static AudioRendererCommand NewUpdateInstance(Guid _target, AudioCommands.UpdateSoundInstance item2)
        {
            return new UpdateInstance(_target, item2);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static AudioRendererCommand NewStopInstance(AudioCommands.StopInstance item)
        {
            return new StopInstance(item);
        }

        /// <summary>
        /// Here the case name (FadeInstance) differs from the record name (PackedFadeInstance),
        /// unlike the other wrapped cases.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static AudioRendererCommand NewFadeInstance(AudioCommands.PackedFadeInstance item)
        {
            return new FadeInstance(item);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static AudioRendererCommand NewDevampInstance(AudioCommands.DevampInstance item)
        {
            return new DevampInstance(item);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static AudioRendererCommand NewSetTrackLevels(PackedChannelMap<double> item)
        {
            return new SetTrackLevels(item);
        }

        /// <summary>
        /// True only for tag 5; test the other cases through Tag.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsSetTrackLevels
        {
            [DebuggerNonUserCode]
            get { return _tag == 5; }
        }

        /// <summary>
        /// Drops every loaded and playing instance and every pending command.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly AudioRendererCommand _unique_Clear = new AudioRendererCommand(6);

        /// <summary>
        /// Returns the same object every time within a process. A deserialized copy, however, is a
        /// new object with tag 6, so a check of Tag against Tags.Clear identifies Clear more
        /// reliably than a reference test.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
        public static AudioRendererCommand Clear
        {
            [DebuggerNonUserCode]
            get { return _unique_Clear; }
        }

        [Serializable]
        public class StartInstance : AudioRendererCommand
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AudioCommands.StartInstance item;

            [DebuggerNonUserCode]
            internal StartInstance(AudioCommands.StartInstance item) : base(0)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public AudioCommands.StartInstance Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class UpdateInstance : AudioRendererCommand
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Guid _target;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AudioCommands.UpdateSoundInstance item2;

            [DebuggerNonUserCode]
            internal UpdateInstance(Guid _target, AudioCommands.UpdateSoundInstance item2) : base(1)
            {
                this._target = _target;
                this.item2 = item2;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public Guid target
            {
                [DebuggerNonUserCode]
                get { return _target; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
            public AudioCommands.UpdateSoundInstance Item2
            {
                [DebuggerNonUserCode]
                get { return item2; }
            }
        }

        [Serializable]
        public class StopInstance : AudioRendererCommand
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AudioCommands.StopInstance item;

            /// <summary>
            /// Tag 2. The StopInstance and DevampInstance payloads have the same fields, so only
            /// the tag or the subclass tells a stop from a devamp.
            /// </summary>
            [DebuggerNonUserCode]
            internal StopInstance(AudioCommands.StopInstance item) : base(2)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public AudioCommands.StopInstance Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class FadeInstance : AudioRendererCommand
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AudioCommands.PackedFadeInstance item;

            [DebuggerNonUserCode]
            internal FadeInstance(AudioCommands.PackedFadeInstance item) : base(3)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
            public AudioCommands.PackedFadeInstance Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class DevampInstance : AudioRendererCommand
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AudioCommands.DevampInstance item;

            [DebuggerNonUserCode]
            internal DevampInstance(AudioCommands.DevampInstance item) : base(4)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
            public AudioCommands.DevampInstance Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class SetTrackLevels : AudioRendererCommand
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly PackedChannelMap<double> item;

            [DebuggerNonUserCode]
            internal SetTrackLevels(PackedChannelMap<double> item) : base(5)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
            public PackedChannelMap<double> Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }
    }
}
