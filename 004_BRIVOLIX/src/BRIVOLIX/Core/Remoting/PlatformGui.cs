/*
 * Defines immutable F# record types that carry dialog data between the app model and the
 * platform's window: alert text, file-dialog options, and a pair of async functions the window
 * supplies. Each record stores its constructor arguments in readonly fields and exposes them
 * through getters, so a value never changes after construction. The two helper methods on
 * IPlatformGui build delayed async computations from closure objects that capture the instance and
 * the method's arguments, so the caller decides when the work runs, and how often.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using BRIVOLIX.Core;

namespace BRIVOLIX.Core.Remoting
{
    /// <summary>
    /// The text of an alert.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class DialogContents
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _title;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _message;

        /// <summary>
        /// No argument is checked; a null title or message is stored and returned as is.
        /// </summary>
        public DialogContents(string title, string message)
        {
            this._title = title;
            this._message = message;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string title
        {
            [DebuggerNonUserCode]
            get { return _title; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string message
        {
            [DebuggerNonUserCode]
            get { return _message; }
        }
    }

    /// <summary>
    /// Options for a file dialog.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class FileDialogArgs
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool _canChooseFiles;

        /// <summary>
        /// The three option fields hold None when the caller gives no value, and F# represents None
        /// as null, so C# code must test for null before reading Value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> _title;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string> _directory;

        /// <summary>
        /// The array reference is stored as given, not copied, so changing that array later changes
        /// what this record reports.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<string[]> _fileTypes;

        public FileDialogArgs(bool canChooseFiles, FSharpOption<string> title, FSharpOption<string> directory, FSharpOption<string[]> fileTypes)
        {
            this._canChooseFiles = canChooseFiles;
            this._title = title;
            this._directory = directory;
            this._fileTypes = fileTypes;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public bool canChooseFiles
        {
            [DebuggerNonUserCode]
            get { return _canChooseFiles; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<string> title
        {
            [DebuggerNonUserCode]
            get { return _title; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<string> directory
        {
            [DebuggerNonUserCode]
            get { return _directory; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpOption<string[]> fileTypes
        {
            [DebuggerNonUserCode]
            get { return _fileTypes; }
        }
    }

    /// <summary>
    /// What the platform's window offers the app model.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class IPlatformGui
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<DialogContents, FSharpAsync<Unit>> _showAlertAsync;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<Unit>> _focusCmdPalette;

        /// <summary>
        /// Both functions are stored without null checks, so a null surfaces only when someone
        /// invokes it.
        /// </summary>
        public IPlatformGui(FSharpFunc<DialogContents, FSharpAsync<Unit>> showAlertAsync, FSharpFunc<Unit, FSharpAsync<Unit>> focusCmdPalette)
        {
            this._showAlertAsync = showAlertAsync;
            this._focusCmdPalette = focusCmdPalette;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpFunc<DialogContents, FSharpAsync<Unit>> showAlertAsync
        {
            [DebuggerNonUserCode]
            get { return _showAlertAsync; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpFunc<Unit, FSharpAsync<Unit>> focusCmdPalette
        {
            [DebuggerNonUserCode]
            get { return _focusCmdPalette; }
        }

        /// <summary>
        /// Logs the error and shows it in an alert.
        /// </summary>
        public FSharpAsync<Unit> AlertError(ILogger ml, string title, ErrorMessage<string> errMsg)
        {
            // Delay wraps the closure object, so nothing is logged or shown when this method
            // returns; the closure runs each time the returned async is started, and starting it
            // twice runs it twice.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new Constants.LicenseAndDialogHelpers.ShowErrorDialogAsync { @this = this, Logger = ml, title = title, errMsg = errMsg });
        }

        /// <summary>
        /// Shows the error in an alert, then fails with it.
        /// </summary>
        public FSharpAsync<a> FailAlertError<a>(string title, ErrorMessage<string> errMsg)
        {
            // Same delayed pattern as AlertError, but the type parameter lets the result stand in
            // for an async of any type, and the closure gets no logger.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<a>(new Constants.LicenseAndDialogHelpers.ShowErrorDialogResultAsync<a> { @this = this, title = title, errMsg = errMsg });
        }
    }
}
