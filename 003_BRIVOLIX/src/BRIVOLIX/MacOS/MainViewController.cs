/*
 * Supplies a MainView as this controller's view. The view is built from the given WebKit
 * configuration, or a fresh one when none is given, and starts loading the initial URL if one was
 * set.
 */
using System;
using AppKit;
using Foundation;
using Microsoft.Extensions.Logging;
using WebKit;
using Microsoft.FSharp.Core;
namespace BRIVOLIX.MacOS;

[Serializable]
public class MainViewController : NSViewController
{
	internal FSharpOption<WKWebViewConfiguration> webViewConfig;
	internal FSharpOption<Uri> initialPageUrl;
	internal ILogger<MainViewController> logger;
	public MainViewController(FSharpOption<WKWebViewConfiguration> webViewConfig, FSharpOption<Uri> initialPageUrl, ILogger<MainViewController> logger)
	{
		this.webViewConfig = webViewConfig;
		this.initialPageUrl = initialPageUrl;
		this.logger = logger;
	}
	public new MainView View
	{
		get
		{
			// The cast holds only because LoadView always installs a MainView.
			return (MainView)base.View;
		}
	}
	public override void LoadView()
	{
		FSharp.Logf.logf<Unit>(logger, LogLevel.Trace, new PrintfFormat<Unit, Unit, string, Unit, Unit>("LoadView"));
		// DefaultArg uses a new default configuration when webViewConfig is None.
		MainView mainView = new MainView(Operators.DefaultArg(webViewConfig, new WKWebViewConfiguration()));
		FSharpOption<Uri> urlOption = initialPageUrl;
		// F# represents None as null, so this test means a URL was supplied.
		if (urlOption != null)
		{
			FSharpOption<Uri> someUrl = urlOption;
			Uri value = someUrl.Value;
			string absoluteUri = value.AbsoluteUri;
			WKNavigation navigation = mainView.WebView.LoadRequest((NSUrlRequest)new NSUrlRequest(new NSUrl(absoluteUri)));
		}
		base.View = (NSView)mainView;
	}
}
