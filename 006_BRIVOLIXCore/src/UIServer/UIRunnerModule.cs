/*
 * Builds the F# async workflows that run the desktop browser app. app ties a fresh cancellation
 * source to the token of whatever runs the workflow. showMainWindow starts the UI server in the
 * background and cancels that source once the main window closes. serveUI waits for the server to
 * start, then moves to the main synchronization context and opens the browser. watchAudioDevices
 * forwards audio device changes to the windows until the server-closed handle completes. The small
 * dispatch helpers wrap a value in a shared app message for the current window set.
 */
using System;
using System.IO;
using System.Threading;
using Microsoft.Extensions.Logging;
using ConcurrentCollections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Interstellar;
using Microsoft.FSharp.Core.CompilerServices;
using static FSharp.Osc;
using BRIVOLIX.Core.Remoting;
using BRIVOLIX.Core.Audio;
using Microsoft.FSharp.Control;

namespace BRIVOLIX.Core.UIServer;

public static partial class UIRunnerModule
{
    /// <summary>
    /// Every computation-expression step in this class is written as explicit Delay, Bind, Return,
    /// Zero, Using or TryWith calls on this default builder.
    /// </summary>
    private static FSharpAsyncBuilder asyncBuilder => ExtraTopLevelOperators.DefaultAsyncBuilder;

    /// <summary>
    /// Adapts a C# lambda to FSharpFunc so that it can be passed to the builder methods and to F#
    /// library calls.
    /// </summary>
    private static FSharpFunc<T, TResult> func<T, TResult>(Func<T, TResult> f) => FuncConvert.FromFunc(f);

    /// <summary>
    /// Reads the stream line by line and runs the handler for each line until the stream ends
    /// </summary>
    public static FSharpAsync<Unit> foreachLine(
        FSharpFunc<string, FSharpAsync<Unit>> f,
        StreamReader sr)
    {
        // Delay keeps the first read from starting until the async is run. Each handler result is
        // awaited before the recursive call reads the next line, so lines are handled strictly in
        // order and one at a time. For a stream holding "a" then "b", f("a") completes, then
        // f("b"), then the null read ends the loop.
        return asyncBuilder.Delay(func<Unit, FSharpAsync<Unit>>(unitVar =>
            asyncBuilder.Bind(
                FSharpAsync.AwaitTask(sr.ReadLineAsync()),
                func<string, FSharpAsync<Unit>>(line =>
                {
                    // ReadLineAsync yields null only at the end of the stream. An empty line
                    // arrives as "" and still reaches the handler.
                    if (line == null)
                    {
                        return asyncBuilder.Zero();
                    }
                    return asyncBuilder.Bind(
                        f.Invoke(line),
                        func<Unit, FSharpAsync<Unit>>(handled =>
                            asyncBuilder.Bind(
                                foreachLine(f, sr),
                                func<Unit, FSharpAsync<Unit>>(rest => asyncBuilder.Return<Unit>(null)))));
                }))));
    }

    /// <summary>
    /// These four helpers differ only in which message case they build; each one passes the same
    /// window set to dispatchToAll.
    /// </summary>
    private static void dispatchNetworkPatch<a>(ConcurrentHashSet<IBrowserWindow<a>> windows, NetworkPatch patch)
    {
        dispatchToAll(windows, SharedAppMessage.NewSetNetworkPatch(patch));
    }

    private static void dispatchOscMessage<a>(ConcurrentHashSet<IBrowserWindow<a>> windows, OscMessage oscMsg)
    {
        dispatchToAll(windows, SharedAppMessage.NewOscApiMessageReceived(oscMsg));
    }

    private static void dispatchSignedIn<a>(ConcurrentHashSet<IBrowserWindow<a>> windows, FSharpOption<AccountInfo> accInfo)
    {
        dispatchToAll(windows, SharedAppMessage.NewSetSignedIn(accInfo));
    }

    private static void dispatchLicense<a>(ConcurrentHashSet<IBrowserWindow<a>> windows, FSharpOption<License> license)
    {
        dispatchToAll(windows, SharedAppMessage.NewSetLicense(license));
    }

    /// <summary>
    /// Adapts the window's Closed event into an F# IEvent so that AwaitEvent can attach and later
    /// detach its handler. The third function turns F#'s curried callback into an FSharpHandler
    /// that takes a sender and args.
    /// </summary>
    private static IEvent<FSharpHandler<Unit>, Unit> closedEvent<b>(IBrowserWindow<b> window)
    {
        return RuntimeHelpers.CreateEvent<FSharpHandler<Unit>, Unit>(
            FuncConvert.FromAction<FSharpHandler<Unit>>(handler => { window.Closed += handler; }),
            FuncConvert.FromAction<FSharpHandler<Unit>>(handler => { window.Closed -= handler; }),
            func<FSharpFunc<object, FSharpFunc<Unit, Unit>>, FSharpHandler<Unit>>(callback =>
                new FSharpHandler<Unit>((sender, args) => FSharpFunc<object, Unit>.InvokeFast<Unit>(callback, sender, args))));
    }

