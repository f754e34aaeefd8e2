/*
 * Starts the app once macOS finishes launching. It registers exception handlers and parses the
 * command line, and it can pause for a debugger. It then builds an audio host on the macOS audio
 * API that can fall back to other devices. It creates the browser app over a shared window set,
 * the bundled JavaScript folder, and temp and shared folders under the data directory, and starts
 * it asynchronously. The fields must be set before launch finishes, since the startup path reads
 * them without checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Foundation;
using AppKit;
using Interstellar;
using ObjCRuntime;
using BRIVOLIX.Core;
using BRIVOLIX.Core.UIServer;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static BRIVOLIX.Core.CLI;
using ConcurrentCollections;
using BRIVOLIX.Core.Audio;
using Microsoft.Extensions.Logging;
using NAudio.Wave;
using BRIVOLIX.Core.Remoting;
using Argu;
namespace BRIVOLIX.MacOS;

[Register("AppDelegate")]
[Serializable]
public partial class AppDelegate : NSApplicationDelegate
{
	internal ILoggerFactory lf;
	internal string dataDir;
	internal string[] argv;
	internal ILogger<AppDelegate> ml;
	public override void DidFinishLaunching(NSNotification notification)
	{
		Thread.CurrentThread.Name = "Main";
		// Register both handlers first, so exceptions crossing between managed code and
		// Objective-C during the rest of startup are already routed to them.
		ObjCRuntime.Runtime.MarshalManagedException += new MarshalManagedExceptionHandler(OnMarshalManagedException);
		ObjCRuntime.Runtime.MarshalObjectiveCException += new MarshalObjectiveCExceptionHandler(OnMarshalObjectiveCException);
		Logging.logUnhandledExceptions((ILogger)ml);
		FSharp.Logf.logf<FSharpFunc<string[], Unit>>(ml, LogLevel.Debug, new PrintfFormat<FSharpFunc<string[], Unit>, Unit, string, Unit, string[]>("ARGV: %O{argv}")).Invoke(argv);
		ProcessUtils.setUpPath();
		ParseResults<BRIVOLIX.Core.CLI.Arguments> parseResults = argumentParser.Parse(FSharpOption<string[]>.Some(argv), (FSharpOption<IConfigurationReader>)null, (FSharpOption<bool>)null, (FSharpOption<bool>)null, (FSharpOption<bool>)null);
		FSharpFunc<string, FSharpFunc<string, Unit>> logLogo = FSharp.Logf.logf<FSharpFunc<string, FSharpFunc<string, Unit>>>(ml, LogLevel.Warning, new PrintfFormat<FSharpFunc<string, FSharpFunc<string, Unit>>, Unit, string, Unit, Tuple<string, string>>("%s%s"));
		FSharpFunc<string, string>.InvokeFast<Unit>(logLogo, Environment.NewLine, CLI.logoText);
		// Any single Wait_For_Debugger result among all parsed arguments is enough to block here
		// until a debugger attaches.
		if (parseResults.GetAllResults((FSharpOption<ParseSource>)null).Any(argument => argument.IsWait_For_Debugger))
		{
			awaitDebuggerAttach((ILogger)ml);
		}
		// Capture the main thread's context now, since the async work started below runs off this
		// thread.
		SynchronizationContext current = SynchronizationContext.Current;
		string browserBundlePath = Path.Combine(NSBundle.MainBundle.ResourcePath, "javascript");
		AudioHostProvider audioHostProvider = default;
		// The lambda captures the variable, not its current default value, so when the fallback
		// runs it sees the provider assigned on the next line.
		FSharpFunc<AudioDeviceId, Tuple<AudioDevice, IWavePlayer, WaveFormat>> openFallbackDevice = FSharpFunc<AudioDeviceId, Tuple<AudioDevice, IWavePlayer, WaveFormat>>.FromConverter(deviceId => OpenFallbackDevice(audioHostProvider, deviceId));
		audioHostProvider = AudioHostProviderModule.ofSeq((IAudioHost)new MacOSAudioApi(FSharpOption<FSharpFunc<AudioDeviceId, Tuple<AudioDevice, IWavePlayer, WaveFormat>>>.Some(openFallbackDevice), FSharpOption<ILogger<MacOSAudioApi>>.Some(lf.CreateLogger<MacOSAudioApi>())), FSharpList<IAudioHost>.Empty);
		string tempDir = Path.Combine(dataDir, "Temp");
		string sharedDir = dataDir;
		ConcurrentHashSet<IBrowserWindow<NSWindow>> windows = new ConcurrentHashSet<IBrowserWindow<NSWindow>>();
		BrowserApp<NSWindow> browserApp = UIRunnerModule.app<NSWindow, FSharpOption<object>, NSWindow>(lf.CreateLogger<UIRunner>(), windows, browserBundlePath, tempDir, sharedDir, audioHostProvider, (FSharpOption<object>)null, FuncConvert.FromFunc<ILogger<UIRunner>, SynchronizationContext, IBrowserWindow<NSWindow>, IPlatformGui>(CreatePlatformGui));
		// Delay defers the call to RunBrowserApp until the workflow actually starts.
		FSharpAsync<Unit> run = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ => RunBrowserApp(current, windows, browserApp)));
		FSharpAsync.Start(run, (FSharpOption<CancellationToken>)null);
	}
}
