/*
 * Sends an OSC message over a client's network stream, with each async step built as an F#
 * continuation object. SendMessage picks the framing from the Tag of mj. For Tag 1,
 * writeOscMessageAsync first serialises the message into a MemoryStream. SlipEncode then copies
 * those bytes out as a frame with a 0xC0 byte at each end, and hands any in-message 0xC0 or 0xDB
 * byte to its own writer. The encoding loop and the final remainder writer share one
 * FSharpRef<int> marking where the unwritten run of plain bytes begins, so plain bytes go out in
 * runs. The Bind classes chain the steps so that every write happens in array order.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using System;
using System.Diagnostics;
using System.IO;

namespace FSharp
{
    public static partial class Osc
    {
        // Binds the write of the bytes before an escape character to the escape writer
        [Serializable]
        internal sealed class WriteEscapedChunkBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
            [DebuggerNonUserCode]
            internal WriteEscapedChunkBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// Runs computation, the write of the plain run, and only after it succeeds calls
            /// binder (WriteEscapedEscape). A failure or cancellation of the write goes to ctxt,
            /// and binder never runs.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        // Writes the pending bytes that come before an escape character (0xDB)
        [Serializable]
        internal sealed class WriteBeforeEscapeByte : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Stream ioStream;
            public byte[] arr;
            /// <summary>
            /// The same reference object that EncodeByte and WriteRemainderAndEnd hold; its
            /// contents is the index of the first byte not yet written.
            /// </summary>
            public FSharpRef<int> startI;
            public int i;
            [DebuggerNonUserCode]
            internal WriteBeforeEscapeByte(Stream ioStream, byte[] arr, FSharpRef<int> startI, int i)
            {
                this.ioStream = ioStream;
                this.arr = arr;
                this.startI = startI;
                this.i = i;
            }

            /// <summary>
            /// Reads startI.contents here, when the Delay wrapper starts, not in the constructor,
            /// so it sees any move of the mark made by earlier loop iterations. It writes from
            /// startI up to but not including i, so the 0xDB at i is not part of this write.
            /// Example: arr {0x01, 0x02, 0xDB, 0x03} with startI 0 and i 2 writes a count of 2
            /// bytes, 0x01 and 0x02; if startI equals i the count is 0.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                FSharpAsync<Unit> writeOperation = CommonExtensions.AsyncWrite(ioStream, arr, FSharpOption<int>.Some(startI.contents), FSharpOption<int>.Some(i - startI.contents));
                // Receives the same startI reference and index i, so any change it makes to the
                // mark is seen by later iterations and by WriteRemainderAndEnd.
                FSharpFunc<Unit, FSharpAsync<Unit>> part2 = new WriteEscapedEscape(ioStream, startI, i);
                return AsyncPrimitives.MakeAsync<Unit>(new WriteEscapedChunkBind(writeOperation, part2));
            }
        }

        /// <summary>
        /// Completes the escape step at once with unit, which F# represents as null, hence
        /// OnSuccess(null); it holds no state, so one shared Instance serves every call.
        /// </summary>
        [Serializable]
        internal sealed class ReturnUnitAfterEscape : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal ReturnUnitAfterEscape()
            {
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess(null);
            }

            internal static readonly ReturnUnitAfterEscape Instance = new ReturnUnitAfterEscape();
        }

        [Serializable]
        internal sealed class ContinueAfterEscape : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal ContinueAfterEscape()
            {
            }

            /// <summary>
            /// Discards the unit result of the preceding escape write and ends the step with an
            /// async that succeeds immediately.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit _arg12)
            {
                return AsyncPrimitives.MakeAsync<Unit>(ReturnUnitAfterEscape.Instance);
            }

            internal static readonly ContinueAfterEscape Instance = new ContinueAfterEscape();
        }

        [Serializable]
        internal sealed class EscapeByteBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
            [DebuggerNonUserCode]
            internal EscapeByteBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// Binds the delayed WriteBeforeEscapeByte to ContinueAfterEscape, so the 0xDB case of
            /// EncodeByte completes only after its whole write chain has.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        // Body of the SLIP encoding loop: handles one byte of the message
        [Serializable]
        internal sealed class EncodeByte : FSharpFunc<int, FSharpAsync<Unit>>
        {
            public Stream ioStream;
            public byte[] arr;
            public FSharpRef<int> startI;
            [DebuggerNonUserCode]
            internal EncodeByte(Stream ioStream, byte[] arr, FSharpRef<int> startI)
            {
                this.ioStream = ioStream;
                this.arr = arr;
                this.startI = startI;
            }

            /// <summary>
            /// The async For loop calls this once per index and waits for the returned async before
            /// moving to the next index, so writes for earlier bytes finish first.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(int i)
            {
                byte val = arr[i];

                switch (val)
                {
                    // 0xC0, termination byte
                    case 192:
                        {
                            // The 0xC0 case passes the shared startI and the index to
                            // WriteSegmentThenEscapedEnd. Delay keeps that body from running until
                            // the async is started, and EscapeBind then chains it to
                            // EscapeContinuation.
                            FSharpAsync<Unit> writeOperation1 = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WriteSegmentThenEscapedEnd(ioStream, arr, startI, i));
                            FSharpFunc<Unit, FSharpAsync<Unit>> part2 = EscapeContinuation.Instance;
                            return AsyncPrimitives.MakeAsync<Unit>(new EscapeBind(writeOperation1, part2));
                        }
                    // 0xDB, escape character
                    case 219:
                        {
                            // Same shape for 0xDB: the delayed run-then-escape writer is bound to
                            // ContinueAfterEscape.
                            FSharpAsync<Unit> writeOperation1 = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WriteBeforeEscapeByte(ioStream, arr, startI, i));
                            FSharpFunc<Unit, FSharpAsync<Unit>> part2 = ContinueAfterEscape.Instance;
                            return AsyncPrimitives.MakeAsync<Unit>(new EscapeByteBind(writeOperation1, part2));
                        }
                    default:
                        // Any other byte writes nothing now; it stays in the pending run that
                        // starts at startI and goes out with the next escape write or with the
                        // remainder.
                        return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }
            }
        }

        [Serializable]
        internal sealed class ReturnUnitAfterRemainder : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerNonUserCode]
            internal ReturnUnitAfterRemainder()
            {
            }

            /// <summary>
            /// Completes the remainder step at once with unit (null); stateless, so a single
            /// Instance is shared.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess(null);
            }

            internal static readonly ReturnUnitAfterRemainder Instance = new ReturnUnitAfterRemainder();
        }

        [Serializable]
        internal sealed class ContinueAfterRemainder : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerNonUserCode]
            internal ContinueAfterRemainder()
            {
            }

            /// <summary>
            /// Ignores the unit from the remainder write and returns an async that succeeds
            /// immediately.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit _arg13)
            {
                return AsyncPrimitives.MakeAsync<Unit>(ReturnUnitAfterRemainder.Instance);
            }

            internal static readonly ContinueAfterRemainder Instance = new ContinueAfterRemainder();
        }

        [Serializable]
        internal sealed class RemainderBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
            [DebuggerNonUserCode]
            internal RemainderBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            /// <summary>
            /// Starts the remainder write and continues with ContinueAfterRemainder only after it
            /// succeeds.
            /// </summary>
            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        // SLIP encoding - end with termination byte
        [Serializable]
        internal sealed class WriteEndByte : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Stream ioStream;
            [DebuggerNonUserCode]
            internal WriteEndByte(Stream ioStream)
            {
                this.ioStream = ioStream;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Runs only when its Delay wrapper is started, so the closing 0xC0 follows the
                // remainder; it is a synchronous WriteByte, and Zero then completes at once.
                ioStream.WriteByte(0xC0);
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
        }

        [Serializable]
        internal sealed class ThenWriteEndByte : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation2;
            [DebuggerNonUserCode]
            internal ThenWriteEndByte(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar0)
            {
                // Ignores the unit result and returns the prebuilt writeEnd; because writeEnd is a
                // Delay, the end byte is not written until this point.
                return computation2;
            }
        }

        [Serializable]
        internal sealed class RemainderThenEndBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;
            [DebuggerNonUserCode]
            internal RemainderThenEndBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Runs the remainder write, or Zero when nothing is left, and then part2, which
                // writes the end byte.
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
            }
        }

        // Write the rest of the bytes if needed, then the termination byte
        [Serializable]
        internal sealed class WriteRemainderAndEnd : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Stream ioStream;
            public byte[] arr;
            public FSharpRef<int> startI;
            [DebuggerNonUserCode]
            internal WriteRemainderAndEnd(Stream ioStream, byte[] arr, FSharpRef<int> startI)
            {
                this.ioStream = ioStream;
                this.arr = arr;
                this.startI = startI;
            }

            /// <summary>
            /// Starts after the encoding loop has finished, so startI holds its final value.
            /// Example: with Length 5 and startI 3 it writes a count of 2 bytes from index 3; with
            /// startI 5 it writes nothing. For an empty array, 0 is not less than 0, so only the
            /// end byte follows the opening one, giving C0 C0.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                FSharpAsync<Unit> writeRestOfBits;
                if (startI.contents < arr.Length)
                {
                    FSharpAsync<Unit> writeOperation = CommonExtensions.AsyncWrite(ioStream, arr, FSharpOption<int>.Some(startI.contents), FSharpOption<int>.Some(arr.Length - startI.contents));
                    FSharpFunc<Unit, FSharpAsync<Unit>> continuation = ContinueAfterRemainder.Instance;
                    writeRestOfBits = AsyncPrimitives.MakeAsync<Unit>(new RemainderBind(writeOperation, continuation));
                }
                else
                {
                    writeRestOfBits = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
                }

                FSharpAsync<Unit> writeEnd = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WriteEndByte(ioStream));
                FSharpFunc<Unit, FSharpAsync<Unit>> part2 = new ThenWriteEndByte(writeEnd);
                return AsyncPrimitives.MakeAsync<Unit>(new RemainderThenEndBind(writeRestOfBits, part2));
            }
        }

        [Serializable]
        internal sealed class ThenWriteRemainder : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation2;
            [DebuggerNonUserCode]
            internal ThenWriteRemainder(FSharpAsync<Unit> computation2)
            {
                this.computation2 = computation2;
            }

            /// <summary>
            /// Ignores the loop's unit result and returns the delayed remainder-and-end writer, so
            /// that writer starts only after every iteration has completed.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar0)
            {
                return computation2;
            }
        }

        [Serializable]
        internal sealed class EncodeLoopBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation1;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> part2;
            [DebuggerNonUserCode]
            internal EncodeLoopBind(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Unit>> part2)
            {
                this.computation1 = computation1;
                this.part2 = part2;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Runs the whole For loop first, then the remainder and closing byte.
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation1, part2);
            }
        }

        // SLIP-encodes the serialised message held in the temporary stream
        [Serializable]
        internal sealed class SlipEncode : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Stream ioStream;
            public MemoryStream tmpStream;
            [DebuggerNonUserCode]
            internal SlipEncode(Stream ioStream, MemoryStream tmpStream)
            {
                this.ioStream = ioStream;
                this.tmpStream = tmpStream;
            }

            public override FSharpAsync<Unit> Invoke(Unit _arg8)
            {
                // ToArray copies the whole buffer whatever its Position, so the stream need not be
                // rewound after serialisation. The opening 0xC0 below is written synchronously
                // before any async is returned, so it precedes every byte the loop writes.
                byte[] arr = tmpStream.ToArray(); // read temporary stream to array

                // SLIP encoding - begin with termination byte
                ioStream.WriteByte(0xC0);

                // The pending run starts at index 0; a reference cell is used so closures built
                // now can both read and move the mark while the loop runs.
                FSharpRef<int> startI = new FSharpRef<int>(0);

                // RangeInt32(0, 1, arr.Length - 1) yields the indices 0 to Length - 1 inclusive;
                // for an empty array it is 0..-1, which is empty, so the loop writes nothing.
                FSharpAsync<Unit> forOperation = ExtraTopLevelOperators.DefaultAsyncBuilder.For<int>(
                    Operators.OperatorIntrinsics.RangeInt32(0, 1, arr.Length - 1),
                    new EncodeByte(ioStream, arr, startI));

                // Delay makes WriteRemainderAndEnd read startI only after the loop, not at
                // construction, when it would still be 0.
                FSharpAsync<Unit> writeOperation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new WriteRemainderAndEnd(ioStream, arr, startI));

                FSharpFunc<Unit, FSharpAsync<Unit>> part2 = new ThenWriteRemainder(writeOperation);

                return AsyncPrimitives.MakeAsync<Unit>(new EncodeLoopBind(forOperation, part2));
            }
        }

        [Serializable]
        internal sealed class SlipEncodeBind : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;
            [DebuggerNonUserCode]
            internal SlipEncodeBind(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Runs the serialisation into the temporary stream first, so the buffer is
                // complete by the time SlipEncode calls ToArray.
                return AsyncPrimitives.Bind<Unit, Unit>(ctxt, computation, binder);
            }
        }

        // Serialises the message into the temporary stream, then SLIP-encodes it onto the output stream
        [Serializable]
        internal sealed class WriteSlipFramed : FSharpFunc<MemoryStream, FSharpAsync<Unit>>
        {
            public OscMessage msg;
            public Stream ioStream;
            [DebuggerNonUserCode]
            internal WriteSlipFramed(OscMessage msg, Stream ioStream)
            {
                this.msg = msg;
                this.ioStream = ioStream;
            }

            public override FSharpAsync<Unit> Invoke(MemoryStream tmpStream)
            {
                // The message is fully written to tmpStream before the SLIP step starts, because
                // SlipEncodeBind runs SlipEncode only after this async succeeds.
                FSharpAsync<Unit> partialMessage = writeOscMessageAsync(tmpStream, msg);
                FSharpFunc<Unit, FSharpAsync<Unit>> part2 = new SlipEncode(ioStream, tmpStream);
                return AsyncPrimitives.MakeAsync<Unit>(new SlipEncodeBind(partialMessage, part2));
            }
        }

        // Sends a message over the client's stream
        [Serializable]
        internal sealed class SendMessage : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public OscTcpClient @this;
            public OscMessage msg;
            [DebuggerNonUserCode]
            internal SendMessage(OscTcpClient @this, OscMessage msg)
            {
                this.@this = @this;
                this.msg = msg;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Both branches use the same client stream, taken at the moment the send runs
                // rather than when SendMessage is constructed.
                Stream ioStream = this.@this.tcpClient.GetStream();

                // Tag 1 of mj selects the SLIP path; any other tag passes the same message and
                // stream to WriteMessageToBuffer. In both branches Using disposes the MemoryStream
                // when the async completes, fails or is cancelled, so the buffer stays alive for
                // the whole send.
                if (this.@this.mj.Tag == 1)
                {
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<MemoryStream, Unit>(new MemoryStream(), new WriteSlipFramed(msg, ioStream));
                }
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<MemoryStream, Unit>(new MemoryStream(), new WriteMessageToBuffer(msg, ioStream));
            }
        }
    }
}
