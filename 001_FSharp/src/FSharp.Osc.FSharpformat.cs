/*
 * Builds, as chains of F# async closures, the steps that open a TCP connection for an OSC client
 * and the steps that write OSC data to a stream. Each step is an FSharpFunc whose Invoke returns
 * an FSharpAsync made by AsyncPrimitives.MakeAsync around a Bind object, and that Bind runs a
 * stored computation and then hands its unit result to a binder, which is the next step.
 * Connecting starts ConnectAsync on a fresh socket, awaits it, and only then builds the
 * OscTcpClient. Length-prefixed writing serializes a message into a MemoryStream, rewinds it,
 * writes its length as an OSC int32 and copies the bytes out. Escaped writing copies a run of a
 * byte array, emits a two-byte pair for the byte at index i, and advances a start index shared
 * through an FSharpRef.
 */
namespace FSharp {
  using Microsoft.FSharp.Core;
  
  
  public static partial class Osc {
    
    /// <summary>
    /// Sequences the connect with the client-building step inside the caller's async activation:
    /// Bind awaits computation and then runs binder on its unit result, so the OscTcpClient
    /// produced by binder becomes the result; a fault or cancellation of computation goes to ctxt
    /// and binder is not run.
    /// </summary>
    [System.Serializable()]
    internal sealed class ConnectToAddressBind : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Osc.OscTcpClient>, Microsoft.FSharp.Control.AsyncReturn> {
      
      /// <summary>
      /// The awaited connect; it yields unit, so its only job is to hold back the binder until the
      /// connection completes.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation;
      
      /// <summary>
      /// Next step, called with unit once computation succeeds; its async supplies the final
      /// OscTcpClient.
      /// </summary>
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient>> binder;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ConnectToAddressBind(Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      
      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Osc.OscTcpClient> ctxt) {
        return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Osc.OscTcpClient, Microsoft.FSharp.Core.Unit>(@ctxt, this.@computation, this.@binder);
      }
    }
    
    /// <summary>
    /// Connect step for a host given as an IPAddress: each Invoke creates its own socket and starts
    /// connecting at once, while the returned async only waits for that connect and then continues.
    /// </summary>
    [System.Serializable()]
    internal sealed class ConnectToAddress : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient>> {
      
      public global::System.Net.IPAddress host;
      
      public int port;
      
      /// <summary>
      /// Passed unchanged to the continuation; this class never inspects it.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpOption<Osc.FrameScheme> frameScheme;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ConnectToAddress(global::System.Net.IPAddress host, int port, Microsoft.FSharp.Core.FSharpOption<Osc.FrameScheme> frameScheme) {
        this.host = host;
        this.port = port;
        this.frameScheme = frameScheme;
      }
      
