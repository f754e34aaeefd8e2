/*
 * Builds an IGlobalsApi from C# by composing F# async workflows. One workflow reports host
 * details: the path separator and the assembly, runtime and OS versions. The other asks the
 * updates server for the latest released version through fetchLatestReleasedVersion, using a new
 * HTTP client, and hands any exception to versionCheckFailed with the logger.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using BRIVOLIX.Core.Remoting;
using BRIVOLIX.Core.UIServer;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.UIServer
{
    public static partial class GlobalsApi
    {
        public static IGlobalsApi create(ILogger ml)
        {
            // The F# async builder, used to build the workflows by hand because C# has no syntax
            // for F# async computation expressions.
            var async = ExtraTopLevelOperators.DefaultAsyncBuilder;
            // The second function takes the workflow's cancellation token and disposes the HTTP
            // client when the workflow ends. It routes every exception to versionCheckFailed,
            // including the one thrown for a JSON error response below.
            return new IGlobalsApi(
                FSharpFunc<Unit, FSharpAsync<Globals>>.FromConverter(_ => async.Delay(
                    FSharpFunc<Unit, FSharpAsync<Globals>>.FromConverter(__ =>
                    {
                        // This runs inside Delay, so the values are read each time the workflow
                        // runs, not when create is called.
                        var g = new Globals(
                            Path.DirectorySeparatorChar.ToString(),
                            System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                            Environment.Version.ToString(),
                            Environment.OSVersion.ToString()
                        );
                        return async.Return(g);
                    }))),
                FSharpFunc<Unit, FSharpAsync<string>>.FromConverter(_ => async.Bind(
                    FSharpAsync.CancellationToken,
                    FSharpFunc<CancellationToken, FSharpAsync<string>>.FromConverter(ct => async.Using(
                        HttpHelpers.createHttpClient(new CookieContainer()),
                        FSharpFunc<HttpClient, FSharpAsync<string>>.FromConverter(client => async.TryWith(
                            async.Delay(FSharpFunc<Unit, FSharpAsync<string>>.FromConverter(__ =>
                                FSharpAsync.AwaitTask(fetchLatestReleasedVersion(client, ct)))),
                            FSharpFunc<Exception, FSharpAsync<string>>.FromConverter(x =>
                                versionCheckFailed(ml, x))))))))
            );
        }

        private static async Task<string> fetchLatestReleasedVersion(HttpClient client, CancellationToken ct)
        {
            // The leading slash makes the path absolute, so any path in updatesUrl is dropped and
            // only its scheme and host are kept.
            var respStr = await client.GetStringAsync(
                new Uri(new Uri(Util.updatesUrl), "/api/v1/latest_released_version"), ct);
            var respJson = JsonSerializer.Deserialize<JsonResultDto<BRIVOLIXVersionDto>>(respStr);
            // A non-empty errors list throws, so the caller's TryWith handles it the same way as a
            // network failure.
            if (!respJson.errors.IsEmpty)
            {
                throw new Exception("Response JSON indicated errors: " + respStr);
            }
            return respJson.result.version;
        }
    }
}
