/*
 * Closure classes behind LicenseApi's async workflows: writing a license key file, checking for
 * and saving credentials, reading the current sign-in, and fetching account info over HTTP. Each
 * class stores the values its step needs as public fields and implements a single FSharpFunc
 * Invoke, so that larger workflows are built by passing instances into Delay, Bind or MakeAsync.
 * The account-info path starts in id, which requests the accounts endpoint and hands the response
 * body to ic. ic parses the body, updates the FSharpRef sign-in cell, calls the change callback on
 * success, and then sequences through ib and ia into an Ok or Error result. hw reads whatever the
 * cell it was given holds at run time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Remoting;

namespace BRIVOLIX.Core.UIServer;

public static partial class LicenseApi
{
    /// <summary>
    /// Continuation that ignores its input and completes with unit. It captures nothing, so the
    /// single shared instance in sy can be reused everywhere.
    /// </summary>
    [Serializable]
    internal sealed class hn : FSharpFunc<Unit, FSharpAsync<Unit>> {
        internal static readonly hn sy = new();
        [DebuggerNonUserCode]
        internal hn() {}
        public override FSharpAsync<Unit> Invoke(Unit _arg2) {
            return AsyncPrimitives.MakeAsync<Unit>(ReturnUnit.Instance);
        }
    }
    /// <summary>
    /// Receives the workflow's cancellation token and starts writing licenseKeyData to
    /// licenseKeyFile with that token, so cancelling the async also cancels the write. The write
    /// task is passed on with hn as its continuation, which makes unit the final value.
    /// </summary>
    [Serializable]
    internal sealed class ho : FSharpFunc<CancellationToken, FSharpAsync<Unit>> {
        public string licenseKeyFile;
        public byte[] licenseKeyData;
        [DebuggerNonUserCode]
        internal ho(string licenseKeyFile, byte[] licenseKeyData) {
            this.licenseKeyFile = licenseKeyFile;
            this.licenseKeyData = licenseKeyData;
        }
        public override FSharpAsync<Unit> Invoke(CancellationToken ct) {
            // WriteAllBytesAsync creates the file or overwrites any existing content at that path;
            // it does not append.
            return global::YoLo.__n04b475371fcabd8c7d87987a(
                ExtraTopLevelOperators.DefaultAsyncBuilder,
                File.WriteAllBytesAsync(licenseKeyFile, licenseKeyData, ct),
                hn.sy
            );
        }
    }
    /// <summary>
    /// Async body that runs computation and feeds its result to binder within the same activation.
    /// hq uses it to obtain the ambient cancellation token before the write.
    /// </summary>
    [Serializable]
    internal sealed class hp : FSharpFunc<AsyncActivation<Unit>, AsyncReturn> {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsync<CancellationToken> computation;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<CancellationToken, FSharpAsync<Unit>> binder;
        [DebuggerNonUserCode]
        internal hp(
            FSharpAsync<CancellationToken> computation,
            FSharpFunc<CancellationToken, FSharpAsync<Unit>> binder
        ) {
            this.computation = computation;
            this.binder = binder;
        }
        public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt) {
            return AsyncPrimitives.Bind(ctxt, computation, binder);
        }
    }
    /// <summary>
    /// Entry point for saving the license key. When invoked with unit, it builds an async that
    /// first reads the cancellation token of whichever async it runs under and then passes that
    /// token to ho. Nothing touches the file until the returned async is started.
    /// </summary>
    [Serializable]
    internal sealed class hq : FSharpFunc<Unit, FSharpAsync<Unit>> {
        public string licenseKeyFile;
        public byte[] licenseKeyData;
        [DebuggerNonUserCode]
        internal hq(string licenseKeyFile, byte[] licenseKeyData) {
            this.licenseKeyFile = licenseKeyFile;
            this.licenseKeyData = licenseKeyData;
        }
        public override FSharpAsync<Unit> Invoke(Unit unitVar) {
            // FSharpAsync.CancellationToken yields the token of the running workflow, not one
            // fixed at this point, so each start of the async uses the token it was started with.
            FSharpAsync<CancellationToken> cancellationToken =
            FSharpAsync.CancellationToken;
            FSharpFunc<CancellationToken, FSharpAsync<Unit>> binder = new ho(
                licenseKeyFile,
                licenseKeyData
            );
            return AsyncPrimitives.MakeAsync<Unit>(
                new hp(cancellationToken, binder)
            );
        }
    }
    /// <summary>
    /// Deferred body of the saved-credentials check. It calls hasSavedCredentials only when
    /// invoked, using the logger and path captured at construction.
    /// </summary>
    [Serializable]
    internal sealed class hr : FSharpFunc<Unit, FSharpAsync<bool>> {
        public ILogger ml;
        public string credsFile;
        [DebuggerNonUserCode]
        internal hr(ILogger ml, string credsFile) {
            this.ml = ml;
            this.credsFile = credsFile;
        }
        public override FSharpAsync<bool> Invoke(Unit unitVar) {
            return hasSavedCredentials(ml, credsFile);
        }
    }
    /// <summary>
    /// Wraps hr in Delay so that hasSavedCredentials is called afresh each time the returned async
    /// starts, rather than once when hs is invoked.
    /// </summary>
    [Serializable]
    internal sealed class hs : FSharpFunc<Unit, FSharpAsync<bool>> {
        public ILogger ml;
        public string credsFile;
        [DebuggerNonUserCode]
        internal hs(ILogger ml, string credsFile) {
            this.ml = ml;
            this.credsFile = credsFile;
        }
        public override FSharpAsync<bool> Invoke(Unit unitVar0) {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<bool>(
                new hr(ml, credsFile)
            );
        }
    }
    /// <summary>
    /// Deferred body that calls trySaveCredentials for the captured creds, fixing
    /// ErrorMessage&lt;Exception&gt; as the error type.
    /// </summary>
    [Serializable]
    internal sealed class ht
        : FSharpFunc<
            Unit,
            FSharpAsync<FSharpResult<Unit, ErrorMessage<Exception>>>
        > {
        public ILogger ml;
        public string credsFile;
        public Credentials creds;
        [DebuggerNonUserCode]
        internal ht(
            ILogger ml,
            string credsFile,
            Credentials creds
        ) {
            this.ml = ml;
            this.credsFile = credsFile;
            this.creds = creds;
        }
        public override FSharpAsync<FSharpResult<Unit, ErrorMessage<Exception>>>
        Invoke(Unit unitVar) {
            return trySaveCredentials<ErrorMessage<Exception>>(ml, credsFile, creds);
        }
    }
    /// <summary>
    /// Maps Credentials to a delayed save. The logger and credsFile are fixed per hu instance while
    /// creds vary per call, and each call builds a fresh ht.
    /// </summary>
    [Serializable]
    internal sealed class hu
        : FSharpFunc<
            Credentials,
            FSharpAsync<FSharpResult<Unit, ErrorMessage<Exception>>>
        > {
        public ILogger ml;
        public string credsFile;
        [DebuggerNonUserCode]
        internal hu(ILogger ml, string credsFile) {
            this.ml = ml;
            this.credsFile = credsFile;
        }
        public override FSharpAsync<FSharpResult<Unit, ErrorMessage<Exception>>>
        Invoke(Credentials creds) {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<
                FSharpResult<Unit, ErrorMessage<Exception>>
            >(new ht(ml, credsFile, creds));
        }
    }
    /// <summary>
    /// Async body that completes immediately with the option captured at construction, whether that
    /// option is Some or None.
    /// </summary>
    [Serializable]
    internal sealed class hv : FSharpFunc<
        AsyncActivation<FSharpOption<AccountInfo>>,
        AsyncReturn
        >{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpOption<AccountInfo> value;
        [DebuggerNonUserCode]
        internal hv(FSharpOption<AccountInfo> value) {
            this.value = value;
        }
        public override AsyncReturn Invoke(AsyncActivation<FSharpOption<AccountInfo>> ctxt) {
            return AsyncActivation<FSharpOption<AccountInfo>>.Success(ctxt, value);
        }
    }
    /// <summary>
    /// Reads the sign-in cell when invoked, so the returned async carries the value as of that
    /// moment; later writes to the cell do not alter it.
    /// </summary>
    [Serializable]
    internal sealed class hw : FSharpFunc<Unit, FSharpAsync<FSharpOption<AccountInfo>>> {
        public FSharpRef<FSharpOption<AccountInfo>> currentSignIn;
        [DebuggerNonUserCode]
        internal hw(FSharpRef<FSharpOption<AccountInfo>> currentSignIn) {
            this.currentSignIn = currentSignIn;
        }
        public override FSharpAsync<FSharpOption<AccountInfo>> Invoke(Unit unitVar) {
            FSharpOption<AccountInfo> defaultAcctInfo = currentSignIn.contents;
            return AsyncPrimitives.MakeAsync<FSharpOption<AccountInfo>>(
                new hv(defaultAcctInfo)
            );
        }
    }
    /// <summary>
    /// Delays hw so the cell is read again each time the async starts. For example, if a run before
    /// ic's update saw None, a run on the same cell after the update sees Some(info).
    /// </summary>
    [Serializable]
    internal sealed class hx : FSharpFunc<
        Unit,
        FSharpAsync<FSharpOption<AccountInfo>>
        >{
        public FSharpRef<FSharpOption<AccountInfo>> currentSignIn;
        [DebuggerNonUserCode]
        internal hx(FSharpRef<FSharpOption<AccountInfo>> currentSignIn) {
            this.currentSignIn = currentSignIn;
        }
        public override FSharpAsync<FSharpOption<AccountInfo>> Invoke(Unit unitVar0) {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<
                FSharpOption<AccountInfo>
            >(
                new hw(currentSignIn)
            );
        }
    }
    /// <summary>
    /// Completes immediately with the captured sign-in result; hz uses it for the Ok case.
    /// </summary>
    [Serializable]
    internal sealed class hy : FSharpFunc<
        AsyncActivation<FSharpResult<AccountInfo, SignInError>>,
        AsyncReturn
        >{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpResult<AccountInfo, SignInError> value;
        [DebuggerNonUserCode]
        internal hy(FSharpResult<AccountInfo, SignInError> value) {
            this.value = value;
        }
        public override AsyncReturn
        Invoke(AsyncActivation<FSharpResult<AccountInfo, SignInError>> ctxt) {
            return AsyncActivation<FSharpResult<AccountInfo, SignInError>>.Success(ctxt, value);
        }
    }
    /// <summary>
    /// Delayed success step that wraps the parsed account info in Ok only when the async runs.
    /// </summary>
    [Serializable]
    internal sealed class hz
        : FSharpFunc<
            Unit,
            FSharpAsync<FSharpResult<AccountInfo, SignInError>>
        > {
        public AccountInfo accInfo;
        [DebuggerNonUserCode]
        internal hz(AccountInfo accInfo) {
            this.accInfo = accInfo;
        }
        public override FSharpAsync<FSharpResult<AccountInfo, SignInError>>
        Invoke(Unit unitVar) {
            FSharpResult<AccountInfo, SignInError> defaultResult =
            FSharpResult<AccountInfo, SignInError>
            .NewOk(accInfo);
            return AsyncPrimitives.MakeAsync<FSharpResult<AccountInfo, SignInError>>(
                new hy(defaultResult)
            );
        }
    }
    /// <summary>
    /// Continuation that ignores the unit produced by computation1 and returns the already-built
    /// computation2. Ok or Error is therefore chosen in ic before the steps are sequenced, not
    /// afterwards.
    /// </summary>
    [Serializable]
    internal sealed class ia
        : FSharpFunc<
            Unit,
            FSharpAsync<FSharpResult<AccountInfo, SignInError>>
        > {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsync<FSharpResult<AccountInfo, SignInError>>
            computation2;
        [DebuggerNonUserCode]
        internal ia(FSharpAsync<FSharpResult<AccountInfo, SignInError>> computation2
        ) {
            this.computation2 = computation2;
        }
        public override FSharpAsync<FSharpResult<AccountInfo, SignInError>>
        Invoke(Unit unitVar0) {
            return computation2;
        }
    }
    /// <summary>
    /// Sequencing body that runs computation1 and then calls part2 with its unit result. This is
    /// how ic orders its Zero step ahead of the result step.
    /// </summary>
    [Serializable]
    internal sealed class ib
        : FSharpFunc<
            AsyncActivation<FSharpResult<AccountInfo, SignInError>>,
            AsyncReturn
        > {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsync<Unit> computation1;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpFunc<Unit, FSharpAsync<FSharpResult<AccountInfo, SignInError>>>
            part2;
        [DebuggerNonUserCode]
        internal ib(
            FSharpAsync<Unit> computation1,
            FSharpFunc<
                Unit,
                FSharpAsync<FSharpResult<AccountInfo, SignInError>>
            > part2
        ) {
            this.computation1 = computation1;
            this.part2 = part2;
        }
        public override AsyncReturn
        Invoke(AsyncActivation<FSharpResult<AccountInfo, SignInError>> ctxt) {
            return AsyncPrimitives.Bind(ctxt, computation1, part2);
        }
    }
    /// <summary>
    /// Binder for the account-info response text. It deserializes the JSON and builds AccountInfo
    /// from the email and name under result.account_info. If the response reports success, it
    /// updates the sign-in cell and notifies listeners before producing Ok.
    /// </summary>
    [Serializable]
    internal sealed class ic
        : FSharpFunc<
            string,
            FSharpAsync<FSharpResult<AccountInfo, SignInError>>
        > {
        public FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged;
        public FSharpRef<FSharpOption<AccountInfo>> currentSignIn;
        [DebuggerNonUserCode]
        internal ic(
            FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged,
            FSharpRef<FSharpOption<AccountInfo>> currentSignIn
        ) {
            this.onSignInChanged = onSignInChanged;
            this.currentSignIn = currentSignIn;
        }
        public override FSharpAsync<FSharpResult<AccountInfo, SignInError>>
        Invoke(string response2Str) {
            // The account fields are read before success is checked, so result and account_info
            // must be present in the JSON for either branch to be reached. A body that is not
            // valid JSON makes Deserialize throw.
            JsonResultDto<pg<pb<string, string>>> response2 =
            JsonSerializer.Deserialize<JsonResultDto<pg<pb<string, string>>>>(response2Str);
            AccountInfo accInfo = new(
                response2.result.account_info.email,
                response2.result.account_info.name
            );
            FSharpAsync<Unit> computation1;
            // Both branches yield Zero; only the success flag decides whether the current sign-in
            // is replaced and listeners are told, so a failed response leaves the previous sign-in
            // untouched and is the error CouldNotGetAccountInfo.
            if (response2.success) {
                // The cell is set before onSignInChanged runs, so a callback that reads
                // currentSignIn already sees the new Some value.
                currentSignIn.contents = FSharpOption<AccountInfo>.Some(accInfo);
                onSignInChanged.Invoke(currentSignIn.contents);
                computation1 = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            } else {
                computation1 = ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
            }
            // The same success flag picks the result: Ok through a delayed hz, or an immediate
            // Error through ie.
            FSharpAsync<FSharpResult<AccountInfo, SignInError>> computation2 = response2.success
            ? ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<
                FSharpResult<AccountInfo, SignInError>
            >(new hz(accInfo))
            : AsyncPrimitives.MakeAsync(new ie(FSharpResult<AccountInfo, SignInError>.NewError(SignInError.CouldNotGetAccountInfo)));
            FSharpFunc<Unit, FSharpAsync<FSharpResult<AccountInfo, SignInError>>>
                part2 = new ia(computation2);
            return AsyncPrimitives.MakeAsync<FSharpResult<AccountInfo, SignInError>>(
                new ib(computation1, part2)
            );
        }
    }
    /// <summary>
    /// Starts the account-info request. When invoked with unit, it issues a GET and binds the body
    /// string to ic, which receives this instance's callback and sign-in cell.
    /// </summary>
    [Serializable]
    internal sealed class id
        : FSharpFunc<
            Unit,
            FSharpAsync<FSharpResult<AccountInfo, SignInError>>
        > {
        public FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged;
        public FSharpRef<FSharpOption<AccountInfo>> currentSignIn;
        public HttpClient client;
        [DebuggerNonUserCode]
        internal id(
            FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged,
            FSharpRef<FSharpOption<AccountInfo>> currentSignIn,
            HttpClient client
        ) {
            this.onSignInChanged = onSignInChanged;
            this.currentSignIn = currentSignIn;
            this.client = client;
        }
        public override FSharpAsync<FSharpResult<AccountInfo, SignInError>>
        Invoke(Unit unitVar) {
            Uri relativeUri = new(
                new Uri(Util.accountsUrl),
                "/api/v1/account_info"
            );
            // GetStringAsync starts the request as soon as this line runs, that is, when id is
            // invoked rather than when the async is started. Its task faults on a non-success HTTP
            // status, so ic only ever receives bodies from successful responses.
            System.Threading.Tasks.Task<string> arg = client.GetStringAsync(relativeUri);
            FSharpFunc<string, FSharpAsync<FSharpResult<AccountInfo, SignInError>>> binder =
            new ic(onSignInChanged, currentSignIn);
            return global::YoLo.__n04b475371fcabd8c7d87987a(
                ExtraTopLevelOperators.DefaultAsyncBuilder,
                arg,
                binder
            );
        }
    }
    /// <summary>
    /// Completes immediately with the captured result; ic uses it for the Error
    /// CouldNotGetAccountInfo case.
    /// </summary>
    [Serializable]
    internal sealed class ie : FSharpFunc<
        AsyncActivation<FSharpResult<AccountInfo, SignInError>>,
        AsyncReturn
        >{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpResult<AccountInfo, SignInError> value;
        [DebuggerNonUserCode]
        internal ie(FSharpResult<AccountInfo, SignInError> value) {
            this.value = value;
        }
        public override AsyncReturn
        Invoke(AsyncActivation<FSharpResult<AccountInfo, SignInError>> ctxt) {
            return AsyncActivation<FSharpResult<AccountInfo, SignInError>>.Success(ctxt, value);
        }
    }
    [Serializable]
    internal sealed partial class ig
        : FSharpFunc<
            Exception,
            FSharpOption<FSharpAsync<FSharpResult<AccountInfo, SignInError>>>
        > {
        /// <summary>
        /// Logger captured by ig, whose function type takes an Exception and returns an optional
        /// async sign-in result.
        /// </summary>
        public ILogger ml;
        [DebuggerNonUserCode]
        internal ig(ILogger ml) {
            this.ml = ml;
        }
    }
}
