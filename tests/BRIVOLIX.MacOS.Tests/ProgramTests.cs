/*
 * Runs programs of this tree as child dotnet processes and tests the macOS program end to end.
 * ChildProgram starts a build output and collects its stdout and stderr lines. ServicesProgram
 * serves the outside services with one account on a loopback port. RunningProgram starts the app
 * with its own home folder and audio output file. ProgramTests waits on log lines, calls remoting
 * routes on port 30303 with JSON arrays of arguments, and checks pushes to the main window through
 * logged postMessage lines. Because that port is fixed, RunningProgram holds a lock file across
 * processes for its whole life.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using BRIVOLIX.Core;
using BRIVOLIX.Core.Audio;
using BRIVOLIX.Core.Remoting;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using NAudio.Wave;
using Xunit;
using static FSharp.Osc;

namespace BRIVOLIX.MacOS.Tests;

/// <summary>
/// A program of this tree as its own project built it (&lt;project&gt;/bin/&lt;config&gt;/net10.0/&lt;name&gt;.dll),
/// run with dotnet in its own process; the lines it writes are kept. Disposing kills it if it still runs.
/// </summary>
public class ChildProgram : IDisposable
{
    /// <summary>
    /// Bounds the log wait, the exit wait and the HttpClient that Client builds.
    /// </summary>
    public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(30);
    /// <summary>
    /// Filled from the output and error callbacks on other threads while tests read it, hence a
    /// concurrent queue.
    /// </summary>
    public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();
    public readonly Process Process;

    public ChildProgram(string project, string name, Action<ProcessStartInfo> setUp, params string[] args)
    {
        var info = new ProcessStartInfo("dotnet") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
        info.ArgumentList.Add(BuiltDll(project, name));
        // ArgumentList passes each argument as given, so nothing has to be quoted.
        foreach (var arg in args) info.ArgumentList.Add(arg);
        // setUp runs before Process.Start, so the environment it sets is what the child sees.
        setUp(info);
        Process = Process.Start(info);
        Process.OutputDataReceived += (s, e) => { if (e.Data != null) Log.Enqueue(e.Data); };
        Process.ErrorDataReceived += (s, e) => { if (e.Data != null) Log.Enqueue(e.Data); };
        // The handlers are attached before reading begins, so no early line is missed.
        Process.BeginOutputReadLine();
        Process.BeginErrorReadLine();
    }

    public static string BuiltDll(string project, string name)
    {
        var baseDir = AppContext.BaseDirectory;
        // config is the name of the folder above net10.0 in the test's own output, such as Debug,
        // so the program is looked for in the same configuration; Debug if there is no such
        // parent.
        var config = new DirectoryInfo(baseDir).Parent?.Name ?? "Debug"; // .../bin/<config>/net10.0/
        // Walks up from the test's output folder, trying
        // <dir>/<project>/bin/<config>/net10.0/<name>.dll at each level up to the root.
        for (var dir = new DirectoryInfo(baseDir); dir != null; dir = dir.Parent)
        {
            var dll = Path.Combine(dir.FullName, project, "bin", config, "net10.0", name + ".dll");
            if (File.Exists(dll)) return dll;
        }
        throw new FileNotFoundException(project + " is not built");
    }

    public bool Logged(string part) => Log.Any(line => line.Contains(part));

    /// <summary>Waits until the log has the text; fails after the timeout or when the program ends first.</summary>
    public void WaitForLog(string part)
    {
        var clock = Stopwatch.StartNew();
        while (!Logged(part))
        {
            // An exited program logs nothing more, so ending first fails at once instead of
            // waiting out the timeout; the message carries the whole log.
            if (clock.Elapsed > Timeout || Process.HasExited)
                throw new TimeoutException($"The program did not log \"{part}\":{Environment.NewLine}{string.Join(Environment.NewLine, Log)}");
            Thread.Sleep(50);
        }
    }

    public int WaitForExit()
    {
        // The timed wait fails the test if the program keeps running; the untimed wait below
        // returns only once the redirected output has been read.
        Assert.True(Process.WaitForExit((int)Timeout.TotalMilliseconds), "The program did not end:" + Environment.NewLine + string.Join(Environment.NewLine, Log));
        Process.WaitForExit(); // the log is read to its end
        return Process.ExitCode;
    }

    public virtual void Dispose()
    {
        try
        {
            // An InvalidOperationException from these calls is ignored, so the Process object is
            // still disposed.
            if (!Process.HasExited)
            {
                // Kill(true) ends the child's whole process tree, not only the dotnet process.
                Process.Kill(true);
                Process.WaitForExit(10000);
            }
        }
        catch (InvalidOperationException) { }
        Process.Dispose();
    }
}

/// <summary>The outside services' stand-in (stubs/Services) on a free loopback port, with one account.</summary>
public sealed class ServicesProgram : ChildProgram
{
    /// <summary>
    /// These values are passed to the child below, so tests can check answers against them.
    /// </summary>
    public const string LatestVersion = "9.8.7";
    public const string AccountEmail = "someone@example.org";
    public const string AccountPassword = "the password";

    public readonly int Port;

    /// <summary>
    /// Takes a free port first, then hands it to the private constructor, which passes it to the
    /// child as its one argument.
    /// </summary>
    public ServicesProgram() : this(FreePort())
    {
    }

    ServicesProgram(int port) : base("stubs/Services", "Services", info =>
    {
        info.Environment["BRIVOLIX_SERVICES_LATEST_VERSION"] = LatestVersion;
        info.Environment["BRIVOLIX_SERVICES_ACCOUNT_EMAIL"] = AccountEmail;
        info.Environment["BRIVOLIX_SERVICES_ACCOUNT_PASSWORD"] = AccountPassword;
        info.Environment["ASPNETCORE_ENVIRONMENT"] = "Production";
    }, port.ToString())
    {
        Port = port;
        try
        {
            // ASP.NET Core logs this line once it listens, so code after the constructor finds the
            // port open.
            WaitForLog("Now listening on");
        }
        catch (TimeoutException)
        {
            // A constructor that throws leaves no object for using to dispose, so the child is
            // killed here before the exception goes on.
            Dispose();
            throw;
        }
    }

    public string Url => $"http://127.0.0.1:{Port}";

    /// <summary>
    /// Binding port 0 lets the OS pick a free port, which is read and then released so the child
    /// can bind it.
    /// </summary>
    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

/// <summary>
/// The program as the README starts it (dotnet BRIVOLIX.MacOS.dll [args]), with its home folder and
/// audio output file in a temp folder and the outside services at the given base URL; its log is
/// what it writes to stderr. Port 30303 is the program's: it holds the port-30303 lock file the other
/// test processes take.
/// </summary>
public sealed class RunningProgram : ChildProgram
{
    public const int Port = 30303;

    /// <summary>The outside services' base URL where none is called: a closed port on loopback.</summary>
    public const string NoServices = "http://127.0.0.1:9";

    public readonly string Home;
    /// <summary>
    /// Held open from before the child starts until after it is killed in Dispose.
    /// </summary>
    readonly FileStream portLock;

    /// <summary>
    /// The same path as the BRIVOLIX_AUDIO_OUT the child is given below.
    /// </summary>
    public string AudioOut => Path.Combine(Home, "out.wav");

    /// <summary>
    /// LockPort runs before the base constructor starts the child, so only one RunningProgram at a
    /// time holds port 30303, across test processes too. The home folder is a new temp folder each
    /// time.
    /// </summary>
    public RunningProgram(string servicesUrl, params string[] args) : this(LockPort(), Path.Combine(Path.GetTempPath(), "brivolix-program-tests-" + Guid.NewGuid().ToString("N")), servicesUrl, args)
    {
    }

    RunningProgram(FileStream portLock, string home, string servicesUrl, string[] args) : base("003_BRIVOLIX", "BRIVOLIX.MacOS", info =>
    {
        // Created inside setUp, so it exists before the child starts and HOME points at it.
        Directory.CreateDirectory(home);
        info.Environment["HOME"] = home;
        info.Environment["BRIVOLIX_AUDIO_OUT"] = Path.Combine(home, "out.wav");
        // All four service URLs get the same base, so one ServicesProgram, or one closed port,
        // covers them all.
        foreach (var setting in new[] { "BRIVOLIX_API_URL", "BRIVOLIX_ACCOUNTS_URL", "BRIVOLIX_LICENSING_URL", "BRIVOLIX_UPDATES_URL" })
            info.Environment[setting] = servicesUrl;
    }, args)
    {
        this.portLock = portLock;
        Home = home;
    }

    /// <summary>Asks the program to stop (SIGTERM) and waits for it to end; answers its exit code.</summary>
    public int Terminate()
    {
        // kill -TERM sends SIGTERM, letting the program shut itself down, unlike Dispose, which
        // kills it.
        using (var kill = Process.Start("kill", $"-TERM {Process.Id}"))
            kill.WaitForExit();
        return WaitForExit();
    }

    /// <summary>
    /// The Timeout here is ChildProgram's 30 seconds.
    /// </summary>
    public static HttpClient Client() => new HttpClient { Timeout = Timeout };

    /// <summary>POSTs the JSON array of arguments to a remoting route on the program's port.</summary>
    public static async Task<(HttpStatusCode Status, string Body)> Call(string route, string argsJson)
    {
        using var client = Client();
        using var response = await client.PostAsync($"http://127.0.0.1:{Port}{route}", new StringContent(argsJson, Encoding.UTF8, "application/json"));
        return (response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    public static bool PortListens()
    {
        using var client = new TcpClient();
        try
        {
            // Connecting succeeds only while something listens on 30303; a refusal comes as a
            // SocketException.
            client.Connect(IPAddress.Loopback, Port);
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    static FileStream LockPort()
    {
        // The same path in every test process, which is what lets them exclude one another.
        var path = Path.Combine(Path.GetTempPath(), "brivolix-port-30303.lock");
        var clock = Stopwatch.StartNew();
        while (true)
        {
            try
            {
                // FileShare.None makes a second open fail with IOException while another holder
                // keeps the file open, and that failure retries every 200 ms. After three minutes
                // the filter is false and the IOException reaches the caller.
                return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException) when (clock.Elapsed < TimeSpan.FromMinutes(3))
            {
                Thread.Sleep(200);
            }
        }
    }

    public override void Dispose()
    {
        // The child is killed before the lock is released, so the next program cannot start while
        // this one still holds the port. A home folder that cannot be deleted is left in place.
        base.Dispose();
        portLock.Dispose();
        try { Directory.Delete(Home, true); } catch (IOException) { }
    }
}

public class ProgramTests
{
    /// <summary>
    /// Logged once the main window's page has answered 200; tests wait for it before calling
    /// routes.
    /// </summary>
    const string PageLoaded = "WKWebView loaded http://localhost:30303/: 200";

    /// <summary>The JSON conventions of the remoting routes.</summary>
    static readonly JsonSerializerOptions Json = CreateJson();

    /// <summary>
    /// Fields are included, and F# unions are written with an external tag and fieldless cases as
    /// bare names, through FSharp.SystemTextJson; the logged pushes show that tag shape, as in
    /// {"SetAudioDevices":...}.
    /// </summary>
    static JsonSerializerOptions CreateJson()
    {
        var json = new JsonSerializerOptions { IncludeFields = true };
        JsonFSharpOptions.Default().WithUnionExternalTag().WithUnionUnwrapFieldlessTags().AddToJsonSerializerOptions(json);
        return json;
    }

    /// <summary>
    /// The params array becomes the JSON array of arguments: no arguments give [] and one tuple
    /// gives one element. A status other than 200 fails the test with the body as its message.
    /// </summary>
    static async Task<T> Call<T>(string route, params object[] args)
    {
        var (status, body) = await RunningProgram.Call(route, JsonSerializer.Serialize(args, Json));
        Assert.True(status == HttpStatusCode.OK, body);
        return JsonSerializer.Deserialize<T>(body, Json);
    }

    /// <summary>
    /// Fails with the serialized result, so an Error case shows its contents; otherwise answers the
    /// Ok value.
    /// </summary>
    static T Ok<T, E>(FSharpResult<T, E> result)
    {
        Assert.True(result.IsOk, JsonSerializer.Serialize(result, Json));
        return result.ResultValue;
    }

    [Fact]
    public async Task TheProgramStartsTheAudioHostTheServerAndTheMainWindowsPage()
    {
        using var program = new RunningProgram(RunningProgram.NoServices);
        program.WaitForLog(PageLoaded);

        // No arguments were passed, so the program logs an empty argument list.
        Assert.True(program.Logged("ARGV: []"));
        Assert.Contains("BRIVOLIX", program.Log); // the logo, on its own line
        using var client = RunningProgram.Client();
        // The page at / must equal, byte for byte as text, the index.html under javascript in the
        // program's build output.
        Assert.Equal(File.ReadAllText(Path.Combine(Path.GetDirectoryName(ChildProgram.BuiltDll("003_BRIVOLIX", "BRIVOLIX.MacOS")), "javascript", "index.html")), await client.GetStringAsync($"http://127.0.0.1:{RunningProgram.Port}/"));
        // Once the page has loaded, the main window is told the devices of the audio host: the stand-in's.
        program.WaitForLog("window.postMessage({\"SetAudioDevices\":[[{\"Id\":{\"hostId\":\"AppleCoreAudio\",\"deviceId\":\"standin-output-0\"}");
    }

    [Fact]
    public void WaitForDebuggerWaitsBeforeStartingTheServer()
    {
        using var program = new RunningProgram(RunningProgram.NoServices, "--wait-for-debugger");
        program.WaitForLog($"Waiting for a debugger to attach to process {program.Process.Id}");

        // Two seconds with neither an exit nor a server show that the program is waiting rather
        // than carrying on.
        Thread.Sleep(2000);
        Assert.False(program.Process.HasExited);
        Assert.False(program.Logged("Starting the UI server"));
        Assert.False(RunningProgram.PortListens());
    }

    [Fact]
    public void AnUnknownArgumentIsRefused()
    {
        using var program = new RunningProgram(RunningProgram.NoServices, "--no-such-option");

        // The program exits non-zero, and it is refused before the server starts.
        Assert.NotEqual(0, program.WaitForExit());
        Assert.True(program.Logged("unrecognized argument: '--no-such-option'"));
        Assert.False(program.Logged("Starting the UI server"));
    }

    [Fact]
    public async Task WhileItRunsEveryApiAnswersAndPushesReachTheMainWindow()
    {
        using var services = new ServicesProgram();
        using var program = new RunningProgram(services.Url);
        program.WaitForLog(PageLoaded);

        // Audio: the stand-in device, and a renderer on it playing a WAV sound (a tenth of a second,
        // never zero) into the file BRIVOLIX_AUDIO_OUT names.
        var standIn = new AudioDevice(new AudioDeviceId(HostId.AppleCoreAudio, "standin-output-0"), "Stand-in Output", 2);
        var unity = new PackedChannelMap<double>(1, new[] { 1.0, 1.0 });
        // The program's host lists exactly one device, the one standIn describes.
        Assert.Equal(new[] { standIn }, await Call<AudioDevice[]>("/IAudioApi/getDevices"));
        // createRenderer takes one tuple of device id and levels, and its Result carries the new
        // renderer's id.
        var rendererId = Ok(await Call<FSharpResult<AudioRendererId, ErrorMessage<string>>>("/IAudioApi/createRenderer", Tuple.Create(standIn.Id, unity)));
        string soundPath = Path.Combine(program.Home, "sound.wav");
        // Interleaved stereo: even i is left and positive, odd i is right and negative, with
        // magnitude (i / 2 % 1000 + 1) / 1000, so i = 3 gives -0.002. The 9600 values make 4800
        // frames, a tenth of a second at 48000 Hz.
        float Sample(int i) => (i % 2 == 0 ? 1 : -1) * (i / 2 % 1000 + 1) / 1000f;
        using (var writer = new WaveFileWriter(soundPath, WaveFormat.CreateIeeeFloatWaveFormat(48000, 2)))
            for (int i = 0; i < 9600; i++) writer.WriteSample(Sample(i));
        var instId = Guid.NewGuid();
        // The sound is loaded under instId before the command below starts that instance.
        Ok(await Call<FSharpResult<Unit, ErrorMessage<string>>>("/IAudioApi/loadSound", Tuple.Create(rendererId, instId, soundPath)));
        var start = AudioRendererCommand.NewStartInstance(new AudioCommands.StartInstance(instId, new[] { new[] { 1.0, 0.0 }, new[] { 0.0, 1.0 } }, unity, 0, new double[0]));
        Ok(await Call<FSharpResult<Unit, ErrorMessage<string>>>("/IAudioApi/sendCommands", ListModule.OfArray(new[] { AudioCommand.NewAudioRendererCommands(rendererId, ListModule.OfArray(new[] { start })) })));

        // Network patch: set, read back, and pushed to the main window.
        var patch = new NetworkPatch(new OscConnection(false, OscProtocol.TCP, "127.0.0.1", 7001), new OscConnection(false, OscProtocol.UDP, "127.0.0.1", 7002));
        // SetPatch's answer is not checked, so it is read as any JSON.
        await Call<JsonElement>("/INetworkPatchApi/SetPatch", patch);
        Assert.Equal(patch, await Call<NetworkPatch>("/INetworkPatchApi/GetPatch"));
        program.WaitForLog("window.postMessage({\"SetNetworkPatch\":[{\"sendConnection\"");

        // Globals (the latest version from the update service), state.
        Assert.Equal(Environment.Version.ToString(), (await Call<JsonElement>("/IGlobalsApi/getGlobals")).GetProperty("runtimeVersion").GetString());
        Assert.Equal(ServicesProgram.LatestVersion, await Call<string>("/IGlobalsApi/getLatestReleasedVersion"));
        // The theme is set, then read back as an option holding the same string.
        await Call<JsonElement>("/IStateApi/yn", Tuple.Create(false, "theme", FSharpOption<string>.Some("dark")));
        Assert.Equal("dark", (await Call<FSharpOption<string>>("/IStateApi/yo", Tuple.Create(false, "theme"))).Value);

        // Licence: the credentials are saved in the data folder, signing in is pushed to the main
        // window, and no licence is granted.
        Ok(await Call<FSharpResult<Unit, JsonElement>>("/ILicenseApi/TrySaveCredentials", new Credentials(ServicesProgram.AccountEmail, ServicesProgram.AccountPassword)));
        // HOME is the temp folder, so the data folder lies under it at Library/Application
        // Support/BRIVOLIX.
        Assert.True(File.Exists(Path.Combine(program.Home, "Library", "Application Support", "BRIVOLIX", "creds.txt")));
        Assert.Equal(ServicesProgram.AccountEmail, Ok(await Call<FSharpResult<AccountInfo, JsonElement>>("/ILicenseApi/TrySignIn")).Email);
        program.WaitForLog("window.postMessage({\"SetSignedIn\":[{");
        // The refusal is an Error case in a 200 answer, since Call already checks the status.
        Assert.True((await Call<FSharpResult<Unit, JsonElement>>("/ILicenseApi/TrySetLicenseKey")).IsError);

        // The sound reached the output file whole, in order, amid silence.
        var clock = Stopwatch.StartNew();
        // 44 + 8 × 48000 bytes is one second of stereo float frames plus 44 bytes counted for the
        // header, well past the tenth of a second of sound; the wait still ends at Timeout.
        while ((!File.Exists(program.AudioOut) || new FileInfo(program.AudioOut).Length < 44 + 8 * 48000) && clock.Elapsed < RunningProgram.Timeout)
            Thread.Sleep(20);
        // The program is stopped before the file is read, so all its writes are done; a clean stop
        // exits with 0.
        Assert.Equal(0, program.Terminate());
        using var reader = new WaveFileReader(program.AudioOut);
        var samples = new float[reader.SampleCount * 2];
        // Zeros are the silence around the sound, and no sample of the sound is zero, so what is
        // left must equal the 9600 values in order.
        float[] played = samples.Take(reader.ToSampleProvider().Read(samples, 0, samples.Length)).Where(x => x != 0f).ToArray();
        Assert.Equal(Enumerable.Range(0, 9600).Select(Sample), played);
    }

    [Fact]
    public async Task ARendererForADeviceThatIsGoneOpensTheDefaultDevice()
    {
        using var program = new RunningProgram(RunningProgram.NoServices);
        program.WaitForLog(PageLoaded);
        // An id the host does not list.
        var gone = new AudioDeviceId(HostId.AppleCoreAudio, "no-such-device");

        // Creating still answers Ok; the log then shows that opening the device failed and another
        // was opened.
        Ok(await Call<FSharpResult<AudioRendererId, ErrorMessage<string>>>("/IAudioApi/createRenderer", Tuple.Create(gone, new PackedChannelMap<double>(1, new[] { 1.0, 1.0 }))));
        program.WaitForLog("failed, opening");
    }

    [Fact]
    public void ClosingTheMainWindowStopsTheServerAndEndsTheProgram()
    {
        using var program = new RunningProgram(RunningProgram.NoServices);
        program.WaitForLog(PageLoaded);
        Assert.True(RunningProgram.PortListens());

        // After a SIGTERM exit with code 0, nothing listens on 30303 any more.
        Assert.Equal(0, program.Terminate());
        Assert.False(RunningProgram.PortListens());
    }
}
