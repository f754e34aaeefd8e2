/*
 * Backs the audio operations of AudioApi with F# function objects that describe cold asynchronous
 * work: loading a sound, creating a renderer, sending commands, broadcasting, listing devices,
 * reading the default host and device, setting an output device and reading sound instance info.
 * Most operations follow one chain: a Handler takes the arguments and returns a Delay; the Delay
 * builds a Body and wraps it in a TryWith whose error handler turns any exception into a result; a
 * Bind runs a first step and then feeds its value to the next. The static renderers dictionary is
 * the shared state: renderer creation adds an entry under a new id, and enqueueing, setting the
 * output device and reading sound info look that id up. A renderer must therefore be created
 * before any operation that names its id.
 */
namespace BRIVOLIX.Core.UIServer
{
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Reactive.Linq;
  using System.Reactive.Threading.Tasks;
  using System.Runtime;
  using System.Runtime.CompilerServices;
  using System.Threading;
  using System.Threading.Tasks;
  using Microsoft.FSharp.Collections;
  using Microsoft.FSharp.Control;
  using Microsoft.FSharp.Core;
  using static FSharp.Osc;
  using Interstellar;
  using Microsoft.Extensions.Logging;
  using BRIVOLIX.Core;
  using BRIVOLIX.Core.Audio;
  using BRIVOLIX.Core.Remoting;

  [CompilationMapping(SourceConstructFlags.Module)]
  public static partial class AudioApi
  {
    /// <summary>
    /// F# function from an exception to its text, stateless, so one shared instance is reused.
    /// </summary>
    [Serializable]
    internal sealed class ExceptionToString : FSharpFunc<Exception, string>
    {
      [DebuggerNonUserCode]
      internal ExceptionToString() { }

      /// <summary>
      /// Exception.ToString gives the type, message and stack trace, and includes inner exceptions
      /// as well.
      /// </summary>
      public override string Invoke(Exception e) => e.ToString();

      /// <summary>
      /// Shared instance, passed as the mapping to serialzableErrMsg.
      /// </summary>
      internal static readonly ExceptionToString Instance = new ExceptionToString();
    }

    /// <summary>
    /// Turns an ErrorMessage carrying an exception into one carrying a string, by handing the
    /// stored mapping to ErrorMessageModule.mapError.
    /// </summary>
    [Serializable]
    internal sealed class ErrorMessageMapper : FSharpFunc<ErrorMessage<Exception>, ErrorMessage<string>>
    {
      /// <summary>
      /// Function applied to the error payload; set once in the constructor.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Exception, string> mapping;

      [DebuggerNonUserCode]
      internal ErrorMessageMapper(FSharpFunc<Exception, string> mapping) { this.mapping = mapping; }

      /// <summary>
      /// Which parts of the message get mapped is decided entirely by mapError.
      /// </summary>
      public override ErrorMessage<string> Invoke(ErrorMessage<Exception> errorMessage) => ErrorMessageModule.mapError(mapping, errorMessage);
    }

    /// <summary>
    /// Async step that completes at once with a result fixed at construction, with no thread switch
    /// and no waiting.
    /// </summary>
    [Serializable]
    internal sealed class LoadSoundResultA : FSharpFunc<AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>, AsyncReturn>
    {
      /// <summary>
      /// Result given to the continuation when the step runs.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpResult<Unit, ErrorMessage<string>> value;

      [DebuggerNonUserCode]
      internal LoadSoundResultA(FSharpResult<Unit, ErrorMessage<string>> value) { this.value = value; }

      /// <summary>
      /// Success hands the value straight to the activation's success continuation.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>> ctxt) => AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>.Success(ctxt, value);
    }

    /// <summary>
    /// Same shape as LoadSoundResultA: completes immediately with its stored result.
    /// </summary>
    [Serializable]
    internal sealed class LoadSoundResultB : FSharpFunc<AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>, AsyncReturn>
    {
      /// <summary>
      /// Result delivered when the step runs.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpResult<Unit, ErrorMessage<string>> value;

      [DebuggerNonUserCode]
      internal LoadSoundResultB(FSharpResult<Unit, ErrorMessage<string>> value) { this.value = value; }

      /// <summary>
      /// Completes synchronously through the success continuation.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>> ctxt) => AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>.Success(ctxt, value);
    }

    [Serializable]
    internal sealed partial class LoadSoundBody : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>
    {
      /// <summary>
      /// Renderer the sound is loaded into.
      /// </summary>
      public AudioRendererId rendererId;
      /// <summary>
      /// Id of the sound instance being created.
      /// </summary>
      public Guid soundInstanceId;
      /// <summary>
      /// Path of the sound file to load.
      /// </summary>
      public string filePath;

      [DebuggerNonUserCode]
      internal LoadSoundBody(AudioRendererId rendererId, Guid soundInstanceId, string filePath)
      {
        // Values are copied from the LoadSoundDelay that builds this body.
        this.rendererId = rendererId;
        this.soundInstanceId = soundInstanceId;
        this.filePath = filePath;
      }
    }

    [Serializable]
    internal sealed partial class LoadSoundResultC : FSharpFunc<AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>, AsyncReturn>
    {
      /// <summary>
      /// Result this step completes with.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpResult<Unit, ErrorMessage<string>> value;

      [DebuggerNonUserCode]
      internal LoadSoundResultC(FSharpResult<Unit, ErrorMessage<string>> value) { this.value = value; }
    }

    /// <summary>
    /// Error handler for sound loading: every exception is accepted, because Invoke always returns
    /// Some, and rs builds the replacement async from it.
    /// </summary>
    [Serializable]
    internal sealed class LoadSoundErrorHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>>
    {
      [DebuggerNonUserCode]
      internal LoadSoundErrorHandler() { }

      /// <summary>
      /// Returning None would let the exception escape the TryWith; Some makes the load finish with
      /// whatever rs produces.
      /// </summary>
      public override FSharpOption<FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> Invoke(Exception x) => FSharpOption<FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>.Some(rs(x));

      /// <summary>
      /// Stateless, so one instance serves every load.
      /// </summary>
      internal static readonly LoadSoundErrorHandler Instance = new LoadSoundErrorHandler();
    }

    /// <summary>
    /// Runs the load computation under AsyncPrimitives.TryWith, so an exception raised anywhere
    /// inside it is passed to LoadSoundErrorHandler.
    /// </summary>
    [Serializable]
    internal sealed class LoadSoundTryWith : FSharpFunc<AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>, AsyncReturn>
    {
      /// <summary>
      /// Delayed load body guarded by the handler.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> computation;

      [DebuggerNonUserCode]
      internal LoadSoundTryWith(FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> computation) { this.computation = computation; }

      /// <summary>
      /// TryWith catches exceptions both from the computation's synchronous start and from its
      /// later continuations.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>> ctxt) => AsyncPrimitives.TryWith(ctxt, computation, LoadSoundErrorHandler.Instance);
    }

    /// <summary>
    /// Runs when the async returned by LoadSoundHandler is started, and builds the guarded load for
    /// the captured arguments.
    /// </summary>
    [Serializable]
    internal sealed class LoadSoundDelay : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>
    {
      public AudioRendererId rendererId;
      public Guid soundInstanceId;
      public string filePath;

      [DebuggerNonUserCode]
      internal LoadSoundDelay(AudioRendererId rendererId, Guid soundInstanceId, string filePath)
      {
        this.rendererId = rendererId;
        this.soundInstanceId = soundInstanceId;
        this.filePath = filePath;
      }

      /// <summary>
      /// Wrapping LoadSoundBody in Delay means its work starts only inside the TryWith, so
      /// exceptions thrown while it runs are caught as well.
      /// </summary>
      public override FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> Invoke(Unit unitVar)
      {
        FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> asyncBody = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
          new LoadSoundBody(rendererId, soundInstanceId, filePath));

