/*
 * Exposes OSC read and write steps for int32, float32, string, blob, type tag, address pattern and
 * whole messages as F# asyncs over a Stream. Each public function builds its async by handing a
 * closure object to the default async builder's Delay. The padding tables and the type-tag prefix
 * are read from the FSharp.Startup.Osc module rather than built here. The nested classes carry the
 * captured stream or value into an async body, and the two handlers at the end decide what becomes
 * of an exception raised while a UDP server runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace FSharp
{
  public static partial class Osc
  {
    // The module's values live in FSharp.Startup.Osc, which sets them up once.
    [CompilationMapping(SourceConstructFlags.Value)]
    internal static byte[][] strPaddingBuffers
    {
      get
      {
        return global::FSharp.Startup.Osc.StringPadding;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static byte[][] blobPaddingBuffers
    {
      get
      {
        return global::FSharp.Startup.Osc.BlobPadding;
      }
    }

    [CompilationMapping(SourceConstructFlags.Value)]
    internal static byte[] commaBuf
    {
      get
      {
        return global::FSharp.Startup.Osc.TypeTagPrefix;
      }
    }

    // Each function below is the delayed run of its body closure, so nothing touches the stream
    // until the returned async is started.
    public static FSharpAsync<int> parseOscInt32Async(Stream input)
    {
      // Only the closure holding input is created here; reading waits until the async is started,
      // and each start runs the body again, so starting the same async twice reads the stream
      // twice.
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<int>(new Osc.v(input));
    }

    public static FSharpAsync<Unit> writeOscInt32Async(Stream output, int value)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Osc.aa(output, value));
    }

    public static FSharpAsync<float> parseOscFloat32Async(Stream input)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<float>(new Osc.ae(input));
    }

    public static FSharpAsync<Unit> writeOscFloat32Async(Stream output, float value)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Osc.ai(output, value));
    }

    public static FSharpAsync<string> parseOscStringAsync(Stream input)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<string>(new Osc.av(input));
    }

    public static FSharpAsync<Unit> writeOscStringAsync(Stream output, string value)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Osc.bb(output, value));
    }

    public static FSharpAsync<byte[]> parseOscBlobAsync(Stream input)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<byte[]>(new Osc.bk(input));
    }

    public static FSharpAsync<Unit> writeOscBlobAsync(Stream output, byte[] value)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Osc.bs(output, value));
    }

    public static FSharpAsync<string> parseOscTypeTagAsync(Stream input)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<string>(new Osc.bz(input));
    }

    public static FSharpAsync<Unit> writeOscTypeTagAsync(Stream output, string value)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Osc.ch(output, value));
    }

    public static FSharpAsync<string> parseOscAddressPatternAsync(Stream input)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<string>(new Osc.cn(input));
    }

    public static FSharpAsync<Unit> writeOscAddressPatternAsync(Stream output, string value)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Osc.WriteStringStep(output, value));
    }

    public static FSharpAsync<OscMessage> parseOscMessageAsync(Stream input)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<OscMessage>(new Osc.ParseMessageDelay(input));
    }

    public static FSharpAsync<Unit> writeOscMessageAsync(Stream output, OscMessage value)
    {
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Osc.WriteMessageDelay(output, value));
    }

    /// <summary>
    /// Handler of the UDP message loop: hands the exception to the server's error handler.
    /// </summary>
    internal static FSharpAsync<Unit> kh(Osc.OscUdpServer @this, Exception e)
    {
      // Calling kh does no work by itself; the handling is deferred until the returned async is
      // started.
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Osc.gh(@this, e));
    }

    /// <summary>
    /// Handler of a listen started by Run: no server is in reach here, so the failure (for example
    /// a port already taken) is written to standard error and the run ends.
    /// </summary>
    internal static FSharpAsync<Unit> ki(Exception e)
    {
      Console.Error.WriteLine(e.Message);
      // Zero completes with unit and nothing is rethrown, so whoever awaited this handler sees a
      // normal completion rather than the exception.
      return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
    }

    internal sealed partial class v
    {
      /// <summary>
      /// The captured stream, kept until the delayed body runs.
      /// </summary>
      public Stream input;

      [DebuggerNonUserCode]
      internal v(Stream input)
      {
        this.input = input;
      }
    }

    internal sealed class s : FSharpFunc<byte[], FSharpAsync<int>>
    {
      /// <summary>
      /// The converter holds no state, so this one instance serves every call.
      /// </summary>
      internal static readonly s kn = new s();

      internal s()
      {
      }

      /// <summary>
      /// Decodes a 4-byte big-endian int, mirroring aa; the bytes are reversed on little-endian
      /// hosts before ToInt32.
      /// </summary>
      public override FSharpAsync<int> Invoke(byte[] bytes)
      {
        byte[] ordered;
        // Bytes 00 00 01 02 become 02 01 00 00 here, which ToInt32 on a little-endian host reads
        // as 0x0102 = 258. The whole array is reversed, so it must be exactly four bytes long; a
        // longer array puts its tail first, and a shorter one makes ToInt32 throw.
        if (BitConverter.IsLittleEndian)
        {
          // Array reversal returns a new array, so the caller's bytes keep their order.
          ordered = ArrayModule.Reverse<byte>(bytes);
        }
        else
        {
          ordered = bytes;
        }
        int result = BitConverter.ToInt32(ordered, 0);
        // The decoded value is wrapped as an async so this converter can serve as the continuation
        // of a bind.
        return AsyncPrimitives.MakeAsync<int>(new Osc.Async.ReturnValue<int>(result));
      }
    }

    /// <summary>
    /// A bind step as an async body: given an activation, it runs computation and passes the
    /// resulting byte array to binder, whose int result goes on to the activation.
    /// </summary>
    internal sealed class u : FSharpFunc<AsyncActivation<int>, AsyncReturn>
    {
      public FSharpAsync<byte[]> computation;
      public FSharpFunc<byte[], FSharpAsync<int>> binder;

      internal u(FSharpAsync<byte[]> computation, FSharpFunc<byte[], FSharpAsync<int>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<int> ctxt)
      {
        return AsyncPrimitives.Bind<int, byte[]>(ctxt, computation, binder);
      }
    }
  }
}
