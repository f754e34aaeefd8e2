/*
 * Defines the licence API the UI calls as a record of eight async functions, one per operation.
 * The constructor takes the functions in the same order as the record's field indexes 0 to 7 and
 * stores each in a readonly field. A property of the same name returns each function unchanged, so
 * calling an operation means invoking the property's function and running the async it returns.
 * Calls that can fail answer an F# Result, and calls that may find nothing answer an option.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;

namespace BRIVOLIX.Core.Remoting
{
    /// <summary>
    /// The licence API the UI calls: the saved credentials, signing in and out, and the licence.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class ILicenseApi
    {
        /// <summary>
        /// Its async yields a bool alone, with no error case.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<bool>> _HasSavedCredentials;

        /// <summary>
        /// It is the only operation that takes an argument, and unlike the others its error is an
        /// ErrorMessage carrying an Exception.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Credentials, FSharpAsync<FSharpResult<Unit, ErrorMessage<Exception>>>> _TrySaveCredentials;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<FSharpOption<AccountInfo>>> _GetAccount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<FSharpResult<AccountInfo, SignInError>>> _TrySignIn;

        /// <summary>
        /// SignOut and ClearLicense answer unit alone, so neither can report a failure to the UI.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<Unit>> _SignOut;

        /// <summary>
        /// There are three outcomes: Ok Some licence, Ok None, or Error with a LicenseError.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>>> _TryLoadCachedLicense;

        /// <summary>
        /// Answers only success or a LicenseError, so the activated licence itself is not part of
        /// the answer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, LicenseError>>> _TrySetLicenseKey;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<Unit, FSharpAsync<Unit>> _ClearLicense;

        /// <summary>
        /// The parameter order is the record's field order, and swapping two functions of the same
        /// type, such as SignOut and ClearLicense, would still compile.
        /// </summary>
        public ILicenseApi(
            FSharpFunc<Unit, FSharpAsync<bool>> HasSavedCredentials,
            FSharpFunc<Credentials, FSharpAsync<FSharpResult<Unit, ErrorMessage<Exception>>>> TrySaveCredentials,
            FSharpFunc<Unit, FSharpAsync<FSharpOption<AccountInfo>>> GetAccount,
            FSharpFunc<Unit, FSharpAsync<FSharpResult<AccountInfo, SignInError>>> TrySignIn,
            FSharpFunc<Unit, FSharpAsync<Unit>> SignOut,
            FSharpFunc<Unit, FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>>> TryLoadCachedLicense,
            FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, LicenseError>>> TrySetLicenseKey,
            FSharpFunc<Unit, FSharpAsync<Unit>> ClearLicense)
        {
            // Each function is stored as given, so a null one is not caught here and only fails
            // when its operation is called.
            this._HasSavedCredentials = HasSavedCredentials;
            this._TrySaveCredentials = TrySaveCredentials;
            this._GetAccount = GetAccount;
            this._TrySignIn = TrySignIn;
            this._SignOut = SignOut;
            this._TryLoadCachedLicense = TryLoadCachedLicense;
            this._TrySetLicenseKey = TrySetLicenseKey;
            this._ClearLicense = ClearLicense;
        }

        /// <summary>
        /// This is field index 0, and the properties below run to 7 in constructor order.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpFunc<Unit, FSharpAsync<bool>> HasSavedCredentials
        {
            [DebuggerNonUserCode]
            get { return _HasSavedCredentials; }
        }

        /// <summary>
        /// Saves the credentials the later sign-ins use.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpFunc<Credentials, FSharpAsync<FSharpResult<Unit, ErrorMessage<Exception>>>> TrySaveCredentials
        {
            [DebuggerNonUserCode]
            get { return _TrySaveCredentials; }
        }

        /// <summary>
        /// The signed-in account; None when signed out.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpFunc<Unit, FSharpAsync<FSharpOption<AccountInfo>>> GetAccount
        {
            [DebuggerNonUserCode]
            get { return _GetAccount; }
        }

        /// <summary>
        /// Signs in with the saved credentials.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpFunc<Unit, FSharpAsync<FSharpResult<AccountInfo, SignInError>>> TrySignIn
        {
            [DebuggerNonUserCode]
            get { return _TrySignIn; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpFunc<Unit, FSharpAsync<Unit>> SignOut
        {
            [DebuggerNonUserCode]
            get { return _SignOut; }
        }

        /// <summary>
        /// Installs the licence saved by an earlier activation, if it verifies; None when none is saved.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 5)]
        public FSharpFunc<Unit, FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>>> TryLoadCachedLicense
        {
            [DebuggerNonUserCode]
            get { return _TryLoadCachedLicense; }
        }

        /// <summary>
        /// Activates the signed-in account's licence with the licensing service.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 6)]
        public FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, LicenseError>>> TrySetLicenseKey
        {
            [DebuggerNonUserCode]
            get { return _TrySetLicenseKey; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 7)]
        public FSharpFunc<Unit, FSharpAsync<Unit>> ClearLicense
        {
            [DebuggerNonUserCode]
            get { return _ClearLicense; }
        }
    }
}
