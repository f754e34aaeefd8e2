using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace FSharp
{
    public static partial class Osc
    {
        public class OscTcpServer : IDisposable, IOscServer
        {
            internal ITcpListener tcpListener;
            internal FSharpFunc<OscMessage, FSharpAsync<Unit>> dispatch;
            internal CancellationTokenSource cts;
            internal bool disposed;
            internal FSharpFunc<Exception, Unit> onError;
            internal FrameScheme frameScheme;

            /// <summary>
            /// Listens on host:port for OscTcpClients framing by frameScheme (default Osc1_0) and
            /// hands each message to dispatch; errors that end a connection go to onError.
            /// </summary>
            public OscTcpServer(System.Net.IPAddress host, int port, FSharpFunc<OscMessage, FSharpAsync<Unit>> dispatch, [OptionalArgument] FSharpOption<FrameScheme> frameScheme, [OptionalArgument] FSharpOption<FSharpFunc<Exception, Unit>> onError)
            {
                tcpListener = new TcpListenerImpl(new System.Net.Sockets.TcpListener(host, port));
                this.dispatch = dispatch;
                this.frameScheme = frameScheme == null ? FrameScheme.Osc1_0 : frameScheme.Value;
                this.onError = onError == null ? IgnoreError.Instance : onError.Value;
                cts = new CancellationTokenSource();
                // The accept loop needs a started listener; starting it here takes the port (or
                // fails) when the server is made.
                tcpListener.Start();
            }

            /// <summary>
            /// Reads one frame as OscTcpClient writes it and returns the message bytes in a
            /// seekable stream: Osc1_0 sends a 32-bit size and then the message; Osc1_1 sends it
            /// SLIP-encoded between end bytes (0xC0), with 0xDB 0xDC for 0xC0 and 0xDB 0xDD for
            /// 0xDB. An empty frame between two end bytes is skipped.
            /// </summary>
            internal async Task<Stream> ReadFrameAsync(Stream clientStream)
            {
                if (frameScheme.Tag != 1)
                {
                    int size = await FSharpAsync.StartAsTask(parseOscInt32Async(clientStream), null, null).ConfigureAwait(false);
                    byte[] body = await FSharpAsync.StartAsTask(CommonExtensions.AsyncReadBytes(clientStream, size), null, null).ConfigureAwait(false);
                    return new MemoryStream(body);
                }
                MemoryStream frame = new MemoryStream();
                byte[] one = new byte[1];
                bool escaped = false;
                while (true)
                {
                    if (await clientStream.ReadAsync(one, 0, 1).ConfigureAwait(false) == 0)
                    {
                        throw new EndOfStreamException();
                    }
                    byte b = one[0];
                    if (b == 0xC0)
                    {
                        if (frame.Length > 0)
                        {
                            frame.Position = 0L;
                            return frame;
                        }
                    }
                    else if (escaped)
                    {
                        frame.WriteByte(b == 0xDC ? (byte)0xC0 : b == 0xDD ? (byte)0xDB : b);
                        escaped = false;
                    }
                    else if (b == 0xDB)
                    {
                        escaped = true;
                    }
                    else
                    {
                        frame.WriteByte(b);
                    }
                }
            }

            internal async Task HandleClient(Stream clientStream)
            {
                try
                {
                    while (true)
                    {
                        // Each client is served by this one loop, so the next message is not
                        // parsed until the dispatch of the previous one has finished; messages
                        // from one client are handled strictly in order.
                        OscMessage msg = await FSharpAsync.StartAsTask(parseOscMessageAsync(await ReadFrameAsync(clientStream).ConfigureAwait(false)), null, null).ConfigureAwait(false);
                        await FSharpAsync.StartAsTask(dispatch.Invoke(msg), null, null).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including the read error or end of stream that ends a
                    // connection, leaves the loop and is reported once here; the client stream is
                    // closed by RunAsync once this method has ended.
                    onError.Invoke(e);
                }
            }

            internal async Task RunAsync()
            {
                while (true)
                {
                    ITcpClient client;
                    try
                    {
                        client = await tcpListener.AcceptTcpClientAsync().ConfigureAwait(false);
                    }
                    catch (Exception) when (cts.IsCancellationRequested)
                    {
                        // Dispose cancels and then disposes the listener: the accept loop ends.
                        return;
                    }
                    // The handler is started without being awaited so the loop can accept the next
                    // client at once; its errors reach only onError. The client and its stream are
                    // disposed once the handler has ended.
                    FSharpAsync.Start(FSharpAsync.AwaitTask(HandleClient(client.GetStream()).ContinueWith(_ => client.Dispose())), null);
                }
            }

            public IDisposable Run()
            {
                FSharpAsync.Start(FSharpAsync.AwaitTask(RunAsync()), null);
                return this;
            }

            public void RunSynchronously()
            {
                // This blocks the calling thread until the accept loop ends once the server is
                // disposed, or faults.
                RunAsync().GetAwaiter().GetResult();
            }

            public void Dispose()
            {
                if (disposed)
                {
                    return;
                }

                // Cancelling first lets the accept loop, woken by the listener's disposal, end
                // quietly.
                try
                {
                    cts.Cancel();
                    tcpListener.Dispose();
                }
                finally
                {
                    cts.Dispose();
                    disposed = true;
                }
            }
        }

        public static class Extensions
        {
            public static void SendMessage(IOscClient client, OscMessage msg)
            {
                FSharpAsync.RunSynchronously(client.SendMessageAsync(msg), null, null);
            }
        }
    }
}
