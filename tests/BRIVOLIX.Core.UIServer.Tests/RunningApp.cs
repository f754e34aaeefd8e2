/*
 * Runs the app's entry point in process as a platform host would, with test windows, a test
 * browser, a one-device audio host and dialogs that are only recorded, so tests can see what the
 * app loads, pushes and alerts. Start takes a cross-process file lock for port 30303, writes an
 * index page into a temp web root and builds the app with a temp licence folder. It then starts
 * the app's run loop with a window factory and returns once the main window's browser has fetched
 * the page. Pushed messages are recovered by parsing the postMessage scripts the browser records.
 * Dispose closes the main window, waits for the run task and then releases the lock, in that
 * order.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reactive.Subjects;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using BRIVOLIX.Core.Audio;
using BRIVOLIX.Core.Remoting;
using BRIVOLIX.Core.UIServer;
using ConcurrentCollections;
using Interstellar;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using NAudio.Wave;
using Xunit;

namespace BRIVOLIX.Core.UIServer.Tests
{
    /// <summary>runApp fixes the server's port: every test that runs the app is in this collection.</summary>
    [CollectionDefinition(Name)]
    public class Port30303Collection
    {
        /// <summary>
        /// The same name ties each Collection attribute to this definition.
        /// </summary>
        public const string Name = "UIRunnerModule.app on port 30303";
    }

    public sealed class TestNativeWindow { }

    /// <summary>A browser that loads its page over HTTP like a web view and keeps the scripts it is asked to run.</summary>
    public sealed class TestBrowser : IBrowser
    {
        /// <summary>
        /// Scripts are kept in the order the app asked for them. Messages parses all of them on
        /// every call.
        /// </summary>
        public readonly ConcurrentQueue<string> Scripts = new ConcurrentQueue<string>();
        public Uri Loaded;
        public string Page;

        public event FSharpHandler<EventArgs> PageLoaded;

        /// <summary>
        /// Records the URI at once and fetches in the background. PageLoaded is raised only after
        /// Page is set, so handlers and Start's wait see the page body.
        /// </summary>
        public void Load(Uri uri)
        {
            Loaded = uri;
            Task.Run(async () =>
            {
                using var client = Net.Client();
                Page = await client.GetStringAsync(uri);
                PageLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public void ExecuteJavascript(string code) => Scripts.Enqueue(code);

        /// <summary>The messages pushed to the page: the JSON each postMessage carries.</summary>
        public JsonElement[] Messages() =>
            Scripts.Select(s => JsonDocument.Parse(s.Substring("window.postMessage(".Length, s.LastIndexOf(", \"*\");") - "window.postMessage(".Length)).RootElement).ToArray();

        /// <summary>
        /// Only object messages keyed by the case can match. The predicate gets the case's first
        /// field.
        /// </summary>
        public bool WasPushed(string messageCase, Func<JsonElement, bool> item) =>
            Messages().Any(m => m.ValueKind == JsonValueKind.Object && m.TryGetProperty(messageCase, out var fields) && item(fields[0]));
    }

    public sealed class TestWindow : IBrowserWindow<TestNativeWindow>
    {
        /// <summary>
        /// The set the app was given. Each window adds itself on construction and removes itself on
        /// Close.
        /// </summary>
        readonly ConcurrentHashSet<IBrowserWindow<TestNativeWindow>> windows;
        public readonly TestBrowser TestBrowser = new TestBrowser();

        public TestWindow(ConcurrentHashSet<IBrowserWindow<TestNativeWindow>> windows)
        {
            this.windows = windows;
            windows.Add(this);
        }

        public IBrowser Browser => TestBrowser;

        /// <summary>
        /// Shows nothing and completes at once.
        /// </summary>
        public FSharpAsync<Unit> Show() => ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();

        public event FSharpHandler<Unit> Closed;

        public void Close()
        {
            windows.TryRemove(this);
            // Raises Closed after removal from the set, with null as the unit value.
            Closed?.Invoke(this, null);
        }
    }

    /// <summary>An audio host with one output device, which only lists it.</summary>
    public sealed class TestAudioHost : IAudioHost
    {
        public static readonly AudioDevice Device = new AudioDevice(new AudioDeviceId(HostId.NullHost, "test-out"), "Test output", 2);

        public HostId Id => HostId.NullHost;
        /// <summary>
        /// A BehaviorSubject replays its current value, so every subscriber gets the one-device
        /// list at once.
        /// </summary>
        public IObservable<FSharpList<AudioDevice>> Devices { get; } = new BehaviorSubject<FSharpList<AudioDevice>>(ListModule.OfArray(new[] { Device }));
        public IObservable<FSharpOption<AudioDevice>> DefaultDevice { get; } = new BehaviorSubject<FSharpOption<AudioDevice>>(FSharpOption<AudioDevice>.Some(Device));
        /// <summary>
        /// Both renderer and player creation throw, so these tests cannot play audio.
        /// </summary>
        public IAudioRenderer CreateRenderer(SynchronizationContext audioThreadCtx, AudioDeviceId outputDevice, PackedChannelMap<double> initialLevels) => throw new NotSupportedException();
        public Tuple<AudioDevice, IWavePlayer, WaveFormat> CreateWavePlayerForDevice(string deviceId) => throw new NotSupportedException();
        public void Dispose() { }
    }

    /// <summary>UIRunnerModule.app run as the platform host runs it, with test windows; disposing closes the main window.</summary>
    public sealed class RunningApp : IDisposable
    {
        public const int Port = 30303;
        /// <summary>
        /// The same set is passed to the app and to every TestWindow.
        /// </summary>
        public readonly ConcurrentHashSet<IBrowserWindow<TestNativeWindow>> Windows = new ConcurrentHashSet<IBrowserWindow<TestNativeWindow>>();
        public readonly ConcurrentQueue<DialogContents> Alerts = new ConcurrentQueue<DialogContents>();
        public readonly ListLogger<UIRunner> Log = new ListLogger<UIRunner>();
        public readonly string WwwRoot = Net.TempDir();
        public readonly string LicenseDir = Net.TempDir();
        /// <summary>
        /// The first window the app creates. It is set by the window factory in Start.
        /// </summary>
        public TestWindow MainWindow;
        public Task Run;
        FileStream portLock;

        public static async Task<RunningApp> Start(AudioHostProvider audioHostProvider = null)
        {
            var app = new RunningApp();
            // The lock is taken before the app starts, and it is held until Dispose.
            app.portLock = await LockPort();
            File.WriteAllText(Path.Combine(app.WwwRoot, "index.html"), "<html>the UI</html>");
            // Alerts are queued for the tests to inspect. The second function does nothing.
            var createPlatformGui = FuncConvert.FromFunc<ILogger<UIRunner>, SynchronizationContext, IBrowserWindow<TestNativeWindow>, IPlatformGui>((ml, ctx, window) =>
                new IPlatformGui(
                    FuncConvert.FromFunc<DialogContents, FSharpAsync<Unit>>(dialog => { app.Alerts.Enqueue(dialog); return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero(); }),
                    FuncConvert.FromFunc<Unit, FSharpAsync<Unit>>(_ => ExtraTopLevelOperators.DefaultAsyncBuilder.Zero())));
            var browserApp = UIRunnerModule.app<TestNativeWindow, FSharpOption<object>, TestNativeWindow>(
                app.Log, app.Windows, app.WwwRoot, Path.Combine(app.WwwRoot, ".gz"), app.LicenseDir,
                audioHostProvider ?? AudioHostProviderModule.ofSeq(new TestAudioHost(), FSharpList<IAudioHost>.Empty), null, createPlatformGui);
            var createWindow = FuncConvert.FromFunc<BrowserWindowConfig<TestNativeWindow>, IBrowserWindow<TestNativeWindow>>(config =>
            {
                var window = new TestWindow(app.Windows);
                // ??= keeps the first window, so later windows do not replace the main one.
                app.MainWindow ??= window;
                return window;
            });
            // The run loop gets a fresh SynchronizationContext and the window factory, and runs as
            // a task the tests can wait on.
            app.Run = FSharpAsync.StartAsTask(browserApp.run.Invoke(new SynchronizationContext()).Invoke(createWindow), null, null);
            try
            {
                // Page becomes non-null only after the page fetch succeeds, so this waits for both
                // the window and the server.
                await Net.WaitUntil(() => app.MainWindow?.TestBrowser.Page != null);
            }
            catch (Exception)
            {
                // Closes any window, waits for the run task and releases the lock before
                // rethrowing, so a failed start leaves the port free for the next test.
                app.Dispose();
                throw;
            }
            return app;
        }

        public TestBrowser Browser => MainWindow.TestBrowser;

        /// <summary>
        /// Port 30303 is the program's own: other test processes that run the app or the program
        /// take this file lock too, so that only one at a time listens there.
        /// </summary>
        static async Task<FileStream> LockPort()
        {
            // A fixed temp path, the same in every process, so they all contend for one file.
            var path = Path.Combine(Path.GetTempPath(), "brivolix-port-30303.lock");
            var until = DateTime.UtcNow + TimeSpan.FromMinutes(3);
            while (true)
            {
                try
                {
                    // FileShare.None makes any other open of the file fail with IOException while
                    // this stream lives.
                    return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (DateTime.UtcNow < until)
                {
                    await Task.Delay(200);
                }
            }
        }

        public void Dispose()
        {
            // Closing the main window is expected to end the run task. The wait gives up after
            // Net.Timeout, and the lock is released either way.
            MainWindow?.Close();
            Run?.Wait(Net.Timeout);
            portLock?.Dispose();
        }
    }
}
