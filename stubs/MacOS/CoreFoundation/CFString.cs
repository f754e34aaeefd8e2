// Stand-in for CoreFoundation.CFString of the macOS bindings. The string lives on the native side:
// it is made and read through the CoreFoundation functions of the C stand-in (stubs/MacOS/native),
// so its Handle is what the native AudioToolbox / CoreAudio stand-ins take and hand back.
using System;
using System.Runtime.InteropServices;
using ObjCRuntime;

namespace CoreFoundation
{
    public class CFString : IDisposable
    {
        const string CoreFoundationLibrary = "/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation";

        [StructLayout(LayoutKind.Sequential)]
        struct CFRange
        {
            public nint Location;
            public nint Length;
        }

        [DllImport(CoreFoundationLibrary)]
        static extern unsafe IntPtr CFStringCreateWithCharacters(IntPtr allocator, char* chars, nint numChars);

        [DllImport(CoreFoundationLibrary)]
        static extern nint CFStringGetLength(IntPtr str);

        [DllImport(CoreFoundationLibrary)]
        static extern unsafe void CFStringGetCharacters(IntPtr str, CFRange range, char* buffer);

        [DllImport(CoreFoundationLibrary)]
        static extern void CFRelease(IntPtr obj);

        IntPtr handle;

        public unsafe CFString(string str)
        {
            if (str == null) throw new ArgumentNullException(nameof(str));
            fixed (char* chars = str)
            {
                handle = CFStringCreateWithCharacters(IntPtr.Zero, chars, str.Length);
            }
        }

        public NativeHandle Handle => new NativeHandle(handle);

        /// <summary>The text of a native CFString; null for a null handle. The caller keeps ownership.</summary>
        public static unsafe string FromHandle(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return null;
            var length = (int)CFStringGetLength(handle);
            var chars = new char[length];
            fixed (char* buffer = chars)
            {
                CFStringGetCharacters(handle, new CFRange { Location = 0, Length = length }, buffer);
            }
            return new string(chars);
        }

        public void Dispose()
        {
            if (handle != IntPtr.Zero)
            {
                CFRelease(handle);
                handle = IntPtr.Zero;
            }
        }
    }
}
