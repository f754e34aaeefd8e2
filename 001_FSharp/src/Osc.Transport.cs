/*
 * Adapts the .NET TcpClient, TcpListener and UdpClient to the ITcpClient, ITcpListener and
 * IUdpClient interfaces, and builds the OSC UDP server and client on them. OscUdpServer keeps its
 * host, port, dispatch function, error handler and a factory that binds a UDP socket to an
 * endpoint; each received datagram is parsed as one message by fy and passed to dispatch.
 * OscUdpClient connects one UDP socket in its constructor, and each send first serialises the
 * message into a fresh MemoryStream (WriteDatagram) and then sends that buffer as a single
 * datagram (SendDatagram). Disposing either object disposes its socket when one exists.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.ExtraTopLevelOperators;

namespace FSharp
{
  public static partial class Osc
  {
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    internal sealed class TcpClientImpl : Osc.ITcpClient
    {
      /// <summary>
      /// Owned by this wrapper: disposing the wrapper disposes the client.
      /// </summary>
      internal TcpClient tcpClient;

      internal TcpClientImpl(TcpClient tcpClient)
      {
        this.tcpClient = tcpClient;
      }

      Task Osc.ITcpClient.ConnectAsync(IPAddress host, int port)
      {
        // The connect task is returned as is, so connection errors reach the caller only by
        // awaiting it.
        return this.tcpClient.ConnectAsync(host, port);
      }

      Task Osc.ITcpClient.ConnectAsync(string host, int port)
      {
        return this.tcpClient.ConnectAsync(host, port);
      }

      Stream Osc.ITcpClient.GetStream()
      {
        // TcpClient.GetStream throws on a client that is not connected, so this is only valid once
        // a connect task has completed.
        return this.tcpClient.GetStream();
      }

      void IDisposable.Dispose()
      {
        this.tcpClient.Dispose();
      }
    }

    [CompilationMapping(SourceConstructFlags.ObjectType)]
    internal sealed class TcpListenerImpl : Osc.ITcpListener
    {
      internal TcpListener tcpListener;

      internal TcpListenerImpl(TcpListener tcpListener)
      {
        this.tcpListener = tcpListener;
      }

      void Osc.ITcpListener.Start()
      {
        // TcpListener must be started before AcceptTcpClientAsync; otherwise the accept throws.
        this.tcpListener.Start();
      }

      async Task<Osc.ITcpClient> Osc.ITcpListener.AcceptTcpClientAsync()
      {
        // ConfigureAwait(false) lets the continuation run on any thread instead of returning to
        // the caller's context.
        TcpClient client = await this.tcpListener.AcceptTcpClientAsync().ConfigureAwait(false);
        // Each accepted connection gets its own wrapper, and disposing that wrapper closes the
        // connection.
        return new Osc.TcpClientImpl(client);
      }

      void IDisposable.Dispose()
      {
        this.tcpListener.Dispose();
      }
    }

    [CompilationMapping(SourceConstructFlags.ObjectType)]
    internal sealed class UdpClientImpl : Osc.IUdpClient
    {
      internal UdpClient udpClient;

      internal UdpClientImpl(UdpClient udpClient)
      {
        this.udpClient = udpClient;
      }

      void Osc.IUdpClient.Connect(string hostname, int port)
      {
        // After Connect, sends without an endpoint go to this peer, and receives only take
        // datagrams coming from it.
        this.udpClient.Connect(hostname, port);
      }

      void Osc.IUdpClient.Connect(IPEndPoint endPoint)
      {
        this.udpClient.Connect(endPoint);
      }

      Task<UdpReceiveResult> Osc.IUdpClient.ReceiveAsync()
      {
        return this.udpClient.ReceiveAsync();
      }

      Task<int> Osc.IUdpClient.SendAsync(byte[] datagram, int bytes)
      {
        // bytes is how many bytes, from the start of datagram, are sent.
        return this.udpClient.SendAsync(datagram, bytes);
      }

      void IDisposable.Dispose()
      {
        this.udpClient.Dispose();
      }
    }

    /// <summary>
    /// The error handler used when a server is given none: the error is dropped.
    /// </summary>
    [Serializable]
    internal sealed class IgnoreError : FSharpFunc<Exception, Unit>
    {
      /// <summary>
      /// Holds no state, so one shared instance is used by every server built without a handler.
      /// </summary>
      internal static readonly Osc.IgnoreError Instance = new Osc.IgnoreError();

      [DebuggerNonUserCode]
      internal IgnoreError()
      {
      }

      public override Unit Invoke(Exception e)
      {
        // null is F#'s unit value at run time.
        return null;
      }
    }

    /// <summary>
    /// Binds a UDP socket to the server's endpoint.
    /// </summary>
    [Serializable]
    internal sealed class MakeUdpClient : FSharpFunc<IPEndPoint, Osc.IUdpClient>
    {
      internal static readonly Osc.MakeUdpClient Instance = new Osc.MakeUdpClient();

      [DebuggerNonUserCode]
      internal MakeUdpClient()
      {
      }

      public override Osc.IUdpClient Invoke(IPEndPoint endPoint)
      {
        // new UdpClient(endPoint) binds at once, so a port already in use fails when this factory
        // is called, not at the first receive.
        return new Osc.UdpClientImpl(new UdpClient(endPoint));
      }
    }

    /// <summary>
    /// One datagram holds one message: it is parsed from its own buffer and handed to the
    /// server's dispatch.
    /// </summary>
    [Serializable]
    internal sealed class fy : FSharpFunc<UdpReceiveResult, FSharpAsync<Unit>>
    {
      public Osc.OscUdpServer @this;

      [DebuggerNonUserCode]
      internal fy(Osc.OscUdpServer @this)
      {
        this.@this = @this;
      }

      public override FSharpAsync<Unit> Invoke(UdpReceiveResult result)
      {
        // The parse is delayed, so a short or malformed datagram surfaces as a failure of the
        // returned async, not as an exception from Invoke.
        FSharpAsync<Osc.OscMessage> computation = Osc.parseOscMessageAsync(new MemoryStream(result.Buffer));
        // Bind runs the parse first and then dispatch on the parsed message, within the same
        // async.
        return DefaultAsyncBuilder.Bind<Osc.OscMessage, Unit>(computation, this.@this.dispatch);
      }
    }

    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class OscUdpServer : IDisposable, Osc.IOscServer
    {
      internal IPAddress host;
      internal int port;
      /// <summary>
      /// Called once per parsed message; the async it returns decides when handling of that message
      /// is done.
      /// </summary>
      internal FSharpFunc<Osc.OscMessage, FSharpAsync<Unit>> dispatch;
      /// <summary>
      /// Set to MakeUdpClient.Instance by the constructor.
      /// </summary>
      internal FSharpFunc<IPEndPoint, Osc.IUdpClient> makeUdpClient;
      /// <summary>
      /// The error handler of the message loop.
      /// </summary>
      internal FSharpFunc<Exception, Unit> ma;
      /// <summary>
      /// null (None) until a socket is stored; Dispose disposes it only when it holds one.
      /// </summary>
      internal FSharpOption<Osc.IUdpClient> udpClient;
      /// <summary>
      /// Makes a second Dispose do nothing.
      /// </summary>
      internal bool disposed;

      /// <summary>
      /// Receives datagrams on host:port once run and hands each message to dispatch; errors of the
      /// message loop go to onError (dropped when it is None).
      /// </summary>
      public OscUdpServer(IPAddress host, int port, FSharpFunc<Osc.OscMessage, FSharpAsync<Unit>> dispatch, [OptionalArgument] FSharpOption<FSharpFunc<Exception, Unit>> onError)
      {
        this.host = host;
        this.port = port;
        this.dispatch = dispatch;
        this.makeUdpClient = Osc.MakeUdpClient.Instance;
        // A missing optional argument arrives as null, since F# represents None as null; the
        // handler then falls back to dropping errors.
        this.ma = onError == null ? Osc.IgnoreError.Instance : onError.Value;
        this.udpClient = null;
      }

      internal FSharpAsync<Unit> ReadAndProcessMessage(Osc.IUdpClient udpClient)
      {
        return DefaultAsyncBuilder.Delay<Unit>(new Osc.ga(this, udpClient));
      }

      internal FSharpAsync<Unit> MessageLoop(Osc.IUdpClient udpClient)
      {
        return DefaultAsyncBuilder.Delay<Unit>(new Osc.gg(this, udpClient));
      }

      /// <summary>
      /// Binds the socket and runs the message loop; a second listen on the same server fails.
      /// </summary>
      public FSharpAsync<Unit> ListenAsync()
      {
        return DefaultAsyncBuilder.Delay<Unit>(new Osc.gq(this));
      }

      public IDisposable Run()
      {
        // Start runs the listen in the background and returns at once, with no cancellation token
        // given; the returned object is the server, so disposing it is how the caller stops it.
        FSharpAsync.Start(AsyncPrimitives.MakeAsync<Unit>(new Osc.gj(this.ListenAsync())), null);
        return this;
      }

      public void RunSynchronously()
      {
        // Blocks the calling thread until the listen ends; an exception that leaves the listen
        // async is rethrown here.
        FSharpAsync.RunSynchronously<Unit>(this.ListenAsync(), null, null);
      }

      public void Dispose()
      {
        // A repeated Dispose returns at once, so the socket is disposed at most once.
        if (this.disposed)
        {
          return;
        }
        // Closing the socket is what ends the receive loop.
        if (this.udpClient != null)
        {
          this.udpClient.Value.Dispose();
        }
        this.disposed = true;
      }
    }

    [Serializable]
    internal sealed class SendDatagram : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Osc.OscUdpClient @this;
      public MemoryStream tmpStream;

      [DebuggerNonUserCode]
      internal SendDatagram(Osc.OscUdpClient @this, MemoryStream tmpStream)
      {
        this.@this = @this;
        this.tmpStream = tmpStream;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // ToArray copies only the bytes written, not the stream's spare capacity.
        byte[] datagram = this.tmpStream.ToArray();
        // The sent byte count is dropped; a failed send faults the task and so fails the returned
        // async.
        return FSharpAsync.Ignore<int>(FSharpAsync.AwaitTask<int>(this.@this.udpClient.SendAsync(datagram, datagram.Length)));
      }
    }

    [Serializable]
    internal sealed class WriteDatagram : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Osc.OscUdpClient @this;
      public Osc.OscMessage msg;

      [DebuggerNonUserCode]
      internal WriteDatagram(Osc.OscUdpClient @this, Osc.OscMessage msg)
      {
        this.@this = @this;
        this.msg = msg;
      }

      /// <summary>
      /// The whole message is written to a buffer first and then sent as one datagram.
      /// </summary>
      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // A new buffer for each send, so concurrent sends on one client never share a buffer.
        MemoryStream tmpStream = new MemoryStream();
        // Bind orders the steps: the buffer is read for sending only after the whole message has
        // been written into it.
        return DefaultAsyncBuilder.Bind<Unit, Unit>(Osc.writeOscMessageAsync(tmpStream, this.msg), new Osc.SendDatagram(this.@this, tmpStream));
      }
    }

    [CompilationMapping(SourceConstructFlags.ObjectType)]
    [Serializable]
    public class OscUdpClient : IDisposable, Osc.IOscClient
    {
      /// <summary>
      /// Connected once in the constructor and used for every send.
      /// </summary>
      internal Osc.IUdpClient udpClient;

      /// <summary>
      /// Sends each message as one datagram to host:port; enableBroadcast (default false) allows a
      /// broadcast address.
      /// </summary>
      public OscUdpClient(IPAddress host, int port, [OptionalArgument] FSharpOption<bool> enableBroadcast)
      {
        // The socket is made for the host's address family, so an IPv6 host gets an IPv6 socket;
        // no local port is named, so the system chooses one.
        UdpClient client = new UdpClient(host.AddressFamily);
        // A missing option is null, so broadcast stays off unless Some true is passed.
        client.EnableBroadcast = enableBroadcast != null && enableBroadcast.Value;
        this.udpClient = new Osc.UdpClientImpl(client);
        // Connecting here fixes the destination, so a send needs no endpoint; an address that
        // cannot be used fails the constructor.
        this.udpClient.Connect(new IPEndPoint(host, port));
      }

      public FSharpAsync<Unit> SendMessageAsync(Osc.OscMessage msg)
      {
        // Nothing is written or sent until the returned async is started, and each start sends the
        // message again.
        return DefaultAsyncBuilder.Delay<Unit>(new Osc.WriteDatagram(this, msg));
      }

      FSharpAsync<Unit> Osc.IOscClient.SendMessageAsync(Osc.OscMessage msg)
      {
        return this.SendMessageAsync(msg);
      }

      void IDisposable.Dispose()
      {
        this.udpClient.Dispose();
      }
    }
  }
}
