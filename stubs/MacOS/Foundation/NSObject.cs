// Stand-in for Foundation.NSObject of the macOS bindings: the base of the binding objects, with the
// calls that run code on the main thread (the main loop of the NSApplication stand-in).
using System;

namespace Foundation
{
    public class NSObject
    {
        /// <summary>Runs the action on the main loop and waits for it (at once when already there).</summary>
        public void InvokeOnMainThread(Action action) => AppKit.NSApplication.OnMainThread(action, wait: true);

        /// <summary>Queues the action on the main loop and returns.</summary>
        public void BeginInvokeOnMainThread(Action action) => AppKit.NSApplication.OnMainThread(action, wait: false);
    }
}
