// Stand-in for AppKit.NSApplication and AppKit.NSApplicationDelegate of the macOS bindings. Run
// makes the calling thread the main thread: it runs a main loop there, with a SynchronizationContext
// that queues work onto it, and calls the delegate's DidFinishLaunching from that loop. An exception
// that escapes work on the loop goes to ObjCRuntime.Runtime.MarshalManagedException and is then
// written to standard error, and the loop goes on (as AppKit's loop reports such exceptions), unless
// a handler chose Abort. Terminate ends the loop and then the process (exit code 0), as the real call
// does: Run does not return.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSApplicationDelegate : NSObject
    {
        public virtual void DidFinishLaunching(NSNotification notification)
        {
        }
    }

    public class NSApplication : NSObject
    {
        static NSApplication sharedApplication;

        /// <summary>The loop Run is running, or null.</summary>
        static volatile MainLoop mainLoop;

        public static void Init()
        {
            if (sharedApplication == null)
                Interlocked.CompareExchange(ref sharedApplication, new NSApplication(), null);
        }

        public static NSApplication SharedApplication
        {
            get
            {
                Init();
                return sharedApplication;
            }
        }

        public NSApplicationDelegate Delegate { get; set; }

        public void Run()
        {
            var loop = new MainLoop();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(loop);
            mainLoop = loop;
            try
            {
                loop.Post(_ => Delegate?.DidFinishLaunching(new NSNotification()), null);
                loop.RunUntilStopped();
            }
            finally
            {
                mainLoop = null;
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            Environment.Exit(0);
        }

        public void Terminate(NSObject sender)
        {
            mainLoop?.Stop();
        }

        /// <summary>Runs the action on the main loop; with no loop running, on the caller's thread
        /// when waiting, else on the thread pool.</summary>
        internal static void OnMainThread(Action action, bool wait)
        {
            var loop = mainLoop;
            if (loop == null && wait)
                action();
            else if (loop == null)
                ThreadPool.QueueUserWorkItem(_ => action());
            else if (wait)
                loop.Send(_ => action(), null);
            else
                loop.Post(_ => action(), null);
        }

        sealed class MainLoop : SynchronizationContext
        {
            readonly BlockingCollection<(SendOrPostCallback callback, object state)> queue = new();
            readonly int threadId = Environment.CurrentManagedThreadId;
            readonly CancellationTokenSource stopping = new();

            bool stopped => stopping.IsCancellationRequested;

            public override void Post(SendOrPostCallback d, object state)
            {
                // Work posted after the loop ended is dropped, as the process it was meant for has ended.
                if (!stopped)
                    queue.Add((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (stopped || Environment.CurrentManagedThreadId == threadId)
                {
                    d(state);
                    return;
                }
                Exception error = null;
                using var done = new ManualResetEventSlim();
                queue.Add((_ =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null));
                try
                {
                    done.Wait(stopping.Token);
                }
                catch (OperationCanceledException)
                {
                    // The loop ended before running the work: like posted work, it is dropped.
                    return;
                }
                if (error != null)
                    ExceptionDispatchInfo.Throw(error);
            }

            public override SynchronizationContext CreateCopy() => this;

            internal void Stop()
            {
                stopping.Cancel();
                queue.Add((_ => { }, null));
            }

            internal void RunUntilStopped()
            {
                while (!stopped)
                {
                    var (callback, state) = queue.Take();
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        if (Runtime.OnMarshalManagedException(e) == MarshalManagedExceptionMode.Abort)
                            Environment.FailFast("Unhandled managed exception on the main loop", e);
                        Console.Error.WriteLine("Unhandled managed exception on the main loop: " + e);
                    }
                }
            }
        }
    }
}
