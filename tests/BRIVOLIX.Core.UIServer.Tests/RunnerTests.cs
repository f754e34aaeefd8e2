/*
 * Tests the runner end to end through the app on its fixed port. The facts cover serving the page,
 * stopping the server when the main window closes, and the network patch routes, which store the
 * OSC send and receive connections, send OSC messages with predelays and push received messages to
 * the windows. Arguments are serialised with options that give F# unions the same external-tag
 * JSON shape the routes use. Outgoing messages are caught with OSC servers or plain UDP sockets on
 * free loopback ports. Incoming ones are seen through the scripts the test browser records. Steps
 * that depend on timing poll with Net.WaitUntil.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using BRIVOLIX.Core.Remoting;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;
using static FSharp.Osc;

namespace BRIVOLIX.Core.UIServer.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, which keeps these apart from the
    /// other tests that use port 30303.
    /// </summary>
    [Collection(Port30303Collection.Name)]
    public class RunnerTests
    {
        /// <summary>The JSON conventions of the remoting routes.</summary>
        static readonly JsonSerializerOptions Json = CreateJson();

        /// <summary>
        /// IncludeFields serialises public fields as well as properties. The F# options encode a
        /// union case as {"Case":[fields]}, and a case with no fields as a bare string.
        /// </summary>
        static JsonSerializerOptions CreateJson()
        {
            var json = new JsonSerializerOptions { IncludeFields = true };
            JsonFSharpOptions.Default().WithUnionExternalTag().WithUnionUnwrapFieldlessTags().AddToJsonSerializerOptions(json);
            return json;
        }

        /// <summary>
        /// Wraps the arguments in a JSON array, so Args(patch) posts [patch] to a one-argument
        /// route.
        /// </summary>
        static string Args(params object[] args) => JsonSerializer.Serialize(args, Json);

        static OscConnection Connection(bool enabled, OscProtocol protocol, int port) => new OscConnection(enabled, protocol, "127.0.0.1", port);

        static NetworkPatch Patch(OscConnection send, OscConnection receive) => new NetworkPatch(send, receive);

        static async Task SetPatch(NetworkPatch patch) =>
            Assert.Equal(HttpStatusCode.OK, (await Net.Call(RunningApp.Port, "/INetworkPatchApi/SetPatch", Args(patch))).Status);

        static async Task<NetworkPatch> GetPatch() =>
            JsonSerializer.Deserialize<NetworkPatch>((await Net.Call(RunningApp.Port, "/INetworkPatchApi/GetPatch", "[]")).Body, Json);

        /// <summary>
        /// The pushed patch names its members in camel case, unlike the PascalCase message fields
        /// read elsewhere.
        /// </summary>
        static bool ReceivePortIs(JsonElement patch, int port) => patch.GetProperty("receiveConnection").GetProperty("port").GetInt32() == port;

        static OscMessage Message(string address, int value) => new OscMessage(address, ListModule.OfArray(new[] { OscAtom.NewOscInt32(value) }));

        /// <summary>
        /// Sends the message over UDP until the windows are told of it, each time from a new client:
        /// the listener binds once it runs, and a connected UDP socket that sent to a port not yet
        /// bound is refused its next send.
        /// </summary>
        static async Task SendUntilPushed(RunningApp app, int port, OscMessage msg)
        {
            // Each attempt sends from a fresh client, waits 100 ms and then looks for the push.
            // WaitUntil fails the test after its 20 second timeout.
            await Net.WaitUntil(() =>
            {
                using (IOscClient client = new OscUdpClient(IPAddress.Loopback, port, null))
                    FSharpAsync.RunSynchronously(client.SendMessageAsync(msg), null, null);
                Task.Delay(100).Wait();
                return app.Browser.WasPushed("OscApiMessageReceived", m => m.GetProperty("AddressPattern").GetString() == msg.AddressPattern);
            });
        }

        [Fact]
        public async Task RunAppServesThePageInTheMainWindowAndClosingTheWindowStopsTheServer()
        {
            var app = await RunningApp.Start();
            try
            {
                // The page comes from the fixed port's root, and its body is the index.html that
                // Start wrote.
                Assert.Equal(new Uri("http://localhost:30303/"), app.Browser.Loaded);
                Assert.Equal("<html>the UI</html>", app.Browser.Page);
                // Once the page has loaded, the windows are told the audio devices.
                await Net.WaitUntil(() => app.Browser.WasPushed("SetAudioDevices", devices => devices[0].GetProperty("Name").GetString() == "Test output"));
            }
            finally
            {
                // Disposing here, not with using, lets the test go on after the window has closed.
                app.Dispose();
            }

            // Dispose waited on the run task, so it must have finished without a fault or
            // cancellation.
            Assert.True(app.Run.IsCompletedSuccessfully);
            using var client = Net.Client();
            // Keeps polling while requests still get an answer, and succeeds once a request fails
            // to connect, meaning the server has stopped listening.
            await Net.WaitUntil(() =>
            {
                try { client.GetAsync($"http://127.0.0.1:{RunningApp.Port}/").Result.Dispose(); return false; }
                catch (AggregateException e) when (e.InnerException is HttpRequestException) { return true; }
            });
        }

        [Fact]
        public async Task NetworkPatchIsSetAndGotBack()
        {
            using var app = await RunningApp.Start();
            // The two connections differ in protocol and port, so the round trip checks each
            // field. Both are disabled.
            var patch = Patch(Connection(false, OscProtocol.TCP, 7001), Connection(false, OscProtocol.UDP, 7002));

            await SetPatch(patch);

            // Compares by the structural equality of the F# records.
            Assert.Equal(patch, await GetPatch());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task OscMessagesAreSentToTheSendConnectionAfterTheirPredelay(bool tcp)
        {
            using var app = await RunningApp.Start();
            int port = Net.FreePort();
            // Records each message with the clock time at which it arrived.
            var received = new ConcurrentQueue<(OscMessage Msg, long At)>();
            var clock = Stopwatch.StartNew();
            // Records the message and returns an already finished async.
            var dispatch = FuncConvert.FromFunc<OscMessage, FSharpAsync<Unit>>(m => { received.Enqueue((m, clock.ElapsedMilliseconds)); return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero(); });
            using IOscServer receiver = tcp ? new OscTcpServer(IPAddress.Loopback, port, dispatch, null, null) : new OscUdpServer(IPAddress.Loopback, port, dispatch, null);
            receiver.Run();
            await Task.Delay(200); // the UDP receiver binds once it runs
            // Only the send connection is enabled, with the protocol chosen by the theory's case.
            await SetPatch(Patch(Connection(true, tcp ? OscProtocol.TCP : OscProtocol.UDP, port), Connection(false, OscProtocol.UDP, 7002)));

            long sentAt = clock.ElapsedMilliseconds;
            // Pairs of predelay and message: /first waits 300 and /second waits 0. The test
            // expects them to arrive in list order all the same.
            var msgs = ListModule.OfArray(new[] { Tuple.Create(300.0, Message("/first", 1)), Tuple.Create(0.0, Message("/second", 2)) });
            Assert.Equal(HttpStatusCode.OK, (await Net.Call(RunningApp.Port, "/INetworkPatchApi/SendOscMessages", Args(msgs))).Status);

            await Net.WaitUntil(() => received.Count == 2);
            Assert.Equal(new[] { Message("/first", 1), Message("/second", 2) }, received.Select(r => r.Msg));
            // The gap is measured from just before the route was called, so it is at least the 300
            // predelay if the delay is kept.
            Assert.True(received.First().At - sentAt >= 300, "the first message waits for its predelay");
        }

        [Fact]
        public async Task ADisabledSendConnectionSendsNothing()
        {
            using var app = await RunningApp.Start();
            int port = Net.FreePort();
            // A plain socket bound to the port catches any datagram that would arrive.
            using var receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            await SetPatch(Patch(Connection(false, OscProtocol.UDP, port), Connection(false, OscProtocol.UDP, 7002)));

            var msgs = ListModule.OfArray(new[] { Tuple.Create(0.0, Message("/nothing", 1)) });
            Assert.Equal(HttpStatusCode.OK, (await Net.Call(RunningApp.Port, "/INetworkPatchApi/SendOscMessages", Args(msgs))).Status);

            var datagram = receiver.ReceiveAsync();
            // Passes only if the 500 ms delay wins the race, that is, if no datagram came.
            Assert.NotSame(datagram, await Task.WhenAny(datagram, Task.Delay(500)));
        }

        [Fact]
        public async Task AMessageToTheReceiveConnectionIsPushedToTheWindows()
        {
            using var app = await RunningApp.Start();
            int port = Net.FreePort();

            // Only the receive connection is enabled, on a free port.
            await SetPatch(Patch(Connection(false, OscProtocol.UDP, 7001), Connection(true, OscProtocol.UDP, port)));

            await SendUntilPushed(app, port, Message("/cue/go", 3));
        }

        [Fact]
        public async Task ChangingTheReceiveConnectionRebindsTheListenerAndPushesThePatch()
        {
            using var app = await RunningApp.Start();
            // Both ports are free, distinct, and free for UDP and TCP alike.
            int[] ports = Net.FreePorts(2);
            int first = ports[0], second = ports[1];
            await SetPatch(Patch(Connection(false, OscProtocol.UDP, 7001), Connection(true, OscProtocol.UDP, first)));
            await SendUntilPushed(app, first, Message("/on/first", 1));

            await Net.Call(RunningApp.Port, "/INetworkPatchApi/SetReceiveConnection", Args(Connection(true, OscProtocol.UDP, second)));

            await Net.WaitUntil(() => app.Browser.WasPushed("SetNetworkPatch", patch => ReceivePortIs(patch, second)));
            // Binding a new UDP socket to the first port throws unless the app's first listener
            // has released it.
            using var rebound = new UdpClient(new IPEndPoint(IPAddress.Loopback, first)); // the first listener is gone
            await SendUntilPushed(app, second, Message("/on/second", 2));
        }

        [Fact]
        public async Task AReceiveConnectionThatCannotBindIsAlertedAndTheLoopGoesOn()
        {
            using var app = await RunningApp.Start();
            // Port 0 lets the OS pick. The listener keeps the port taken, so the TCP receive
            // connection cannot bind it.
            var taken = new TcpListener(IPAddress.Loopback, 0);
            taken.Start();
            int port = ((IPEndPoint)taken.LocalEndpoint).Port;
            try
            {
                var before = await GetPatch();

                await SetPatch(Patch(Connection(false, OscProtocol.UDP, 7001), Connection(true, OscProtocol.TCP, port)));

                // A failed bind is reported through the platform dialog that Start queues in
                // Alerts.
                await Net.WaitUntil(() => app.Alerts.Any(a => a.title == "OSC connection error"));
                // The stored patch stays as it was before the failed bind.
                Assert.Equal(before, await GetPatch());
            }
            finally
            {
                // Releases the port even when an assertion failed.
                taken.Stop();
            }
        }
    }
}
