// Stand-in for Foundation.NSBundle of the macOS bindings: the main bundle, whose resources folder
// is the program's own folder (where the build copies its resources).
using System;

namespace Foundation
{
    public class NSBundle : NSObject
    {
        NSBundle(string resourcePath)
        {
            ResourcePath = resourcePath;
        }

        public static NSBundle MainBundle { get; } = new NSBundle(AppContext.BaseDirectory);

        public string ResourcePath { get; }
    }
}
