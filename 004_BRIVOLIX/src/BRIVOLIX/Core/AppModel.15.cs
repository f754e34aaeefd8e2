/*
 * Turns a finished drag into model messages, moves tabs between or within panes, and exposes the
 * command table as module values. For a drag, MoveTriggerStarter receives dispatch and starts a
 * delayed async. That async binds moveOrCreateTriggerFromDragSrc to TriggerDispatchContinuation
 * through AsyncBindStep2, and the continuation dispatches the resulting messages. The tab move is
 * a chain of option binds: PaneMoveBinder looks up the source tab, then MoveTabWithinPane reorders
 * inside one pane or hands off to MoveTabBetweenPanes for the target pane. Any missing pane or tab
 * index makes the whole chain return None. AppCmd's properties read their values from
 * StateRegistry.CommandTable on each access.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Remoting;
using Constants;

namespace BRIVOLIX.Core;

public static partial class AppModel
{
  internal sealed partial class TriggerDispatchContinuation : FSharpFunc<FSharpOption<System.Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>>, FSharpAsync<Unit>>
  {
    /// <summary>
    /// Receives the drag result once moveOrCreateTriggerFromDragSrc finishes and turns it into
    /// messages through the captured dispatch. It returns an already completed async, so the bound
    /// workflow ends as soon as every message has been sent.
    /// </summary>
    public override FSharpAsync<Unit> Invoke(FSharpOption<System.Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>> dragResult)
    {
      // A None result means the drag produced nothing to act on, so nothing is dispatched.
      if (dragResult != null)
      {
        MoveOrCreateTriggerSrc src = dragResult.Value.Item2;
        FSharpOption<SoundInstance> sound = dragResult.Value.Item1;
        // When the drag brought in a sound, AddAudioClip for trackI is dispatched first, ahead of
        // every trigger message from the same drag.
        if (sound != null)
        {
          dispatch.Invoke(Msg.NewAddAudioClip(trackI, sound.Value));
        }
        // The move-or-create messages are dispatched one by one, in the order moveOrCreateTrigger
        // yields them, with no batching.
        foreach (Msg msg in moveOrCreateTrigger<Msg>(src, dstCueI, dstTrackI, dstTrigger, app))
        {
          dispatch.Invoke(msg);
        }
      }
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
    }
  }

  /// <summary>
  /// One async bind step: when the runtime activates it, it runs computation and feeds that result
  /// to binder, continuing on the same activation context.
  /// </summary>
  [System.Serializable]
  internal sealed class AsyncBindStep2 : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
  {
    public FSharpAsync<FSharpOption<System.Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>>> computation;
    public FSharpFunc<FSharpOption<System.Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>>, FSharpAsync<Unit>> binder;

    internal AsyncBindStep2(FSharpAsync<FSharpOption<System.Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>>> computation, FSharpFunc<FSharpOption<System.Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>>, FSharpAsync<Unit>> binder)
    {
      this.computation = computation;
      this.binder = binder;
    }

    public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
    {
      return AsyncPrimitives.Bind<Unit, FSharpOption<System.Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>>>(ctxt, computation, binder);
    }
  }

  /// <summary>
  /// Holds every value the drag workflow needs, including dispatch, so the delayed body can build
  /// the workflow when it finally runs rather than when the command is created.
  /// </summary>
  [System.Serializable]
  internal sealed class MoveTriggerAsync : FSharpFunc<Unit, FSharpAsync<Unit>>
  {
    public IFileApi fileApi;
    public IAudioApi audioApi;
    public IPlatformGui gui;
    public App<Msg> app;
    public int trackI;
    public MoveOrCreateTriggerDst dstTrigger;
    public int dstTrackI;
    public int dstCueI;
    public DragSrc dragSrc;
    public FSharpFunc<Msg, Unit> dispatch;

    internal MoveTriggerAsync(IFileApi fileApi, IAudioApi audioApi, IPlatformGui gui, App<Msg> app, int trackI, MoveOrCreateTriggerDst dstTrigger, int dstTrackI, int dstCueI, DragSrc dragSrc, FSharpFunc<Msg, Unit> dispatch)
    {
      this.fileApi = fileApi;
      this.audioApi = audioApi;
      this.gui = gui;
      this.app = app;
      this.trackI = trackI;
      this.dstTrigger = dstTrigger;
      this.dstTrackI = dstTrackI;
      this.dstCueI = dstCueI;
      this.dragSrc = dragSrc;
      this.dispatch = dispatch;
    }

    public override FSharpAsync<Unit> Invoke(Unit unitVar)
    {
      // Only builds the computation here; it does not run until the bind below is executed by the
      // async runtime.
      FSharpAsync<FSharpOption<System.Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>>> source = moveOrCreateTriggerFromDragSrc(gui, fileApi, audioApi, app, trackI, dragSrc);
      FSharpFunc<FSharpOption<System.Tuple<FSharpOption<SoundInstance>, MoveOrCreateTriggerSrc>>, FSharpAsync<Unit>> continuation = new TriggerDispatchContinuation(app, trackI, dstTrigger, dstTrackI, dstCueI, dispatch);
      // MakeAsync wraps the bind step as an FSharpAsync, so the source computation and then the
      // dispatch continuation run in sequence inside one workflow.
      return AsyncPrimitives.MakeAsync<Unit>(new AsyncBindStep2(source, continuation));
    }
  }

  /// <summary>
  /// Command callback that the message loop calls with dispatch; it carries the drag source and
  /// destination indices that MoveTriggerAsync needs.
  /// </summary>
  [System.Serializable]
  internal sealed class MoveTriggerStarter : FSharpFunc<FSharpFunc<Msg, Unit>, Unit>
  {
    public IFileApi fileApi;
    public IAudioApi audioApi;
    public IPlatformGui gui;
    public App<Msg> app;
    public int trackI;
    public MoveOrCreateTriggerDst dstTrigger;
    public int dstTrackI;
    public int dstCueI;
    public DragSrc dragSrc;

    internal MoveTriggerStarter(IFileApi fileApi, IAudioApi audioApi, IPlatformGui gui, App<Msg> app, int trackI, MoveOrCreateTriggerDst dstTrigger, int dstTrackI, int dstCueI, DragSrc dragSrc)
    {
      this.fileApi = fileApi;
      this.audioApi = audioApi;
      this.gui = gui;
      this.app = app;
      this.trackI = trackI;
      this.dstTrigger = dstTrigger;
      this.dstTrackI = dstTrackI;
      this.dstCueI = dstCueI;
      this.dragSrc = dragSrc;
    }

    public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch)
    {
      // Delay defers all the work, including the call to moveOrCreateTriggerFromDragSrc, until the
      // async is started.
      FSharpAsync<Unit> work = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new MoveTriggerAsync(fileApi, audioApi, gui, app, trackI, dstTrigger, dstTrackI, dstCueI, dragSrc, dispatch));
      // Start queues the work on the thread pool and returns at once, so Invoke never waits for
      // the drag to resolve; the null option argument means the default cancellation token.
      FSharpAsync.Start(work, null);
      // Null is how F# unit is represented, so this is the normal return.
      return null;
    }
  }

  /// <summary>
  /// Stateless, so a single shared Instance is enough; it wraps each command palette message in the
  /// top-level Msg case.
  /// </summary>
  [System.Serializable]
  internal sealed class CmdPaletteMsgMapper : FSharpFunc<CmdPaletteMsg, Msg>
  {
    internal static readonly CmdPaletteMsgMapper Instance = new CmdPaletteMsgMapper();

    internal CmdPaletteMsgMapper()
    {
    }

    public override Msg Invoke(CmdPaletteMsg msg)
    {
      return Msg.NewCmdPaletteMsg(msg);
    }
  }

  /// <summary>
  /// Command callback that ignores dispatch and only asks the GUI to focus the command palette.
  /// </summary>
  [System.Serializable]
  internal sealed class GuiStartRequest : FSharpFunc<FSharpFunc<Msg, Unit>, Unit>
  {
    public IPlatformGui gui;

    internal GuiStartRequest(IPlatformGui gui)
    {
      this.gui = gui;
    }

    public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch)
    {
      // StartImmediate runs the focus call on the calling thread until its first asynchronous
      // wait; the first null passes unit, and the second selects the default cancellation token.
      FSharpAsync.StartImmediate(gui.focusCmdPalette.Invoke(null), null);
      return null;
    }
  }

  /// <summary>
  /// Compares through F#'s generic equality comparer, so a match follows DynamicPanel's own
  /// equality rather than a plain reference check.
  /// </summary>
  [System.Serializable]
  internal sealed class PanelEqualityPredicate : FSharpFunc<DynamicPanel, bool>
  {
    public DynamicPanel panel;

    internal PanelEqualityPredicate(DynamicPanel panel)
    {
      this.panel = panel;
    }

    public override bool Invoke(DynamicPanel other)
    {
      return panel.Equals((object)other, LanguagePrimitives.GenericEqualityComparer);
    }
  }

  /// <summary>
  /// Looks for a panel in one pane and returns that pane's id with the index of the first equal
  /// tab, or None. For example, tabs [X, P, P] give Some(paneId, 1).
  /// </summary>
  [System.Serializable]
  internal sealed class PanelIndexFinder : OptimizedClosures.FSharpFunc<PaneId, DynamicPane, FSharpOption<System.Tuple<PaneId, int>>>
  {
    public DynamicPanel panel;

    internal PanelIndexFinder(DynamicPanel panel)
    {
      this.panel = panel;
    }

    public override FSharpOption<System.Tuple<PaneId, int>> Invoke(PaneId paneId, DynamicPane pane)
    {
      FSharpOption<int> index = ListModule.TryFindIndex<DynamicPanel>(new PanelEqualityPredicate(panel), pane.Tabs);
      // No equal tab in this pane means None, not an index of -1.
      if (index == null)
      {
        return null;
      }
      return FSharpOption<System.Tuple<PaneId, int>>.Some(new System.Tuple<PaneId, int>(paneId, index.Value));
    }
  }

  /// <summary>
  /// Used with Map.Change: it always returns Some(Pane) and ignores the current value, so the key
  /// is set to Pane whether or not it was already present.
  /// </summary>
  [System.Serializable]
  internal sealed class ConstantPaneReturner : FSharpFunc<FSharpOption<DynamicPane>, FSharpOption<DynamicPane>>
  {
    public DynamicPane Pane;

    internal ConstantPaneReturner(DynamicPane pane)
    {
      Pane = pane;
    }

    public override FSharpOption<DynamicPane> Invoke(FSharpOption<DynamicPane> current)
    {
      return FSharpOption<DynamicPane>.Some(Pane);
    }
  }

  /// <summary>
  /// Same replacement behaviour as ConstantPaneReturner; it is used for the source pane in a move
  /// between panes.
  /// </summary>
  [System.Serializable]
  internal sealed class FromPaneReplacer : FSharpFunc<FSharpOption<DynamicPane>, FSharpOption<DynamicPane>>
  {
    public DynamicPane Pane;

    internal FromPaneReplacer(DynamicPane pane)
    {
      Pane = pane;
    }

    public override FSharpOption<DynamicPane> Invoke(FSharpOption<DynamicPane> current)
    {
      return FSharpOption<DynamicPane>.Some(Pane);
    }
  }

  /// <summary>
  /// Same replacement behaviour; it is used for the target pane in a move between panes.
  /// </summary>
  [System.Serializable]
  internal sealed class ToPaneReplacer : FSharpFunc<FSharpOption<DynamicPane>, FSharpOption<DynamicPane>>
  {
    public DynamicPane Pane;

    internal ToPaneReplacer(DynamicPane pane)
    {
      Pane = pane;
    }

    public override FSharpOption<DynamicPane> Invoke(FSharpOption<DynamicPane> current)
    {
      return FSharpOption<DynamicPane>.Some(Pane);
    }
  }

  /// <summary>
  /// Last step of the move chain: it receives the target pane and returns the updated Panes with
  /// the tab inserted there and removed from its source pane.
  /// </summary>
  [System.Serializable]
  internal sealed class MoveTabBetweenPanes : FSharpFunc<DynamicPane, FSharpOption<Panes>>
  {
    public int toTabI;
    public PaneId toPaneId;
    public int fromTabI;
    public PaneId fromPaneId;
    public Panes panes;
    public DynamicPane fromPane;
    public DynamicPanel fromTab;

    internal MoveTabBetweenPanes(int toTabI, PaneId toPaneId, int fromTabI, PaneId fromPaneId, Panes panes, DynamicPane fromPane, DynamicPanel fromTab)
    {
      this.toTabI = toTabI;
      this.toPaneId = toPaneId;
      this.fromTabI = fromTabI;
      this.fromPaneId = fromPaneId;
      this.panes = panes;
      this.fromPane = fromPane;
      this.fromTab = fromTab;
    }

    public override FSharpOption<Panes> Invoke(DynamicPane toPane)
    {
      // The target pane keeps its ActiveI, and the moved tab is inserted at toTabI.
      DynamicPane newToPane = new DynamicPane(toPane.ActiveI, List.insertAt<DynamicPanel>(toTabI, fromTab, toPane.Tabs));
      // When both ids are equal, the removal has to apply to the list that already holds the
      // inserted tab; otherwise the second map update below would discard the insert.
      DynamicPane sourcePane = fromPaneId.Equals((object)toPaneId, LanguagePrimitives.GenericEqualityComparer) ? newToPane : fromPane;
      // ListModule.RemoveAt throws when the index is out of range. fromTabI was checked against
      // fromPane by PaneMoveBinder through TryItem.
      DynamicPane newFromPane = new DynamicPane(sourcePane.ActiveI, ListModule.RemoveAt<DynamicPanel>(fromTabI, sourcePane.Tabs));
      // ActiveI is carried over unchanged while tab counts change, so each pane is snapped back
      // inside its bounds. For example, a source pane that drops from three tabs to two can be
      // left with ActiveI 2.
      DynamicPane snappedToPane = DynamicPaneModule.snapActiveIndexInsideBounds(newToPane);
      DynamicPane snappedFromPane = DynamicPaneModule.snapActiveIndexInsideBounds(newFromPane);
      // The target pane is written first and the source pane second, so with equal ids the source
      // write wins; that is why sourcePane above is built from newToPane.
      return FSharpOption<Panes>.Some(new Panes(panes.Value.Change(toPaneId, new ToPaneReplacer(snappedToPane)).Change(fromPaneId, new FromPaneReplacer(snappedFromPane))));
    }
  }

  /// <summary>
  /// Middle step of the chain: given the tab found at fromTabI, it either reorders that pane or
  /// looks up the target pane and defers to MoveTabBetweenPanes.
  /// </summary>
  [System.Serializable]
  internal sealed class MoveTabWithinPane : FSharpFunc<DynamicPanel, FSharpOption<Panes>>
  {
    public int toTabI;
    public PaneId toPaneId;
    public int fromTabI;
    public PaneId fromPaneId;
    public Panes panes;
    public DynamicPane fromPane;

    internal MoveTabWithinPane(int toTabI, PaneId toPaneId, int fromTabI, PaneId fromPaneId, Panes panes, DynamicPane fromPane)
    {
      this.toTabI = toTabI;
      this.toPaneId = toPaneId;
      this.fromTabI = fromTabI;
      this.fromPaneId = fromPaneId;
      this.panes = panes;
      this.fromPane = fromPane;
    }

    public override FSharpOption<Panes> Invoke(DynamicPanel fromTab)
    {
      if (fromPaneId.Equals((object)toPaneId, LanguagePrimitives.GenericEqualityComparer))
      {
        // The shift passed to movei subtracts one more for forward moves. For example, fromTabI 1
        // and toTabI 3 give 3 - 1 - 1 = 1, and fromTabI 3 and toTabI 0 give 0 - 3 = -3.
        int shift = toTabI < fromTabI ? toTabI - fromTabI : toTabI - fromTabI - 1;
        // The tab list is moved through an array and turned back into a list, and the pane's
        // ActiveI is kept as it was.
        DynamicPane movedPane = new DynamicPane(fromPane.ActiveI, ArrayModule.ToList<DynamicPanel>(Array.movei<DynamicPanel>(fromTabI, shift, ListModule.ToArray<DynamicPanel>(fromPane.Tabs))));
        return FSharpOption<Panes>.Some(new Panes(panes.Value.Change(fromPaneId, new ConstantPaneReturner(movedPane))));
      }
      // Map.TryFind returns None when toPaneId is absent, and maybe.Bind then makes the whole move
      // None without changing any pane.
      return OptionBuilder.maybe.Bind<DynamicPane, Panes>(MapModule.TryFind<PaneId, DynamicPane>(toPaneId, panes.Value), new MoveTabBetweenPanes(toTabI, toPaneId, fromTabI, fromPaneId, panes, fromPane, fromTab));
    }
  }

  /// <summary>
  /// First step of the chain: it receives the source pane and binds the tab at fromTabI into
  /// MoveTabWithinPane.
  /// </summary>
  [System.Serializable]
  internal sealed class PaneMoveBinder : FSharpFunc<DynamicPane, FSharpOption<Panes>>
  {
    public int toTabI;
    public PaneId toPaneId;
    public int fromTabI;
    public PaneId fromPaneId;
    public Panes panes;

    internal PaneMoveBinder(int toTabI, PaneId toPaneId, int fromTabI, PaneId fromPaneId, Panes panes)
    {
      this.toTabI = toTabI;
      this.toPaneId = toPaneId;
      this.fromTabI = fromTabI;
      this.fromPaneId = fromPaneId;
      this.panes = panes;
    }

    public override FSharpOption<Panes> Invoke(DynamicPane fromPane)
    {
      // TryItem returns None for a negative fromTabI or one past the last tab, which stops the
      // chain before any list is changed.
      return OptionBuilder.maybe.Bind<DynamicPanel, Panes>(ListModule.TryItem<DynamicPanel>(fromTabI, fromPane.Tabs), new MoveTabWithinPane(toTabI, toPaneId, fromTabI, fromPaneId, panes, fromPane));
    }
  }

  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class AppCmd
  {
    /// <summary>
    /// Each property reads StateRegistry.CommandTable on every access instead of storing a copy.
    /// The Value mapping attribute lets F# code see these as module values rather than properties.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> about => StateRegistry.CommandTable.about;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot02 => StateRegistry.CommandTable.AppCommandSlot02;

    /// <summary>
    /// The MsgSlot entries are typed as a bare Msg, unlike the AppCmd&lt;Msg&gt; entries around
    /// them.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot03 => StateRegistry.CommandTable.MsgSlot03;

    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> closeProj => StateRegistry.CommandTable.closeProj;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot04 => StateRegistry.CommandTable.AppCommandSlot04;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot05 => StateRegistry.CommandTable.MsgSlot05;

    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> cmdPalette => StateRegistry.CommandTable.cmdPalette;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot06 => StateRegistry.CommandTable.AppCommandSlot06;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot07 => StateRegistry.CommandTable.MsgSlot07;

    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> debugInfo => StateRegistry.CommandTable.debugInfo;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot08 => StateRegistry.CommandTable.AppCommandSlot08;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot09 => StateRegistry.CommandTable.MsgSlot09;

    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> designerView => StateRegistry.CommandTable.designerView;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot10 => StateRegistry.CommandTable.AppCommandSlot10;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot11 => StateRegistry.CommandTable.MsgSlot11;

    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> deleteCue => StateRegistry.CommandTable.deleteCue;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot12 => StateRegistry.CommandTable.AppCommandSlot12;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot13 => StateRegistry.CommandTable.MsgSlot13;

    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> deleteTrack => StateRegistry.CommandTable.deleteTrack;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot14 => StateRegistry.CommandTable.AppCommandSlot14;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot15 => StateRegistry.CommandTable.MsgSlot15;

    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> exportCsv => StateRegistry.CommandTable.exportCsv;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot16 => StateRegistry.CommandTable.AppCommandSlot16;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot17 => StateRegistry.CommandTable.MsgSlot17;

    /// <summary>
    /// Like every entry here, go is read from the command table each time, so callers see whatever
    /// value CommandTable holds at that moment.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> go => StateRegistry.CommandTable.go;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot18 => StateRegistry.CommandTable.AppCommandSlot18;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot19 => StateRegistry.CommandTable.MsgSlot19;

    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> insertCueAfter => StateRegistry.CommandTable.insertCueAfter;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot20 => StateRegistry.CommandTable.AppCommandSlot20;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot21 => StateRegistry.CommandTable.MsgSlot21;

    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> insertCueBefore => StateRegistry.CommandTable.insertCueBefore;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot22 => StateRegistry.CommandTable.AppCommandSlot22;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot23 => StateRegistry.CommandTable.MsgSlot23;

    /// <summary>
    /// insertTrackAfter follows the same pattern as the others: one public AppCmd&lt;Msg&gt;
    /// followed by an internal AppCommandSlot and an internal MsgSlot.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Value)]
    public static AppCmd<Msg> insertTrackAfter => StateRegistry.CommandTable.insertTrackAfter;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static AppCmd<Msg> AppCommandSlot24 => StateRegistry.CommandTable.AppCommandSlot24;

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static Msg MsgSlot25 => StateRegistry.CommandTable.MsgSlot25;
  }
}
