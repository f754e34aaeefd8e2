/*
 * Builds the asynchronous steps for writing a length-prefixed blob and a type tag string to a
 * stream, and for reading back a type tag string and an address pattern with validation. Each step
 * is a function object that starts one stream operation and passes its async, together with the
 * next step, to a small wrapper that calls AsyncPrimitives.Bind, so writes reach the stream
 * strictly in chain order. Nothing touches the stream until the composed FSharpAsync is started;
 * building a chain only allocates these objects. Writers share the static commaBuf and
 * strPaddingBuffers of the enclosing Osc class, and readers throw MalformedMessageException when
 * the first character is not the expected ',' or '/'. Anything else writing to the same stream
 * while a chain runs would land between its pieces.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
namespace FSharp
{
    public static partial class Osc
    {
        internal sealed partial class bq : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            /// <summary>
            /// The stream and payload are captured here because this step runs later, as the
            /// continuation of the length-prefix write, and must write to the same stream with the
            /// same array.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal bq(Stream output, byte[] value)
            {
                this.output = output;
                this.value = value;
            }

            /// <summary>
            /// Second step of the blob write: starts writing the raw payload and binds bo with the
            /// same stream and array, so whatever bo writes follows the payload directly.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit _arg1)
            {
                // AsyncWrite with no offset or count writes the whole array; a zero-length payload
                // writes nothing here, but the chain still goes on to bo.
                FSharpAsync<Unit> _arg2 = global::Microsoft.FSharp.Control.CommonExtensions.AsyncWrite(output, value, null, null);
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new Osc.bo(output, value);
                // MakeAsync only wraps the bind; the payload write starts when the chain reaches
                // this step at run time, not when Invoke returns.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync((FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>)new Osc.bp(_arg2, binder));
            }
        }

        /// <summary>
        /// Sequencing wrapper for Unit steps: on activation it runs computation and calls binder
        /// only if computation succeeds, so an exception from the earlier write skips the later
        /// ones and reaches the same activation.
        /// </summary>
        [Serializable]
        internal sealed class br : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            /// <summary>
            /// The step that must finish first; bs passes the length-prefix write here.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            /// <summary>
            /// Continuation run after computation succeeds; bs passes a bq holding the same stream
            /// and payload.
            /// </summary>
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal br(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<Unit> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Entry step of the blob write: length prefix, then payload, then bo's output.
        /// </summary>
        [Serializable]
        internal sealed class bs : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Stream output;
            public byte[] value;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal bs(Stream output, byte[] value)
            {
                this.output = output;
                this.value = value;
            }

            /// <summary>
            /// Reading value.Length happens when Invoke runs, so a null array fails here before any
            /// byte reaches the stream.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // The prefix is the array length in bytes; for a 5-byte array the prefix is 5,
                // followed by those 5 bytes.
                FSharpAsync<Unit> _arg3 = writeOscInt32Async(output, value.Length);
                // A fresh bq is made on each call because it captures this call's stream and
                // array.
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new Osc.bq(output, value);
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync((FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>)new Osc.br(_arg3, binder));
            }
        }

        /// <summary>
        /// Completes an async string at once with the captured value, without doing any I/O.
        /// </summary>
        [Serializable]
        internal sealed class bt : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public string value;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal bt(string value)
            {
                this.value = value;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<string> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Behaves exactly like bt: an immediate string result with no I/O.
        /// </summary>
        [Serializable]
        internal sealed class bu : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public string value;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal bu(string value)
            {
                this.value = value;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<string> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Immediate string result; bw uses it to hand back the tag text after the comma is
        /// stripped.
        /// </summary>
        [Serializable]
        internal sealed class bv : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public string value;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal bv(string value)
            {
                this.value = value;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<string> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Continuation of the type tag read: checks the parsed string and returns it without its
        /// leading comma.
        /// </summary>
        [Serializable]
        internal sealed class bw : FSharpFunc<string, FSharpAsync<string>>
        {
            /// <summary>
            /// Shared instance; the class holds no state, so every read chain can reuse it.
            /// </summary>
            internal static readonly Osc.bw kx = new Osc.bw();

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal bw()
            {
            }

            public override FSharpAsync<string> Invoke(string str)
            {
                // An empty string is rejected before indexing str[0]; the message says "null" even
                // though the input was an empty string.
                if (str.Length == 0) {
                    throw new Osc.MalformedMessageException("Invalid type tag. Expected ',' but got null");
                }
                // Any other first character is reported in the message, e.g. "ifs" fails with 'i'.
                if (str[0] != ',') {
                    throw new Osc.MalformedMessageException(global::Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<string>(new global::Microsoft.FSharp.Core.PrintfFormat<string, Unit, string, string, char>("Invalid type tag. Expected ',' but got '%P()'", new object[] {
                        str[0]
                    }, null)));
                }
                // Because str.Length - 1 is always below str.Length, the comparison always picks
                // str.Length - 1, so the count passed to Substring is that value.
                string tags;
                int _arg1 = str.Length - 1;
                int _arg2 = str.Length;
                int _arg3 = ((_arg1 < (0 + _arg2)) ? (_arg1) : ((0 + _arg2) - 1));
                int _arg4 = _arg3;
                int _arg5 = (_arg4 - 1) + 1;
                // Example: ",ifs" has length 4, count 3, result "ifs"; "," gives count 0 and
                // String.Empty without calling Substring.
                tags = ((_arg5 <= 0) ? (String.Empty) : (str.Substring(1, _arg5)));
                // The result is the tag text only; the comma is dropped here and not returned to
                // the caller.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync((FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>)new Osc.bv(tags));
            }
        }

        /// <summary>
        /// Sequencing wrapper for string steps: runs computation, then passes its string to binder,
        /// and the async binder returns gives the final result.
        /// </summary>
        [Serializable]
        internal sealed class bx : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<string> computation;
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpAsync<string>> binder;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal bx(FSharpAsync<string> computation, FSharpFunc<string, FSharpAsync<string>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<string> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Entry step of the type tag read from input.
        /// </summary>
        [Serializable]
        internal sealed class bz : FSharpFunc<Unit, FSharpAsync<string>>
        {
            public Stream input;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal bz(Stream input)
            {
                this.input = input;
            }

            public override FSharpAsync<string> Invoke(Unit unitVar)
            {
                // Errors raised by parseOscStringAsync surface before bw runs, so bw only ever
                // sees a string that parsed.
                FSharpAsync<string> _arg4 = parseOscStringAsync(input);
                // The shared kx instance is reused instead of allocating a new validator per read.
                FSharpFunc<string, FSharpAsync<string>> binder = Osc.bw.kx;
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync((FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>)new Osc.bx(_arg4, binder));
            }
        }

        /// <summary>
        /// Terminal Unit step: completes with null, which is how the F# unit value () is
        /// represented in .NET.
        /// </summary>
        [Serializable]
        internal sealed class ca : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            /// <summary>
            /// Shared instance; stateless, so cb can return it on every call.
            /// </summary>
            internal static readonly Osc.ca ky = new Osc.ca();

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ca()
            {
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess(null);
            }
        }

        /// <summary>
        /// Last binder of the tag-string write: ignores the padding write's Unit result and
        /// finishes the chain through ca.ky.
        /// </summary>
        [Serializable]
        internal sealed class cb : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            /// <summary>
            /// Shared instance reused by every cd.
            /// </summary>
            internal static readonly Osc.cb kz = new Osc.cb();

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal cb()
            {
            }

            public override FSharpAsync<Unit> Invoke(Unit _arg3)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync((FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>)Osc.ca.ky);
            }
        }

        /// <summary>
        /// Sequencing wrapper joining the padding write to cb.
        /// </summary>
        [Serializable]
        internal sealed class cc : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal cc(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<Unit> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Third step of the tag-string write: writes the padding chosen from the tag's byte count.
        /// </summary>
        [Serializable]
        internal sealed class cd : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Stream output;
            public byte[] bytes;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal cd(Stream output, byte[] bytes)
            {
                this.output = output;
                this.bytes = bytes;
            }

            public override FSharpAsync<Unit> Invoke(Unit _arg2)
            {
                // The index (bytes.Length + 1) % 4 is always 0 to 3, so strPaddingBuffers needs at
                // least four entries; e.g. 2 tag bytes give index 3, 4 tag bytes give index 1, 3
                // tag bytes give index 0.
                FSharpAsync<Unit> _arg3 = global::Microsoft.FSharp.Control.CommonExtensions.AsyncWrite(output, strPaddingBuffers[(bytes.Length + 1) % 4], null, null);
                // cb.kz closes the chain once the padding write succeeds.
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = Osc.cb.kz;
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync((FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>)new Osc.cc(_arg3, binder));
            }
        }

        /// <summary>
        /// Sequencing wrapper joining the tag-bytes write to cd.
        /// </summary>
        [Serializable]
        internal sealed class ce : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ce(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<Unit> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Second step of the tag-string write: tag bytes, then padding.
        /// </summary>
        [Serializable]
        internal sealed class cf : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Stream output;
            public byte[] bytes;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal cf(Stream output, byte[] bytes)
            {
                this.output = output;
                this.bytes = bytes;
            }

            public override FSharpAsync<Unit> Invoke(Unit _arg1)
            {
                // An empty tag writes no bytes here, but cd still writes padding, chosen by index
                // 1.
                FSharpAsync<Unit> _arg4 = global::Microsoft.FSharp.Control.CommonExtensions.AsyncWrite(output, bytes, null, null);
                // cd receives the same array so padding is computed from the bytes just written,
                // not from a separate count.
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new Osc.cd(output, bytes);
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync((FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>)new Osc.ce(_arg4, binder));
            }
        }

        /// <summary>
        /// Sequencing wrapper joining the commaBuf write to cf.
        /// </summary>
        [Serializable]
        internal sealed class cg : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal cg(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<Unit> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Entry step of the type tag string write: commaBuf, then the ASCII tag bytes, then
        /// padding.
        /// </summary>
        [Serializable]
        internal sealed class ch : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public Stream output;
            public string value;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ch(Stream output, string value)
            {
                this.output = output;
                this.value = value;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                // Encoding.ASCII turns characters outside 0–127 into '?', so such tags are written
                // altered rather than rejected; encoding happens as soon as Invoke runs, before
                // any write.
                byte[] bytes = Encoding.ASCII.GetBytes(value);
                // commaBuf goes out before the tag bytes; bw on the read side strips one leading
                // comma, so text passed here without a comma reads back unchanged.
                FSharpAsync<Unit> _arg5 = global::Microsoft.FSharp.Control.CommonExtensions.AsyncWrite(output, commaBuf, null, null);
                // The encoded byte array, not the string, travels on, so padding depends on the
                // byte count actually written.
                FSharpFunc<Unit, FSharpAsync<Unit>> binder = new Osc.cf(output, bytes);
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync((FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>)new Osc.cg(_arg5, binder));
            }
        }

        /// <summary>
        /// Immediate string result with no I/O, like bt.
        /// </summary>
        [Serializable]
        internal sealed class ci : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public string value;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ci(string value)
            {
                this.value = value;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<string> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Immediate string result with no I/O, like bt.
        /// </summary>
        [Serializable]
        internal sealed class cj : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public string value;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal cj(string value)
            {
                this.value = value;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<string> ctxt)
            {
                return ctxt.OnSuccess(value);
            }
        }

        /// <summary>
        /// Completes with the validated address pattern exactly as it was read.
        /// </summary>
        [Serializable]
        internal sealed class ck : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            public string str;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal ck(string str)
            {
                this.str = str;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<string> ctxt)
            {
                return ctxt.OnSuccess(str);
            }
        }

        /// <summary>
        /// Continuation of the address pattern read: requires a leading '/'.
        /// </summary>
        [Serializable]
        internal sealed class cl : FSharpFunc<string, FSharpAsync<string>>
        {
            /// <summary>
            /// Shared stateless instance reused by every cn.
            /// </summary>
            internal static readonly Osc.cl la = new Osc.cl();

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal cl()
            {
            }

            public override FSharpAsync<string> Invoke(string str)
            {
                // An empty string is rejected before indexing; the message says "null" although
                // the input was empty.
                if (str.Length == 0) {
                    throw new Osc.MalformedMessageException("Invalid address pattern. Expected '/' but got null");
                }
                // Any other first character is reported, e.g. "foo" fails with 'f'.
                if (str[0] != '/') {
                    throw new Osc.MalformedMessageException(global::Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<string>(new global::Microsoft.FSharp.Core.PrintfFormat<string, Unit, string, string, char>("Invalid address pattern. Expected '/' but got '%P()'", new object[] {
                        str[0]
                    }, null)));
                }
                // The whole string, slash included, is returned; unlike bw, nothing is stripped.
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync((FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>)new Osc.ck(str));
            }
        }

        /// <summary>
        /// Sequencing wrapper joining the string parse to cl's validation.
        /// </summary>
        [Serializable]
        internal sealed class cm : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<string> computation;
            [global::System.Diagnostics.DebuggerBrowsableAttribute(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpAsync<string>> binder;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal cm(FSharpAsync<string> computation, FSharpFunc<string, FSharpAsync<string>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<string> ctxt)
            {
                return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Entry step of the address pattern read from input.
        /// </summary>
        [Serializable]
        internal sealed class cn : FSharpFunc<Unit, FSharpAsync<string>>
        {
            public Stream input;

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal cn(Stream input)
            {
                this.input = input;
            }

            public override FSharpAsync<string> Invoke(Unit unitVar)
            {
                // A failure inside parseOscStringAsync propagates through the bind, and cl is
                // never called.
                FSharpAsync<string> _arg6 = parseOscStringAsync(input);
                // Shared validator, so reads allocate only the parse and the wrapper.
                FSharpFunc<string, FSharpAsync<string>> binder = Osc.cl.la;
                return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync((FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<string>, global::Microsoft.FSharp.Control.AsyncReturn>)new Osc.cm(_arg6, binder));
            }
        }

        /// <summary>
        /// Terminal Unit step with the same immediate null completion as ca.
        /// </summary>
        [Serializable]
        internal sealed class co : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<Unit>, global::Microsoft.FSharp.Control.AsyncReturn>
        {
            /// <summary>
            /// Shared stateless instance.
            /// </summary>
            internal static readonly Osc.co lb = new Osc.co();

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
            internal co()
            {
            }

            public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<Unit> ctxt)
            {
                return ctxt.OnSuccess(null);
            }
        }
    }
}
