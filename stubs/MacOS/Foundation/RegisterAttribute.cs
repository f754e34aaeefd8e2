// Stand-in for Foundation.RegisterAttribute of the macOS bindings: the name a managed class is
// registered under with the Objective-C runtime (unused: there is no such runtime here).
using System;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
        }
    }
}
