// Stand-in for Foundation.NSNotification of the macOS bindings: the notification handed to the
// application delegate's callbacks (it carries nothing the callers read).
namespace Foundation
{
    public class NSNotification : NSObject
    {
    }
}
