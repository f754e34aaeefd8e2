/*
 * Decides whether two messages are equal by comparing their variant and then that variant's
 * fields, with a comparer supplied by the caller. The tag check comes first; then the switch casts
 * both sides to the same case class and compares the fields in order, returning false at the first
 * mismatch. Fields that are themselves structured values are compared through their own
 * comparer-taking Equals, so the same comparer reaches every nesting level. Tag values the switch
 * does not list are treated as equal once their tags match.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BRIVOLIX.Core
{
  public static partial class AppModel
  {
    public partial class Msg : IEquatable<Msg>
    {
      /// <summary>
      /// Two messages are equal only when they have the same tag and every field checked for that
      /// tag matches. For example, ArmCue with cue index 3 and ArmCue with cue index 3 give true,
      /// while DeleteCue with cue index 3 against ArmCue with cue index 3 gives false at the tag
      /// check.
      /// </summary>
      public bool Equals(object? obj, IEqualityComparer comp)
      {
        // A null argument, or any object that is not a Msg, fails this pattern and returns false
        // before any field is read.
        if (obj is not Msg other)
          return false;
        // The tag comparison must come before the switch, because each case casts both this and
        // other to the same case class.
        if (_tag != other._tag)
          return false;

        // Each case assumes one tag value belongs to exactly one case class; if a tag and its
        // class disagreed, the cast would throw InvalidCastException instead of returning false.
        switch (Tag)
        {

          case 2:
          {
            var d = (InternalSetProject)this;
            var e = (InternalSetProject)other;
            var f = d.item;
            var i = e.item;
            // The payload's own comparer-taking Equals is called with the same comparer, so nested
            // message values are compared by the same rules as this one.
            return f.Equals(i, comp);
          }

          case 3:
          {
            var d = (ArmCue)this;
            var e = (ArmCue)other;
            return d._cueIndex == e._cueIndex;
          }

          case 4:
          {
            var d = (DeleteCue)this;
            var e = (DeleteCue)other;
            return d._cueIndex == e._cueIndex;
          }

          case 6:
          {
            var d = (InsertCueIndex)this;
            var e = (InsertCueIndex)other;
            return d._newCueIndex == e._newCueIndex;
          }

          case 7:
          {
            var d = (InsertCue)this;
            var e = (InsertCue)other;
            var f = d.item;
            var i = e.item;
            return f.Equals(i, comp);
          }

          case 8:
          {
            var d = (SetDefaultCueName)this;
            var e = (SetDefaultCueName)other;
            // The string.Equals(string, string) overload compares ordinally and treats two nulls
            // as equal; the boolean flag is only checked once the names match.
            if (!string.Equals(d._defaultCueName, e._defaultCueName)) return false;
            return d._shouldUpdateAllCues == e._shouldUpdateAllCues;
          }

          case 9:
          {
            var d = (SetCueName)this;
            var e = (SetCueName)other;
            if (d._cueIndex != e._cueIndex) return false;
            return string.Equals(d._cueName, e._cueName);
          }

          case 10:
          {
            var d = (SetCueNotes)this;
            var e = (SetCueNotes)other;
            if (d._cueIndex != e._cueIndex) return false;
            return string.Equals(d._cueNotes, e._cueNotes);
          }

          case 11:
          {
            var d = (ToggleCueExpanded)this;
            var e = (ToggleCueExpanded)other;
            return d._cueIndex == e._cueIndex;
          }

          case 12:
          {
            var d = (TriggerCue)this;
            var e = (TriggerCue)other;
            return d._cueIndex == e._cueIndex;
          }

          case 13:
          {
            var d = (DeleteTrack)this;
            var e = (DeleteTrack)other;
            return d._trackIndex == e._trackIndex;
          }

          case 15:
          {
            var d = (SetTrackName)this;
            var e = (SetTrackName)other;
            if (d._trackIndex != e._trackIndex) return false;
            return string.Equals(d._name, e._name);
          }

          case 16:
          {
            var d = (ToggleTrackExpanded)this;
            var e = (ToggleTrackExpanded)other;
            return d._trackIndex == e._trackIndex;
          }

          case 17:
          {
            var d = (TrackMsg)this;
            var e = (TrackMsg)other;
            if (d.trackI != e.trackI) return false;
            var f = d.item2;
            var i = e.item2;
            return f.Equals(i, comp);
          }

          case 18:
          {
            var d = (SelectTrigger)this;
            var e = (SelectTrigger)other;
            var f = d._trackAndTriggerIndex;
            var i = e._trackAndTriggerIndex;
            // The tuple's two items are compared one at a time, so both the track index and the
            // trigger index must match.
            if (f.Item1 != i.Item1) return false;
            return f.Item2 == i.Item2;
          }

          case 19:
          {
            var d = (InsertTrackIndex)this;
            var e = (InsertTrackIndex)other;
            if (d._newTrackIndex != e._newTrackIndex) return false;
            var f = d._outputDeviceId;
            var i = e._outputDeviceId;
            // The index is compared first, so the device id's Equals runs only when the indices
            // agree.
            return f.Equals(i, comp);
          }

          case 20:
          {
            var d = (InsertTrack)this;
            var e = (InsertTrack)other;
            var f = d.item;
            var i = e.item;
            return f.Equals(i, comp);
          }

          case 21:
          {
            var d = (AddAudioClip)this;
            var e = (AddAudioClip)other;
            if (d._trackIndex != e._trackIndex) return false;
            var f = d._inst;
            var i = e._inst;
            return f.Equals(i, comp);
          }

          case 22:
          {
            var d = (DeleteAudioClip)this;
            var e = (DeleteAudioClip)other;
            if (d._trackIndex != e._trackIndex) return false;
            // The instance id is handed to the comparer itself rather than to ==, so the caller's
            // comparer decides what counts as the same id.
            return comp.Equals(d._instId, e._instId);
          }

          case 23:
          {
            var d = (GlobalKeyDown)this;
            var e = (GlobalKeyDown)other;
            var f = d._keyCode;
            var i = e._keyCode;
            return f.Equals(i, comp);
          }

          case 24:
          {
            var d = (SharedAppMessage)this;
            var e = (SharedAppMessage)other;
            var f = d.item;
            var i = e.item;
            return f.Equals(i, comp);
          }

          case 27:
          {
            var d = (SetProjectBaseDir)this;
            var e = (SetProjectBaseDir)other;
            if (!string.Equals(d.item1, e.item1)) return false;
            // Three different rules apply in sequence here: an ordinal string compare for item1,
            // the caller's comparer for _setName, and == for the save flag.
            if (!comp.Equals(d._setName, e._setName)) return false;
            return d._saveIfSuccessful == e._saveIfSuccessful;
          }

          case 29:
          {
            var d = (LoadProject)this;
            var e = (LoadProject)other;
            var f = d.item;
            var i = e.item;
            return f.Equals(i, comp);
          }

          case 34:
          {
            var d = (TriggerMsg)this;
            var e = (TriggerMsg)other;
            if (d._cueIndex != e._cueIndex) return false;
            if (d._trackIndex != e._trackIndex) return false;
            // The three integer indices are checked before the nested message, so messages aimed
            // at different cues, tracks or trigger lists return false without comparing the inner
            // payload.
            if (d._triggerListI != e._triggerListI) return false;
            var f = d._msg;
            var i = e._msg;
            return f.Equals(i, comp);
          }

          case 35:
          {
            var d = (ReplaceSoundInstance)this;
            var e = (ReplaceSoundInstance)other;
            if (d._trackI != e._trackI) return false;
            if (!comp.Equals(d._oldInstId, e._oldInstId)) return false;
            if (!comp.Equals(d._newInstId, e._newInstId)) return false;
            var f = d._newInst;
            var i = e._newInst;
            // All five fields must match. The cheap index and id checks run before the two nested
            // structural comparisons.
            if (!f.Equals(i, comp)) return false;
            var j = d._newStartTrigger;
            var k = e._newStartTrigger;
            return j.Equals(k, comp);
          }

          case 36:
          {
            var d = (ReplaceSoundInstanceFromAudioFile)this;
            var e = (ReplaceSoundInstanceFromAudioFile)other;
            if (d._cueI != e._cueI) return false;
            if (d._trackI != e._trackI) return false;
            if (d._triggerI != e._triggerI) return false;
            return comp.Equals(d._oldInstId, e._oldInstId);
          }

          case 37:
          {
            var d = (MoveOrCreateTrigger)this;
            var e = (MoveOrCreateTrigger)other;
            if (d._trackI != e._trackI) return false;
            var f = d._dragSrc;
            var i = e._dragSrc;
            // The drag source is compared between the source track index and the destination
            // indices, and any mismatch along the way ends the comparison.
            if (!f.Equals(i, comp)) return false;
            if (d._dstCueI != e._dstCueI) return false;
            if (d._dstTrackI != e._dstTrackI) return false;
            var j = d._dst;
            var k = e._dst;
            return j.Equals(k, comp);
          }

          case 38:
          {
            var d = (SetWorkspace)this;
            var e = (SetWorkspace)other;
            var f = d.item;
            var i = e.item;
            return f.Equals(i, comp);
          }

          case 40:
          {
            var d = (CmdPaletteMsg)this;
            var e = (CmdPaletteMsg)other;
            var f = d.item;
            var i = e.item;
            return f.Equals(i, comp);
          }

          case 42:
          {
            var d = (OpenPage)this;
            var e = (OpenPage)other;
            var f = d.item;
            var i = e.item;
            return f.Equals(i, comp);
          }

          case 45:
          {
            var d = (PaneMsg)this;
            var e = (PaneMsg)other;
            var f = d.item1;
            var i = e.item1;
            if (!f.Equals(i, comp)) return false;
            var j = d.item2;
            var k = e.item2;
            // Both pane payload items must be equal under the same comparer; the first mismatch
            // returns false without comparing the second.
            return j.Equals(k, comp);
          }

          case 46:
          {
            var d = (ShowOrActivatePanel)this;
            var e = (ShowOrActivatePanel)other;
            var f = d.item;
            var i = e.item;
            return f.Equals(i, comp);
          }

          case 47:
          {
            var d = (MovePanel)this;
            var e = (MovePanel)other;
            var f = d._fromPane;
            var i = e._fromPane;
            if (!f.Equals(i, comp)) return false;
            if (d._fromPanelIndex != e._fromPanelIndex) return false;
            var j = d._toPane;
            var k = e._toPane;
            if (!j.Equals(k, comp)) return false;
            // Source pane, source index, destination pane and destination index are all compared,
            // so moving the same panel to a different slot counts as a different message.
            return d._toPanelIndex == e._toPanelIndex;
          }

          default:
            // Every tag not listed above has no fields compared here, so two messages that share
            // such a tag are always equal.
            return true;
        }
      }
    }
  }
}
