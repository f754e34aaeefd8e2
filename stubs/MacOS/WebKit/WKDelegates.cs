// Stand-in for WebKit.WKUIDelegate and WebKit.WKNavigationDelegate of the macOS bindings (with
// WKNavigationAction, WKFrameInfo and WKWindowFeatures): the callbacks a web view makes. Every
// callback does nothing unless overridden; CreateWebView's null refuses the new window. The web
// view stand-in runs no script, so it asks for no new window (CreateWebView is not called here).
using Foundation;

namespace WebKit
{
    public class WKUIDelegate : NSObject
    {
        public virtual WKWebView CreateWebView(WKWebView webView, WKWebViewConfiguration configuration, WKNavigationAction navigationAction, WKWindowFeatures windowFeatures) => null;

        public virtual void DidClose(WKWebView webView)
        {
        }
    }

    public class WKNavigationDelegate : NSObject
    {
        public virtual void DidFinishNavigation(WKWebView webView, WKNavigation navigation)
        {
        }
    }

    /// <summary>A navigation a page asks for: the request, and the frame it targets (null for a new window).</summary>
    public class WKNavigationAction : NSObject
    {
        public NSUrlRequest Request { get; }

        public WKFrameInfo TargetFrame { get; }
    }

    public class WKFrameInfo : NSObject
    {
    }

    public class WKWindowFeatures : NSObject
    {
    }
}
