/*
 * Activates a license for the signed-in account by posting a multipart form to the licensing
 * service, then turns the reply into a Result of Unit or LicenseError. Each class is a function
 * object that holds the captured state one step needs and builds the next step. When no license is
 * held and an account is signed in, kg starts the chain, which runs WithClient, WithFormData,
 * WithResponse, WithResponseStream, BindLicenseJson and WithLicenseJson in that order. The shared
 * cells currentLicense, currentSignIn and cookies are read when kg runs, and currentLicense is
 * passed down the whole chain. The HTTP client, the form content and the response stream are each
 * scoped with the async builder's Using, so each is disposed once the steps after it finish.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Remoting;

namespace BRIVOLIX.Core.UIServer
{
    public static partial class LicenseApi
    {
        internal sealed partial class jw : FSharpFunc<ErrorDto, bool>
        {
            /// <summary>
            /// One shared instance is enough because the predicate holds no state.
            /// </summary>
            internal static readonly jw Instance = new jw();

            public override bool Invoke(ErrorDto et)
            {
                // The match is ordinal and case-sensitive, so a type of "nolicense" or a null type
                // gives false.
                return string.Equals(et.type, "NoLicense");
            }
        }

        /// <summary>
        /// Completes the async at once with the prebuilt NoLicensePurchased error and awaits
        /// nothing.
        /// </summary>
        internal sealed class NoLicenseReturn : FSharpFunc<AsyncActivation<FSharpResult<Unit, LicenseError>>, AsyncReturn>
        {
            private readonly FSharpResult<Unit, LicenseError> value;

            internal NoLicenseReturn(FSharpResult<Unit, LicenseError> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, LicenseError>> activation)
            {
                return AsyncActivation<FSharpResult<Unit, LicenseError>>.Success(activation, value);
            }
        }

        /// <summary>
        /// Completes the async at once with the prebuilt UnusableLicense error and awaits nothing.
        /// </summary>
        internal sealed class UnusableLicenseReturn : FSharpFunc<AsyncActivation<FSharpResult<Unit, LicenseError>>, AsyncReturn>
        {
            private readonly FSharpResult<Unit, LicenseError> value;

            internal UnusableLicenseReturn(FSharpResult<Unit, LicenseError> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, LicenseError>> activation)
            {
                return AsyncActivation<FSharpResult<Unit, LicenseError>>.Success(activation, value);
            }
        }

        /// <summary>
        /// The last step decides the outcome from the HTTP status and the parsed body. It keeps the
        /// response so the status code can still be read after the body has been consumed.
        /// </summary>
        internal sealed class WithLicenseJson : FSharpFunc<JsonResultDto<pd<string>>, FSharpAsync<FSharpResult<Unit, LicenseError>>>
        {
            private readonly ILogger ml;
            private readonly FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged;
            private readonly string licenseKeyFile;
            /// <summary>
            /// This is the shared mutable cell itself, so on success ju receives the same cell that
            /// kg read.
            /// </summary>
            private readonly FSharpRef<FSharpOption<License>> currentLicense;
            /// <summary>
            /// Holds the account that was signed in when kg ran. Only its Email is used here, to
            /// label the NoLicensePurchased error.
            /// </summary>
            private readonly AccountInfo currentSignIn;
            private readonly HttpResponseMessage response;

            internal WithLicenseJson(
                ILogger ml,
                FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged,
                string licenseKeyFile,
                FSharpRef<FSharpOption<License>> currentLicense,
                AccountInfo currentSignIn,
                HttpResponseMessage response)
            {
                this.ml = ml;
                this.onLicenseChanged = onLicenseChanged;
                this.licenseKeyFile = licenseKeyFile;
                this.currentLicense = currentLicense;
                this.currentSignIn = currentSignIn;
                this.response = response;
            }

            public override FSharpAsync<FSharpResult<Unit, LicenseError>> Invoke(JsonResultDto<pd<string>> respJson)
            {
                // Success needs both a 200 status and the body's success flag. A 200 with success
                // false, or success true under any other status, falls through to the error
                // branches.
                if ((int)response.StatusCode == 200 && respJson.success)
                {
                    // Delay defers jr until the returned async is run. jr gets the logger, the key
                    // file path and the parsed body, ju gets the change callback and the license
                    // cell, and jv gets the deferred work and ju.
                    FSharpAsync<FSharpOption<LicenseKeyDto>> asyncJson = ExtraTopLevelOperators.DefaultAsyncBuilder
                        .Delay<FSharpOption<LicenseKeyDto>>(new jr(ml, licenseKeyFile, respJson));
                    FSharpFunc<FSharpOption<LicenseKeyDto>, FSharpAsync<FSharpResult<Unit, LicenseError>>> binder =
                        new ju(onLicenseChanged, currentLicense);
                    return AsyncPrimitives.MakeAsync<FSharpResult<Unit, LicenseError>>(new jv(asyncJson, binder));
                }

                FSharpResult<Unit, LicenseError> error;
                // A 402 status is enough on its own, and so is any entry in errors whose type is
                // "NoLicense". For example, a 402 with an empty errors list still yields
                // NoLicensePurchased: the status check passes, so the empty list never matters.
                if ((int)response.StatusCode == 402 ||
                    ListModule.Exists(jw.Instance, respJson.errors))
                {
                    error = FSharpResult<Unit, LicenseError>.NewError(
                        LicenseError.NewNoLicensePurchased(currentSignIn.Email));
                    return AsyncPrimitives.MakeAsync<FSharpResult<Unit, LicenseError>>(new NoLicenseReturn(error));
                }

                // Every other failure maps here, for example a 500, or a 200 with success false
                // and no NoLicense entry.
                error = FSharpResult<Unit, LicenseError>.NewError(LicenseError.UnusableLicense);
                return AsyncPrimitives.MakeAsync<FSharpResult<Unit, LicenseError>>(new UnusableLicenseReturn(error));
            }
        }

        /// <summary>
        /// Runs the JSON read and then hands its value to the binder (a WithLicenseJson) through
        /// AsyncPrimitives.Bind, on the caller's activation.
        /// </summary>
        internal sealed class BindLicenseJson : FSharpFunc<AsyncActivation<FSharpResult<Unit, LicenseError>>, AsyncReturn>
        {
            private readonly FSharpAsync<JsonResultDto<pd<string>>> computation;
            private readonly FSharpFunc<JsonResultDto<pd<string>>, FSharpAsync<FSharpResult<Unit, LicenseError>>> binder;

            internal BindLicenseJson(
                FSharpAsync<JsonResultDto<pd<string>>> computation,
                FSharpFunc<JsonResultDto<pd<string>>, FSharpAsync<FSharpResult<Unit, LicenseError>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, LicenseError>> activation)
            {
                return AsyncPrimitives.Bind(activation, computation, binder);
            }
        }

        /// <summary>
        /// Turns the response body stream into the parsed JSON reply, then passes it on for the
        /// final decision.
        /// </summary>
        internal sealed class WithResponseStream : FSharpFunc<Stream, FSharpAsync<FSharpResult<Unit, LicenseError>>>
        {
            private readonly ILogger ml;
            private readonly FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged;
            private readonly string licenseKeyFile;
            private readonly FSharpRef<FSharpOption<License>> currentLicense;
            private readonly CancellationToken cancellationToken;
            private readonly AccountInfo currentSignIn;
            private readonly HttpResponseMessage response;

            internal WithResponseStream(
                ILogger ml,
                FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged,
                string licenseKeyFile,
                FSharpRef<FSharpOption<License>> currentLicense,
                CancellationToken cancellationToken,
                AccountInfo currentSignIn,
                HttpResponseMessage response)
            {
                this.ml = ml;
                this.onLicenseChanged = onLicenseChanged;
                this.licenseKeyFile = licenseKeyFile;
                this.currentLicense = currentLicense;
                this.cancellationToken = cancellationToken;
                this.currentSignIn = currentSignIn;
                this.response = response;
            }

            public override FSharpAsync<FSharpResult<Unit, LicenseError>> Invoke(Stream respStream)
            {
                // DeserializeAsync returns a ValueTask, so AsTask is needed before AwaitTask, and
                // the token cancels the read. A body that does not parse as this shape makes the
                // deserializer throw, which faults the async instead of producing a LicenseError.
                FSharpAsync<JsonResultDto<pd<string>>> asyncstream =
                    FSharpAsync.AwaitTask(
                        JsonSerializer.DeserializeAsync<JsonResultDto<pd<string>>>(respStream, cancellationToken: cancellationToken).AsTask());

                // The response travels along only so that WithLicenseJson can inspect its status
                // code.
                FSharpFunc<JsonResultDto<pd<string>>, FSharpAsync<FSharpResult<Unit, LicenseError>>> binder =
                    new WithLicenseJson(ml, onLicenseChanged, licenseKeyFile, currentLicense, currentSignIn, response);

                return AsyncPrimitives.MakeAsync<FSharpResult<Unit, LicenseError>>(new BindLicenseJson(asyncstream, binder));
            }
        }

        /// <summary>
        /// Runs after the POST completes and opens the response body for reading.
        /// </summary>
        internal sealed class WithResponse : FSharpFunc<HttpResponseMessage, FSharpAsync<FSharpResult<Unit, LicenseError>>>
        {
            private readonly ILogger ml;
            private readonly FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged;
            private readonly string licenseKeyFile;
            private readonly FSharpRef<FSharpOption<License>> currentLicense;
            private readonly CancellationToken cancellationToken;
            private readonly AccountInfo currentSignIn;

            internal WithResponse(
                ILogger ml,
                FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged,
                string licenseKeyFile,
                FSharpRef<FSharpOption<License>> currentLicense,
                CancellationToken cancellationToken,
                AccountInfo currentSignIn)
            {
                this.ml = ml;
                this.onLicenseChanged = onLicenseChanged;
                this.licenseKeyFile = licenseKeyFile;
                this.currentLicense = currentLicense;
                this.cancellationToken = cancellationToken;
                this.currentSignIn = currentSignIn;
            }

            public override FSharpAsync<FSharpResult<Unit, LicenseError>> Invoke(HttpResponseMessage response)
            {
                // The stream comes from a synchronous ReadAsStream call. Using disposes it only
                // after the rest of the chain, including the WithLicenseJson decision, has
                // finished.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<Stream, FSharpResult<Unit, LicenseError>>(
                    response.Content.ReadAsStream(),
                    new WithResponseStream(ml, onLicenseChanged, licenseKeyFile, currentLicense, cancellationToken, currentSignIn, response));
            }
        }

        /// <summary>
        /// Fills in the form and sends the activation request with the client it was given.
        /// </summary>
        internal sealed class WithFormData : FSharpFunc<MultipartFormDataContent, FSharpAsync<FSharpResult<Unit, LicenseError>>>
        {
            private readonly ILogger ml;
            private readonly FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged;
            private readonly string licenseKeyFile;
            private readonly FSharpRef<FSharpOption<License>> currentLicense;
            private readonly CancellationToken cancellationToken;
            private readonly AccountInfo currentSignIn;
            private readonly HttpClient client;

            internal WithFormData(
                ILogger ml,
                FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged,
                string licenseKeyFile,
                FSharpRef<FSharpOption<License>> currentLicense,
                CancellationToken cancellationToken,
                AccountInfo currentSignIn,
                HttpClient client)
            {
                this.ml = ml;
                this.onLicenseChanged = onLicenseChanged;
                this.licenseKeyFile = licenseKeyFile;
                this.currentLicense = currentLicense;
                this.cancellationToken = cancellationToken;
                this.currentSignIn = currentSignIn;
                this.client = client;
            }

            public override FSharpAsync<FSharpResult<Unit, LicenseError>> Invoke(MultipartFormDataContent formData)
            {
                // Only the media type is overwritten. The boundary parameter that
                // MultipartFormDataContent sets stays on the header.
                formData.Headers.ContentType.MediaType = "multipart/form-data";
                // machine_id is always sent as the literal "-1", and no other form field is added
                // in this step.
                formData.Add(new StringContent("-1"), "machine_id");
                // A relative URI that starts with "/" replaces any path in licensingUrl, so only
                // its scheme, host and port survive. PostAsync does not throw on error status
                // codes, so a 402 or 500 still reaches WithLicenseJson.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(
                    FSharpAsync.AwaitTask(client.PostAsync(
                        new System.Uri(new System.Uri(Util.licensingUrl), "/api/v1/activate_license_key"),
                        formData,
                        cancellationToken)),
                    new WithResponse(ml, onLicenseChanged, licenseKeyFile, currentLicense, cancellationToken, currentSignIn));
            }
        }

        /// <summary>
        /// The first step inside the HTTP client's scope creates the multipart form content.
        /// </summary>
        internal sealed class WithClient : FSharpFunc<HttpClient, FSharpAsync<FSharpResult<Unit, LicenseError>>>
        {
            private readonly ILogger ml;
            private readonly FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged;
            private readonly string licenseKeyFile;
            private readonly FSharpRef<FSharpOption<License>> currentLicense;
            private readonly CancellationToken cancellationToken;
            private readonly AccountInfo currentSignIn;

            internal WithClient(
                ILogger ml,
                FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged,
                string licenseKeyFile,
                FSharpRef<FSharpOption<License>> currentLicense,
                CancellationToken cancellationToken,
                AccountInfo currentSignIn)
            {
                this.ml = ml;
                this.onLicenseChanged = onLicenseChanged;
                this.licenseKeyFile = licenseKeyFile;
                this.currentLicense = currentLicense;
                this.cancellationToken = cancellationToken;
                this.currentSignIn = currentSignIn;
            }

            public override FSharpAsync<FSharpResult<Unit, LicenseError>> Invoke(HttpClient client)
            {
                // The form content is disposed only after the request has been sent and its
                // response handled.
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<MultipartFormDataContent, FSharpResult<Unit, LicenseError>>(
                    new MultipartFormDataContent(),
                    new WithFormData(ml, onLicenseChanged, licenseKeyFile, currentLicense, cancellationToken, currentSignIn, client));
            }
        }

        /// <summary>
        /// Completes the async at once with a stored result, in the same shape as NoLicenseReturn
        /// and UnusableLicenseReturn.
        /// </summary>
        internal sealed class ResultReturn : FSharpFunc<AsyncActivation<FSharpResult<Unit, LicenseError>>, AsyncReturn>
        {
            private readonly FSharpResult<Unit, LicenseError> value;

            internal ResultReturn(FSharpResult<Unit, LicenseError> value)
            {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, LicenseError>> activation)
            {
                return AsyncActivation<FSharpResult<Unit, LicenseError>>.Success(activation, value);
            }
        }

        internal sealed partial class kg : FSharpFunc<CancellationToken, FSharpAsync<FSharpResult<Unit, LicenseError>>>
        {
            private readonly ILogger ml;
            private readonly FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged;
            private readonly string licenseKeyFile;
            /// <summary>
            /// These ref cells are read when Invoke runs, so a sign-in or license change made
            /// before that point is seen.
            /// </summary>
            private readonly FSharpRef<FSharpOption<AccountInfo>> currentSignIn;
            private readonly FSharpRef<FSharpOption<License>> currentLicense;
            /// <summary>
            /// The container is taken from the cell at Invoke time, so the client carries whatever
            /// cookies it holds then.
            /// </summary>
            private readonly FSharpRef<CookieContainer> cookies;

            internal kg(
                ILogger ml,
                FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged,
                string licenseKeyFile,
                FSharpRef<FSharpOption<AccountInfo>> currentSignIn,
                FSharpRef<FSharpOption<License>> currentLicense,
                FSharpRef<CookieContainer> cookies)
            {
                this.ml = ml;
                this.onLicenseChanged = onLicenseChanged;
                this.licenseKeyFile = licenseKeyFile;
                this.currentSignIn = currentSignIn;
                this.currentLicense = currentLicense;
                this.cookies = cookies;
            }

            /// <summary>
            /// There are three outcomes: re-announce an existing license, activate online for the
            /// signed-in account, or report NotSignedIn.
            /// </summary>
            public override FSharpAsync<FSharpResult<Unit, LicenseError>> Invoke(CancellationToken ct)
            {
                // An F# None option is null, so this tests for Some. A license already held is
                // passed to onLicenseChanged again and Ok is returned with no network call.
                if (currentLicense.contents is not null) {
                    onLicenseChanged.Invoke(currentLicense.contents);
                    // The Unit value is represented by null.
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(FSharpResult<Unit,LicenseError>.NewOk(null));
                }
                else if (currentSignIn.contents is FSharpOption<AccountInfo> { Value: AccountInfo accountInfo }) {
                    // The client is built from the current cookies and is disposed when the whole
                    // activation chain completes.
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Using(
                        HttpHelpers.createHttpClient(cookies.contents),
                        new WithClient(ml, onLicenseChanged, licenseKeyFile, currentLicense, ct, accountInfo));
                } else
                    return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(FSharpResult<Unit,LicenseError>.NewError(LicenseError.NotSignedIn));
            }
        }
    }
}
