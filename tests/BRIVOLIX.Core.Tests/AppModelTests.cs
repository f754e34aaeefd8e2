/*
 * Exercises AppModel on a small app built by MakeApp: MovePane's tab moves within and between its
 * two panes, the full set of public AppCmds and the message each dispatches, and
 * InsertTrackStarter, whose audio API and GUI are replaced by recording functions so the test sees
 * each request and alert. F# asyncs run synchronously through Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BRIVOLIX.Core;
using BRIVOLIX.Core.Audio;
using BRIVOLIX.Core.Remoting;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;
using static BRIVOLIX.Core.AppModel;

namespace BRIVOLIX.Core.Tests
{
    public class AppModelTests
    {
        /// <summary>
        /// Runs an F# async with a 10000 ms timeout and no cancellation token, rethrowing any
        /// exception it raises.
        /// </summary>
        static T Run<T>(FSharpAsync<T> computation) =>
            FSharpAsync.RunSynchronously(computation, FSharpOption<int>.Some(10000), null);

        /// <summary>
        /// Pane ids 0 and 1, the only two in MakeApp's layout.
        /// </summary>
        static readonly PaneId Left = PaneId.NewPaneId(0);
        static readonly PaneId Right = PaneId.NewPaneId(1);
        static readonly AudioDeviceId OutId = new AudioDeviceId(HostId.NullHost, "out");

        static DynamicPane Pane(int activeI, params DynamicPanel[] tabs) => new DynamicPane(activeI, ListModule.OfArray(tabs));

        /// <summary>
        /// One cue with one track (whose cell is empty), the given panes, and one two-channel device.
        /// </summary>
        static App<Msg> MakeApp(DynamicPane left, DynamicPane right)
        {
            // A track on OutId with no sound instances and levels of master 1 and two channels at
            // 1.
            var track = new TrackInfo(AudioRendererId.NewAudioRendererId(Guid.NewGuid()), "Track", true, OutId, "Out",
                MapModule.Empty<Guid, SoundInstance>(), new PackedChannelMap<double>(1.0, new[] { 1.0, 1.0 }));
            // One cue row whose only cell is a null option, that is None.
            var grid = new DataGrid<CueInfo, TrackInfo, FSharpList<Trigger>>(
                ListModule.OfArray(new[] { new CueInfo("Cue", "", "") }),
                ListModule.OfArray(new[] { track }),
                ListModule.OfArray(new[] { ListModule.OfArray(new FSharpOption<FSharpList<Trigger>>[] { null }) }));
            var panes = new Panes(MapModule.OfArray(new[] { Tuple.Create(Left, left), Tuple.Create(Right, right) }));
            var data = new ProjectData("Show", "", Tuple.Create(0, 0), grid, MapModule.Empty<string, string>(), FSharpList<AudioDevice>.Empty, panes);
            var devices = ListModule.OfArray(new[] { new AudioDevice(OutId, "Out", 2) });
            return new App<Msg>(false, new Project(data, "show.proj", "no"), devices, null, FSharpList<AppCmd<Msg>>.Empty, null, 0);
        }

        /// <summary>
        /// Left holds three tabs with the first active; right holds one.
        /// </summary>
        static App<Msg> DefaultApp() =>
            MakeApp(Pane(0, DynamicPanel.CueEditor, DynamicPanel.TriggerEditor, DynamicPanel.TrackController), Pane(0, DynamicPanel.CueEditor));

        static FSharpMap<PaneId, DynamicPane> PanesOf(App<Msg> app) => app.Project.ProjectData.Layout.Value;

        [Fact]
        public void MovePaneMovesATabWithinAPane()
        {
            // Tab 0 dropped on the gap after tab 2 lands last.
            var result = MovePane(DefaultApp(), 3, Left, 0, Left, null);
            // Gap 3 is counted in the three-tab list, yet the moved tab ends up last of the
            // remaining ones.
            Assert.Equal(new[] { DynamicPanel.TriggerEditor, DynamicPanel.TrackController, DynamicPanel.CueEditor }, PanesOf(result.Item1)[Left].Tabs);
            // A tab move asks for no commands.
            Assert.True(result.Item2.IsEmpty);
        }

        [Fact]
        public void MovePaneMovesATabBetweenPanes()
        {
            var app = MakeApp(Pane(2, DynamicPanel.CueEditor, DynamicPanel.TriggerEditor, DynamicPanel.TrackController), Pane(0, DynamicPanel.CueEditor));
            // Tab 2 of Left, active there, goes to gap 1 of Right, after its CueEditor.
            var panes = PanesOf(MovePane(app, 1, Right, 2, Left, null).Item1);
            Assert.Equal(new[] { DynamicPanel.CueEditor, DynamicPanel.TriggerEditor }, panes[Left].Tabs);
            // The source pane's active index is snapped back inside its shorter list.
            Assert.Equal(1, panes[Left].ActiveI);
            Assert.Equal(new[] { DynamicPanel.CueEditor, DynamicPanel.TrackController }, panes[Right].Tabs);
        }

        [Fact]
        public void MovePaneLeavesTheAppUnchangedForItsOwnSlotOrAnAbsentPaneOrTab()
        {
            var app = DefaultApp();
            // Each case returns the very same app object: tab 1 on gap 1 of its own pane, source
            // pane 7 absent, source tab 5 absent from three, target pane 7 absent.
            Assert.Same(app, MovePane(app, 1, Left, 1, Left, null).Item1);
            Assert.Same(app, MovePane(app, 0, Left, 0, PaneId.NewPaneId(7), null).Item1);
            Assert.Same(app, MovePane(app, 0, Right, 5, Left, null).Item1);
            Assert.Same(app, MovePane(app, 0, PaneId.NewPaneId(7), 0, Left, null).Item1);
        }

        [Fact]
        public void EachPublicAppCmdDispatchesItsMessage()
        {
            var expected = new Dictionary<string, Msg>
            {
                ["about"] = Msg.NewOpenPage(Page.About),
                ["closeProj"] = Msg.CloseProject,
                ["cmdPalette"] = Msg.NewCmdPaletteMsg(CmdPaletteMsg.ToggleVisible),
                ["debugInfo"] = Msg.ToggleDebugInfo,
                ["designerView"] = Msg.NewSetWorkspace(Workspace.Designer),
                ["deleteCue"] = Msg.DeleteArmedCue,
                ["deleteTrack"] = Msg.DeleteSelectedTrack,
                ["exportCsv"] = Msg.ExportCsvAs,
                ["go"] = Msg.TriggerCurrentCue,
                ["insertCueAfter"] = Msg.NewInsertCue(InsertMode.After),
                ["insertCueBefore"] = Msg.NewInsertCue(InsertMode.Before),
                ["insertTrackAfter"] = Msg.NewInsertTrack(InsertMode.After),
                ["insertTrackBefore"] = Msg.NewInsertTrack(InsertMode.Before),
                ["save"] = Msg.Save,
                ["saveAs"] = Msg.SaveAs,
                ["netPatch"] = Msg.NewOpenPage(Page.NetworkPatch),
                ["licensesPage"] = Msg.NewOpenPage(Page.Licenses),
                ["newProj"] = Msg.NewProject,
                ["openProj"] = Msg.OpenProject,
                ["operatorView"] = Msg.NewSetWorkspace(Workspace.Operator),
                ["panic"] = Msg.StopAllCues,
                ["refreshUI"] = Msg.RefreshUI,
                ["reloadAppWindow"] = Msg.ReloadWindow,
                ["showDevTools"] = Msg.ShowDevTools,
                ["showCueEditorPanel"] = Msg.NewShowOrActivatePanel(DynamicPanel.CueEditor),
                ["showTriggerEditorPanel"] = Msg.NewShowOrActivatePanel(DynamicPanel.TriggerEditor),
                ["showTrackControllerPanel"] = Msg.NewShowOrActivatePanel(DynamicPanel.TrackController),
            };
            // Every public static AppCmd<Msg> on AppModel.AppCmd; the key check below makes a
            // command without a row here fail.
            var commands = typeof(AppModel.AppCmd).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(AppCmd<Msg>)).ToList();
            Assert.Equal(expected.Keys.OrderBy(k => k), commands.Select(p => p.Name).OrderBy(k => k));
            foreach (var property in commands)
            {
                var cmd = (AppCmd<Msg>)property.GetValue(null);
                // Each public command carries its property name, and no menu name or hotkey.
                Assert.Equal(property.Name, cmd.name);
                Assert.Null(cmd.menuName);
                Assert.Null(cmd.hotkey);
                var sent = new List<Msg>();
                var dispatch = FuncConvert.FromAction<Msg>(sent.Add);
                // Each action gets a recording dispatch; together they must send exactly the
                // expected message, once.
                foreach (var action in cmd.action)
                {
                    action.Invoke(dispatch);
                }
                Assert.Equal(new[] { expected[property.Name] }, sent);
            }
        }

        /// <summary>
        /// Only the first member of IAudioApi is given: it records each device and levels asked for
        /// and answers with the fixed result; the other eight members are null.
        /// </summary>
        static IAudioApi AudioApiCreating(FSharpResult<AudioRendererId, ErrorMessage<string>> answer, List<Tuple<AudioDeviceId, PackedChannelMap<double>>> asked) =>
            new IAudioApi(
                FuncConvert.FromFunc<Tuple<AudioDeviceId, PackedChannelMap<double>>, FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>>(args =>
                {
                    asked.Add(args);
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(answer);
                }),
                null, null, null, null, null, null, null, null);

        /// <summary>
        /// The alert function records each dialog and completes at once; the second member is null.
        /// </summary>
        static IPlatformGui GuiRecording(List<DialogContents> alerts) =>
            new IPlatformGui(
                FuncConvert.FromFunc<DialogContents, FSharpAsync<Unit>>(d =>
                {
                    alerts.Add(d);
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Return<Unit>(null);
                }),
                null);

        [Fact]
        public void InsertTrackAsksForARendererAndSetsTheProjectWithTheNewTrack()
        {
            var app = DefaultApp();
            var rendererId = AudioRendererId.NewAudioRendererId(Guid.NewGuid());
            var asked = new List<Tuple<AudioDeviceId, PackedChannelMap<double>>>();
            var alerts = new List<DialogContents>();
            var chain = new InsertTrackStarter(NullLogger.Instance, AudioApiCreating(FSharpResult<AudioRendererId, ErrorMessage<string>>.NewOk(rendererId), asked),
                GuiRecording(alerts), app, 0, OutId);

            // Started with unit, passed as null; the chain yields the message to dispatch.
            var msg = Run(chain.Invoke(null));

            // The renderer is asked for exactly once, on OutId, with a level of 1 for each of two
            // channels.
            var levels = Assert.Single(asked).Item2;
            Assert.Equal(OutId, asked[0].Item1);
            Assert.Equal(new[] { 1.0, 1.0 }, levels.channels);
            Assert.True(msg.IsInternalSetProject);
            var data = ((Msg.InternalSetProject)msg).Item.ProjectData;
            // The new track is the first column, ahead of the existing one, and takes the returned
            // renderer id and the device's name.
            var newTrack = data.Grid.cols.Head;
            Assert.Equal(rendererId, newTrack.RendererId);
            Assert.Equal(OutId, newTrack.DeviceId);
            Assert.Equal("Out", newTrack.DeviceName);
            Assert.Equal(2, data.Grid.cols.Length);
            // The cue row grows by one cell to match the two columns, and the selection stays at
            // cue 0, track 0.
            Assert.Equal(2, data.Grid.cells.Head.Length);
            Assert.Equal(Tuple.Create(0, 0), data.Selection);
            Assert.Empty(alerts);
        }

        [Fact]
        public void InsertTrackShowsTheAudioApiErrorInAnAlert()
        {
            var asked = new List<Tuple<AudioDeviceId, PackedChannelMap<double>>>();
            var alerts = new List<DialogContents>();
            var error = ErrorMessage<string>.NewAudioDeviceNotFound("out", null);
            var chain = new InsertTrackStarter(NullLogger.Instance, AudioApiCreating(FSharpResult<AudioRendererId, ErrorMessage<string>>.NewError(error), asked),
                GuiRecording(alerts), DefaultApp(), 0, OutId);

            // An Error from the audio API surfaces as an exception from the async, with the alert
            // already shown.
            Assert.ThrowsAny<Exception>(() => Run(chain.Invoke(null)));

            Assert.Single(asked);
            var alert = Assert.Single(alerts);
            Assert.Equal("Error inserting track", alert.title);
            // The alert carries the error's user string under a fixed title.
            Assert.Equal(ErrorMessageModule.toUserString(error), alert.message);
        }
    }
}
