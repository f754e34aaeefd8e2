/*
 * Sets up an OSC network patch (a send and a receive connection) held inside a mailbox agent,
 * sends batches of timed OSC messages through the send side, and feeds received OSC messages to a
 * callback. The patch mailbox runs `loop`, which handles one `PatchMailboxMsg` at a time: a
 * `GetPatch` message is answered with the current patch, and an `UpdatePatch` message's function
 * is applied to it. The OSC server agent is moved to a new connection only when the receive
 * connection actually differs. The send path reads a patch snapshot through the same mailbox,
 * opens a TCP or UDP client for that send, and disposes of it afterwards. A second mailbox, built
 * from `oscMsgMailboxBody`, passes each posted message to a callback in arrival order.
 */
using System;
using System.Net;
using System.Runtime.ExceptionServices;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Microsoft.Extensions.Logging;
using BRIVOLIX.Core;
using BRIVOLIX.Core.Remoting;
using static FSharp.Osc;

namespace BRIVOLIX.Core.UIServer
{
  public static partial class NetworkPatchApi
  {
    /// <summary>
    /// Produces `true` when `ChangeConnection` returns normally. If it throws, the handler passes
    /// the exception and the same arguments to `tb`, and the async that `tb` returns becomes the
    /// result.
    /// </summary>
    internal static FSharpAsync<bool> changeOscServerConnection(Microsoft.Extensions.Logging.ILogger ml, IPlatformGui gui, OscConnection connection, OscServerAgent oscServerAgent)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<bool>(FSharpFunc<Unit, FSharpAsync<bool>>.FromConverter(unitVar => {
        var computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<bool>(FSharpFunc<Unit, FSharpAsync<bool>>.FromConverter(_arg1 => {
          // The call sits inside the inner delayed computation, so `TryWith` covers an exception
          // from `ChangeConnection` itself.
          oscServerAgent.ChangeConnection(connection);
          return AsyncPrimitives.MakeAsync<bool>(FSharpFunc<AsyncActivation<bool>, AsyncReturn>.FromConverter(ctxt => AsyncActivation<bool>.Success(ctxt, true)));
        }));
        // Binding through `TryWith` means an exception raised anywhere in `computation` is routed
        // to the handler instead of faulting the caller.
        return AsyncPrimitives.MakeAsync<bool>(FSharpFunc<AsyncActivation<bool>, AsyncReturn>.FromConverter(ctxt =>
          AsyncPrimitives.TryWith<bool>(ctxt, computation, FSharpFunc<Exception, FSharpOption<FSharpAsync<bool>>>.FromConverter(ex =>
            FSharpOption<FSharpAsync<bool>>.Some(tb(ml, gui, connection, oscServerAgent, ex))))));
      }));
    }

