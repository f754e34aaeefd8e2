using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Microsoft.Extensions.Logging;
using BRIVOLIX.Core;
using BRIVOLIX.Core.Remoting;
using static FSharp.Osc;
using static FSharp.Logf;

namespace BRIVOLIX.Core.UIServer
{
  public static partial class NetworkPatchApi
  {
    /// <summary>
    /// Starts the OSC-message mailbox (received messages go to onOscMsg one at a time), the OSC
    /// server agent that posts to it, and the patch mailbox (a changed patch goes to
    /// onNetworkPatchChanged), and returns the API over them.
    /// </summary>
    public static INetworkPatchApi create(
      Microsoft.Extensions.Logging.ILogger ml,
      IPlatformGui gui,
      FSharpFunc<NetworkPatch, Unit> onNetworkPatchChanged,
      FSharpFunc<OscMessage, Unit> onOscMsg)
    {
      var oscMsgMailbox = FSharpMailboxProcessor<OscMessage>.Start(FSharpFunc<FSharpMailboxProcessor<OscMessage>, FSharpAsync<Unit>>.FromConverter
        (inbox => oscMsgMailboxBody(onOscMsg, inbox)), null);
      var oscServerAgent = new OscServerAgent(ml, FSharpFunc<OscMessage, FSharpAsync<Unit>>.FromConverter
        (oscMsg => postOscMsg(oscMsgMailbox, oscMsg)));
      var patchMailbox = FSharpMailboxProcessor<PatchMailboxMsg>.Start(FSharpFunc<FSharpMailboxProcessor<PatchMailboxMsg>, FSharpAsync<Unit>>.FromConverter
        (inbox => patchMailboxBody(ml, gui, onNetworkPatchChanged, oscServerAgent, inbox)), null);
      return new INetworkPatchApi(
        FSharpFunc<FSharpList<Tuple<double, OscMessage>>, FSharpAsync<Unit>>.FromConverter(oscMsgs => sendOscMsgsToNetwork(oscMsgs, patchMailbox)),
        FSharpFunc<Unit, FSharpAsync<NetworkPatch>>.FromConverter(unitVar => getPatch(patchMailbox)),
        FSharpFunc<NetworkPatch, FSharpAsync<Unit>>.FromConverter(newPatch => setPatch(patchMailbox, newPatch)),
        FSharpFunc<OscConnection, FSharpAsync<Unit>>.FromConverter(sendConnection => setSendConnection(patchMailbox, sendConnection)),
        FSharpFunc<OscConnection, FSharpAsync<Unit>>.FromConverter(receiveConnection => setReceiveConnection(patchMailbox, receiveConnection)));
    }

    /// <summary>
    /// A connection change that failed: shown through the GUI's alert, then answered false.
    /// </summary>
    internal static FSharpAsync<bool> tb(Microsoft.Extensions.Logging.ILogger ml, IPlatformGui gui, OscConnection connection, OscServerAgent oscServerAgent, Exception ex)
    {
      var alert = gui.AlertError(ml, "OSC connection error",
        ErrorMessage<string>.NewUnknown($"Could not listen for OSC on {connection.host}:{connection.port}: {ex.Message}", FSharpOption<string>.Some(ex.ToString())));
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind<Unit, bool>(alert, FSharpFunc<Unit, FSharpAsync<bool>>.FromConverter
        (_arg1 => ExtraTopLevelOperators.DefaultAsyncBuilder.Return(false)));
    }

    internal sealed partial class ConnectionChangedBinder
    {
      /// <summary>
      /// The new patch becomes the state when its receive connection could be bound; otherwise the
      /// old patch stays. Either way the windows are told which patch is in force.
      /// </summary>
      public override FSharpAsync<NetworkPatch> Invoke(bool changed)
      {
        var current = changed ? newPatch : patch;
        if (!changed)
        {
          logf<FSharpFunc<OscConnection, Unit>>(ml, LogLevel.Warning, new PrintfFormat<FSharpFunc<OscConnection, Unit>, Unit, string, Unit, OscConnection>("Keeping the OSC receive connection %O{connection}")).Invoke(current.receiveConnection);
        }
        onNetworkPatchChanged.Invoke(current);
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(current);
      }
    }
  }
}
