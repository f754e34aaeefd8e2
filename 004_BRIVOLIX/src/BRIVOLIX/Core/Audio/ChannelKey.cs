/*
 * Holds either a track channel number or the master bus, told apart by a tag: 0 for a channel
 * built by NewChannel, 1 for Master.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Audio
{
    /// <summary>
    /// Names one channel of a track by its zero-based index, or the master bus.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class ChannelKey
    {
        /// <summary>
        /// 0 means a channel and 1 the master bus; IsChannel and Tag read it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int item;

        [DebuggerNonUserCode]
        internal ChannelKey(int _tag, int item)
        {
            this._tag = _tag;
            this.item = item;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get { return _tag; }
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static ChannelKey NewChannel(int item)
        {
            return new ChannelKey(0, item);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsChannel
        {
            [DebuggerNonUserCode]
            get { return _tag == 0; }
        }

        /// <summary>
        /// One shared instance serves every use of Master. Its item is 0 only to fill the field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ChannelKey _unique_Master = new ChannelKey(1, default(int));

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static ChannelKey Master
        {
            [DebuggerNonUserCode]
            get { return _unique_Master; }
        }

        /// <summary>
        /// Returns the channel index for a channel. For Master it returns 0, the same as channel 0,
        /// so check IsChannel first.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public int Item
        {
            [DebuggerNonUserCode]
            get { return item; }
        }
    }
}