      public override Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        // A new TcpClient per Invoke, so invoking this function twice opens two separate sockets.
        Osc.ITcpClient tcpClient = new Osc.TcpClientImpl(new global::System.Net.Sockets.TcpClient());
        global::System.Threading.Tasks.Task connect = tcpClient.ConnectAsync(this.@host, this.@port);
        // A connect that fails disposes the socket it made; the failure still reaches the async.
        connect.ContinueWith(_ => tcpClient.Dispose(), global::System.Threading.Tasks.TaskContinuationOptions.NotOnRanToCompletion);
        // AwaitTask turns a faulted or canceled connect into an async exception or cancellation,
        // which the Bind passes to ctxt instead of running the continuation.
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> connectTask = Microsoft.FSharp.Control.FSharpAsync.AwaitTask(connect);
        // Built now but run only after connectTask succeeds; it is handed the same tcpClient that
        // is connecting.
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient>> continuation = new Osc.gu(this.@frameScheme, tcpClient);
        // Nothing is awaited until the returned async is started; the connect task itself is
        // already running.
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Osc.OscTcpClient>(new Osc.ConnectToAddressBind(connectTask, continuation));
      }
    }
    
    /// <summary>
    /// Completes the activation at once with a client that was already constructed; no waiting
    /// happens here.
    /// </summary>
    [System.Serializable()]
    internal sealed class ReturnClient : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Osc.OscTcpClient>, Microsoft.FSharp.Control.AsyncReturn> {
      
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Osc.OscTcpClient value;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ReturnClient(Osc.OscTcpClient value) {
        this.value = value;
      }
      
      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Osc.OscTcpClient> ctxt) {
        return ctxt.OnSuccess(this.@value);
      }
    }
    
    /// <summary>
    /// Final step of the host-name connect: it runs only after the connect task succeeded, wraps
    /// the connected ITcpClient and the frame scheme in an OscTcpClient, and returns it through
    /// ReturnClient.
    /// </summary>
    [System.Serializable()]
    internal sealed class CreateClientAfterConnect : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient>> {
      
      public Microsoft.FSharp.Core.FSharpOption<Osc.FrameScheme> frameScheme;
      
      public Osc.ITcpClient tcpClient;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CreateClientAfterConnect(Microsoft.FSharp.Core.FSharpOption<Osc.FrameScheme> frameScheme, Osc.ITcpClient tcpClient) {
        this.frameScheme = frameScheme;
        this.tcpClient = tcpClient;
      }
      
      public override Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient> Invoke(Microsoft.FSharp.Core.Unit unit) {
        // Building the client here, inside the continuation, means no OscTcpClient is created for
        // a connect that failed or was canceled.
        Osc.OscTcpClient oscClient = new Osc.OscTcpClient(this.@tcpClient, this.@frameScheme);
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Osc.OscTcpClient>(new Osc.ReturnClient(oscClient));
      }
    }
    
    /// <summary>
    /// Same sequencing as ConnectToAddressBind, used by the host-name path: await the connect, then
    /// run CreateClientAfterConnect with its unit result.
    /// </summary>
    [System.Serializable()]
    internal sealed class ConnectToHostBind : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Osc.OscTcpClient>, Microsoft.FSharp.Control.AsyncReturn> {
      
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation;
      
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient>> binder;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ConnectToHostBind(Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      
      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Osc.OscTcpClient> ctxt) {
        return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Osc.OscTcpClient, Microsoft.FSharp.Core.Unit>(@ctxt, this.@computation, this.@binder);
      }
    }
    
    /// <summary>
    /// Connect step for a host given as a string: identical flow to ConnectToAddress except that
    /// the string overload of ITcpClient.ConnectAsync is used and the continuation is
    /// CreateClientAfterConnect.
    /// </summary>
    [System.Serializable()]
    internal sealed class ConnectToHost : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient>> {
      
      public string host;
      
      public int port;
      
      public Microsoft.FSharp.Core.FSharpOption<Osc.FrameScheme> frameScheme;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ConnectToHost(string host, int port, Microsoft.FSharp.Core.FSharpOption<Osc.FrameScheme> frameScheme) {
        this.host = host;
        this.port = port;
        this.frameScheme = frameScheme;
      }
      
      public override Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        Osc.ITcpClient tcpClient = new Osc.TcpClientImpl(new global::System.Net.Sockets.TcpClient());
        // Connecting starts when Invoke runs, not when the returned async is started.
        global::System.Threading.Tasks.Task connect = tcpClient.ConnectAsync(this.@host, this.@port);
        // A connect that fails disposes the socket it made; the failure still reaches the async.
        connect.ContinueWith(_ => tcpClient.Dispose(), global::System.Threading.Tasks.TaskContinuationOptions.NotOnRanToCompletion);
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> connectTask = Microsoft.FSharp.Control.FSharpAsync.AwaitTask(connect);
        // Receives the socket now, but it reads the socket only after connectTask has completed
        // successfully.
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Osc.OscTcpClient>> continuation = new Osc.CreateClientAfterConnect(this.@frameScheme, tcpClient);
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Osc.OscTcpClient>(new Osc.ConnectToHostBind(connectTask, continuation));
      }
    }
    
    /// <summary>
    /// Last step of a length-prefixed write: completes the activation with unit, which F#
    /// represents as null.
    /// </summary>
    [System.Serializable()]
    internal sealed class ReturnUnitAfterCopy : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn> {
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal ReturnUnitAfterCopy() {
      }
      
      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
        return ctxt.OnSuccess(null);
      }
      
      /// <summary>
      /// One shared instance suffices because the class holds no state.
      /// </summary>
      internal static readonly Osc.ReturnUnitAfterCopy Instance = new Osc.ReturnUnitAfterCopy();
    }
    
    /// <summary>
    /// Continuation run after the frame copy finishes; it ignores its unit argument and returns an
    /// async that completes with unit through ReturnUnitAfterCopy.
    /// </summary>
    [System.Serializable()]
    internal sealed class CopyFrameContinuation : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CopyFrameContinuation() {
      }
      
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unit) {
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(Osc.ReturnUnitAfterCopy.Instance);
      }
      
      internal static readonly Osc.CopyFrameContinuation Instance = new Osc.CopyFrameContinuation();
    }
    
    /// <summary>
    /// Awaits the frame copy and then runs CopyFrameContinuation, so the write completes only after
    /// every buffered byte has been copied.
    /// </summary>
    [System.Serializable()]
    internal sealed class CopyFrameBind : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn> {
      
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation;
      
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CopyFrameBind(Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      
      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
        return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>(@ctxt, this.@computation, this.@binder);
      }
    }
    
    /// <summary>
    /// Copies the serialized message from tmpStream to ioStream, starting at tmpStream's current
    /// position; WriteLengthPrefixed sets that position to 0 before this runs.
    /// </summary>
    [System.Serializable()]
    internal sealed class CopyFrame : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      
      public System.IO.Stream ioStream;
      
      public System.IO.MemoryStream tmpStream;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal CopyFrame(System.IO.Stream ioStream, System.IO.MemoryStream tmpStream) {
        this.ioStream = ioStream;
        this.tmpStream = tmpStream;
      }
      
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unit) {
        // CopyToAsync starts as soon as Invoke runs; AwaitTask only waits for it and passes on any
        // I/O failure.
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> copyTask = Microsoft.FSharp.Control.FSharpAsync.AwaitTask(this.@tmpStream.CopyToAsync(this.@ioStream));
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(new Osc.CopyFrameBind(copyTask, Osc.CopyFrameContinuation.Instance));
      }
    }
    
    /// <summary>
    /// Awaits the length write and then runs CopyFrame, which keeps the int32 prefix ahead of the
    /// message bytes on ioStream.
    /// </summary>
    [System.Serializable()]
    internal sealed class WriteLengthBind : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn> {
      
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation;
      
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal WriteLengthBind(Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      
      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
        return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>(@ctxt, this.@computation, this.@binder);
      }
    }
    
    /// <summary>
    /// Middle step of a length-prefixed write: after the message is in tmpStream, writes its byte
    /// count to ioStream and then continues with CopyFrame.
    /// </summary>
    [System.Serializable()]
    internal sealed class WriteLengthPrefixed : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      
      public System.IO.Stream ioStream;
      
      public System.IO.MemoryStream tmpStream;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal WriteLengthPrefixed(System.IO.Stream ioStream, System.IO.MemoryStream tmpStream) {
        this.ioStream = ioStream;
        this.tmpStream = tmpStream;
      }
      
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unit) {
        unchecked {
          // Serializing left the position at the end of the buffer, and CopyToAsync reads from the
          // current position, so without this rewind no message bytes would be copied; Length does
          // not depend on Position.
          this.@tmpStream.Position = 0L;
          // The prefix is the whole buffer length, for example a 24-byte message gives a prefix of
          // 24 followed by those 24 bytes. The long is cast to int without an overflow check, so
          // this framing relies on the buffer staying within Int32.MaxValue bytes.
          Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> intWriteTask = Osc.writeOscInt32Async(this.@ioStream, (int)this.@tmpStream.Length);
          // CopyFrame gets the same two streams, so it copies exactly the buffer whose length was
          // just written.
          return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(new Osc.WriteLengthBind(intWriteTask, new Osc.CopyFrame(this.@ioStream, this.@tmpStream)));
        }
      }
    }
    
    /// <summary>
    /// First step of a length-prefixed write: the caller supplies the temporary MemoryStream as the
    /// argument, msg is serialized into it, and WriteLengthPrefixed on ioStream is handed to
    /// WriteMessageBind as the continuation.
    /// </summary>
    [System.Serializable()]
    internal sealed class WriteMessageToBuffer : Microsoft.FSharp.Core.FSharpFunc<System.IO.MemoryStream, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      
      public Osc.OscMessage msg;
      
      public System.IO.Stream ioStream;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal WriteMessageToBuffer(Osc.OscMessage msg, System.IO.Stream ioStream) {
        this.msg = msg;
        this.ioStream = ioStream;
      }
      
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(System.IO.MemoryStream tmpStream) {
        // Serialization goes to tmpStream, not to ioStream, because the length must be known
        // before the prefix can be written.
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> messageWriteTask = Osc.writeOscMessageAsync(tmpStream, this.@msg);
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> continuation = new Osc.WriteLengthPrefixed(this.@ioStream, tmpStream);
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(new Osc.WriteMessageBind(messageWriteTask, continuation));
      }
    }
    
    /// <summary>
    /// Writes the two-byte pair 219, 220 in place of arr[i] and moves the shared start index past
    /// i, so the next run to be copied begins after the replaced byte.
    /// </summary>
    [System.Serializable()]
    internal sealed class WriteEscapedEnd : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      
      public System.IO.Stream ioStream;
      
      /// <summary>
      /// Shared mutable cell: setting its contents here is seen by every holder of the same ref,
      /// including the step that copies the next run.
      /// </summary>
      public Microsoft.FSharp.Core.FSharpRef<int> startI;
      
      /// <summary>
      /// Index of the byte being replaced; that byte itself is never copied to the stream.
      /// </summary>
      public int i;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal WriteEscapedEnd(System.IO.Stream ioStream, Microsoft.FSharp.Core.FSharpRef<int> startI, int i) {
        this.ioStream = ioStream;
        this.startI = startI;
        this.i = i;
      }
      
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unit) {
        unchecked {
          // These writes are synchronous, unlike the async segment write before them, and they
          // block until the stream accepts the bytes.
          this.@ioStream.WriteByte(((byte)(219)));
          this.@ioStream.WriteByte(((byte)(220)));
          // Example: with i = 5, startI becomes 6, so the next copied run starts at arr[6].
          this.@startI.contents = this.@i+1;
          // Zero is an already completed async of unit, so the chain continues at once.
          return Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
      }
    }
    
    /// <summary>
    /// Awaits the segment write and then runs the escape continuation, so the two-byte pair lands
    /// after the copied run and never inside it.
    /// </summary>
    [System.Serializable()]
    internal sealed class WriteSegmentBind : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn> {
      
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation;
      
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal WriteSegmentBind(Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      
      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
        return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>(@ctxt, this.@computation, this.@binder);
      }
    }
    
    /// <summary>
    /// Writes the pending unescaped run arr[startI, i) to ioStream with AsyncWrite, then continues
    /// with WriteEscapedEnd for the byte at i.
    /// </summary>
    [System.Serializable()]
    internal sealed class WriteSegmentThenEscapedEnd : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      
      public System.IO.Stream ioStream;
      
      public byte[] arr;
      
      public Microsoft.FSharp.Core.FSharpRef<int> startI;
      
      public int i;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal WriteSegmentThenEscapedEnd(System.IO.Stream ioStream, byte[] arr, Microsoft.FSharp.Core.FSharpRef<int> startI, int i) {
        this.ioStream = ioStream;
        this.arr = arr;
        this.startI = startI;
        this.i = i;
      }
      
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
        // Offset and count are read from startI when Invoke runs. Example: startI = 2 and i = 5
        // write arr[2], arr[3] and arr[4], a count of 3; with i equal to startI the count is 0 and
        // no bytes are written. The count is only valid when startI <= i.
        Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> segmentWriteTask = Microsoft.FSharp.Control.CommonExtensions.AsyncWrite(this.@ioStream, this.@arr, global::Microsoft.FSharp.Core.FSharpOption<int>.Some(this.@startI.contents), global::Microsoft.FSharp.Core.FSharpOption<int>.Some(this.@i - this.@startI.contents));
        // The same ref cell is passed on, so WriteEscapedEnd's update of startI is seen by the
        // caller that shares it.
        Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> continuation = new Osc.WriteEscapedEnd(this.@ioStream, this.@startI, this.@i);
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(new Osc.WriteSegmentBind(segmentWriteTask, continuation));
      }
    }
    
    /// <summary>
    /// Stateless singleton continuation: it ignores its unit argument and returns an async built by
    /// MakeAsync from ReturnUnitAfterEscape's shared instance.
    /// </summary>
    [System.Serializable()]
    internal sealed class EscapeContinuation : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal EscapeContinuation() {
      }
      
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unit) {
        return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<Microsoft.FSharp.Core.Unit>(Osc.ReturnUnitAfterEscape.Instance);
      }
      
      internal static readonly Osc.EscapeContinuation Instance = new Osc.EscapeContinuation();
    }
    
    /// <summary>
    /// Awaits computation within ctxt and then runs binder on its unit result; a fault in
    /// computation goes to ctxt and binder is not run.
    /// </summary>
    [System.Serializable()]
    internal sealed class EscapeBind : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn> {
      
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation;
      
      [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
      public Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal EscapeBind(Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> computation, Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      
      public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt) {
        return Microsoft.FSharp.Control.AsyncPrimitives.Bind<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Core.Unit>(@ctxt, this.@computation, this.@binder);
      }
    }
    
    /// <summary>
    /// Counterpart of WriteEscapedEnd that writes the pair 219, 221 instead; it also stands in for
    /// arr[i] and moves the shared start index to i + 1.
    /// </summary>
    [System.Serializable()]
    internal sealed class WriteEscapedEscape : Microsoft.FSharp.Core.FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit>> {
      
      public System.IO.Stream ioStream;
      
      public Microsoft.FSharp.Core.FSharpRef<int> startI;
      
      public int i;
      
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal WriteEscapedEscape(System.IO.Stream ioStream, Microsoft.FSharp.Core.FSharpRef<int> startI, int i) {
        this.ioStream = ioStream;
        this.startI = startI;
        this.i = i;
      }
      
      public override Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> Invoke(Microsoft.FSharp.Core.Unit unit) {
        unchecked {
          this.@ioStream.WriteByte(((byte)(219)));
          this.@ioStream.WriteByte(((byte)(221)));
          // Example: with i = 9, startI becomes 10, so the byte at index 9 is represented only by
          // the pair just written.
          this.@startI.contents = this.@i+1;
          return Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
      }
    }
  }
}
