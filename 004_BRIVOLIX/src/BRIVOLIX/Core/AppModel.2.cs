/*
 * Gives two tagged unions inside AppModel their ordering, hashing, equality and text formatting:
 * DragSrc, whose cases carry an AppModel.AudioEventDragSrc, a Trigger or a PaneIndexPair, and
 * TrackMsg, whose cases carry an AudioDeviceId or a PackedChannelMap of levels. Every comparison
 * orders by case tag first and only looks at payloads when the tags match. Hashes combine a
 * per-tag offset with the payload hash and a fixed constant. The overloads that take an IComparer
 * or IEqualityComparer pass it on to the payloads, while the plain overloads use F# generic
 * defaults.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Audio;

namespace BRIVOLIX.Core;

public static partial class AppModel
{
    public partial class DragSrc : IEquatable<DragSrc>, IStructuralEquatable, IComparable<DragSrc>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Reads the tag fixed by each subclass constructor: 0 for AudioEventDragSrc, 1 for
        /// NewAudioEvent, 3 for MovePanel.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag => _tag;

        /// <summary>
        /// Called through the DebuggerDisplay attribute on the subclasses and formats the value
        /// with F# structured printing.
        /// </summary>
        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<DragSrc, string>>(
                new PrintfFormat<FSharpFunc<DragSrc, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<DragSrc, string>>(
                new PrintfFormat<FSharpFunc<DragSrc, string>, Unit, string, string, DragSrc>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Uses F# GenericComparer, so nested payloads are compared with the default generic
        /// ordering.
        /// </summary>
        public int CompareTo(DragSrc obj)
        {
            return CompareTo(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // A non-null argument that is not a DragSrc makes the cast throw. A null argument
            // passes the cast and is then handled by the null rule below.
            return CompareTo((DragSrc)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            return CompareTo((DragSrc)obj, comp);
        }

        private int CompareTo(DragSrc other, IComparer comp)
        {
            // A non-null value always sorts after null.
            if (other == null)
            {
                return 1;
            }

            int thisTag = _tag;
            int otherTag = other._tag;
            if (thisTag != otherTag)
            {
                // Different cases order by tag alone. For example, a MovePanel (3) against an
                // AudioEventDragSrc (0) returns 3, which is positive.
                return thisTag - otherTag;
            }

            // Both tags are equal here, so casting other to this value's subclass cannot fail.
            switch (Tag)
            {
                case 0:
                    return ((AudioEventDragSrc)this).item.CompareTo((object)((AudioEventDragSrc)other).item, comp);
                case 1:
                    return ((NewAudioEvent)this).item.CompareTo((object)((NewAudioEvent)other).item, comp);
                case 3:
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<PaneIndexPair<PaneId, int>>(
                        comp, ((MovePanel)this).item, ((MovePanel)other).item);
                // A tag other than 0, 1 or 3 carries no payload in this code, so two values with
                // that tag compare as equal.
                default:
                    return 0;
            }
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int hash;
            switch (Tag)
            {
                case 0:
                    hash = 0;
                    // The tag is mixed in as (tag << 6) + (tag >> 2). Tag 0 adds 0, tag 1 adds 64
                    // and tag 3 adds 192, each on top of -1640531527 plus the payload hash.
                    return -1640531527 + (((AudioEventDragSrc)this).item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                case 1:
                    hash = 1;
                    return -1640531527 + (((NewAudioEvent)this).item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                case 3:
                    hash = 3;
                    return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<PaneIndexPair<PaneId, int>>(
                        comp, ((MovePanel)this).item) + ((hash << 6) + (hash >> 2)));
                default:
                    // A case with no payload hashes to its bare tag, which matches the equality
                    // rule that treats such values as equal.
                    return _tag;
            }
        }

        /// <summary>
        /// Uses F# GenericEqualityComparer as the default comparer, so callers that do not pass a
        /// comparer still get structural hashing of payloads.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            DragSrc other = obj as DragSrc;
            // A non-DragSrc object, null, or a different case is never equal, so the casts below
            // are safe.
            if (other == null || _tag != other._tag)
            {
                return false;
            }

            switch (Tag)
            {
                case 0:
                    return ((AudioEventDragSrc)this).item.Equals((object)((AudioEventDragSrc)other).item, comp);
                case 1:
                    return ((NewAudioEvent)this).item.Equals((object)((NewAudioEvent)other).item, comp);
                case 3:
                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<PaneIndexPair<PaneId, int>>(
                        comp, ((MovePanel)this).item, ((MovePanel)other).item);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Compares payloads with their own Equals, without a comparer. For MovePanel it uses F# ER
        /// generic equality.
        /// </summary>
        public bool Equals(DragSrc obj)
        {
            if (obj == null || _tag != obj._tag)
            {
                return false;
            }

            switch (Tag)
            {
                case 0:
                    return ((AudioEventDragSrc)this).item.Equals(((AudioEventDragSrc)obj).item);
                case 1:
                    return ((NewAudioEvent)this).item.Equals(((NewAudioEvent)obj).item);
                case 3:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<PaneIndexPair<PaneId, int>>(
                        ((MovePanel)this).item, ((MovePanel)obj).item);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Routes to the typed Equals, so GetHashCode and Equals(object) both follow structural
        /// rules.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            DragSrc other = obj as DragSrc;
            if (other != null)
            {
                return Equals(other);
            }
            return false;
        }

        [Serializable]
        [DebuggerTypeProxy(typeof(AudioEventDragSrcDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class AudioEventDragSrc : DragSrc
        {
            /// <summary>
            /// Holds the payload, and the equality, hashing and comparison code reads it directly.
            /// </summary>
            internal readonly AppModel.AudioEventDragSrc item;

            /// <summary>
            /// The internal constructor means only this assembly can build the case, and base(0)
            /// fixes its tag.
            /// </summary>
            internal AudioEventDragSrc(AppModel.AudioEventDragSrc item) : base(0)
            {
                this.item = item;
            }

            public AppModel.AudioEventDragSrc Item => item;
        }

        [Serializable]
        [DebuggerTypeProxy(typeof(NewAudioEventDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class NewAudioEvent : DragSrc
        {
            internal readonly Trigger item;

            /// <summary>
            /// base(1) fixes the tag that comparison and hashing switch on.
            /// </summary>
            internal NewAudioEvent(Trigger item) : base(1)
            {
                this.item = item;
            }

            public Trigger Item => item;
        }

        [Serializable]
        [DebuggerTypeProxy(typeof(MovePanelDebugView))]
        [DebuggerDisplay("{__DebugDisplay(),nq}")]
        public class MovePanel : DragSrc
        {
            internal readonly PaneIndexPair<PaneId, int> item;

            /// <summary>
            /// base(3) fixes the tag, and the PaneIndexPair payload is compared with F# generic
            /// intrinsics rather than its own CompareTo.
            /// </summary>
            internal MovePanel(PaneIndexPair<PaneId, int> item) : base(3)
            {
                this.item = item;
            }

            public PaneIndexPair<PaneId, int> Item => item;
        }

        /// <summary>
        /// Acts as a debugger proxy, so the debugger window shows only Item and hides the backing
        /// reference.
        /// </summary>
        internal class AudioEventDragSrcDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal AudioEventDragSrc _obj;

            public AudioEventDragSrcDebugView(AudioEventDragSrc obj)
            {
                _obj = obj;
            }

            public AppModel.AudioEventDragSrc Item => _obj.item;
        }

        internal class NewAudioEventDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal NewAudioEvent _obj;

            public NewAudioEventDebugView(NewAudioEvent obj)
            {
                _obj = obj;
            }

            public Trigger Item => _obj.item;
        }

        internal class MovePanelDebugView
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal MovePanel _obj;

            public MovePanelDebugView(MovePanel obj)
            {
                _obj = obj;
            }

            public PaneIndexPair<PaneId, int> Item => _obj.item;
        }
    }

    [Serializable]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    public abstract partial class TrackMsg : IEquatable<TrackMsg>, IStructuralEquatable, IComparable<TrackMsg>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// The internal constructor limits subclassing to this assembly, so the case checks below
        /// can assume only the two cases exist.
        /// </summary>
        internal TrackMsg()
        {
        }

        /// <summary>
        /// The factory returns the base type, so callers build the union without naming the
        /// subclass.
        /// </summary>
        public static TrackMsg NewSetOutputDevice(AudioDeviceId _newDevice)
        {
            return new SetOutputDevice(_newDevice);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsSetOutputDevice => this is SetOutputDevice;

        public static TrackMsg NewSetTrackLevels(PackedChannelMap<double> _newLevels)
        {
            return new SetTrackLevels(_newLevels);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsSetTrackLevels => this is SetTrackLevels;

        /// <summary>
        /// The tag comes from the runtime type, not a stored field: SetTrackLevels is 1 and any
        /// other value is 0.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag => this is SetTrackLevels ? 1 : 0;

        internal object __DebugDisplay()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TrackMsg, string>>(
                new PrintfFormat<FSharpFunc<TrackMsg, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        public override string ToString()
        {
            return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<TrackMsg, string>>(
                new PrintfFormat<FSharpFunc<TrackMsg, string>, Unit, string, string, TrackMsg>("%+A")).Invoke(this);
        }

        public int CompareTo(TrackMsg obj)
        {
            return CompareTo(obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((TrackMsg)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            return CompareTo((TrackMsg)obj, comp);
        }

        private int CompareTo(TrackMsg other, IComparer comp)
        {
            if (other == null)
            {
                return 1;
            }

            // Tags come from the runtime type, the same way Tag computes them, so the subtraction
            // gives -1, 0 or 1.
            int thisTag = this is SetTrackLevels ? 1 : 0;
            int otherTag = other is SetTrackLevels ? 1 : 0;
            if (thisTag != otherTag)
            {
                return thisTag - otherTag;
            }

            // With equal tags, other is a SetOutputDevice whenever this is one, so the cast holds.
            if (this is SetOutputDevice thisDevice)
            {
                SetOutputDevice otherDevice = (SetOutputDevice)other;
                return thisDevice._newDevice.CompareTo((object)otherDevice._newDevice, comp);
            }

            // Reaching this line means both tags were 1, so both values are SetTrackLevels.
            SetTrackLevels thisLevels = (SetTrackLevels)this;
            SetTrackLevels otherLevels = (SetTrackLevels)other;
            return thisLevels._newLevels.CompareTo((object)otherLevels._newLevels, comp);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            int hash;
            // Uses the same mixing as DragSrc: tag 0 adds nothing, so the hash is -1640531527 plus
            // the device hash.
            if (this is SetOutputDevice device)
            {
                hash = 0;
                return -1640531527 + (device._newDevice.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
            }

            // Any value that is not a SetOutputDevice is cast as SetTrackLevels. Tag 1 adds (1 <<
            // 6) + (1 >> 2) = 64 to the levels hash.
            SetTrackLevels levels = (SetTrackLevels)this;
            hash = 1;
            return -1640531527 + (levels._newLevels.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
        }
    }
}
