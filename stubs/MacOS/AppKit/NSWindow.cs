// Stand-in for AppKit.NSWindow of the macOS bindings (with NSWindowStyle and NSBackingStore). The
// window shows nothing: it holds its title, content view and controller. Once shown it closes when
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
        Borderless = 0,
        Titled = 1 << 0,
        Closable = 1 << 1,
        Miniaturizable = 1 << 2,
        Resizable = 1 << 3,
    }

    public enum NSBackingStore : ulong
    {
        Retained = 0,
        Nonretained = 1,
        Buffered = 2,
    }

    public class NSWindow : NSObject
    {
        readonly object gate = new();
        List<PosixSignalRegistration> stopSignals;
        bool closed;
        NSViewController contentViewController;

        public NSWindow()
        {
        }

        public NSWindow(CGRect contentRect, NSWindowStyle aStyle, NSBackingStore bufferingType, bool deferCreation)
        {
            ContentView = new NSView(contentRect);
        }

        public event EventHandler WillClose;

        public string Title { get; set; } = "";

        public NSView ContentView { get; set; }

        /// <summary>Setting it loads the controller's view and makes it the content view.</summary>
        public NSViewController ContentViewController
        {
            get => contentViewController;
            set
            {
                contentViewController = value;
                ContentView = value?.View;
            }
        }

        public bool IsVisible { get; private set; }

        public void MakeKeyAndOrderFront(NSObject sender)
        {
            lock (gate)
            {
                if (closed)
                    return;
                IsVisible = true;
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
                IsVisible = false;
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
