using System;
using System.IO;
using System.Reactive.Linq;
using System.Threading;
using AppKit;
using BRIVOLIX.Core.Audio;
using BRIVOLIX.Core.Remoting;
using BRIVOLIX.Core.UIServer;
using ConcurrentCollections;
using Interstellar;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using NAudio.Wave;
using ObjCRuntime;
using Serilog;
using Serilog.Extensions.Logging;
using WebKit;
namespace BRIVOLIX.MacOS;

public partial class AppDelegate
{
	/// <summary>
	/// Logs through Serilog to the unified log (os_log); the app's data lives in its folder under
	/// the user's Application Support folder.
	/// </summary>
	public AppDelegate(string[] argv)
	{
		lf = new SerilogLoggerFactory(new LoggerConfiguration().MinimumLevel.Debug().WriteTo.Sink(new Logging.OSLogSink("BRIVOLIX", "App", null)).CreateLogger(), true);
		dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library", "Application Support", "BRIVOLIX");
		Directory.CreateDirectory(dataDir);
		this.argv = argv;
		ml = lf.CreateLogger<AppDelegate>();
	}

	/// <summary>
	/// A managed exception no code caught ends the app once logged, as nothing knows what state
	/// it left behind.
	/// </summary>
	internal void OnMarshalManagedException(object sender, MarshalManagedExceptionEventArgs args)
	{
		FSharp.Logf.logf<FSharpFunc<Exception, Unit>>(ml, LogLevel.Critical, new PrintfFormat<FSharpFunc<Exception, Unit>, Unit, string, Unit, Exception>("Unhandled managed exception: %O{exn}")).Invoke(args.Exception);
		args.ExceptionMode = MarshalManagedExceptionMode.Abort;
	}

	/// <summary>
	/// An Objective-C exception is logged and goes on as a managed exception, so managed code can
	/// catch it.
	/// </summary>
	internal void OnMarshalObjectiveCException(object sender, MarshalObjectiveCExceptionEventArgs args)
	{
		FSharp.Logf.logf<FSharpFunc<Foundation.NSException, Unit>>(ml, LogLevel.Error, new PrintfFormat<FSharpFunc<Foundation.NSException, Unit>, Unit, string, Unit, Foundation.NSException>("Objective-C exception: %O{exn}")).Invoke(args.Exception);
		args.ExceptionMode = MarshalObjectiveCExceptionMode.ThrowManagedException;
	}

	/// <summary>
	/// Opens the device on its host; where that fails (the device or its host is gone), the
	/// default host's default device is opened instead.
	/// </summary>
	internal Tuple<AudioDevice, IWavePlayer, WaveFormat> OpenFallbackDevice(AudioHostProvider audioHostProvider, AudioDeviceId deviceId)
	{
		try
		{
			return audioHostProvider[deviceId.hostId].CreateWavePlayerForDevice(deviceId.deviceId);
		}
		catch (Exception x)
		{
			FSharpOption<AudioDevice> defaultDevice = audioHostProvider.DefaultDevice.Take(1).Wait();
			if (defaultDevice == null)
			{
				throw;
			}
			FSharp.Logf.logf<FSharpFunc<AudioDeviceId, FSharpFunc<AudioDevice, FSharpFunc<Exception, Unit>>>>(ml, LogLevel.Warning, new PrintfFormat<FSharpFunc<AudioDeviceId, FSharpFunc<AudioDevice, FSharpFunc<Exception, Unit>>>, Unit, string, Unit, Tuple<AudioDeviceId, AudioDevice, Exception>>("Opening %O{deviceId} failed, opening %O{fallbackDevice} instead: %O{exn}")).Invoke(deviceId).Invoke(defaultDevice.Value).Invoke(x);
			return audioHostProvider.DefaultHost.CreateWavePlayerForDevice(defaultDevice.Value.Id.deviceId);
		}
	}

	/// <summary>
	/// Alerts are shown on the main context; the command palette is focused by bringing its window
	/// to the front as the key window.
	/// </summary>
	internal IPlatformGui CreatePlatformGui(ILogger<UIRunner> logger, SynchronizationContext context, IBrowserWindow<NSWindow> window)
	{
		return new IPlatformGui(
			FSharpFunc<DialogContents, FSharpAsync<Unit>>.FromConverter(dialog => ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(FSharpAsync.SwitchToContext(context), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ =>
			{
				nint response = new NSAlert { MessageText = dialog.title, InformativeText = dialog.message }.RunModal();
				return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}))),
			FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(unitVar => ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(FSharpAsync.SwitchToContext(context), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ =>
			{
				((BrowserWindow)window).Window.MakeKeyAndOrderFront(this);
				return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}))));
	}

	/// <summary>
	/// Runs the app on the main context; its windows are BrowserWindows, each tracked in windows
	/// while open, and the application ends when the app does.
	/// </summary>
	internal FSharpAsync<Unit> RunBrowserApp(SynchronizationContext context, ConcurrentHashSet<IBrowserWindow<NSWindow>> windows, BrowserApp<NSWindow> browserApp)
	{
		FSharpFunc<BrowserWindowConfig<NSWindow>, IBrowserWindow<NSWindow>> createWindow = FSharpFunc<BrowserWindowConfig<NSWindow>, IBrowserWindow<NSWindow>>.FromConverter(config =>
		{
			BrowserWindow browserWindow = new BrowserWindow(config, new WKWebViewConfiguration());
			browserWindow.WKBrowserView.UIDelegate = new BrowserWindowDelegate { windows = windows };
			bool added = windows.Add(browserWindow);
			browserWindow.Window.WillClose += (sender, args) => windows.TryRemove(browserWindow);
			return browserWindow;
		});
		return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(FSharpAsync.SwitchToContext(context), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ =>
			ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(browserApp.run.Invoke(context).Invoke(createWindow), FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(finished =>
			{
				NSApplication.SharedApplication.Terminate(this);
				return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
			}))));
	}
}
