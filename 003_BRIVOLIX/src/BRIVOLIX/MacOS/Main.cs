using AppKit;
namespace BRIVOLIX.MacOS;

public static class MainClass
{
	/// <summary>
	/// What the macOS host does for an app delegate: the application is made, AppDelegate becomes
	/// its delegate, and its main loop runs until the app ends.
	/// </summary>
	public static void Main(string[] args)
	{
		NSApplication.Init();
		NSApplication.SharedApplication.Delegate = new AppDelegate(args);
		NSApplication.SharedApplication.Run();
	}
}
