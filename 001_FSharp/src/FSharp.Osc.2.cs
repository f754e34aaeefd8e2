/*
 * Builds the asynchronous steps that read and write OSC strings and blobs on a stream, each step
 * an F# function object that the async runtime chains through AsyncPrimitives.Bind. Reading a blob
 * runs bk, then bi, then bg: an int32 size is parsed and checked, that many bytes are read, the
 * stream is moved past alignment padding, and the bytes are returned. Writing a string runs bb,
 * then az, then ax: ASCII text bytes, then a padding buffer picked by length modulo 4, then an
 * empty finishing step. bo does the same padding step for blob bytes. Reading a string (av) loops
 * over the stream with a flag, a result list and a 4-byte buffer shared by the loop's parts, then
 * continues with a step over that list. Nothing touches a stream until the returned async is
 * started.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Unit = Microsoft.FSharp.Core.Unit;

namespace FSharp
{
  public static partial class Osc
  {
    internal sealed partial class au : FSharpFunc<AsyncActivation<string>, AsyncReturn> {
      /// <summary>
      /// Holds the two halves of a sequence: a unit computation that runs first, and a function
      /// that, given its result, yields the string computation that runs second.
      /// </summary>
      [DebuggerNonUserCode]
      internal au(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<string>> part2) {
        this.computation1 = computation1;
        this.part2 = part2;
      }
      /// <summary>
      /// Bind starts computation1 under the caller's activation and, on success, calls part2 and
      /// finishes with its string; if the first half fails or is cancelled, part2 is never called.
      /// </summary>
      public override AsyncReturn Invoke(AsyncActivation<string> ctxt) {
        return AsyncPrimitives.Bind<string, Unit>(ctxt, computation1, part2);
      }
    }
    /// <summary>
    /// String reader for one stream. Each Invoke creates a fresh list, flag and buffer, so separate
    /// runs of the same object never share state.
    /// </summary>
    [Serializable]
    internal sealed class av : FSharpFunc<Unit, FSharpAsync<string>> {
      public System.IO.Stream input;
      [DebuggerNonUserCode]
      internal av(System.IO.Stream input) {
        this.input = input;
      }
      public override FSharpAsync<string> Invoke(Unit unitVar) {
        // Collects pieces across loop iterations; the same list instance goes to both the loop
        // body and the final step.
        var result = new System.Collections.Generic.List<string>();
        // A mutable cell starting at true, passed by reference to both the loop condition and the
        // body, so they see the same value; a new cell per run keeps one run from affecting
        // another.
        var keepReaduint8s = new FSharpRef<bool>(true);
        // Four bytes allocated once per run and handed to the body, so every iteration reuses the
        // same buffer.
        byte[] clen = ArrayModule.ZeroCreate<byte>(4);
        // The body is wrapped in Delay, so its computation is built anew on each pass through the
        // loop rather than once when the loop is created.
        FSharpAsync<Unit> computation = ExtraTopLevelOperators.DefaultAsyncBuilder.While(new aj(keepReaduint8s), ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new ap(input, result, keepReaduint8s, clen)));
        FSharpAsync<string> computation2 = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<string>(new ar(result));
        FSharpFunc<Unit, FSharpAsync<string>> part2 = new at(computation2);
        // The loop must run to completion before part2 is called, so the final step only sees
        // result after all iterations.
        return AsyncPrimitives.MakeAsync<string>(new au(computation, part2));
      }
    }
    /// <summary>
    /// Completes at once with unit and touches no stream; it holds no state, so one shared instance
    /// serves every caller.
    /// </summary>
    [Serializable]
    internal sealed class aw : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [DebuggerNonUserCode]
      internal aw() {
      }
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return ctxt.OnSuccess((Unit)null);
      }
      internal static readonly aw Instance = new aw();
    }
    /// <summary>
    /// Binder that ignores its argument and returns the immediate-success computation; it is the
    /// last link of the string-write chain.
    /// </summary>
    [Serializable]
    internal sealed class ax : FSharpFunc<Unit, FSharpAsync<Unit>> {
      [DebuggerNonUserCode]
      internal ax() {
      }
      public override FSharpAsync<Unit> Invoke(Unit unitVar) {
        return AsyncPrimitives.MakeAsync<Unit>(aw.Instance);
      }
      internal static readonly ax Instance = new ax();
    }
    /// <summary>
    /// Runs computation to completion, then the binder; az uses it to put the empty finishing step
    /// after the padding write.
    /// </summary>
    [Serializable]
    internal sealed class ay : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
      [DebuggerNonUserCode]
      internal ay(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
      }
    }
    /// <summary>
    /// Second step of writing a string: appends padding after the text bytes, using the same value
    /// so the padding matches the text just written.
    /// </summary>
    [Serializable]
    internal sealed class az : FSharpFunc<Unit, FSharpAsync<Unit>> {
      public System.IO.Stream output;
      public string value;
      [DebuggerNonUserCode]
      internal az(System.IO.Stream output, string value) {
        this.output = output;
        this.value = value;
      }
      public override FSharpAsync<Unit> Invoke(Unit unitVar) {
        // The padding entry is picked by text length modulo 4, so the index is always 0 to 3:
        // "abc" gives 3, "abcd" gives 0, "hello" gives 1. Length counts UTF-16 chars, which equals
        // the byte count bb wrote because ASCII encoding emits one byte per char.
        FSharpAsync<Unit> computation = Microsoft.FSharp.Control.CommonExtensions.AsyncWrite(output, strPaddingBuffers[value.Length % 4], FSharpOption<int>.None, FSharpOption<int>.None);
        FSharpFunc<Unit, FSharpAsync<Unit>> binder = ax.Instance;
        return AsyncPrimitives.MakeAsync<Unit>(new ay(computation, binder));
      }
    }
    /// <summary>
    /// Orders bb's text write before the az padding step.
    /// </summary>
    [Serializable]
    internal sealed class ba : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
      [DebuggerNonUserCode]
      internal ba(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
      }
    }
    /// <summary>
    /// First step of writing a string: writes the text bytes, then hands the same stream and value
    /// to az for padding.
    /// </summary>
    [Serializable]
    internal sealed class bb : FSharpFunc<Unit, FSharpAsync<Unit>> {
      public System.IO.Stream output;
      public string value;
      [DebuggerNonUserCode]
      internal bb(System.IO.Stream output, string value) {
        this.output = output;
        this.value = value;
      }
      public override FSharpAsync<Unit> Invoke(Unit unitVar) {
        // Encoding.ASCII replaces every char above 0x7F with '?', so non-ASCII text is changed but
        // still yields one byte per char; a null value throws here.
        byte[] data = System.Text.Encoding.ASCII.GetBytes(this.value);
        // With no offset or count given, AsyncWrite writes the whole array.
        FSharpAsync<Unit> computation = Microsoft.FSharp.Control.CommonExtensions.AsyncWrite(output, data, FSharpOption<int>.None, FSharpOption<int>.None);
        FSharpFunc<Unit, FSharpAsync<Unit>> binder = new az(output, value);
        return AsyncPrimitives.MakeAsync<Unit>(new ba(computation, binder));
      }
    }
    /// <summary>
    /// Finishes a read with bytes already in hand, doing no further I/O.
    /// </summary>
    [Serializable]
    internal sealed class bc : FSharpFunc<AsyncActivation<byte[]>, AsyncReturn> {
      public byte[] data;
      [DebuggerNonUserCode]
      internal bc(byte[] data) {
        this.data = data;
      }
      public override AsyncReturn Invoke(AsyncActivation<byte[]> ctxt) {
        return ctxt.OnSuccess(data);
      }
    }
    /// <summary>
    /// Builds the computation that returns the captured blob bytes, for use inside Delay.
    /// </summary>
    [Serializable]
    internal sealed class bd : FSharpFunc<Unit, FSharpAsync<byte[]>> {
      public byte[] data;
      [DebuggerNonUserCode]
      internal bd(byte[] data) {
        this.data = data;
      }
      public override FSharpAsync<byte[]> Invoke(Unit unitVar) {
        return AsyncPrimitives.MakeAsync<byte[]>(new bc(data));
      }
    }
    /// <summary>
    /// Ignores its input and returns a computation built earlier, letting Bind continue into it.
    /// </summary>
    [Serializable]
    internal sealed class be : FSharpFunc<Unit, FSharpAsync<byte[]>> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<byte[]> computation2;
      [DebuggerNonUserCode]
      internal be(FSharpAsync<byte[]> computation2) {
        this.computation2 = computation2;
      }
      public override FSharpAsync<byte[]> Invoke(Unit unitVar0) {
        return computation2;
      }
    }
    /// <summary>
    /// Orders the padding skip, a unit step, before the step that returns the blob bytes.
    /// </summary>
    [Serializable]
    internal sealed class bf : FSharpFunc<AsyncActivation<byte[]>, AsyncReturn> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<byte[]>> part2;
      [DebuggerNonUserCode]
      internal bf(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<byte[]>> part2) {
        this.computation1 = computation1;
        this.part2 = part2;
      }
      public override AsyncReturn Invoke(AsyncActivation<byte[]> ctxt) {
        return AsyncPrimitives.Bind<byte[], Unit>(ctxt, computation1, part2);
      }
    }
    /// <summary>
    /// Runs once the blob bytes are read: skips alignment padding, then returns the same array
    /// unchanged.
    /// </summary>
    [Serializable]
    internal sealed class bg : FSharpFunc<byte[], FSharpAsync<byte[]>> {
      public System.IO.Stream input;
      public int size;
      [DebuggerNonUserCode]
      internal bg(System.IO.Stream input, int size) {
        this.input = input;
        this.size = size;
      }
      public override FSharpAsync<byte[]> Invoke(byte[] data) {
        // Bytes needed to reach the next multiple of 4: size 5 gives 3 - 8 % 4 = 3, size 6 gives 3
        // - 9 % 4 = 2, size 8 gives 3 - 11 % 4 = 0, size 0 gives 0. The result is always 0 to 3.
        int num = 3 - (this.size + 3) % 4;
        FSharpAsync<Unit> computation;
        // Both branches produce the same empty step; they differ only in whether Seek runs.
        if (num > 0) {
          // Seek runs synchronously while the continuation is being built, not as its own async
          // step. It moves relative to the current position, so it is only right immediately after
          // exactly size bytes were read; the returned position is not used.
          long new_position = input.Seek((long)num, System.IO.SeekOrigin.Current);
          computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        } else {
          computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        }
        // Yields the very array AsyncReadBytes produced.
        FSharpAsync<byte[]> computation2 = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<byte[]>(new bd(data));
        FSharpFunc<Unit, FSharpAsync<byte[]>> part2 = new be(computation2);
        return AsyncPrimitives.MakeAsync<byte[]>(new bf(computation, part2));
      }
    }
    /// <summary>
    /// Orders the byte read before the bg padding-skip binder, feeding it the bytes.
    /// </summary>
    [Serializable]
    internal sealed class bh : FSharpFunc<AsyncActivation<byte[]>, AsyncReturn> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<byte[]> computation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<byte[], FSharpAsync<byte[]>> binder;
      [DebuggerNonUserCode]
      internal bh(FSharpAsync<byte[]> computation, FSharpFunc<byte[], FSharpAsync<byte[]>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      public override AsyncReturn Invoke(AsyncActivation<byte[]> ctxt) {
        return AsyncPrimitives.Bind<byte[], byte[]>(ctxt, computation, binder);
      }
    }
    /// <summary>
    /// Checks a blob size just read from the stream, then starts reading that many bytes.
    /// </summary>
    [Serializable]
    internal sealed class bi : FSharpFunc<int, FSharpAsync<byte[]>> {
      public System.IO.Stream input;
      [DebuggerNonUserCode]
      internal bi(System.IO.Stream input) {
        this.input = input;
      }
      public override FSharpAsync<byte[]> Invoke(int size) {
        // A negative size prefix is rejected before any body bytes are read.
        if (size < 0) {
          throw new System.IO.InvalidDataException("Blob size must not be negative.");
        }
        // Only seekable streams get this length check; other streams skip it. Example: Length 100,
        // Position 20, size 90 exceeds the 80 remaining, so it throws before any body byte is
        // consumed.
        if (input.CanSeek && (long)size > input.Length - input.Position) {
          throw new System.IO.EndOfStreamException("Blob size exceeds the remaining data in the stream.");
        }
        // A size of 0 asks for zero bytes, and bg then skips no padding.
        FSharpAsync<byte[]> computation = Microsoft.FSharp.Control.CommonExtensions.AsyncReadBytes(input, size);
        FSharpFunc<byte[], FSharpAsync<byte[]>> binder = new bg(input, size);
        return AsyncPrimitives.MakeAsync<byte[]>(new bh(computation, binder));
      }
    }
    /// <summary>
    /// Orders the int32 size read before the bi step, passing it the size.
    /// </summary>
    [Serializable]
    internal sealed class bj : FSharpFunc<AsyncActivation<byte[]>, AsyncReturn> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<int> computation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<int, FSharpAsync<byte[]>> binder;
      [DebuggerNonUserCode]
      internal bj(FSharpAsync<int> computation, FSharpFunc<int, FSharpAsync<byte[]>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      public override AsyncReturn Invoke(AsyncActivation<byte[]> ctxt) {
        return AsyncPrimitives.Bind<byte[], int>(ctxt, computation, binder);
      }
    }
    /// <summary>
    /// Starts a blob read: size prefix, body, then padding, in that order on one stream.
    /// </summary>
    [Serializable]
    internal sealed class bk : FSharpFunc<Unit, FSharpAsync<byte[]>> {
      public System.IO.Stream input;
      [DebuggerNonUserCode]
      internal bk(System.IO.Stream input) {
        this.input = input;
      }
      public override FSharpAsync<byte[]> Invoke(Unit unitVar) {
        // The size prefix is read first; its int result becomes the size argument of bi.
        FSharpAsync<int> computation = parseOscInt32Async(input);
        FSharpFunc<int, FSharpAsync<byte[]>> binder = new bi(input);
        return AsyncPrimitives.MakeAsync<byte[]>(new bj(computation, binder));
      }
    }
    /// <summary>
    /// Completes at once with unit, like aw, as the end of the blob-write chain.
    /// </summary>
    [Serializable]
    internal sealed class bl : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [DebuggerNonUserCode]
      internal bl() {
      }
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return ctxt.OnSuccess((Unit)null);
      }
      internal static readonly bl Instance = new bl();
    }
    /// <summary>
    /// Binder that ignores its argument and returns bl's computation, the last step after blob
    /// padding.
    /// </summary>
    [Serializable]
    internal sealed class bm : FSharpFunc<Unit, FSharpAsync<Unit>> {
      [DebuggerNonUserCode]
      internal bm() {
      }
      public override FSharpAsync<Unit> Invoke(Unit unitVar) {
        return AsyncPrimitives.MakeAsync<Unit>(bl.Instance);
      }
      internal static readonly bm Instance = new bm();
    }
    /// <summary>
    /// Orders the blob padding write before the bm finishing step.
    /// </summary>
    [Serializable]
    internal sealed class bn : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
      [DebuggerNonUserCode]
      internal bn(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
      }
    }
    /// <summary>
    /// Padding step of a blob write, taking the stream and the bytes already written.
    /// </summary>
    [Serializable]
    internal sealed class bo : FSharpFunc<Unit, FSharpAsync<Unit>> {
      public System.IO.Stream output;
      public byte[] value;
      [DebuggerNonUserCode]
      internal bo(System.IO.Stream output, byte[] value) {
        this.output = output;
        this.value = value;
      }
      public override FSharpAsync<Unit> Invoke(Unit unitVar) {
        // Index is the blob length modulo 4, so always 0 to 3: a 6-byte blob picks entry 2, a
        // 4-byte blob entry 0. A null array throws on Length.
        FSharpAsync<Unit> computation = Microsoft.FSharp.Control.CommonExtensions.AsyncWrite(output, blobPaddingBuffers[value.Length % 4], FSharpOption<int>.None, FSharpOption<int>.None);
        FSharpFunc<Unit, FSharpAsync<Unit>> binder = bm.Instance;
        return AsyncPrimitives.MakeAsync<Unit>(new bn(computation, binder));
      }
    }
    /// <summary>
    /// Runs a unit computation to completion, then calls the binder and continues with its unit
    /// computation.
    /// </summary>
    [Serializable]
    internal sealed class bp : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
      [DebuggerNonUserCode]
      internal bp(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder) {
        this.computation = computation;
        this.binder = binder;
      }
      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
      }
    }
    [Serializable]
    internal sealed partial class bq : FSharpFunc<Unit, FSharpAsync<Unit>> {
      /// <summary>
      /// Same stream and byte-array pair that bo captures.
      /// </summary>
      public System.IO.Stream output;
      public byte[] value;
    }
  }
}
