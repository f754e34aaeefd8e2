/*
 * Tests the OSC library from C#. It round-trips a message holding each atom kind through the
 * stream writer and parser, sends over TCP in both framings and over UDP, and parses a stream that
 * yields one byte per read. It also checks that the TCP server closes finished connections and
 * ends its loop, and that malformed input is refused. Received messages go through Collector,
 * whose dispatch function puts them in a blocking queue that Take reads with a five-second limit.
 * F# async computations run synchronously with the same limit through Run.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;
using static FSharp.Osc;

namespace OscLibraryTests
{
  public class OscTests
  {
    static readonly TimeSpan Timeout = TimeSpan.FromSeconds(5);

    /// <summary>
    /// The limit is given in milliseconds; a computation that runs over throws instead of hanging
    /// the test.
    /// </summary>
    static T Run<T>(FSharpAsync<T> computation) =>
      FSharpAsync.RunSynchronously(computation, FSharpOption<int>.Some((int)Timeout.TotalMilliseconds), null);

    static OscMessage Message(string address, params OscAtom[] atoms) =>
      new OscMessage(address, ListModule.OfArray(atoms));

    // Every kind of atom; the blob holds the SLIP end (0xC0) and escape (0xDB) bytes.
    static OscMessage EveryAtom() =>
      Message("/mixer/fader1",
        OscAtom.NewOscInt32(-42), OscAtom.NewOscFloat32(0.75f), OscAtom.NewOscString("hello"),
        OscAtom.NewOscBlob(new byte[] { 1, 0xC0, 0xDB, 2, 3 }), OscAtom.NewOscBool(true),
        OscAtom.NewOscBool(false), OscAtom.OscNone, OscAtom.OscImpulse);

    /// <summary>
    /// Dispatch stores the message and answers an async that does nothing, so the server goes
    /// straight on to the next message.
    /// </summary>
    static (FSharpFunc<OscMessage, FSharpAsync<Unit>>, BlockingCollection<OscMessage>) Collector()
    {
      var received = new BlockingCollection<OscMessage>();
      var dispatch = FuncConvert.FromFunc<OscMessage, FSharpAsync<Unit>>(m =>
      {
        received.Add(m);
        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      });
      return (dispatch, received);
    }

    static OscMessage Take(BlockingCollection<OscMessage> received)
    {
      Assert.True(received.TryTake(out OscMessage m, Timeout), "no message dispatched in time");
      return m;
    }

    /// <summary>
    /// Port 0 makes the OS choose a free port, which is released again before the server binds it.
    /// </summary>
    static int FreeTcpPort()
    {
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      return port;
    }

    /// <summary>
    /// Binds UDP port 0, reads the chosen port, and frees it when probe is disposed on return.
    /// </summary>
    static int FreeUdpPort()
    {
      using var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
      return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
    }

    [Fact]
    public void MessageWithEveryAtomKindIsParsedBackEqual()
    {
      var msg = EveryAtom();
      var stream = new MemoryStream();
      Run(writeOscMessageAsync(stream, msg));
      // The encoded message is a multiple of 4 bytes long, as OSC pads each part to 4.
      Assert.Equal(0, stream.Length % 4);
      stream.Position = 0;
      Assert.Equal(msg, Run(parseOscMessageAsync(stream)));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TcpClientSendsToTcpServer(bool slip)
    {
      // true picks Osc1_1 and false Osc1_0; the 0xC0 and 0xDB bytes in EveryAtom's blob exercise
      // SLIP escaping.
      var scheme = FSharpOption<FrameScheme>.Some(slip ? FrameScheme.Osc1_1 : FrameScheme.Osc1_0);
      var (dispatch, received) = Collector();
      int port = FreeTcpPort();
      using var server = new OscTcpServer(IPAddress.Loopback, port, dispatch, scheme, null);
      server.Run();
      using (IOscClient client = new OscTcpClient("127.0.0.1", port, scheme))
      {
        Extensions.SendMessage(client, EveryAtom());
        Extensions.SendMessage(client, Message("/second"));
        // Two messages arriving in order show that the framing keeps them apart on one connection.
        Assert.Equal(EveryAtom(), Take(received));
        Assert.Equal(Message("/second"), Take(received));
      }
    }

    [Fact]
    public void UdpClientSendsToUdpServer()
    {
      var (dispatch, received) = Collector();
      int port = FreeUdpPort();
      using var server = new OscUdpServer(IPAddress.Loopback, port, dispatch, null);
      server.Run();
      using IOscClient client = new OscUdpClient(IPAddress.Loopback, port, null);
      // The server binds its socket once running; resend until it has one. A send that reached
      // no socket makes the next one fail (refused), wrapped in an AggregateException.
      OscMessage got = null;
      // At most 50 rounds of a send and a 100 ms wait, about five seconds in all.
      for (int i = 0; i < 50 && got == null; i++)
      {
        try { Extensions.SendMessage(client, EveryAtom()); } catch (AggregateException) { }
        received.TryTake(out got, TimeSpan.FromMilliseconds(100));
      }
      Assert.Equal(EveryAtom(), got);
    }

    /// <summary>A stream that hands out at most one byte a read, as a network stream may.</summary>
    sealed class OneByteReads : MemoryStream
    {
      /// <summary>
      /// Both Read overloads are capped, so the parser gets at most one byte a call whichever one
      /// it uses; a parser that expects full reads fails here.
      /// </summary>
      public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, Math.Min(count, 1));
      public override int Read(Span<byte> buffer) => base.Read(buffer.Slice(0, Math.Min(buffer.Length, 1)));
    }

    [Fact]
    public void TextSplitAcrossReadsIsParsed()
    {
      var stream = new OneByteReads();
      Run(writeOscMessageAsync(stream, EveryAtom()));
      stream.Position = 0;
      Assert.Equal(EveryAtom(), Run(parseOscMessageAsync(stream)));
    }

    [Fact]
    public void TcpServerClosesEndedConnectionsAndItsLoopEndsWhenDisposed()
    {
      var (dispatch, _) = Collector();
      int port = FreeTcpPort();
      var server = new OscTcpServer(IPAddress.Loopback, port, dispatch, null, null);
      // The accept loop runs on a pool thread so the test can connect and later end it.
      var loop = Task.Run(server.RunSynchronously);
      using (var client = new TcpClient())
      {
        client.Connect(IPAddress.Loopback, port);
        var stream = client.GetStream();
        // Shutting down the send side makes the server read end of stream on this connection.
        client.Client.Shutdown(SocketShutdown.Send);
        // The server closes the connection whose end it read: the client reads the end too.
        client.ReceiveTimeout = (int)Timeout.TotalMilliseconds;
        // Read answers 0 once the server has closed its side; if it never does, the receive
        // timeout makes the read throw.
        Assert.Equal(0, stream.Read(new byte[1], 0, 1));
      }
      server.Dispose();
      // Disposing the server must end the loop within Timeout.
      Assert.True(loop.Wait(Timeout));
    }

    [Fact]
    public void UnknownTypeTagIsMalformed()
    {
      var stream = new MemoryStream();
      // Written piece by piece so the type tag can hold 'x', which no atom writes; one int32
      // follows for the 'i'.
      Run(writeOscAddressPatternAsync(stream, "/a"));
      Run(writeOscTypeTagAsync(stream, "ix"));
      Run(writeOscInt32Async(stream, 1));
      stream.Position = 0;
      var e = Assert.Throws<MalformedMessageException>(() => Run(parseOscMessageAsync(stream)));
      // The error text names the unknown tag.
      Assert.Contains("'x'", e.Message);
    }

    [Fact]
    public void AddressPatternWithoutSlashIsRefused()
    {
      var stream = new MemoryStream();
      // The writer takes the address as given; only the parser refuses it.
      Run(writeOscMessageAsync(stream, Message("mixer", OscAtom.NewOscInt32(1))));
      stream.Position = 0;
      Assert.Throws<MalformedMessageException>(() => Run(parseOscMessageAsync(stream)));
    }
  }
}
