/*
 * Shared helpers for the tests. They include a logger that keeps its entries, network, polling and
 * HTTP helpers sharing one 20 second timeout, and a builder for the app API with callbacks that do
 * nothing. There is also a wrapper that starts the UI server alone on a free port, and one that
 * runs the services project as a child dotnet process configured through environment variables. An
 * API from TestApi.Create is what RunningServer.Start serves. ServicesProcess blocks in its
 * constructor until the services answer over HTTP, and throws if they do not.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BRIVOLIX.Core.UIServer;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.UIServer.Tests
{
    /// <summary>A logger that keeps what it is given.</summary>
    public sealed class ListLogger<T> : ILogger<T>
    {
        /// <summary>
        /// Each entry holds the level and the message as formatted when it was logged.
        /// </summary>
        public readonly ConcurrentQueue<(LogLevel Level, string Message)> Entries = new ConcurrentQueue<(LogLevel, string)>();

        /// <summary>
        /// Scopes are not kept, and a null return means there is nothing to dispose.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state) => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) =>
            Entries.Enqueue((logLevel, formatter(state, exception)));

        /// <summary>
        /// Matches on a substring of a message at exactly the given level.
        /// </summary>
        public bool Has(LogLevel level, string part) => Entries.Any(e => e.Level == level && e.Message.Contains(part));
    }

    public static class Net
    {
        /// <summary>
        /// The one limit used by WaitUntil, HTTP clients and waits on the app's run task.
        /// </summary>
        public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        public static int FreePort() => FreePorts(1)[0];

        /// <summary>
        /// Different loopback ports, each free for both TCP and UDP: every port tried is held until
        /// all are found, so none is offered twice, and one taken for UDP is passed over.
        /// </summary>
        public static int[] FreePorts(int count)
        {
            // Every socket opened, including those whose port was passed over, is held until the
            // end.
            var held = new List<Socket>();
            var ports = new List<int>();
            try
            {
                while (ports.Count < count)
                {
                    // Binding TCP to port 0 lets the OS pick a port. The held socket stops it
                    // picking that port again in this call.
                    var tcp = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    held.Add(tcp);
                    tcp.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                    int port = ((IPEndPoint)tcp.LocalEndPoint).Port;
                    var udp = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                    held.Add(udp);
                    try
                    {
                        // Throws if the port is taken for UDP. The port is then skipped, and the
                        // loop tries another.
                        udp.Bind(new IPEndPoint(IPAddress.Loopback, port));
                        ports.Add(port);
                    }
                    catch (SocketException) { }
                }
                return ports.ToArray();
            }
            finally
            {
                // All ports are released before returning, so another process could still take one
                // before the caller binds it.
                held.ForEach(socket => socket.Dispose());
            }
        }

        /// <summary>Waits until the condition holds; fails after the timeout.</summary>
        public static async Task WaitUntil(Func<bool> condition)
        {
            // Checks the condition before any delay, so a condition that already holds returns at
            // once. Otherwise it polls every 50 ms until the deadline.
            var until = DateTime.UtcNow + Timeout;
            while (!condition())
            {
                if (DateTime.UtcNow > until) throw new TimeoutException("The condition did not hold in time");
                await Task.Delay(50);
            }
        }

        public static HttpClient Client() => new HttpClient { Timeout = Timeout };

        /// <summary>POSTs the JSON array of arguments to a remoting route.</summary>
        public static async Task<(HttpStatusCode Status, string Body)> Call(int port, string route, string argsJson)
        {
            using var client = Client();
            // PostAsync does not throw on error statuses, so the caller gets the status and body
            // to check.
            using var response = await client.PostAsync($"http://127.0.0.1:{port}{route}", new StringContent(argsJson, Encoding.UTF8, "application/json"));
            return (response.StatusCode, await response.Content.ReadAsStringAsync());
        }

        public static string TempDir()
        {
            // A GUID in "N" format gives a unique name of 32 hex digits, so folders never clash
            // between tests.
            var dir = Path.Combine(Path.GetTempPath(), "uiserver-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>
    /// The AppApi as runApp builds it, for the tests that start the server without the runner
    /// (the network patch API without windows to tell).
    /// </summary>
    public static class TestApi
    {
        public static AppApi Create(ILogger log = null)
        {
            // With no logger given, the null logger discards all entries.
            log ??= Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;
            var gui = new BRIVOLIX.Core.Remoting.IPlatformGui(
                FuncConvert.FromFunc<BRIVOLIX.Core.Remoting.DialogContents, FSharpAsync<Unit>>(_ => ExtraTopLevelOperators.DefaultAsyncBuilder.Zero()),
                FuncConvert.FromFunc<Unit, FSharpAsync<Unit>>(_ => ExtraTopLevelOperators.DefaultAsyncBuilder.Zero()));
            // The callbacks for patch changes and received OSC messages do nothing, since there
            // are no windows to tell.
            var networkPatchApi = NetworkPatchApi.create(log, gui,
                FuncConvert.FromAction<BRIVOLIX.Core.Remoting.NetworkPatch>(_ => { }),
                FuncConvert.FromAction<global::FSharp.Osc.OscMessage>(_ => { }));
            // The network patch API built above is passed both in its own place and to the audio
            // API.
            return new AppApi(
                GlobalsApi.create(log),
                BRIVOLIX.Core.Remoting.StateApi.create(log),
                networkPatchApi,
                AudioApi.create(log, BRIVOLIX.Core.Audio.AudioHostProviderModule.ofSeq(new TestAudioHost(), Microsoft.FSharp.Collections.FSharpList<BRIVOLIX.Core.Audio.IAudioHost>.Empty),
                    new TestBrowser(), new SynchronizationContext(), networkPatchApi),
                LicenseApi.create(log, Net.TempDir(),
                    FuncConvert.FromAction<FSharpOption<BRIVOLIX.Core.Remoting.AccountInfo>>(_ => { }),
                    FuncConvert.FromAction<FSharpOption<BRIVOLIX.Core.Remoting.License>>(_ => { })));
        }
    }

    /// <summary>UIServer.start as the runner calls it, on a free port; disposing stops it.</summary>
    public sealed class RunningServer : IDisposable
    {
        readonly CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// The port is chosen when the object is built, before Start uses it.
        /// </summary>
        public int Port { get; } = Net.FreePort();
        public string WwwRoot { get; } = Net.TempDir();
        public ListLogger<RunningServer> Log { get; } = new ListLogger<RunningServer>();
        public FSharpAsync<FSharpChoice<Unit, Exception>> Closed { get; private set; }

        public static async Task<RunningServer> Start(AppApi api)
        {
            var server = new RunningServer();
            var start = UIServer.start(server.Log, server.WwwRoot, Path.Combine(server.WwwRoot, ".gz"), api, new SynchronizationContext(), server.Port);
            // The server must finish starting within Net.Timeout. The result is the async that
            // completes when the server closes, and cancelling cts cancels it.
            server.Closed = await FSharpAsync.StartAsTask(start, null, server.cts.Token).WaitAsync(Net.Timeout);
            return server;
        }

        public void Dispose()
        {
            // Cancelling stops the server. An IOException from deleting the web root is ignored.
            cts.Cancel();
            try { Directory.Delete(WwwRoot, true); } catch (IOException) { }
        }
    }

    /// <summary>The outside services' stand-in (stubs/Services), run as its own process on a free port.</summary>
    public sealed class ServicesProcess : IDisposable
    {
        public const string LatestVersion = "9.8.7";
        public const string AccountEmail = "someone@example.org";
        public const string AccountPassword = "the password";
        public const string AccountName = "Someone";
        readonly Process process;
        public int Port { get; } = Net.FreePort();
        public string Url => $"http://127.0.0.1:{Port}";

        public ServicesProcess()
        {
            var info = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.ArgumentList.Add(FindServicesDll());
            info.ArgumentList.Add(Port.ToString());
            // These values match the constants the tests compare against, such as the account
            // email and password.
            info.Environment["BRIVOLIX_SERVICES_LATEST_VERSION"] = LatestVersion;
            info.Environment["BRIVOLIX_SERVICES_ACCOUNT_EMAIL"] = AccountEmail;
            info.Environment["BRIVOLIX_SERVICES_ACCOUNT_PASSWORD"] = AccountPassword;
            info.Environment["BRIVOLIX_SERVICES_ACCOUNT_NAME"] = AccountName;
            info.Environment["ASPNETCORE_ENVIRONMENT"] = "Production";
            process = Process.Start(info);
            // The lines are discarded, but reading them stops the child from blocking on a full
            // output pipe.
            process.OutputDataReceived += (s, e) => { };
            process.ErrorDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            WaitUntilUp();
        }

        void WaitUntilUp()
        {
            // Each request may take 2 seconds, and the whole wait 30. Any HTTP answer, even an
            // error status, counts as started.
            using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
            var until = DateTime.UtcNow + TimeSpan.FromSeconds(30);
            // Stops early if the process has exited.
            while (DateTime.UtcNow < until && !process.HasExited)
            {
                try
                {
                    client.GetAsync(Url + "/api/v1/latest_released_version").GetAwaiter().GetResult().Dispose();
                    return;
                }
                catch (Exception)
                {
                    Thread.Sleep(200);
                }
            }
            // Kills the process before throwing, so a failed start leaves no child behind.
            Dispose();
            throw new InvalidOperationException("The services stand-in did not start");
        }

        static string FindServicesDll()
        {
            var baseDir = AppContext.BaseDirectory;
            // The configuration is the parent folder's name, so .../bin/Debug/<framework>/ gives
            // "Debug".
            var config = new DirectoryInfo(baseDir).Parent?.Name ?? "Debug"; // .../bin/<config>/net10.0/
            // Walks from the output folder up through every ancestor until one contains
            // stubs/Services/bin.
            for (var dir = new DirectoryInfo(baseDir); dir != null; dir = dir.Parent)
            {
                var bin = Path.Combine(dir.FullName, "stubs", "Services", "bin");
                if (!Directory.Exists(bin)) continue;
                // The build with the same configuration comes first.
                var preferred = Path.Combine(bin, config, "net10.0", "Services.dll");
                if (File.Exists(preferred)) return preferred;
                // Failing that, takes the most recently written Services.dll anywhere under that
                // bin folder.
                var any = Directory.GetFiles(bin, "Services.dll", SearchOption.AllDirectories).OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault();
                if (any != null) return any;
            }
            throw new FileNotFoundException("stubs/Services is not built");
        }

        public void Dispose()
        {
            try
            {
                // Kills a process that is still running and waits up to 5 seconds for it to exit.
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
            }
            catch (InvalidOperationException) { }
            process.Dispose();
        }
    }
}
