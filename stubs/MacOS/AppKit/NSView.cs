// Stand-in for AppKit.NSView and AppKit.NSViewController of the macOS bindings: views hold their
// frame and subviews and draw nothing; a controller loads its view (LoadView) the first time the
// view is asked for, as AppKit does.
using System.Collections.Generic;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSView : NSObject
    {
        readonly List<NSView> subviews = new();

        public NSView()
        {
        }

        public NSView(CGRect frameRect)
        {
            Frame = frameRect;
        }

        public CGRect Frame { get; }

        public void AddSubview(NSView aView) => subviews.Add(aView);
    }

    public class NSViewController : NSObject
    {
        NSView view;
        bool viewLoaded;

        public virtual NSView View
        {
            get
            {
                if (!viewLoaded)
                {
                    viewLoaded = true;
                    LoadView();
                }
                return view;
            }
            set
            {
                viewLoaded = true;
                view = value;
            }
        }

        /// <summary>Makes the controller's view; without a nib there is only a plain view.</summary>
        public virtual void LoadView()
        {
            View = new NSView();
        }
    }
}
