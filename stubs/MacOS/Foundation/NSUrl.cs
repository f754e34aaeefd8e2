// Stand-in for Foundation.NSUrl and Foundation.NSUrlRequest of the macOS bindings: a URL, and a
// request to load it.
namespace Foundation
{
    public class NSUrl : NSObject
    {
        public NSUrl(string urlString)
        {
            AbsoluteString = urlString;
        }

        public string AbsoluteString { get; }
    }

    public class NSUrlRequest : NSObject
    {
        public NSUrlRequest(NSUrl url)
        {
            Url = url;
        }

        public NSUrl Url { get; }
    }
}
