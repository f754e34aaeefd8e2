// Stand-in for Foundation.NSError and Foundation.NSException of the macOS bindings: an error a
// callback reports (the script callback of a web view, which reports none here), and an Objective-C
// exception as the runtime's exception event hands it on (none is raised here).
namespace Foundation
{
    public class NSError : NSObject
    {
    }

    public class NSException : NSObject
    {
    }
}
