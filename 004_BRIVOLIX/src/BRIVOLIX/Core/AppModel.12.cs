using System;

namespace BRIVOLIX.Core;
public static partial class AppModel
{
    public partial class Msg
    {
        public partial class ToggleCueExpanded(      int cueIndex ) : Msg(11);
        public partial class TriggerCue(             int cueIndex ) : Msg(12);
        public partial class DeleteTrack(            int trackIndex ) : Msg(13);
        public partial class SetTrackName(           int trackIndex, string name ) : Msg(15);
        public partial class ToggleTrackExpanded(    int trackIndex ) : Msg(16);
        /// <summary>
        /// Wraps a nested track message with the index of the track it targets.
        /// </summary>
        public partial class TrackMsg(               int TrackI, AppModel.TrackMsg Item2 ) : Msg(17);
        /// <summary>
        /// System.Tuple compares by value, so selecting the same track and trigger pair twice
        /// yields equal messages.
        /// </summary>
        public partial class SelectTrigger(          Tuple<int, int> trackAndTriggerIndex ) : Msg(18);
        public partial class InsertTrackIndex(       int newTrackIndex, Audio.AudioDeviceId outputDeviceId ) : Msg(19);
        public partial class InsertTrack(            AppModel.InsertMode Item ) : Msg(20);
        public partial class AddAudioClip(           int trackIndex, AppModel.SoundInstance inst ) : Msg(21);
        /// <summary>
        /// The clip is named by its Guid, not its position within the track.
        /// </summary>
        public partial class DeleteAudioClip(        int trackIndex, Guid instId ) : Msg(22);
        public partial class GlobalKeyDown(          AppModel.KeyCode keyCode ) : Msg(23);
        public partial class SharedAppMessage(       Remoting.SharedAppMessage Item ) : Msg(24);
        /// <summary>
        /// setName is nullable, so this message can carry no name.
        /// </summary>
        public partial class SetProjectBaseDir(      string Item1, Microsoft.FSharp.Core.FSharpOption<string> setName, bool saveIfSuccessful ) : Msg(27);
        public partial class LoadProject(            AppModel.Project Item ) : Msg(29);
        public partial class TriggerMsg : Msg;
    }
}
