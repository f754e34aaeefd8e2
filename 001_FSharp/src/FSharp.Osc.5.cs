/*
 * Provides a map helper for F# async workflows and declares the interfaces for OSC clients,
 * servers and the TCP and UDP transports they sit on. map builds its result lazily:
 * DefaultAsyncBuilder.Delay wraps a DelayedMap, which on each start creates a BindActivation over
 * x with a MapContinuation. When x succeeds, the continuation applies f and wraps the mapped value
 * in a ReturnValue that reports success to the activation. Nothing runs until the returned async
 * is started, and each start runs x again. The interfaces hold no state of their own, and each one
 * extends IDisposable.
 */
using System;
using System.Collections.Concurrent;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

namespace FSharp {
  public static partial class Osc {
    [CompilationMapping(SourceConstructFlags.Module)]
    internal static class Async {
      /// <summary>
      /// Transforms the eventual result of x with f; for example, mapping a function that adds 1
      /// over an async yielding 41 gives an async yielding 42.
      /// </summary>
      [CompilationArgumentCounts(new int[] { 1, 1 })]
      internal static Microsoft.FSharp.Control.FSharpAsync<TResult> map<TSource, TResult>(Microsoft.FSharp.Core.FSharpFunc<TSource, TResult> f, Microsoft.FSharp.Control.FSharpAsync<TSource> x) {
        // Delay postpones building the bind until the async is started, so f and x are touched
        // only at run time, not when map is called.
        return Microsoft.FSharp.Core.ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<TResult>(new Osc.Async.DelayedMap<TSource, TResult>(f, x));
      }

      /// <summary>
      /// Activation body that finishes at once by passing the stored value to the success
      /// continuation; it does no work of its own.
      /// </summary>
      [Serializable()]
      internal sealed class ReturnValue<TResult> : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<TResult>, Microsoft.FSharp.Control.AsyncReturn> {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public TResult value;

        [System.Diagnostics.DebuggerNonUserCode]
        internal ReturnValue(TResult value) {
          this.value = value;
        }

        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<TResult> ctxt) {
          return ctxt.OnSuccess(value);
        }
      }

      /// <summary>
      /// Binder used after x completes: it applies f to x's result and returns an async that
      /// immediately yields the mapped value.
      /// </summary>
      [Serializable()]
      internal sealed class MapContinuation<TSource, TResult> : FSharpFunc<TSource, Microsoft.FSharp.Control.FSharpAsync<TResult>> {
        public Microsoft.FSharp.Core.FSharpFunc<TSource, TResult> f;

        [System.Diagnostics.DebuggerNonUserCode]
        internal MapContinuation(Microsoft.FSharp.Core.FSharpFunc<TSource, TResult> f) {
          this.f = f;
        }

        public override Microsoft.FSharp.Control.FSharpAsync<TResult> Invoke(TSource result) {
          // Because map is delayed, an exception from f surfaces here while the async runs, not
          // when map is called.
          TResult mapped = f.Invoke(result);
          return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<TResult>(new Osc.Async.ReturnValue<TResult>(mapped));
        }
      }

      /// <summary>
      /// Activation body that starts x under the given context and hands x's result to binder.
      /// </summary>
      [Serializable()]
      internal sealed class BindActivation<TSource, TResult> : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<TResult>, Microsoft.FSharp.Control.AsyncReturn> {
        public Microsoft.FSharp.Control.FSharpAsync<TSource> x;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        public Microsoft.FSharp.Core.FSharpFunc<TSource, Microsoft.FSharp.Control.FSharpAsync<TResult>> binder;

        [System.Diagnostics.DebuggerNonUserCode]
        internal BindActivation(Microsoft.FSharp.Control.FSharpAsync<TSource> x, Microsoft.FSharp.Core.FSharpFunc<TSource, Microsoft.FSharp.Control.FSharpAsync<TResult>> binder) {
          this.x = x;
          this.binder = binder;
        }

        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<TResult> ctxt) {
          return Microsoft.FSharp.Control.AsyncPrimitives.Bind<TResult, TSource>(ctxt, x, binder);
        }
      }

      /// <summary>
      /// Thunk passed to Delay; each invocation builds a fresh continuation and bind activation, so
      /// separate starts share no mutable objects.
      /// </summary>
      [Serializable()]
      internal sealed class DelayedMap<TSource, TResult> : FSharpFunc<Microsoft.FSharp.Core.Unit, Microsoft.FSharp.Control.FSharpAsync<TResult>> {
        public Microsoft.FSharp.Core.FSharpFunc<TSource, TResult> f;
        public Microsoft.FSharp.Control.FSharpAsync<TSource> x;

        [System.Diagnostics.DebuggerNonUserCode]
        internal DelayedMap(Microsoft.FSharp.Core.FSharpFunc<TSource, TResult> f, Microsoft.FSharp.Control.FSharpAsync<TSource> x) {
          this.f = f;
          this.x = x;
        }

        public override Microsoft.FSharp.Control.FSharpAsync<TResult> Invoke(Microsoft.FSharp.Core.Unit unitVar) {
          Microsoft.FSharp.Core.FSharpFunc<TSource, Microsoft.FSharp.Control.FSharpAsync<TResult>> binder = new Osc.Async.MapContinuation<TSource, TResult>(f);
          return Microsoft.FSharp.Control.AsyncPrimitives.MakeAsync<TResult>(new Osc.Async.BindActivation<TSource, TResult>(x, binder));
        }
      }
    }

    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IOscClient : IDisposable {
      Microsoft.FSharp.Control.FSharpAsync<Microsoft.FSharp.Core.Unit> SendMessageAsync(Osc.OscMessage msg);
    }

    /// <summary>
    /// Offers two ways to run: Run, which hands back an IDisposable, and RunSynchronously, which
    /// returns nothing.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public interface IOscServer : IDisposable {
      IDisposable Run();
      void RunSynchronously();
    }

    [CompilationMapping(SourceConstructFlags.ObjectType)]
    internal interface ITcpClient : IDisposable {
      System.Threading.Tasks.Task ConnectAsync(System.Net.IPAddress host, int port);
      System.Threading.Tasks.Task ConnectAsync(string host, int port);
      System.IO.Stream GetStream();
    }

    /// <summary>
    /// As with a standard TCP listener, Start comes before AcceptTcpClientAsync; accepted
    /// connections are returned as ITcpClient.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    internal interface ITcpListener : IDisposable {
      void Start();
      System.Threading.Tasks.Task<Osc.ITcpClient> AcceptTcpClientAsync();
    }

    /// <summary>
    /// SendAsync takes the byte count separately from the array, so only the first bytes entries
    /// are sent; Connect fixes the remote endpoint.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    internal interface IUdpClient : IDisposable {
      void Connect(string hostname, int port);
      void Connect(System.Net.IPEndPoint endPoint);
      System.Threading.Tasks.Task<System.Net.Sockets.UdpReceiveResult> ReceiveAsync();
      System.Threading.Tasks.Task<int> SendAsync(byte[] datagram, int bytes);
    }
  }
}
