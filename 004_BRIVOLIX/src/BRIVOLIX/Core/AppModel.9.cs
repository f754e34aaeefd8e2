/*
 * Orders AppModel.Msg values against another object, using a caller-supplied IComparer for nested
 * structured values. Messages of different cases are ordered by their integer tag alone. Messages
 * of the same case are compared field by field, in a fixed order, and the first field that differs
 * decides. Integers and booleans use their own CompareTo, strings use ordinal comparison, and Guid
 * and option fields go through F# generic comparison with the comparer. Nested model types compare
 * themselves with the same comparer, two cases are handed to helper functions, and cases without a
 * branch compare equal once their tags match.
 */
namespace BRIVOLIX.Core;

using System;
using System.Collections;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Audio;

public static partial class AppModel {
    public partial class Msg : IEquatable<AppModel.Msg>, IStructuralEquatable, IComparable<AppModel.Msg>, IComparable, IStructuralComparable {

        /// <summary>
        /// Returns a negative, zero or positive number. The argument must be a Msg or null, because
        /// any other type makes the cast throw before any comparison starts. The same comp is
        /// passed to every nested CompareTo and generic comparison below, so one comparer governs
        /// the whole message tree.
        /// </summary>
        public int CompareTo(object obj, IComparer comp) {
            AppModel.Msg that = (AppModel.Msg)obj;
            // A null argument ranks below any message, so comparing a message against null yields
            // 1.
            if (that == null) {
                return 1;
            }
            // Tags are read before any downcast so that messages of different cases are ordered
            // without touching their fields. The casts in the switch rely on both tags being
            // equal.
            int num1 = this._tag;
            int num2 = that._tag;
            // For different cases, the sign of the tag difference decides. For example, ArmCue
            // (tag 3) against DeleteCue (tag 4) gives 3 - 4 = -1, so ArmCue sorts first whatever
            // its cue index.
            if (num1 != num2) {
                return num1 - num2;
            }
            // Tags are equal from here on, so each branch can cast both this and that to the same
            // case type.
            switch (this.Tag) {
                case 2: {
                    AppModel.Msg.InternalSetProject fromProj = (AppModel.Msg.InternalSetProject)this;
                    AppModel.Msg.InternalSetProject toProj = (AppModel.Msg.InternalSetProject)that;
                    Project proj1 = fromProj.item;
                    Project proj2 = toProj.item;
                    // Project ordering is delegated with comp passed through, so a custom comparer
                    // also reaches the fields inside the project.
                    return proj1.CompareTo((object)proj2, comp);
                }
                case 3: {
                    AppModel.Msg.ArmCue armCueFrom = (AppModel.Msg.ArmCue)this;
                    AppModel.Msg.ArmCue armCueTo = (AppModel.Msg.ArmCue)that;
                    // A single int field decides. ArmCue for cue 2 against ArmCue for cue 5 gives
                    // a negative result.
                    return armCueFrom._cueIndex.CompareTo(armCueTo._cueIndex);
                }
                case 4: {
                    AppModel.Msg.DeleteCue deleteCueFrom = (AppModel.Msg.DeleteCue)this;
                    AppModel.Msg.DeleteCue deleteCueTo = (AppModel.Msg.DeleteCue)that;
                    return deleteCueFrom._cueIndex.CompareTo(deleteCueTo._cueIndex);
                }
                case 6: {
                    AppModel.Msg.InsertCueIndex insertCueIndexFrom = (AppModel.Msg.InsertCueIndex)this;
                    AppModel.Msg.InsertCueIndex insertCueIndexTo = (AppModel.Msg.InsertCueIndex)that;
                    return insertCueIndexFrom._newCueIndex.CompareTo(insertCueIndexTo._newCueIndex);
                }
                case 7: {
                    AppModel.Msg.InsertCue insertCueFrom = (AppModel.Msg.InsertCue)this;
                    AppModel.Msg.InsertCue insertCueTo = (AppModel.Msg.InsertCue)that;
                    InsertMode insertMode1 = insertCueFrom.item;
                    InsertMode insertMode2 = insertCueTo.item;
                    // InsertMode values compare themselves with comp; the InsertTrack branch below
                    // does the same.
                    return insertMode1.CompareTo((object)insertMode2, comp);
                }
                case 8: {
                    AppModel.Msg.SetDefaultCueName setDefaultCueNameFrom = (AppModel.Msg.SetDefaultCueName)this;
                    AppModel.Msg.SetDefaultCueName setDefaultCueNameTo = (AppModel.Msg.SetDefaultCueName)that;
                    // Ordinal comparison works on UTF-16 code units without culture rules, so "a"
                    // against "B" is positive (0x61 > 0x42), and a null name sorts before any
                    // non-null one. The flag only breaks ties between identical names.
                    int num3 = string.CompareOrdinal(setDefaultCueNameFrom._defaultCueName, setDefaultCueNameTo._defaultCueName);
                    if (num3 != 0) {
                        return num3;
                    }
                    bool shouldUpdateAllCues1 = setDefaultCueNameFrom._shouldUpdateAllCues;
                    bool shouldUpdateAllCues2 = setDefaultCueNameTo._shouldUpdateAllCues;
                    // For booleans, false sorts before true, so with equal names the message that
                    // does not update all cues comes first.
                    return shouldUpdateAllCues1.CompareTo(shouldUpdateAllCues2);
                }
                case 9: {
                    AppModel.Msg.SetCueName setCueNameFrom = (AppModel.Msg.SetCueName)this;
                    AppModel.Msg.SetCueName setCueNameTo = (AppModel.Msg.SetCueName)that;
                    // The cue index decides before the text is looked at, so (1, "z") sorts before
                    // (2, "a").
                    int num4 = setCueNameFrom._cueIndex.CompareTo(setCueNameTo._cueIndex);
                    if (num4 != 0) {
                        return num4;
                    }
                    return string.CompareOrdinal(setCueNameFrom._cueName, setCueNameTo._cueName);
                }
                case 10: {
                    AppModel.Msg.SetCueNotes setCueNotesFrom = (AppModel.Msg.SetCueNotes)this;
                    AppModel.Msg.SetCueNotes setCueNotesTo = (AppModel.Msg.SetCueNotes)that;
                    // Notes use the same index-then-ordinal-text order as names.
                    int num5 = setCueNotesFrom._cueIndex.CompareTo(setCueNotesTo._cueIndex);
                    if (num5 != 0) {
                        return num5;
                    }
                    return string.CompareOrdinal(setCueNotesFrom._cueNotes, setCueNotesTo._cueNotes);
                }
                case 11: {
                    AppModel.Msg.ToggleCueExpanded toggleCueExpandedFrom = (AppModel.Msg.ToggleCueExpanded)this;
                    AppModel.Msg.ToggleCueExpanded toggleCueExpandedTo = (AppModel.Msg.ToggleCueExpanded)that;
                    return toggleCueExpandedFrom._cueIndex.CompareTo(toggleCueExpandedTo._cueIndex);
                }
                case 12: {
                    AppModel.Msg.TriggerCue triggerCueFrom = (AppModel.Msg.TriggerCue)this;
                    AppModel.Msg.TriggerCue triggerCueTo = (AppModel.Msg.TriggerCue)that;
                    return triggerCueFrom._cueIndex.CompareTo(triggerCueTo._cueIndex);
                }
                case 13: {
                    AppModel.Msg.DeleteTrack deleteTrackFrom = (AppModel.Msg.DeleteTrack)this;
                    AppModel.Msg.DeleteTrack deleteTrackTo = (AppModel.Msg.DeleteTrack)that;
                    return deleteTrackFrom._trackIndex.CompareTo(deleteTrackTo._trackIndex);
                }
                case 15: {
                    AppModel.Msg.SetTrackName setTrackNameFrom = (AppModel.Msg.SetTrackName)this;
                    AppModel.Msg.SetTrackName setTrackNameTo = (AppModel.Msg.SetTrackName)that;
                    // Track names follow the same pattern: the track index first, then the ordinal
                    // name.
                    int num6 = setTrackNameFrom._trackIndex.CompareTo(setTrackNameTo._trackIndex);
                    if (num6 != 0) {
                        return num6;
                    }
                    return string.CompareOrdinal(setTrackNameFrom._name, setTrackNameTo._name);
                }
                case 16: {
                    AppModel.Msg.ToggleTrackExpanded toggleTrackExpandedFrom = (AppModel.Msg.ToggleTrackExpanded)this;
                    AppModel.Msg.ToggleTrackExpanded toggleTrackExpandedTo = (AppModel.Msg.ToggleTrackExpanded)that;
                    return toggleTrackExpandedFrom._trackIndex.CompareTo(toggleTrackExpandedTo._trackIndex);
                }
                case 17: {
                    AppModel.Msg.TrackMsg trackMsgFrom = (AppModel.Msg.TrackMsg)this;
                    AppModel.Msg.TrackMsg trackMsgTo = (AppModel.Msg.TrackMsg)that;
                    // The track index decides first, and the nested track message is compared only
                    // when both messages target the same track.
                    int num7 = trackMsgFrom.trackI.CompareTo(trackMsgTo.trackI);
                    if (num7 != 0) {
                        return num7;
                    }
                    AppModel.TrackMsg trackMsg1 = trackMsgFrom.item2;
                    AppModel.TrackMsg trackMsg2 = trackMsgTo.item2;
                    return trackMsg1.CompareTo((object)trackMsg2, comp);
                }
                case 18: {
                    AppModel.Msg.SelectTrigger selectTriggerFrom = (AppModel.Msg.SelectTrigger)this;
                    AppModel.Msg.SelectTrigger selectTriggerTo = (AppModel.Msg.SelectTrigger)that;
                    // The pair is ordered lexicographically. For (1,5) against (1,3), the track
                    // indices are equal, so 5 against 3 gives a positive result.
                    Tuple<int, int> indexFrom = selectTriggerFrom._trackAndTriggerIndex;
                    Tuple<int, int> indexTo = selectTriggerTo._trackAndTriggerIndex;
                    int numTrack = indexFrom.Item1.CompareTo(indexTo.Item1);
                    if (numTrack != 0) {
                        return numTrack;
                    }
                    return indexFrom.Item2.CompareTo(indexTo.Item2);
                }
                case 19: {
                    AppModel.Msg.InsertTrackIndex insertTrackIndexFrom = (AppModel.Msg.InsertTrackIndex)this;
                    AppModel.Msg.InsertTrackIndex insertTrackIndexTo = (AppModel.Msg.InsertTrackIndex)that;
                    // The insert position comes first; the output device identifier is compared
                    // with comp only when the positions match.
                    int num8 = insertTrackIndexFrom._newTrackIndex.CompareTo(insertTrackIndexTo._newTrackIndex);
                    if (num8 != 0) {
                        return num8;
                    }
                    AudioDeviceId audioDeviceId1 = insertTrackIndexFrom._outputDeviceId;
                    AudioDeviceId audioDeviceId2 = insertTrackIndexTo._outputDeviceId;
                    return audioDeviceId1.CompareTo((object)audioDeviceId2, comp);
                }
                case 20: {
                    AppModel.Msg.InsertTrack insertTrackFrom = (AppModel.Msg.InsertTrack)this;
                    AppModel.Msg.InsertTrack insertTrackTo = (AppModel.Msg.InsertTrack)that;
                    InsertMode insertMode3 = insertTrackFrom.item;
                    InsertMode insertMode4 = insertTrackTo.item;
                    return insertMode3.CompareTo((object)insertMode4, comp);
                }
                case 21: {
                    AppModel.Msg.AddAudioClip addAudioClipFrom = (AppModel.Msg.AddAudioClip)this;
                    AppModel.Msg.AddAudioClip addAudioClipTo = (AppModel.Msg.AddAudioClip)that;
                    int num9 = addAudioClipFrom._trackIndex.CompareTo(addAudioClipTo._trackIndex);
                    if (num9 != 0) {
                        return num9;
                    }
                    AppModel.SoundInstance soundInstance1 = addAudioClipFrom._inst;
                    AppModel.SoundInstance soundInstance2 = addAudioClipTo._inst;
                    // Sound instances on the same track are ordered by the instance type's own
                    // comparison.
                    return soundInstance1.CompareTo((object)soundInstance2, comp);
                }
                case 22: {
                    AppModel.Msg.DeleteAudioClip deleteAudioClipFrom = (AppModel.Msg.DeleteAudioClip)this;
                    AppModel.Msg.DeleteAudioClip deleteAudioClipTo = (AppModel.Msg.DeleteAudioClip)that;
                    int num10 = deleteAudioClipFrom._trackIndex.CompareTo(deleteAudioClipTo._trackIndex);
                    if (num10 != 0) {
                        return num10;
                    }
                    // The Guid goes through F# generic comparison with comp rather than
                    // Guid.CompareTo directly, so the active comparer applies to it as well.
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Guid>(comp, deleteAudioClipFrom._instId, deleteAudioClipTo._instId);
                }
                case 23: {
                    AppModel.Msg.GlobalKeyDown globalKeyDownFrom = (AppModel.Msg.GlobalKeyDown)this;
                    AppModel.Msg.GlobalKeyDown globalKeyDownTo = (AppModel.Msg.GlobalKeyDown)that;
                    AppModel.KeyCode keyCode1 = globalKeyDownFrom._keyCode;
                    AppModel.KeyCode keyCode2 = globalKeyDownTo._keyCode;
                    // Key codes compare through their own structural comparison.
                    return keyCode1.CompareTo((object)keyCode2, comp);
                }
                case 24: {
                    AppModel.Msg.SharedAppMessage sharedAppMessageFrom = (AppModel.Msg.SharedAppMessage)this;
                    AppModel.Msg.SharedAppMessage sharedAppMessageTo = (AppModel.Msg.SharedAppMessage)that;
                    BRIVOLIX.Core.Remoting.SharedAppMessage sharedAppMessage1 = sharedAppMessageFrom.item;
                    BRIVOLIX.Core.Remoting.SharedAppMessage sharedAppMessage2 = sharedAppMessageTo.item;
                    // Remoting messages delegate to the SharedAppMessage type from the Remoting
                    // namespace, not the nested case of the same name.
                    return sharedAppMessage1.CompareTo((object)sharedAppMessage2, comp);
                }
                case 27: {
                    AppModel.Msg.SetProjectBaseDir setProjectBaseDirFrom = (AppModel.Msg.SetProjectBaseDir)this;
                    AppModel.Msg.SetProjectBaseDir setProjectBaseDirTo = (AppModel.Msg.SetProjectBaseDir)that;
                    // Keys in order: the base directory text (ordinal), then the optional set
                    // name, then the save flag.
                    int num11 = string.CompareOrdinal(setProjectBaseDirFrom.item1, setProjectBaseDirTo.item1);
                    if (num11 != 0) {
                        return num11;
                    }
                    // Option values go through F# generic comparison: None sorts before any Some,
                    // and two Some values compare by their contents.
                    int num12 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<string>>(comp, setProjectBaseDirFrom._setName, setProjectBaseDirTo._setName);
                    if (num12 != 0) {
                        return num12;
                    }
                    // Reached only when directory and set name both match; false sorts before
                    // true.
                    bool saveIfSuccessful1 = setProjectBaseDirFrom._saveIfSuccessful;
                    bool saveIfSuccessful2 = setProjectBaseDirTo._saveIfSuccessful;
                    return saveIfSuccessful1.CompareTo(saveIfSuccessful2);
                }
                case 29: {
                    AppModel.Msg.LoadProject loadProjectFrom = (AppModel.Msg.LoadProject)this;
                    AppModel.Msg.LoadProject loadProjectTo = (AppModel.Msg.LoadProject)that;
                    Project proj3 = loadProjectFrom.item;
                    Project proj4 = loadProjectTo.item;
                    // Uses the same project comparison as the set-project case, but is reached
                    // only for its own tag, so the two cases never compare against each other
                    // field-wise.
                    return proj3.CompareTo((object)proj4, comp);
                }
                case 34: {
                    AppModel.Msg.TriggerMsg triggerMsgFrom = (AppModel.Msg.TriggerMsg)this;
                    AppModel.Msg.TriggerMsg triggerMsgTo = (AppModel.Msg.TriggerMsg)that;
                    // Four keys in order: cue index, track index, trigger list index, then the
                    // nested trigger message. With equal cue indices, track 0 against track 1
                    // returns negative without reading the later keys.
                    int num13 = triggerMsgFrom._cueIndex.CompareTo(triggerMsgTo._cueIndex);
                    if (num13 != 0) {
                        return num13;
                    }
                    int num14 = triggerMsgFrom._trackIndex.CompareTo(triggerMsgTo._trackIndex);
                    if (num14 != 0) {
                        return num14;
                    }
                    int num15 = triggerMsgFrom._triggerListI.CompareTo(triggerMsgTo._triggerListI);
                    if (num15 != 0) {
                        return num15;
                    }
                    AppModel.TriggerMsg triggerMsg1 = triggerMsgFrom._msg;
                    AppModel.TriggerMsg triggerMsg2 = triggerMsgTo._msg;
                    return triggerMsg1.CompareTo((object)triggerMsg2, comp);
                }
                case 35: {
                    AppModel.Msg.ReplaceSoundInstance replaceSoundInstanceFrom = (AppModel.Msg.ReplaceSoundInstance)this;
                    AppModel.Msg.ReplaceSoundInstance replaceSoundInstanceTo = (AppModel.Msg.ReplaceSoundInstance)that;
                    // Five keys, each breaking ties left by the previous one: track index, old
                    // instance id, new instance id, new instance, then new start command.
                    int num16 = replaceSoundInstanceFrom._trackI.CompareTo(replaceSoundInstanceTo._trackI);
                    if (num16 != 0) {
                        return num16;
                    }
                    int num17 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Guid>(comp, replaceSoundInstanceFrom._oldInstId, replaceSoundInstanceTo._oldInstId);
                    if (num17 != 0) {
                        return num17;
                    }
                    int num18 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Guid>(comp, replaceSoundInstanceFrom._newInstId, replaceSoundInstanceTo._newInstId);
                    if (num18 != 0) {
                        return num18;
                    }
                    AppModel.SoundInstance soundInstance3 = replaceSoundInstanceFrom._newInst;
                    AppModel.SoundInstance soundInstance4 = replaceSoundInstanceTo._newInst;
                    // The whole new instance is compared only when both instance ids already
                    // match.
                    int num19 = soundInstance3.CompareTo((object)soundInstance4, comp);
                    if (num19 != 0) {
                        return num19;
                    }
                    AudioCommands.StartInstance startInstance1 = replaceSoundInstanceFrom._newStartTrigger;
                    AudioCommands.StartInstance startInstance2 = replaceSoundInstanceTo._newStartTrigger;
                    // The start command compares itself last, with the same comparer.
                    return startInstance1.CompareTo((object)startInstance2, comp);
                }
                case 36:
                    // This case is compared by AppModel.abz, which receives the comparer and both
                    // messages. The result is returned unchanged.
                    return AppModel.abz(comp, this, that, null);
                case 37: {
                    AppModel.Msg.MoveOrCreateTrigger moveOrCreateTriggerFrom = (AppModel.Msg.MoveOrCreateTrigger)this;
                    AppModel.Msg.MoveOrCreateTrigger moveOrCreateTriggerTo = (AppModel.Msg.MoveOrCreateTrigger)that;
                    // Keys in order: source track, drag source, destination cue, destination
                    // track, then the destination value.
                    int num20 = moveOrCreateTriggerFrom._trackI.CompareTo(moveOrCreateTriggerTo._trackI);
                    if (num20 != 0) {
                        return num20;
                    }
                    AppModel.DragSrc dragSrc1 = moveOrCreateTriggerFrom._dragSrc;
                    AppModel.DragSrc dragSrc2 = moveOrCreateTriggerTo._dragSrc;
                    // Drag sources compare themselves with comp; cue and track destinations are
                    // read only on a tie.
                    int num21 = dragSrc1.CompareTo((object)dragSrc2, comp);
                    if (num21 != 0) {
                        return num21;
                    }
                    int num22 = moveOrCreateTriggerFrom._dstCueI.CompareTo(moveOrCreateTriggerTo._dstCueI);
                    if (num22 != 0) {
                        return num22;
                    }
                    int num23 = moveOrCreateTriggerFrom._dstTrackI.CompareTo(moveOrCreateTriggerTo._dstTrackI);
                    if (num23 != 0) {
                        return num23;
                    }
                    AppModel.MoveOrCreateTriggerDst triggerDst1 = moveOrCreateTriggerFrom._dst;
                    AppModel.MoveOrCreateTriggerDst triggerDst2 = moveOrCreateTriggerTo._dst;
                    // The destination value is the final tie-breaker and uses its own comparison.
                    return triggerDst1.CompareTo((object)triggerDst2, comp);
                }
                case 38: {
                    AppModel.Msg.SetWorkspace setWorkspaceFrom = (AppModel.Msg.SetWorkspace)this;
                    AppModel.Msg.SetWorkspace setWorkspaceTo = (AppModel.Msg.SetWorkspace)that;
                    AppModel.Workspace ws1 = setWorkspaceFrom.item;
                    AppModel.Workspace ws2 = setWorkspaceTo.item;
                    // Workspaces compare themselves with comp.
                    return ws1.CompareTo((object)ws2, comp);
                }
                case 40: {
                    AppModel.Msg.CmdPaletteMsg cmdPaletteMsgFrom = (AppModel.Msg.CmdPaletteMsg)this;
                    AppModel.Msg.CmdPaletteMsg cmdPaletteMsgTo = (AppModel.Msg.CmdPaletteMsg)that;
                    AppModel.CmdPaletteMsg cmdPaletteMsg1 = cmdPaletteMsgFrom.item;
                    AppModel.CmdPaletteMsg cmdPaletteMsg2 = cmdPaletteMsgTo.item;
                    // Command palette messages delegate to the nested palette message type.
                    return cmdPaletteMsg1.CompareTo((object)cmdPaletteMsg2, comp);
                }
                case 42: {
                    AppModel.Msg.OpenPage openPageFrom = (AppModel.Msg.OpenPage)this;
                    AppModel.Msg.OpenPage openPageTo = (AppModel.Msg.OpenPage)that;
                    Page page1 = openPageFrom.item;
                    Page page2 = openPageTo.item;
                    // Pages compare themselves with comp.
                    return page1.CompareTo((object)page2, comp);
                }
                case 45: {
                    AppModel.Msg.PaneMsg paneMsgFrom = (AppModel.Msg.PaneMsg)this;
                    AppModel.Msg.PaneMsg paneMsgTo = (AppModel.Msg.PaneMsg)that;
                    PaneId paneId1 = paneMsgFrom.item1;
                    PaneId paneId2 = paneMsgTo.item1;
                    // The pane identifier decides first; the nested pane message is compared only
                    // for the same pane.
                    int num24 = paneId1.CompareTo((object)paneId2, comp);
                    if (num24 != 0) {
                        return num24;
                    }
                    AppModel.PaneMsg paneMsg1 = paneMsgFrom.item2;
                    AppModel.PaneMsg paneMsg2 = paneMsgTo.item2;
                    return paneMsg1.CompareTo((object)paneMsg2, comp);
                }
                case 46: {
                    AppModel.Msg.ShowOrActivatePanel showOrActivatePanelFrom = (AppModel.Msg.ShowOrActivatePanel)this;
                    AppModel.Msg.ShowOrActivatePanel showOrActivatePanelTo = (AppModel.Msg.ShowOrActivatePanel)that;
                    DynamicPanel dynamicPanel1 = showOrActivatePanelFrom.item;
                    DynamicPanel dynamicPanel2 = showOrActivatePanelTo.item;
                    // Dynamic panels compare themselves with comp.
                    return dynamicPanel1.CompareTo((object)dynamicPanel2, comp);
                }
                case 47:
                    // Like the abz case, this case is compared by AppModel.aca with the comparer
                    // and both messages.
                    return AppModel.aca(comp, this, that, null);
                default:
                    // Cases without a branch reach here only when their tags match, and they
                    // always compare as equal. Any field on such a case, or a new field on a
                    // listed case that no branch reads, has no effect on ordering.
                    return 0;
            }
        }
    }
}
