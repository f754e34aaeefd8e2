// Stand-in for Interstellar's BrowserWindowConfig<'TWindow> (the settings a window is made from:
// the address or HTML to show, whether to show the developer tools, the title), its module's
// defaultValue, and the window title type WindowTitle.
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace Interstellar
{
    /// <summary>
    /// What a window's title shows: the loaded page's title (the one case the code makes).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public class WindowTitle
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly WindowTitle _unique_FromPageTitle = new WindowTitle();

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static WindowTitle FromPageTitle
        {
            [DebuggerNonUserCode]
            get { return _unique_FromPageTitle; }
        }
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class BrowserWindowConfig<TWindow>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<Uri> _address;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> _html;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool _showDevTools;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly WindowTitle _title;

        public BrowserWindowConfig(FSharpOption<Uri> address, FSharpOption<string> html, bool showDevTools, WindowTitle title)
        {
            this._address = address;
            this._html = html;
            this._showDevTools = showDevTools;
            this._title = title;
        }

        /// <summary>The page to load first (None: none, or the html below).</summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpOption<Uri> address
        {
            [DebuggerNonUserCode]
            get { return _address; }
        }

        /// <summary>HTML to show instead of an address.</summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<string> html
        {
            [DebuggerNonUserCode]
            get { return _html; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public bool showDevTools
        {
            [DebuggerNonUserCode]
            get { return _showDevTools; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public WindowTitle title
        {
            [DebuggerNonUserCode]
            get { return _title; }
        }
    }

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class BrowserWindowConfig
    {
        /// <summary>No page, no developer tools, the page's title as the window's.</summary>
        public static BrowserWindowConfig<TWindow> defaultValue<TWindow>()
        {
            return new BrowserWindowConfig<TWindow>(null, null, false, WindowTitle.FromPageTitle);
        }
    }
}