    private static FSharpAsync<Unit> showMainWindow<a, b>(
        ILogger<UIRunner> ml,
        ConcurrentHashSet<IBrowserWindow<a>> windows,
        string wwwroot,
        string compressedFilesDir,
        AudioHostProvider audioHostProvider,
        SynchronizationContext mainCtx,
        CancellationTokenSource serverCancellation,
        IBrowserWindow<b> mainWindow,
        AppApi api,
        CancellationToken ctl)
    {
        // The server is started without being awaited, before the window is shown. Port 30303 is
        // passed as both the server port and the client port.
        startUIServer(ml, mainCtx, mainWindow.Browser, windows, audioHostProvider, api, ctl, wwwroot, compressedFilesDir, 30303, 30303);
        return asyncBuilder.Bind(
            mainWindow.Show(),
            func<Unit, FSharpAsync<Unit>>(shown =>
                asyncBuilder.Bind(
                    FSharpAsync.AwaitEvent(closedEvent(mainWindow), null),
                    func<Unit, FSharpAsync<Unit>>(closed =>
                    {
                        // Cancelling here is what stops the work tied to serverCancellation when
                        // the user closes the main window.
                        serverCancellation.Cancel();
                        return asyncBuilder.Zero();
                    }))));
    }

    public static BrowserApp<b> app<a, T1, b>(
        ILogger<UIRunner> ml,
        ConcurrentHashSet<IBrowserWindow<a>> windows,
        string wwwroot,
        string compressedFilesDir,
        string licenseDir,
        AudioHostProvider audioHostProvider,
        T1 webpackWatcherScript,
        FSharpFunc< ILogger<UIRunner>, 
            FSharpFunc< SynchronizationContext, 
                FSharpFunc<IBrowserWindow<b>, IPlatformGui>>> createPlatformGui)
    {
        // The outer Using disposes the cancellation source when the workflow ends. The
        // registration forwards cancellation of the running async's own token into
        // serverCancellation, so stopping the app run also stops the server. Because of the
        // nesting, the registration is disposed before the source.
        return new BrowserApp<b>(
            FuncConvert.FromFunc<SynchronizationContext, FSharpFunc<BrowserWindowConfig<b>, IBrowserWindow<b>>, FSharpAsync<Unit>>(
                (mainCtx, createWindow) =>
                    asyncBuilder.Delay(func<Unit, FSharpAsync<Unit>>(started =>
                        asyncBuilder.Using<CancellationTokenSource, Unit>(
                            new CancellationTokenSource(),
                            func<CancellationTokenSource, FSharpAsync<Unit>>(serverCancellation =>
                                asyncBuilder.Bind(
                                    FSharpAsync.CancellationToken,
                                    func<CancellationToken, FSharpAsync<Unit>>(thisCtkn =>
                                        asyncBuilder.Using<CancellationTokenRegistration, Unit>(
                                            thisCtkn.Register(() => serverCancellation.Cancel()),
                                            func<CancellationTokenRegistration, FSharpAsync<Unit>>(registration =>
                                                runApp(ml, windows, wwwroot, compressedFilesDir, licenseDir, audioHostProvider, createPlatformGui, mainCtx, createWindow, serverCancellation)))))))))));
    }

    /// <summary>
    /// Changes the OSC connection settings on the server;
    /// a failure is passed to the connection error handler
    /// </summary>
    public static FSharpAsync<bool> changeOscServerConnection(
        ILogger ml,
        AppApi api,
        OscConnection connection,
        OscServerAgent oscServerAgent)
    {
        // A successful ChangeConnection yields true. Any exception it throws goes to
        // onOscConnectionError, whose bool then becomes the result instead of the exception
        // propagating.
        return asyncBuilder.Delay(func<Unit, FSharpAsync<bool>>(unitVar =>
            asyncBuilder.TryWith(
                asyncBuilder.Delay(func<Unit, FSharpAsync<bool>>(attempt =>
                {
                    oscServerAgent.ChangeConnection(connection);
                    return asyncBuilder.Return(true);
                })),
                func<Exception, FSharpAsync<bool>>(x => onOscConnectionError(ml, api, connection, oscServerAgent, x)))));
    }

    /// <summary>
    /// When retry is false, this returns false without touching the agent. When it is true, it
    /// makes a full new attempt, including the same error handling.
    /// </summary>
    private static FSharpAsync<bool> retryChangeOscServerConnection(
        ILogger ml,
        AppApi api,
        OscConnection connection,
        OscServerAgent oscServerAgent,
        bool retry)
    {
        if (retry)
        {
            return changeOscServerConnection(ml, api, connection, oscServerAgent);
        }
        return asyncBuilder.Return(false);
    }

