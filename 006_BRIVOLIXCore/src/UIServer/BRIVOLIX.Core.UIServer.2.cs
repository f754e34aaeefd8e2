using System;
using System.Net;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using static FSharp.Osc;
using BRIVOLIX.Core.Remoting;

#nullable enable
namespace BRIVOLIX.Core.UIServer{
    public partial class OscServerAgent : IDisposable{
        internal ILogger logger;
        internal FSharpFunc<OscMessage, FSharpAsync<Unit>> dispatch;
        internal bool disposed;
        /// <summary>
        /// None until a connection and server are set up; the option holds both so they are
        /// replaced together.
        /// </summary>
        internal FSharpOption<Tuple<OscConnection, IOscServer>> listener;
        /// <summary>
        /// Lock object used for access to the listener.
        /// </summary>
        internal object listenerLock;

        /// <summary>
        /// Listens on nothing until ChangeConnection; every message received is handed to dispatch.
        /// </summary>
        public OscServerAgent(ILogger logger, FSharpFunc<OscMessage, FSharpAsync<Unit>> dispatch){
            this.logger = logger;
            this.dispatch = dispatch;
            this.listener = null;
            this.listenerLock = new object();
        }

        /// <summary>
        /// Stops the current listener and, for an enabled connection, starts an OSC server of its
        /// protocol on its host and port. A TCP server that cannot bind throws here, leaving no
        /// listener; a UDP server binds once it runs. The errors of the server's message loop are
        /// logged.
        /// </summary>
        public void ChangeConnection(OscConnection connection){
            lock (listenerLock){
                if (listener != null){
                    listener.Value.Item2.Dispose();
                    listener = null;
                }
                if (connection.enabled){
                    IPAddress host = Dns.GetHostAddresses(connection.host)[0];
                    FSharpOption<FSharpFunc<Exception, Unit>> onError = FSharpOption<FSharpFunc<Exception, Unit>>.Some(FuncConvert.FromAction<Exception>(ex =>
                        global::FSharp.Logf.logf<FSharpFunc<OscConnection, FSharpFunc<Exception, Unit>>>(logger, LogLevel.Error, new PrintfFormat<FSharpFunc<OscConnection, FSharpFunc<Exception, Unit>>, Unit, string, Unit, Tuple<OscConnection, Exception>>("OSC server on %O{connection} failed: %O{exn}")).Invoke(connection).Invoke(ex)));
                    IOscServer server = connection.protocol.IsTCP
                        ? new OscTcpServer(host, connection.port, dispatch, null, onError)
                        : new OscUdpServer(host, connection.port, dispatch, onError);
                    server.Run();
                    listener = FSharpOption<Tuple<OscConnection, IOscServer>>.Some(Tuple.Create(connection, server));
                }
            }
        }

        public void Dispose(){
            lock (listenerLock){
                if (!disposed){
                    if (listener != null){
                        listener.Value.Item2.Dispose();
                        listener = null;
                    }
                    disposed = true;
                }
            }
        }
    }
}
