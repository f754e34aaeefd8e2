/*
 * Builds the audio API from handler objects and holds the async bodies and failure handlers behind
 * them. Handlers that can fail turn an exception into a completed async holding an Error built by
 * errorOfExn, so the client gets an ErrorMessage<string> rather than a faulted call. The send
 * handler logs the exception first, and the broadcast handler logs it and drops it. Loading a
 * sound checks the renderer and the file before touching the renderer. Sending commands splits
 * them into renderer commands and OSC messages and runs the enqueueing before the sending, while
 * broadcasting enqueues the same commands on each registered renderer.
 */
namespace BRIVOLIX.Core.UIServer
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Threading;
  using Microsoft.FSharp.Collections;
  using Microsoft.FSharp.Control;
  using Microsoft.FSharp.Core;
  using static FSharp.Osc;
  using static FSharp.Logf;
  using Interstellar;
  using Microsoft.Extensions.Logging;
  using BRIVOLIX.Core;
  using BRIVOLIX.Core.Audio;
  using BRIVOLIX.Core.Remoting;

  public static partial class AudioApi
  {
    /// <summary>
    /// The audio API over the hosts of audioHostProvider: renderers are created on uiContext and
    /// report their device changes to the page in browser; OSC messages among the commands go out
    /// through networkPatchApi.
    /// </summary>
    public static IAudioApi create(ILogger ml, AudioHostProvider audioHostProvider, IBrowser browser, SynchronizationContext uiContext, INetworkPatchApi networkPatchApi) =>
      new IAudioApi(
        new CreateRendererHandler(ml, browser, audioHostProvider, uiContext),
        LoadSoundHandler.Instance,
        new SendCommandsHandler(ml, networkPatchApi),
        new BroadcastHandler(ml),
        new GetDevicesHandler(audioHostProvider),
        new GetDefaultHostHandler(audioHostProvider),
        new GetDefaultDeviceHandler(audioHostProvider),
        SetOutputDeviceHandler.Instance,
        ReadSoundInstanceInfoHandler.Instance);

    /// <summary>
    /// The failure as the client's error: an Unknown error whose detail is the exception's text.
    /// </summary>
    internal static ErrorMessage<string> errorOfExn(Exception x) =>
      serialzableErrMsg.Invoke(ErrorMessage<Exception>.NewUnknown(x.Message, FSharpOption<Exception>.Some(x)));

    /// <summary>
    /// Handles a load-sound failure: the exception becomes an Error in an async that completes at
    /// once, so the caller's workflow continues instead of faulting.
    /// </summary>
    internal static FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> rs(Exception x) =>
      AsyncPrimitives.MakeAsync(new LoadSoundResultC(FSharpResult<Unit, ErrorMessage<string>>.NewError(errorOfExn(x))));

    /// <summary>
    /// Handles a create-renderer failure in the same shape, with AudioRendererId as the Ok type.
    /// </summary>
    internal static FSharpAsync<FSharpResult<AudioRendererId, ErrorMessage<string>>> rt(Exception x) =>
      AsyncPrimitives.MakeAsync(new CreateRendererResultAlt(FSharpResult<AudioRendererId, ErrorMessage<string>>.NewError(errorOfExn(x))));

    /// <summary>
    /// Handles a send-commands failure: unlike rs and rt, it logs the exception at Error level
    /// before turning it into the client's Error.
    /// </summary>
    internal static FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> ru(ILogger ml, Exception x)
    {
      logf<FSharpFunc<Exception, Unit>>(ml, LogLevel.Error, new PrintfFormat<FSharpFunc<Exception, Unit>, Unit, string, Unit, Exception>("Sending audio commands failed: %O{exn}")).Invoke(x);
      return AsyncPrimitives.MakeAsync(new SendCommandsResultA(FSharpResult<Unit, ErrorMessage<string>>.NewError(errorOfExn(x))));
    }

    /// <summary>
    /// Handles a broadcast failure by logging it and then answering unit, so the caller cannot tell
    /// a failed broadcast from a successful one.
    /// </summary>
    internal static FSharpAsync<Unit> rv(ILogger ml, Exception x)
    {
      logf<FSharpFunc<Exception, Unit>>(ml, LogLevel.Error, new PrintfFormat<FSharpFunc<Exception, Unit>, Unit, string, Unit, Exception>("Broadcasting audio commands failed: %O{exn}")).Invoke(x);
      return AsyncPrimitives.MakeAsync(UnitResult.Instance);
    }

    /// <summary>
    /// Handles a sound-instance-info failure, shaped like rs but with SoundInstanceInfo as the Ok
    /// type.
    /// </summary>
    internal static FSharpAsync<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> rw(Exception x) =>
      AsyncPrimitives.MakeAsync(new SoundInstanceInfoResultAlt(FSharpResult<SoundInstanceInfo, ErrorMessage<string>>.NewError(errorOfExn(x))));

    internal sealed partial class LoadSoundBody
    {
      /// <summary>
      /// An unknown renderer id throws here and goes to rs; a file that is not there is answered
      /// AudioFileNotFound and not given to the renderer.
      /// </summary>
      public override FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> Invoke(Unit unitVar)
      {
        IAudioRenderer renderer = renderers[rendererId];
        // The renderer lookup runs before the file check, so an unknown renderer is reported even
        // when the file is also missing.
        if (!File.Exists(filePath))
        {
          return AsyncPrimitives.MakeAsync(new LoadSoundResultA(FSharpResult<Unit, ErrorMessage<string>>.NewError(ErrorMessage<string>.NewAudioFileNotFound(filePath))));
        }
        renderer.SetSoundInstanceFile(soundInstanceId, filePath);
        // F# represents unit as null, so Ok(null) is Ok ().
        return AsyncPrimitives.MakeAsync(new LoadSoundResultB(FSharpResult<Unit, ErrorMessage<string>>.NewOk(null)));
      }
    }

    internal sealed partial class LoadSoundResultC
    {
      /// <summary>
      /// Hands the stored result straight to the continuation, so the async completes without
      /// suspending.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>> ctxt) => AsyncActivation<FSharpResult<Unit, ErrorMessage<string>>>.Success(ctxt, value);
    }

    internal sealed partial class DeviceChangedNotify
    {
      /// <summary>
      /// Pushes the renderer's new device to the page.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // This is a curried log call: the format takes rendererId first, then device.
        logf<FSharpFunc<AudioRendererId, FSharpFunc<AudioDevice, Unit>>>(ml, LogLevel.Debug, new PrintfFormat<FSharpFunc<AudioRendererId, FSharpFunc<AudioDevice, Unit>>, Unit, string, Unit, Tuple<AudioRendererId, AudioDevice>>("Audio renderer %O{rendererId} plays on %O{device}")).Invoke(rendererId).Invoke(device);
        // The message carries both the renderer id and the new device.
        UIRunnerModule.postMessage(browser, SharedAppMessage.NewSetRendererOutputDevice(rendererId, device));
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }
    }

    internal sealed partial class CreateRendererResultAlt
    {
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<AudioRendererId, ErrorMessage<string>>> ctxt) => AsyncActivation<FSharpResult<AudioRendererId, ErrorMessage<string>>>.Success(ctxt, value);
    }

    internal sealed partial class SendCommandsBody
    {
      /// <summary>
      /// The renderer commands are handed to their renderers first, in list order; then the OSC
      /// messages are sent, each after its predelay.
      /// </summary>
      public override FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> Invoke(Unit unitVar)
      {
        // Renderer commands and OSC messages are collected separately, and each list keeps the
        // order the commands had in cmds.
        List<Tuple<AudioRendererId, FSharpList<AudioRendererCommand>>> rendererCmds = new List<Tuple<AudioRendererId, FSharpList<AudioRendererCommand>>>();
        List<Tuple<double, OscMessage>> oscMsgs = new List<Tuple<double, OscMessage>>();
        // SplitAudioCommand maps each command either to Choice1Of2 of a renderer and its commands
        // or to Choice2Of2 of a delay and an OSC message. For example, cmds [renderer A, OSC at
        // 0.5, renderer B] yields rendererCmds [A, B] and oscMsgs [(0.5, message)].
        foreach (FSharpChoice<Tuple<AudioRendererId, FSharpList<AudioRendererCommand>>, Tuple<double, OscMessage>> cmd in ListModule.Map(SplitAudioCommand.Instance, cmds))
        {
          if (cmd is FSharpChoice<Tuple<AudioRendererId, FSharpList<AudioRendererCommand>>, Tuple<double, OscMessage>>.Choice1Of2 rendererCmd)
            rendererCmds.Add(rendererCmd.Item);
          else
            oscMsgs.Add(((FSharpChoice<Tuple<AudioRendererId, FSharpList<AudioRendererCommand>>, Tuple<double, OscMessage>>.Choice2Of2)cmd).Item);
        }

        // For enqueues each renderer's command list in turn through EnqueueRendererCommands.
        FSharpAsync<Unit> enqueue = ExtraTopLevelOperators.DefaultAsyncBuilder.For(rendererCmds, EnqueueRendererCommands.Instance);
        // Delay keeps the OSC sending from starting here; it runs only when the combined async
        // reaches it.
        FSharpAsync<FSharpResult<Unit, ErrorMessage<string>>> send = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
          new SendOscMessagesBody(networkPatchApi, ListModule.OfSeq(oscMsgs)));

        // The enqueueing and the delayed send are combined into one async, which is returned to
        // the caller without being started.
        return AsyncPrimitives.MakeAsync(new SequentialBind(enqueue, new SequentialContinuation(send)));
      }
    }

    internal sealed partial class BroadcastToRenderer
    {
      /// <summary>
      /// Every renderer receives the same cmds list, and the dictionary key is not used.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(KeyValuePair<AudioRendererId, IAudioRenderer> renderer)
      {
        renderer.Value.Enqueue(cmds);
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }
    }

    internal sealed partial class BroadcastBody
    {
      /// <summary>
      /// Every renderer registered at this moment gets the commands, one renderer after another.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(Unit unitVar) =>
        ExtraTopLevelOperators.DefaultAsyncBuilder.For(renderers, new BroadcastToRenderer(cmds));
    }

    internal sealed partial class SoundInstanceInfoResultAlt
    {
      /// <summary>
      /// Completes at once with the Error that rw built.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>> ctxt) => AsyncActivation<FSharpResult<SoundInstanceInfo, ErrorMessage<string>>>.Success(ctxt, value);
    }
  }
}