    /// <summary>
    /// Returns at once; the server runs as a started async. Any exception from runUIServer is
    /// rethrown wrapped, with the original kept as the inner exception.
    /// </summary>
    public static void startUIServer<a>(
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
        var uiServer = asyncBuilder.Delay(func<Unit, FSharpAsync<Unit>>(unitVar =>
            asyncBuilder.TryWith(
                asyncBuilder.Delay(func<Unit, FSharpAsync<Unit>>(run =>
                    runUIServer(ml, mainCtx, browser, windows, audioHostProvider, api, cancellationToken, wwwroot, compressedFilesDir, serverPort, clientPort))),
                func<Exception, FSharpAsync<Unit>>(x => throw new Exception("UI server threw an exception", x)))));

        // Passing the token lets cancellation of cancellationToken stop the started workflow.
        FSharpAsync.Start(uiServer, FSharpOption<CancellationToken>.Some(cancellationToken));
    }

    /// <summary>
    /// The handle returned by UIServer.start is an async that later yields Choice1Of2 on a normal
    /// close or Choice2Of2 with the exception, as waitForServer reads it. The switch puts
    /// openBrowser on the main context.
    /// </summary>
    private static FSharpAsync<Unit> serveUI<a>(
        ILogger ml,
        SynchronizationContext mainCtx,
        IBrowser browser,
        ConcurrentHashSet<IBrowserWindow<a>> windows,
        AudioHostProvider audioHostProvider,
        AppApi api,
        string wwwroot,
        string compressedFilesDir,
        int serverPort,
        int clientPort)
    {
        return asyncBuilder.Bind(
            UIServer.start(ml, wwwroot, compressedFilesDir, api, mainCtx, serverPort),
            func<FSharpAsync<FSharpChoice<Unit, Exception>>, FSharpAsync<Unit>>(serverClosedHandle =>
                asyncBuilder.Bind(
                    FSharpAsync.SwitchToContext(mainCtx),
                    func<Unit, FSharpAsync<Unit>>(switched =>
                        openBrowser(ml, mainCtx, browser, windows, audioHostProvider, clientPort, serverClosedHandle)))));
    }

    /// <summary>
    /// Delay makes work() run only after the switch, so whatever it does happens on mainCtx rather
    /// than on the caller's thread.
    /// </summary>
    private static FSharpAsync<Unit> onContext(SynchronizationContext mainCtx, Func<FSharpAsync<Unit>> work)
    {
        return asyncBuilder.Delay(func<Unit, FSharpAsync<Unit>>(unitVar =>
            asyncBuilder.Bind(
                FSharpAsync.SwitchToContext(mainCtx),
                func<Unit, FSharpAsync<Unit>>(switched => work()))));
    }

    /// <summary>
    /// Nothing is subscribed until jsReady completes, so no device notifications are sent before
    /// that point.
    /// </summary>
    private static FSharpAsync<Unit> watchAudioDevices<a>(
        ILogger ml,
        SynchronizationContext mainCtx,
        ConcurrentHashSet<IBrowserWindow<a>> windows,
        AudioHostProvider audioHostProvider,
        FSharpAsync<FSharpChoice<Unit, Exception>> serverClosedHandle,
        FSharpAsync<Unit> jsReady)
    {
        return asyncBuilder.Bind(
            jsReady,
            func<Unit, FSharpAsync<Unit>>(ready =>
                asyncBuilder.Using<IDisposable, Unit>(
                    CommonExtensions.SubscribeToObservable(
                        audioHostProvider.DefaultDevice,
                        FuncConvert.FromAction<FSharpOption<AudioDevice>>(device =>
                            FSharpAsync.Start(onContext(mainCtx, () => notifyDefaultDevice(ml, windows, device)), null))),
                    func<IDisposable, FSharpAsync<Unit>>(defaultDeviceSubscription =>
                        asyncBuilder.Using<IDisposable, Unit>(
                            CommonExtensions.SubscribeToObservable(
                                audioHostProvider.Devices,
                                FuncConvert.FromAction<FSharpList<AudioDevice>>(devices =>
                                    FSharpAsync.Start(onContext(mainCtx, () => notifyAudioDevices(ml, windows, devices)), null))),
                            func<IDisposable, FSharpAsync<Unit>>(devicesSubscription =>
                                waitForServer(ml, serverClosedHandle)))))));
    }

    private static FSharpAsync<Unit> waitForServer(
        ILogger ml,
        FSharpAsync<FSharpChoice<Unit, Exception>> serverClosedHandle)
    {
        // A crash result is turned into an exception here, which also skips onServerClosed,
        // because afterClose is bound only on the normal path.
        var serverClosed = asyncBuilder.Bind(
            serverClosedHandle,
            func<FSharpChoice<Unit, Exception>, FSharpAsync<Unit>>(result =>
            {
                if (result is FSharpChoice<Unit, Exception>.Choice2Of2 crash)
                {
                    throw new Exception("Suave server crashed", crash.Item);
                }
                return asyncBuilder.Zero();
            }));

        // Delay keeps onServerClosed from being invoked until serverClosed has completed normally.
        var afterClose = asyncBuilder.Delay(func<Unit, FSharpAsync<Unit>>(unitVar => onServerClosed(ml)));

        return asyncBuilder.Bind(serverClosed, func<Unit, FSharpAsync<Unit>>(closed => afterClose));
    }
}
