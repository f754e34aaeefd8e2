/*
 * Supplies the function objects and one lazy sequence that the app model uses to build commands
 * and async work. StartInstanceIdSeq walks one cue's row of the project grid and yields a (track
 * index, target Guid) pair for each start trigger it finds. DeleteTriggerFunc takes pairs of that
 * same shape and turns each into a delete-trigger command list. The MsgDispatch classes each
 * capture one message and send it when given a dispatch function. For inserting a track,
 * InsertTrackStarter wraps InsertTrackBody in a delayed async, and AsyncBindComputation feeds a
 * renderer-id result into a handler such as InsertTrackResultHandler. That handler either raises
 * an alert or returns, as an already-completed async, an InternalSetProject message that carries
 * the new column.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Microsoft.Extensions.Logging;
using BRIVOLIX.Core.Audio;
using BRIVOLIX.Core.Remoting;
using Unit = Microsoft.FSharp.Core.Unit;


namespace BRIVOLIX.Core
{
public static partial class AppModel
{
    /// <summary>
    /// Lazy enumerator over the triggers of one cue row, kept as a resumable state machine. State 0
    /// means not started, 1 means walking rows, 2 means a row's trigger enumerator has just been
    /// opened, 3 means paused right after yielding a start trigger, and 4 means finished and
    /// disposed. GenerateNext returns 1 when it has put a value in current and 0 when the sequence
    /// is exhausted.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.Closure)]
    internal sealed class StartInstanceIdSeq : GeneratedSequenceBase<Tuple<int, Guid>>
    {
        /// <summary>
        /// Source of the grid; it is read only when the first GenerateNext runs, not at
        /// construction.
        /// </summary>
        public App<Msg> app;

        /// <summary>
        /// Row in the grid whose cells are scanned; it stays fixed for the life of the sequence and
        /// carries over into fresh enumerators.
        /// </summary>
        public int cueIndex;

        /// <summary>
        /// Index of the track whose cell is being scanned; it becomes the first item of every
        /// yielded pair and is reset to 0 after each cell is finished.
        /// </summary>
        public int trackI;

        /// <summary>
        /// Outer enumerator over (track index, optional trigger list) pairs for the row; null
        /// before start and after completion.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public IEnumerator<Tuple<int, FSharpOption<FSharpList<Trigger>>>> rows;

        /// <summary>
        /// Inner enumerator over the current cell's triggers; it must be disposed before the next
        /// row is opened.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public IEnumerator<Trigger> triggers;

        /// <summary>
        /// Resume point, using the 0–4 values described on the class; Close and CheckClose both
        /// read it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int State;

        /// <summary>
        /// Value handed out through LastGenerated; it is cleared to null once the sequence
        /// finishes.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Tuple<int, Guid> current;

        public StartInstanceIdSeq(App<Msg> app, int cueIndex, int trackI, IEnumerator<Tuple<int, FSharpOption<FSharpList<Trigger>>>> rows, IEnumerator<Trigger> triggers, int state, Tuple<int, Guid> current)
        {
            this.app = app;
            this.cueIndex = cueIndex;
            this.trackI = trackI;
            this.rows = rows;
            this.triggers = triggers;
            this.State = state;
            this.current = current;
        }

        /// <summary>
        /// Resumes from State, drains the current cell's triggers, then moves to the next row item
        /// until one StartTrigger is found. For example, suppose a row holds track 0 with no
        /// triggers and track 1 with [Start a; other; Start b]. Track 0 yields nothing, the first
        /// call yields (1, a), the second yields (1, b), and the third call finishes and returns 0.
        /// </summary>
        public override int GenerateNext(ref IEnumerable<Tuple<int, Guid>> next)
        {
            bool finishRows = false;
            bool resumeTriggers = false;
            bool finishTriggers = false;
            switch (State)
            {
                case 1:
                    finishRows = true;
                    break;
                // Re-entering in state 2 treats the open cell as finished: its enumerator is
                // disposed and scanning moves on to the next track.
                case 2:
                    finishTriggers = true;
                    break;
                case 3:
                    resumeTriggers = true;
                    break;
                // An exhausted sequence stays exhausted, so repeated calls keep returning 0
                // without touching the grid again.
                case 4:
                    current = null;
                    return 0;
                default:
                    // First call: the row is fetched and paired with track indexes here, so later
                    // changes to the project do not affect an enumeration already under way.
                    rows = SeqModule.Indexed(DataGrid.rowAt<CueInfo, TrackInfo, FSharpList<Trigger>>(cueIndex, app.Project.ProjectData.Grid)).GetEnumerator();
                    State = 1;
                    break;
            }
            if (!finishRows)
            {
                while (true)
                {
                    // Only StartTrigger entries are yielded; every other trigger kind is skipped
                    // silently. Setting State to 3 before returning makes the next call continue
                    // with this same inner enumerator.
                    if (resumeTriggers)
                    {
                        while (triggers.MoveNext())
                        {
                            var trigger = triggers.Current;
                            if (trigger.Tag == Trigger.Tags.StartTrigger)
                            {
                                var startInstance = ((Trigger.StartTrigger)trigger).Item;
                                State = 3;
                                current = new Tuple<int, Guid>(trackI, startInstance.target);
                                return 1;
                            }
                        }
                    }
                    // Reached once a cell's triggers are exhausted, or on resume from state 2. The
                    // inner enumerator is disposed here so that at most one is open at any time.
                    if (resumeTriggers || finishTriggers)
                    {
                        State = 1;
                        LanguagePrimitives.IntrinsicFunctions.Dispose(triggers);
                        triggers = null;
                        trackI = 0;
                        resumeTriggers = false;
                        finishTriggers = false;
                    }
                    if (!rows.MoveNext())
                    {
                        break;
                    }
                    var row = rows.Current;
                    trackI = row.Item1;
                    var optTrigs = row.Item2;
                    // A None cell is treated as an empty list, so a track with no triggers for
                    // this cue adds nothing.
                    var trackTriggers = optTrigs == null ? FSharpList<Trigger>.Empty : optTrigs.Value;
                    triggers = ((IEnumerable<Trigger>)trackTriggers).GetEnumerator();
                    // State 2 marks the moment just after the inner enumerator opens, so that
                    // Close disposes it if MoveNext throws before anything is yielded.
                    State = 2;
                    resumeTriggers = true;
                }
            }
            // Normal end: the outer enumerator is disposed and the state is fixed at 4.
            State = 4;
            LanguagePrimitives.IntrinsicFunctions.Dispose(rows);
            rows = null;
            current = null;
            return 0;
        }

        /// <summary>
        /// Disposes whatever is still open, inner enumerator first and then outer. Each Dispose is
        /// attempted once, because State is moved forward before the call. If a Dispose throws, the
        /// loop continues to the remaining one, and the last exception caught is rethrown at the
        /// end.
        /// </summary>
        public override void Close()
        {
            Exception error = null;
            while (State != 4)
            {
                try
                {
                    if (State == 2 || State == 3)
                    {
                        State = 1;
                        LanguagePrimitives.IntrinsicFunctions.Dispose(triggers);
                    }
                    if (State == 1)
                    {
                        // State is set to 4 before rows is disposed, so the loop ends even if this
                        // Dispose throws.
                        State = 4;
                        LanguagePrimitives.IntrinsicFunctions.Dispose(rows);
                    }
                    State = 4;
                    current = null;
                }
                catch (Exception e)
                {
                    error = e;
                }
            }
            if (error != null)
            {
                throw error;
            }
        }

        /// <summary>
        /// True only while the sequence is partway through (states 1–3), which is when there are
        /// enumerators left to dispose.
        /// </summary>
        public override bool CheckClose
        {
            get
            {
                switch (State)
                {
                    case 0:
                    case 4:
                        return false;
                    default:
                        return true;
                }
            }
        }

        [DebuggerNonUserCode]
        public override Tuple<int, Guid> LastGenerated
        {
            get { return current; }
        }

        /// <summary>
        /// Each new enumeration starts from state 0 with the same app and cue index, so it reads
        /// the grid again on its first step.
        /// </summary>
        [DebuggerNonUserCode]
        public override IEnumerator<Tuple<int, Guid>> GetFreshEnumerator()
        {
            return new StartInstanceIdSeq(app, cueIndex, 0, null, null, 0, null);
        }
    }

    /// <summary>
    /// Takes a (track index, trigger Guid) pair, the same shape StartInstanceIdSeq yields, and
    /// returns the command list that deleteTriggerCmd builds from the captured audio API, GUI and
    /// app.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class DeleteTriggerFunc : FSharpFunc<Tuple<int, Guid>, FSharpList<FSharpFunc<FSharpFunc<Msg, Unit>, Unit>>>
    {
        public IAudioApi audioApi;

        public IPlatformGui gui;

        public App<Msg> app;

        internal DeleteTriggerFunc(IAudioApi audioApi, IPlatformGui gui, App<Msg> app)
        {
            this.audioApi = audioApi;
            this.gui = gui;
            this.app = app;
        }

        public override FSharpList<FSharpFunc<FSharpFunc<Msg, Unit>, Unit>> Invoke(Tuple<int, Guid> tupledArg)
        {
            var ti = tupledArg.Item1;
            var id = tupledArg.Item2;
            return deleteTriggerCmd<Msg>(ti, id, audioApi, gui, app);
        }
    }

    /// <summary>
    /// Command function that sends its captured message once for each call, through the dispatch
    /// function passed in. MsgDispatchTwo, Three and Four behave the same way.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class MsgDispatchOne : FSharpFunc<FSharpFunc<Msg, Unit>, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Msg msg;

        internal MsgDispatchOne(Msg msg)
        {
            this.msg = msg;
        }

        public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch)
        {
            return dispatch.Invoke(msg);
        }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class MsgDispatchTwo : FSharpFunc<FSharpFunc<Msg, Unit>, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Msg msg;

        internal MsgDispatchTwo(Msg msg)
        {
            this.msg = msg;
        }

        public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch)
        {
            return dispatch.Invoke(msg);
        }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class MsgDispatchThree : FSharpFunc<FSharpFunc<Msg, Unit>, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Msg msg;

        internal MsgDispatchThree(Msg msg)
        {
            this.msg = msg;
        }

        public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch)
        {
            return dispatch.Invoke(msg);
        }
    }

    /// <summary>
    /// Runs for each cue row. When the cue name contains a substitution, as AutoCueLetterer judges
    /// it, the cue is rebuilt with defaultCueName while its notes and color are kept. Otherwise the
    /// cue is returned unchanged.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class RenameDefaultCueFunc : OptimizedClosures.FSharpFunc<int, CueInfo, CueInfo>
    {
        public string defaultCueName;

        /// <summary>
        /// Counter shared by reference across all calls of one pass, so the caller can read the
        /// total once the mapping is done.
        /// </summary>
        public FSharpRef<int> nCuesRenamed;

        internal RenameDefaultCueFunc(string defaultCueName, FSharpRef<int> nCuesRenamed)
        {
            this.defaultCueName = defaultCueName;
            this.nCuesRenamed = nCuesRenamed;
        }

        public override CueInfo Invoke(int row, CueInfo cueInfo)
        {
            CueInfo candidate;
            if (AutoCueLetterer.containsSubstitution(cueInfo.Name))
            {
                candidate = new CueInfo(this.defaultCueName, cueInfo.Notes, cueInfo.Color);
            }
            else
            {
                candidate = cueInfo;
            }
            var renamed = candidate;
            // The count goes up only when the name actually changes, compared ordinally. For
            // example, if a cue's name is already equal to defaultCueName, it is returned with
            // that same name and the counter stays where it was.
            if (!string.Equals(renamed.Name, cueInfo.Name))
            {
                this.nCuesRenamed.contents = this.nCuesRenamed.contents + 1;
            }
            return renamed;
        }
    }

    /// <summary>
    /// Shared, stateless function that starts an async computation and returns at once without
    /// waiting for its result.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class AsyncStartFunc : FSharpFunc<FSharpAsync<Unit>, Unit>
    {
        internal static readonly AppModel.AsyncStartFunc Instance;

        static AsyncStartFunc()
        {
            Instance = new AppModel.AsyncStartFunc();
        }

        internal AsyncStartFunc()
        {
        }

        public override Unit Invoke(FSharpAsync<Unit> x)
        {
            // A null cancellation token option means the default token is used.
            Microsoft.FSharp.Control.FSharpAsync.Start(x, null);
            return null;
        }
    }

    /// <summary>
    /// Predicate that tests a device's Id against the captured id using F# generic structural
    /// equality.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class DeviceIdMatcher : FSharpFunc<BRIVOLIX.Core.Audio.AudioDevice, bool>
    {
        public AudioDeviceId deviceId;

        internal DeviceIdMatcher(AudioDeviceId deviceId)
        {
            this.deviceId = deviceId;
        }

        public override bool Invoke(AudioDevice d)
        {
            return d.Id.Equals((object)this.deviceId, LanguagePrimitives.GenericEqualityComparer);
        }
    }

    /// <summary>
    /// Async body that completes immediately with the captured message; nothing is awaited.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class AsyncSuccessFunc : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Msg>, Microsoft.FSharp.Control.AsyncReturn>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Msg value;

        internal AsyncSuccessFunc(Msg value)
        {
            this.value = value;
        }

        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Msg> ctxt)
        {
            return Microsoft.FSharp.Control.AsyncActivation<Msg>.Success(ctxt, this.value);
        }
    }

    /// <summary>
    /// Continuation for the track-insert renderer result. On error it returns the GUI's
    /// alert-and-fail async. On success it builds a new project with the track column inserted and
    /// returns an InternalSetProject message.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class InsertTrackResultHandler : FSharpFunc<FSharpResult<BRIVOLIX.Core.Audio.AudioRendererId, ErrorMessage<string>>, FSharpAsync<Msg>>
    {
        public Microsoft.Extensions.Logging.ILogger Logger;

        public IPlatformGui gui;

        public App<Msg> app;

        public int newTrackIndex;

        public AudioDeviceId deviceId;

        public string deviceName;

        public PackedChannelMap<double> levels;

        internal InsertTrackResultHandler(ILogger ml, IPlatformGui gui, App<Msg> app, int newTrackIndex, AudioDeviceId deviceId, string deviceName, PackedChannelMap<double> levels)
        {
            this.Logger = ml;
            this.gui = gui;
            this.app = app;
            this.newTrackIndex = newTrackIndex;
            this.deviceId = deviceId;
            this.deviceName = deviceName;
            this.levels = levels;
        }

        public override FSharpAsync<Msg> Invoke(FSharpResult<BRIVOLIX.Core.Audio.AudioRendererId, ErrorMessage<string>> _arg3)
        {
            if (_arg3.IsError)
            {
                var errorMessage = _arg3.ErrorValue;
                return this.gui.FailAlertError<Msg>("Error inserting track", errorMessage);
            }
            var rendererId = _arg3.ResultValue;
            // New track: named "New Track", with the flag set to true, the captured device and
            // levels, and no sound instances.
            var newTrackInfo = new TrackInfo(rendererId, "New Track", true, this.deviceId, this.deviceName, MapModule.Empty<Guid, SoundInstance>(), this.levels);
            FSharp.Logf.logf<Unit>(this.Logger, LogLevel.Debug, new PrintfFormat<Unit, Unit, string, Unit, Unit>("set proj"));
            var project = this.app.Project;
            var projectData = this.app.Project.ProjectData;
            // Only the grid and the pair (newTrackIndex, 0) are replaced. Name, notes, settings,
            // devices, layout, file path and dirty flag are copied as they are, and app.Project is
            // read when the result arrives rather than when the handler is built.
            var arg = new Project(new ProjectData(projectData.Name, projectData.Notes, new Tuple<int, int>(this.newTrackIndex, 0), DataGrid.insertCol<TrackInfo, CueInfo, Microsoft.FSharp.Collections.FSharpList<AppModel.Trigger>>(this.newTrackIndex, newTrackInfo, this.app.Project.ProjectData.Grid), projectData.Settings, projectData.Devices, projectData.Layout), project.FilePath, project.Dirty);
            var value = Msg.NewInternalSetProject(arg);
            // The message is wrapped as an async that has already finished, so the caller always
            // gets an FSharpAsync<Msg> whichever branch runs.
            return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Msg>(new AsyncSuccessFunc(value));
        }
    }

    /// <summary>
    /// Async step that runs the renderer-result computation and then passes its result to binder,
    /// continuing in the same activation context.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class AsyncBindComputation : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Msg>, Microsoft.FSharp.Control.AsyncReturn>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsync<FSharpResult<BRIVOLIX.Core.Audio.AudioRendererId, ErrorMessage<string>>> computation;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<FSharpResult<BRIVOLIX.Core.Audio.AudioRendererId, ErrorMessage<string>>, FSharpAsync<Msg>> binder;

        internal AsyncBindComputation(FSharpAsync<FSharpResult<BRIVOLIX.Core.Audio.AudioRendererId, ErrorMessage<string>>> computation, FSharpFunc<FSharpResult<BRIVOLIX.Core.Audio.AudioRendererId, ErrorMessage<string>>, FSharpAsync<Msg>> binder)
        {
            this.computation = computation;
            this.binder = binder;
        }

        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Msg> ctxt)
        {
            return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Msg, FSharpResult<BRIVOLIX.Core.Audio.AudioRendererId, ErrorMessage<string>>>(ctxt, this.computation, this.binder);
        }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed partial class InsertTrackBody : FSharpFunc<Unit, FSharpAsync<Msg>>
    {
        public ILogger Logger;

        public IAudioApi audioApi;

        public IPlatformGui gui;

        public App<Msg> app;

        public int newTrackIndex;

        public AudioDeviceId deviceId;

        /// <summary>
        /// Stores the values the insert-track body needs: the logger, the audio API, the GUI, the
        /// app, the position to insert at and the output device.
        /// </summary>
        internal InsertTrackBody(ILogger ml, IAudioApi audioApi, IPlatformGui gui, App<Msg> app, int newTrackIndex, AudioDeviceId deviceId)
        {
            this.Logger = ml;
            this.audioApi = audioApi;
            this.gui = gui;
            this.app = app;
            this.newTrackIndex = newTrackIndex;
            this.deviceId = deviceId;
        }
    }

    /// <summary>
    /// Entry point that returns the insert-track async without running it.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class InsertTrackStarter : FSharpFunc<Unit, FSharpAsync<Msg>>
    {
        public ILogger Logger;

        public IAudioApi audioApi;

        public IPlatformGui gui;

        public App<Msg> app;

        public int newTrackIndex;

        public AudioDeviceId deviceId;

        internal InsertTrackStarter(ILogger ml, IAudioApi audioApi, IPlatformGui gui, App<Msg> app, int newTrackIndex, AudioDeviceId deviceId)
        {
            this.Logger = ml;
            this.audioApi = audioApi;
            this.gui = gui;
            this.app = app;
            this.newTrackIndex = newTrackIndex;
            this.deviceId = deviceId;
        }

        public override FSharpAsync<Msg> Invoke(Unit unitVar0)
        {
            // Delay means nothing runs until the returned async is started, and each Invoke gives
            // a fresh InsertTrackBody holding the same captured values.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Msg>(new AppModel.InsertTrackBody(this.Logger, this.audioApi, this.gui, this.app, this.newTrackIndex, this.deviceId));
        }
    }

    /// <summary>
    /// Shared identity mapping over messages, returning its input unchanged.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IdentityMsgFunc : FSharpFunc<Msg, Msg>
    {
        internal static readonly AppModel.IdentityMsgFunc Instance;

        static IdentityMsgFunc()
        {
            AppModel.IdentityMsgFunc.Instance = new AppModel.IdentityMsgFunc();
        }

        internal IdentityMsgFunc()
        {
        }

        public override Msg Invoke(Msg x)
        {
            return x;
        }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class MsgDispatchFour : FSharpFunc<FSharpFunc<Msg, Unit>, Unit>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Msg msg;

        internal MsgDispatchFour(Msg msg)
        {
            this.msg = msg;
        }

        public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch)
        {
            return dispatch.Invoke(this.msg);
        }
    }

    /// <summary>
    /// Async body that completes at once with unit.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class UnitSuccessFunc : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Unit>, Microsoft.FSharp.Control.AsyncReturn>
    {
        internal static readonly AppModel.UnitSuccessFunc Instance;

        static UnitSuccessFunc()
        {
            AppModel.UnitSuccessFunc.Instance = new AppModel.UnitSuccessFunc();
        }

        internal UnitSuccessFunc()
        {
        }

        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Unit> ctxt)
        {
            return Microsoft.FSharp.Control.AsyncActivation<Unit>.Success(ctxt, null);
        }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class UnitAsyncFactory : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
        internal static readonly AppModel.UnitAsyncFactory Instance;

        static UnitAsyncFactory()
        {
            AppModel.UnitAsyncFactory.Instance = new AppModel.UnitAsyncFactory();
        }

        internal UnitAsyncFactory()
        {
        }

        /// <summary>
        /// Ignores its argument and returns an async that finishes at once with unit. As a binder,
        /// it ends a chain without doing further work.
        /// </summary>
        public override FSharpAsync<Unit> Invoke(Unit _arg5)
        {
            return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Unit>(AppModel.UnitSuccessFunc.Instance);
        }
    }

    /// <summary>
    /// Async step that runs computation and then continues with binder's async for the unit result.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class AsyncBindUnit : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Unit>, Microsoft.FSharp.Control.AsyncReturn>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsync<Unit> computation;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

        internal AsyncBindUnit(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
        {
            this.computation = computation;
            this.binder = binder;
        }

        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Unit> ctxt)
        {
            return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
        }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed partial class FailureAlertHandler : FSharpFunc<FSharpResult<Unit, ErrorMessage<string>>, FSharpAsync<Unit>>
    {
        /// <summary>
        /// GUI the handler uses to report a failed result.
        /// </summary>
        public IPlatformGui gui;

        internal FailureAlertHandler(IPlatformGui gui)
        {
            this.gui = gui;
        }
    }
}
}
