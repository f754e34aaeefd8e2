/*
 * Defines one group of message cases of the AppModel.Msg union: each nested class is a single case
 * holding fixed values, built through an internal constructor that passes its integer tag to the
 * Msg base. Each public property reads one readonly backing field. The CompilationMapping
 * attribute on each property repeats the case tag and gives the field's position, and F#
 * reflection uses this to match case fields to their order. Constructors store their arguments as
 * given, with no range or null checks. Any index or id carried here is checked only by whatever
 * code handles the message.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core {

  public static partial class AppModel {
    public partial class Msg : IEquatable<AppModel.Msg>, IStructuralEquatable, IComparable<AppModel.Msg>, System.IComparable, IStructuralComparable {
      public partial class TriggerMsg : Msg {
        /// <summary>
        /// Builds case tag 34, for triggers. The first argument of every CompilationMapping
        /// attribute below must stay 34, or F# reflection will link these fields to another case.
        /// DynamicDependency tells the .NET trimmer to keep Msg's fields and properties, which code
        /// reached only through reflection still reads.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.Msg))]
        internal TriggerMsg(int _cueIndex, int _trackIndex, int _triggerListI, AppModel.TriggerMsg _msg)
          : base(34) {
          this._cueIndex = _cueIndex;
          this._trackIndex = _trackIndex;
          this._triggerListI = _triggerListI;
          this._msg = _msg;
        }

        /// <summary>
        /// The second number is the field's position, here 0 to 3 in constructor order. If the
        /// constructor parameters are reordered, these indices must be renumbered to match.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 34, 0)]
        [DebuggerNonUserCode]
        public int cueIndex { [DebuggerNonUserCode] get { return this._cueIndex; } }

        [CompilationMapping(SourceConstructFlags.Field, 34, 1)]
        [DebuggerNonUserCode]
        public int trackIndex { [DebuggerNonUserCode] get { return this._trackIndex; } }

        [CompilationMapping(SourceConstructFlags.Field, 34, 2)]
        [DebuggerNonUserCode]
        public int triggerListI { [DebuggerNonUserCode] get { return this._triggerListI; } }

        /// <summary>
        /// The type must be written as AppModel.TriggerMsg. Inside Msg, a plain TriggerMsg resolves
        /// to this nested case class, so the field would then hold a Msg case instead of the outer
        /// message type.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 34, 3)]
        [DebuggerNonUserCode]
        public AppModel.TriggerMsg msg { [DebuggerNonUserCode] get { return this._msg; } }
      }

      /// <summary>
      /// The debugger shows the string from __DebugDisplay() without quotes (nq). It expands the
      /// object through ReplaceSoundInstanceDebugView instead of the raw fields below.
      /// </summary>
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [SpecialName]
      [Serializable]
      [DebuggerTypeProxy(typeof(ReplaceSoundInstanceDebugView))]
      public class ReplaceSoundInstance : Msg {
        /// <summary>
        /// The backing fields are hidden from the debugger's view so that only the properties
        /// appear. Being readonly, a case cannot change after it is built.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _trackI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Guid _oldInstId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Guid _newInstId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.SoundInstance _newInst;

        /// <summary>
        /// Holds a StartInstance value from Audio.AudioCommands next to the SoundInstance. The
        /// message therefore carries both the new model object and an audio command as given by the
        /// sender.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Audio.AudioCommands.StartInstance _newStartTrigger;

        /// <summary>
        /// Tag 35. The constructor does not compare oldInstId with newInstId or check that
        /// newInstId matches newInst, so equal or mismatched ids are stored as they are.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.Msg))]
        internal ReplaceSoundInstance(int _trackI, Guid _oldInstId, Guid _newInstId, AppModel.SoundInstance _newInst, Audio.AudioCommands.StartInstance _newStartTrigger)
          : base(35) {
          this._trackI = _trackI;
          this._oldInstId = _oldInstId;
          this._newInstId = _newInstId;
          this._newInst = _newInst;
          this._newStartTrigger = _newStartTrigger;
        }

        /// <summary>
        /// Field positions run 0 to 4: trackI, oldInstId, newInstId, newInst, newStartTrigger.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 35, 0)]
        [DebuggerNonUserCode]
        public int trackI { [DebuggerNonUserCode] get { return this._trackI; } }

        [CompilationMapping(SourceConstructFlags.Field, 35, 1)]
        [DebuggerNonUserCode]
        public Guid oldInstId { [DebuggerNonUserCode] get { return this._oldInstId; } }

        [CompilationMapping(SourceConstructFlags.Field, 35, 2)]
        [DebuggerNonUserCode]
        public Guid newInstId { [DebuggerNonUserCode] get { return this._newInstId; } }

        [CompilationMapping(SourceConstructFlags.Field, 35, 3)]
        [DebuggerNonUserCode]
        public AppModel.SoundInstance newInst { [DebuggerNonUserCode] get { return this._newInst; } }

        [CompilationMapping(SourceConstructFlags.Field, 35, 4)]
        [DebuggerNonUserCode]
        public Audio.AudioCommands.StartInstance newStartTrigger { [DebuggerNonUserCode] get { return this._newStartTrigger; } }
      }

      /// <summary>
      /// Unlike ReplaceSoundInstance, this case holds only locating indices (cue, track, trigger)
      /// and the id being replaced. It carries no new instance or start command.
      /// </summary>
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [SpecialName]
      [Serializable]
      [DebuggerTypeProxy(typeof(ReplaceSoundInstanceFromAudioFileDebugView))]
      public class ReplaceSoundInstanceFromAudioFile : Msg {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _cueI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _trackI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _triggerI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Guid _oldInstId;

        /// <summary>
        /// Tag 36. The three ints and the Guid are copied with no bounds check, so negative or
        /// out-of-range indices pass through unchanged.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.Msg))]
        internal ReplaceSoundInstanceFromAudioFile(int _cueI, int _trackI, int _triggerI, Guid _oldInstId)
          : base(36) {
          this._cueI = _cueI;
          this._trackI = _trackI;
          this._triggerI = _triggerI;
          this._oldInstId = _oldInstId;
        }

        [CompilationMapping(SourceConstructFlags.Field, 36, 0)]
        [DebuggerNonUserCode]
        public int cueI { [DebuggerNonUserCode] get { return this._cueI; } }

        [CompilationMapping(SourceConstructFlags.Field, 36, 1)]
        [DebuggerNonUserCode]
        public int trackI { [DebuggerNonUserCode] get { return this._trackI; } }

        [CompilationMapping(SourceConstructFlags.Field, 36, 2)]
        [DebuggerNonUserCode]
        public int triggerI { [DebuggerNonUserCode] get { return this._triggerI; } }

        [CompilationMapping(SourceConstructFlags.Field, 36, 3)]
        [DebuggerNonUserCode]
        public Guid oldInstId { [DebuggerNonUserCode] get { return this._oldInstId; } }
      }

      /// <summary>
      /// Carries a source track, a drag source and a destination given both as a cue/track index
      /// pair and as a MoveOrCreateTriggerDst value. All five are kept as separate fields.
      /// </summary>
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [SpecialName]
      [Serializable]
      [DebuggerTypeProxy(typeof(MoveOrCreateTriggerDebugView))]
      public class MoveOrCreateTrigger : Msg {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _trackI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.DragSrc _dragSrc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _dstCueI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _dstTrackI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.MoveOrCreateTriggerDst _dst;

        /// <summary>
        /// Tag 37. trackI and dstTrackI are stored separately, so equal values (a source and
        /// destination on the same track) are allowed.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.Msg))]
        internal MoveOrCreateTrigger(int _trackI, AppModel.DragSrc _dragSrc, int _dstCueI, int _dstTrackI, AppModel.MoveOrCreateTriggerDst _dst)
          : base(37) {
          this._trackI = _trackI;
          this._dragSrc = _dragSrc;
          this._dstCueI = _dstCueI;
          this._dstTrackI = _dstTrackI;
          this._dst = _dst;
        }

        /// <summary>
        /// Field positions run 0 to 4 in constructor order: trackI, dragSrc, dstCueI, dstTrackI,
        /// dst.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 37, 0)]
        [DebuggerNonUserCode]
        public int trackI { [DebuggerNonUserCode] get { return this._trackI; } }

        [CompilationMapping(SourceConstructFlags.Field, 37, 1)]
        [DebuggerNonUserCode]
        public AppModel.DragSrc dragSrc { [DebuggerNonUserCode] get { return this._dragSrc; } }

        [CompilationMapping(SourceConstructFlags.Field, 37, 2)]
        [DebuggerNonUserCode]
        public int dstCueI { [DebuggerNonUserCode] get { return this._dstCueI; } }

        [CompilationMapping(SourceConstructFlags.Field, 37, 3)]
        [DebuggerNonUserCode]
        public int dstTrackI { [DebuggerNonUserCode] get { return this._dstTrackI; } }

        [CompilationMapping(SourceConstructFlags.Field, 37, 4)]
        [DebuggerNonUserCode]
        public AppModel.MoveOrCreateTriggerDst dst { [DebuggerNonUserCode] get { return this._dst; } }
      }

      /// <summary>
      /// A case with one unnamed field: the backing field is item and the property is Item, as in
      /// F# cases whose field has no name.
      /// </summary>
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [SpecialName]
      [Serializable]
      [DebuggerTypeProxy(typeof(SetWorkspaceDebugView))]
      public class SetWorkspace : Msg {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.Workspace item;

        /// <summary>
        /// Tag 38 is assigned here. The next case shown takes tag 40, so tags in this group are not
        /// consecutive, and code that switches on the tag must use these exact values.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.Msg))]
        internal SetWorkspace(AppModel.Workspace item)
          : base(38) {
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 38, 0)]
        public AppModel.Workspace Item { [DebuggerNonUserCode] get { return this.item; } }
      }

      /// <summary>
      /// The nested case and the payload type share the name CmdPaletteMsg. The field is typed with
      /// the qualified AppModel.CmdPaletteMsg to refer to the outer type and not to this class.
      /// </summary>
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [SpecialName]
      [Serializable]
      [DebuggerTypeProxy(typeof(CmdPaletteMsgDebugView))]
      public class CmdPaletteMsg : Msg {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.CmdPaletteMsg item;

        /// <summary>
        /// Tag 40.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.Msg))]
        internal CmdPaletteMsg(AppModel.CmdPaletteMsg item)
          : base(40) {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 40, 0)]
        [DebuggerNonUserCode]
        public AppModel.CmdPaletteMsg Item { [DebuggerNonUserCode] get { return this.item; } }
      }

      /// <summary>
      /// Wraps a Page value and holds nothing else.
      /// </summary>
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [SpecialName]
      [Serializable]
      [DebuggerTypeProxy(typeof(OpenPageDebugView))]
      public class OpenPage : Msg {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Page item;

        /// <summary>
        /// Tag 42.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.Msg))]
        internal OpenPage(Page item)
          : base(42) {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 42, 0)]
        [DebuggerNonUserCode]
        public Page Item { [DebuggerNonUserCode] get { return this.item; } }
      }

      /// <summary>
      /// A case with two unnamed fields, exposed as Item1 (a PaneId) and Item2 (the outer
      /// AppModel.PaneMsg). The qualified name again keeps the field from resolving to this nested
      /// class.
      /// </summary>
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [SpecialName]
      [Serializable]
      [DebuggerTypeProxy(typeof(PaneMsgDebugView))]
      public class PaneMsg : Msg {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly PaneId item1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.PaneMsg item2;

        /// <summary>
        /// Tag 45. The PaneId and the pane message are stored together, which keeps the message
        /// paired with the pane it was built for.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.Msg))]
        internal PaneMsg(PaneId item1, AppModel.PaneMsg item2)
          : base(45) {
          this.item1 = item1;
          this.item2 = item2;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 45, 0)]
        public PaneId Item1 { [DebuggerNonUserCode] get { return this.item1; } }
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 45, 1)]
        public AppModel.PaneMsg Item2 { [DebuggerNonUserCode] get { return this.item2; } }
      }

      /// <summary>
      /// Wraps one DynamicPanel value.
      /// </summary>
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [SpecialName]
      [Serializable]
      [DebuggerTypeProxy(typeof(ShowOrActivatePanelDebugView))]
      public class ShowOrActivatePanel : Msg {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly DynamicPanel item;

        /// <summary>
        /// Tag 46.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.Msg))]
        internal ShowOrActivatePanel(DynamicPanel item)
          : base(46) {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 46, 0)]
        [DebuggerNonUserCode]
        public DynamicPanel Item { [DebuggerNonUserCode] get { return this.item; } }
      }

      /// <summary>
      /// Describes a panel move as a source pane and index plus a target pane and index. Nothing
      /// here prevents the source and target from being the same pane or position.
      /// </summary>
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [SpecialName]
      [Serializable]
      [DebuggerTypeProxy(typeof(MovePanelDebugView))]
      public class MovePanel : Msg {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly PaneId _fromPane;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _fromPanelIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly PaneId _toPane;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _toPanelIndex;

        /// <summary>
        /// Tag 47. Field positions 0 to 3 follow the order fromPane, fromPanelIndex, toPane,
        /// toPanelIndex.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.Msg))]
        internal MovePanel(PaneId _fromPane, int _fromPanelIndex, PaneId _toPane, int _toPanelIndex)
          : base(47) {
          this._fromPane = _fromPane;
          this._fromPanelIndex = _fromPanelIndex;
          this._toPane = _toPane;
          this._toPanelIndex = _toPanelIndex;
        }

        [CompilationMapping(SourceConstructFlags.Field, 47, 0)]
        [DebuggerNonUserCode]
        public PaneId fromPane { [DebuggerNonUserCode] get { return this._fromPane; } }

        [CompilationMapping(SourceConstructFlags.Field, 47, 1)]
        [DebuggerNonUserCode]
        public int fromPanelIndex { [DebuggerNonUserCode] get { return this._fromPanelIndex; } }

        [CompilationMapping(SourceConstructFlags.Field, 47, 2)]
        [DebuggerNonUserCode]
        public PaneId toPane { [DebuggerNonUserCode] get { return this._toPane; } }

        [CompilationMapping(SourceConstructFlags.Field, 47, 3)]
        [DebuggerNonUserCode]
        public int toPanelIndex { [DebuggerNonUserCode] get { return this._toPanelIndex; } }
      }

      [SpecialName]
      internal partial class InternalSetProjectCase {
        /// <summary>
        /// Holds a reference to an InternalSetProject case. Unlike the case fields above, _obj is
        /// not readonly, so it can be reassigned after construction.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AppModel.Msg.InternalSetProject _obj;

        /// <summary>
        /// This constructor is public while the case constructors are internal. It takes an
        /// already-built InternalSetProject and stores it unchanged.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.Msg))]
        public InternalSetProjectCase(AppModel.Msg.InternalSetProject obj) {
          this._obj = obj;
        }
      }
    }

  }
}
