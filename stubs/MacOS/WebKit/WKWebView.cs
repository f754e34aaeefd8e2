// Stand-in for WebKit.WKWebView and WebKit.WKWebViewConfiguration of the macOS bindings (with
// WKNavigation and WKJavascriptEvaluationResult). Nothing is rendered and no script runs: the view
// loads the URL it is given over HTTP (a GET), then tells its navigation delegate that the
// navigation finished (or failed) on the context it was loaded from; a script it is asked to run is
// recorded (EvaluatedScripts) and written to the log (standard error).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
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
        readonly List<string> evaluatedScripts = new();

        public WKWebView(CGRect frame, WKWebViewConfiguration configuration) : base(frame)
        {
            Configuration = configuration;
        }

        public WKWebViewConfiguration Configuration { get; }

        public WKUIDelegate UIDelegate { get; set; }

        public WKNavigationDelegate NavigationDelegate { get; set; }

        /// <summary>The URL last asked to load.</summary>
        public NSUrl Url { get; private set; }

        /// <summary>The scripts the view was asked to run, in order.</summary>
        public IReadOnlyList<string> EvaluatedScripts
        {
            get
            {
                lock (evaluatedScripts)
                    return evaluatedScripts.ToArray();
            }
        }

        public WKNavigation LoadRequest(NSUrlRequest request)
        {
            Url = request.Url;
            var navigation = new WKNavigation();
            _ = Load(request.Url, navigation, SynchronizationContext.Current);
            return navigation;
        }

        public void EvaluateJavaScript(string javascript, WKJavascriptEvaluationResult completionHandler)
        {
            lock (evaluatedScripts)
                evaluatedScripts.Add(javascript);
            Console.Error.WriteLine("WKWebView script: " + javascript);
            completionHandler?.Invoke(null, null);
        }

        async Task Load(NSUrl url, WKNavigation navigation, SynchronizationContext context)
        {
            NSError error = null;
            try
            {
                using var response = await http.GetAsync(url.AbsoluteString).ConfigureAwait(false);
                await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                Console.Error.WriteLine("WKWebView loaded " + url.AbsoluteString + ": " + (int)response.StatusCode);
            }
            catch (Exception e)
            {
                error = new NSError(e.Message);
                Console.Error.WriteLine("WKWebView failed to load " + url.AbsoluteString + ": " + e.Message);
            }
            void Report()
            {
                if (error == null)
                    NavigationDelegate?.DidFinishNavigation(this, navigation);
                else
                    NavigationDelegate?.DidFailProvisionalNavigation(this, navigation, error);
            }
            if (context == null)
                Report();
            else
                context.Post(_ => Report(), null);
        }
    }
}
