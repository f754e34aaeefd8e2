/*
 * Decides what happens when page content asks WebKit to open a new window. Only requests with no
 * target frame and the host "localhost" get a new BrowserWindow. That window is added to the
 * shared window set, shown at once, and removed from the set when it closes.
 */
using System;
using System.Threading;
using AppKit;
using ConcurrentCollections;
using Interstellar;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using WebKit;
namespace BRIVOLIX.MacOS;

[Serializable]
public class BrowserWindowDelegate : WKUIDelegate
{
	internal ConcurrentHashSet<IBrowserWindow<NSWindow>> windows;
	public override WKWebView CreateWebView(WKWebView webView, WKWebViewConfiguration config, WKNavigationAction navigationAction, WKWindowFeatures windowFeatures)
	{
		Uri uri = new Uri(navigationAction.Request.Url.AbsoluteString);
		// A null TargetFrame marks a request for a new window rather than navigation in an
		// existing frame.
		bool isLocalPopup = navigationAction.TargetFrame == null && string.Equals(uri.Host, "localhost");
		BrowserWindow browserWindow;
		if (!isLocalPopup)
		{
			// Returning null tells WebKit to create no web view, so other popups are dropped.
			return null;
		}
		BrowserWindowConfig<NSWindow> defaultConfig = Interstellar.BrowserWindowConfig.defaultValue<NSWindow>();
		// WebKit's supplied configuration must be used for the returned web view.
		browserWindow = new BrowserWindow(new BrowserWindowConfig<NSWindow>(FSharpOption<Uri>.Some(uri), defaultConfig.html, defaultConfig.showDevTools, defaultConfig.title), config);
		bool added = windows.Add((IBrowserWindow<NSWindow>)(object)browserWindow);
		FSharpAsync.StartImmediate(((IBrowserWindow<NSWindow>)(object)browserWindow).Show(), (FSharpOption<CancellationToken>)null);
		NSWindow window = browserWindow.Window;
		// Removing the window on close keeps the shared set limited to open windows.
		window.WillClose += (sender, args) => windows.TryRemove((IBrowserWindow<NSWindow>)(object)browserWindow);
		return browserWindow.WKBrowserView;
	}
	public override void DidClose(WKWebView webView)
	{
		base.DidClose(webView);
	}
}
