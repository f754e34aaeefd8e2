/*
 * Defines the message type that drives the app model, plus the Item accessor of the FocusTab pane
 * message. Msg tells its cases apart by an integer tag. A case that carries no data exists as one
 * static, read-only instance built with its tag, and a static property hands that instance out. A
 * case that carries data is built by a New... factory method, which returns a fresh object of the
 * nested class for that case. Callers test the case they hold through the Is... properties, each
 * comparing Tag with one fixed number, so the numbers in the singleton fields, the UnionCase
 * attributes and the Is... tests must agree.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using BRIVOLIX.Core.Audio;
using BRIVOLIX.Core.Remoting;

namespace BRIVOLIX.Core
{
  public static partial class AppModel {
    public abstract partial class PaneMsg {
      public partial class FocusTab : PaneMsg
      {
        /// <summary>
        /// CompilationMapping with Field, 1, 0 marks this property as field 0 of union case 1 of
        /// PaneMsg, which is how F# reflection and pattern matching find the case's value.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
        public int Item
        {
          // Read-only view of the backing field item. The getter only reads it, so the value stays
          // as it was when the FocusTab instance was built.
          get { return item; }
        }
      }
    }
    
    [Serializable]
    [global::System.Diagnostics.DebuggerDisplayAttribute("{__DebugDisplay(),nq}")]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    public partial class Msg : IEquatable<Msg>, global::System.Collections.IStructuralEquatable, IComparable<Msg>, IComparable, global::System.Collections.IStructuralComparable
    {
      // Unique case instances (for zero-data union cases)
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_SwitchToNewProject = new Msg(0);
      /// <summary>
      /// The tags on these shared instances skip numbers such as 2, 3 and 4, because those cases
      /// carry data and get a new object for each message. For example, NewArmCue(7) allocates a
      /// new ArmCue on every call, while NewProject always returns this one object.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_NewProject = new Msg(1);
      /// <summary>
      /// The number 5 appears three times: here, in the UnionCase 5 attribute on the DeleteArmedCue
      /// property, and in the Tag == 5 test of IsDeleteArmedCue. Keep all three equal when editing,
      /// or the property and its test stop describing the same case.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_DeleteArmedCue = new Msg(5);
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_DeleteSelectedTrack = new Msg(14);
      /// <summary>
      /// StopAllCues takes tag 25, the number right after SharedAppMessage at 24. Data cases and
      /// data-free cases share one numbering.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_StopAllCues = new Msg(25);
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_TriggerCurrentCue = new Msg(26);
      /// <summary>
      /// No two fields here share a tag. If two cases had the same tag, the Is... test of one would
      /// also answer true for instances of the other.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_OpenProject = new Msg(28);
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_Save = new Msg(30);
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_SaveAs = new Msg(31);
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_CloseProject = new Msg(32);
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_ExportCsvAs = new Msg(33);
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_ToggleDebugInfo = new Msg(39);
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_ShowDevTools = new Msg(41);
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_RefreshUI = new Msg(43);
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly Msg _unique_ReloadWindow = new Msg(44);

      /// <summary>
      /// DynamicDependency tells the .NET trimmer to keep the fields, properties and nested types
      /// of Msg whenever this constructor is kept. Reflection over the union reaches its cases
      /// through those nested classes and mapped properties, so it still works in a trimmed build.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicNestedTypes | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicNestedTypes | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(Msg))]
      internal Msg(int tag)
      {
        // The tag is the only state the base class stores. Because _tag is readonly, it is set
        // once here and never reassigned.
        _tag = tag;
      }

      /// <summary>
      /// Case number of this instance, from 0 for SwitchToNewProject upward. Internal visibility
      /// keeps it within the assembly, and the attribute hides it from the debugger's member view.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly int _tag;

      /// <summary>
      /// Returns the shared instance rather than allocating a new one, so every read of
      /// Msg.SwitchToNewProject yields the same reference.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static Msg SwitchToNewProject
      {
      // The UnionCase attribute on the getter ties this accessor to case 0 for F# reflection.
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
        get { return _unique_SwitchToNewProject; }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSwitchToNewProject
      {
        // True only for an instance whose Tag is 0. For the SwitchToNewProject singleton that
        // means true, and for an ArmCue built by NewArmCue it means false.
        get { return Tag == 0; }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static Msg NewProject
      {
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
        get { return _unique_NewProject; }
      }

      /// <summary>
      /// Same pattern as above for case 1. The result depends only on the tag number, never on
      /// reference identity.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsNewProject
      {
        get { return Tag == 1; }
      }

      /// <summary>
      /// Case 2 carries a Project, so each call allocates a new InternalSetProject holding the
      /// given item. This method does no null check of its own.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 2)]
      public static Msg NewInternalSetProject(Project item)
      {
        return new InternalSetProject(item);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsInternalSetProject
      {
        get { return Tag == 2; }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 3)]
      public static Msg NewArmCue(int _cueIndex)
      {
        return new ArmCue(_cueIndex);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsArmCue
      {
        get { return Tag == 3; }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 4)]
      public static Msg NewDeleteCue(int _cueIndex)
      {
        return new DeleteCue(_cueIndex);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsDeleteCue
      {
        get { return Tag == 4; }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static Msg DeleteArmedCue
      {
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 5)]
        get { return _unique_DeleteArmedCue; }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsDeleteArmedCue
      {
        get { return Tag == 5; }
      }

      /// <summary>
      /// InsertCueIndex (case 6) carries a concrete index, while InsertCue (case 7) carries an
      /// InsertMode instead. Both are built here without validation.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 6)]
      public static Msg NewInsertCueIndex(int _newCueIndex)
      {
        return new InsertCueIndex(_newCueIndex);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsInsertCueIndex
      {
        get { return Tag == 6; }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 7)]
      public static Msg NewInsertCue(InsertMode item)
      {
        return new InsertCue(item);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsInsertCue
      {
        get { return Tag == 7; }
      }

      /// <summary>
      /// Two values travel together in one case: a default cue name and a boolean. What the boolean
      /// changes is decided by the code that handles the message, not by this factory.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 8)]
      public static Msg NewSetDefaultCueName(string _defaultCueName, bool _shouldUpdateAllCues)
      {
        return new SetDefaultCueName(_defaultCueName, _shouldUpdateAllCues);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSetDefaultCueName
      {
        get { return Tag == 8; }
      }

      /// <summary>
      /// SetCueName and SetCueNotes (case 10) share the same shape, an index plus a string, but
      /// they are separate cases. A SetCueName instance therefore never passes IsSetCueNotes.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 9)]
      public static Msg NewSetCueName(int _cueIndex, string _cueName)
      {
        return new SetCueName(_cueIndex, _cueName);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSetCueName
      {
        get { return Tag == 9; }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 10)]
      public static Msg NewSetCueNotes(int _cueIndex, string _cueNotes)
      {
        return new SetCueNotes(_cueIndex, _cueNotes);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSetCueNotes
      {
        get { return Tag == 10; }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 11)]
      public static Msg NewToggleCueExpanded(int _cueIndex)
      {
        return new ToggleCueExpanded(_cueIndex);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsToggleCueExpanded
      {
        get { return Tag == 11; }
      }

      /// <summary>
      /// TriggerCue takes an explicit index, which sets it apart from the data-free case tagged 26
      /// that has only a shared instance.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 12)]
      public static Msg NewTriggerCue(int _cueIndex)
      {
        return new TriggerCue(_cueIndex);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTriggerCue
      {
        get { return Tag == 12; }
      }

      /// <summary>
      /// DeleteTrack names a track by index, whereas DeleteSelectedTrack (case 14) carries no data
      /// and reuses the instance in _unique_DeleteSelectedTrack.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 13)]
      public static Msg NewDeleteTrack(int _trackIndex)
      {
        return new DeleteTrack(_trackIndex);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsDeleteTrack
      {
        get { return Tag == 13; }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static Msg DeleteSelectedTrack
      {
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 14)]
        get { return _unique_DeleteSelectedTrack; }
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsDeleteSelectedTrack
      {
        get { return Tag == 14; }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 15)]
      public static Msg NewSetTrackName(int _trackIndex, string _name)
      {
        return new SetTrackName(_trackIndex, _name);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSetTrackName
      {
        get { return Tag == 15; }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 16)]
      public static Msg NewToggleTrackExpanded(int _trackIndex)
      {
        return new ToggleTrackExpanded(_trackIndex);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsToggleTrackExpanded
      {
        get { return Tag == 16; }
      }

      /// <summary>
      /// The pair here is an int and a nested AppModel.TrackMsg, both handed to the TrackMsg case
      /// class. This lets a track-level message be passed wherever a top-level Msg is expected.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 17)]
      public static Msg NewTrackMsg(int trackI, AppModel.TrackMsg item2)
      {
        return new TrackMsg(trackI, item2);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsTrackMsg
      {
        get { return Tag == 17; }
      }

      /// <summary>
      /// Takes a single Tuple&lt;int, int&gt; instead of two ints. NewSelectTrigger(Tuple.Create(2,
      /// 0)) yields one SelectTrigger whose only field is that tuple.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 18)]
      public static Msg NewSelectTrigger(Tuple<int, int> _trackAndTriggerIndex)
      {
        return new SelectTrigger(_trackAndTriggerIndex);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSelectTrigger
      {
        get { return Tag == 18; }
      }

      /// <summary>
      /// Case 19 pairs the index with an AudioDeviceId, so one message carries both the position
      /// and the output device.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 19)]
      public static Msg NewInsertTrackIndex(int _newTrackIndex, AudioDeviceId _outputDeviceId)
      {
        return new InsertTrackIndex(_newTrackIndex, _outputDeviceId);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsInsertTrackIndex
      {
        get { return Tag == 19; }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 20)]
      public static Msg NewInsertTrack(InsertMode item)
      {
        return new InsertTrack(item);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsInsertTrack
      {
        get { return Tag == 20; }
      }

      /// <summary>
      /// AddAudioClip carries a whole SoundInstance, while DeleteAudioClip (case 22) names a clip
      /// only by a Guid. Removing a clip therefore needs just its id.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 21)]
      public static Msg NewAddAudioClip(int _trackIndex, SoundInstance _inst)
      {
        return new AddAudioClip(_trackIndex, _inst);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsAddAudioClip
      {
        get { return Tag == 21; }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 22)]
      public static Msg NewDeleteAudioClip(int _trackIndex, Guid _instId)
      {
        return new DeleteAudioClip(_trackIndex, _instId);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsDeleteAudioClip
      {
        get { return Tag == 22; }
      }

      /// <summary>
      /// Case 23 wraps a KeyCode value.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 23)]
      public static Msg NewGlobalKeyDown(KeyCode _keyCode)
      {
        return new GlobalKeyDown(_keyCode);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsGlobalKeyDown
      {
        get { return Tag == 23; }
      }

      /// <summary>
      /// Case 24 wraps a Remoting.SharedAppMessage, letting a value of that type be passed where a
      /// Msg is expected.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 24)]
      public static Msg NewSharedAppMessage(Remoting.SharedAppMessage item)
      {
        return new SharedAppMessage(item);
      }

      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSharedAppMessage
      {
        get { return Tag == 24; }
      }

      /// <summary>
      /// Like the other data-free cases, this returns the one instance built with tag 25, so two
      /// reads give the same reference.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static Msg StopAllCues
      {
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 25)]
        get { return _unique_StopAllCues; }
      }
    }
  }
}
