/*
 * Builds F# async workflows that read and write OSC messages on a Stream, and defines the
 * DispatchTable union that maps names to handlers. Reading starts in ParseMessageDelay, which
 * reads the address pattern and binds the resulting string to ParseMessageStep for the rest of the
 * message. Writing starts in WriteMessageDelay. It writes the address pattern first.
 * WriteTypeTagsAndArguments then turns each atom of the message's Data into a type-tag character
 * and a deferred writer, writes the joined tag string, and finally runs the writers one after
 * another. Each step is a function object whose fields hold the stream and values it needs later.
 */
using System;
using Microsoft.FSharp.Core;


namespace FSharp
{
  public static partial class Osc
  {
    /// <summary>
    /// Async body that runs the address-pattern read and, once it yields a string, passes that
    /// string to binder. The OscMessage that binder's async produces becomes the result of the
    /// whole read, and binder only runs after computation succeeds.
    /// </summary>
    [global::System.Serializable]

    internal sealed class ParseMessageBind : FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<OscMessage>, global::Microsoft.FSharp.Control.AsyncReturn>
    {
      /// <summary>
      /// The async that reads the address pattern; its string result is fed to binder.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Control.FSharpAsync<string> computation;
      /// <summary>
      /// Continuation that turns the address pattern into the async producing the parsed message.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Control.FSharpAsync<OscMessage>> binder;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal ParseMessageBind(global::Microsoft.FSharp.Control.FSharpAsync<string> computation, global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Control.FSharpAsync<OscMessage>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }
      /// <summary>
      /// Called with the activation context of the running workflow, so the bound result flows to
      /// that context's success continuation.
      /// </summary>
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<OscMessage> ctxt)
      {
        return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<OscMessage, string>(ctxt, this.computation, this.binder);
      }
    }
    /// <summary>
    /// Delayed body of the message reader: the stream is captured at construction, but the address
    /// read and the argument parse are only built when Invoke runs with unit.
    /// </summary>
    [global::System.Serializable]

    internal sealed class ParseMessageDelay : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<OscMessage>>
    {
      /// <summary>
      /// Stream shared by both stages; the address read and ParseMessageStep advance the same
      /// position, so they must run in this order on one stream.
      /// </summary>
      public global::System.IO.Stream input;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal ParseMessageDelay(global::System.IO.Stream input)
      {
        this.input = input;
      }
      /// <summary>
      /// Reads the address pattern first and only then hands the stream to ParseMessageStep,
      /// which relies on the stream being positioned just past the address.
      /// </summary>
      public override global::Microsoft.FSharp.Control.FSharpAsync<OscMessage> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
      {
        global::Microsoft.FSharp.Control.FSharpAsync<string> addressPattern = Osc.parseOscAddressPatternAsync(this.input);
        // The same stream object is given to the next step, which continues from wherever the
        // address read left it.
        global::Microsoft.FSharp.Core.FSharpFunc<string, global::Microsoft.FSharp.Control.FSharpAsync<OscMessage>> parseArguments = new global::FSharp.Osc.ParseMessageStep(this.input);
        // Wrapping the bind in MakeAsync yields one FSharpAsync<OscMessage>, so callers see a
        // single read that returns the message.
        return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<OscMessage>(new global::FSharp.Osc.ParseMessageBind(addressPattern, parseArguments));
      }
    }
    /// <summary>
    /// Async body that does nothing and completes with unit; it holds no state.
    /// </summary>
    [global::System.Serializable]

    internal sealed class ZeroAsync : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>
    {
      /// <summary>
      /// One shared instance is enough, since the object carries no fields.
      /// </summary>
      internal static readonly global::FSharp.Osc.ZeroAsync Instance = new global::FSharp.Osc.ZeroAsync();
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal ZeroAsync()
      {
      }
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
      {
        // Zero of the default async builder completes at once with unit.
        return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
      }
    }
    /// <summary>
    /// Writer for atoms whose whole value is carried by the type tag ('T', 'F', 'N' and 'I'), so
    /// nothing is written to the stream for them.
    /// </summary>
    [global::System.Serializable]

