/*
 * Computes a structural hash code for each case of the Msg union, so that messages can serve as
 * keys in hashed collections and be compared structurally through the F# core library. Both entry
 * points end in the comparer-taking overload, which switches on Tag. Cases without payload return
 * the tag value. Every other case starts from its tag number and folds in each payload field in
 * turn with the same shift-and-add mixing step. Nested values are hashed with the same comparer,
 * so a structural comparer passed in at the top reaches every level of a message.
 */
using System;
using System.Collections;
using Microsoft.FSharp.Core;


namespace BRIVOLIX.Core
{
    public static partial class AppModel
    {
        public partial class Msg : IEquatable<Msg>, System.Collections.IStructuralEquatable, IComparable<Msg>, IComparable, System.Collections.IStructuralComparable
        {
            /// <summary>
            /// Hashes this message using comp for nested structural values; strings are hashed with
            /// their own GetHashCode instead. Under the GetHashCode contract, two messages that
            /// compare equal must produce the same value here. Any change to which fields are mixed
            /// in, or in what order, must keep that rule.
            /// </summary>
            public int GetHashCode(System.Collections.IEqualityComparer comp)
            {
                // Only when this check fails does control fall through to the final return 0;
                // every switch branch returns directly.
                if (this != null)
                {
                    int hash = 0;
                    // Each branch seeds hash with its own case number before mixing fields. As a
                    // result, two cases carrying identical payloads still hash differently.
                    switch (Tag)
                    {
                        // These tags, plus any tag not listed, carry no fields worth hashing, so
                        // the stored _tag value alone is the hash. Two messages of one such case
                        // always collide, which matches them being equal.
                        case 0:
                        case 1:
                        case 5:
                        case 14:
                        case 25:
                        case 26:
                        case 28:
                        case 30:
                        case 31:
                        case 32:
                        case 33:
                        case 39:
                        case 41:
                        case 43:
                        case 44:
                        default:
                            return _tag;
                        case 2:
                        {
                            // The cast relies on Tag matching the runtime subclass; each branch
                            // downcasts to the subclass that belongs to its own tag number.
                            InternalSetProject internalSetProject = (InternalSetProject)this;
                            hash = 2;
                            // Every mixing step computes seed + (field + (hash << 6) + (hash >>
                            // 2)). It wraps on overflow in the default unchecked context, so large
                            // intermediate values never throw.
                            hash = -1640531527 + (internalSetProject.item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 3:
                        {
                            ArmCue armCue = (ArmCue)this;
                            hash = 3;
                            // Worked example with _cueIndex 5: hash starts at 3. The shift terms
                            // are 3 << 6 = 192 and 3 >> 2 = 0. This gives 5 + 192 + 0 = 197, and
                            // adding -1640531527 yields -1640531330.
                            hash = -1640531527 + (armCue._cueIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 4:
                        {
                            DeleteCue deleteCue = (DeleteCue)this;
                            hash = 4;
                            hash = -1640531527 + (deleteCue._cueIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 6:
                        {
                            InsertCueIndex insertCueIndex = (InsertCueIndex)this;
                            hash = 6;
                            hash = -1640531527 + (insertCueIndex._newCueIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 7:
                        {
                            InsertCue insertCue = (InsertCue)this;
                            hash = 7;
                            hash = -1640531527 + (insertCue.item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 8:
                        {
                            SetDefaultCueName setDefaultCueName = (SetDefaultCueName)this;
                            hash = 8;
                            // The bool contributes 1 for true and 0 for false. It is mixed before
                            // the name, so the flag and the name affect the result at different
                            // shift depths.
                            hash = -1640531527 + ((setDefaultCueName._shouldUpdateAllCues ? 1 : 0) + ((hash << 6) + (hash >> 2)));
                            // The string step is written out with a local seed, but it is the same
                            // mixing formula as the single-line steps.
                            int seed = -1640531527;
                            string defaultCueName = setDefaultCueName._defaultCueName;
                            int nameHash;
                            // A null name contributes 0 rather than throwing. A null name and an
                            // empty name therefore reach the mixing step with different inputs
                            // only if the empty string's hash is nonzero.
                            if (defaultCueName == null)
                            {
                                nameHash = 0;
                            }
                            else
                            {
                                // String hashing goes through the string's own GetHashCode, not
                                // comp. On .NET Core string hashes are randomized per process, so
                                // this result should not be stored or compared across runs.
                                nameHash = ((object)defaultCueName).GetHashCode();
                            }

                            // The string hash is mixed last here, after the bool, which has
                            // already shifted the seed left by six bits.
                            hash = seed + (nameHash + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 9:
                        {
                            SetCueName setCueName = (SetCueName)this;
                            hash = 9;
                            int seed = -1640531527;
                            string cueName = setCueName._cueName;
                            int nameHash;
                            if (cueName == null)
                            {
                                nameHash = 0;
                            }
                            else
                            {
                                nameHash = ((object)cueName).GetHashCode();
                            }

                            // For SetCueName the name is mixed before the index. Swapping these
                            // two lines changes every hash value for this case while equality
                            // stays the same, so the order is free but must stay stable within a
                            // run.
                            hash = seed + (nameHash + ((hash << 6) + (hash >> 2)));
                            // The cue index is added raw. Negative indices are allowed and simply
                            // shift the sum downward.
                            hash = -1640531527 + (setCueName._cueIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 10:
                        {
                            SetCueNotes setCueNotes = (SetCueNotes)this;
                            hash = 10;
                            int seed = -1640531527;
                            string cueNotes = setCueNotes._cueNotes;
                            int notesHash;
                            if (cueNotes == null)
                            {
                                notesHash = 0;
                            }
                            else
                            {
                                notesHash = ((object)cueNotes).GetHashCode();
                            }

                            // Notes are treated exactly like names: null gives 0, otherwise the
                            // string's own hash.
                            hash = seed + (notesHash + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (setCueNotes._cueIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 11:
                        {
                            ToggleCueExpanded toggleCueExpanded = (ToggleCueExpanded)this;
                            hash = 11;
                            hash = -1640531527 + (toggleCueExpanded._cueIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 12:
                        {
                            TriggerCue triggerCue = (TriggerCue)this;
                            hash = 12;
                            hash = -1640531527 + (triggerCue._cueIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 13:
                        {
                            DeleteTrack deleteTrack = (DeleteTrack)this;
                            hash = 13;
                            hash = -1640531527 + (deleteTrack._trackIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 15:
                        {
                            SetTrackName setTrackName = (SetTrackName)this;
                            hash = 15;
                            int seed = -1640531527;
                            string name = setTrackName._name;
                            int nameHash;
                            if (name == null)
                            {
                                nameHash = 0;
                            }
                            else
                            {
                                nameHash = ((object)name).GetHashCode();
                            }

                            // The track name is mixed before the track index, following the same
                            // pattern as SetCueName.
                            hash = seed + (nameHash + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (setTrackName._trackIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 16:
                        {
                            ToggleTrackExpanded toggleTrackExpanded = (ToggleTrackExpanded)this;
                            hash = 16;
                            hash = -1640531527 + (toggleTrackExpanded._trackIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 17:
                        {
                            TrackMsg trackMsg = (TrackMsg)this;
                            hash = 17;
                            // The nested message in item2 is hashed with the same comp, so
                            // structural hashing reaches inside the wrapped message before the
                            // track index is mixed in.
                            hash = -1640531527
                                + (trackMsg.item2.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (trackMsg.trackI + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 18:
                        {
                            SelectTrigger selectTrigger = (SelectTrigger)this;
                            hash = 18;
                            int seed = -1640531527;
                            // The tuple is not hashed as an object; its two ints are combined
                            // inline before a single mixing step.
                            var trackAndTriggerIndex = selectTrigger._trackAndTriggerIndex;
                            int item = trackAndTriggerIndex.Item1;
                            // The inline tuple step is item * 33 XOR Item2. For (2, 3): 66 ^ 3 =
                            // 65. With hash 18, the shifts give 1152 + 4, so the sum is 65 + 1156
                            // = 1221, and the result is -1640531527 + 1221.
                            hash = seed + ((((item << 5) + item) ^ trackAndTriggerIndex.Item2) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 19:
                        {
                            InsertTrackIndex insertTrackIndex = (InsertTrackIndex)this;
                            hash = 19;
                            // The device id is hashed through its own comparer-taking GetHashCode,
                            // then the new track index is mixed on top.
                            hash = -1640531527
                                + (insertTrackIndex._outputDeviceId.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (insertTrackIndex._newTrackIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 20:
                        {
                            InsertTrack insertTrack = (InsertTrack)this;
                            hash = 20;
                            // The whole payload item is delegated to its own structural hash with
                            // comp; only one field step is needed.
                            hash = -1640531527 + (insertTrack.item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 21:
                        {
                            AddAudioClip addAudioClip = (AddAudioClip)this;
                            hash = 21;
                            // The instance is mixed first, then the track index, so the same
                            // instance on different tracks produces different hashes.
                            hash = -1640531527
                                + (addAudioClip._inst.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (addAudioClip._trackIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 22:
                        {
                            DeleteAudioClip deleteAudioClip = (DeleteAudioClip)this;
                            hash = 22;
                            // _instId goes through the F# generic hashing helper with comp, which
                            // handles whatever type the field has, including null, without a
                            // direct method call on it.
                            hash = -1640531527
                                + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(
                                    comp, deleteAudioClip._instId) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (deleteAudioClip._trackIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 23:
                        {
                            GlobalKeyDown globalKeyDown = (GlobalKeyDown)this;
                            hash = 23;
                            // Only the key code feeds the hash; the case number 23 keeps it apart
                            // from other cases carrying similar values.
                            hash = -1640531527
                                + (globalKeyDown._keyCode.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 24:
                        {
                            SharedAppMessage sharedAppMessage = (SharedAppMessage)this;
                            hash = 24;
                            hash = -1640531527
                                + (sharedAppMessage.item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 27:
                        {
                            SetProjectBaseDir setProjectBaseDir = (SetProjectBaseDir)this;
                            hash = 27;
                            // SetProjectBaseDir mixes three fields in turn: the save flag as 1 or
                            // 0, then _setName through generic hashing, then the base directory
                            // string.
                            hash = -1640531527
                                + ((setProjectBaseDir._saveIfSuccessful ? 1 : 0) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527
                                + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(
                                    comp, setProjectBaseDir._setName) + ((hash << 6) + (hash >> 2)));
                            int seed = -1640531527;
                            string baseDir = setProjectBaseDir.item1;
                            int baseDirHash;
                            // A null base directory contributes 0, just like the other string
                            // fields in this method.
                            if (baseDir == null)
                            {
                                baseDirHash = 0;
                            }
                            else
                            {
                                baseDirHash = ((object)baseDir).GetHashCode();
                            }

                            hash = seed + (baseDirHash + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 29:
                        {
                            LoadProject loadProject = (LoadProject)this;
                            hash = 29;
                            hash = -1640531527 + (loadProject.item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 34:
                        {
                            TriggerMsg triggerMsg = (TriggerMsg)this;
                            hash = 34;
                            hash = -1640531527
                                + (triggerMsg._msg.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            // TriggerMsg folds four values in sequence: the nested message, then
                            // the trigger list index, the track index and the cue index. Each step
                            // shifts the earlier contributions further, so permuting equal indices
                            // yields a different hash.
                            hash = -1640531527 + (triggerMsg._triggerListI + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (triggerMsg._trackIndex + ((hash << 6) + (hash >> 2)));
                            // The cue index is mixed last, so it has the least shifted influence
                            // on the final value.
                            hash = -1640531527 + (triggerMsg._cueIndex + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 35:
                        {
                            ReplaceSoundInstance replaceSoundInstance = (ReplaceSoundInstance)this;
                            hash = 35;
                            // Five fields are chained here. The start trigger and new instance use
                            // their own comparer-taking hashes, and both instance ids go through
                            // the generic helper with comp.
                            hash = -1640531527 + (replaceSoundInstance._newStartTrigger.GetHashCode(comp)
                                + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527
                                + (replaceSoundInstance._newInst.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527
                                + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(
                                    comp, replaceSoundInstance._newInstId) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527
                                + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(
                                    comp, replaceSoundInstance._oldInstId) + ((hash << 6) + (hash >> 2)));
                            // The track index closes the chain; it is added with no prior shifting
                            // of its own.
                            hash = -1640531527
                                + (replaceSoundInstance._trackI + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 36:
                        {
                            ReplaceSoundInstanceFromAudioFile replaceSoundInstanceFromAudioFile =
                                (ReplaceSoundInstanceFromAudioFile)this;
                            hash = 36;
                            // The old instance id is mixed first, and the three integer positions
                            // follow in the order trigger, track, cue.
                            hash = -1640531527
                                + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic(
                                    comp, replaceSoundInstanceFromAudioFile._oldInstId) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (replaceSoundInstanceFromAudioFile._triggerI
                                + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527
                                + (replaceSoundInstanceFromAudioFile._trackI + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527
                                + (replaceSoundInstanceFromAudioFile._cueI + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 37:
                        {
                            MoveOrCreateTrigger moveOrCreateTrigger = (MoveOrCreateTrigger)this;
                            hash = 37;
                            // MoveOrCreateTrigger mixes the destination and its track and cue
                            // indices first, then the drag source and its track index. Destination
                            // and source each affect the hash at different depths.
                            hash = -1640531527
                                + (moveOrCreateTrigger._dst.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (moveOrCreateTrigger._dstTrackI + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (moveOrCreateTrigger._dstCueI + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527
                                + (moveOrCreateTrigger._dragSrc.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (moveOrCreateTrigger._trackI + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 38:
                        {
                            SetWorkspace setWorkspace = (SetWorkspace)this;
                            hash = 38;
                            // The workspace payload is hashed as a single structural value with
                            // comp.
                            hash = -1640531527
                                + (setWorkspace.item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 40:
                        {
                            CmdPaletteMsg cmdPaletteMsg = (CmdPaletteMsg)this;
                            hash = 40;
                            // The nested command palette message is hashed with comp, so equal
                            // palette messages always yield equal outer hashes.
                            hash = -1640531527
                                + (cmdPaletteMsg.item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 42:
                        {
                            OpenPage openPage = (OpenPage)this;
                            hash = 42;
                            hash = -1640531527
                                + (openPage.item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 45:
                        {
                            PaneMsg paneMsg = (PaneMsg)this;
                            hash = 45;
                            // item2 is mixed before item1. Reordering these changes the values but
                            // keeps the equal-hash rule intact.
                            hash = -1640531527
                                + (paneMsg.item2.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (paneMsg.item1.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 46:
                        {
                            ShowOrActivatePanel showOrActivatePanel = (ShowOrActivatePanel)this;
                            hash = 46;
                            hash = -1640531527
                                + (showOrActivatePanel.item.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                        case 47:
                        {
                            MovePanel movePanel = (MovePanel)this;
                            hash = 47;
                            // MovePanel mixes the target index, target pane, source index and
                            // source pane in that order. Moving a panel from A to B therefore
                            // hashes differently from B to A.
                            hash = -1640531527 + (movePanel._toPanelIndex + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527 + (movePanel._toPane.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527
                                + (movePanel._fromPanelIndex + ((hash << 6) + (hash >> 2)));
                            hash = -1640531527
                                + (movePanel._fromPane.GetHashCode(comp) + ((hash << 6) + (hash >> 2)));
                            return hash;
                        }
                    }
                }

                // Reached only when the null check above fails, giving 0.
                return 0;
            }

            /// <summary>
            /// The parameterless override delegates to the comparer overload with
            /// LanguagePrimitives.GenericEqualityComparer. Plain .NET collections therefore get the
            /// same structural hashing as F# code that passes a comparer explicitly.
            /// </summary>
            public sealed override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }
        }
    }
}
