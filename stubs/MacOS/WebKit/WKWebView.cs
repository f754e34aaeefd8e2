// Stand-in for WebKit.WKWebView and WebKit.WKWebViewConfiguration of the macOS bindings (with
// WKNavigation and WKJavascriptEvaluationResult). Nothing is rendered and no script runs: the view
// loads the URL it is given over HTTP (a GET), then tells its navigation delegate that the
// navigation finished, on the main loop as WebKit does (a failed load is only logged); a script it
// is asked to run is recorded in the log (standard error).
using System;
using System.Net.Http;
using System.Threading.Tasks;
using CoreGraphics;
using AppKit;
using Foundation;

namespace WebKit
{
    public class WKWebViewConfiguration : NSObject
    {
    }

    /// <summary>Stands for one load started by LoadRequest.</summary>
    public class WKNavigation : NSObject
    {
    }

    public delegate void WKJavascriptEvaluationResult(NSObject result, NSError error);

    public class WKWebView : NSView
    {
        static readonly HttpClient http = new();

        public WKWebView(CGRect frame, WKWebViewConfiguration configuration) : base(frame)
        {
        }

        public WKUIDelegate UIDelegate { get; set; }

        public WKNavigationDelegate NavigationDelegate { get; set; }

        public WKNavigation LoadRequest(NSUrlRequest request)
        {
            var navigation = new WKNavigation();
            _ = Load(request.Url, navigation);
            return navigation;
        }

        public void EvaluateJavaScript(string javascript, WKJavascriptEvaluationResult completionHandler)
        {
            Console.Error.WriteLine("WKWebView script: " + javascript);
            completionHandler?.Invoke(null, null);
        }

        async Task Load(NSUrl url, WKNavigation navigation)
        {
            try
            {
                using var response = await http.GetAsync(url.AbsoluteString).ConfigureAwait(false);
                await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                Console.Error.WriteLine("WKWebView loaded " + url.AbsoluteString + ": " + (int)response.StatusCode);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("WKWebView failed to load " + url.AbsoluteString + ": " + e.Message);
                return;
            }
            BeginInvokeOnMainThread(() => NavigationDelegate?.DidFinishNavigation(this, navigation));
        }
    }
}