    internal sealed class NoopWrite : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>
    {
      internal static readonly global::FSharp.Osc.NoopWrite Instance = new global::FSharp.Osc.NoopWrite();
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal NoopWrite()
      {
      }
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> Invoke(global::Microsoft.FSharp.Core.Unit unitVar0)
      {
        // Delay defers ZeroAsync until the async runs; running it writes no bytes and finishes
        // with unit.
        return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<global::Microsoft.FSharp.Core.Unit>(global::FSharp.Osc.ZeroAsync.Instance);
      }
    }
    /// <summary>
    /// Deferred writer for an int32 argument; the stream and value are captured when the tag is
    /// chosen and are written only when the write loop reaches this item.
    /// </summary>
    [global::System.Serializable]

    internal sealed class WriteInt32 : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>
    {
      public global::System.IO.Stream output;
      public int x;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal WriteInt32(global::System.IO.Stream output, int x)
      {
        this.output = output;
        this.x = x;
      }
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> Invoke(global::Microsoft.FSharp.Core.Unit unitVar0)
      {
        // Encoding of the value is left entirely to writeOscInt32Async.
        return Osc.writeOscInt32Async(this.output, this.x);
      }
    }
    /// <summary>
    /// Deferred writer for a float32 argument; like WriteInt32, it only holds the stream and value
    /// until invoked.
    /// </summary>
    [global::System.Serializable]

    internal sealed class WriteFloat32 : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>
    {
      public global::System.IO.Stream output;
      public float x;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal WriteFloat32(global::System.IO.Stream output, float x)
      {
        this.output = output;
        this.x = x;
      }
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> Invoke(global::Microsoft.FSharp.Core.Unit unitVar0)
      {
        return Osc.writeOscFloat32Async(this.output, this.x);
      }
    }
    /// <summary>
    /// Deferred writer for a string argument, holding the stream and the string until the loop
    /// reaches it.
    /// </summary>
    [global::System.Serializable]

    internal sealed class WriteString : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>
    {
      public global::System.IO.Stream output;
      public string x;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal WriteString(global::System.IO.Stream output, string x)
      {
        this.output = output;
        this.x = x;
      }
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> Invoke(global::Microsoft.FSharp.Core.Unit unitVar0)
      {
        return Osc.writeOscStringAsync(this.output, this.x);
      }
    }
    /// <summary>
    /// Deferred writer for a blob argument; the field holds the array reference taken from the
    /// atom, so changes to that array before the write runs show up in what is passed to
    /// writeOscBlobAsync.
    /// </summary>
    [global::System.Serializable]

    internal sealed class WriteBlob : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>
    {
      public global::System.IO.Stream output;
      public byte[] x;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal WriteBlob(global::System.IO.Stream output, byte[] x)
      {
        this.output = output;
        this.x = x;
      }
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> Invoke(global::Microsoft.FSharp.Core.Unit unitVar0)
      {
        return Osc.writeOscBlobAsync(this.output, this.x);
      }
    }
    /// <summary>
    /// Maps one OscAtom to a pair of its type-tag character and a deferred writer for its payload.
    /// Payload-free cases share the noop writer, so among the shown cases only the 'i', 'f', 's'
    /// and 'b' atoms get a writer that emits argument bytes.
    /// </summary>
    [global::System.Serializable]

