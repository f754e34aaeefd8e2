/*
 * Turns drag-and-drop over the cue grid into trigger messages, and builds the asynchronous audio
 * work for inserting a track and deleting a trigger. moveOrCreateTriggerFromDragSrc classifies a
 * drag source as a Move or a Create. moveOrCreateTrigger then turns that source and a
 * MoveOrCreateTriggerDst gap into TriggerMsg messages, reading the project grid. InsertTrackBody
 * asks the audio API for a renderer and passes the answer to InsertTrackResultHandler, while
 * deleteTriggerCmd wraps a stop command in StartAsyncCmd, with FailureAlertHandler showing any
 * error. The Constants namespace holds the named commands as static fields, each built by
 * AppCmdTable.Create or aliasing one that was.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Audio;
using BRIVOLIX.Core.Remoting;

namespace BRIVOLIX.Core.Remoting
{
  /// <summary>
  /// The file API handed to the app model's drag handling. The model calls none of its members.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class IFileApi
  {
  }
}

namespace BRIVOLIX.Core
{
  public static partial class AppModel
  {
    /// <summary>
    /// What a drop does: move the trigger at (cue, track, index), or create the given trigger.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract class MoveOrCreateTriggerSrc
    {
      /// <summary>
      /// The Move constructor passes 0 and the Create constructor passes 1, so Tag tells the two
      /// cases apart without a type test.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _tag;

      internal MoveOrCreateTriggerSrc(int _tag)
      {
        this._tag = _tag;
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag => _tag;

      /// <summary>
      /// The three indexes are stored without any range check; moveOrCreateTrigger later turns an
      /// index that holds no trigger into no messages rather than an exception.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static MoveOrCreateTriggerSrc NewMove(int cueI, int trackI, int triggerI) => new Move(cueI, trackI, triggerI);

      /// <summary>
      /// The trigger is stored as given, and moveOrCreateTrigger inserts this same value at the
      /// destination.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static MoveOrCreateTriggerSrc NewCreate(Trigger item) => new Create(item);

      [Serializable]
      public class Move : MoveOrCreateTriggerSrc
      {
        /// <summary>
        /// moveOrCreateTrigger reads cueI as the grid row, trackI as the cell within that row, and
        /// triggerI as the position in that cell's trigger list.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _cueI;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _trackI;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _triggerI;

        internal Move(int cueI, int trackI, int triggerI) : base(0)
        {
          this._cueI = cueI;
          this._trackI = trackI;
          this._triggerI = triggerI;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public int cueI => _cueI;

        [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
        public int trackI => _trackI;

        [CompilationMapping(SourceConstructFlags.Field, 0, 2)]
        public int triggerI => _triggerI;
      }

      [Serializable]
      public class Create : MoveOrCreateTriggerSrc
      {
        /// <summary>
        /// The trigger a Create source puts into the grid.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Trigger item;

        internal Create(Trigger item) : base(1) { this.item = item; }

        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public Trigger Item => item;
      }
    }

    /// <summary>
    /// Where a drop lands in the destination cell's trigger list: the gap before index triggerI
    /// (the list's length for the end).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class MoveOrCreateTriggerDst : IEquatable<MoveOrCreateTriggerDst>, IStructuralEquatable, IComparable<MoveOrCreateTriggerDst>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// The gap index is the only state, so equality, hashing and ordering all depend on it alone.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _triggerI;

      /// <summary>
      /// The constructor does no range check; moveOrCreateTrigger passes the gap to InsertTrigger
      /// as is, or folds it into a shift.
      /// </summary>
      internal MoveOrCreateTriggerDst(int triggerI)
      {
        this._triggerI = triggerI;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      public int triggerI => _triggerI;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag => 0;

      /// <summary>
      /// Orders by gap index, so gap 2 sorts before gap 5. A null argument gives 1, which places
      /// this value after null.
      /// </summary>
      public int CompareTo(MoveOrCreateTriggerDst obj) => obj == null ? 1 : _triggerI.CompareTo(obj._triggerI);

      /// <summary>
      /// The cast throws InvalidCastException for an object of another type; a null passes the cast
      /// and gives 1.
      /// </summary>
      public int CompareTo(object obj) => CompareTo((MoveOrCreateTriggerDst)obj);

      /// <summary>
      /// The comparer argument is ignored, so ordering is the same as the plain CompareTo.
      /// </summary>
      public int CompareTo(object obj, IComparer comp) => CompareTo((MoveOrCreateTriggerDst)obj);

      /// <summary>
      /// The hash is a fixed constant plus triggerI, in unchecked int arithmetic, so equal gaps
      /// hash equally, as Equals needs. The comparer is ignored.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp) => -1640531527 + _triggerI;

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Unlike CompareTo, a null or wrongly typed object gives false instead of throwing.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) => obj is MoveOrCreateTriggerDst that && _triggerI == that._triggerI;

      public bool Equals(MoveOrCreateTriggerDst obj) => obj != null && _triggerI == obj._triggerI;

      public sealed override bool Equals(object obj) => obj is MoveOrCreateTriggerDst that && Equals(that);
    }

    internal sealed partial class TriggerDispatchContinuation
    {
      /// <summary>
      /// The constructor sets these public fields once: the app, a track index, the drop
      /// destination as cue, track and gap, and the dispatch function.
      /// </summary>
      public App<Msg> app;
      public int trackI;
      public MoveOrCreateTriggerDst dstTrigger;
      public int dstTrackI;
      public int dstCueI;
      public FSharpFunc<Msg, Unit> dispatch;

      internal TriggerDispatchContinuation(App<Msg> app, int trackI, MoveOrCreateTriggerDst dstTrigger, int dstTrackI, int dstCueI, FSharpFunc<Msg, Unit> dispatch)
      {
        this.app = app;
        this.trackI = trackI;
        this.dstTrigger = dstTrigger;
        this.dstTrackI = dstTrackI;
        this.dstCueI = dstCueI;
        this.dispatch = dispatch;
      }
    }

    internal sealed partial class InsertTrackBody
    {
      /// <summary>
      /// Asks the audio API for a renderer on the device, at unity levels on each of the device's
      /// output channels; InsertTrackResultHandler turns the answer into the project change or the
      /// alert.
      /// </summary>
      public override FSharpAsync<Msg> Invoke(Unit unitVar)
      {
        // List.find throws KeyNotFoundException when no device in app.devices satisfies the
        // matcher, so deviceId must name a listed device before this runs.
        AudioDevice device = ListModule.Find<AudioDevice>(new DeviceIdMatcher(this.deviceId), this.app.devices);
        // One level of 1.0 per output channel, with 1.0 as the first argument; a two-output device
        // gives the array [1.0; 1.0]. Zero channels give an empty array, and a negative count
        // makes Array.create throw.
        PackedChannelMap<double> levels = new PackedChannelMap<double>(1.0, ArrayModule.Create<double>(device.OutputChannels, 1.0));
        // The request names the renderer by deviceId. The device found above supplies only the
        // channel count used for levels and the name passed to the handler.
        FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>> computation =
          this.audioApi.createRenderer.Invoke(new Tuple<AudioDeviceId, PackedChannelMap<double>>(this.deviceId, levels));
        FSharpFunc<FSharpResult<AudioRendererId, ErrorMessage<string>>, FSharpAsync<Msg>> binder =
          new InsertTrackResultHandler(this.Logger, this.gui, this.app, this.newTrackIndex, this.deviceId, device.Name, levels);
        // The handler runs once the renderer request completes, and its Msg is what this async
        // yields.
        return AsyncPrimitives.MakeAsync<Msg>(new AsyncBindComputation(computation, binder));
      }
    }

    internal sealed partial class FailureAlertHandler
    {
      /// <summary>
      /// Nothing to do on success; an error is shown in an alert.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(FSharpResult<Unit, ErrorMessage<string>> result)
      {
        if (result.IsError)
        {
          // The alert's title is the fixed string "Error", and its text is the error message
          // converted by toUserString.
          return this.gui.showAlertAsync.Invoke(new DialogContents("Error", ErrorMessageModule.toUserString<string>(result.ErrorValue)));
        }
        // Bind still needs an async of unit on success, and UnitAsyncFactory supplies one.
        return UnitAsyncFactory.Instance.Invoke(null);
      }
    }

    /// <summary>
    /// A command that receives the dispatch function but never calls it, so the work it starts
    /// sends no message back.
    /// </summary>
    [Serializable]
    internal sealed class StartAsyncCmd : FSharpFunc<FSharpFunc<Msg, Unit>, Unit>
    {
      public FSharpAsync<Unit> work;

      internal StartAsyncCmd(FSharpAsync<Unit> work)
      {
        this.work = work;
      }

      /// <summary>
      /// The dispatch argument is ignored and the work is handed to AsyncStartFunc; any outcome
      /// shows only through the work's own effects, such as the failure alert.
      /// </summary>
      public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch)
      {
        return AsyncStartFunc.Instance.Invoke(this.work);
      }
    }

    /// <summary>
    /// The command that deletes the start trigger of sound instance id on track ti: the instance
    /// is stopped on the track's renderer, and a failure is shown in an alert.
    /// </summary>
    internal static FSharpList<FSharpFunc<FSharpFunc<Msg, Unit>, Unit>> deleteTriggerCmd<a>(int ti, Guid id, IAudioApi audioApi, IPlatformGui gui, App<a> app)
    {
      // List.item throws when ti is outside the grid's columns, so ti must index an existing
      // track; that track's RendererId is where the stop is sent.
      TrackInfo track = ListModule.Item<TrackInfo>(ti, app.Project.ProjectData.Grid.cols);
      // A single StopInstance for the instance id, with 0.0 as its first argument.
      FSharpList<AudioRendererCommand> stop = FSharpList<AudioRendererCommand>.Cons(
        AudioRendererCommand.NewStopInstance(new AudioCommands.StopInstance(0.0, id)), FSharpList<AudioRendererCommand>.Empty);
      // One AudioCommand that carries the stop list to the track's renderer.
      FSharpList<AudioCommand> commands = FSharpList<AudioCommand>.Cons(AudioCommand.NewAudioRendererCommands(track.RendererId, stop), FSharpList<AudioCommand>.Empty);
      // The send result goes to FailureAlertHandler, so an error becomes an alert and success ends
      // the work quietly.
      FSharpAsync<Unit> work = ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<FSharpResult<Unit, ErrorMessage<string>>, Unit>(
        audioApi.sendCommands.Invoke(commands), new FailureAlertHandler(gui));
      // The caller gets a list with exactly one command.
      return FSharpList<FSharpFunc<FSharpFunc<Msg, Unit>, Unit>>.Cons(new StartAsyncCmd(work), FSharpList<FSharpFunc<FSharpFunc<Msg, Unit>, Unit>>.Empty);
    }

    /// <summary>
    /// What a drag from dragSrc onto track trackI's cells does: a dragged trigger moves, a new
    /// trigger is created; any other source (a panel tab) gives None. No sound is loaded for
    /// either, so the sound is None.
    /// </summary>
    internal static FSharpAsync<FSharpOption<Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>>> moveOrCreateTriggerFromDragSrc<a>(IPlatformGui gui, IFileApi fileApi, IAudioApi audioApi, App<a> app, int trackI, DragSrc dragSrc)
    {
      MoveOrCreateTriggerSrc src;
      // Tag 0 is a dragged audio event and tag 1 a new audio event; any other tag returns None at
      // once.
      switch (dragSrc.Tag)
      {
        case 0:
          AudioEventDragSrc from = ((DragSrc.AudioEventDragSrc)dragSrc).item;
          // The source takes its cue and trigger index from the dragged event but its track from
          // trackI, the track being dropped on, so moveOrCreateTrigger looks the trigger up in
          // that track's cell.
          src = MoveOrCreateTriggerSrc.NewMove(from.cueI, trackI, from.triggerI);
          break;
        case 1:
          src = MoveOrCreateTriggerSrc.NewCreate(((DragSrc.NewAudioEvent)dragSrc).item);
          break;
        default:
          // Here null is F#'s None, so the caller sees no move and no create.
          return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<FSharpOption<Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>>>(null);
      }
      // The sound part of the pair is null, meaning None, in both cases; only the Some around the
      // pair shows that a source was found.
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(
        FSharpOption<Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>>.Some(new Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>(null, src)));
    }

    /// <summary>
    /// The messages that put src's trigger at dst in cell (dstCueI, dstTrackI). A created trigger
    /// is inserted there. A moved trigger is shifted within its list when it stays in its cell,
    /// else inserted at the destination and deleted from its cell; a source cell or index that
    /// holds no trigger gives no message.
    /// </summary>
    internal static FSharpList<Msg> moveOrCreateTrigger<a>(MoveOrCreateTriggerSrc src, int dstCueI, int dstTrackI, MoveOrCreateTriggerDst dst, App<a> app)
    {
      // The empty list also serves as the tail of every list built below.
      FSharpList<Msg> none = FSharpList<Msg>.Empty;
      int dstI = dst.triggerI;
      // A created trigger needs no lookup; it is inserted at gap dstI without reading the grid.
      if (src is MoveOrCreateTriggerSrc.Create create)
      {
        return FSharpList<Msg>.Cons(Msg.NewTriggerMsg(dstCueI, dstTrackI, dstI, TriggerMsg.NewInsertTrigger(create.item)), none);
      }
      // Any source that is not a Create is cast to Move, and the cast throws for any other
      // subclass.
      MoveOrCreateTriggerSrc.Move move = (MoveOrCreateTriggerSrc.Move)src;
      // rowAt picks the cue's row and Seq.item the track's cell in it. Seq.item throws when trackI
      // is past the row's end, and an empty cell comes back as None.
      FSharpOption<FSharpList<Trigger>> cell = SeqModule.Item<FSharpOption<FSharpList<Trigger>>>(
        move.trackI, DataGrid.rowAt<CueInfo, TrackInfo, FSharpList<Trigger>>(move.cueI, app.Project.ProjectData.Grid));
      // List.tryItem gives None for an index outside the list, so a stale trigger index yields no
      // message instead of throwing.
      FSharpOption<Trigger> trigger = cell == null ? null : ListModule.TryItem<Trigger>(move.triggerI, cell.Value);
      if (trigger == null)
      {
        return none;
      }
      // When source and destination are the same cell, a single shift message is sent, so the
      // trigger is never inserted into and deleted from one list.
      if (move.cueI == dstCueI && move.trackI == dstTrackI)
      {
        // dstI is a gap counted before the trigger is taken out, as for tabs in MovePane.
        int shift = dstI < move.triggerI ? dstI - move.triggerI : dstI - move.triggerI - 1;
        // Example: in [a; b; c; d; e], b at index 1 dropped at gap 4 (before e) gives shift 4 - 1
        // - 1 = 2, so b moves to index 3 and the list becomes [a; c; d; b; e]. Dropped at gap 0,
        // the shift is 0 - 1 = -1 and b goes first.
        return FSharpList<Msg>.Cons(Msg.NewTriggerMsg(move.cueI, move.trackI, move.triggerI, TriggerMsg.NewShiftTriggerInList(shift)), none);
      }
      // Across cells, the insert message comes first and the delete second. Both use indexes read
      // before either applies; the cells differ, so inserting leaves move.triggerI still pointing
      // at the same trigger in the source.
      return FSharpList<Msg>.Cons(
        Msg.NewTriggerMsg(dstCueI, dstTrackI, dstI, TriggerMsg.NewInsertTrigger(trigger.Value)),
        FSharpList<Msg>.Cons(Msg.NewTriggerMsg(move.cueI, move.trackI, move.triggerI, TriggerMsg.NewDeleteTrigger(false)), none));
    }

    public static partial class AppCmd
    {
      /// <summary>
      /// A single shared instance with no state; invoking it calls dispatch once with
      /// ShowInspectorMsg and returns what dispatch returns.
      /// </summary>
      [Serializable]
      internal sealed class DispatchShowInspectorMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit>
      {
        internal DispatchShowInspectorMsg() { }
        public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(ShowInspectorMsg);
        internal static readonly DispatchShowInspectorMsg Instance = new DispatchShowInspectorMsg();
      }

      /// <summary>
      /// The same shape as DispatchShowInspectorMsg, but it dispatches HideInspectorMsg.
      /// </summary>
      [Serializable]
      internal sealed class DispatchHideInspectorMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit>
      {
        internal DispatchHideInspectorMsg() { }
        public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(HideInspectorMsg);
        internal static readonly DispatchHideInspectorMsg Instance = new DispatchHideInspectorMsg();
      }
    }
  }
}

namespace Constants
{
  using Microsoft.FSharp.Collections;
  using Microsoft.FSharp.Core;
  using BRIVOLIX.Core;
  using Msg = BRIVOLIX.Core.AppModel.Msg;
  using Cmds = BRIVOLIX.Core.AppModel.AppCmd;

  /// <summary>
  /// The app commands. Each is built under the name of the property that holds it, with no menu
  /// name and no hotkey, and one action: the dispatcher that sends the message beside it. The
  /// unnamed slot beside each public command holds that same command.
  /// </summary>
  internal static class AppCmdTable
  {
    /// <summary>
    /// Each command gets the two nulls and false unchanged, and an action list of exactly one
    /// element; only the name and the action differ between commands.
    /// </summary>
    internal static AppModel.AppCmd<Msg> Create(string name, FSharpFunc<FSharpFunc<Msg, Unit>, Unit> action)
    {
      return new AppModel.AppCmd<Msg>(name, null, null, false,
        FSharpList<FSharpFunc<FSharpFunc<Msg, Unit>, Unit>>.Cons(action, FSharpList<FSharpFunc<FSharpFunc<Msg, Unit>, Unit>>.Empty));
    }
  }

  internal static class StateRegistry
  {
    /// <summary>
    /// Static fields are set in textual order, so each alias, such as about, reads its
    /// AppCommandSlot field after that field is set. An alias declared above its slot would read
    /// null.
    /// </summary>
    internal static class CommandTable
    {
      /// <summary>
      /// MsgSlot03 holds OpenPage About and is not an argument to the command built beside it,
      /// whose action is Cmds.DispatchCmd1.Instance.
      /// </summary>
      internal static readonly Msg MsgSlot03 = Msg.NewOpenPage(Page.About);
      /// <summary>
      /// The string "about" is what the command is built with; about and AppCommandSlot02 refer to
      /// the same object.
      /// </summary>
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot02 = AppCmdTable.Create("about", Cmds.DispatchCmd1.Instance);
      internal static readonly AppModel.AppCmd<Msg> about = AppCommandSlot02;

      internal static readonly Msg MsgSlot05 = Msg.CloseProject;
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot04 = AppCmdTable.Create("closeProj", Cmds.DispatchCmd2.Instance);
      internal static readonly AppModel.AppCmd<Msg> closeProj = AppCommandSlot04;

      internal static readonly Msg MsgSlot07 = Msg.NewCmdPaletteMsg(AppModel.CmdPaletteMsg.ToggleVisible);
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot06 = AppCmdTable.Create("cmdPalette", Cmds.DispatchCmd3.Instance);
      internal static readonly AppModel.AppCmd<Msg> cmdPalette = AppCommandSlot06;

      internal static readonly Msg MsgSlot09 = Msg.ToggleDebugInfo;
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot08 = AppCmdTable.Create("debugInfo", Cmds.DispatchCmd4.Instance);
      internal static readonly AppModel.AppCmd<Msg> debugInfo = AppCommandSlot08;

      /// <summary>
      /// This message selects the Designer workspace; operatorView in AppCmdValues selects
      /// Operator.
      /// </summary>
      internal static readonly Msg MsgSlot11 = Msg.NewSetWorkspace(AppModel.Workspace.Designer);
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot10 = AppCmdTable.Create("designerView", Cmds.DispatchCmd5.Instance);
      internal static readonly AppModel.AppCmd<Msg> designerView = AppCommandSlot10;

      internal static readonly Msg MsgSlot13 = Msg.DeleteArmedCue;
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot12 = AppCmdTable.Create("deleteCue", Cmds.DispatchCmd6.Instance);
      internal static readonly AppModel.AppCmd<Msg> deleteCue = AppCommandSlot12;

      internal static readonly Msg MsgSlot15 = Msg.DeleteSelectedTrack;
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot14 = AppCmdTable.Create("deleteTrack", Cmds.DispatchCmd7.Instance);
      internal static readonly AppModel.AppCmd<Msg> deleteTrack = AppCommandSlot14;

      internal static readonly Msg MsgSlot17 = Msg.ExportCsvAs;
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot16 = AppCmdTable.Create("exportCsv", Cmds.DispatchCmd8.Instance);
      internal static readonly AppModel.AppCmd<Msg> exportCsv = AppCommandSlot16;

      internal static readonly Msg MsgSlot19 = Msg.TriggerCurrentCue;
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot18 = AppCmdTable.Create("go", Cmds.DispatchCmd9.Instance);
      internal static readonly AppModel.AppCmd<Msg> go = AppCommandSlot18;

      /// <summary>
      /// insertCueAfter and insertCueBefore differ only in InsertMode and in their dispatcher
      /// instance.
      /// </summary>
      internal static readonly Msg MsgSlot21 = Msg.NewInsertCue(AppModel.InsertMode.After);
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot20 = AppCmdTable.Create("insertCueAfter", Cmds.DispatchCmd10.Instance);
      internal static readonly AppModel.AppCmd<Msg> insertCueAfter = AppCommandSlot20;

      internal static readonly Msg MsgSlot23 = Msg.NewInsertCue(AppModel.InsertMode.Before);
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot22 = AppCmdTable.Create("insertCueBefore", Cmds.DispatchCmd11.Instance);
      internal static readonly AppModel.AppCmd<Msg> insertCueBefore = AppCommandSlot22;

      /// <summary>
      /// The After half of the track-insert pair; the Before half, built as "insertTrackBefore", is
      /// in AppCmdValues.
      /// </summary>
      internal static readonly Msg MsgSlot25 = Msg.NewInsertTrack(AppModel.InsertMode.After);
      internal static readonly AppModel.AppCmd<Msg> AppCommandSlot24 = AppCmdTable.Create("insertTrackAfter", Cmds.DispatchCmd12.Instance);
      internal static readonly AppModel.AppCmd<Msg> insertTrackAfter = AppCommandSlot24;
    }
  }

  /// <summary>
  /// The same slot-then-alias pattern as CommandTable, and it relies on the same textual
  /// initialization order. Here the field names differ from the built strings: DeleteTrack and
  /// InsertTrackBefore are both the command built as "insertTrackBefore", next to an InsertTrack
  /// Before message.
  /// </summary>
  internal static class AppCmdValues
  {
    internal static readonly Msg DeleteTrackMsg = Msg.NewInsertTrack(AppModel.InsertMode.Before);
    internal static readonly AppModel.AppCmd<Msg> DeleteTrack = AppCmdTable.Create("insertTrackBefore", Cmds.DispatchDeleteTrackMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> InsertTrackBefore = DeleteTrack;

    /// <summary>
    /// CloseProjectMsg holds Save, and CloseProject and Save are the one command built as "save".
    /// </summary>
    internal static readonly Msg CloseProjectMsg = Msg.Save;
    internal static readonly AppModel.AppCmd<Msg> CloseProject = AppCmdTable.Create("save", Cmds.DispatchCloseProjectMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> Save = CloseProject;

    internal static readonly Msg RevertProjectMsg = Msg.SaveAs;
    internal static readonly AppModel.AppCmd<Msg> RevertProject = AppCmdTable.Create("saveAs", Cmds.DispatchRevertProjectMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> SaveAs = RevertProject;

    /// <summary>
    /// The message opens the NetworkPatch page, and ExportMix and NetPatch are the one command
    /// built as "netPatch".
    /// </summary>
    internal static readonly Msg ExportMixMsg = Msg.NewOpenPage(Page.NetworkPatch);
    internal static readonly AppModel.AppCmd<Msg> ExportMix = AppCmdTable.Create("netPatch", Cmds.DispatchExportMixMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> NetPatch = ExportMix;

    /// <summary>
    /// The message opens the Licenses page, under the name "licensesPage".
    /// </summary>
    internal static readonly Msg ImportMixMsg = Msg.NewOpenPage(Page.Licenses);
    internal static readonly AppModel.AppCmd<Msg> ImportMix = AppCmdTable.Create("licensesPage", Cmds.DispatchImportMixMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> LicensesPage = ImportMix;

    internal static readonly Msg RenameTrackMsg = Msg.NewProject;
    internal static readonly AppModel.AppCmd<Msg> RenameTrack = AppCmdTable.Create("newProj", Cmds.DispatchRenameTrackMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> NewProj = RenameTrack;

    internal static readonly Msg DuplicateTrackMsg = Msg.OpenProject;
    internal static readonly AppModel.AppCmd<Msg> DuplicateTrack = AppCmdTable.Create("openProj", Cmds.DispatchDuplicateTrackMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> OpenProj = DuplicateTrack;

    /// <summary>
    /// The message selects the Operator workspace, under the name "operatorView".
    /// </summary>
    internal static readonly Msg MoveTrackUpMsg = Msg.NewSetWorkspace(AppModel.Workspace.Operator);
    internal static readonly AppModel.AppCmd<Msg> MoveTrackUp = AppCmdTable.Create("operatorView", Cmds.DispatchMoveTrackUpMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> OperatorView = MoveTrackUp;

    /// <summary>
    /// MoveTrackDownMsg holds StopAllCues, and the command is built as "panic".
    /// </summary>
    internal static readonly Msg MoveTrackDownMsg = Msg.StopAllCues;
    internal static readonly AppModel.AppCmd<Msg> MoveTrackDown = AppCmdTable.Create("panic", Cmds.DispatchMoveTrackDownMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> Panic = MoveTrackDown;

    internal static readonly Msg ClearLogMsg = Msg.RefreshUI;
    internal static readonly AppModel.AppCmd<Msg> ClearLog = AppCmdTable.Create("refreshUI", Cmds.DispatchClearLogMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> RefreshUI = ClearLog;

    internal static readonly Msg ResetLayoutMsg = Msg.ReloadWindow;
    internal static readonly AppModel.AppCmd<Msg> ResetLayout = AppCmdTable.Create("reloadAppWindow", Cmds.DispatchResetLayoutMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> ReloadAppWindow = ResetLayout;

    internal static readonly Msg ToggleMuteMsg = Msg.ShowDevTools;
    internal static readonly AppModel.AppCmd<Msg> ToggleMute = AppCmdTable.Create("showDevTools", Cmds.DispatchToggleMuteMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> ShowDevTools = ToggleMute;

    /// <summary>
    /// The three panel commands differ only in their DynamicPanel: CueEditor here, then
    /// TriggerEditor and TrackController.
    /// </summary>
    internal static readonly Msg ToggleSoloMsg = Msg.NewShowOrActivatePanel(AppModel.DynamicPanel.CueEditor);
    internal static readonly AppModel.AppCmd<Msg> ToggleSolo = AppCmdTable.Create("showCueEditorPanel", Cmds.DispatchToggleSoloMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> ShowCueEditorPanel = ToggleSolo;

    /// <summary>
    /// This command's action is the DispatchShowInspectorMsg defined in AppCmd above.
    /// </summary>
    internal static readonly Msg ShowInspectorMsg = Msg.NewShowOrActivatePanel(AppModel.DynamicPanel.TriggerEditor);
    internal static readonly AppModel.AppCmd<Msg> ShowInspector = AppCmdTable.Create("showTriggerEditorPanel", Cmds.DispatchShowInspectorMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> ShowTriggerEditorPanel = ShowInspector;

    /// <summary>
    /// This command's action is the DispatchHideInspectorMsg from AppCmd, although its message
    /// opens the TrackController panel.
    /// </summary>
    internal static readonly Msg HideInspectorMsg = Msg.NewShowOrActivatePanel(AppModel.DynamicPanel.TrackController);
    internal static readonly AppModel.AppCmd<Msg> HideInspector = AppCmdTable.Create("showTrackControllerPanel", Cmds.DispatchHideInspectorMsg.Instance);
    internal static readonly AppModel.AppCmd<Msg> ShowTrackControllerPanel = HideInspector;
  }
}
