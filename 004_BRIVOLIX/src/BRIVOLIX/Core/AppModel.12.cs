using System;

namespace BRIVOLIX.Core;
public static partial class AppModel
{
    public partial record Msg
    {
        public partial record ToggleCueExpanded(      int cueIndex ) : Msg;
        public record TriggerCue(             int cueIndex ) : Msg;
        public record DeleteTrack(            int trackIndex ) : Msg;
        public record SetTrackName(           int trackIndex, string name ) : Msg;
        public record ToggleTrackExpanded(    int trackIndex ) : Msg;
        /// <summary>
        /// Wraps a nested track message with the index of the track it targets.
        /// </summary>
        public record TrackMsg(               int TrackI, AppModel.TrackMsg Item2 ) : Msg;
        /// <summary>
        /// System.Tuple compares by value, so selecting the same track and trigger pair twice
        /// yields equal messages.
        /// </summary>
        public record SelectTrigger(          Tuple<int, int> trackAndTriggerIndex ) : Msg;
        public record InsertTrackIndex(       int newTrackIndex, Audio.AudioDeviceId outputDeviceId ) : Msg;
        public record InsertTrack(            AppModel.InsertMode Item ) : Msg;
        public record AddAudioClip(           int trackIndex, AppModel.SoundInstance inst ) : Msg;
        /// <summary>
        /// The clip is named by its Guid, not its position within the track.
        /// </summary>
        public record DeleteAudioClip(        int trackIndex, Guid instId ) : Msg;
        public record GlobalKeyDown(          AppModel.KeyCode keyCode ) : Msg;
        public record SharedAppMessage(       Remoting.SharedAppMessage Item ) : Msg;
        /// <summary>
        /// setName is nullable, so this message can carry no name.
        /// </summary>
        public record SetProjectBaseDir(      string Item1, string? setName, bool saveIfSuccessful ) : Msg;
        public record LoadProject(            AppModel.Project Item ) : Msg;
        public partial record TriggerMsg(     int cueIndex, int trackIndex, int triggerListI, AppModel.TriggerMsg msg ) : Msg;
    }
}
