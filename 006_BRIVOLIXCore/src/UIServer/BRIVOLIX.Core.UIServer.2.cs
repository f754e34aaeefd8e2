using System;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using FSharp.Osc;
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
    }
}
