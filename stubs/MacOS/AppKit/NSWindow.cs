// Stand-in for AppKit.NSWindow of the macOS bindings (with NSWindowStyle and NSBackingStore). The
// window shows nothing: it loads its content controller's view. Once shown it closes when
// the process is asked to stop (Ctrl-C, SIGTERM): the signal is taken from its default action and the
// window is closed on the main loop, raising WillClose as closing by hand does.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    [Flags]
    public enum NSWindowStyle : ulong
    {
        Titled = 1 << 0,
        Closable = 1 << 1,
        Miniaturizable = 1 << 2,
        Resizable = 1 << 3,
    }

    public enum NSBackingStore : ulong
    {
        Buffered = 2,
    }

    public class NSWindow : NSObject
    {
        readonly object gate = new();
        List<PosixSignalRegistration> stopSignals;
        bool closed;
        NSViewController contentViewController;

        public NSWindow(CGRect contentRect, NSWindowStyle aStyle, NSBackingStore bufferingType, bool deferCreation)
        {
        }

        public event EventHandler WillClose;

        /// <summary>Setting it loads the controller's view, the window's content.</summary>
        public NSViewController ContentViewController
        {
            get => contentViewController;
            set
            {
                contentViewController = value;
                _ = value?.View;
            }
        }

        public void MakeKeyAndOrderFront(NSObject sender)
        {
            lock (gate)
            {
                if (closed)
                    return;
                stopSignals ??= new List<PosixSignalRegistration>
                {
                    PosixSignalRegistration.Create(PosixSignal.SIGINT, OnStopSignal),
                    PosixSignalRegistration.Create(PosixSignal.SIGTERM, OnStopSignal),
                };
            }
        }

        public void Close()
        {
            List<PosixSignalRegistration> registrations;
            lock (gate)
            {
                if (closed)
                    return;
                closed = true;
                registrations = stopSignals;
                stopSignals = null;
            }
            registrations?.ForEach(registration => registration.Dispose());
            WillClose?.Invoke(this, EventArgs.Empty);
        }

        void OnStopSignal(PosixSignalContext context)
        {
            context.Cancel = true;
            NSApplication.OnMainThread(Close, wait: false);
        }
    }
}
