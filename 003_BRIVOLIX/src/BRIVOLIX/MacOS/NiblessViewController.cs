/*
 * A controller whose view is the one passed in, set in LoadView rather than from a nib.
 */
using AppKit;

namespace BRIVOLIX.MacOS;

public class NiblessViewController : NSViewController
{
    public override void LoadView() => View = view;

    internal NSView view;

    public NiblessViewController(NSView view)
    {
        this.view = view;
    }
}
