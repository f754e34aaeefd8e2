/*
 * Tests the licence remoting routes end to end. Each fact starts the app on its fixed port, posts
 * JSON argument arrays to /ILicenseApi/ routes through Call, and checks three things: the
 * union-shaped answers, the files in the app's licence folder and the messages pushed to the main
 * window. The class fixture starts one services process for the whole class. The constructor,
 * which xUnit runs before each test, points both service URL variables at that process before the
 * test starts its app. Answers take the shape {"Ok":[value]} or {"Error":[case]} and are read with
 * Ok and ErrorCase. One fact calls the API type directly with no app running.
 */
using System;
using System.IO;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using BRIVOLIX.Core.Remoting;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Xunit;

namespace BRIVOLIX.Core.UIServer.Tests
{
    /// <summary>
    /// The licence API as runApp serves it, against the services stand-in (BRIVOLIX_ACCOUNTS_URL and
    /// BRIVOLIX_LICENSING_URL point at it), with the app's licence folder.
    /// </summary>
    [Collection(Port30303Collection.Name)]
    public class LicenseApiTests : IClassFixture<LicenseApiTests.Services>
    {
        /// <summary>
        /// One instance is shared by every test of the class through IClassFixture, so the services
        /// process starts once and is killed when xUnit disposes the fixture.
        /// </summary>
        public sealed class Services : IDisposable
        {
            public readonly ServicesProcess Process = new ServicesProcess();
            public void Dispose() => Process.Dispose();
        }

        public LicenseApiTests(Services services)
        {
            // Environment variables are process-wide, so these values hold for the app each test
            // starts afterwards and for anything else in the test process that reads them later.
            Environment.SetEnvironmentVariable("BRIVOLIX_ACCOUNTS_URL", services.Process.Url);
            Environment.SetEnvironmentVariable("BRIVOLIX_LICENSING_URL", services.Process.Url);
        }

        /// <summary>
        /// Posts the arguments, where the default empty array means no arguments. It fails the test
        /// with the body as its message unless the status is 200, and it clones the root so the
        /// element does not depend on the parsed document.
        /// </summary>
        static async Task<JsonElement> Call(string function, string args = "[]")
        {
            var (status, body) = await Net.Call(RunningApp.Port, "/ILicenseApi/" + function, args);
            Assert.True(status == HttpStatusCode.OK, body);
            return JsonDocument.Parse(body).RootElement.Clone();
        }

        /// <summary>
        /// TrySaveCredentials takes one argument, so this serialises a one-element array holding an
        /// object with Email and Password.
        /// </summary>
        static Task<JsonElement> SaveCredentials(string password) =>
            Call("TrySaveCredentials", JsonSerializer.Serialize(new[] { new { Email = ServicesProcess.AccountEmail, Password = password } }));

        /// <summary>The value an Ok result carries.</summary>
        static JsonElement Ok(JsonElement result) => result.GetProperty("Ok")[0];

        /// <summary>The case of the error an Error result carries.</summary>
        static string ErrorCase(JsonElement result)
        {
            // The payload is the first element of the Error array. A case without fields arrives
            // as a bare string such as "MissingCredentials", and a case with fields arrives as an
            // object such as {"NoLicensePurchased":[...]} whose property name is the case.
            var error = result.GetProperty("Error")[0];
            if (error.ValueKind == JsonValueKind.String) return error.GetString();
            // Returns the first property name. An empty object falls through to null.
            foreach (var field in error.EnumerateObject()) return field.Name;
            return null;
        }

        /// <summary>
        /// Saves the account's real password first, because TrySignIn takes no arguments and
        /// answers MissingCredentials when nothing is saved.
        /// </summary>
        static async Task SignIn()
        {
            await SaveCredentials(ServicesProcess.AccountPassword);
            var result = await Call("TrySignIn");
            Assert.True(result.TryGetProperty("Ok", out _), result.GetRawText());
            Assert.Equal(ServicesProcess.AccountEmail, Ok(result).GetProperty("Email").GetString());
        }

        [Fact]
        public async Task SavedCredentialsAreInTheCredentialsFile()
        {
            using var app = await RunningApp.Start();
            // Before any are saved there are none, and signing in misses them.
            Assert.False((await Call("HasSavedCredentials")).GetBoolean());
            // The same fact checks the state before and after saving, so the credentials file must
            // not exist in the fresh licence folder.
            Assert.Equal("MissingCredentials", ErrorCase(await Call("TrySignIn")));
            Assert.True((await SaveCredentials("secret")).TryGetProperty("Ok", out _));

            Assert.True((await Call("HasSavedCredentials")).GetBoolean());
            // The credentials file holds exactly two lines: the email, then the password.
            Assert.Equal(new[] { ServicesProcess.AccountEmail, "secret" }, File.ReadAllLines(Path.Combine(app.LicenseDir, "creds.txt")));
        }

