// Stand-in for AppKit.NSAlert of the macOS bindings. Nothing is shown: the
// alert is written to the log (standard error) and ends as if its first (default) button had been
// chosen.
using System;
using Foundation;

namespace AppKit
{
    public class NSAlert : NSObject
    {
        /// <summary>NSAlertFirstButtonReturn: the response of an alert's first button.</summary>
        const int FirstButtonReturn = 1000;

        public string MessageText { get; set; } = "";

        public string InformativeText { get; set; } = "";

        public nint RunModal()
        {
            Console.Error.WriteLine("Alert: " + MessageText + Environment.NewLine + InformativeText);
            return FirstButtonReturn;
        }
    }
}
