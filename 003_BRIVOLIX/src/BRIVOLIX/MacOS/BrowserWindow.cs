using System;
using AppKit;
using CoreGraphics;
using Foundation;
using Interstellar;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using WebKit;
namespace BRIVOLIX.MacOS;

/// <summary>
/// The app's window: an NSWindow whose content is a MainView, the web view (WKBrowserView) of
/// the window's browser.
/// </summary>
[Serializable]
public class BrowserWindow : IBrowserWindow<NSWindow>, IBrowser
{
	internal NSWindow window;
	internal WKWebView webView;
	internal FSharpHandler<Unit> closed;
	internal FSharpHandler<EventArgs> pageLoaded;

	/// <summary>
	/// The web view is made with webViewConfig and loads the config's address, if any.
	/// </summary>
	public BrowserWindow(BrowserWindowConfig<NSWindow> config, WKWebViewConfiguration webViewConfig)
	{
		window = new NSWindow(new CGRect(0, 0, 1280, 800), NSWindowStyle.Titled | NSWindowStyle.Closable | NSWindowStyle.Miniaturizable | NSWindowStyle.Resizable, NSBackingStore.Buffered, false);
		MainViewController controller = new MainViewController(FSharpOption<WKWebViewConfiguration>.Some(webViewConfig), config.address, NullLogger<MainViewController>.Instance);
		window.ContentViewController = controller;
		webView = controller.View.WebView;
		webView.NavigationDelegate = new PageLoadedDelegate { @this = this };
		window.WillClose += (sender, args) => closed?.Invoke(this, null);
	}

	public NSWindow Window => window;

	public WKWebView WKBrowserView => webView;

	IBrowser IBrowserWindow<NSWindow>.Browser => this;

	FSharpAsync<Unit> IBrowserWindow<NSWindow>.Show()
	{
		return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ =>
		{
			window.InvokeOnMainThread(() => window.MakeKeyAndOrderFront(window));
			return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
		}));
	}

	event FSharpHandler<Unit> IBrowserWindow<NSWindow>.Closed
	{
		add => closed += value;
		remove => closed -= value;
	}

	void IBrowser.Load(Uri uri)
	{
		WKNavigation navigation = webView.LoadRequest(new NSUrlRequest(new NSUrl(uri.AbsoluteUri)));
	}

	/// <summary>
	/// Scripts run on the main thread, in the order they were given.
	/// </summary>
	void IBrowser.ExecuteJavascript(string code)
	{
		webView.BeginInvokeOnMainThread(() => webView.EvaluateJavaScript(code, null));
	}

	event FSharpHandler<EventArgs> IBrowser.PageLoaded
	{
		add => pageLoaded += value;
		remove => pageLoaded -= value;
	}

	/// <summary>
	/// Raises the window's PageLoaded when its web view has finished loading a page.
	/// </summary>
	internal sealed class PageLoadedDelegate : WKNavigationDelegate
	{
		internal BrowserWindow @this;

		public override void DidFinishNavigation(WKWebView webView, WKNavigation navigation)
		{
			@this.pageLoaded?.Invoke(@this, EventArgs.Empty);
		}
	}
}
