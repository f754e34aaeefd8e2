// Stand-in for Foundation.NSError and Foundation.NSException of the macOS bindings: an error a
// callback reports (here: a failed page load), and an Objective-C exception as the runtime's
// exception event hands it on.
namespace Foundation
{
    public class NSError : NSObject
    {
        public NSError(string localizedDescription)
        {
            LocalizedDescription = localizedDescription;
        }

        public string LocalizedDescription { get; }

        public override string ToString() => LocalizedDescription;
    }

    public class NSException : NSObject
    {
        public NSException(string name, string reason)
        {
            Name = name;
            Reason = reason;
        }

        public string Name { get; }

        public string Reason { get; }

        public override string ToString() => Name + ": " + Reason;
    }
}
