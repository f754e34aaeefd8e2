// Stand-in for ObjCRuntime.NativeHandle of the macOS bindings: the native pointer a binding object wraps.
using System;

namespace ObjCRuntime
{
    public readonly struct NativeHandle
    {
        public NativeHandle(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }
    }
}
