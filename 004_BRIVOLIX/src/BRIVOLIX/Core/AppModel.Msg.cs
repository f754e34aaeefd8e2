/*
 * Holds the Msg union's Tag accessor, its equality entry points and shared field-less cases, along
 * with factories for field-carrying cases. It also holds the classes and positional fields of many
 * cases, debugger view wrappers, and two ordering helpers. Every case object carries an integer
 * tag, passed to the Msg base constructor, which matches the case number in its CompilationMapping
 * attribute. The second number in each Field attribute is that field's position within its case.
 * The helpers abz and aca order two ReplaceSoundInstanceFromAudioFile or two MovePanel messages
 * field by field. They cast both arguments without a check, so their callers must first make sure
 * both messages are of that case.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Audio;

namespace BRIVOLIX.Core
{
  public static partial class AppModel
  {
    public partial class Msg
    {
      /// <summary>
      /// Reports the tag each case object handed to the Msg base constructor. For example, an
      /// ArmCue reports 3 and a SetCueNotes reports 10.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag
      {
        [DebuggerNonUserCode]
        get { return _tag; }
      }

      /// <summary>
      /// A null argument gives false without reaching any comparer. Otherwise the structural
      /// overload decides, using F#'s equivalence-relation comparer, under which a NaN field equals
      /// itself, so this equality stays reflexive.
      /// </summary>
      public bool Equals(Msg obj)
      {
        return obj != null && Equals((object)obj, LanguagePrimitives.GenericEqualityERComparer);
      }

      /// <summary>
      /// Sealed, so no case class can replace it. A null or non-Msg argument fails the type pattern
      /// and gives false; any Msg goes on to the typed overload above.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        return obj is Msg msg && Equals(msg);
      }

      // Shared instances of the field-less cases the command table sends.
      [CompilationMapping(SourceConstructFlags.UnionCase, 26)]
      public static Msg TriggerCurrentCue => _unique_TriggerCurrentCue;

      [CompilationMapping(SourceConstructFlags.UnionCase, 28)]
      public static Msg OpenProject => _unique_OpenProject;

      [CompilationMapping(SourceConstructFlags.UnionCase, 30)]
      public static Msg Save => _unique_Save;

      [CompilationMapping(SourceConstructFlags.UnionCase, 31)]
      public static Msg SaveAs => _unique_SaveAs;

      [CompilationMapping(SourceConstructFlags.UnionCase, 32)]
      public static Msg CloseProject => _unique_CloseProject;

      [CompilationMapping(SourceConstructFlags.UnionCase, 33)]
      public static Msg ExportCsvAs => _unique_ExportCsvAs;

      [CompilationMapping(SourceConstructFlags.UnionCase, 39)]
      public static Msg ToggleDebugInfo => _unique_ToggleDebugInfo;

      [CompilationMapping(SourceConstructFlags.UnionCase, 41)]
      public static Msg ShowDevTools => _unique_ShowDevTools;

      [CompilationMapping(SourceConstructFlags.UnionCase, 43)]
      public static Msg RefreshUI => _unique_RefreshUI;

      [CompilationMapping(SourceConstructFlags.UnionCase, 44)]
      public static Msg ReloadWindow => _unique_ReloadWindow;

      /// <summary>
      /// Builds the TriggerMsg case, passing the three indices and the inner message to its
      /// constructor in the order given. The _msg argument is the outer AppModel.TriggerMsg union,
      /// not this nested case class.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 34)]
      public static Msg NewTriggerMsg(int _cueIndex, int _trackIndex, int _triggerListI, AppModel.TriggerMsg _msg)
      {
        return new TriggerMsg(_cueIndex, _trackIndex, _triggerListI, _msg);
      }

      /// <summary>
      /// Wraps the workspace choice in a SetWorkspace case.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 38)]
      public static Msg NewSetWorkspace(AppModel.Workspace item)
      {
        return new SetWorkspace(item);
      }

      /// <summary>
      /// The argument is the outer AppModel.CmdPaletteMsg union; inside Msg the bare name
      /// CmdPaletteMsg means the nested case class this factory returns.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 40)]
      public static Msg NewCmdPaletteMsg(AppModel.CmdPaletteMsg item)
      {
        return new CmdPaletteMsg(item);
      }

      /// <summary>
      /// Wraps the page in an OpenPage case object.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 42)]
      public static Msg NewOpenPage(Page item)
      {
        return new OpenPage(item);
      }

      /// <summary>
      /// Wraps the panel kind, such as DynamicPanel.CueEditor, in a ShowOrActivatePanel case.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 46)]
      public static Msg NewShowOrActivatePanel(DynamicPanel item)
      {
        return new ShowOrActivatePanel(item);
      }

      [Serializable]
      public class InternalSetProject : Msg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.Project item;

        /// <summary>
        /// Tag 2 goes to the base and must equal the case number 2 in the attributes, since Tag
        /// reports the constructor's value. The constructor is internal, so outside code cannot
        /// build a case with a mismatched tag.
        /// </summary>
        internal InternalSetProject(AppModel.Project item) : base(2) { this.item = item; }

        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        public AppModel.Project Item { [DebuggerNonUserCode] get { return item; } }
      }

      [Serializable]
      public class ArmCue : Msg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _cueIndex;

        /// <summary>
        /// Tag 3 with a single cue index; the index is stored as given, with no range check.
        /// </summary>
        internal ArmCue(int _cueIndex) : base(3) { this._cueIndex = _cueIndex; }

        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        public int cueIndex { [DebuggerNonUserCode] get { return _cueIndex; } }
      }

      [Serializable]
      public class DeleteCue : Msg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _cueIndex;

        /// <summary>
        /// Tag 4, again holding only the cue index.
        /// </summary>
        internal DeleteCue(int _cueIndex) : base(4) { this._cueIndex = _cueIndex; }

        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        public int cueIndex { [DebuggerNonUserCode] get { return _cueIndex; } }
      }

      [Serializable]
      public class InsertCueIndex : Msg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _newCueIndex;

        /// <summary>
        /// Tag 6; this case carries an index of its own rather than an InsertMode, unlike InsertCue
        /// below.
        /// </summary>
        internal InsertCueIndex(int _newCueIndex) : base(6) { this._newCueIndex = _newCueIndex; }

        [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
        public int newCueIndex { [DebuggerNonUserCode] get { return _newCueIndex; } }
      }

      [Serializable]
      public class InsertCue : Msg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly InsertMode item;

        /// <summary>
        /// Tag 7, holding an InsertMode value.
        /// </summary>
        internal InsertCue(InsertMode item) : base(7) { this.item = item; }

        [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
        public InsertMode Item { [DebuggerNonUserCode] get { return item; } }
      }

      [Serializable]
      public class SetDefaultCueName : Msg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _defaultCueName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool _shouldUpdateAllCues;

        /// <summary>
        /// Tag 8; both values are stored in the order they appear in the property attributes, with
        /// the name at position 0 and the flag at position 1.
        /// </summary>
        internal SetDefaultCueName(string _defaultCueName, bool _shouldUpdateAllCues) : base(8)
        {
          this._defaultCueName = _defaultCueName;
          this._shouldUpdateAllCues = _shouldUpdateAllCues;
        }

        /// <summary>
        /// Position 0 of case 8.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 8, 0)]
        public string defaultCueName { [DebuggerNonUserCode] get { return _defaultCueName; } }

        /// <summary>
        /// Position 1 of case 8.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 8, 1)]
        public bool shouldUpdateAllCues { [DebuggerNonUserCode] get { return _shouldUpdateAllCues; } }
      }

      [Serializable]
      public class SetCueName : Msg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _cueIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _cueName;

        /// <summary>
        /// Tag 9: the cue index at position 0 and the new name at position 1.
        /// </summary>
        internal SetCueName(int _cueIndex, string _cueName) : base(9)
        {
          this._cueIndex = _cueIndex;
          this._cueName = _cueName;
        }

        [CompilationMapping(SourceConstructFlags.Field, 9, 0)]
        public int cueIndex { [DebuggerNonUserCode] get { return _cueIndex; } }

        [CompilationMapping(SourceConstructFlags.Field, 9, 1)]
        public string cueName { [DebuggerNonUserCode] get { return _cueName; } }
      }

      [Serializable]
      public class SetCueNotes : Msg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _cueIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _cueNotes;

        /// <summary>
        /// Tag 10, with the same layout as SetCueName: the index at position 0 and the text at
        /// position 1.
        /// </summary>
        internal SetCueNotes(int _cueIndex, string _cueNotes) : base(10)
        {
          this._cueIndex = _cueIndex;
          this._cueNotes = _cueNotes;
        }

        [CompilationMapping(SourceConstructFlags.Field, 10, 0)]
        public int cueIndex { [DebuggerNonUserCode] get { return _cueIndex; } }

        [CompilationMapping(SourceConstructFlags.Field, 10, 1)]
        public string cueNotes { [DebuggerNonUserCode] get { return _cueNotes; } }
      }

      // The cases written as positional declarations in AppModel.12: there the constructor, here
      // the fields the comparers read and the properties named as those declarations name them.
      public partial class ToggleCueExpanded
      {
        /// <summary>
        /// The initializer reads the primary-constructor parameter cueIndex, which in an
        /// initializer takes precedence over the property of the same name. The property therefore
        /// reports exactly what construction was given.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _cueIndex = cueIndex;

        [CompilationMapping(SourceConstructFlags.Field, 11, 0)]
        public int cueIndex { [DebuggerNonUserCode] get { return _cueIndex; } }
      }

      public partial class TriggerCue
      {
        /// <summary>
        /// Set from the primary-constructor parameter in the same way; case 12.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _cueIndex = cueIndex;

        [CompilationMapping(SourceConstructFlags.Field, 12, 0)]
        public int cueIndex { [DebuggerNonUserCode] get { return _cueIndex; } }
      }

      public partial class DeleteTrack
      {
        /// <summary>
        /// Case 13, holding one track index.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _trackIndex = trackIndex;

        [CompilationMapping(SourceConstructFlags.Field, 13, 0)]
        public int trackIndex { [DebuggerNonUserCode] get { return _trackIndex; } }
      }

      public partial class SetTrackName
      {
        /// <summary>
        /// Case 15; the parameters trackIndex and name fill positions 0 and 1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _trackIndex = trackIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _name = name;

        [CompilationMapping(SourceConstructFlags.Field, 15, 0)]
        public int trackIndex { [DebuggerNonUserCode] get { return _trackIndex; } }

        [CompilationMapping(SourceConstructFlags.Field, 15, 1)]
        public string name { [DebuggerNonUserCode] get { return _name; } }
      }

      public partial class ToggleTrackExpanded
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _trackIndex = trackIndex;

        [CompilationMapping(SourceConstructFlags.Field, 16, 0)]
        public int trackIndex { [DebuggerNonUserCode] get { return _trackIndex; } }
      }

      public partial class TrackMsg
      {
        /// <summary>
        /// Here the parameter is called TrackI, so the field name trackI differs from it only by
        /// case.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int trackI = TrackI;

        /// <summary>
        /// Typed with the outer AppModel.TrackMsg union, because inside Msg the bare name TrackMsg
        /// means this case class.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.TrackMsg item2 = Item2;

        [CompilationMapping(SourceConstructFlags.Field, 17, 0)]
        public int TrackI { [DebuggerNonUserCode] get { return trackI; } }

        [CompilationMapping(SourceConstructFlags.Field, 17, 1)]
        public AppModel.TrackMsg Item2 { [DebuggerNonUserCode] get { return item2; } }
      }

      public partial class SelectTrigger
      {
        /// <summary>
        /// The two indices travel as one reference Tuple and are stored as a single field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Tuple<int, int> _trackAndTriggerIndex = trackAndTriggerIndex;

        [CompilationMapping(SourceConstructFlags.Field, 18, 0)]
        public Tuple<int, int> trackAndTriggerIndex { [DebuggerNonUserCode] get { return _trackAndTriggerIndex; } }
      }

      public partial class InsertTrackIndex
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _newTrackIndex = newTrackIndex;

        /// <summary>
        /// Case 19 pairs the new track index with an audio device id at position 1.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AudioDeviceId _outputDeviceId = outputDeviceId;

        [CompilationMapping(SourceConstructFlags.Field, 19, 0)]
        public int newTrackIndex { [DebuggerNonUserCode] get { return _newTrackIndex; } }

        [CompilationMapping(SourceConstructFlags.Field, 19, 1)]
        public AudioDeviceId outputDeviceId { [DebuggerNonUserCode] get { return _outputDeviceId; } }
      }

      public partial class InsertTrack
      {
        /// <summary>
        /// Case 20 holds an InsertMode, as InsertCue does for cues.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly InsertMode item = Item;

        [CompilationMapping(SourceConstructFlags.Field, 20, 0)]
        public InsertMode Item { [DebuggerNonUserCode] get { return item; } }
      }

      public partial class AddAudioClip
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _trackIndex = trackIndex;

        /// <summary>
        /// The sound instance is stored as given; the case keeps the reference, not a copy.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly SoundInstance _inst = inst;

        [CompilationMapping(SourceConstructFlags.Field, 21, 0)]
        public int trackIndex { [DebuggerNonUserCode] get { return _trackIndex; } }

        [CompilationMapping(SourceConstructFlags.Field, 21, 1)]
        public SoundInstance inst { [DebuggerNonUserCode] get { return _inst; } }
      }

      public partial class DeleteAudioClip
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _trackIndex = trackIndex;

        /// <summary>
        /// Case 22 names the clip by its Guid rather than by a SoundInstance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Guid _instId = instId;

        [CompilationMapping(SourceConstructFlags.Field, 22, 0)]
        public int trackIndex { [DebuggerNonUserCode] get { return _trackIndex; } }

        [CompilationMapping(SourceConstructFlags.Field, 22, 1)]
        public Guid instId { [DebuggerNonUserCode] get { return _instId; } }
      }

      public partial class GlobalKeyDown
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly KeyCode _keyCode = keyCode;

        [CompilationMapping(SourceConstructFlags.Field, 23, 0)]
        public KeyCode keyCode { [DebuggerNonUserCode] get { return _keyCode; } }
      }

      public partial class SharedAppMessage
      {
        /// <summary>
        /// Remoting.SharedAppMessage is the namespace-qualified payload type, distinct from this
        /// case class that wraps it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Remoting.SharedAppMessage item = Item;

        [CompilationMapping(SourceConstructFlags.Field, 24, 0)]
        public Remoting.SharedAppMessage Item { [DebuggerNonUserCode] get { return item; } }
      }

      public partial class SetProjectBaseDir
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string item1 = Item1;

        /// <summary>
        /// An F# option: None is null at runtime, so test it with the option's IsSome or IsNone
        /// functions rather than calling members on the field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> _setName = setName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool _saveIfSuccessful = saveIfSuccessful;

        [CompilationMapping(SourceConstructFlags.Field, 27, 0)]
        public string Item1 { [DebuggerNonUserCode] get { return item1; } }

        [CompilationMapping(SourceConstructFlags.Field, 27, 1)]
        public FSharpOption<string> setName { [DebuggerNonUserCode] get { return _setName; } }

        [CompilationMapping(SourceConstructFlags.Field, 27, 2)]
        public bool saveIfSuccessful { [DebuggerNonUserCode] get { return _saveIfSuccessful; } }
      }

      public partial class LoadProject
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.Project item = Item;

        [CompilationMapping(SourceConstructFlags.Field, 29, 0)]
        public AppModel.Project Item { [DebuggerNonUserCode] get { return item; } }
      }

      public partial class TriggerMsg
      {
        /// <summary>
        /// These readonly fields have no initializers, so only the case's constructor, as called by
        /// NewTriggerMsg, sets them.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _cueIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _trackIndex;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _triggerListI;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.TriggerMsg _msg;
      }

      // Debugger views the case attributes of AppModel.13 name.
      [SpecialName]
      internal class ReplaceSoundInstanceDebugView
      {
        /// <summary>
        /// Hidden from the debugger so the view does not show its own wrapped reference as a row.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ReplaceSoundInstance _obj;

        /// <summary>
        /// Keeps the same case object it is given, so it shows that live instance.
        /// </summary>
        public ReplaceSoundInstanceDebugView(ReplaceSoundInstance obj) { _obj = obj; }
      }

      [SpecialName]
      internal class ReplaceSoundInstanceFromAudioFileDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ReplaceSoundInstanceFromAudioFile _obj;

        public ReplaceSoundInstanceFromAudioFileDebugView(ReplaceSoundInstanceFromAudioFile obj) { _obj = obj; }
      }

      [SpecialName]
      internal class MoveOrCreateTriggerDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal MoveOrCreateTrigger _obj;

        public MoveOrCreateTriggerDebugView(MoveOrCreateTrigger obj) { _obj = obj; }
      }

      [SpecialName]
      internal class SetWorkspaceDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal SetWorkspace _obj;

        public SetWorkspaceDebugView(SetWorkspace obj) { _obj = obj; }
      }

      [SpecialName]
      internal class CmdPaletteMsgDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CmdPaletteMsg _obj;

        public CmdPaletteMsgDebugView(CmdPaletteMsg obj) { _obj = obj; }
      }

      [SpecialName]
      internal class OpenPageDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal OpenPage _obj;

        public OpenPageDebugView(OpenPage obj) { _obj = obj; }
      }

      [SpecialName]
      internal class PaneMsgDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal PaneMsg _obj;

        public PaneMsgDebugView(PaneMsg obj) { _obj = obj; }
      }

      [SpecialName]
      internal class ShowOrActivatePanelDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ShowOrActivatePanel _obj;

        public ShowOrActivatePanelDebugView(ShowOrActivatePanel obj) { _obj = obj; }
      }

      [SpecialName]
      internal class MovePanelDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal MovePanel _obj;

        public MovePanelDebugView(MovePanel obj) { _obj = obj; }
      }
    }

    /// <summary>
    /// Orders two ReplaceSoundInstanceFromAudioFile messages field by field (cue, track, trigger,
    /// then the old instance id) with the given comparer.
    /// </summary>
    internal static int abz(IComparer comp, Msg @this, Msg obj, Unit unitVar)
    {
      // Both casts throw InvalidCastException unless each argument is a
      // ReplaceSoundInstanceFromAudioFile.
      Msg.ReplaceSoundInstanceFromAudioFile a = (Msg.ReplaceSoundInstanceFromAudioFile)@this;
      Msg.ReplaceSoundInstanceFromAudioFile b = (Msg.ReplaceSoundInstanceFromAudioFile)obj;
      // The integer steps use Int32.CompareTo, so comp has no effect on them. For example, (cue 1,
      // track 2, trigger 3) against (1, 3, 0) stops at the track step with a negative result, and
      // the ids are never read.
      int c = a._cueI.CompareTo(b._cueI);
      if (c != 0) return c;
      c = a._trackI.CompareTo(b._trackI);
      if (c != 0) return c;
      c = a._triggerI.CompareTo(b._triggerI);
      if (c != 0) return c;
      // Only the old instance id reaches comp, through F#'s generic comparison for Guid.
      return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Guid>(comp, a._oldInstId, b._oldInstId);
    }

    internal static int CompareMsgCase25(Msg @this, Msg obj, Unit unitVar)
    {
      // Fixes the comparer to F#'s GenericComparer; the Unit argument is passed through untouched.
      return abz(LanguagePrimitives.GenericComparer, @this, obj, unitVar);
    }

    /// <summary>
    /// Orders two MovePanel messages: source pane, source index, destination pane, destination
    /// index, with the given comparer for the panes.
    /// </summary>
    internal static int aca(IComparer comp, Msg @this, Msg obj, Unit unitVar)
    {
      // Both casts require MovePanel arguments and throw InvalidCastException otherwise.
      Msg.MovePanel a = (Msg.MovePanel)@this;
      Msg.MovePanel b = (Msg.MovePanel)obj;
      // The panes are ordered by their own CompareTo(object, IComparer) with comp; the panel
      // indices use plain integer comparison.
      int c = a._fromPane.CompareTo((object)b._fromPane, comp);
      if (c != 0) return c;
      c = a._fromPanelIndex.CompareTo(b._fromPanelIndex);
      if (c != 0) return c;
      // Reached only when source pane and source index match. A move from the same tab place to
      // two different destinations is decided here or at the final index step.
      c = a._toPane.CompareTo((object)b._toPane, comp);
      if (c != 0) return c;
      return a._toPanelIndex.CompareTo(b._toPanelIndex);
    }

    internal static int CompareMsgCase32(Msg @this, Msg obj, Unit unitVar)
    {
      // Same pattern as CompareMsgCase25: GenericComparer fixed, and the Unit argument passed on.
      return aca(LanguagePrimitives.GenericComparer, @this, obj, unitVar);
    }
  }
}