        // MakeAsync turns the activation function into an FSharpAsync that callers can bind or
        // start.
        return AsyncPrimitives.MakeAsync(new LoadSoundTryWith(asyncBody));
      }
    }

    /// <summary>
    /// Entry function for loading a sound: takes (renderer id, sound instance id, file path) and
    /// returns a cold async, so nothing runs until the caller starts it.
    /// </summary>
    [Serializable]
    internal sealed class LoadSoundHandler : FSharpFunc<Tuple<AudioRendererId, Guid, string>, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>
    {
      [DebuggerNonUserCode]
      internal LoadSoundHandler() { }

      /// <summary>
      /// Item1 is the renderer id, Item2 the sound instance id and Item3 the file path, in that
      /// order.
      /// </summary>
      public override FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> Invoke(Tuple<AudioRendererId, Guid, string> tupledArg) =>
        ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
          new LoadSoundDelay(tupledArg.Item1, tupledArg.Item2, tupledArg.Item3));

      /// <summary>
      /// Stateless, so one instance is shared.
      /// </summary>
      internal static readonly LoadSoundHandler Instance = new LoadSoundHandler();
    }

    /// <summary>
    /// Last step of a curried two-argument format: it takes the string and passes it to the
    /// function that the int step returned.
    /// </summary>
    [Serializable]
    internal sealed class PrintfStringArg : FSharpFunc<string, Unit>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, Unit> clo3;

      [DebuggerNonUserCode]
      internal PrintfStringArg(FSharpFunc<string, Unit> clo3) { this.clo3 = clo3; }

      /// <summary>
      /// Result is unit, so the call is made only for its effect.
      /// </summary>
      public override Unit Invoke(string arg30) => clo3.Invoke(arg30);
    }

    /// <summary>
    /// First step of the curried format: applies the int, then wraps the remaining string step so
    /// the arguments go in one at a time, for example Invoke(3) and then Invoke("x").
    /// </summary>
    [Serializable]
    internal sealed class PrintfIntArg : FSharpFunc<int, FSharpFunc<string, Unit>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<int, FSharpFunc<string, Unit>> clo2;

      [DebuggerNonUserCode]
      internal PrintfIntArg(FSharpFunc<int, FSharpFunc<string, Unit>> clo2) { this.clo2 = clo2; }

      /// <summary>
      /// A new PrintfStringArg is allocated for every int supplied.
      /// </summary>
      public override FSharpFunc<string, Unit> Invoke(int arg20) => new PrintfStringArg(clo2.Invoke(arg20));
    }

    [Serializable]
    internal sealed partial class DeviceChangedNotify : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      /// <summary>
      /// Logger carried into the notification step.
      /// </summary>
      public ILogger ml;
      /// <summary>
      /// Browser handle carried into the notification step.
      /// </summary>
      public IBrowser browser;
      /// <summary>
      /// Id of the renderer whose output device changed, as the rest of AudioApi knows it.
      /// </summary>
      public AudioRendererId rendererId;
      /// <summary>
      /// Device value that the renderer's OutputDevice observable emitted.
      /// </summary>
      public AudioDevice device;

      [DebuggerNonUserCode]
      internal DeviceChangedNotify(ILogger ml, IBrowser browser, AudioRendererId rendererId, AudioDevice device)
      {
        // Values come from DeviceChangedBody, which already holds the emitted device.
        this.ml = ml;
        this.browser = browser;
        this.rendererId = rendererId;
        this.device = device;
      }
    }

    /// <summary>
    /// Runs computation, then passes its unit result to binder; this puts the context switch before
    /// DeviceChangedNotify.
    /// </summary>
    [Serializable]
    internal sealed class DeviceChangedBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      /// <summary>
      /// First step, the switch to the UI context.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      /// <summary>
      /// Step run after the switch has completed.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

      [DebuggerNonUserCode]
      internal DeviceChangedBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      /// <summary>
      /// AsyncPrimitives.Bind does the sequencing and passes any exception on along the activation.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) => AsyncPrimitives.Bind(ctxt, computation, binder);
    }

    /// <summary>
    /// Per-change body: switches to uiContext, then runs DeviceChangedNotify there with the emitted
    /// device.
    /// </summary>
    [Serializable]
    internal sealed class DeviceChangedBody : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public ILogger ml;
      public IBrowser browser;
      /// <summary>
      /// Synchronization context that the notification step must run on.
      /// </summary>
      public SynchronizationContext uiContext;
      public AudioRendererId rendererId;
      public AudioDevice device;

      [DebuggerNonUserCode]
      internal DeviceChangedBody(ILogger ml, IBrowser browser, SynchronizationContext uiContext, AudioRendererId rendererId, AudioDevice device)
      {
        this.ml = ml;
        this.browser = browser;
        this.uiContext = uiContext;
        this.rendererId = rendererId;
        this.device = device;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // SwitchToContext posts the rest of the computation to uiContext, so DeviceChangedNotify
        // runs on that context's thread rather than on the thread that emitted the change.
        FSharpAsync<Unit> part1 = FSharpAsync.SwitchToContext(uiContext);
        // The continuation captures the device emitted for this change, not a later one.
        FSharpFunc<Unit, FSharpAsync<Unit>> part2 = new DeviceChangedNotify(ml, browser, rendererId, device);

        // The bind is wrapped into an async only here; nothing runs before it is started.
        return AsyncPrimitives.MakeAsync(new DeviceChangedBind(part1, part2));
      }
    }

    /// <summary>
    /// Observer callback for one renderer's OutputDevice stream; each emitted device starts its own
    /// notification in the background.
    /// </summary>
    [Serializable]
    internal sealed class DeviceChangedHandler : FSharpFunc<AudioDevice, Unit>
    {
      public ILogger ml;
      public IBrowser browser;
      /// <summary>
      /// Context that later notifications switch to.
      /// </summary>
      public SynchronizationContext uiContext;
      /// <summary>
      /// Renderer id captured when the renderer was created, reused for every change.
      /// </summary>
      public AudioRendererId rendererId;

      [DebuggerNonUserCode]
      internal DeviceChangedHandler(ILogger ml, IBrowser browser, SynchronizationContext uiContext, AudioRendererId rendererId)
      {
        this.ml = ml;
        this.browser = browser;
        this.uiContext = uiContext;
        this.rendererId = rendererId;
      }

      /// <summary>
      /// Returns as soon as the async has been started, so the observable's emitting thread never
      /// waits for the UI hop.
      /// </summary>
      public override Unit Invoke(AudioDevice device)
      {
        // Delay makes sure the body, and with it the context switch, is built only when the async
        // starts.
        FSharpAsync<Unit> asyncBody = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new DeviceChangedBody(ml, browser, uiContext, rendererId, device));
        // Started with no cancellation token, so the default token applies; this handler does not
        // wait for the result or check it.
        FSharpAsync.Start(asyncBody, null);

        // Null is how F# unit looks from C#.
        return null;
      }
    }

    /// <summary>
    /// Completes at once with the renderer-creation result built in CreateRendererOnContext.
    /// </summary>
    [Serializable]
    internal sealed class CreateRendererResult : FSharpFunc<AsyncActivation<FSharpResult<AudioRendererId, ErrorMessage<string>>>, AsyncReturn>
    {
      /// <summary>
      /// Normally Ok with the id of the newly registered renderer.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpResult<AudioRendererId, ErrorMessage<string>> value;

      [DebuggerNonUserCode]
      internal CreateRendererResult(FSharpResult<AudioRendererId, ErrorMessage<string>> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<AudioRendererId, ErrorMessage<string>>> ctxt) => AsyncActivation<FSharpResult<AudioRendererId, ErrorMessage<string>>>.Success(ctxt, value);
    }

    /// <summary>
    /// Runs after the switch to uiContext: finds the host from the device id, creates the renderer,
    /// stores it under a new id, subscribes to its output-device changes and returns Ok id.
    /// </summary>
    [Serializable]
    internal sealed class CreateRendererOnContext : FSharpFunc<Unit, FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>>
    {
      public ILogger ml;
      public IBrowser browser;
      public AudioHostProvider audioHostProvider;
      public SynchronizationContext uiContext;
      public AudioDeviceId outputDeviceId;
      public PackedChannelMap<double> initialLevels;

      [DebuggerNonUserCode]
      internal CreateRendererOnContext(ILogger ml, IBrowser browser, AudioHostProvider audioHostProvider, SynchronizationContext uiContext, AudioDeviceId outputDeviceId, PackedChannelMap<double> initialLevels)
      {
        this.ml = ml;
        this.browser = browser;
        this.audioHostProvider = audioHostProvider;
        this.uiContext = uiContext;
        this.outputDeviceId = outputDeviceId;
        this.initialLevels = initialLevels;
      }

      public override FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>> Invoke(Unit unitVar)
      {
        // Host is chosen by the hostId part of the output device id; what happens for an unknown
        // host is up to AudioHostProvider's indexer, and any exception ends up in
        // CreateRendererErrorHandler.
        IAudioHost audioHost = audioHostProvider[outputDeviceId.hostId];
        // The renderer receives uiContext and the initial channel levels along with the device id.
        IAudioRenderer audioRenderer = audioHost.CreateRenderer(uiContext, outputDeviceId, initialLevels);
        // A new id is made on every call, so calling twice creates two separate renderers.
        AudioRendererId id = AudioRendererId.create();
        // Registered before subscribing, so any code that receives this id, including
        // device-change notifications, can already find the renderer; the indexer overwrites an
        // existing entry with the same id.
        renderers[id] = audioRenderer;

        // The handler captures the id rather than the renderer, so notifications carry the same id
        // the caller gets back.
        FSharpFunc<AudioDevice, Unit> deviceChanged = new DeviceChangedHandler(ml, browser, uiContext, id);
        // From here on every device the renderer's OutputDevice emits runs DeviceChangedHandler.
        CommonExtensions.AddToObservable(audioRenderer.OutputDevice, deviceChanged);

        // Ok carries the id; failures come through the error handler rather than through this
        // path.
        FSharpResult<AudioRendererId, ErrorMessage<string>> arg = FSharpResult<AudioRendererId, ErrorMessage<string>>.NewOk(id);

        // Completes at once, since all the work above has already been done synchronously on the
        // UI context.
        return AsyncPrimitives.MakeAsync(new CreateRendererResult(arg));
      }
    }

    /// <summary>
    /// Chains the switch to the UI context with the creation step, so creation waits until the
    /// switch has completed.
    /// </summary>
    [Serializable]
    internal sealed class CreateRendererBind : FSharpFunc<AsyncActivation<FSharpResult<AudioRendererId, ErrorMessage<string>>>, AsyncReturn>
    {
      /// <summary>
      /// Context switch that runs first.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      /// <summary>
      /// Creation step that receives the unit result of the switch.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>> binder;

      [DebuggerNonUserCode]
      internal CreateRendererBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      /// <summary>
      /// Bind also carries exceptions from either step on to the enclosing TryWith.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<AudioRendererId, ErrorMessage<string>>> ctxt) => AsyncPrimitives.Bind(ctxt, computation, binder);
    }

    /// <summary>
    /// Makes renderer creation run on uiContext: first SwitchToContext, then
    /// CreateRendererOnContext with every captured argument.
    /// </summary>
    [Serializable]
    internal sealed class CreateRendererSwitchContext : FSharpFunc<Unit, FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>>
    {
      public ILogger ml;
      public IBrowser browser;
      public AudioHostProvider audioHostProvider;
      public SynchronizationContext uiContext;
      public AudioDeviceId outputDeviceId;
      public PackedChannelMap<double> initialLevels;

      [DebuggerNonUserCode]
      internal CreateRendererSwitchContext(ILogger ml, IBrowser browser, AudioHostProvider audioHostProvider, SynchronizationContext uiContext, AudioDeviceId outputDeviceId, PackedChannelMap<double> initialLevels)
      {
        this.ml = ml;
        this.browser = browser;
        this.audioHostProvider = audioHostProvider;
        this.uiContext = uiContext;
        this.outputDeviceId = outputDeviceId;
        this.initialLevels = initialLevels;
      }

      public override FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>> Invoke(Unit unitVar)
      {
        // After this step the creation code runs on the thread that uiContext dispatches to.
        FSharpAsync<Unit> part1 = FSharpAsync.SwitchToContext(uiContext);
        // A fresh creation step holding the same six values.
        FSharpFunc<Unit, FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>> part2 =
          new CreateRendererOnContext(ml, browser, audioHostProvider, uiContext, outputDeviceId, initialLevels);

        // Nothing runs until the caller starts the returned async.
        return AsyncPrimitives.MakeAsync(new CreateRendererBind(part1, part2));
      }
    }

    [Serializable]
    internal sealed partial class CreateRendererResultAlt : FSharpFunc<AsyncActivation<FSharpResult<AudioRendererId, ErrorMessage<string>>>, AsyncReturn>
    {
      /// <summary>
      /// Result this step completes with.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpResult<AudioRendererId, ErrorMessage<string>> value;

      [DebuggerNonUserCode]
      internal CreateRendererResultAlt(FSharpResult<AudioRendererId, ErrorMessage<string>> value) { this.value = value; }
    }

    /// <summary>
    /// Error handler for renderer creation: Invoke always returns Some, so every exception is
    /// converted by rt instead of being rethrown.
    /// </summary>
    [Serializable]
    internal sealed class CreateRendererErrorHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>>>
    {
      [DebuggerNonUserCode]
      internal CreateRendererErrorHandler() { }

      /// <summary>
      /// Because the result is Some, the caller gets whatever rt produces rather than a faulted
      /// async.
      /// </summary>
      public override FSharpOption<FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>> Invoke(Exception x) => FSharpOption<FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>>.Some(rt(x));

      /// <summary>
      /// Stateless, so shared.
      /// </summary>
      internal static readonly CreateRendererErrorHandler Instance = new CreateRendererErrorHandler();
    }

    /// <summary>
    /// Guards the whole creation chain, including the context switch, with
    /// CreateRendererErrorHandler.
    /// </summary>
    [Serializable]
    internal sealed class CreateRendererTryWith : FSharpFunc<AsyncActivation<FSharpResult<AudioRendererId, ErrorMessage<string>>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>> computation;

      [DebuggerNonUserCode]
      internal CreateRendererTryWith(FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>> computation) { this.computation = computation; }

      /// <summary>
      /// Exceptions from host lookup, renderer creation or registration all arrive here.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<AudioRendererId, ErrorMessage<string>>> ctxt) => AsyncPrimitives.TryWith(ctxt, computation, CreateRendererErrorHandler.Instance);
    }

    /// <summary>
    /// Builds the guarded creation async from the captured dependencies and arguments.
    /// </summary>
    [Serializable]
    internal sealed class CreateRendererBody : FSharpFunc<Unit, FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>>
    {
      public ILogger ml;
      public IBrowser browser;
      public AudioHostProvider audioHostProvider;
      public SynchronizationContext uiContext;
      public AudioDeviceId outputDeviceId;
      public PackedChannelMap<double> initialLevels;

      [DebuggerNonUserCode]
      internal CreateRendererBody(ILogger ml, IBrowser browser, AudioHostProvider audioHostProvider, SynchronizationContext uiContext, AudioDeviceId outputDeviceId, PackedChannelMap<double> initialLevels)
      {
        this.ml = ml;
        this.browser = browser;
        this.audioHostProvider = audioHostProvider;
        this.uiContext = uiContext;
        this.outputDeviceId = outputDeviceId;
        this.initialLevels = initialLevels;
      }

      public override FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>> Invoke(Unit unitVar)
      {
        // Delay keeps even the construction of the switch step inside the TryWith scope.
        FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>> asyncBody = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
          new CreateRendererSwitchContext(ml, browser, audioHostProvider, uiContext, outputDeviceId, initialLevels));

        // The TryWith sits outside the context switch, so errors raised on the UI context are
        // handled too.
        return AsyncPrimitives.MakeAsync(new CreateRendererTryWith(asyncBody));
      }
    }

    /// <summary>
    /// Entry function for renderer creation: logger, browser, host provider and UI context are
    /// fixed when it is constructed, and each call supplies (output device id, initial levels).
    /// </summary>
    [Serializable]
    internal sealed class CreateRendererHandler : FSharpFunc<Tuple<AudioDeviceId, PackedChannelMap<double>>, FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>>>
    {
      public ILogger ml;
      public IBrowser browser;
      public AudioHostProvider audioHostProvider;
      /// <summary>
      /// Context that every renderer created through this handler is bound to.
      /// </summary>
      public SynchronizationContext uiContext;

      [DebuggerNonUserCode]
      internal CreateRendererHandler(ILogger ml, IBrowser browser, AudioHostProvider audioHostProvider, SynchronizationContext uiContext)
      {
        this.ml = ml;
        this.browser = browser;
        this.audioHostProvider = audioHostProvider;
        this.uiContext = uiContext;
      }

      /// <summary>
      /// Item1 is the output device id and Item2 the initial levels; the returned async is cold.
      /// </summary>
      public override FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>> Invoke(Tuple<AudioDeviceId, PackedChannelMap<double>> tupledArg) =>
        ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
          new CreateRendererBody(ml, browser, audioHostProvider, uiContext, tupledArg.Item1, tupledArg.Item2));
    }

    /// <summary>
    /// Sorts one AudioCommand into Choice1Of2 (renderer id, renderer commands) or Choice2Of2
    /// (pre-delay, OSC message), so a mixed command list can be split into renderer work and
    /// network work.
    /// </summary>
    [Serializable]
    internal sealed class SplitAudioCommand : FSharpFunc<AudioCommand, FSharpChoice<Tuple<AudioRendererId, FSharpList<AudioRendererCommand>>, Tuple<double, OscMessage>>>
    {
      [DebuggerNonUserCode]
      internal SplitAudioCommand() { }

      public override FSharpChoice<Tuple<AudioRendererId, FSharpList<AudioRendererCommand>>, Tuple<double, OscMessage>> Invoke(AudioCommand command)
      {
        AudioCommand.AudioRendererCommands rendererCommands;
        AudioRendererId rendererId;
        FSharpList<AudioRendererCommand> commands;

        // Only two cases are handled: anything that is not SendOscMessage is cast to
        // AudioRendererCommands, and that cast throws InvalidCastException for any other case.
        if (command.IsSendOscMessage)
        {
          AudioCommand.SendOscMessage sendOscMessage = ((AudioCommand.SendOscMessage)command);
          // Pre-delay and message are kept as a pair, as SendOscMessages expects them.
          double preDelay = sendOscMessage.predelay;
          OscMessage oscMsg = sendOscMessage.Item2;

          // For example SendOscMessage with predelay 0.5 and message m gives Choice2Of2 (0.5, m).
          return FSharpChoice<Tuple<AudioRendererId, FSharpList<AudioRendererCommand>>, Tuple<double, OscMessage>>.NewChoice2Of2(
            new Tuple<double, OscMessage>(preDelay, oscMsg));
        }
        else
        {
          // From here on the command is assumed to hold a renderer id and a list of commands.
          rendererCommands = (AudioCommand.AudioRendererCommands)command;
          rendererId = rendererCommands.Item1;
          commands = rendererCommands.Item2;

          // For example AudioRendererCommands(id, [c1; c2]) gives Choice1Of2 (id, [c1; c2]).
          return FSharpChoice<Tuple<AudioRendererId, FSharpList<AudioRendererCommand>>, Tuple<double, OscMessage>>.NewChoice1Of2(
            new Tuple<AudioRendererId, FSharpList<AudioRendererCommand>>(rendererId, commands));
        }
      }

      /// <summary>
      /// Stateless, so shared.
      /// </summary>
      internal static readonly SplitAudioCommand Instance = new SplitAudioCommand();
    }

    /// <summary>
    /// Passes a renderer's command list to the renderer registered under its id; the renderer has
    /// to have been created through CreateRendererOnContext first.
    /// </summary>
    [Serializable]
    internal sealed class EnqueueRendererCommands : FSharpFunc<Tuple<AudioRendererId, FSharpList<AudioRendererCommand>>, FSharpAsync<Unit>>
    {
      [DebuggerNonUserCode]
      internal EnqueueRendererCommands() { }

      public override FSharpAsync<Unit> Invoke(Tuple<AudioRendererId, FSharpList<AudioRendererCommand>> rendererCommands)
      {
        AudioRendererId rendererId = rendererCommands.Item1;
        FSharpList<AudioRendererCommand> rendererCmds = rendererCommands.Item2;

        IAudioRenderer renderer;

        // TryGetValue is a thread-safe lookup on the shared ConcurrentDictionary.
        if (renderers.TryGetValue(rendererId, out renderer))
        {
          // Enqueue runs when Invoke is called, not when the returned async runs; the commands are
          // queued even if the async is never started.
          renderer.Enqueue(rendererCmds);

          // Zero is an async that completes with unit and does nothing.
          return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
        else
        {
          // Thrown from Invoke itself, so a caller inside an async body sees it as that body
          // failing.
          throw new ArgumentException("No audio renderer found with the given ID", nameof(rendererId));
        }
      }

      /// <summary>
      /// Stateless, so shared.
      /// </summary>
      internal static readonly EnqueueRendererCommands Instance = new EnqueueRendererCommands();
    }

    /// <summary>
    /// Completes at once with the stored unit result.
    /// </summary>
    [Serializable]
    internal sealed class OkUnitResult : FSharpFunc<AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpResult<Unit, ErrorMessage<string>> value;

      [DebuggerNonUserCode]
      internal OkUnitResult(FSharpResult<Unit, ErrorMessage<string>> value) { this.value = value; }

      /// <summary>
      /// Success passes the value straight on without suspending.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>> ctxt) => AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>.Success(ctxt, value);
    }

    /// <summary>
    /// Continuation after the OSC send: ignores the unit it receives and completes with Ok ().
    /// </summary>
    [Serializable]
    internal sealed class ReturnOkUnit : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>
    {
      [DebuggerNonUserCode]
      internal ReturnOkUnit() { }

      public override FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> Invoke(Unit unitVar)
      {
        // Null is F# unit, so this is Ok ().
        FSharpResult<Unit, ErrorMessage<string>> okResult = FSharpResult<Unit, ErrorMessage<string>>.NewOk(null);

        return AsyncPrimitives.MakeAsync(new OkUnitResult(okResult));
      }

      /// <summary>
      /// Stateless, so shared.
      /// </summary>
      internal static readonly ReturnOkUnit Instance = new ReturnOkUnit();
    }

    /// <summary>
    /// Runs the OSC send first and then ReturnOkUnit, turning a unit async into a Result async.
    /// </summary>
    [Serializable]
    internal sealed class SendOscBind : FSharpFunc<AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> binder;

      [DebuggerNonUserCode]
      internal SendOscBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      /// <summary>
      /// If the send fails, the binder never runs and the exception goes to the surrounding
      /// handler.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>> ctxt) => AsyncPrimitives.Bind(ctxt, computation, binder);
    }

    /// <summary>
    /// Sends a list of (pre-delay, OSC message) pairs through networkPatchApi and completes with Ok
    /// () once the send has finished.
    /// </summary>
    [Serializable]
    internal sealed class SendOscMessagesBody : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>
    {
      public INetworkPatchApi networkPatchApi;
      /// <summary>
      /// Pairs of pre-delay and message, in the form SplitAudioCommand produces.
      /// </summary>
      public FSharpList<Tuple<double, OscMessage>> oscMsgs;

      [DebuggerNonUserCode]
      internal SendOscMessagesBody(INetworkPatchApi networkPatchApi, FSharpList<Tuple<double, OscMessage>> oscMsgs)
      {
        this.networkPatchApi = networkPatchApi;
        this.oscMsgs = oscMsgs;
      }

      public override FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> Invoke(Unit unitVar)
      {
        // SendOscMessages is an F# function property; applying it only builds the send async,
        // which runs when bound.
        FSharpAsync<Unit> part1 = networkPatchApi.SendOscMessages
          .Invoke(oscMsgs);
        // Shared continuation that produces the Ok result.
        FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> part2 = ReturnOkUnit.Instance;

        return AsyncPrimitives.MakeAsync(new SendOscBind(part1, part2));
      }
    }

    /// <summary>
    /// Continuation that ignores the unit it receives and returns a fixed second computation, so
    /// two steps run one after the other and the second step's result is the overall result.
    /// </summary>
    [Serializable]
    internal sealed class SequentialContinuation : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> computation2;

      [DebuggerNonUserCode]
      internal SequentialContinuation(FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> computation2) { this.computation2 = computation2; }

      /// <summary>
      /// The same computation2 is returned on every call; an FSharpAsync is a description, so it
      /// can be run again.
      /// </summary>
      public override FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> Invoke(Unit unitVar0) => computation2;
    }

    /// <summary>
    /// Runs computation1 and then part2, with part2 receiving unit.
    /// </summary>
    [Serializable]
    internal sealed class SequentialBind : FSharpFunc<AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> part2;

      [DebuggerNonUserCode]
      internal SequentialBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> part2)
      {
        this.computation1 = computation1;
        this.part2 = part2;
      }

      /// <summary>
      /// An exception in computation1 skips part2.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>> ctxt) => AsyncPrimitives.Bind(ctxt, computation1, part2);
    }

    [Serializable]
    internal sealed partial class SendCommandsBody : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>
    {
      /// <summary>
      /// Logger carried into the command-sending body.
      /// </summary>
      public ILogger ml;
      /// <summary>
      /// Network patch API used for OSC sends.
      /// </summary>
      public INetworkPatchApi networkPatchApi;
      /// <summary>
      /// Mixed renderer and OSC commands to dispatch.
      /// </summary>
      public FSharpList<AudioCommand> cmds;

      [DebuggerNonUserCode]
      internal SendCommandsBody(ILogger ml, INetworkPatchApi networkPatchApi, FSharpList<AudioCommand> cmds)
      {
        // Values come from SendCommandsDelay.
        this.ml = ml;
        this.networkPatchApi = networkPatchApi;
        this.cmds = cmds;
      }
    }

    /// <summary>
    /// Completes at once with the stored result.
    /// </summary>
    [Serializable]
    internal sealed class SendCommandsResultA : FSharpFunc<AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpResult<Unit, ErrorMessage<string>> value;

      [DebuggerNonUserCode]
      internal SendCommandsResultA(FSharpResult<Unit, ErrorMessage<string>> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>> ctxt) => AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>.Success(ctxt, value);
    }

    /// <summary>
    /// Same shape as SendCommandsResultA.
    /// </summary>
    [Serializable]
    internal sealed class SendCommandsResultB : FSharpFunc<AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpResult<Unit, ErrorMessage<string>> value;

      [DebuggerNonUserCode]
      internal SendCommandsResultB(FSharpResult<Unit, ErrorMessage<string>> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>> ctxt) => AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>.Success(ctxt, value);
    }

    /// <summary>
    /// Error handler for command sending: Invoke always returns Some, so every exception is turned
    /// into a result by ru, which is also given ml.
    /// </summary>
    [Serializable]
    internal sealed class SendCommandsErrorHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>>
    {
      public ILogger ml;

      [DebuggerNonUserCode]
      internal SendCommandsErrorHandler(ILogger ml) { this.ml = ml; }

      /// <summary>
      /// Because the result is Some, the caller never sees the exception itself.
      /// </summary>
      public override FSharpOption<FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>> Invoke(Exception x) => FSharpOption<FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>.Some(ru(ml, x));
    }

    /// <summary>
    /// Guards the command-sending body; a new handler holding ml is created each time this runs.
    /// </summary>
    [Serializable]
    internal sealed class SendCommandsTryWith : FSharpFunc<AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>, AsyncReturn>
    {
      public ILogger ml;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> computation;

      [DebuggerNonUserCode]
      internal SendCommandsTryWith(ILogger ml, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> computation)
      {
        this.ml = ml;
        this.computation = computation;
      }

      /// <summary>
      /// The handler is created per run rather than shared, because it carries ml.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>> ctxt) => AsyncPrimitives.TryWith(ctxt, computation, new SendCommandsErrorHandler(ml));
    }

    /// <summary>
    /// Runs when the async from SendCommandsHandler starts, and builds the guarded command-sending
    /// body.
    /// </summary>
    [Serializable]
    internal sealed class SendCommandsDelay : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>
    {
      public ILogger ml;
      public INetworkPatchApi networkPatchApi;
      public FSharpList<AudioCommand> cmds;

      [DebuggerNonUserCode]
      internal SendCommandsDelay(ILogger ml, INetworkPatchApi networkPatchApi, FSharpList<AudioCommand> cmds)
      {
        this.ml = ml;
        this.networkPatchApi = networkPatchApi;
        this.cmds = cmds;
      }

      public override FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> Invoke(Unit unitVar)
      {
        // Delay keeps the body's construction inside the TryWith.
        FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> body = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
          new SendCommandsBody(ml, networkPatchApi, cmds));

        // MakeAsync turns the guarded activation into an async.
        return AsyncPrimitives.MakeAsync(new SendCommandsTryWith(ml, body));
      }
    }

    /// <summary>
    /// Entry function for sending commands: logger and network API are fixed at construction, and
    /// each call supplies the command list, returning a cold async.
    /// </summary>
    [Serializable]
    internal sealed class SendCommandsHandler : FSharpFunc<FSharpList<AudioCommand>, FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>>>
    {
      public ILogger ml;
      public INetworkPatchApi networkPatchApi;

      [DebuggerNonUserCode]
      internal SendCommandsHandler(ILogger ml, INetworkPatchApi networkPatchApi)
      {
        this.ml = ml;
        this.networkPatchApi = networkPatchApi;
      }

      /// <summary>
      /// Nothing is sent until the returned async is started.
      /// </summary>
      public override FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> Invoke(FSharpList<AudioCommand> cmds) =>
        ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
          new SendCommandsDelay(ml, networkPatchApi, cmds));
    }

    [Serializable]
    internal sealed partial class BroadcastToRenderer : FSharpFunc<KeyValuePair<AudioRendererId, IAudioRenderer>, FSharpAsync<Unit>>
    {
      /// <summary>
      /// Renderer command list applied to each dictionary entry this function receives.
      /// </summary>
      public FSharpList<AudioRendererCommand> cmds;

      [DebuggerNonUserCode]
      internal BroadcastToRenderer(FSharpList<AudioRendererCommand> cmds) { this.cmds = cmds; }
    }

    [Serializable]
    internal sealed partial class BroadcastBody : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      /// <summary>
      /// Logger carried into the broadcast body.
      /// </summary>
      public ILogger ml;
      /// <summary>
      /// Renderer commands to apply to every renderer.
      /// </summary>
      public FSharpList<AudioRendererCommand> cmds;

      [DebuggerNonUserCode]
      internal BroadcastBody(ILogger ml, FSharpList<AudioRendererCommand> cmds)
      {
        this.ml = ml;
        this.cmds = cmds;
      }
    }

    /// <summary>
    /// Completes at once with unit.
    /// </summary>
    [Serializable]
    internal sealed class UnitResult : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [DebuggerNonUserCode]
      internal UnitResult() { }

      /// <summary>
      /// Null stands for unit.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) => AsyncActivation<Unit>.Success(ctxt, null);

      /// <summary>
      /// Stateless, so shared.
      /// </summary>
      internal static readonly UnitResult Instance = new UnitResult();
    }

    /// <summary>
    /// Error handler for broadcasts: every exception is accepted and rv, given ml, builds the
    /// replacement unit async.
    /// </summary>
    [Serializable]
    internal sealed class BroadcastErrorHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>
    {
      public ILogger ml;

      [DebuggerNonUserCode]
      internal BroadcastErrorHandler(ILogger ml) { this.ml = ml; }

      /// <summary>
      /// Always Some, so a failed broadcast still completes rather than faulting.
      /// </summary>
      public override FSharpOption<FSharpAsync<Unit>> Invoke(Exception x) => FSharpOption<FSharpAsync<Unit>>.Some(rv(ml, x));
    }

    /// <summary>
    /// Guards the broadcast body with a BroadcastErrorHandler made for this run.
    /// </summary>
    [Serializable]
    internal sealed class BroadcastTryWith : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      public ILogger ml;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;

      [DebuggerNonUserCode]
      internal BroadcastTryWith(ILogger ml, FSharpAsync<Unit> computation)
      {
        this.ml = ml;
        this.computation = computation;
      }

      /// <summary>
      /// The handler holding ml is created for each run.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) => AsyncPrimitives.TryWith(ctxt, computation, new BroadcastErrorHandler(ml));
    }

    /// <summary>
    /// Runs when the broadcast async starts, and builds the guarded body for the captured commands.
    /// </summary>
    [Serializable]
    internal sealed class BroadcastDelay : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public ILogger ml;
      public FSharpList<AudioRendererCommand> cmds;

      [DebuggerNonUserCode]
      internal BroadcastDelay(ILogger ml, FSharpList<AudioRendererCommand> cmds)
      {
        this.ml = ml;
        this.cmds = cmds;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // Delay keeps the body's construction inside the TryWith.
        FSharpAsync<Unit> body = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
          new BroadcastBody(ml, cmds));

        return AsyncPrimitives.MakeAsync(new BroadcastTryWith(ml, body));
      }
    }

    /// <summary>
    /// Entry function for broadcasting renderer commands; because errors go through rv, it returns
    /// a plain unit async rather than a Result.
    /// </summary>
    [Serializable]
    internal sealed class BroadcastHandler : FSharpFunc<FSharpList<AudioRendererCommand>, FSharpAsync<Unit>>
    {
      public ILogger ml;

      [DebuggerNonUserCode]
      internal BroadcastHandler(ILogger ml) { this.ml = ml; }

      /// <summary>
      /// Nothing runs until the returned async is started.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(FSharpList<AudioRendererCommand> cmds) =>
        ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
          new BroadcastDelay(ml, cmds));
    }

    /// <summary>
    /// Turns a host's Devices observable into a task that completes with its first emitted list; Rx
    /// FirstAsync faults with InvalidOperationException if the observable completes without
    /// emitting.
    /// </summary>
    [Serializable]
    internal sealed class FirstDeviceList : FSharpFunc<IAudioHost, System.Threading.Tasks.Task<FSharpList<AudioDevice>>>
    {
      [DebuggerNonUserCode]
      internal FirstDeviceList() { }

      /// <summary>
      /// The task completes at the first emission and later emissions are ignored.
      /// </summary>
      public override Task<FSharpList<AudioDevice>> Invoke(IAudioHost host) => TaskObservableExtensions.ToTask(host.Devices.FirstAsync());

      /// <summary>
      /// Stateless, so shared.
      /// </summary>
      internal static readonly FirstDeviceList Instance = new FirstDeviceList();
    }

    /// <summary>
    /// Completes at once with the combined device list.
    /// </summary>
    [Serializable]
    internal sealed class DeviceListResult : FSharpFunc<AsyncActivation<FSharpList<AudioDevice>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpList<AudioDevice> value;

      [DebuggerNonUserCode]
      internal DeviceListResult(FSharpList<AudioDevice> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<FSharpList<AudioDevice>> ctxt) => AsyncActivation<FSharpList<AudioDevice>>.Success(ctxt, value);
    }

    /// <summary>
    /// Flattens the per-host device lists into one list in host order, for example [[a; b]; [];
    /// [c]] gives [a; b; c].
    /// </summary>
    [Serializable]
    internal sealed class ConcatDeviceLists : FSharpFunc<FSharpList<AudioDevice>[], FSharpAsync<FSharpList<AudioDevice>>>
    {
      [DebuggerNonUserCode]
      internal ConcatDeviceLists() { }

      public override FSharpAsync<FSharpList<AudioDevice>> Invoke(FSharpList<AudioDevice>[] groupedDevices)
      {
        // SeqModule.Concat keeps both the order of the hosts and the order within each host's
        // list.
        FSharpList<AudioDevice> devices = SeqModule.ToList(SeqModule.Concat<FSharpList<AudioDevice>, AudioDevice>(groupedDevices));

        return AsyncPrimitives.MakeAsync(new DeviceListResult(devices));
      }

      /// <summary>
      /// Stateless, so shared.
      /// </summary>
      internal static readonly ConcatDeviceLists Instance = new ConcatDeviceLists();
    }

    /// <summary>
    /// Gathers the current device list of every host at once and combines them.
    /// </summary>
    [Serializable]
    internal sealed class GetDevicesBody : FSharpFunc<Unit, FSharpAsync<FSharpList<AudioDevice>>>
    {
      public AudioHostProvider audioHostProvider;

      [DebuggerNonUserCode]
      internal GetDevicesBody(AudioHostProvider audioHostProvider) { this.audioHostProvider = audioHostProvider; }

      public override FSharpAsync<FSharpList<AudioDevice>> Invoke(Unit unitVar)
      {
        // Seq.Map is lazy, so each host's FirstAsync task is created only when Task.WhenAll
        // enumerates the sequence.
        IEnumerable<Task<FSharpList<AudioDevice>>> hostDevices = SeqModule.Map(
          FirstDeviceList.Instance,
          audioHostProvider.Hosts);

        // WhenAll keeps input order in its array; if any host's task faults, AwaitTask rethrows
        // and the whole listing fails, since there is no TryWith here; with no hosts the result is
        // an empty list.
        FSharpAsync<FSharpList<AudioDevice>[]> deviceLists = FSharpAsync.AwaitTask(
          Task.WhenAll(hostDevices));

        // Bind runs ConcatDeviceLists once every host has answered.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(
          deviceLists,
          ConcatDeviceLists.Instance);
      }
    }

    /// <summary>
    /// Entry function for listing devices; Delay means hosts are enumerated anew each time the
    /// async runs.
    /// </summary>
    [Serializable]
    internal sealed class GetDevicesHandler : FSharpFunc<Unit, FSharpAsync<FSharpList<AudioDevice>>>
    {
      public AudioHostProvider audioHostProvider;

      [DebuggerNonUserCode]
      internal GetDevicesHandler(AudioHostProvider audioHostProvider) { this.audioHostProvider = audioHostProvider; }

      /// <summary>
      /// The unit argument is only a trigger.
      /// </summary>
      public override FSharpAsync<FSharpList<AudioDevice>> Invoke(Unit unitVar0) => ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new GetDevicesBody(audioHostProvider));
    }

    /// <summary>
    /// Completes at once with the stored host id.
    /// </summary>
    [Serializable]
    internal sealed class HostIdResult : FSharpFunc<AsyncActivation<HostId>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public HostId value;

      [DebuggerNonUserCode]
      internal HostIdResult(HostId value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<HostId> ctxt) => AsyncActivation<HostId>.Success(ctxt, value);
    }

    /// <summary>
    /// Reads the default host's id when the async runs, not when it is built.
    /// </summary>
    [Serializable]
    internal sealed class GetDefaultHostBody : FSharpFunc<Unit, FSharpAsync<HostId>>
    {
      public AudioHostProvider audioHostProvider;

      [DebuggerNonUserCode]
      internal GetDefaultHostBody(AudioHostProvider audioHostProvider) { this.audioHostProvider = audioHostProvider; }

      public override FSharpAsync<HostId> Invoke(Unit unitVar)
      {
        // Reads DefaultHost at run time, so a later change of default host is reflected.
        HostId defaultHostId = audioHostProvider.DefaultHost.Id;
        return AsyncPrimitives.MakeAsync(new HostIdResult(defaultHostId));
      }
    }

    /// <summary>
    /// Entry function for the default host id; returns a cold async.
    /// </summary>
    [Serializable]
    internal sealed class GetDefaultHostHandler : FSharpFunc<Unit, FSharpAsync<HostId>>
    {
      public AudioHostProvider audioHostProvider;

      [DebuggerNonUserCode]
      internal GetDefaultHostHandler(AudioHostProvider audioHostProvider) { this.audioHostProvider = audioHostProvider; }

      public override FSharpAsync<HostId> Invoke(Unit unitVar0) => ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new GetDefaultHostBody(audioHostProvider));
    }

    /// <summary>
    /// Completes at once with Some device.
    /// </summary>
    [Serializable]
    internal sealed class DefaultDeviceSomeResult : FSharpFunc<AsyncActivation<FSharpOption<AudioDevice>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpOption<AudioDevice> value;

      [DebuggerNonUserCode]
      internal DefaultDeviceSomeResult(FSharpOption<AudioDevice> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<FSharpOption<AudioDevice>> ctxt) => AsyncActivation<FSharpOption<AudioDevice>>.Success(ctxt, value);
    }

    /// <summary>
    /// Completes at once with None, which is null.
    /// </summary>
    [Serializable]
    internal sealed class DefaultDeviceNoneResult : FSharpFunc<AsyncActivation<FSharpOption<AudioDevice>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpOption<AudioDevice> value;

      [DebuggerNonUserCode]
      internal DefaultDeviceNoneResult(FSharpOption<AudioDevice> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<FSharpOption<AudioDevice>> ctxt) => AsyncActivation<FSharpOption<AudioDevice>>.Success(ctxt, value);
    }

    /// <summary>
    /// Passes through the optional default device: None stays None and Some d becomes a new Some d,
    /// so the outcome equals the input.
    /// </summary>
    [Serializable]
    internal sealed class MatchDefaultDevice : FSharpFunc<FSharpOption<AudioDevice>, FSharpAsync<FSharpOption<AudioDevice>>>
    {
      [DebuggerNonUserCode]
      internal MatchDefaultDevice() { }

      public override FSharpAsync<FSharpOption<AudioDevice>> Invoke(FSharpOption<AudioDevice> defaultDevice)
      {
        FSharpOption<AudioDevice> result;

        // F# represents None as null.
        if (defaultDevice == null)
        {
          result = null;

          return AsyncPrimitives.MakeAsync(new DefaultDeviceNoneResult(result));
        }
        else
        {
          AudioDevice device = defaultDevice.Value;
          // A new Some wrapping the same device.
          result = FSharpOption<AudioDevice>.Some(device);

          return AsyncPrimitives.MakeAsync(new DefaultDeviceSomeResult(result));
        }
      }

      /// <summary>
      /// Stateless, so shared.
      /// </summary>
      internal static readonly MatchDefaultDevice Instance = new MatchDefaultDevice();
    }

    /// <summary>
    /// Waits for the default-device task and then hands its option to MatchDefaultDevice.
    /// </summary>
    [Serializable]
    internal sealed class DefaultDeviceBind : FSharpFunc<AsyncActivation<FSharpOption<AudioDevice>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<FSharpOption<AudioDevice>> computation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<FSharpOption<AudioDevice>, FSharpAsync<FSharpOption<AudioDevice>>> binder;

      [DebuggerNonUserCode]
      internal DefaultDeviceBind(FSharpAsync<FSharpOption<AudioDevice>> computation, FSharpFunc<FSharpOption<AudioDevice>, FSharpAsync<FSharpOption<AudioDevice>>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      /// <summary>
      /// An exception from the awaited task skips the binder and reaches the caller, since nothing
      /// here catches it.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpOption<AudioDevice>> ctxt) => AsyncPrimitives.Bind(ctxt, computation, binder);
    }

    /// <summary>
    /// Reads the first value of the default host's DefaultDevice observable.
    /// </summary>
    [Serializable]
    internal sealed class GetDefaultDeviceBody : FSharpFunc<Unit, FSharpAsync<FSharpOption<AudioDevice>>>
    {
      public AudioHostProvider audioHostProvider;

      [DebuggerNonUserCode]
      internal GetDefaultDeviceBody(AudioHostProvider audioHostProvider) { this.audioHostProvider = audioHostProvider; }

      public override FSharpAsync<FSharpOption<AudioDevice>> Invoke(Unit unitVar)
      {
        // The host is resolved when the async runs.
        IAudioHost host = audioHostProvider.DefaultHost;
        // FirstAsync completes on the first emission, which may itself be None; an observable that
        // ends without emitting makes the task fault.
        FSharpAsync<FSharpOption<AudioDevice>> defaultDevice = FSharpAsync.AwaitTask(
          TaskObservableExtensions.ToTask(host.DefaultDevice.FirstAsync()));
        // Shared pass-through continuation.
        FSharpFunc<FSharpOption<AudioDevice>, FSharpAsync<FSharpOption<AudioDevice>>> matchDevice = MatchDefaultDevice.Instance;
        return AsyncPrimitives.MakeAsync(new DefaultDeviceBind(defaultDevice, matchDevice));
      }
    }

    [Serializable]
    internal sealed class GetDefaultDeviceHandler : FSharpFunc<Unit, FSharpAsync<FSharpOption<AudioDevice>>>
    {
      public AudioHostProvider audioHostProvider;

      [DebuggerNonUserCode]
      internal GetDefaultDeviceHandler(AudioHostProvider audioHostProvider) { this.audioHostProvider = audioHostProvider; }

      public override FSharpAsync<FSharpOption<AudioDevice>> Invoke(Unit unitVar0) => ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new GetDefaultDeviceBody(audioHostProvider));
    }

    /// <summary>
    /// Changes the output device of a registered renderer; the renderers indexer throws
    /// KeyNotFoundException for an unknown id, and nothing here catches it.
    /// </summary>
    [Serializable]
    internal sealed class SetOutputDeviceBody : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public AudioRendererId rendererId;
      public AudioDeviceId deviceId;

      [DebuggerNonUserCode]
      internal SetOutputDeviceBody(AudioRendererId rendererId, AudioDeviceId deviceId)
      {
        this.rendererId = rendererId;
        this.deviceId = deviceId;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // The call runs only when the delayed async starts, so a missing renderer surfaces at run
        // time.
        renderers[this.rendererId]
          .SetOutputDevice(deviceId);
        // Completes with unit once the renderer call has returned.
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }
    }

    /// <summary>
    /// Two-argument entry function; the OptimizedClosures base lets F# callers pass both ids in one
    /// call without a partial application.
    /// </summary>
    [Serializable]
    internal sealed class SetOutputDeviceHandler : OptimizedClosures.FSharpFunc<AudioRendererId, AudioDeviceId, FSharpAsync<Unit>>
    {
      [DebuggerNonUserCode]
      internal SetOutputDeviceHandler() { }

      /// <summary>
      /// Returns a cold async that does the lookup and the change only when started.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(AudioRendererId rendererId, AudioDeviceId deviceId) => ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new SetOutputDeviceBody(rendererId, deviceId));

      /// <summary>
      /// Stateless, so shared.
      /// </summary>
      internal static readonly SetOutputDeviceHandler Instance = new SetOutputDeviceHandler();
    }

    /// <summary>
    /// Completes at once with the stored sound-info result.
    /// </summary>
    [Serializable]
    internal sealed class SoundInstanceInfoResult : FSharpFunc<AsyncActivation<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpResult<SoundInstanceInfo, ErrorMessage<string>> value;

      [DebuggerNonUserCode]
      internal SoundInstanceInfoResult(FSharpResult<SoundInstanceInfo, ErrorMessage<string>> value) { this.value = value; }

      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> ctxt) => AsyncActivation<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>.Success(ctxt, value);
    }

    /// <summary>
    /// Wraps the info read from a renderer in Ok.
    /// </summary>
    [Serializable]
    internal sealed class WrapSoundInstanceInfo : FSharpFunc<SoundInstanceInfo, FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>>
    {
      [DebuggerNonUserCode]
      internal WrapSoundInstanceInfo() { }

      public override FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> Invoke(SoundInstanceInfo info)
      {
        // Only the success path comes through here; failures are turned into results by
        // SoundInstanceInfoErrorHandler.
        FSharpResult<SoundInstanceInfo, ErrorMessage<string>> okResult = FSharpResult<SoundInstanceInfo, ErrorMessage<string>>.NewOk(info);

        return AsyncPrimitives.MakeAsync(new SoundInstanceInfoResult(okResult));
      }

      /// <summary>
      /// Stateless, so shared.
      /// </summary>
      internal static readonly WrapSoundInstanceInfo Instance = new WrapSoundInstanceInfo();
    }

    /// <summary>
    /// Awaits the renderer's info read and then wraps it with WrapSoundInstanceInfo.
    /// </summary>
    [Serializable]
    internal sealed class SoundInstanceInfoBind : FSharpFunc<AsyncActivation<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<SoundInstanceInfo> computation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<SoundInstanceInfo, FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>> binder;

      [DebuggerNonUserCode]
      internal SoundInstanceInfoBind(FSharpAsync<SoundInstanceInfo> computation, FSharpFunc<SoundInstanceInfo, FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      /// <summary>
      /// A failed read skips the binder and goes to the surrounding TryWith.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> ctxt) => AsyncPrimitives.Bind(ctxt, computation, binder);
    }

    /// <summary>
    /// Reads one sound instance's info from the renderer registered under rendererId.
    /// </summary>
    [Serializable]
    internal sealed class ReadSoundInstanceInfoBody : FSharpFunc<Unit, FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>>
    {
      public AudioRendererId rendererId;
      public Guid instId;

      [DebuggerNonUserCode]
      internal ReadSoundInstanceInfoBody(AudioRendererId rendererId, Guid instId)
      {
        this.rendererId = rendererId;
        this.instId = instId;
      }

      public override FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> Invoke(Unit unitVar)
      {
        // An unknown renderer id makes the indexer throw KeyNotFoundException, which the
        // surrounding TryWith passes to rw.
        FSharpAsync<SoundInstanceInfo> asyncBody = renderers[rendererId].ReadSoundInstanceInfo(instId);
        FSharpFunc<SoundInstanceInfo, FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>> cb = WrapSoundInstanceInfo.Instance;

        return AsyncPrimitives.MakeAsync(new SoundInstanceInfoBind(asyncBody, cb));
      }
    }

    [Serializable]
    internal sealed partial class SoundInstanceInfoResultAlt : FSharpFunc<AsyncActivation<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>, AsyncReturn>
    {
      /// <summary>
      /// Result this step completes with.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpResult<SoundInstanceInfo, ErrorMessage<string>> value;

      [DebuggerNonUserCode]
      internal SoundInstanceInfoResultAlt(FSharpResult<SoundInstanceInfo, ErrorMessage<string>> value) { this.value = value; }
    }

    /// <summary>
    /// Error handler for info reads: Invoke always returns Some, so every exception is converted by
    /// rw.
    /// </summary>
    [Serializable]
    internal sealed class SoundInstanceInfoErrorHandler : FSharpFunc<Exception, FSharpOption<FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>>>
    {
      [DebuggerNonUserCode]
      internal SoundInstanceInfoErrorHandler() { }

      /// <summary>
      /// Some means the exception is handled instead of being rethrown.
      /// </summary>
      public override FSharpOption<FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>> Invoke(Exception x) => FSharpOption<FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>>.Some(rw(x));

      /// <summary>
      /// Stateless, so shared.
      /// </summary>
      internal static readonly SoundInstanceInfoErrorHandler Instance = new SoundInstanceInfoErrorHandler();
    }

    /// <summary>
    /// Guards the info read with SoundInstanceInfoErrorHandler.
    /// </summary>
    [Serializable]
    internal sealed class SoundInstanceInfoTryWith : FSharpFunc<AsyncActivation<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> computation;

      [DebuggerNonUserCode]
      internal SoundInstanceInfoTryWith(FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> computation) { this.computation = computation; }

      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> ctxt) => AsyncPrimitives.TryWith(ctxt, computation, SoundInstanceInfoErrorHandler.Instance);
    }

    /// <summary>
    /// Runs when the async from ReadSoundInstanceInfoHandler starts, and builds the guarded read.
    /// </summary>
    [Serializable]
    internal sealed class ReadSoundInstanceInfoDelay : FSharpFunc<Unit, FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>>
    {
      public AudioRendererId rendererId;
      public Guid instId;

      [DebuggerNonUserCode]
      internal ReadSoundInstanceInfoDelay(AudioRendererId rendererId, Guid instId)
      {
        this.rendererId = rendererId;
        this.instId = instId;
      }

      public override FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> Invoke(Unit unitVar)
      {
        // Delay makes the dictionary lookup happen inside the TryWith, so a missing renderer is
        // caught.
        FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> asyncBody = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new ReadSoundInstanceInfoBody(rendererId, instId));

        return AsyncPrimitives.MakeAsync(new SoundInstanceInfoTryWith(asyncBody));
      }
    }

    /// <summary>
    /// Entry function for reading sound info: takes (renderer id, instance id) and returns a cold
    /// async of a Result.
    /// </summary>
    [Serializable]
    internal sealed class ReadSoundInstanceInfoHandler : FSharpFunc<Tuple<AudioRendererId, Guid>, FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>>
    {
      [DebuggerNonUserCode]
      internal ReadSoundInstanceInfoHandler() { }

      /// <summary>
      /// Item1 is the renderer id and Item2 the sound instance id.
      /// </summary>
      public override FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> Invoke(Tuple<AudioRendererId, Guid> tupledArg) =>
        ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new ReadSoundInstanceInfoDelay(tupledArg.Item1, tupledArg.Item2));

      internal static readonly ReadSoundInstanceInfoHandler Instance = new ReadSoundInstanceInfoHandler();
    }
  }
}