    internal sealed class TypeTagAndWriter : global::Microsoft.FSharp.Core.FSharpFunc<OscAtom, global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>>
    {
      /// <summary>
      /// Stream captured into every payload writer this mapper creates.
      /// </summary>
      public global::System.IO.Stream output;
      /// <summary>
      /// Shared writer returned for atoms with no payload; WriteTypeTagsAndArguments passes
      /// NoopWrite.Instance here.
      /// </summary>
      public global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> noop;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal TypeTagAndWriter(global::System.IO.Stream output, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> noop)
      {
        this.output = output;
        this.noop = noop;
      }
      public override global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>> Invoke(OscAtom arg)
      {
        // Tag is the union case index. 0 is OscInt32, 1 is OscFloat32, 2 is OscString, 3 is
        // OscBlob, 4 is OscBool, and 5 maps to 'N'. Any other tag value falls to the default
        // branch and is written as 'I'.
        switch (arg.Tag)
        {
          case 0:
            {
              int intValue = ((OscAtom.OscInt32)arg)._intValue;
              return new global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>('i', new global::FSharp.Osc.WriteInt32(this.output, intValue));
            }
          case 1:
            {
              float floatValue = ((OscAtom.OscFloat32)arg)._floatValue;
              return new global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>('f', new global::FSharp.Osc.WriteFloat32(this.output, floatValue));
            }
          case 2:
            {
              string stringValue = ((OscAtom.OscString)arg)._stringValue;
              return new global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>('s', new global::FSharp.Osc.WriteString(this.output, stringValue));
            }
          case 3:
            {
              byte[] blobData = ((OscAtom.OscBlob)arg)._blobData;
              return new global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>('b', new global::FSharp.Osc.WriteBlob(this.output, blobData));
            }
          case 4:
            {
              OscAtom.OscBool boolAtom = (OscAtom.OscBool)arg;
              // The bool's value is encoded only in the tag: true gives 'T' and false gives 'F',
              // and neither one writes argument bytes.
              if (boolAtom.item)
              {
                return new global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>('T', this.noop);
              }
              return new global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>('F', this.noop);
            }
          case 5:
            {
              return new global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>('N', this.noop);
            }
          // Any tag other than 0 through 5 lands here and yields 'I' with no payload bytes.
          default:
            {
              return new global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>('I', this.noop);
            }
        }
      }
    }
    /// <summary>
    /// Async body that completes immediately with unit through the context's success continuation.
    /// </summary>
    [global::System.Serializable]

