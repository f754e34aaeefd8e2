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

            internal async Task HandleClient(Stream clientStream)
            {
                try
                {
                    while (true)
                    {
                        // Each client is served by this one loop, so the next message is not
                        // parsed until the dispatch of the previous one has finished; messages
                        // from one client are handled strictly in order.
                        OscMessage msg = await FSharpAsync.StartAsTask(parseOscMessageAsync(clientStream), null, null).ConfigureAwait(false);
                        await FSharpAsync.StartAsTask(dispatch.Invoke(msg), null, null).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    // Any failure, including the read error or end of stream that ends a
                    // connection, leaves the loop and is reported once here; the client stream is
                    // never closed by this method.
                    onError.Invoke(e);
                }
            }

            internal async Task RunAsync()
            {
                while (true)
                {
                    ITcpClient client = await tcpListener.AcceptTcpClientAsync().ConfigureAwait(false);
                    // The handler is started without being awaited so the loop can accept the next
                    // client at once; its errors reach only onError.
                    FSharpAsync.Start(FSharpAsync.AwaitTask(HandleClient(client.GetStream())), null);
                }
            }

            public IDisposable Run()
            {
                FSharpAsync.Start(FSharpAsync.AwaitTask(RunAsync()), null);
                return this;
            }

            public void RunSynchronously()
            {
                // This blocks the calling thread until the accept loop faults, for example once
                // the listener is disposed.
                RunAsync().GetAwaiter().GetResult();
            }

            public void Dispose()
            {
                if (disposed)
                {
                    return;
                }

                // Disposing the listener is what stops the accept loop, since the loop never
                // checks cts.
                tcpListener.Dispose();
                try
                {
                    cts.Cancel();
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
