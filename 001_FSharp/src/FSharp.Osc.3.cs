/*
 * Builds asynchronous OSC reading and writing pipelines from small function objects chained with
 * AsyncPrimitives.Bind. A message is read in stages over one shared Stream. ParseMessageStep
 * receives the address, and ParseTypeTagStep reads the type tag string. ParseArgumentsStep turns
 * each tag character into a ParseDatumStep read, and BuildMessageStep packs the address and atoms
 * into an OscMessage. Each stage holds the same Stream reference and advances its position, so
 * stages must run strictly one after another; on the write side, WriteStringStep writes one OSC
 * string and then continues with ReturnAfterWrite.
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
    /// <summary>
    /// Stateless continuation run after a string write; it has no fields, so one shared Instance is
    /// reused for every write.
    /// </summary>
    [Serializable]
    internal sealed class ReturnAfterWrite : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      [DebuggerNonUserCode]
      internal ReturnAfterWrite()
      {
      }

      public override FSharpAsync<Unit> Invoke(Unit _arg1)
      {
        return AsyncPrimitives.MakeAsync<Unit>(Osc.co.lb);
      }

      internal static readonly Osc.ReturnAfterWrite Instance = new Osc.ReturnAfterWrite();
    }

    /// <summary>
    /// Activation that runs computation and, once it succeeds, passes its unit result to binder; a
    /// failure or cancellation of computation goes to ctxt and binder is never called.
    /// </summary>
    [Serializable]
    internal sealed class BindWriteActivation : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Unit>> binder;

      [DebuggerNonUserCode]
      internal BindWriteActivation(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<Unit>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
      {
        return AsyncPrimitives.Bind<Unit, Unit>(ctxt, this.computation, this.binder);
      }
    }

    /// <summary>
    /// Delayed body that writes value to input as an OSC string; building the step writes nothing,
    /// and the stream is touched only when Invoke runs inside a started async.
    /// </summary>
    [Serializable]
    internal sealed class WriteStringStep : FSharpFunc<Unit, FSharpAsync<Unit>>
    {
      public Stream input;

      public string value;

      [DebuggerNonUserCode]
      internal WriteStringStep(Stream input, string value)
      {
        this.input = input;
        this.value = value;
      }

      public override FSharpAsync<Unit> Invoke(Unit unitVar)
      {
        // Binding the write to ReturnAfterWrite makes the resulting async finish only after
        // writeOscStringAsync has completed, so a caller sequencing several writes keeps their
        // byte order on the stream.
        FSharpAsync<Unit> a = Osc.writeOscStringAsync(this.input, this.value);
        FSharpFunc<Unit, FSharpAsync<Unit>> b = Osc.ReturnAfterWrite.Instance;
        return AsyncPrimitives.MakeAsync<Unit>(new BindWriteActivation(a, b));
      }
    }

    /// <summary>
    /// Mapping function for Osc.Async.map in ParseDatumStep that turns the int read for tag 'i'
    /// into an OscInt32 atom.
    /// </summary>
    [Serializable]
    internal sealed class OscInt32Atom : FSharpFunc<int, Osc.OscAtom>
    {
      [DebuggerNonUserCode]
      internal OscInt32Atom()
      {
      }

      public override Osc.OscAtom Invoke(int arg0)
      {
        Osc.OscAtom result = Osc.OscAtom.NewOscInt32(arg0);
        return result;
      }

      internal static readonly Osc.OscInt32Atom Instance = new Osc.OscInt32Atom();
    }

    /// <summary>
    /// Mapping function for tag 'f' that turns the parsed float into an OscFloat32 atom.
    /// </summary>
    [Serializable]
    internal sealed class OscFloat32Atom : FSharpFunc<float, Osc.OscAtom>
    {
      [DebuggerNonUserCode]
      internal OscFloat32Atom()
      {
      }

      public override Osc.OscAtom Invoke(float arg0)
      {
        Osc.OscAtom result = Osc.OscAtom.NewOscFloat32(arg0);
        return result;
      }

      internal static readonly Osc.OscFloat32Atom Instance = new Osc.OscFloat32Atom();
    }

    /// <summary>
    /// Mapping function for tags 's' and 'S' that turns the parsed string into an OscString atom.
    /// </summary>
    [Serializable]
    internal sealed class OscStringAtom : FSharpFunc<string, Osc.OscAtom>
    {
      [DebuggerNonUserCode]
      internal OscStringAtom()
      {
      }

      public override Osc.OscAtom Invoke(string arg0)
      {
        Osc.OscAtom result = Osc.OscAtom.NewOscString(arg0);
        return result;
      }

      internal static readonly Osc.OscStringAtom Instance = new Osc.OscStringAtom();
    }

    /// <summary>
    /// Mapping function for tag 'b' that turns the parsed byte array into an OscBlob atom.
    /// </summary>
    [Serializable]
    internal sealed class OscBlobAtom : FSharpFunc<byte[], Osc.OscAtom>
    {
      [DebuggerNonUserCode]
      internal OscBlobAtom()
      {
      }

      public override Osc.OscAtom Invoke(byte[] arg0)
      {
        Osc.OscAtom result = Osc.OscAtom.NewOscBlob(arg0);
        return result;
      }

      internal static readonly Osc.OscBlobAtom Instance = new Osc.OscBlobAtom();
    }

    /// <summary>
    /// Completes at once by passing the stored atom to ctxt.OnSuccess; no stream data is involved.
    /// </summary>
    [Serializable]
    internal sealed class ReturnTrueActivation : FSharpFunc<AsyncActivation<Osc.OscAtom>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Osc.OscAtom value;

      [DebuggerNonUserCode]
      internal ReturnTrueActivation(Osc.OscAtom value)
      {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<Osc.OscAtom> ctxt)
      {
        return ctxt.OnSuccess(this.value);
      }
    }

    /// <summary>
    /// Delayed producer for tag 'T': the atom is built only when the delayed async starts, and its
    /// value comes from the tag alone, so the stream position does not move.
    /// </summary>
    [Serializable]
    internal sealed class TrueAtomStep : FSharpFunc<Unit, FSharpAsync<Osc.OscAtom>>
    {
      [DebuggerNonUserCode]
      internal TrueAtomStep()
      {
      }

      public override FSharpAsync<Osc.OscAtom> Invoke(Unit unitVar)
      {
        Osc.OscAtom a = Osc.OscAtom.NewOscBool(true);
        return AsyncPrimitives.MakeAsync<Osc.OscAtom>(new ReturnTrueActivation(a));
      }

      internal static readonly Osc.TrueAtomStep Instance = new Osc.TrueAtomStep();
    }

    /// <summary>
    /// Same immediate completion as ReturnTrueActivation, used for the false atom.
    /// </summary>
    [Serializable]
    internal sealed class ReturnFalseActivation : FSharpFunc<AsyncActivation<Osc.OscAtom>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Osc.OscAtom value;

      [DebuggerNonUserCode]
      internal ReturnFalseActivation(Osc.OscAtom value)
      {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<Osc.OscAtom> ctxt)
      {
        return ctxt.OnSuccess(this.value);
      }
    }

    /// <summary>
    /// Producer for tag 'F'; like the 'T' case it reads nothing from the stream.
    /// </summary>
    [Serializable]
    internal sealed class FalseAtomStep : FSharpFunc<Unit, FSharpAsync<Osc.OscAtom>>
    {
      [DebuggerNonUserCode]
      internal FalseAtomStep()
      {
      }

      public override FSharpAsync<Osc.OscAtom> Invoke(Unit unitVar)
      {
        Osc.OscAtom a = Osc.OscAtom.NewOscBool(false);
        return AsyncPrimitives.MakeAsync<Osc.OscAtom>(new ReturnFalseActivation(a));
      }

      internal static readonly Osc.FalseAtomStep Instance = new Osc.FalseAtomStep();
    }

    [Serializable]
    internal sealed class ReturnNoneActivation : FSharpFunc<AsyncActivation<Osc.OscAtom>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Osc.OscAtom value;

      [DebuggerNonUserCode]
      internal ReturnNoneActivation(Osc.OscAtom value)
      {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<Osc.OscAtom> ctxt)
      {
        return ctxt.OnSuccess(this.value);
      }
    }

    /// <summary>
    /// Producer for tag 'N', yielding the OscNone atom without reading any payload.
    /// </summary>
    [Serializable]
    internal sealed class NoneAtomStep : FSharpFunc<Unit, FSharpAsync<Osc.OscAtom>>
    {
      [DebuggerNonUserCode]
      internal NoneAtomStep()
      {
      }

      public override FSharpAsync<Osc.OscAtom> Invoke(Unit unitVar)
      {
        Osc.OscAtom a = Osc.OscAtom.OscNone;
        return AsyncPrimitives.MakeAsync<Osc.OscAtom>(new ReturnNoneActivation(a));
      }

      internal static readonly Osc.NoneAtomStep Instance = new Osc.NoneAtomStep();
    }

    [Serializable]
    internal sealed class ReturnImpulseActivation : FSharpFunc<AsyncActivation<Osc.OscAtom>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Osc.OscAtom value;

      [DebuggerNonUserCode]
      internal ReturnImpulseActivation(Osc.OscAtom value)
      {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<Osc.OscAtom> ctxt)
      {
        return ctxt.OnSuccess(this.value);
      }
    }

    /// <summary>
    /// Producer for tag 'I', yielding the OscImpulse atom without reading any payload.
    /// </summary>
    [Serializable]
    internal sealed class ImpulseAtomStep : FSharpFunc<Unit, FSharpAsync<Osc.OscAtom>>
    {
      [DebuggerNonUserCode]
      internal ImpulseAtomStep()
      {
      }

      public override FSharpAsync<Osc.OscAtom> Invoke(Unit unitVar)
      {
        Osc.OscAtom a = Osc.OscAtom.OscImpulse;
        return AsyncPrimitives.MakeAsync<Osc.OscAtom>(new ReturnImpulseActivation(a));
      }

      internal static readonly Osc.ImpulseAtomStep Instance = new Osc.ImpulseAtomStep();
    }

    /// <summary>
    /// Maps one type tag character to the async that yields its argument atom. Tags 'T', 'F', 'N'
    /// and 'I' carry no payload and complete without touching input. Tags 'b', 'f', 'i', 's' and
    /// 'S' read their payload from input with the matching parser and wrap it as an atom; for
    /// example, 'f' runs parseOscFloat32Async and maps the float through OscFloat32Atom.
    /// </summary>
    [Serializable]
    internal sealed class ParseDatumStep : FSharpFunc<char, FSharpAsync<Osc.OscAtom>>
    {
      public Stream input;

      [DebuggerNonUserCode]
      internal ParseDatumStep(Stream input)
      {
        this.input = input;
      }

      public override FSharpAsync<Osc.OscAtom> Invoke(char tag)
      {
        switch (tag)
        {
          // The four payload-free tags are wrapped in Delay so that, like the reading cases, they
          // produce their atom only when the async is run.
          case 'F':
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Osc.OscAtom>(Osc.FalseAtomStep.Instance);
          case 'I':
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Osc.OscAtom>(Osc.ImpulseAtomStep.Instance);
          case 'N':
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Osc.OscAtom>(Osc.NoneAtomStep.Instance);
          case 'T':
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Osc.OscAtom>(Osc.TrueAtomStep.Instance);
          case 'b':
            return Osc.Async.map<byte[], Osc.OscAtom>(Osc.OscBlobAtom.Instance, Osc.parseOscBlobAsync(this.input));
          case 'f':
            return Osc.Async.map<float, Osc.OscAtom>(Osc.OscFloat32Atom.Instance, Osc.parseOscFloat32Async(this.input));
          case 'i':
            return Osc.Async.map<int, Osc.OscAtom>(Osc.OscInt32Atom.Instance, Osc.parseOscInt32Async(this.input));
          // Both 'S' and 's' are read as plain strings and give the same OscString atom, so the
          // two tags cannot be told apart after parsing.
          case 'S':
          case 's':
            return Osc.Async.map<string, Osc.OscAtom>(Osc.OscStringAtom.Instance, Osc.parseOscStringAsync(this.input));
        }
        // Any other character throws MalformedMessageException as soon as Invoke is called, not
        // when a returned async runs, and the text includes the offending tag.
        throw new Osc.MalformedMessageException(PrintfModule.PrintFormatToStringThen<string>(new PrintfFormat<string, Unit, string, string, char>("Unknown data type tag '%P()'", new object[]
        {
          tag
        }, null)));
      }
    }

    /// <summary>
    /// Completes with the finished OscMessage; this is the last step of a message read.
    /// </summary>
    [Serializable]
    internal sealed class ReturnMessageActivation : FSharpFunc<AsyncActivation<Osc.OscMessage>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public Osc.OscMessage value;

      [DebuggerNonUserCode]
      internal ReturnMessageActivation(Osc.OscMessage value)
      {
        this.value = value;
      }

      public override AsyncReturn Invoke(AsyncActivation<Osc.OscMessage> ctxt)
      {
        return ctxt.OnSuccess(this.value);
      }
    }

    /// <summary>
    /// Receives the parsed atoms in type tag order and pairs them with the address captured before
    /// the type tag was read.
    /// </summary>
    [Serializable]
    internal sealed class BuildMessageStep : FSharpFunc<Osc.OscAtom[], FSharpAsync<Osc.OscMessage>>
    {
      public string addr;

      [DebuggerNonUserCode]
      internal BuildMessageStep(string addr)
      {
        this.addr = addr;
      }

      public override FSharpAsync<Osc.OscMessage> Invoke(Osc.OscAtom[] args)
      {
        // The array becomes an F# list in the same order; an empty type tag gives an empty array
        // and so a message with no arguments.
        Osc.OscMessage a = new Osc.OscMessage(this.addr, ArrayModule.ToList<Osc.OscAtom>(args));
        return AsyncPrimitives.MakeAsync<Osc.OscMessage>(new ReturnMessageActivation(a));
      }
    }

    /// <summary>
    /// Runs the argument reads first and hands the resulting atom array to BuildMessageStep.
    /// </summary>
    [Serializable]
    internal sealed class BindArgumentsActivation : FSharpFunc<AsyncActivation<Osc.OscMessage>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Osc.OscAtom[]> computation;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Osc.OscAtom[], FSharpAsync<Osc.OscMessage>> binder;

      [DebuggerNonUserCode]
      internal BindArgumentsActivation(FSharpAsync<Osc.OscAtom[]> computation, FSharpFunc<Osc.OscAtom[], FSharpAsync<Osc.OscMessage>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Osc.OscMessage> ctxt)
      {
        return AsyncPrimitives.Bind<Osc.OscMessage, Osc.OscAtom[]>(ctxt, this.computation, this.binder);
      }
    }

    /// <summary>
    /// Keeps both the stream and the address: the address was read before the type tag but is
    /// needed only when the message is built.
    /// </summary>
    [Serializable]
    internal sealed class ParseArgumentsStep : FSharpFunc<string, FSharpAsync<Osc.OscMessage>>
    {
      public Stream input;

      public string addr;

      [DebuggerNonUserCode]
      internal ParseArgumentsStep(Stream input, string addr)
      {
        this.input = input;
        this.addr = addr;
      }

      public override FSharpAsync<Osc.OscMessage> Invoke(string typeTag)
      {
        // Seq.map creates one ParseDatumStep read per tag character. Parallel with a degree of 1
        // runs them one at a time in tag order and keeps the results in that order; because each
        // read advances the shared input, running them at the same time would interleave reads.
        // For example, the tag "iT" reads the int first and then yields OscBool true without
        // reading, giving [OscInt32 n; OscBool true].
        FSharpAsync<Osc.OscAtom[]> a = FSharpAsync.Parallel<Osc.OscAtom>(SeqModule.Map<char, FSharpAsync<Osc.OscAtom>>(new Osc.ParseDatumStep(this.input), typeTag), new FSharpOption<int>(1));
        FSharpFunc<Osc.OscAtom[], FSharpAsync<Osc.OscMessage>> b = new Osc.BuildMessageStep(this.addr);
        return AsyncPrimitives.MakeAsync<Osc.OscMessage>(new BindArgumentsActivation(a, b));
      }
    }

    /// <summary>
    /// Reads the type tag string and then passes it to ParseArgumentsStep.
    /// </summary>
    [Serializable]
    internal sealed class BindTypeTagActivation : FSharpFunc<AsyncActivation<Osc.OscMessage>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<string> computation;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<string, FSharpAsync<Osc.OscMessage>> binder;

      [DebuggerNonUserCode]
      internal BindTypeTagActivation(FSharpAsync<string> computation, FSharpFunc<string, FSharpAsync<Osc.OscMessage>> binder)
      {
        this.computation = computation;
        this.binder = binder;
      }

      public override AsyncReturn Invoke(AsyncActivation<Osc.OscMessage> ctxt)
      {
        return AsyncPrimitives.Bind<Osc.OscMessage, string>(ctxt, this.computation, this.binder);
      }
    }

    /// <summary>
    /// Runs after the address has been read. The type tag must come before any argument, because it
    /// decides how many arguments follow and how each one is read.
    /// </summary>
    [Serializable]
    internal sealed class ParseTypeTagStep : FSharpFunc<Unit, FSharpAsync<Osc.OscMessage>>
    {
      public Stream input;

      public string addr;

      [DebuggerNonUserCode]
      internal ParseTypeTagStep(Stream input, string addr)
      {
        this.input = input;
        this.addr = addr;
      }

      public override FSharpAsync<Osc.OscMessage> Invoke(Unit unitVar)
      {
        FSharpAsync<string> a = Osc.parseOscTypeTagAsync(this.input);
        FSharpFunc<string, FSharpAsync<Osc.OscMessage>> b = new Osc.ParseArgumentsStep(this.input, this.addr);
        return AsyncPrimitives.MakeAsync<Osc.OscMessage>(new BindTypeTagActivation(a, b));
      }
    }

    /// <summary>
    /// Ignores the unit result of the preceding step and returns the type tag pipeline it was
    /// given; that pipeline was built with Delay, so no reading starts until it is bound and run.
    /// </summary>
    [Serializable]
    internal sealed class MessageContinuation : FSharpFunc<Unit, FSharpAsync<Osc.OscMessage>>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Osc.OscMessage> computation2;

      [DebuggerNonUserCode]
      internal MessageContinuation(FSharpAsync<Osc.OscMessage> computation2)
      {
        this.computation2 = computation2;
      }

      public override FSharpAsync<Osc.OscMessage> Invoke(Unit unitVar0)
      {
        return this.computation2;
      }
    }

    /// <summary>
    /// Runs computation1, which ParseMessageStep sets to the empty Zero computation, and then
    /// continues with part2.
    /// </summary>
    [Serializable]
    internal sealed class BindBundleCheckActivation : FSharpFunc<AsyncActivation<Osc.OscMessage>, AsyncReturn>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpAsync<Unit> computation1;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public FSharpFunc<Unit, FSharpAsync<Osc.OscMessage>> part2;

      [DebuggerNonUserCode]
      internal BindBundleCheckActivation(FSharpAsync<Unit> computation1, FSharpFunc<Unit, FSharpAsync<Osc.OscMessage>> part2)
      {
        this.computation1 = computation1;
        this.part2 = part2;
      }

      public override AsyncReturn Invoke(AsyncActivation<Osc.OscMessage> ctxt)
      {
        return AsyncPrimitives.Bind<Osc.OscMessage, Unit>(ctxt, this.computation1, this.part2);
      }
    }

    /// <summary>
    /// Entry step for one message once its address string has been read from input.
    /// </summary>
    [Serializable]
    internal sealed class ParseMessageStep : FSharpFunc<string, FSharpAsync<Osc.OscMessage>>
    {
      public Stream input;

      [DebuggerNonUserCode]
      internal ParseMessageStep(Stream input)
      {
        this.input = input;
      }

      public override FSharpAsync<Osc.OscMessage> Invoke(string addr)
      {
        // string.Equals is an ordinal, case-sensitive comparison, so only the exact address
        // "#bundle" throws. It throws immediately, before anything after the address is read from
        // input.
        if (string.Equals(addr, "#bundle"))
        {
          throw new NotImplementedException("Bundles not yet supported");
        }
        // Zero completes at once with unit and has no effect, so the type tag and argument reads
        // in computation2 are the only work of the returned async.
        FSharpAsync<Unit> computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
        FSharpAsync<Osc.OscMessage> computation2 = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Osc.OscMessage>(new Osc.ParseTypeTagStep(this.input, addr));
        FSharpFunc<Unit, FSharpAsync<Osc.OscMessage>> part2 = new Osc.MessageContinuation(computation2);
        return AsyncPrimitives.MakeAsync<Osc.OscMessage>(new BindBundleCheckActivation(computation, part2));
      }
    }
  }
}