    /// <summary>
    /// Asks the patch mailbox for its current patch before doing anything else, so the send uses
    /// the connection as it stands when this async runs, not when it was built.
    /// </summary>
    internal static FSharpAsync<Unit> sendOscMsgsToNetwork(FSharpList<Tuple<double, OscMessage>> oscMsgs, FSharpMailboxProcessor<PatchMailboxMsg> patchMailbox)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_arg10 => {
        // No timeout is passed, so the reply is awaited under the mailbox's default timeout.
        var computation = patchMailbox.PostAndAsyncReply<NetworkPatch>(FSharpFunc<FSharpAsyncReplyChannel<NetworkPatch>, PatchMailboxMsg>.FromConverter
          (Item => PatchMailboxMsg.NewGetPatch(Item)), null);
        return AsyncPrimitives.MakeAsync<Unit>(FSharpFunc<AsyncActivation<Unit>, AsyncReturn>.FromConverter
          (ctxt => AsyncPrimitives.Bind<Unit, NetworkPatch>(ctxt, computation, FSharpFunc<NetworkPatch, FSharpAsync<Unit>>.FromConverter
            (patch => {
              // `TailOrNull` is null only for an empty F# list, so an empty batch opens no client
              // and completes at once.
              if (oscMsgs.TailOrNull != null) {
                // A disabled send connection silently drops the whole batch.
                if (patch.sendConnection.enabled) {
                  var clientComputation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<IOscClient>(FSharpFunc<Unit, FSharpAsync<IOscClient>>.FromConverter
                    (_arg11 => {
                      var connection = patch.sendConnection;
                      // TCP takes the host name directly. Every other protocol falls through to
                      // DNS resolution and UDP.
                      if (connection.protocol.IsTCP) {
                        IOscClient value = new OscTcpClient(connection.host, connection.port, (FSharpOption<FrameScheme>)null);
                        return AsyncPrimitives.MakeAsync<IOscClient>(FSharpFunc<AsyncActivation<IOscClient>, AsyncReturn>.FromConverter
                          (ctxt2 => AsyncActivation<IOscClient>.Success(ctxt2, value)));
                      }
                      // Resolving the host may return several addresses, for example one IPv6 and
                      // one IPv4 address.
                      var addresses = FSharpAsync.AwaitTask<IPAddress[]>(Dns.GetHostAddressesAsync(connection.host));
                      var binder = FSharpFunc<IPAddress[], FSharpAsync<IOscClient>>.FromConverter
                        (hostAddresses => {
                          // `TryPick` walks the addresses in DNS order and stops at the first one
                          // whose `OscUdpClient` constructor does not throw. Constructor failures
                          // are swallowed so that the next address gets tried.
                          var result = SeqModule.TryPick<IPAddress, OscUdpClient>(FSharpFunc<IPAddress, FSharpOption<OscUdpClient>>.FromConverter
                            (addr => {
                              try {
                                return FSharpOption<OscUdpClient>.Some(new OscUdpClient(addr, connection.port, (FSharpOption<bool>)null));
                              } catch (Exception) {
                                return null;
                              }
                            }), hostAddresses);
                          // `TryPick` yields None (null here) when every address failed or DNS
                          // returned none.
                          if (result != null) {
                            IOscClient udpClient = result.Value;
                            return AsyncPrimitives.MakeAsync<IOscClient>(FSharpFunc<AsyncActivation<IOscClient>, AsyncReturn>.FromConverter
                              (ctxt3 => AsyncActivation<IOscClient>.Success(ctxt3, udpClient)));
                          }
                          // This throws inside the async, so the caller of `sendOscMsgsToNetwork`
                          // sees it as a failed computation, and no messages are sent.
                          throw new ArgumentException($"OSC: Failed to connect to {connection.host}:{connection.port}");
                        });
                      return AsyncPrimitives.MakeAsync<IOscClient>(FSharpFunc<AsyncActivation<IOscClient>, AsyncReturn>.FromConverter
                        (ctxt2 => AsyncPrimitives.Bind<IOscClient, IPAddress[]>(ctxt2, addresses, binder)));
                    }));
                  // `Using` disposes of the client once the sends finish or fail, so each batch
                  // opens and closes its own client.
                  var sendAll = FSharpFunc<IOscClient, FSharpAsync<Unit>>.FromConverter(oscClient =>
                    ExtraTopLevelOperators.DefaultAsyncBuilder.Using<IOscClient, Unit>(oscClient, FSharpFunc<IOscClient, FSharpAsync<Unit>>.FromConverter
                      (client => {
                        var sends = SeqModule.Map<Tuple<double, OscMessage>, FSharpAsync<Unit>>(FSharpFunc<Tuple<double, OscMessage>, FSharpAsync<Unit>>.FromConverter
                          (tupledArg => {
                            var predelay = tupledArg.Item1;
                            var msg = tupledArg.Item2;
                            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_arg8 => {
                              // The delay is waited before each send. Because the sends run one at
                              // a time, it counts from the end of the previous send. For example,
                              // with `[(0,a);(100,b)]`, `a` goes out at once and `b` goes out
                              // about 100 ms after `a` completes.
                              var sleep = FSharpAsync.Sleep(TimeSpan.FromMilliseconds(predelay));
                              var send = FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_arg9 => {
                                var sendMessage = client.SendMessageAsync(msg);
                                return AsyncPrimitives.MakeAsync<Unit>(FSharpFunc<AsyncActivation<Unit>, AsyncReturn>.FromConverter
                                  (ctxt4 => AsyncPrimitives.Bind<Unit, Unit>(ctxt4, sendMessage, FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter
                                    (_arg12 => AsyncPrimitives.MakeAsync<Unit>(FSharpFunc<AsyncActivation<Unit>, AsyncReturn>.FromConverter
                                      (ctxt5 => AsyncActivation<Unit>.Success(ctxt5, null)))))));
                              });
                              return AsyncPrimitives.MakeAsync<Unit>(FSharpFunc<AsyncActivation<Unit>, AsyncReturn>.FromConverter
                                (ctxt3 => AsyncPrimitives.Bind<Unit, Unit>(ctxt3, sleep, send)));
                            }));
                          }), oscMsgs);
                        // `Parallel` with a maximum degree of 1 runs the sends one after another
                        // in list order. `Catch` wraps the first failure as `Choice2Of2` instead
                        // of letting it escape directly.
                        var caught = FSharpAsync.Catch<Unit[]>(FSharpAsync.Parallel<Unit>(sends, FSharpOption<int>.Some(1)));
                        var onResult = FSharpFunc<FSharpChoice<Unit[], Exception>, FSharpAsync<Unit>>.FromConverter(result => {
                          // `ExceptionDispatchInfo` rethrows the caught exception with its
                          // original stack trace, so the failure still propagates, with `Using`
                          // still disposing of the client.
                          if (result is FSharpChoice<Unit[], Exception>.Choice2Of2 error) {
                            ExceptionDispatchInfo.Capture(error.Item).Throw();
                            return AsyncPrimitives.MakeAsync<Unit>(FSharpFunc<AsyncActivation<Unit>, AsyncReturn>.FromConverter
                              (ctxt3 => AsyncActivation<Unit>.Success(ctxt3, null)));
                          }
                          return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                        });
                        return AsyncPrimitives.MakeAsync<Unit>(FSharpFunc<AsyncActivation<Unit>, AsyncReturn>.FromConverter
                          (ctxt3 => AsyncPrimitives.Bind<Unit, FSharpChoice<Unit[], Exception>>(ctxt3, caught, onResult)));
                      })));
                  return AsyncPrimitives.MakeAsync<Unit>(FSharpFunc<AsyncActivation<Unit>, AsyncReturn>.FromConverter
                    (ctxt2 => AsyncPrimitives.Bind<Unit, IOscClient>(ctxt2, clientComputation, sendAll)));
                }
              }
              return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }))));
      }));
    }

    /// <summary>
    /// Receives one message, invokes the callback, then calls itself, so the computation never
    /// completes on its own. That is why its result type can be any `A`.
    /// </summary>
    internal static FSharpAsync<A> onOscMsgReceived<A>(FSharpFunc<OscMessage, Unit> onOscMsg, FSharpMailboxProcessor<OscMessage> inbox, Unit unitVar0)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<A>(FSharpFunc<Unit, FSharpAsync<A>>.FromConverter
        (_arg3 => {
          // No timeout is passed, so each wait uses the mailbox's default timeout.
          var computation = inbox.Receive((FSharpOption<int>)null);
          var binder = FSharpFunc<OscMessage, FSharpAsync<A>>.FromConverter
            (oscMsg => {
              onOscMsg.Invoke(oscMsg);
              // The recursive call only starts after `onOscMsg` returns, so the callback is never
              // run concurrently for two messages from this mailbox.
              return onOscMsgReceived<A>(onOscMsg, inbox, null);
            });
          return AsyncPrimitives.MakeAsync<A>(FSharpFunc<AsyncActivation<A>, AsyncReturn>.FromConverter
            (ctxt => AsyncPrimitives.Bind<A, OscMessage>(ctxt, computation, binder)));}));
    }

    /// <summary>
    /// Used as a mailbox body. It fixes the never-returning receive loop's result type to `Unit`.
    /// </summary>
    internal static FSharpAsync<Unit> oscMsgMailboxBody(FSharpFunc<OscMessage, Unit> onOscMsg, FSharpMailboxProcessor<OscMessage> inbox)
    {
      return onOscMsgReceived<Unit>(onOscMsg, inbox, null);
    }

    /// <summary>
    /// Enqueues the message and completes without waiting for it to be handled.
    /// </summary>
    internal static FSharpAsync<Unit> postOscMsg(FSharpMailboxProcessor<OscMessage> oscMsgMailbox, OscMessage oscMsg)
    {
      // Wrapping the post in `Delay` means nothing is enqueued until the returned async is run,
      // and each run posts again.
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(unitVar => {
        oscMsgMailbox.Post(oscMsg);
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }));
    }

    /// <summary>
    /// Used as the patch mailbox body, and the mailbox state is owned solely by this loop.
    /// </summary>
    internal static FSharpAsync<Unit> patchMailboxBody(
      Microsoft.Extensions.Logging.ILogger ml,
      IPlatformGui gui,
      FSharpFunc<NetworkPatch, Unit> onNetworkPatchChanged,
      OscServerAgent oscServerAgent,
      FSharpMailboxProcessor<PatchMailboxMsg> inbox)
    {
      // The loop starts from `NetworkPatchModule.init()`. Because that patch is the baseline for
      // the first comparison, the OSC server agent is not told to connect until an update changes
      // the receive connection.
      return loop<Unit>(ml, gui, onNetworkPatchChanged, oscServerAgent, inbox, NetworkPatchModule.init());
    }

    /// <summary>
    /// Posts a function rather than a finished patch, so the receive connection is taken from the
    /// mailbox's state when the message is processed. A concurrent `setReceiveConnection` is
    /// therefore not overwritten.
    /// </summary>
    internal static FSharpAsync<Unit> setSendConnection(FSharpMailboxProcessor<PatchMailboxMsg> patchMailbox, OscConnection sendConnection)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(unitVar => {
        // Only the send connection changes, so `loop` sees an equal receive connection and does
        // not touch the OSC server.
        patchMailbox.Post(PatchMailboxMsg.NewUpdatePatch(FSharpFunc<NetworkPatch, NetworkPatch>.FromConverter
          (patch => new NetworkPatch(sendConnection, patch.receiveConnection))));
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }));
    }

    /// <summary>
    /// This mirrors `setSendConnection`: it keeps whatever send connection the mailbox holds when
    /// the message is handled.
    /// </summary>
    internal static FSharpAsync<Unit> setReceiveConnection(FSharpMailboxProcessor<PatchMailboxMsg> patchMailbox, OscConnection receiveConnection)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(unitVar => {
        patchMailbox.Post(PatchMailboxMsg.NewUpdatePatch(FSharpFunc<NetworkPatch, NetworkPatch>.FromConverter
          (patch => new NetworkPatch(patch.sendConnection, receiveConnection))));
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }));
    }

    /// <summary>
    /// Replaces both connections at once, ignoring the current state. The server is reconnected
    /// only if the new receive connection differs.
    /// </summary>
    internal static FSharpAsync<Unit> setPatch(FSharpMailboxProcessor<PatchMailboxMsg> patchMailbox, NetworkPatch newPatch)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(unitVar => {
        patchMailbox.Post(PatchMailboxMsg.NewUpdatePatch(FSharpFunc<NetworkPatch, NetworkPatch>.FromConverter(_arg1 => newPatch)));
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }));
    }

    /// <summary>
    /// Returns the patch as held by the loop at the moment this request is dequeued, after all
    /// earlier posted updates.
    /// </summary>
    internal static FSharpAsync<NetworkPatch> getPatch(FSharpMailboxProcessor<PatchMailboxMsg> patchMailbox)
    {
      return patchMailbox.PostAndAsyncReply<NetworkPatch>(FSharpFunc<FSharpAsyncReplyChannel<NetworkPatch>, PatchMailboxMsg>.FromConverter
        (Item => PatchMailboxMsg.NewGetPatch(Item)), null);
    }

    /// <summary>
    /// A two-case message type for the patch mailbox. `UpdatePatch` carries a function from the old
    /// patch to the new one, and `GetPatch` carries the channel the current patch is sent back on.
    /// </summary>
    internal abstract class PatchMailboxMsg
    {
      internal PatchMailboxMsg()
      {
      }

      internal static PatchMailboxMsg NewUpdatePatch(FSharpFunc<NetworkPatch, NetworkPatch> item)
      {
        return (PatchMailboxMsg)new PatchMailboxMsg.UpdatePatch(item);
      }

      internal bool IsUpdatePatch
      {
        get
        {
          return this is PatchMailboxMsg.UpdatePatch;
        }
      }

      internal static PatchMailboxMsg NewGetPatch(FSharpAsyncReplyChannel<NetworkPatch> item)
      {
        return (PatchMailboxMsg)new PatchMailboxMsg.GetPatch(item);
      }

      internal bool IsGetPatch
      {
        get
        {
          return this is PatchMailboxMsg.GetPatch;
        }
      }

      /// <summary>
      /// `UpdatePatch` is 0 and `GetPatch` is 1.
      /// </summary>
      internal int Tag
      {
        get
        {
          return this is PatchMailboxMsg.GetPatch ? 1 : 0;
        }
      }

      /// <summary>
      /// Formats the case and its field with the `%+A` structured format.
      /// </summary>
      public override string ToString()
      {
        return ExtraTopLevelOperators.PrintFormatToString<FSharpFunc<NetworkPatchApi.PatchMailboxMsg, string>>(new PrintfFormat<FSharpFunc<NetworkPatchApi.PatchMailboxMsg, string>, Unit, string, string, PatchMailboxMsg>("%+A")).Invoke(this);
      }

      internal class UpdatePatch : PatchMailboxMsg
      {
        /// <summary>
        /// Applied by `loop` to the current patch, and its result becomes the state.
        /// </summary>
        internal readonly FSharpFunc<NetworkPatch, NetworkPatch> item;

        internal UpdatePatch(FSharpFunc<NetworkPatch, NetworkPatch> item)
        {
          this.item = item;
        }

        internal FSharpFunc<NetworkPatch, NetworkPatch> Item
        {
          get
          {
            return this.item;
          }
        }
      }

      internal class GetPatch : PatchMailboxMsg
      {
        /// <summary>
        /// `loop` replies on this channel exactly once per `GetPatch`, with the patch it currently
        /// holds.
        /// </summary>
        internal readonly FSharpAsyncReplyChannel<NetworkPatch> item;

        internal GetPatch(FSharpAsyncReplyChannel<NetworkPatch> item)
        {
          this.item = item;
        }

        internal FSharpAsyncReplyChannel<NetworkPatch> Item
        {
          get
          {
            return this.item;
          }
        }
      }
    }

    internal sealed partial class ConnectionChangedBinder : FSharpFunc<bool, FSharpAsync<NetworkPatch>>
    {
      /// <summary>
      /// These fields are captured for the continuation that `loop` binds to
      /// `changeOscServerConnection`'s bool result. `patch` is the state before the update and
      /// `newPatch` the state after it. The loop continues with the patch that continuation yields.
      /// </summary>
      public Microsoft.Extensions.Logging.ILogger ml;
      public FSharpFunc<NetworkPatch, Unit> onNetworkPatchChanged;
      public NetworkPatch patch;
      public NetworkPatch newPatch;

      internal ConnectionChangedBinder(Microsoft.Extensions.Logging.ILogger ml, FSharpFunc<NetworkPatch, Unit> onNetworkPatchChanged, NetworkPatch patch, NetworkPatch newPatch)
      {
        this.ml = ml;
        this.onNetworkPatchChanged = onNetworkPatchChanged;
        this.patch = patch;
        this.newPatch = newPatch;
      }
    }

    /// <summary>
    /// Each iteration receives one message, computes the next patch, possibly waits for the server
    /// reconnection, and then recurses with the resulting patch as the new state. The next message
    /// is not dequeued until that work finishes.
    /// </summary>
    internal static FSharpAsync<A> loop<A>(
      Microsoft.Extensions.Logging.ILogger ml, 
      IPlatformGui gui, 
      FSharpFunc<NetworkPatch, Unit> onNetworkPatchChanged, 
      OscServerAgent oscServerAgent,
      FSharpMailboxProcessor<PatchMailboxMsg> inbox, 
      NetworkPatch patch)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<A>(FSharpFunc<Unit, FSharpAsync<A>>.FromConverter
        (_arg4 => {
          var computation = inbox.Receive((FSharpOption<int>)null);
          var binder = FSharpFunc<PatchMailboxMsg, FSharpAsync<A>>.FromConverter
            (msg => {
              NetworkPatch patch_;
              // A `GetPatch` never alters state. `patch_` is the same object, so the
              // receive-connection comparison below takes the fast path.
              if (msg.IsGetPatch) {
                ((PatchMailboxMsg.GetPatch)msg).item.Reply(patch);
                patch_ = patch;
              } else {
                // The update function runs on the loop itself, with the latest state, which keeps
                // read-modify-write updates serialized.
                patch_ = ((PatchMailboxMsg.UpdatePatch)msg).item.Invoke(patch);
              }
              // Receive connections are compared with `Equals`. If they are equal, the new patch
              // is passed straight on with no server work, even when the send connection changed.
              var patchComputation = patch.receiveConnection.Equals(patch_.receiveConnection) ? 
                AsyncPrimitives.MakeAsync<NetworkPatch>(
                  FSharpFunc<AsyncActivation<NetworkPatch>, AsyncReturn>.FromConverter
                  (ctxt2 => AsyncActivation<NetworkPatch>.Success(ctxt2, patch_))) : 
                ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<NetworkPatch>(FSharpFunc<Unit, FSharpAsync<NetworkPatch>>.FromConverter(_arg1 => {
                  // The server is pointed at the new receive connection, and a failure is handled
                  // inside `changeOscServerConnection` rather than here.
                  var changed = changeOscServerConnection(ml, gui, patch_.receiveConnection, oscServerAgent);
                  var onChanged = new ConnectionChangedBinder(ml, onNetworkPatchChanged, patch, patch_);
                  return AsyncPrimitives.MakeAsync<NetworkPatch>(FSharpFunc<AsyncActivation<NetworkPatch>, AsyncReturn>.FromConverter
                    (ctxt2 => AsyncPrimitives.Bind<NetworkPatch, bool>(ctxt2, changed, onChanged)));
                }));
              // Whichever branch was taken, the patch it produces is the state for the next
              // iteration, so `ConnectionChangedBinder` decides the state after a
              // receive-connection change.
              return AsyncPrimitives.MakeAsync<A>(
                FSharpFunc<AsyncActivation<A>, AsyncReturn>.FromConverter
                (ctxt => AsyncPrimitives.Bind<A, NetworkPatch>(ctxt, patchComputation,
                  FSharpFunc<NetworkPatch, FSharpAsync<A>>.FromConverter
                  (newPatch => loop<A>(ml, gui, onNetworkPatchChanged, oscServerAgent, inbox, newPatch)))));
            });
          return AsyncPrimitives.MakeAsync<A>(
            FSharpFunc<AsyncActivation<A>, AsyncReturn>.FromConverter
            (ctxt => AsyncPrimitives.Bind<A, PatchMailboxMsg>(ctxt, computation, binder)));}));
    }
  }
}
