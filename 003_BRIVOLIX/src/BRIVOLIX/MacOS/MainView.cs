using AppKit;
using Foundation;
using WebKit;

namespace BRIVOLIX.MacOS;

public class MainView : NSView
{
    /// <summary>
    /// Gives code outside this assembly read-only access to the internal webView field.
    /// </summary>
    public WKWebView WebView => webView;
    internal WKWebView webView;

    /// <summary>
    /// The view holds one web view, made with the configuration.
    /// </summary>
    public MainView(WKWebViewConfiguration configuration)
    {
        webView = new WKWebView(Frame, configuration);
        AddSubview(webView);
    }
}
