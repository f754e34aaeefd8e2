/*
 * Signs in to an accounts service through a chain of F# async function objects, entered by
 * invoking it with optional credentials. it delays io and binds its result through iq, which
 * passes the result on unchanged. io answers CouldNotLoadCreds when no credentials are present;
 * otherwise it opens an HttpClient over the current cookie container and hands it to il. il opens
 * a multipart form for ik, which posts email and password and passes the response to ij. ij maps a
 * 200 status to the delayed id computation guarded by ih and ig, and any other status to
 * WrongCreds, while logger, callback, currentSignIn cell and cancellation token are copied down
 * every stage.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Threading;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Remoting;

namespace BRIVOLIX.Core.UIServer
{
    public static partial class LicenseApi
    {
        internal sealed partial class ig : global::Microsoft.FSharp.Core.FSharpFunc<Exception, FSharpOption<FSharpAsync<FSharpResult<AccountInfo, SignInError>>>>
        {
            /// <summary>
            /// Returns Some for every exception, so the TryWith in ih treats each failure as
            /// handled and continues with what LicenseApi.sp builds from the logger and the
            /// exception, instead of letting the workflow fault.
            /// </summary>
            public override FSharpOption<FSharpAsync<FSharpResult<AccountInfo, SignInError>>> Invoke(Exception x)
            {
                return FSharpOption<FSharpAsync<FSharpResult<AccountInfo, SignInError>>>.Some(LicenseApi.sp(this.ml, x));
            }
        }

        /// <summary>
        /// Runs the delayed post-login computation under a try/with whose handler is ig, so
        /// exceptions raised inside that computation become a result rather than escaping to the
        /// caller.
        /// </summary>
        [Serializable]
        internal sealed class ih : global::Microsoft.FSharp.Core.FSharpFunc<AsyncActivation<FSharpResult<AccountInfo, SignInError>>, AsyncReturn>
        {
            /// <summary>
            /// Logger kept only to pass on to each ig this instance builds.
            /// </summary>
            public global::Microsoft.Extensions.Logging.ILogger ml;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpResult<AccountInfo, SignInError>> computation;

            [DebuggerNonUserCode]
            internal ih(global::Microsoft.Extensions.Logging.ILogger ml, FSharpAsync<FSharpResult<AccountInfo, SignInError>> computation)
            {
                this.ml = ml;
                this.computation = computation;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<AccountInfo, SignInError>> ctxt)
            {
                // A new ig is built on each run, carrying this instance's logger into the handler.
                return AsyncPrimitives.TryWith(ctxt, this.computation, new ig(this.ml));
            }
        }

        /// <summary>
        /// Completes at once with a result fixed at construction; ij uses it for the WrongCreds
        /// outcome, so nothing further runs after a non-200 response.
        /// </summary>
        [Serializable]
        internal sealed class ii : global::Microsoft.FSharp.Core.FSharpFunc<AsyncActivation<FSharpResult<AccountInfo, SignInError>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpResult<AccountInfo, SignInError> value;

            [DebuggerNonUserCode]
            internal ii(FSharpResult<AccountInfo, SignInError> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<AccountInfo, SignInError>> ctxt)
            {
                return AsyncActivation<FSharpResult<AccountInfo, SignInError>>.Success(ctxt, this.value);
            }
        }

        /// <summary>
        /// Turns the login response into a result; the status code is the only part of the response
        /// read here.
        /// </summary>
        [Serializable]
        internal sealed class ij : global::Microsoft.FSharp.Core.FSharpFunc<HttpResponseMessage, FSharpAsync<FSharpResult<AccountInfo, SignInError>>>
        {
            public global::Microsoft.Extensions.Logging.ILogger ml;

            public FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged;

            public FSharpRef<FSharpOption<AccountInfo>> currentSignIn;

            public HttpClient client;

            [DebuggerNonUserCode]
            internal ij(global::Microsoft.Extensions.Logging.ILogger ml, FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged, FSharpRef<FSharpOption<AccountInfo>> currentSignIn, HttpClient client)
            {
                this.ml = ml;
                this.onSignInChanged = onSignInChanged;
                this.currentSignIn = currentSignIn;
                this.client = client;
            }

            public override FSharpAsync<FSharpResult<AccountInfo, SignInError>> Invoke(HttpResponseMessage response)
            {
                HttpStatusCode httpStatusCode = response.StatusCode;
                FSharpAsync<FSharpResult<AccountInfo, SignInError>> result;
                // Only 200 counts as success: 201, 204, 401 and 500 all fall to the WrongCreds
                // branch alike.
                if (httpStatusCode == HttpStatusCode.OK)
                {
                    // The computation is delayed, so id's body runs only when the returned async
                    // is started; it receives the same client that sent the login request, plus
                    // the callback and the shared currentSignIn cell.
                    FSharpAsync<FSharpResult<AccountInfo, SignInError>> computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new id(this.onSignInChanged, this.currentSignIn, this.client));
                    // Wrapping in ih puts only id's work under the ig handler; failures earlier in
                    // the chain, such as while creating the client or sending the POST, are not
                    // covered by this handler.
                    result = AsyncPrimitives.MakeAsync(new ih(this.ml, computation));
                }
                else
                {
                    // The failure reason is fixed, and the response body is not read on this path.
                    FSharpResult<AccountInfo, SignInError> value = FSharpResult<AccountInfo, SignInError>.NewError(SignInError.WrongCreds);
                    result = AsyncPrimitives.MakeAsync(new ii(value));
                }
                return result;
            }
        }

        /// <summary>
        /// Fills the form and sends it; it runs inside the Using scope opened in il, so the form is
        /// disposed once this workflow ends.
        /// </summary>
        [Serializable]
        internal sealed class ik : global::Microsoft.FSharp.Core.FSharpFunc<MultipartFormDataContent, FSharpAsync<FSharpResult<AccountInfo, SignInError>>>
        {
            public global::Microsoft.Extensions.Logging.ILogger ml;

            public FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged;

            public FSharpRef<FSharpOption<AccountInfo>> currentSignIn;

            public CancellationToken cancellationToken;

            public global::pe<string, string> creds;

            public HttpClient client;

            [DebuggerNonUserCode]
            internal ik(global::Microsoft.Extensions.Logging.ILogger ml, FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged, FSharpRef<FSharpOption<AccountInfo>> currentSignIn, CancellationToken cancellationToken, global::pe<string, string> creds, HttpClient client)
            {
                this.ml = ml;
                this.onSignInChanged = onSignInChanged;
                this.currentSignIn = currentSignIn;
                this.cancellationToken = cancellationToken;
                this.creds = creds;
                this.client = client;
            }

            public override FSharpAsync<FSharpResult<AccountInfo, SignInError>> Invoke(MultipartFormDataContent formData)
            {
                // Setting only MediaType leaves the header's boundary parameter in place, and the
                // parts rely on that boundary.
                formData.Headers.ContentType.MediaType = "multipart/form-data";
                // Email and Password of creds go as two text parts named email and password, in
                // that order.
                formData.Add(new StringContent(this.creds.Email), "email");
                formData.Add(new StringContent(this.creds.Password), "password");
                // The leading slash in "/login" makes the combined Uri replace any path on
                // accountsUrl, keeping only its scheme, host and port; a base whose path is
                // /api/v1/ still posts to /login.
                Uri baseUri = new Uri(Util.accountsUrl);
                // The POST uses the caller's cancellation token; the pending request and a new ij
                // carrying the client and shared state are handed to
                // YoLo.__n04b475371fcabd8c7d87987a with the default async builder.
                return global::YoLo.__n04b475371fcabd8c7d87987a<HttpResponseMessage, FSharpResult<AccountInfo, SignInError>>(ExtraTopLevelOperators.DefaultAsyncBuilder, this.client.PostAsync(new Uri(baseUri, "/login"), formData, this.cancellationToken), new ij(this.ml, this.onSignInChanged, this.currentSignIn, this.client));
            }
        }

        /// <summary>
        /// Owns the form content: Using disposes it when ik's workflow finishes or fails, so
        /// nothing downstream may keep using it afterwards.
        /// </summary>
        [Serializable]
        internal sealed class il : global::Microsoft.FSharp.Core.FSharpFunc<HttpClient, FSharpAsync<FSharpResult<AccountInfo, SignInError>>>
        {
            public global::Microsoft.Extensions.Logging.ILogger ml;

            public FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged;

            public FSharpRef<FSharpOption<AccountInfo>> currentSignIn;

            public CancellationToken cancellationToken;

            public global::pe<string, string> creds;

            [DebuggerNonUserCode]
            internal il(global::Microsoft.Extensions.Logging.ILogger ml, FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged, FSharpRef<FSharpOption<AccountInfo>> currentSignIn, CancellationToken cancellationToken, global::pe<string, string> creds)
            {
                this.ml = ml;
                this.onSignInChanged = onSignInChanged;
                this.currentSignIn = currentSignIn;
                this.cancellationToken = cancellationToken;
                this.creds = creds;
            }

            public override FSharpAsync<FSharpResult<AccountInfo, SignInError>> Invoke(HttpClient client)
            {
                // A fresh form is made on each invocation of il and disposed by the Using below.
                MultipartFormDataContent formData = new MultipartFormDataContent();
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Using(formData, new ik(this.ml, this.onSignInChanged, this.currentSignIn, this.cancellationToken, this.creds, client));
            }
        }

        /// <summary>
        /// Immediate result for the missing-credentials case; on that path no client is created and
        /// no request is sent.
        /// </summary>
        [Serializable]
        internal sealed class im : global::Microsoft.FSharp.Core.FSharpFunc<AsyncActivation<FSharpResult<AccountInfo, SignInError>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpResult<AccountInfo, SignInError> value;

            [DebuggerNonUserCode]
            internal im(FSharpResult<AccountInfo, SignInError> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<AccountInfo, SignInError>> ctxt)
            {
                return AsyncActivation<FSharpResult<AccountInfo, SignInError>>.Success(ctxt, this.value);
            }
        }

        /// <summary>
        /// Body of the delayed computation that it builds; it decides between the network path and
        /// the CouldNotLoadCreds result.
        /// </summary>
        [Serializable]
        internal sealed class io : global::Microsoft.FSharp.Core.FSharpFunc<Unit, FSharpAsync<FSharpResult<AccountInfo, SignInError>>>
        {
            public global::Microsoft.Extensions.Logging.ILogger ml;

            public FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged;

            public FSharpRef<FSharpOption<AccountInfo>> currentSignIn;

            public FSharpRef<CookieContainer> cookies;

            public CancellationToken cancellationToken;

            public FSharpOption<global::pe<string, string>> creds;

            [DebuggerNonUserCode]
            internal io(global::Microsoft.Extensions.Logging.ILogger ml, FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged, FSharpRef<FSharpOption<AccountInfo>> currentSignIn, FSharpRef<CookieContainer> cookies, CancellationToken cancellationToken, FSharpOption<global::pe<string, string>> creds)
            {
                this.ml = ml;
                this.onSignInChanged = onSignInChanged;
                this.currentSignIn = currentSignIn;
                this.cookies = cookies;
                this.cancellationToken = cancellationToken;
                this.creds = creds;
            }

            public override FSharpAsync<FSharpResult<AccountInfo, SignInError>> Invoke(Unit unitVar)
            {
                // creds is an F# option, in which None is represented as null, so this test
                // separates Some from None.
                if (this.creds != null)
                {
                    global::pe<string, string> value = this.creds.Value;
                    // cookies.contents is read only when this delayed body runs, so a container
                    // placed in the reference cell after it was invoked but before the async
                    // starts is the one used; the client is disposed when the il workflow ends.
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Using(HttpHelpers.createHttpClient(this.cookies.contents), new il(this.ml, this.onSignInChanged, this.currentSignIn, this.cancellationToken, value));
                }
                // Without credentials the result is an Error at once.
                FSharpResult<AccountInfo, SignInError> value2 = FSharpResult<AccountInfo, SignInError>.NewError(SignInError.CouldNotLoadCreds);
                return AsyncPrimitives.MakeAsync(new im(value2));
            }
        }

        /// <summary>
        /// Wraps a finished result back into a completed async; iq builds one per result it
        /// receives.
        /// </summary>
        [Serializable]
        internal sealed class ip : global::Microsoft.FSharp.Core.FSharpFunc<AsyncActivation<FSharpResult<AccountInfo, SignInError>>, AsyncReturn>
        {
            public FSharpResult<AccountInfo, SignInError> apiResult;

            [DebuggerNonUserCode]
            internal ip(FSharpResult<AccountInfo, SignInError> apiResult)
            {
                this.apiResult = apiResult;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<AccountInfo, SignInError>> ctxt)
            {
                return AsyncActivation<FSharpResult<AccountInfo, SignInError>>.Success(ctxt, this.apiResult);
            }
        }

        /// <summary>
        /// Pass-through continuation: binding with it yields exactly the result the computation
        /// produced.
        /// </summary>
        [Serializable]
        internal sealed class iq : global::Microsoft.FSharp.Core.FSharpFunc<FSharpResult<AccountInfo, SignInError>, FSharpAsync<FSharpResult<AccountInfo, SignInError>>>
        {
            [DebuggerNonUserCode]
            internal iq()
            {
            }

            public override FSharpAsync<FSharpResult<AccountInfo, SignInError>> Invoke(FSharpResult<AccountInfo, SignInError> apiResult)
            {
                return AsyncPrimitives.MakeAsync(new ip(apiResult));
            }

            /// <summary>
            /// One shared instance suffices, as iq holds no state.
            /// </summary>
            internal static readonly iq sz = new iq();
        }

        /// <summary>
        /// When started, runs computation and feeds its result to binder; with iq as binder the
        /// outcome is returned as is.
        /// </summary>
        [Serializable]
        internal sealed class ir : global::Microsoft.FSharp.Core.FSharpFunc<AsyncActivation<FSharpResult<AccountInfo, SignInError>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpResult<AccountInfo, SignInError>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpResult<AccountInfo, SignInError>, FSharpAsync<FSharpResult<AccountInfo, SignInError>>> binder;

            [DebuggerNonUserCode]
            internal ir(FSharpAsync<FSharpResult<AccountInfo, SignInError>> computation, FSharpFunc<FSharpResult<AccountInfo, SignInError>, FSharpAsync<FSharpResult<AccountInfo, SignInError>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<AccountInfo, SignInError>> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Entry stage: the credentials arrive as an option, and all other state was captured at
        /// construction and is shared with every later stage.
        /// </summary>
        [Serializable]
        internal sealed class it : global::Microsoft.FSharp.Core.FSharpFunc<FSharpOption<global::pe<string, string>>, FSharpAsync<FSharpResult<AccountInfo, SignInError>>>
        {
            public global::Microsoft.Extensions.Logging.ILogger ml;

            public FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged;

            public FSharpRef<FSharpOption<AccountInfo>> currentSignIn;

            public FSharpRef<CookieContainer> cookies;

            public CancellationToken cancellationToken;

            [DebuggerNonUserCode]
            internal it(global::Microsoft.Extensions.Logging.ILogger ml, FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged, FSharpRef<FSharpOption<AccountInfo>> currentSignIn, FSharpRef<CookieContainer> cookies, CancellationToken cancellationToken)
            {
                this.ml = ml;
                this.onSignInChanged = onSignInChanged;
                this.currentSignIn = currentSignIn;
                this.cookies = cookies;
                this.cancellationToken = cancellationToken;
            }

            public override FSharpAsync<FSharpResult<AccountInfo, SignInError>> Invoke(FSharpOption<global::pe<string, string>> creds)
            {
                // Delay means nothing runs, not even the credential check, until the returned
                // async is started, and each start runs io again with the same captured values.
                FSharpAsync<FSharpResult<AccountInfo, SignInError>> computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new io(this.ml, this.onSignInChanged, this.currentSignIn, this.cookies, this.cancellationToken, creds));
                // iq.sz is stateless, so the one static instance is reused for every invocation.
                FSharpFunc<FSharpResult<AccountInfo, SignInError>, FSharpAsync<FSharpResult<AccountInfo, SignInError>>> item = iq.sz;
                return AsyncPrimitives.MakeAsync(new ir(computation, item));
            }
        }
    }

}
