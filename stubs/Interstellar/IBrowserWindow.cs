// Stand-in for Interstellar's IBrowserWindow<'TWindow> and IBrowser: a window of the platform
// (TWindow is its native window type) with the browser it holds. Implemented by the platform's
// window (the macOS part's BrowserWindow).
using System;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace Interstellar
{
    public interface IBrowser
    {
        /// <summary>Navigates to the address.</summary>
        void Load(Uri uri);

        /// <summary>Runs the script in the loaded page.</summary>
        void ExecuteJavascript(string code);

        /// <summary>Raised when a page has finished loading.</summary>
        event FSharpHandler<EventArgs> PageLoaded;
    }

    public interface IBrowserWindow<TWindow>
    {
        IBrowser Browser { get; }

        /// <summary>Shows the window; the async ends once it is shown.</summary>
        FSharpAsync<Unit> Show();

        /// <summary>Raised once the window has closed.</summary>
        event FSharpHandler<Unit> Closed;
    }
}