        [Fact]
        public async Task SigningInWithTheAccountMakesItTheCurrentOneAndTellsTheWindows()
        {
            using var app = await RunningApp.Start();

            await SignIn();

            var account = await Call("GetAccount");
            Assert.Equal(ServicesProcess.AccountEmail, account.GetProperty("Email").GetString());
            Assert.Equal(ServicesProcess.AccountName, account.GetProperty("Name").GetString());
            // Matches a SetSignedIn push whose first field is an account object carrying the
            // signed-in email.
            Assert.True(app.Browser.WasPushed("SetSignedIn", a => a.ValueKind == JsonValueKind.Object && a.GetProperty("Email").GetString() == ServicesProcess.AccountEmail));
        }

        [Fact]
        public void AnAccountInfoAnswerThatReportsFailureIsCouldNotGetAccountInfo()
        {
            // A null contents is None for an F# option, so the ref cell starts out signed out.
            var signedIn = new FSharpRef<FSharpOption<AccountInfo>>(null);
            // The answer has account info but success false. The test expects the failure flag to
            // decide the result.
            var answer = "{\"success\":false,\"result\":{\"account_info\":{\"email\":\"a@b.c\",\"name\":\"A\"}},\"errors\":[]}";

            // Null timeout and cancellation token make RunSynchronously use its defaults. The
            // callback does nothing, so only the ref cell can show a change.
            var result = FSharpAsync.RunSynchronously(new LicenseApi.ic(FuncConvert.FromAction<FSharpOption<AccountInfo>>(_ => { }), signedIn).Invoke(answer), null, null);

            Assert.True(result.IsError);
            Assert.Equal(SignInError.CouldNotGetAccountInfo, result.ErrorValue);
            // On failure the ref cell must stay None.
            Assert.Null(signedIn.contents);
        }

        [Fact]
        public async Task SigningInWithAWrongPasswordIsWrongCreds()
        {
            using var app = await RunningApp.Start();
            await SaveCredentials("not the password");

            Assert.Equal("WrongCreds", ErrorCase(await Call("TrySignIn")));
            // GetAccount answers JSON null when no account is signed in, here after a refused
            // sign-in.
            Assert.Equal(JsonValueKind.Null, (await Call("GetAccount")).ValueKind);
        }

        [Fact]
        public async Task SigningOutLeavesNoAccountAndTellsTheWindows()
        {
            using var app = await RunningApp.Start();
            await SignIn();

            await Call("SignOut");

            Assert.Equal(JsonValueKind.Null, (await Call("GetAccount")).ValueKind);
            // Signing out pushes SetSignedIn with null as its field.
            Assert.True(app.Browser.WasPushed("SetSignedIn", a => a.ValueKind == JsonValueKind.Null));
        }

        [Fact]
        public async Task SettingTheLicenceKeyWhileSignedInIsRefusedAsNoLicencePurchasedForTheAccount()
        {
            using var app = await RunningApp.Start();
            await SignIn();

            var result = await Call("TrySetLicenseKey");

            Assert.Equal("NoLicensePurchased", ErrorCase(result));
            // The error's fields carry the account's email.
            Assert.Contains(ServicesProcess.AccountEmail, result.GetProperty("Error").GetRawText());
            // A refused key must leave no licence file behind.
            Assert.False(File.Exists(Path.Combine(app.LicenseDir, "license_key.json")));
        }

        [Fact]
        public async Task SettingTheLicenceKeyWhileSignedOutIsNotSignedIn()
        {
            using var app = await RunningApp.Start();

            Assert.Equal("NotSignedIn", ErrorCase(await Call("TrySetLicenseKey")));
        }

        [Fact]
        public async Task LoadingTheCachedLicenceWithoutALicenceFileGivesNoLicence()
        {
            using var app = await RunningApp.Start();

            var result = await Call("TryLoadCachedLicense");

            // With no licence file, the result is Ok carrying null rather than an error.
            Assert.Equal(JsonValueKind.Null, Ok(result).ValueKind);
        }

        [Fact]
        public async Task ALicenceFileThatCannotBeVerifiedIsAnUnusableLicenceAndInstallsNone()
        {
            using var app = await RunningApp.Start();
            // The contents are written so that they cannot be verified. The test only relies on
            // that.
            File.WriteAllText(Path.Combine(app.LicenseDir, "license_key.json"), "{\"zo\":false,\"zn\":null,\"zr\":[\"1\"],\"features\":[]}");

            Assert.Equal("UnusableLicense", ErrorCase(await Call("TryLoadCachedLicense")));

            // With a licence installed, setting the key would answer at once; signed out, it is refused.
            Assert.Equal("NotSignedIn", ErrorCase(await Call("TrySetLicenseKey")));
            // A predicate that accepts anything, so any SetLicense push at all fails the test.
            Assert.False(app.Browser.WasPushed("SetLicense", _ => true));
        }

        [Fact]
        public async Task ClearingTheLicenceRemovesTheFileAndTellsTheWindows()
        {
            using var app = await RunningApp.Start();
            var licenseKeyFile = Path.Combine(app.LicenseDir, "license_key.json");
            // The contents do not matter: only the file's existence is checked afterwards.
            File.WriteAllBytes(licenseKeyFile, new byte[] { 1, 2, 3 });

            await Call("ClearLicense");

            Assert.False(File.Exists(licenseKeyFile));
            // Clearing pushes SetLicense with null.
            Assert.True(app.Browser.WasPushed("SetLicense", l => l.ValueKind == JsonValueKind.Null));
        }
    }
}
