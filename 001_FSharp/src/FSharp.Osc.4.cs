/*
 * Builds, as F# async closure objects, the listening loop of a UDP OSC server and the connect and
 * send paths of a TCP OSC client. Starting the server checks that no UDP client is stored yet,
 * then creates one for the server's host and port, stores it, and runs a message loop. That loop
 * repeats a receive-and-process step until an exception ends it, and the exception then goes to a
 * handler. Each closure keeps the values it needs in public fields, and Bind, TryWith and
 * MakeAsync chain the closures, so nothing runs until the resulting async is started. OscTcpClient
 * wraps an ITcpClient with a frame scheme and a cancellation source and disposes both once.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Collections.Concurrent;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Quotations;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

namespace FSharp
{
  public static partial class Osc
  {
    /// <summary>
    /// Async step that runs computation, a pending UDP receive, and passes its result to binder; ga
    /// uses it to feed each datagram to the fy continuation.
    /// </summary>
    [Serializable]
    internal sealed class fz : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<UdpReceiveResult> computation;
    
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<UdpReceiveResult, FSharpAsync<Unit>> binder;
    
      [DebuggerNonUserCode]
      internal fz(FSharpAsync<UdpReceiveResult> computation, FSharpFunc<UdpReceiveResult, FSharpAsync<Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }
    
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        return AsyncPrimitives.Bind<Unit, UdpReceiveResult>(ctxt, this.computation, this.binder);
      }
    }
    
    /// <summary>
    /// Body of one receive-and-process step for the server: it starts a receive on udpClient and
    /// binds the received datagram to fy with the same server.
    /// </summary>
    [Serializable]
    internal sealed class ga : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Osc.OscUdpServer @this;
      public Osc.IUdpClient udpClient;
      [DebuggerNonUserCode]
      internal ga(Osc.OscUdpServer @this, Osc.IUdpClient udpClient)
      {
        this.@this = @this;
        this.udpClient = udpClient;
      }
    
      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // ReceiveAsync is called inside Invoke, so each run of this step issues one new receive.
        FSharpAsync<UdpReceiveResult> computation = FSharpAsync.AwaitTask<UdpReceiveResult>(this.udpClient.ReceiveAsync());
        FSharpFunc<UdpReceiveResult, FSharpAsync<Unit>> binder = (FSharpFunc<UdpReceiveResult, FSharpAsync<Unit>>) new Osc.fy(this.@this);
        return AsyncPrimitives.MakeAsync<Unit>((FSharpFunc<AsyncActivation<Unit>, AsyncReturn>) new Osc.fz(computation, binder));
      }
    }
    
    /// <summary>
    /// Loop condition for the message loop; Invoke returns true on every call, so the While in gd
    /// stops only when its body throws.
    /// </summary>
    [Serializable]
    internal sealed class gb : FSharpFunc<Unit, bool>
    {
      /// <summary>
      /// Shared instance created by the static constructor; the closure has no state, so one
      /// instance serves every loop.
      /// </summary>
      internal static readonly Osc.gb Instance;
      [DebuggerNonUserCode]
      internal gb()
      {
      }
    
      public override bool Invoke(Unit unitVar)
      {
        return true;
      }
    
      static gb()
      {
        Osc.gb.Instance = new Osc.gb();
      }
    }
    
    /// <summary>
    /// Loop body: each iteration asks the server for a fresh ReadAndProcessMessage async over the
    /// same udpClient.
    /// </summary>
    [Serializable]
    internal sealed class gc : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Osc.OscUdpServer @this;
      public Osc.IUdpClient udpClient;
      [DebuggerNonUserCode]
      internal gc(Osc.OscUdpServer @this, Osc.IUdpClient udpClient)
      {
        this.@this = @this;
        this.udpClient = udpClient;
      }
    
      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        return this.@this.ReadAndProcessMessage(this.udpClient);
      }
    }
    
    /// <summary>
    /// Wraps gc in Delay and a While on gb, giving an endless receive loop; Delay makes each
    /// iteration build its async only when that iteration starts.
    /// </summary>
    [Serializable]
    internal sealed class gd : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Osc.OscUdpServer @this;
      public Osc.IUdpClient udpClient;
      [DebuggerNonUserCode]
      internal gd(Osc.OscUdpServer @this, Osc.IUdpClient udpClient)
      {
        this.@this = @this;
        this.udpClient = udpClient;
      }
    
      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        return DefaultAsyncBuilder.While((FSharpFunc<Unit, bool>) Osc.gb.Instance, DefaultAsyncBuilder.Delay<Unit>((FSharpFunc<Unit, FSharpAsync<Unit>>) new Osc.gc(this.@this, this.udpClient)));
      }
    }
    
    /// <summary>
    /// Exception handler for the message loop; it returns Some for every exception, so TryWith
    /// treats each one as handled and continues with the async from kh instead of rethrowing.
    /// </summary>
    [Serializable]
    internal sealed class ge : FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>
    {
      public Osc.OscUdpServer @this;
      [DebuggerNonUserCode]
      internal ge(Osc.OscUdpServer @this)
      {
        this.@this = @this;
      }
    
      public override FSharpOption<FSharpAsync<Unit>> Invoke(Exception edi)
      {
        return FSharpOption<FSharpAsync<Unit>>.Some(Osc.kh(this.@this, edi));
      }
    }
    
    /// <summary>
    /// Runs computation under TryWith with ge as the handler, so an exception from any iteration
    /// ends the loop and is passed to kh together with the server.
    /// </summary>
    [Serializable]
    internal sealed class gf : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      public Osc.OscUdpServer @this;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      [DebuggerNonUserCode]
      internal gf(Osc.OscUdpServer @this, FSharpAsync<Unit> computation)
      {
        this.@this = @this;
        this.computation = computation;
      }
    
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        return AsyncPrimitives.TryWith<Unit>(ctxt, this.computation, (FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>) new Osc.ge(this.@this));
      }
    }
    
    /// <summary>
    /// Builds the guarded message loop for a given server and client: gd supplies the delayed
    /// endless loop, and gf wraps it in the exception handler.
    /// </summary>
    [Serializable]
    internal sealed class gg : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Osc.OscUdpServer @this;
      public Osc.IUdpClient udpClient;
      [DebuggerNonUserCode]
      internal gg(Osc.OscUdpServer @this, Osc.IUdpClient udpClient)
      {
        this.@this = @this;
        this.udpClient = udpClient;
      }
    
      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        FSharpAsync<Unit> computation = DefaultAsyncBuilder.Delay<Unit>((FSharpFunc<Unit, FSharpAsync<Unit>>) new Osc.gd(this.@this, this.udpClient));
        return AsyncPrimitives.MakeAsync<Unit>((FSharpFunc<AsyncActivation<Unit>, AsyncReturn>) new Osc.gf(this.@this, computation));
      }
    }
    
    /// <summary>
    /// Handler body that passes the caught exception e to the server's ma callback and then
    /// completes with unit.
    /// </summary>
    [Serializable]
    internal sealed class gh : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Osc.OscUdpServer @this;
      public Exception e;
      [DebuggerNonUserCode]
      internal gh(Osc.OscUdpServer @this, Exception e)
      {
        this.@this = @this;
        this.e = e;
      }
    
      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // The callback runs inside Invoke, so it fires when this delayed step is entered, before
        // Zero is returned.
        this.@this.ma.Invoke(this.e);
        return DefaultAsyncBuilder.Zero();
      }
    }
    
    /// <summary>
    /// Stateless exception handler that returns Some with ki's async for every exception, so
    /// TryWith never rethrows.
    /// </summary>
    [Serializable]
    internal sealed class gi : FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>
    {
      internal static readonly Osc.gi Instance;
      [DebuggerNonUserCode]
      internal gi()
      {
      }
    
      public override FSharpOption<FSharpAsync<Unit>> Invoke(Exception edi)
      {
        return FSharpOption<FSharpAsync<Unit>>.Some(Osc.ki(edi));
      }
    
      static gi()
      {
        Osc.gi.Instance = new Osc.gi();
      }
    }
    
    /// <summary>
    /// Runs computation under TryWith with gi, so exceptions from it are handled by ki.
    /// </summary>
    [Serializable]
    internal sealed class gj : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
    
      [DebuggerNonUserCode]
      internal gj(FSharpAsync<Unit> computation)
      {
        this.computation = computation;
      }
    
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        return AsyncPrimitives.TryWith<Unit>(ctxt, this.computation, (FSharpFunc<Exception, FSharpOption<FSharpAsync<Unit>>>) Osc.gi.Instance);
      }
    }
    
    /// <summary>
    /// Primitive async that completes at once with unit on the given activation; a single shared
    /// instance is used.
    /// </summary>
    [Serializable]
    internal sealed class gk : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      internal static readonly Osc.gk Instance;
      [DebuggerNonUserCode]
      internal gk()
      {
      }
    
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        // F# represents the unit value as null, which is why null is passed as the success result.
        return ctxt.OnSuccess((Unit) null);
      }
    
      static gk()
      {
        Osc.gk.Instance = new Osc.gk();
      }
    }
    
    /// <summary>
    /// Continuation that ignores its unit argument and returns the immediate-unit async from gk; gn
    /// uses it after the message loop.
    /// </summary>
    [Serializable]
    internal sealed class gl : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      internal static readonly Osc.gl Instance;
      [DebuggerNonUserCode]
      internal gl()
      {
      }
    
      public override FSharpAsync<Unit> Invoke(Unit _arg6)
      {
        return AsyncPrimitives.MakeAsync<Unit>((FSharpFunc<AsyncActivation<Unit>, AsyncReturn>) Osc.gk.Instance);
      }
    
      static gl()
      {
        Osc.gl.Instance = new Osc.gl();
      }
    }
    
    /// <summary>
    /// Runs computation and then passes its unit result to binder, letting gn chain the message
    /// loop with gl.
    /// </summary>
    [Serializable]
    internal sealed class gm : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
    
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
    
      [DebuggerNonUserCode]
      internal gm(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }
    
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
      }
    }
    
    /// <summary>
    /// Start step of the server, reached only after gq's check has passed.
    /// </summary>
    [Serializable]
    internal sealed class gn : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Osc.OscUdpServer @this;
      [DebuggerNonUserCode]
      internal gn(Osc.OscUdpServer @this)
      {
        this.@this = @this;
      }
    
      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // host and port are read from the server when this step runs, so the endpoint reflects
        // their values at start time.
        IPEndPoint anyLocalClient = new IPEndPoint(this.@this.host, this.@this.port);
        // makeUdpClient decides how the client is created for this endpoint, so the server works
        // with any IUdpClient the factory returns.
        Osc.IUdpClient udpClient = this.@this.makeUdpClient.Invoke(anyLocalClient);
        // gq checks this stored Some. It is set before the loop starts, so a second start while
        // this one is running throws.
        this.@this.udpClient = FSharpOption<Osc.IUdpClient>.Some(udpClient);
        // MessageLoop gets the new client directly rather than reading the stored field again.
        FSharpAsync<Unit> computation1 = this.@this.MessageLoop(udpClient);
        FSharpFunc<Unit, FSharpAsync<Unit>> part2 = Osc.gl.Instance;
        return AsyncPrimitives.MakeAsync<Unit>((FSharpFunc<AsyncActivation<Unit>, AsyncReturn>) new Osc.gm(computation1, part2));
      }
    }
    
    /// <summary>
    /// Continuation that ignores its argument and returns the computation2 it was built with.
    /// </summary>
    [Serializable]
    internal sealed class go : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation2;
    
      [DebuggerNonUserCode]
      internal go(FSharpAsync<Unit> computation2)
      {
        this.computation2 = computation2;
      }
    
      public override FSharpAsync<Unit> Invoke(Unit unitVar0)
      {
        return this.computation2;
      }
    }
    
    /// <summary>
    /// Runs computation1 and then the async returned by part2; gq uses it to place the start step
    /// after the guard.
    /// </summary>
    [Serializable]
    internal sealed class gp : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation1;
    
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> part2;
    
      [DebuggerNonUserCode]
      internal gp(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
      {
        this.computation1 = computation1;
        this.part2 = part2;
      }
    
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation1, this.part2);
      }
    }
    
    /// <summary>
    /// Entry step for starting the server; its check and the later storing of the client in gn let
    /// the server listen only once.
    /// </summary>
    [Serializable]
    internal sealed class gq : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Osc.OscUdpServer @this;
      [DebuggerNonUserCode]
      internal gq(Osc.OscUdpServer @this)
      {
        this.@this = @this;
      }
    
      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        FSharpAsync<Unit> _arg2;
    
        // F# represents None as null, so a non-null field means a client is already stored from an
        // earlier start.
        if (this.@this.udpClient != null)
          throw new IOException("Server already listening");

        // The guard yields an empty async so it can be bound in front of the delayed start step.
        _arg2 = DefaultAsyncBuilder.Zero();
    
        FSharpAsync<Unit> computation1 = _arg2;
        // Delay keeps gn from creating the client until the bound sequence reaches it.
        FSharpAsync<Unit> computation2 = DefaultAsyncBuilder.Delay<Unit>((FSharpFunc<Unit, FSharpAsync<Unit>>) new Osc.gn(this.@this));
        FSharpFunc<Unit, FSharpAsync<Unit>> part2 = (FSharpFunc<Unit, FSharpAsync<Unit>>) new Osc.go(computation2);
        return AsyncPrimitives.MakeAsync<Unit>((FSharpFunc<AsyncActivation<Unit>, AsyncReturn>) new Osc.gp(computation1, part2));
      }
    }
    
    /// <summary>
    /// TCP OSC client that sends messages over an ITcpClient, using the frame scheme chosen at
    /// construction.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class OscTcpClient : IDisposable, Osc.IOscClient
    {
      /// <summary>
      /// Owned by this object and disposed by Dispose.
      /// </summary>
      internal Osc.ITcpClient tcpClient;
      /// <summary>
      /// Created in the constructor and disposed together with the client.
      /// </summary>
      internal CancellationTokenSource cts;
      /// <summary>
      /// Set only by Dispose, after both resources are released.
      /// </summary>
      internal bool disposed;
      /// <summary>
      /// Frame scheme for outgoing messages, fixed for the client's lifetime.
      /// </summary>
      internal Osc.FrameScheme mj;

      /// <summary>
      /// Internal constructor that takes an already created ITcpClient; gu and the public
      /// constructor both use it.
      /// </summary>
      internal OscTcpClient(Osc.ITcpClient tcpClient, [OptionalArgument] FSharpOption<Osc.FrameScheme> frameScheme)
      {
        this.tcpClient = tcpClient;
        this.cts = new CancellationTokenSource();
        // Without a scheme, messages go out size-prefixed (OSC 1.0).
        this.mj = frameScheme == null ? Osc.FrameScheme.Osc1_0 : frameScheme.Value;
      }

      /// <summary>
      /// Connects to host and port before returning, so messages can be sent at once.
      /// </summary>
      public OscTcpClient(string host, int port, [OptionalArgument] FSharpOption<Osc.FrameScheme> frameScheme)
        : this(new Osc.TcpClientImpl(new TcpClient(host, port)), frameScheme)
      {
      }
    
      /// <summary>
      /// Connects the existing tcpClient to an address. Delay means the connect is issued only when
      /// the returned async runs, and each run calls ConnectAsync again.
      /// </summary>
      public FSharpAsync<Unit> ConnectAsync(IPAddress host, int port)
      {
        return DefaultAsyncBuilder.Delay<Unit>((FSharpFunc<Unit, FSharpAsync<Unit>>) new Osc.gr(this, host, port));
      }
    
      /// <summary>
      /// Same as the address overload, but passes a host name to the ITcpClient.
      /// </summary>
      public FSharpAsync<Unit> ConnectAsync(string host, int port)
      {
        return DefaultAsyncBuilder.Delay<Unit>((FSharpFunc<Unit, FSharpAsync<Unit>>) new Osc.gs(this, host, port));
      }

      /// <summary>
      /// Returns an async that, when run, invokes ConnectToAddress with host, port and frameScheme
      /// to produce the client.
      /// </summary>
      public static FSharpAsync<Osc.OscTcpClient> ConnectAsync<d>(IPAddress host, int port, [OptionalArgument] FSharpOption<Osc.FrameScheme> frameScheme, [OptionalArgument] FSharpOption<d> onError)
      {
        return DefaultAsyncBuilder.Delay<Osc.OscTcpClient>((FSharpFunc<Unit, FSharpAsync<Osc.OscTcpClient>>) new Osc.ConnectToAddress(host, port, frameScheme));
      }

      /// <summary>
      /// Host-name variant, built on ConnectToHost in the same way.
      /// </summary>
      public static FSharpAsync<Osc.OscTcpClient> ConnectAsync<c>(string host, int port, [OptionalArgument] FSharpOption<Osc.FrameScheme> frameScheme, [OptionalArgument] FSharpOption<c> onError)
      {
        return DefaultAsyncBuilder.Delay<Osc.OscTcpClient>((FSharpFunc<Unit, FSharpAsync<Osc.OscTcpClient>>) new Osc.ConnectToHost(host, port, frameScheme));
      }

      /// <summary>
      /// Blocks the calling thread until ConnectAsync finishes; the null options mean no timeout
      /// override and the default cancellation token.
      /// </summary>
      public static Osc.OscTcpClient Connect<b>(IPAddress host, int port, [OptionalArgument] FSharpOption<Osc.FrameScheme> frameScheme, [OptionalArgument] FSharpOption<b> onError)
      {
        return FSharpAsync.RunSynchronously<Osc.OscTcpClient>(Osc.OscTcpClient.ConnectAsync<b>(host, port, frameScheme, onError), (FSharpOption<int>) null, (FSharpOption<CancellationToken>) null);
      }

      /// <summary>
      /// Host-name variant of the blocking connect, with the same defaults.
      /// </summary>
      public static Osc.OscTcpClient Connect<a>(string host, int port, [OptionalArgument] FSharpOption<Osc.FrameScheme> frameScheme, [OptionalArgument] FSharpOption<a> onError)
      {
        return FSharpAsync.RunSynchronously<Osc.OscTcpClient>(Osc.OscTcpClient.ConnectAsync<a>(host, port, frameScheme, onError), (FSharpOption<int>) null, (FSharpOption<CancellationToken>) null);
      }

      /// <summary>
      /// Delayed, so nothing is sent until the async runs; at that point it hands this client and
      /// msg to SendMessage.
      /// </summary>
      public FSharpAsync<Unit> SendMessageAsync(OscMessage msg)
      {
        return DefaultAsyncBuilder.Delay<Unit>((FSharpFunc<Unit, FSharpAsync<Unit>>) new Osc.SendMessage(this, msg));
      }
    
      /// <summary>
      /// The interface member forwards to the public method, so both paths behave the same.
      /// </summary>
      FSharpAsync<Unit> Osc.IOscClient.SendMessageAsync(OscMessage msg)
      {
        Osc.OscTcpClient _this = this;
        return _this.SendMessageAsync(msg);
      }
    
      void IDisposable.Dispose()
      {
        // Dispose returns early once disposed is set, so cts and tcpClient are disposed once.
        if (this.disposed)
          return;
    
        this.cts.Dispose();
        this.tcpClient.Dispose();
        this.disposed = true;
      }
    }

    /// <summary>
    /// Async body of ConnectAsync with an IPAddress; it awaits the task returned by the wrapped
    /// client.
    /// </summary>
    [Serializable]
    internal sealed class gr : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Osc.OscTcpClient @this;
      public IPAddress host;
      public int port;
      [DebuggerNonUserCode]
      internal gr(Osc.OscTcpClient @this, IPAddress host, int port)
      {
        this.@this = @this;
        this.host = host;
        this.port = port;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        return FSharpAsync.AwaitTask(this.@this.tcpClient.ConnectAsync(this.host, this.port));
      }
    }

    /// <summary>
    /// Async body of ConnectAsync with a host name; it awaits the task returned by the wrapped
    /// client.
    /// </summary>
    [Serializable]
    internal sealed class gs : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Osc.OscTcpClient @this;
      public string host;
      public int port;
      [DebuggerNonUserCode]
      internal gs(Osc.OscTcpClient @this, string host, int port)
      {
        this.@this = @this;
        this.host = host;
        this.port = port;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        return FSharpAsync.AwaitTask(this.@this.tcpClient.ConnectAsync(this.host, this.port));
      }
    }

    /// <summary>
    /// Async step that completes at once with the stored client as its result.
    /// </summary>
    [Serializable]
    internal sealed class gt : FSharpFunc<AsyncActivation<Osc.OscTcpClient>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Osc.OscTcpClient value;

      [DebuggerNonUserCode]
      internal gt(Osc.OscTcpClient value)
      {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<Osc.OscTcpClient> ctxt)
      {
        return ctxt.OnSuccess(this.value);
      }
    }

    /// <summary>
    /// Closure that wraps an ITcpClient in a new OscTcpClient and returns it as the async's result.
    /// </summary>
    [Serializable]
    internal sealed class gu : FSharpFunc<Unit, FSharpAsync<Osc.OscTcpClient>>
    {
      public FSharpOption<Osc.FrameScheme> frameScheme;
      public Osc.ITcpClient tcpClient;

      [DebuggerNonUserCode]
      internal gu(FSharpOption<Osc.FrameScheme> frameScheme, Osc.ITcpClient tcpClient)
      {
        this.frameScheme = frameScheme;
        this.tcpClient = tcpClient;
      }

      public override FSharpAsync<Osc.OscTcpClient> Invoke(Unit _arg1)
      {
        // The client is built when Invoke runs, so a frameScheme of None here becomes Osc1_0
        // through the constructor.
        Osc.OscTcpClient value = new Osc.OscTcpClient(this.tcpClient, this.frameScheme);
        return AsyncPrimitives.MakeAsync<Osc.OscTcpClient>((FSharpFunc<AsyncActivation<Osc.OscTcpClient>, AsyncReturn>) new Osc.gt(value));
      }
    }
  }
}
