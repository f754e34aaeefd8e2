// Stand-in for AppKit.NSAlert (with NSAlertStyle) of the macOS bindings. Nothing is shown: the
// alert is written to the log (standard error) and ends as if its first (default) button had been
// chosen.
using System;
using Foundation;

namespace AppKit
{
    public enum NSAlertStyle : ulong
    {
        Warning = 0,
        Informational = 1,
        Critical = 2,
    }

    public class NSAlert : NSObject
    {
        /// <summary>NSAlertFirstButtonReturn: the response of an alert's first button.</summary>
        const int FirstButtonReturn = 1000;

        public string MessageText { get; set; } = "";

        public string InformativeText { get; set; } = "";

        public NSAlertStyle AlertStyle { get; set; } = NSAlertStyle.Warning;

        public nint RunModal()
        {
            Console.Error.WriteLine("Alert (" + AlertStyle + "): " + MessageText + Environment.NewLine + InformativeText);
            return FirstButtonReturn;
        }

        public void BeginSheetModalForWindow(NSWindow window, Action<nint> onEnded)
        {
            var response = RunModal();
            onEnded?.Invoke(response);
        }
    }
}
