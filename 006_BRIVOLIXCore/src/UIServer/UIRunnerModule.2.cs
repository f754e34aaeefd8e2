/*
 * The desktop UI runner ties the browser windows to the server's APIs and keeps every open page in
 * step. runApp switches to the main synchronization context, then creates the main window and its
 * platform GUI. It builds the APIs next, handing them callbacks that push SharedAppMessages to
 * every window in the shared windows set through postMessage. openBrowser starts waiting for the
 * page-loaded event before it loads the client URL, so that the device watcher begins only after
 * the page can receive messages. The device notifications, server-closed and OSC-error helpers log
 * first and then broadcast or hand on.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using Microsoft.Extensions.Logging;
using ConcurrentCollections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Interstellar;
using Microsoft.FSharp.Core.CompilerServices;
using static FSharp.Osc;
using static FSharp.Logf;
using BRIVOLIX.Core.Remoting;
using BRIVOLIX.Core.Audio;
using Microsoft.FSharp.Control;

namespace BRIVOLIX.Core.UIServer;

public static partial class UIRunnerModule
{
    /// <summary>
    /// The JSON a pushed message is written in: the shapes the API routes answer with.
    /// </summary>
    private static readonly JsonSerializerOptions messageJson = createMessageJson();

    /// <summary>
    /// Built once at type initialization and reused for every message. JsonSerializerOptions cannot
    /// be changed after its first use, so the F# converters must be added here, before anything is
    /// serialized. IncludeFields writes public fields as well as properties. Union cases are
    /// written with their case name as the tag, and cases without fields become just their name.
    /// </summary>
    private static JsonSerializerOptions createMessageJson()
    {
        var json = new JsonSerializerOptions { IncludeFields = true };
        JsonFSharpOptions.Default().WithUnionExternalTag().WithUnionUnwrapFieldlessTags().AddToJsonSerializerOptions(json);
        return json;
    }

    /// <summary>
    /// Pushes the message to the browser's page, as a window message event whose data is the
    /// message's JSON.
    /// </summary>
    internal static void postMessage(IBrowser browser, SharedAppMessage msg)
    {
        // JSON text is valid as a JavaScript expression, so it is placed into the script unquoted.
        // The target origin "*" delivers the message whatever origin the page has.
        browser.ExecuteJavascript($"window.postMessage({JsonSerializer.Serialize(msg, messageJson)}, \"*\");");
    }

    /// <summary>
    /// Pushes the message to the page of every open window.
    /// </summary>
    private static void dispatchToAll<a>(ConcurrentHashSet<IBrowserWindow<a>> windows, SharedAppMessage msg)
    {
        // With no open window the message is dropped, not queued. Each window gets its own script
        // call.
        foreach (IBrowserWindow<a> window in windows)
        {
            postMessage(window.Browser, msg);
        }
    }

    /// <summary>
    /// The app: on the main context, the main window and its platform GUI, then the APIs the
    /// server exposes, then the main window shown until it closes.
    /// </summary>
    private static FSharpAsync<Unit> runApp<a, b>(
        ILogger<UIRunner> ml,
        ConcurrentHashSet<IBrowserWindow<a>> windows,
        string wwwroot,
        string compressedFilesDir,
        string licenseDir,
        AudioHostProvider audioHostProvider,
        FSharpFunc<ILogger<UIRunner>,
            FSharpFunc<SynchronizationContext,
                FSharpFunc<IBrowserWindow<b>, IPlatformGui>>> createPlatformGui,
        SynchronizationContext mainCtx,
        FSharpFunc<BrowserWindowConfig<b>, IBrowserWindow<b>> createWindow,
        CancellationTokenSource serverCancellation)
    {
        // Delay means nothing runs until the async is started. Everything after SwitchToContext
        // runs on mainCtx, so the window, the GUI and the APIs that are given mainCtx are all
        // created on that context.
        return asyncBuilder.Delay(func<Unit, FSharpAsync<Unit>>(unitVar =>
            asyncBuilder.Bind(
                FSharpAsync.SwitchToContext(mainCtx),
                func<Unit, FSharpAsync<Unit>>(switched =>
                {
                    IBrowserWindow<b> mainWindow = createWindow.Invoke(BrowserWindowConfig.defaultValue<b>());
                    // createPlatformGui is curried: logger, then context, then window. This is why
                    // the main window must exist before the GUI.
                    IPlatformGui gui = createPlatformGui.Invoke(ml).Invoke(mainCtx).Invoke(mainWindow);
                    // Both callbacks broadcast to every window. A patch change or a received OSC
                    // message made through one page therefore reaches all pages.
                    INetworkPatchApi networkPatchApi = NetworkPatchApi.create(
                        ml,
                        gui,
                        FuncConvert.FromAction<NetworkPatch>(patch => dispatchNetworkPatch(windows, patch)),
                        FuncConvert.FromAction<OscMessage>(oscMsg => dispatchOscMessage(windows, oscMsg)));
                    IGlobalsApi globalsApi = GlobalsApi.create(ml);
                    IStateApi stateApi = StateApi.create(ml);
                    // The audio API sends its OSC commands through the network patch API.
                    IAudioApi audioApi = AudioApi.create(ml, audioHostProvider, mainWindow.Browser, mainCtx, networkPatchApi);
                    // Sign-in and license changes are broadcast as options. None is pushed as
                    // well, so pages also learn that an account or license is gone.
                    ILicenseApi licenseApi = LicenseApi.create(
                        ml,
                        licenseDir,
                        FuncConvert.FromAction<FSharpOption<AccountInfo>>(accInfo => dispatchSignedIn(windows, accInfo)),
                        FuncConvert.FromAction<FSharpOption<License>>(license => dispatchLicense(windows, license)));
                    AppApi api = new AppApi(globalsApi, stateApi, networkPatchApi, audioApi, licenseApi);
                    // serverCancellation goes in both as its source and as its token, so
                    // showMainWindow can watch for cancellation and also trigger it.
                    return showMainWindow(ml, windows, wwwroot, compressedFilesDir, audioHostProvider, mainCtx, serverCancellation, mainWindow, api, serverCancellation.Token);
                }))));
    }

    private static FSharpAsync<Unit> runUIServer<a>(
        ILogger ml,
        SynchronizationContext mainCtx,
        IBrowser browser,
        ConcurrentHashSet<IBrowserWindow<a>> windows,
        AudioHostProvider audioHostProvider,
        AppApi api,
        CancellationToken cancellationToken,
        string wwwroot,
        string compressedFilesDir,
        int serverPort,
        int clientPort)
    {
        // Delay means the start is logged when the async runs, not when runUIServer is called.
        return asyncBuilder.Delay(func<Unit, FSharpAsync<Unit>>(unitVar =>
        {
            logf<FSharpFunc<int, Unit>>(ml, LogLevel.Information, new PrintfFormat<FSharpFunc<int, Unit>, Unit, string, Unit, int>("Starting the UI server on port %d{port}")).Invoke(serverPort);
            return serveUI(ml, mainCtx, browser, windows, audioHostProvider, api, wwwroot, compressedFilesDir, serverPort, clientPort);
        }));
    }

    /// <summary>
    /// Wraps browser.PageLoaded as an F# event. Subscribing adds the handler and disposing removes
    /// it, which lets AwaitEvent detach after the first page load.
    /// </summary>
    private static IEvent<FSharpHandler<EventArgs>, EventArgs> pageLoadedEvent(IBrowser browser)
    {
        return RuntimeHelpers.CreateEvent<FSharpHandler<EventArgs>, EventArgs>(
            FuncConvert.FromAction<FSharpHandler<EventArgs>>(handler => { browser.PageLoaded += handler; }),
            FuncConvert.FromAction<FSharpHandler<EventArgs>>(handler => { browser.PageLoaded -= handler; }),
            func<FSharpFunc<object, FSharpFunc<EventArgs, Unit>>, FSharpHandler<EventArgs>>(callback =>
                new FSharpHandler<EventArgs>((sender, args) => FSharpFunc<object, EventArgs>.InvokeFast<Unit>(callback, sender, args))));
    }

    /// <summary>
    /// Loads the server's page in the browser, then watches the audio devices once the page has
    /// loaded, until the server closes.
    /// </summary>
    private static FSharpAsync<Unit> openBrowser<a>(
        ILogger ml,
        SynchronizationContext mainCtx,
        IBrowser browser,
        ConcurrentHashSet<IBrowserWindow<a>> windows,
        AudioHostProvider audioHostProvider,
        int clientPort,
        FSharpAsync<FSharpChoice<Unit, Exception>> serverClosedHandle)
    {
        // Takes the token of the running async, so cancelling it also cancels the page-load wait.
        return asyncBuilder.Bind(
            FSharpAsync.CancellationToken,
            func<CancellationToken, FSharpAsync<Unit>>(ct =>
            {
                // The wait for the page starts before the page is asked for, so a fast load is
                // not missed.
                var pageLoaded = FSharpAsync.StartImmediateAsTask(FSharpAsync.AwaitEvent(pageLoadedEvent(browser), null), FSharpOption<CancellationToken>.Some(ct));
                // The browser loads from clientPort, which is a separate parameter from the
                // server's port.
                var uri = new Uri($"http://localhost:{clientPort}/");
                logf<FSharpFunc<Uri, Unit>>(ml, LogLevel.Information, new PrintfFormat<FSharpFunc<Uri, Unit>, Unit, string, Unit, Uri>("Opening %O{uri}")).Invoke(uri);
                browser.Load(uri);
                // The task already started above is turned back into an Async<unit>. Awaiting it
                // returns at once if the page loaded earlier, and raises cancellation if ct was
                // cancelled first.
                return watchAudioDevices(ml, mainCtx, windows, audioHostProvider, serverClosedHandle, FSharpAsync.Ignore(FSharpAsync.AwaitTask(pageLoaded)));
            }));
    }

    /// <summary>
    /// None is dispatched as well, so pages clear their default device when there is none.
    /// </summary>
    private static FSharpAsync<Unit> notifyDefaultDevice<a>(ILogger ml, ConcurrentHashSet<IBrowserWindow<a>> windows, FSharpOption<AudioDevice> device)
    {
        return asyncBuilder.Delay(func<Unit, FSharpAsync<Unit>>(unitVar =>
        {
            logf<FSharpFunc<FSharpOption<AudioDevice>, Unit>>(ml, LogLevel.Debug, new PrintfFormat<FSharpFunc<FSharpOption<AudioDevice>, Unit>, Unit, string, Unit, FSharpOption<AudioDevice>>("Default audio device: %O{device}")).Invoke(device);
            dispatchToAll(windows, SharedAppMessage.NewSetDefaultAudioDevice(device));
            return asyncBuilder.Zero();
        }));
    }

    /// <summary>
    /// An empty list is still dispatched, which empties the device list on every page.
    /// </summary>
    private static FSharpAsync<Unit> notifyAudioDevices<a>(ILogger ml, ConcurrentHashSet<IBrowserWindow<a>> windows, FSharpList<AudioDevice> devices)
    {
        return asyncBuilder.Delay(func<Unit, FSharpAsync<Unit>>(unitVar =>
        {
            logf<FSharpFunc<FSharpList<AudioDevice>, Unit>>(ml, LogLevel.Debug, new PrintfFormat<FSharpFunc<FSharpList<AudioDevice>, Unit>, Unit, string, Unit, FSharpList<AudioDevice>>("Audio devices: %O{devices}")).Invoke(devices);
            dispatchToAll(windows, SharedAppMessage.NewSetAudioDevices(devices));
            return asyncBuilder.Zero();
        }));
    }

    private static FSharpAsync<Unit> onServerClosed(ILogger ml)
    {
        return asyncBuilder.Delay(func<Unit, FSharpAsync<Unit>>(unitVar =>
        {
            logf<Unit>(ml, LogLevel.Information, new PrintfFormat<Unit, Unit, string, Unit, Unit>("UI server closed"));
            return asyncBuilder.Zero();
        }));
    }

    /// <summary>
    /// Logs the failed change; nothing here can fix the connection, so it is not tried again.
    /// </summary>
    private static FSharpAsync<bool> onOscConnectionError(
        ILogger ml,
        AppApi api,
        OscConnection connection,
        OscServerAgent oscServerAgent,
        Exception x)
    {
        // The connection and the exception become the named properties connection and exn. The
        // failure is logged before retryChangeOscServerConnection is called, with api and
        // oscServerAgent passed through unchanged.
        logf<FSharpFunc<OscConnection, FSharpFunc<Exception, Unit>>>(ml, LogLevel.Error, new PrintfFormat<FSharpFunc<OscConnection, FSharpFunc<Exception, Unit>>, Unit, string, Unit, Tuple<OscConnection, Exception>>("Changing the OSC connection to %O{connection} failed: %O{exn}")).Invoke(connection).Invoke(x);
        return retryChangeOscServerConnection(ml, api, connection, oscServerAgent, false);
    }
}
