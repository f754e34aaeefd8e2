/*
 * Gives the Msg union a total order: two messages are first ranked by their case tag, and only
 * when the tags match are both cast to that same case and its fields compared one at a time, in a
 * fixed order, stopping at the first field that differs. Integer fields are compared by branching
 * to -1, 0 or 1, strings by ordinal code-unit order, booleans as 0 or 1, and nested model values
 * through their own CompareTo with F#'s generic comparer. Two cases hand their comparison to
 * helper methods on AppModel instead of comparing inline. The object overload casts its argument
 * and defers to the typed method, so both interfaces share one ordering.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Audio;
using BRIVOLIX.Core.Remoting;

namespace BRIVOLIX.Core {
  public static partial class AppModel {
    public partial class Msg : IComparable<Msg>, IComparable {
      #region Scaffolding

      /// <summary>
      /// Returns a negative number, zero or a positive number; a null message ranks below every
      /// non-null one, and within a case the result comes only from the first field that differs,
      /// so later fields only break ties.
      /// </summary>
      public int CompareTo(Msg? other) {
        // When both sides are null they count as equal (0); a null left side against a non-null
        // right side ranks lower (-1).
        if (this == null) {
          return (other == null) ? 0 : (-1);
        } else {
          // A non-null message ranks above a null one, the mirror of the branch above, which keeps
          // the order antisymmetric: compare(a, null) is 1 while compare(null, a) is -1.
          if (other == null) {
            return 1;
          }
          // The raw tag fields decide the order between different cases; the switch below uses the
          // Tag property only once the two tags are known to be equal.
          var num = _tag;
          var num2 = other._tag;
          if (num == num2) {
            // Scratch results shared by the cases below; each holds one field's comparison and is
            // returned as soon as it is non-zero.
            int num3;
            int num4;
            int num5;
            // Because the tags matched, the other message is the same case as this one, which is
            // what lets every branch cast both sides to the same case type.
            switch (this.Tag) {
              case 2: {
                  Msg.InternalSetProject internalSetProject = (Msg.InternalSetProject)((object)this);
                  Msg.InternalSetProject internalSetProject2 = (Msg.InternalSetProject)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.Project item = internalSetProject.item;
                  AppModel.Project item2 = internalSetProject2.item;
                  // Both payloads are Project values, which rank themselves through their own
                  // CompareTo using F#'s generic comparer for anything nested inside them.
                  return item.CompareTo(item2, genericComparer);
                }
              case 3: {
                  Msg.ArmCue armCue = (Msg.ArmCue)((object)this);
                  Msg.ArmCue armCue2 = (Msg.ArmCue)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  int num6 = armCue._cueIndex;
                  int num7 = armCue2._cueIndex;
                  // Integers are compared by branching rather than by subtraction, so the result
                  // is always -1, 0 or 1 and extreme values cannot wrap: cue 2 against cue 5 gives
                  // -1, cue 5 against cue 5 gives 0.
                  return (num6 > num7) ? 1 : ((num6 < num7) ? (-1) : 0);
                }
              case 4: {
                  Msg.DeleteCue deleteCue = (Msg.DeleteCue)((object)this);
                  Msg.DeleteCue deleteCue2 = (Msg.DeleteCue)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  int num8 = deleteCue._cueIndex;
                  int num9 = deleteCue2._cueIndex;
                  // Same ranking as ArmCue above, but the two cases never meet here, since unequal
                  // tags are settled before the switch.
                  return (num8 > num9) ? 1 : ((num8 < num9) ? (-1) : 0);
                }
              case 6: {
                  Msg.InsertCueIndex insertCueIndex = (Msg.InsertCueIndex)((object)this);
                  Msg.InsertCueIndex insertCueIndex2 = (Msg.InsertCueIndex)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  int num10 = insertCueIndex._newCueIndex;
                  int num11 = insertCueIndex2._newCueIndex;
                  // Ranks by the index at which the new cue would be inserted.
                  return (num10 > num11) ? 1 : ((num10 < num11) ? (-1) : 0);
                }
              case 7: {
                  Msg.InsertCue insertCue = (Msg.InsertCue)((object)this);
                  Msg.InsertCue insertCue2 = (Msg.InsertCue)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.InsertMode item3 = insertCue.item;
                  AppModel.InsertMode item4 = insertCue2.item;
                  // The insert mode decides the order on its own through its CompareTo.
                  return item3.CompareTo(item4, genericComparer);
                }
              case 8: {
                  Msg.SetDefaultCueName setDefaultCueName = (Msg.SetDefaultCueName)((object)this);
                  Msg.SetDefaultCueName setDefaultCueName2 = (Msg.SetDefaultCueName)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  // Ordinal comparison orders by UTF-16 code units, not by culture, so "Cue" ranks
                  // before "cue" because 'C' is 67 and 'c' is 99; a null name ranks below any
                  // non-null one.
                  num3 = string.CompareOrdinal(setDefaultCueName._defaultCueName, setDefaultCueName2._defaultCueName);
                  // The flag below only decides the order when the two default names are
                  // identical.
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  bool shouldUpdateAllCues = setDefaultCueName._shouldUpdateAllCues;
                  bool shouldUpdateAllCues2 = setDefaultCueName2._shouldUpdateAllCues;
                  // Booleans become 0 or 1 before subtracting, so false ranks before true: false
                  // against true gives 0 - 1 = -1, true against false gives 1.
                  return ((shouldUpdateAllCues ? 1 : 0) - (shouldUpdateAllCues2 ? 1 : 0));
                }
              case 9: {
                  Msg.SetCueName setCueName = (Msg.SetCueName)((object)this);
                  Msg.SetCueName setCueName2 = (Msg.SetCueName)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = setCueName._cueIndex;
                  int cueIndex = setCueName2._cueIndex;
                  // Cue index is compared first; the name is looked at only for two renames of the
                  // same cue.
                  num3 = ((num5 > cueIndex) ? 1 : ((num5 < cueIndex) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  // Same ordinal rule as the default name above, so letter case counts.
                  return string.CompareOrdinal(setCueName._cueName, setCueName2._cueName);
                }
              case 10: {
                  Msg.SetCueNotes setCueNotes = (Msg.SetCueNotes)((object)this);
                  Msg.SetCueNotes setCueNotes2 = (Msg.SetCueNotes)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = setCueNotes._cueIndex;
                  int cueIndex = setCueNotes2._cueIndex;
                  // Notes for the same cue are ordered ordinally only after the cue indexes tie,
                  // so notes never reorder messages aimed at different cues.
                  num3 = ((num5 > cueIndex) ? 1 : ((num5 < cueIndex) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  return string.CompareOrdinal(setCueNotes._cueNotes, setCueNotes2._cueNotes);
                }
              case 11: {
                  Msg.ToggleCueExpanded toggleCueExpanded = (Msg.ToggleCueExpanded)((object)this);
                  Msg.ToggleCueExpanded toggleCueExpanded2 = (Msg.ToggleCueExpanded)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  int num12 = toggleCueExpanded._cueIndex;
                  int num13 = toggleCueExpanded2._cueIndex;
                  // Only the cue index distinguishes two toggle messages.
                  return (num12 > num13) ? 1 : ((num12 < num13) ? (-1) : 0);
                }
              case 12: {
                  Msg.TriggerCue triggerCue = (Msg.TriggerCue)((object)this);
                  Msg.TriggerCue triggerCue2 = (Msg.TriggerCue)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  int num14 = triggerCue._cueIndex;
                  int num15 = triggerCue2._cueIndex;
                  // Two trigger messages for the same cue index are equal.
                  return (num14 > num15) ? 1 : ((num14 < num15) ? (-1) : 0);
                }
              case 13: {
                  Msg.DeleteTrack deleteTrack = (Msg.DeleteTrack)((object)this);
                  Msg.DeleteTrack deleteTrack2 = (Msg.DeleteTrack)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  int num16 = deleteTrack._trackIndex;
                  int num17 = deleteTrack2._trackIndex;
                  // Track deletions rank by track index alone.
                  return (num16 > num17) ? 1 : ((num16 < num17) ? (-1) : 0);
                }
              case 15: {
                  Msg.SetTrackName setTrackName = (Msg.SetTrackName)((object)this);
                  Msg.SetTrackName setTrackName2 = (Msg.SetTrackName)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = setTrackName._trackIndex;
                  int num18 = setTrackName2._trackIndex;
                  // Track index first, then the track name by ordinal order, following the same
                  // pattern as the cue-name case.
                  num3 = ((num5 > num18) ? 1 : ((num5 < num18) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  return string.CompareOrdinal(setTrackName._name, setTrackName2._name);
                }
              case 16: {
                  Msg.ToggleTrackExpanded toggleTrackExpanded = (Msg.ToggleTrackExpanded)((object)this);
                  Msg.ToggleTrackExpanded toggleTrackExpanded2 = (Msg.ToggleTrackExpanded)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  int num19 = toggleTrackExpanded._trackIndex;
                  int num20 = toggleTrackExpanded2._trackIndex;
                  // Track expansion toggles compare only their track index.
                  return (num19 > num20) ? 1 : ((num19 < num20) ? (-1) : 0);
                }
              case 17: {
                  Msg.TrackMsg trackMsg = (Msg.TrackMsg)((object)this);
                  Msg.TrackMsg trackMsg2 = (Msg.TrackMsg)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = trackMsg.trackI;
                  int num21 = trackMsg2.trackI;
                  // The track index outranks the wrapped track message, so every message for track
                  // 1 sorts before any message for track 2, whatever it carries.
                  num3 = ((num5 > num21) ? 1 : ((num5 < num21) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.TrackMsg item5 = trackMsg.item2;
                  AppModel.TrackMsg item6 = trackMsg2.item2;
                  // The nested track message decides the order for messages on the same track,
                  // through its own comparison.
                  return item5.CompareTo(item6, genericComparer);
                }
              case 18: {
                  Msg.SelectTrigger selectTrigger = (Msg.SelectTrigger)((object)this);
                  Msg.SelectTrigger selectTrigger2 = (Msg.SelectTrigger)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  Tuple<int, int> trackAndTriggerIndex = selectTrigger._trackAndTriggerIndex;
                  Tuple<int, int> trackAndTriggerIndex2 = selectTrigger2._trackAndTriggerIndex;
                  num5 = trackAndTriggerIndex.Item1;
                  int item7 = trackAndTriggerIndex.Item2;
                  num4 = trackAndTriggerIndex2.Item1;
                  int item8 = trackAndTriggerIndex2.Item2;
                  // The tuple is ranked lexicographically: (1, 5) against (2, 0) gives -1 from the
                  // track alone; (2, 3) against (2, 7) ties on the track and gives -1 from the
                  // trigger index.
                  num3 = ((num5 > num4) ? 1 : ((num5 < num4) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  return (item7 > item8) ? 1 : ((item7 < item8) ? (-1) : 0);
                }
              case 19: {
                  Msg.InsertTrackIndex insertTrackIndex = (Msg.InsertTrackIndex)((object)this);
                  Msg.InsertTrackIndex insertTrackIndex2 = (Msg.InsertTrackIndex)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = insertTrackIndex._newTrackIndex;
                  int num22 = insertTrackIndex2._newTrackIndex;
                  // Insertion index first; the output device is compared only when both messages
                  // insert at the same position.
                  num3 = ((num5 > num22) ? 1 : ((num5 < num22) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  AudioDeviceId outputDeviceId = insertTrackIndex._outputDeviceId;
                  AudioDeviceId outputDeviceId2 = insertTrackIndex2._outputDeviceId;
                  // Device ids rank through their own CompareTo with the generic comparer.
                  return outputDeviceId.CompareTo(outputDeviceId2, genericComparer);
                }
              case 20: {
                  Msg.InsertTrack insertTrack = (Msg.InsertTrack)((object)this);
                  Msg.InsertTrack insertTrack2 = (Msg.InsertTrack)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.InsertMode item3 = insertTrack.item;
                  AppModel.InsertMode item4 = insertTrack2.item;
                  return item3.CompareTo(item4, genericComparer);
                }
              case 21: {
                  Msg.AddAudioClip addAudioClip = (Msg.AddAudioClip)((object)this);
                  Msg.AddAudioClip addAudioClip2 = (Msg.AddAudioClip)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = addAudioClip._trackIndex;
                  int num23 = addAudioClip2._trackIndex;
                  // Clips for different tracks are ordered by track; for the same track the sound
                  // instance decides.
                  num3 = ((num5 > num23) ? 1 : ((num5 < num23) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.SoundInstance inst = addAudioClip._inst;
                  AppModel.SoundInstance inst2 = addAudioClip2._inst;
                  return inst.CompareTo(inst2, genericComparer);
                }
              case 22: {
                  Msg.DeleteAudioClip deleteAudioClip = (Msg.DeleteAudioClip)((object)this);
                  Msg.DeleteAudioClip deleteAudioClip2 = (Msg.DeleteAudioClip)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = deleteAudioClip._trackIndex;
                  int num24 = deleteAudioClip2._trackIndex;
                  num3 = ((num5 > num24) ? 1 : ((num5 < num24) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  // The clip ids are Guids, compared through F#'s generic comparison, and only
                  // when both deletions target the same track.
                  return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Guid>(Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer, deleteAudioClip._instId, deleteAudioClip2._instId);
                }
              case 23: {
                  Msg.GlobalKeyDown globalKeyDown = (Msg.GlobalKeyDown)((object)this);
                  Msg.GlobalKeyDown globalKeyDown2 = (Msg.GlobalKeyDown)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.KeyCode keyCode = globalKeyDown._keyCode;
                  AppModel.KeyCode keyCode2 = globalKeyDown2._keyCode;
                  // Key presses rank by their key code's own ordering.
                  return keyCode.CompareTo(keyCode2, genericComparer);
                }
              case 24: {
                  Msg.SharedAppMessage sharedAppMessage = (Msg.SharedAppMessage)((object)this);
                  Msg.SharedAppMessage sharedAppMessage2 = (Msg.SharedAppMessage)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  BRIVOLIX.Core.Remoting.SharedAppMessage item9 = sharedAppMessage.item;
                  BRIVOLIX.Core.Remoting.SharedAppMessage item10 = sharedAppMessage2.item;
                  // The wrapped shared message from the remoting layer supplies the whole order
                  // for this case.
                  return item9.CompareTo(item10, genericComparer);
                }
              case 27: {
                  Msg.SetProjectBaseDir setProjectBaseDir = (Msg.SetProjectBaseDir)((object)this);
                  Msg.SetProjectBaseDir setProjectBaseDir2 = (Msg.SetProjectBaseDir)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  // Three-step chain: the first payload string by ordinal order, then the set name
                  // by generic comparison, then the save flag with false before true.
                  num3 = string.CompareOrdinal(setProjectBaseDir.item1, setProjectBaseDir2.item1);
                  if (num3 != 0) {
                    return num3;
                  }
                  // The set-name field is ranked through F#'s generic comparison rather than an
                  // ordinal string compare.
                  num5 = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer, setProjectBaseDir._setName, setProjectBaseDir2._setName);
                  if (num5 != 0) {
                    return num5;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  bool saveIfSuccessful = setProjectBaseDir._saveIfSuccessful;
                  bool saveIfSuccessful2 = setProjectBaseDir2._saveIfSuccessful;
                  // Same 0/1 subtraction as the default-name flag: a message that does not save
                  // ranks before one that does.
                  return ((saveIfSuccessful ? 1 : 0) - (saveIfSuccessful2 ? 1 : 0));
                }
              case 29: {
                  Msg.LoadProject loadProject = (Msg.LoadProject)((object)this);
                  Msg.LoadProject loadProject2 = (Msg.LoadProject)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.Project item = loadProject.item;
                  AppModel.Project item2 = loadProject2.item;
                  // Compares the same payload type as the set-project case, but a LoadProject and
                  // a set-project message never reach this code together because their tags
                  // differ.
                  return item.CompareTo(item2, genericComparer);
                }
              case 34: {
                  Msg.TriggerMsg triggerMsg = (Msg.TriggerMsg)((object)this);
                  Msg.TriggerMsg triggerMsg2 = (Msg.TriggerMsg)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = triggerMsg._cueIndex;
                  int num25 = triggerMsg2._cueIndex;
                  // Four fields in order: cue index, then track index, then trigger list position,
                  // then the trigger message itself, each consulted only when all earlier ones
                  // tie.
                  num3 = ((num5 > num25) ? 1 : ((num5 < num25) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = triggerMsg._trackIndex;
                  int trackIndex = triggerMsg2._trackIndex;
                  num3 = ((num5 > trackIndex) ? 1 : ((num5 < trackIndex) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  int num26 = triggerMsg._triggerListI;
                  int num27 = triggerMsg2._triggerListI;
                  num5 = ((num26 > num27) ? 1 : ((num26 < num27) ? (-1) : 0));
                  if (num5 != 0) {
                    return num5;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.TriggerMsg msg = triggerMsg._msg;
                  AppModel.TriggerMsg msg2 = triggerMsg2._msg;
                  // The nested trigger message is the final tie-breaker, compared through its own
                  // CompareTo.
                  return msg.CompareTo(msg2, genericComparer);
                }
              case 35: {
                  Msg.ReplaceSoundInstance replaceSoundInstance = (Msg.ReplaceSoundInstance)((object)this);
                  Msg.ReplaceSoundInstance replaceSoundInstance2 = (Msg.ReplaceSoundInstance)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = replaceSoundInstance._trackI;
                  int num28 = replaceSoundInstance2._trackI;
                  // Five fields in order: track, old instance id, new instance id, new instance,
                  // new start trigger; for example two replacements on track 0 with the same old
                  // id are ordered by their new ids.
                  num3 = ((num5 > num28) ? 1 : ((num5 < num28) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  // Instance ids are ranked through F#'s generic comparison.
                  num5 = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer, replaceSoundInstance._oldInstId, replaceSoundInstance2._oldInstId);
                  if (num5 != 0) {
                    return num5;
                  }
                  num4 = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic(Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer, replaceSoundInstance._newInstId, replaceSoundInstance2._newInstId);
                  if (num4 != 0) {
                    return num4;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.SoundInstance newInst = replaceSoundInstance._newInst;
                  AppModel.SoundInstance newInst2 = replaceSoundInstance2._newInst;
                  // The new instance is compared only when all three ids match.
                  num3 = newInst.CompareTo(newInst2, genericComparer);
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  BRIVOLIX.Core.Audio.AudioCommands.StartInstance newStartTrigger = replaceSoundInstance._newStartTrigger;
                  BRIVOLIX.Core.Audio.AudioCommands.StartInstance newStartTrigger2 = replaceSoundInstance2._newStartTrigger;
                  // The start command is the last field consulted, so it only separates messages
                  // that agree on everything else.
                  return newStartTrigger.CompareTo(newStartTrigger2, genericComparer);
                }
              case 36:
                // This case is compared by a helper on AppModel, given both messages and a null
                // third argument.
                return AppModel.CompareMsgCase25(this, other, null);
              case 37: {
                  Msg.MoveOrCreateTrigger moveOrCreateTrigger = (Msg.MoveOrCreateTrigger)((object)this);
                  Msg.MoveOrCreateTrigger moveOrCreateTrigger2 = (Msg.MoveOrCreateTrigger)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = moveOrCreateTrigger._trackI;
                  int num29 = moveOrCreateTrigger2._trackI;
                  // Field order is source track, drag source, destination cue, destination track,
                  // then destination, so the drag source outranks where the trigger is going.
                  num3 = ((num5 > num29) ? 1 : ((num5 < num29) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.DragSrc dragSrc = moveOrCreateTrigger._dragSrc;
                  AppModel.DragSrc dragSrc2 = moveOrCreateTrigger2._dragSrc;
                  // The drag source is compared through its own CompareTo before any destination
                  // field is looked at.
                  num5 = dragSrc.CompareTo(dragSrc2, genericComparer);
                  if (num5 != 0) {
                    return num5;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  int dstCueI = moveOrCreateTrigger._dstCueI;
                  int dstCueI2 = moveOrCreateTrigger2._dstCueI;
                  // Destination cue is compared before destination track, so among moves from the
                  // same source the cue index decides first.
                  num3 = ((dstCueI > dstCueI2) ? 1 : ((dstCueI < dstCueI2) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  num5 = moveOrCreateTrigger._dstTrackI;
                  int dstTrackI = moveOrCreateTrigger2._dstTrackI;
                  num3 = ((num5 > dstTrackI) ? 1 : ((num5 < dstTrackI) ? (-1) : 0));
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.MoveOrCreateTriggerDst dst = moveOrCreateTrigger._dst;
                  AppModel.MoveOrCreateTriggerDst dst2 = moveOrCreateTrigger2._dst;
                  // The destination value settles any remaining tie.
                  return dst.CompareTo(dst2, genericComparer);
                }
              case 38: {
                  Msg.SetWorkspace setWorkspace = (Msg.SetWorkspace)((object)this);
                  Msg.SetWorkspace setWorkspace2 = (Msg.SetWorkspace)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.Workspace item11 = setWorkspace.item;
                  AppModel.Workspace item12 = setWorkspace2.item;
                  // Workspaces rank through their own CompareTo.
                  return item11.CompareTo(item12, genericComparer);
                }
              case 40: {
                  Msg.CmdPaletteMsg cmdPaletteMsg = (Msg.CmdPaletteMsg)((object)this);
                  Msg.CmdPaletteMsg cmdPaletteMsg2 = (Msg.CmdPaletteMsg)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.CmdPaletteMsg item13 = cmdPaletteMsg.item;
                  AppModel.CmdPaletteMsg item14 = cmdPaletteMsg2.item;
                  // The wrapped palette message decides the order on its own.
                  return item13.CompareTo(item14, genericComparer);
                }
              case 42: {
                  Msg.OpenPage openPage = (Msg.OpenPage)((object)this);
                  Msg.OpenPage openPage2 = (Msg.OpenPage)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  Page item15 = openPage.item;
                  Page item16 = openPage2.item;
                  // Pages rank through their own comparison.
                  return item15.CompareTo(item16, genericComparer);
                }
              case 45: {
                  Msg.PaneMsg paneMsg = (Msg.PaneMsg)((object)this);
                  Msg.PaneMsg paneMsg2 = (Msg.PaneMsg)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  PaneId item17 = paneMsg.item1;
                  PaneId item18 = paneMsg2.item1;
                  // The pane id comes first, so all messages for one pane sort together before the
                  // pane message itself is compared.
                  num3 = item17.CompareTo(item18, genericComparer);
                  if (num3 != 0) {
                    return num3;
                  }
                  genericComparer = LanguagePrimitives.GenericComparer;
                  AppModel.PaneMsg item19 = paneMsg.item2;
                  AppModel.PaneMsg item20 = paneMsg2.item2;
                  return item19.CompareTo(item20, genericComparer);
                }
              case 46: {
                  Msg.ShowOrActivatePanel showOrActivatePanel = (Msg.ShowOrActivatePanel)((object)this);
                  Msg.ShowOrActivatePanel showOrActivatePanel2 = (Msg.ShowOrActivatePanel)((object)other);
                  IComparer genericComparer = LanguagePrimitives.GenericComparer;
                  DynamicPanel item21 = showOrActivatePanel.item;
                  DynamicPanel item22 = showOrActivatePanel2.item;
                  // Panels rank through their own CompareTo.
                  return item21.CompareTo(item22, genericComparer);
                }
              case 47:
                // Like the earlier delegated case, this one is compared by a helper on AppModel
                // with a null third argument.
                return AppModel.CompareMsgCase32(this, other, null);
              // A tag not listed has no fields to compare, so two such messages with equal tags
              // count as equal.
              default:
                // Reached only when the tags are equal, so returning 0 here never hides a
                // difference between two cases.
                return 0;
            }
          }
          // Different kinds sort by tag alone, so no field is ever compared across kinds. Tags run
          // 0 to 47, so the subtraction cannot overflow. Its size is not a fixed -1 or 1: ArmCue
          // (3) against TriggerCue (12) gives -9, so callers may rely only on the sign.
          return num - num2;
        }
      }
      /// <summary>
      /// Casting with a plain (Msg) cast means a null argument becomes a null Msg and ranks below
      /// this one (1), while an object of any other type throws InvalidCastException instead of
      /// being ordered.
      /// </summary>
      public int CompareTo(object obj) {
        return this.CompareTo((Msg)obj);
      }
      #endregion
    }
  }
}
