/*
 * Exposes asynchronous operations over a license directory that hold saved sign-in credentials and
 * a license key file, and assembles them into an ILicenseApi. Each public function wraps its body
 * in DefaultAsyncBuilder.Delay, so no file is touched until the returned async is started, and
 * each start runs the body again. Reading credentials is a chain of small function objects: first
 * the running async's cancellation token is fetched, then the file's existence is checked, then
 * its text is read with fileEncoding and handed to ParseCredentials. hasSavedCredentials reuses
 * that chain and reduces its option to a bool. create derives both file paths from the directory
 * and hands shared mutable references to the closures it builds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Remoting;

namespace BRIVOLIX.Core.UIServer
{
    public static partial class LicenseApi
    {
        /// <summary>
        /// Forwards to LicenseApiStartup.fileEncoding on every access; ReadCredentialsFile reads
        /// the credentials text with it.
        /// </summary>
        public static Encoding fileEncoding
        {
            get
            {
                return LicenseApiStartup.fileEncoding;
            }
        }

        /// <summary>
        /// Completes with None when the credentials file does not exist; otherwise the result is
        /// whatever ParseCredentials produces from the file text. Cancelling the async also cancels
        /// the file read.
        /// </summary>
        public static FSharpAsync<FSharpOption<Pair<string, string>>> tryReadCredentials(Microsoft.Extensions.Logging.ILogger ml, string credsFile)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpOption<Pair<string, string>>>(new TryReadCredentialsBody(ml, credsFile));
        }

        /// <summary>
        /// Yields true only when tryReadCredentials yields Some. A credentials file that exists
        /// still gives false if parsing its text yields None.
        /// </summary>
        public static FSharpAsync<bool> hasSavedCredentials(Microsoft.Extensions.Logging.ILogger ml, string credsFile)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<bool>(new HasSavedCredentialsBody(ml, credsFile));
        }

        /// <summary>
        /// The error type a is left to the caller. The body receives the logger, path and
        /// credentials when the async starts, not when this function is called.
        /// </summary>
        public static FSharpAsync<FSharpResult<Unit, a>> trySaveCredentials<a>(Microsoft.Extensions.Logging.ILogger ml, string credsFile, Credentials creds)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpResult<Unit, a>>(new SaveCredentials<a>(ml, credsFile, creds));
        }

        /// <summary>
        /// Failures are reported through the Error case as an Exception, and a missing key is
        /// reported through the inner option, so callers can check both.
        /// </summary>
        public static FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> tryReadLicenseKeyDto(Microsoft.Extensions.Logging.ILogger ml, string licenseKeyFile)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>(new LoadLicenseKey(ml, licenseKeyFile));
        }

        public static FSharpAsync<Unit> saveLicenseKey(string licenseKeyFile, byte[] licenseKeyData)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(new hq(licenseKeyFile, licenseKeyData));
        }

        /// <summary>
        /// With licenseDir "/data/lic", credsFile becomes "/data/lic/creds.txt" and licenseKeyFile
        /// becomes "/data/lic/license_key.json". The three refs are created once for each call and
        /// shared by the closures below, so a value one closure stores in them is seen by the
        /// others that hold the same ref.
        /// </summary>
        public static ILicenseApi create(Microsoft.Extensions.Logging.ILogger ml, string licenseDir, FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged, FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged)
        {
            var credsFile = Path.Combine(licenseDir, "creds.txt");
            var licenseKeyFile = Path.Combine(licenseDir, "license_key.json");
            // A null FSharpOption is None, so the returned API starts with no signed-in account
            // and no cached license.
            var signedInAccount = new FSharpRef<FSharpOption<AccountInfo>>(null);
            var cachedLicense = new FSharpRef<FSharpOption<License>>(null);
            // Each API instance gets its own cookie container. It is held in a ref, so trySignIn,
            // trySignOut and loadLicense all see the same container even if one of them replaces
            // it.
            var cookies = new FSharpRef<CookieContainer>(new CookieContainer());
            // Each FromConverter lambda ignores its unit argument and builds a new async on every
            // call, so no async is reused between calls.
            return new ILicenseApi(
                new hs(ml, credsFile),
                new hu(ml, credsFile),
                new hx(signedInAccount),
                FSharpFunc<Unit, FSharpAsync<FSharpResult<AccountInfo, SignInError>>>.FromConverter(_ => trySignIn(ml, onSignInChanged, credsFile, signedInAccount, cookies)),
                FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ => trySignOut(ml, onSignInChanged, cookies, signedInAccount)),
                new ji(ml, onLicenseChanged, licenseKeyFile, cachedLicense),
                FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, LicenseError>>>.FromConverter(_ => loadLicense(ml, onLicenseChanged, licenseKeyFile, signedInAccount, cachedLicense, cookies)),
                FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ => startLicenseKeyChangeWatcher(onLicenseChanged, licenseKeyFile, cachedLicense)));
        }

        /// <summary>
        /// Completes the waiting activation with the stored option. ReadCredentialsFile passes null
        /// here to return None when the file is absent.
        /// </summary>
        internal sealed class ReturnCredentials : FSharpFunc<AsyncActivation<FSharpOption<Pair<string, string>>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<Pair<string, string>> value;
            [DebuggerNonUserCode()]
            internal ReturnCredentials(FSharpOption<Pair<string, string>> value)
            {
                this.value = value;
            }
            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Pair<string, string>>> ctxt)
            {
                return AsyncActivation<FSharpOption<Pair<string, string>>>.Success(ctxt, value);
            }
        }

        /// <summary>
        /// Does the same as ReturnCredentials: it completes the activation with the stored option.
        /// </summary>
        internal sealed class ReturnCredentialsAlt : FSharpFunc<AsyncActivation<FSharpOption<Pair<string, string>>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpOption<Pair<string, string>> value;
            [DebuggerNonUserCode()]
            internal ReturnCredentialsAlt(FSharpOption<Pair<string, string>> value)
            {
                this.value = value;
            }
            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Pair<string, string>>> ctxt)
            {
                return AsyncActivation<FSharpOption<Pair<string, string>>>.Success(ctxt, value);
            }
        }

        internal sealed partial class ParseCredentials : FSharpFunc<string, FSharpAsync<FSharpOption<Pair<string, string>>>>
        {
            public Microsoft.Extensions.Logging.ILogger ml;
            [DebuggerNonUserCode()]
            internal ParseCredentials(Microsoft.Extensions.Logging.ILogger ml)
            {
                this.ml = ml;
            }
        }

        /// <summary>
        /// Runs the file-read computation, then passes the resulting text to binder and continues
        /// with that async's result. If the read fails, binder is never called.
        /// </summary>
        internal sealed class BindCredentialsText : FSharpFunc<AsyncActivation<FSharpOption<Pair<string, string>>>, AsyncReturn>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpAsync<string> computation;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpAsync<FSharpOption<Pair<string, string>>>> binder;
            [DebuggerNonUserCode()]
            internal BindCredentialsText(FSharpAsync<string> computation, FSharpFunc<string, FSharpAsync<FSharpOption<Pair<string, string>>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Pair<string, string>>> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Receives the cancellation token from BindCancellationToken, so it runs only after the
        /// token has been fetched.
        /// </summary>
        internal sealed class ReadCredentialsFile : FSharpFunc<CancellationToken, FSharpAsync<FSharpOption<Pair<string, string>>>>
        {
            public Microsoft.Extensions.Logging.ILogger ml;
            public string credsFile;
            [DebuggerNonUserCode()]
            internal ReadCredentialsFile(Microsoft.Extensions.Logging.ILogger ml, string credsFile)
            {
                this.ml = ml;
                this.credsFile = credsFile;
            }
            public override FSharpAsync<FSharpOption<Pair<string, string>>> Invoke(CancellationToken ct)
            {
                // Without a credentials file there are no saved credentials.
                if (!File.Exists(credsFile))
                {
                    return AsyncPrimitives.MakeAsync(new ReturnCredentials(null));
                }
                // Passing ct into ReadAllTextAsync lets cancellation of the surrounding async stop
                // the read. AwaitTask turns the task's fault or cancellation into the async's own
                // exception or cancellation.
                var computation = FSharpAsync.AwaitTask(File.ReadAllTextAsync(credsFile, fileEncoding, ct));
                var binder = new ParseCredentials(ml);
                return AsyncPrimitives.MakeAsync(new BindCredentialsText(computation, binder));
            }
        }

        /// <summary>
        /// Fetches the token and gives it to binder. This is the first step of every credentials
        /// read.
        /// </summary>
        internal sealed class BindCancellationToken : FSharpFunc<AsyncActivation<FSharpOption<Pair<string, string>>>, AsyncReturn>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpAsync<CancellationToken> computation;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<CancellationToken, FSharpAsync<FSharpOption<Pair<string, string>>>> binder;
            [DebuggerNonUserCode()]
            internal BindCancellationToken(FSharpAsync<CancellationToken> computation, FSharpFunc<CancellationToken, FSharpAsync<FSharpOption<Pair<string, string>>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<FSharpOption<Pair<string, string>>> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Runs when the delayed async starts. It puts the token lookup first so that the file read
        /// can use the current cancellation token.
        /// </summary>
        internal sealed class TryReadCredentialsBody : FSharpFunc<Unit, FSharpAsync<FSharpOption<Pair<string, string>>>>
        {
            public Microsoft.Extensions.Logging.ILogger ml;
            public string credsFile;
            [DebuggerNonUserCode()]
            internal TryReadCredentialsBody(Microsoft.Extensions.Logging.ILogger ml, string credsFile)
            {
                this.ml = ml;
                this.credsFile = credsFile;
            }
            public override FSharpAsync<FSharpOption<Pair<string, string>>> Invoke(Unit unitVar)
            {
                // Evaluates to the cancellation token of whichever async is running this step, not
                // a token captured at construction.
                var computation = FSharpAsync.CancellationToken;
                var binder = new ReadCredentialsFile(ml, credsFile);
                return AsyncPrimitives.MakeAsync(new BindCancellationToken(computation, binder));
            }
        }

        /// <summary>
        /// Completes the activation with a fixed bool.
        /// </summary>
        internal sealed class ReturnBool : FSharpFunc<AsyncActivation<bool>, AsyncReturn>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public bool value;
            [DebuggerNonUserCode()]
            internal ReturnBool(bool value)
            {
                this.value = value;
            }
            public override AsyncReturn Invoke(AsyncActivation<bool> ctxt)
            {
                return AsyncActivation<bool>.Success(ctxt, value);
            }
        }

        /// <summary>
        /// Holds no state, so the single shared instance st serves every call.
        /// </summary>
        internal sealed class IsSomeCredentials : FSharpFunc<FSharpOption<Pair<string, string>>, FSharpAsync<bool>>
        {
            [DebuggerNonUserCode()]
            internal IsSomeCredentials()
            {
            }
            public override FSharpAsync<bool> Invoke(FSharpOption<Pair<string, string>> creds)
            {
                // F# represents None as null, so a non-null option means Some credentials were
                // read.
                var value = ((object)creds != null);
                return AsyncPrimitives.MakeAsync(new ReturnBool(value));
            }
            internal static readonly IsSomeCredentials st = new IsSomeCredentials();
        }

        /// <summary>
        /// Runs tryReadCredentials and passes its option to IsSomeCredentials. An exception from
        /// the read goes through the async's exception path instead of becoming false.
        /// </summary>
        internal sealed class BindReadCredentials : FSharpFunc<AsyncActivation<bool>, AsyncReturn>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpOption<Pair<string, string>>> computation;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpOption<Pair<string, string>>, FSharpAsync<bool>> binder;
            [DebuggerNonUserCode()]
            internal BindReadCredentials(FSharpAsync<FSharpOption<Pair<string, string>>> computation, FSharpFunc<FSharpOption<Pair<string, string>>, FSharpAsync<bool>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<bool> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Builds a fresh tryReadCredentials async on each start, so the file is checked again on
        /// every call.
        /// </summary>
        internal sealed class HasSavedCredentialsBody : FSharpFunc<Unit, FSharpAsync<bool>>
        {
            public Microsoft.Extensions.Logging.ILogger ml;
            public string credsFile;
            [DebuggerNonUserCode()]
            internal HasSavedCredentialsBody(Microsoft.Extensions.Logging.ILogger ml, string credsFile)
            {
                this.ml = ml;
                this.credsFile = credsFile;
            }
            public override FSharpAsync<bool> Invoke(Unit unitVar)
            {
                var computation = tryReadCredentials(ml, credsFile);
                var binder = IsSomeCredentials.st;
                return AsyncPrimitives.MakeAsync(new BindReadCredentials(computation, binder));
            }
        }

        /// <summary>
        /// Completes the activation with a fixed Result value.
        /// </summary>
        internal sealed class ReturnSaveResult<a> : FSharpFunc<AsyncActivation<FSharpResult<Unit, a>>, AsyncReturn>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpResult<Unit, a> value;
            [DebuggerNonUserCode()]
            internal ReturnSaveResult(FSharpResult<Unit, a> value)
            {
                this.value = value;
            }
            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, a>> ctxt)
            {
                return AsyncActivation<FSharpResult<Unit, a>>.Success(ctxt, value);
            }
        }

        /// <summary>
        /// Always produces Ok with unit and never produces the Error case.
        /// </summary>
        internal sealed class SaveOk<a> : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, a>>>
        {
            [DebuggerNonUserCode()]
            internal SaveOk()
            {
            }
            public override FSharpAsync<FSharpResult<Unit, a>> Invoke(Unit _arg4)
            {
                // Unit is represented by null, so this is Ok ().
                var value = FSharpResult<Unit, a>.NewOk(null);
                return AsyncPrimitives.MakeAsync(new ReturnSaveResult<a>(value));
            }
            /// <summary>
            /// Static fields in a generic class exist once for each closed type, so each error type
            /// a gets its own cached instance.
            /// </summary>
            internal static readonly SaveOk<a> su = new SaveOk<a>();
        }

        /// <summary>
        /// Runs the unit computation, then SaveOk. If that computation throws, the exception
        /// bypasses SaveOk and surfaces through the async's exception path, not as an Error value.
        /// </summary>
        internal sealed class BindSaveResult<a> : FSharpFunc<AsyncActivation<FSharpResult<Unit, a>>, AsyncReturn>
        {
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;
            [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, a>>> binder;
            [DebuggerNonUserCode()]
            internal BindSaveResult(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, a>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }
            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, a>> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        internal sealed partial class WritePassword<TError> : FSharpFunc<Unit, FSharpAsync<FSharpResult<Unit, TError>>>
        {
            /// <summary>
            /// Captures the credentials, the cancellation token and the StreamWriter that this step
            /// works with. The writer is supplied by whoever creates the step, not opened here.
            /// </summary>
            public Credentials creds;
            public CancellationToken ct;
            public StreamWriter writer;
            [DebuggerNonUserCode()]
            internal WritePassword(Credentials creds, CancellationToken ct, StreamWriter writer)
            {
                this.creds = creds;
                this.ct = ct;
                this.writer = writer;
            }
        }
    }
}
