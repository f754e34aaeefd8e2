/*
 * Signs an account in and out against the accounts server, and publishes each change through the
 * onSignInChanged callback and the shared currentSignIn and cookies refs. trySignIn and trySignOut
 * build F# async workflows that first move to the thread pool. trySignIn reads the stored
 * credentials and passes them to it. postSignInAsync posts the sign-in form with the shared cookie
 * container and turns each outcome into a SignInResult. bindAsync lets C# lambdas work with the F#
 * async builder, and tryGetJson returns null for JSON it can't parse, so the caller can try
 * another shape.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Remoting;
using SignInResult = Microsoft.FSharp.Core.FSharpResult<BRIVOLIX.Core.Remoting.AccountInfo, BRIVOLIX.Core.Remoting.SignInError>;

namespace BRIVOLIX.Core.UIServer
{
    public static partial class LicenseApi
    {
        public static FSharpAsync<SignInResult> trySignIn(ILogger ml, FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged, string credsFile, FSharpRef<FSharpOption<AccountInfo>> currentSignIn, FSharpRef<CookieContainer> cookies)
        {
            var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // Delay holds back all work until the async is started, so each run reads the
            // credentials file again and uses that run's cancellation token.
            return builder.Delay(FSharpFunc<Unit, FSharpAsync<SignInResult>>.FromConverter(_ =>
                bindAsync(FSharpAsync.SwitchToThreadPool(), __ =>
                bindAsync(FSharpAsync.CancellationToken, cancellationToken =>
                bindAsync(tryReadCredentials(ml, credsFile), credentials =>
                    credentials == null
                        ? builder.Return(SignInResult.NewError(SignInError.MissingCredentials))
                        : new it(ml, onSignInChanged, currentSignIn, cookies, cancellationToken).Invoke(FSharpOption<pe<string, string>>.Some(new pe<string, string>(credentials.Value.Item1, credentials.Value.Item2))))))));
        }

        public static FSharpAsync<Unit> trySignOut(ILogger ml, FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged, FSharpRef<CookieContainer> cookies, FSharpRef<FSharpOption<AccountInfo>> currentSignIn)
        {
            var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
            return builder.Delay(FSharpFunc<Unit, FSharpAsync<Unit>>.FromConverter(_ =>
                bindAsync(FSharpAsync.SwitchToThreadPool(), __ =>
                {
                    // Replacing the container drops every session cookie that later requests built
                    // from cookies.contents would otherwise send.
                    cookies.contents = new CookieContainer();
                    // A null FSharpOption is None, so the callback gets None after the ref is
                    // cleared.
                    currentSignIn.contents = null;
                    onSignInChanged.Invoke(currentSignIn.contents);
                    return builder.Zero();
                })));
        }

        static async Task<SignInResult> postSignInAsync(FSharpFunc<FSharpOption<AccountInfo>, Unit> onSignInChanged, FSharpRef<FSharpOption<AccountInfo>> currentSignIn, FSharpRef<CookieContainer> cookies, string username, string password, CancellationToken cancellationToken)
        {
            try
            {
                // The handler shares the caller's container, so cookies from the response are kept
                // in cookies.contents for later calls.
                using var handler = new HttpClientHandler { CookieContainer = cookies.contents };
                using var client = new HttpClient(handler);
                using var form = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("Email", username),
                    new KeyValuePair<string, string>("Password", password)
                });
                using var response = await client.PostAsync($"{Util.apiUrl}/api/accounts/sign-in", form, cancellationToken);
                // A non-success status becomes Unknown carrying the status code, and the body is
                // never read.
                if (!response.IsSuccessStatusCode)
                {
                    return SignInResult.NewError(SignInError.NewUnknown(response.StatusCode));
                }

                var body = await response.Content.ReadAsStringAsync(cancellationToken);
                // The body is first read as AccountInfo. On success, the ref is set before the
                // callback runs, so the listener sees the same value.
                var accountInfo = tryGetJson<AccountInfo>(body);
                if (accountInfo != null)
                {
                    currentSignIn.contents = FSharpOption<AccountInfo>.Some(accountInfo);
                    onSignInChanged.Invoke(currentSignIn.contents);
                    return SignInResult.NewOk(accountInfo);
                }

                // If the body isn't an account, it is tried as a server message. If it is neither,
                // the result is InvalidResponseFromServer.
                var message = tryGetJson<ServerMessage>(body);
                return message != null
                    ? SignInResult.NewError(SignInError.NewAccountsServerError(message.Message))
                    : SignInResult.NewError(SignInError.InvalidResponseFromServer);
            }
            catch (Exception ex)
            {
                // Every exception, cancellation included, comes back as ExceptionThrown and is not
                // rethrown.
                return SignInResult.NewError(SignInError.NewExceptionThrown(ex));
            }
        }

        static FSharpAsync<U> bindAsync<T, U>(FSharpAsync<T> computation, Func<T, FSharpAsync<U>> binder) =>
            ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(computation, FSharpFunc<T, FSharpAsync<U>>.FromConverter(x => binder(x)));

        /// <summary>
        /// Only JsonException is turned into null. Other exceptions from Deserialize propagate.
        /// </summary>
        static T tryGetJson<T>(string json) where T : class
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        sealed class ServerMessage
        {
            public string Message { get; set; }
        }
    }
}
