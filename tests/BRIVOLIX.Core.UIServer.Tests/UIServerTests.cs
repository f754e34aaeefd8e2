/*
 * Starts the UI server in-process for each test and drives it over loopback HTTP. It covers two
 * kinds of requests: static files from the server's wwwroot folder, and remoting routes called
 * through Net.Call with a JSON array of arguments and answering JSON. Each test owns its
 * RunningServer and disposes it at the end. The latest-version tests share one update-service
 * process through an xUnit class fixture. Each of them points BRIVOLIX_UPDATES_URL at that
 * process, or at a closed port, before it starts its server.
 */
using System;
using System.IO;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using BRIVOLIX.Core.Remoting;
using BRIVOLIX.Core.UIServer;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace BRIVOLIX.Core.UIServer.Tests
{
    public class UIServerTests
    {
        /// <summary>
        /// Each test calls this for its own AppApi rather than sharing one between tests.
        /// </summary>
        static AppApi Api() => TestApi.Create();

        [Fact]
        public async Task ServesFilesFromWwwrootWithTheirMimeTypeAndAnswers404ForUnknownPaths()
        {
            using var server = await RunningServer.Start(Api());
            // The files are written after the server has started, so this passes only if the
            // server looks in wwwroot when a request arrives rather than only at start.
            File.WriteAllText(Path.Combine(server.WwwRoot, "index.html"), "<html>ui</html>");
            File.WriteAllText(Path.Combine(server.WwwRoot, "app.js"), "console.log(1);");
            using var client = Net.Client();

            // The root path answers index.html, as text/html and with Cache-Control no-cache.
            using var page = await client.GetAsync($"http://127.0.0.1:{server.Port}/");
            Assert.Equal(HttpStatusCode.OK, page.StatusCode);
            Assert.Equal("text/html", page.Content.Headers.ContentType.MediaType);
            Assert.Equal("<html>ui</html>", await page.Content.ReadAsStringAsync());
            Assert.True(page.Headers.CacheControl.NoCache);

            using var script = await client.GetAsync($"http://127.0.0.1:{server.Port}/app.js");
            Assert.Equal("application/javascript", script.Content.Headers.ContentType.MediaType);
            Assert.Equal("console.log(1);", await script.Content.ReadAsStringAsync());

            // A path with no file under wwwroot answers 404 rather than some other page.
            using var missing = await client.GetAsync($"http://127.0.0.1:{server.Port}/no/such/file.js");
            Assert.Equal(HttpStatusCode.NotFound, missing.StatusCode);
        }

        [Fact]
        public async Task GlobalsAnswersTheDirectorySeparatorAndTheVersions()
        {
            using var server = await RunningServer.Start(Api());
            // The routes take a JSON array of arguments; getGlobals takes none, hence "[]".
            var (status, body) = await Net.Call(server.Port, "/IGlobalsApi/getGlobals", "[]");

            Assert.Equal(HttpStatusCode.OK, status);
            var globals = JsonDocument.Parse(body).RootElement;
            Assert.Equal(Path.DirectorySeparatorChar.ToString(), globals.GetProperty("directorySeparator").GetString());
            Assert.Equal(Environment.Version.ToString(), globals.GetProperty("runtimeVersion").GetString());
            // appVersion is compared with the version of the assembly that declares GlobalsApi.
            Assert.Equal(typeof(GlobalsApi).Assembly.GetName().Version.ToString(), globals.GetProperty("appVersion").GetString());
            Assert.Equal(Environment.OSVersion.ToString(), globals.GetProperty("osVersion").GetString());
        }

        [Fact]
        public async Task StateSetsGetsAndForgetsAKey()
        {
            using var server = await RunningServer.Start(Api());

            // The value is set, then read back; the body is the bare JSON value, so a string comes
            // back quoted.
            Assert.Equal(HttpStatusCode.OK, (await Net.Call(server.Port, "/IStateApi/yn", "[[false, \"theme\", \"dark\"]]")).Status);
            Assert.Equal("\"dark\"", (await Net.Call(server.Port, "/IStateApi/yo", "[[true, \"theme\"]]")).Body);

            // Setting null for the key makes a later read of it answer JSON null.
            await Net.Call(server.Port, "/IStateApi/yn", "[[false, \"theme\", null]]");
            Assert.Equal("null", (await Net.Call(server.Port, "/IStateApi/yo", "[[false, \"theme\"]]")).Body);
        }

        [Fact]
        public async Task AnApiCallThatThrowsIsAnsweredAsAnErrorAndLogged()
        {
            using var server = await RunningServer.Start(Api());

            // A key must be a string: the call throws on the null one.
            var (status, body) = await Net.Call(server.Port, "/IStateApi/yn", "[[false, null, \"x\"]]");

            // The failure comes back as status 500 with a JSON object whose error text names the
            // null, and the server log holds an Error entry naming the route.
            Assert.Equal(HttpStatusCode.InternalServerError, status);
            var answer = JsonDocument.Parse(body).RootElement;
            Assert.Contains("null", answer.GetProperty("error").GetString());
            Assert.True(server.Log.Has(LogLevel.Error, "/IStateApi/yn"));
        }
    }

    /// <summary>The update check reads BRIVOLIX_UPDATES_URL: these tests set it, one after the other.</summary>
    public class LatestVersionTests : IClassFixture<LatestVersionTests.Services>
    {
        /// <summary>
        /// xUnit builds this once for the class and disposes it after the last test, so both tests
        /// talk to the one process ServicesProcess starts.
        /// </summary>
        public sealed class Services : IDisposable
        {
            public readonly ServicesProcess Process = new ServicesProcess();
            public void Dispose() => Process.Dispose();
        }

        readonly Services services;

        /// <summary>
        /// xUnit hands the same Services instance to each test's own instance of this class.
        /// </summary>
        public LatestVersionTests(Services services) => this.services = services;

        [Fact]
        public async Task AnswersTheVersionTheUpdateServiceServes()
        {
            // Set before the server starts. Tests of one class run one after another, so neither
            // test changes the value while the other runs.
            Environment.SetEnvironmentVariable("BRIVOLIX_UPDATES_URL", services.Process.Url);
            using var server = await RunningServer.Start(TestApi.Create());

            var (status, body) = await Net.Call(server.Port, "/IGlobalsApi/getLatestReleasedVersion", "[]");

            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal("\"" + ServicesProcess.LatestVersion + "\"", body);
        }

        [Fact]
        public async Task AnUnreachableUpdateServiceTakesTheVersionCheckFailedPath()
        {
            // A port just found free, so nothing answers there and the version check cannot
            // connect.
            Environment.SetEnvironmentVariable("BRIVOLIX_UPDATES_URL", $"http://127.0.0.1:{Net.FreePort()}");
            var log = new ListLogger<LatestVersionTests>();
            using var server = await RunningServer.Start(TestApi.Create(log));

            var (status, body) = await Net.Call(server.Port, "/IGlobalsApi/getLatestReleasedVersion", "[]");

            // The failed check still answers 200, with an empty JSON string, and logs a warning
            // rather than an error.
            Assert.Equal(HttpStatusCode.OK, status);
            Assert.Equal("\"\"", body);
            Assert.True(log.Has(LogLevel.Warning, "latest released version failed"));
        }
    }
}
