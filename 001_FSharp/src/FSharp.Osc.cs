/*
 * Builds F# async computations that read and write big-endian 32-bit integers and floats and
 * four-byte-aligned, zero-terminated ASCII strings on streams, with each closure of an async
 * workflow held as its own small class. Number readers fetch four bytes and hand them to a decoder
 * continuation, which reverses them on little-endian hosts first. Number writers reverse the bytes
 * the same way, write them with AsyncWrite, then bind a continuation that completes with unit. The
 * string reader shares one chunk list, one boolean flag and one four-byte buffer across passes: ap
 * reads a chunk, StringChunkReadHandler rejects a short read, StringChunkAppender decodes up to
 * the first zero byte and sets the flag, aj reads the flag back, and ar joins the chunks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace FSharp
{
    public static partial class Osc
    {
        internal sealed partial class v : FSharpFunc<Unit, FSharpAsync<int>>
        {
            /// <summary>
            /// Starts a four-byte read from input and binds its result to s.kn through u, so the
            /// bytes reach s.kn only once the read has completed.
            /// </summary>
            public override FSharpAsync<int> Invoke(Unit unitVar)
            {
                FSharpAsync<byte[]> readBytes = CommonExtensions.AsyncReadBytes(input, 4);
                FSharpFunc<byte[], FSharpAsync<int>> binder = s.kn;
                return AsyncPrimitives.MakeAsync<int>(new u(readBytes, binder));
            }
        }

        /// <summary>
        /// The final step of an integer write, which completes the activation with unit (null) and
        /// carries no state, so one shared Instance serves every write.
        /// </summary>
        internal sealed class Int32WriteDone : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            internal Int32WriteDone()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess(null);
            }

            internal static readonly Int32WriteDone Instance = new Int32WriteDone();
        }

        /// <summary>
        /// The continuation run after the bytes are written; it ignores its unit argument and wraps
        /// Int32WriteDone as an async value.
        /// </summary>
        internal sealed class Int32WriteDoneBinder : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            internal Int32WriteDoneBinder()
            {
            }

            public override FSharpAsync<Unit> Invoke(Unit _arg1)
            {
                return AsyncPrimitives.MakeAsync<Unit>(Int32WriteDone.Instance);
            }

            internal static readonly Int32WriteDoneBinder Instance = new Int32WriteDoneBinder();
        }

        /// <summary>
        /// Binds the write computation to its continuation, so completion is reported only after
        /// AsyncWrite has finished; a failing write never reaches the binder.
        /// </summary>
        internal sealed class Int32WriteBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            internal Int32WriteBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Captures the stream and integer for one big-endian integer write, run when the async is
        /// started.
        /// </summary>
        internal sealed class aa : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Stream output;
            public int value;

            internal aa(Stream output, int value)
            {
                this.output = output;
                this.value = value;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // GetBytes follows host order, so on little-endian hosts the array is reversed to
                // put the most significant byte first; for example, 1 gives 01 00 00 00, which
                // becomes 00 00 00 01.
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] ordered;
                if (BitConverter.IsLittleEndian)
                {
                    ordered = ArrayModule.Reverse<byte>(bytes);
                }
                else
                {
                    ordered = bytes;
                }
                // The two nulls are the omitted optional offset and count, so the whole four-byte
                // array is written.
                FSharpAsync<Unit> write = CommonExtensions.AsyncWrite(output, ordered, null, null);
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = Int32WriteDoneBinder.Instance;
                return AsyncPrimitives.MakeAsync<Unit>(new Int32WriteBind(write, binder));
            }
        }

        /// <summary>
        /// Completes the activation with a float that has already been decoded; nothing is read or
        /// awaited here.
        /// </summary>
        internal sealed class SingleResult : FSharpFunc<AsyncActivation<float>, AsyncReturn>
        {
            public float value;

            internal SingleResult(float value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<float> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Turns four big-endian bytes into a float; for example, 3F 80 00 00 decodes to 1.0f. It
        /// has no state, so a single Instance is shared.
        /// </summary>
        internal sealed class SingleDecoder : FSharpFunc<byte[], FSharpAsync<float>>
        {
            internal SingleDecoder()
            {
            }

            public override FSharpAsync<float> Invoke(byte[] bytes)
            {
                // Array.rev returns a new array, so the buffer handed in by the read is left
                // unchanged; on big-endian hosts the input array is used as it is.
                byte[] ordered;
                if (BitConverter.IsLittleEndian)
                {
                    ordered = ArrayModule.Reverse<byte>(bytes);
                }
                else
                {
                    ordered = bytes;
                }
                // ToSingle reads four bytes from index 0, so the array must hold at least four
                // bytes.
                float result = BitConverter.ToSingle(ordered, 0);
                return AsyncPrimitives.MakeAsync<float>(new SingleResult(result));
            }

            internal static readonly SingleDecoder Instance = new SingleDecoder();
        }

        /// <summary>
        /// Binds the four-byte read to SingleDecoder, so decoding runs only once the bytes are
        /// available.
        /// </summary>
        internal sealed class SingleReadBind : FSharpFunc<AsyncActivation<float>, AsyncReturn>
        {
            public FSharpAsync<byte[]> computation;
            public FSharpFunc<byte[], FSharpAsync<float>> binder;

            internal SingleReadBind(FSharpAsync<byte[]> computation, FSharpFunc<byte[], FSharpAsync<float>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<float> ctxt)
            {
                return AsyncPrimitives.Bind<float, byte[]>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Captures the input stream for one big-endian float read, made up of a four-byte read
        /// followed by SingleDecoder.
        /// </summary>
        internal sealed class ae : FSharpFunc<Unit, FSharpAsync<float>>
        {
            public Stream input;

            internal ae(Stream input)
            {
                this.input = input;
            }

            public override FSharpAsync<float> Invoke(Unit unitVar)
            {
                FSharpAsync<byte[]> readBytes = CommonExtensions.AsyncReadBytes(input, 4);
                FSharpFunc<byte[], FSharpAsync<float>> binder = SingleDecoder.Instance;
                return AsyncPrimitives.MakeAsync<float>(new SingleReadBind(readBytes, binder));
            }
        }

        /// <summary>
        /// Final step of a float write, which completes with unit; shared through Instance because
        /// it holds no state.
        /// </summary>
        internal sealed class SingleWriteDone : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            internal SingleWriteDone()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess(null);
            }

            internal static readonly SingleWriteDone Instance = new SingleWriteDone();
        }

        /// <summary>
        /// Continuation after the float bytes are written, which returns SingleWriteDone as an
        /// async value.
        /// </summary>
        internal sealed class SingleWriteDoneBinder : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            internal SingleWriteDoneBinder()
            {
            }

            public override FSharpAsync<Unit> Invoke(Unit _arg1)
            {
                return AsyncPrimitives.MakeAsync<Unit>(SingleWriteDone.Instance);
            }

            internal static readonly SingleWriteDoneBinder Instance = new SingleWriteDoneBinder();
        }

        /// <summary>
        /// Sequences the float write before its completion continuation, in the same way
        /// Int32WriteBind does for integers.
        /// </summary>
        internal sealed class SingleWriteBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation;
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            internal SingleWriteBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Captures the stream and float for one big-endian float write; the bytes follow the same
        /// order as the integer writer, e.g. 1.0f is written as 3F 80 00 00.
        /// </summary>
        internal sealed class ai : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Stream output;
            public float value;

            internal ai(Stream output, float value)
            {
                this.output = output;
                this.value = value;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                byte[] bytes = BitConverter.GetBytes(value);
                byte[] ordered;
                if (BitConverter.IsLittleEndian)
                {
                    ordered = ArrayModule.Reverse<byte>(bytes);
                }
                else
                {
                    ordered = bytes;
                }
                FSharpAsync<Unit> write = CommonExtensions.AsyncWrite(output, ordered, null, null);
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = SingleWriteDoneBinder.Instance;
                return AsyncPrimitives.MakeAsync<Unit>(new SingleWriteBind(write, binder));
            }
        }

        /// <summary>
        /// Reads back the shared flag that StringChunkAppender sets after every chunk; it is true
        /// only while the last chunk held no zero byte.
        /// </summary>
        internal sealed class aj : FSharpFunc<Unit, bool>
        {
            public FSharpRef<bool> cont;

            internal aj(FSharpRef<bool> cont)
            {
                this.cont = cont;
            }

            public override bool Invoke(Unit unitVar)
            {
                return cont.contents;
            }
        }

        /// <summary>
        /// Decodes one four-byte chunk into the shared list and records whether the string
        /// continues past it.
        /// </summary>
        internal sealed class StringChunkAppender : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public List<string> strs;
            public FSharpRef<bool> cont;
            public byte[] byteArr;

            internal StringChunkAppender(List<string> strs, FSharpRef<bool> cont, byte[] byteArr)
            {
                this.strs = strs;
                this.cont = cont;
                this.byteArr = byteArr;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // length is the index of the first zero byte, or 4 if there is none; bytes after
                // the first zero, which are padding, are dropped.
                int length;
                if (byteArr[0] == 0)
                {
                    length = 0;
                }
                else if (byteArr[1] == 0)
                {
                    length = 1;
                }
                else if (byteArr[2] == 0)
                {
                    length = 2;
                }
                else if (byteArr[3] == 0)
                {
                    length = 3;
                }
                else
                {
                    length = 4;
                }
                // For example, 'a','b',0,0 gives length 2 and adds "ab", while 'a','b','c','d'
                // gives length 4 and adds "abcd". Encoding.ASCII replaces bytes above 0x7F with
                // '?'.
                string chunk = Encoding.ASCII.GetString(byteArr, 0, length);
                strs.Add(chunk);
                // The flag stays true only when all four bytes are non-zero, which means the
                // terminator is still ahead and another chunk has to be read.
                cont.contents = length >= 4;
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        /// <summary>
        /// A continuation that ignores its unit argument and returns the prepared append
        /// computation, so the append runs after the computation it is bound to.
        /// </summary>
        internal sealed class StringChunkDelay : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public FSharpAsync<Unit> computation2;

            internal StringChunkDelay(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar0)
            {
                return computation2;
            }
        }

        /// <summary>
        /// Sequences computation1 before part2, here the empty Zero step followed by the chunk
        /// append.
        /// </summary>
        internal sealed class StringChunkBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<Unit> computation1;
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;

            internal StringChunkBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
            }
        }

        /// <summary>
        /// Checks the byte count of one chunk read before that chunk is decoded.
        /// </summary>
        internal sealed class StringChunkReadHandler : FSharpFunc<int, FSharpAsync<Unit>>
        {
            public List<string> strs;
            public FSharpRef<bool> cont;
            public byte[] byteArr;

            internal StringChunkReadHandler(List<string> strs, FSharpRef<bool> cont, byte[] byteArr)
            {
                this.strs = strs;
                this.cont = cont;
                this.byteArr = byteArr;
            }

            public override FSharpAsync<Unit> Invoke(int bytesRead)
            {
                // ReadAtLeastAsync is called with end-of-stream errors turned off, so a stream
                // that ends mid-chunk shows up as a count below 4. Throwing here stops the string
                // read instead of decoding stale bytes from an earlier pass.
                if (bytesRead != 4)
                {
                    throw new MalformedMessageException("Unexpected end of stream");
                }
                FSharpAsync<Unit> check = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                // Delay defers StringChunkAppender until it is bound and run, so the buffer is
                // decoded only after this read has filled it.
                FSharpAsync<Unit> append = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new StringChunkAppender(strs, cont, byteArr));
                FSharpFunc<Unit, FSharpAsync<Unit>> next = new StringChunkDelay(append);
                return AsyncPrimitives.MakeAsync<Unit>(new StringChunkBind(check, next));
            }
        }

        /// <summary>
        /// Binds the byte count of the read to StringChunkReadHandler.
        /// </summary>
        internal sealed class StringChunkReadBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<int> computation;
            public FSharpFunc<int, FSharpAsync<Unit>> binder;

            internal StringChunkReadBind(FSharpAsync<int> computation, FSharpFunc<int, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, int>(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// One pass of the string reader, which reads a chunk into byteArr and then checks and
        /// appends it; strs, cont and byteArr belong to the whole string and persist across passes.
        /// </summary>
        internal sealed class ap : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Stream input;
            public List<string> strs;
            public FSharpRef<bool> cont;
            public byte[] byteArr;

            internal ap(Stream input, List<string> strs, FSharpRef<bool> cont, byte[] byteArr)
            {
                this.input = input;
                this.strs = strs;
                this.cont = cont;
                this.byteArr = byteArr;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Reads into the shared byteArr. This buffer is reused on every pass, so it must
                // hold exactly four bytes for the zero scan and the length check to agree; a chunk
                // split across reads is read on until its four bytes are in, or the stream ends.
                FSharpAsync<int> read = FSharpAsync.AwaitTask(input.ReadAtLeastAsync(byteArr, byteArr.Length, false).AsTask());
                // A new handler is built on each pass, but it refers to the same list, flag and
                // buffer, which is how the decoded chunk and the continue flag are carried to the
                // next pass.
                FSharpFunc<int, FSharpAsync<Unit>> binder = new StringChunkReadHandler(strs, cont, byteArr);
                return AsyncPrimitives.MakeAsync<Unit>(new StringChunkReadBind(read, binder));
            }
        }

        /// <summary>
        /// Completes the activation with the finished string.
        /// </summary>
        internal sealed class StringResult : FSharpFunc<AsyncActivation<string>, AsyncReturn>
        {
            public string value;

            internal StringResult(string value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<string> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Builds the string from the chunks collected so far by concatenating them in the order
        /// they were read.
        /// </summary>
        internal sealed class ar : FSharpFunc<Unit, FSharpAsync<string>>
        {
            public List<string> strs;

            internal ar(List<string> strs)
            {
                this.strs = strs;
            }

            public override FSharpAsync<string> Invoke(Unit unitVar)
            {
                // For example, ["abcd", "ef"] gives "abcdef". If the text fills whole chunks, the
                // terminator arrives in a chunk of its own and adds an empty string, so "abcd"
                // followed by 00 00 00 00 still gives "abcd".
                string result = string.Concat((IEnumerable<string>)strs);
                return AsyncPrimitives.MakeAsync<string>(new StringResult(result));
            }
        }

        /// <summary>
        /// A continuation that ignores its unit argument and returns the prepared string
        /// computation, so the result is produced only after the computation it is bound to.
        /// </summary>
        internal sealed class at : FSharpFunc<Unit, FSharpAsync<string>>
        {
            public FSharpAsync<string> computation2;

            internal at(FSharpAsync<string> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<string> Invoke(Unit unitVar0)
            {
                return computation2;
            }
        }

        internal sealed partial class au : FSharpFunc<AsyncActivation<string>, AsyncReturn>
        {
            /// <summary>
            /// computation1 produces no value and part2 produces the string, which lets the string
            /// be built only after computation1 has finished.
            /// </summary>
            public FSharpAsync<Unit> computation1;
            public FSharpFunc<Unit, FSharpAsync<string>> part2;
        }
    }
}