    internal sealed class ReturnUnit : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::Microsoft.FSharp.Core.Unit>, global::Microsoft.FSharp.Control.AsyncReturn>
    {
      internal static readonly global::FSharp.Osc.ReturnUnit Instance = new global::FSharp.Osc.ReturnUnit();
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal ReturnUnit()
      {
      }
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::Microsoft.FSharp.Core.Unit> ctxt)
      {
        // F# represents the unit value as null at runtime, so null here is the unit result.
        return ctxt.OnSuccess(null);
      }
    }
    /// <summary>
    /// Produces the continuation used after each argument write, so each loop step ends with unit.
    /// </summary>
    [global::System.Serializable]

    internal sealed class ReturnUnitAsync : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>
    {
      internal static readonly global::FSharp.Osc.ReturnUnitAsync Instance = new global::FSharp.Osc.ReturnUnitAsync();
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal ReturnUnitAsync()
      {
      }
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
      {
        // MakeAsync wraps the shared ReturnUnit body in a new FSharpAsync<unit> on each call.
        return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<global::Microsoft.FSharp.Core.Unit>(global::FSharp.Osc.ReturnUnit.Instance);
      }
    }
    /// <summary>
    /// Runs one argument's write async and then continues with binder, which RunWriteFunc sets to
    /// ReturnUnitAsync.
    /// </summary>
    [global::System.Serializable]

    internal sealed class WriteItemBind : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::Microsoft.FSharp.Core.Unit>, global::Microsoft.FSharp.Control.AsyncReturn>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> computation;
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> binder;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal WriteItemBind(global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> computation, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::Microsoft.FSharp.Core.Unit> ctxt)
      {
        return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Core.Unit>(ctxt, this.computation, this.binder);
      }
    }
    /// <summary>
    /// Body of the argument loop: for each writer function it produces the async to run for that
    /// item.
    /// </summary>
    [global::System.Serializable]

    internal sealed class RunWriteFunc : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>
    {
      /// <summary>
      /// Stateless, so the one static instance serves every loop.
      /// </summary>
      internal static readonly global::FSharp.Osc.RunWriteFunc Instance = new global::FSharp.Osc.RunWriteFunc();
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal RunWriteFunc()
      {
      }
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> Invoke(global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> writeFunc)
      {
        // Invoking with null, the unit value, builds the actual write async for this argument; for
        // NoopWrite it completes without writing.
        global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> write = writeFunc.Invoke(null);
        global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> continuation = global::FSharp.Osc.ReturnUnitAsync.Instance;
        // Binding to ReturnUnitAsync makes each iteration an async that finishes only after its
        // write completes, so the loop moves to the next argument only once the previous one is
        // written.
        return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<global::Microsoft.FSharp.Core.Unit>(new global::FSharp.Osc.WriteItemBind(write, continuation));
      }
    }
    /// <summary>
    /// Delayed loop that writes all argument payloads in array order. That order matches both the
    /// message's Data list and the tag characters.
    /// </summary>
    [global::System.Serializable]

    internal sealed class WriteArguments : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>
    {
      /// <summary>
      /// One writer per atom, in Data order, taken from the unzipped pairs in
      /// WriteTypeTagsAndArguments.
      /// </summary>
      public global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>[] writeFuncs;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal WriteArguments(global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>[] writeFuncs)
      {
        this.writeFuncs = writeFuncs;
      }
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
      {
        // For runs RunWriteFunc's async for each array element in turn. If the message has no
        // atoms, the array is empty and the loop completes without writing. Example: writers for
        // [Int32; Bool; String] write the int, nothing for the bool, then the string.
        return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.For<global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>((global::System.Collections.Generic.IEnumerable<global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>)this.writeFuncs, global::FSharp.Osc.RunWriteFunc.Instance);
      }
    }
    /// <summary>
    /// Sequences the type-tag write before the argument loop, so the tags reach the stream ahead of
    /// the payloads they describe.
    /// </summary>
    [global::System.Serializable]

    internal sealed class WriteArgumentsBind : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::Microsoft.FSharp.Core.Unit>, global::Microsoft.FSharp.Control.AsyncReturn>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> computation;
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> binder;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal WriteArgumentsBind(global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> computation, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::Microsoft.FSharp.Core.Unit> ctxt)
      {
        return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Core.Unit>(ctxt, this.computation, this.binder);
      }
    }
    /// <summary>
    /// Second stage of writing a message, run after the address pattern. It derives the tag string
    /// and payload writers from Data, writes the tags and then the payloads.
    /// </summary>
    [global::System.Serializable]

    internal sealed class WriteTypeTagsAndArguments : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>
    {
      public global::System.IO.Stream output;
      /// <summary>
      /// Message whose Data supplies the atoms; it is read when Invoke runs, not at construction.
      /// </summary>
      public OscMessage value;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal WriteTypeTagsAndArguments(global::System.IO.Stream output, OscMessage value)
      {
        this.output = output;
        this.value = value;
      }
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
      {
        // NoopWrite is shared by all payload-free atoms of the message.
        global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> noop = global::FSharp.Osc.NoopWrite.Instance;
        global::Microsoft.FSharp.Collections.FSharpList<OscAtom> data = this.value.Data;
        // Map is lazy, but ToArray on the next line forces it. So TypeTagAndWriter runs once per
        // atom here, before any byte of this stage is written.
        global::System.Collections.Generic.IEnumerable<global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>> taggedWriters =
          global::Microsoft.FSharp.Collections.SeqModule.Map<OscAtom, global::System.Tuple<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>>(new global::FSharp.Osc.TypeTagAndWriter(this.output, noop), data);
        // Unzip splits the pairs into two arrays of equal length in the same order, which keeps
        // tag i matched with writer i. Example: Data [Int32 7; Float32 1.5; Bool false] gives tags
        // ['i';'f';'F'] and writers [WriteInt32; WriteFloat32; NoopWrite].
        global::System.Tuple<char[], global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>[]> unzipped =
          global::Microsoft.FSharp.Collections.ArrayModule.Unzip<char, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>>(global::Microsoft.FSharp.Collections.SeqModule.ToArray(taggedWriters));
        global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>[] writeFuncs = unzipped.Item2;
        // Tag characters are joined in atom order. With the example above the string is "ifF", and
        // an empty Data list gives an empty string.
        string typeTagsString = new string(unzipped.Item1);
        // The whole tag string goes out in one call to writeOscTypeTagAsync, before any argument
        // payload.
        global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> writeTypeTag = Osc.writeOscTypeTagAsync(this.output, typeTagsString);
        global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> writeArguments = new global::FSharp.Osc.WriteArguments(writeFuncs);
        // Binding the tag write to the argument loop keeps the order tags first, payloads second.
        // Swapping them would put payloads ahead of the tags a reader needs to decode them.
        return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<global::Microsoft.FSharp.Core.Unit>(new global::FSharp.Osc.WriteArgumentsBind(writeTypeTag, writeArguments));
      }
    }
    /// <summary>
    /// Runs the address-pattern write and then binder, which WriteMessageDelay sets to the
    /// WriteTypeTagsAndArguments stage.
    /// </summary>
    [global::System.Serializable]

    internal sealed class WriteMessageBind : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Control.AsyncActivation<global::Microsoft.FSharp.Core.Unit>, global::Microsoft.FSharp.Control.AsyncReturn>
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> computation;
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> binder;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal WriteMessageBind(global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> computation, global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }
      public override global::Microsoft.FSharp.Control.AsyncReturn Invoke(global::Microsoft.FSharp.Control.AsyncActivation<global::Microsoft.FSharp.Core.Unit> ctxt)
      {
        return global::Microsoft.FSharp.Control.AsyncPrimitives.Bind<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Core.Unit>(ctxt, this.computation, this.binder);
      }
    }
    /// <summary>
    /// Delayed body of the message writer; the stream and message are captured at construction and
    /// used when the async is run.
    /// </summary>
    [global::System.Serializable]

    internal sealed class WriteMessageDelay : global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>>
    {
      public global::System.IO.Stream output;
      public OscMessage value;
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal WriteMessageDelay(global::System.IO.Stream output, OscMessage value)
      {
        this.output = output;
        this.value = value;
      }
      public override global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> Invoke(global::Microsoft.FSharp.Core.Unit unitVar)
      {
        // The address pattern is written first, so it leads the encoded message.
        global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit> writeAddress = Osc.writeOscAddressPatternAsync(this.output, this.value.AddressPattern);
        // The rest is built from the same stream and message, so tags and arguments follow
        // directly after the address bytes.
        global::Microsoft.FSharp.Core.FSharpFunc<global::Microsoft.FSharp.Core.Unit, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> writeRest = new global::FSharp.Osc.WriteTypeTagsAndArguments(this.output, this.value);
        return global::Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<global::Microsoft.FSharp.Core.Unit>(new global::FSharp.Osc.WriteMessageBind(writeAddress, writeRest));
      }
    }
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]

    public abstract partial class DispatchTable
    {
      /// <summary>
      /// The constructor is internal, so code outside this assembly gets tables only through
      /// NewPath and NewMethod.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCode]

      internal DispatchTable()
      {
      }

      /// <summary>
      /// A Path entry has a name and a list of child tables, so tables can nest into a tree of
      /// names; the list may be empty.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]

      public static Osc.DispatchTable NewPath(string _name, global::Microsoft.FSharp.Collections.FSharpList<Osc.DispatchTable> _children)
      {
        return new Osc.DispatchTable.Path(_name, _children);
      }

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsPath
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // The case test uses the runtime type of the instance, so a Path answers true here and
          // false to IsMethod.
          return (object)this is Osc.DispatchTable.Path;
        }
      }
      /// <summary>
      /// A Method entry pairs a name with a handler that takes the OscMessage and returns an async
      /// producing unit.
      /// </summary>
      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]

      public static Osc.DispatchTable NewMethod(string _name, global::Microsoft.FSharp.Core.FSharpFunc<OscMessage, global::Microsoft.FSharp.Control.FSharpAsync<global::Microsoft.FSharp.Core.Unit>> item2)
      {
        return new Osc.DispatchTable.Method(_name, item2);
      }

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      [global::System.Diagnostics.DebuggerNonUserCode]
      public bool IsMethod
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Checked against the Method subclass, so this is false for a Path instance.
          return (object)this is Osc.DispatchTable.Method;
        }
      }
    }
  }
}
