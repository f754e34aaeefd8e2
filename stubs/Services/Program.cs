// Stand-in for the outside HTTP services the program calls, all served under one base on
// loopback (http://127.0.0.1:PORT), so BRIVOLIX_ACCOUNTS_URL, BRIVOLIX_LICENSING_URL and
// BRIVOLIX_UPDATES_URL can all point at it:
//   accounts  - POST /login (form: email, password), GET /api/v1/account_info (session cookie)
//   licensing - POST /api/v1/activate_license_key: always refused, no licence purchased (402)
//   updates   - GET /api/v1/latest_released_version: the version its setting names
// Sign-in accepts only the one account its settings name and refuses every other.
// Settings (environment variables):
//   BRIVOLIX_SERVICES_PORT              port to listen on (or the first argument); default 3333
//   BRIVOLIX_SERVICES_ACCOUNT_EMAIL     e-mail of the account sign-in accepts (unset: all refused)
//   BRIVOLIX_SERVICES_ACCOUNT_PASSWORD  that account's password
//   BRIVOLIX_SERVICES_ACCOUNT_NAME      that account's name (default: its e-mail)
//   BRIVOLIX_SERVICES_LATEST_VERSION    the latest released version (unset: answered 404)
using System;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

var port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("BRIVOLIX_SERVICES_PORT") ?? "3333";
var accountEmail = Environment.GetEnvironmentVariable("BRIVOLIX_SERVICES_ACCOUNT_EMAIL");
var accountPassword = Environment.GetEnvironmentVariable("BRIVOLIX_SERVICES_ACCOUNT_PASSWORD");
var accountName = Environment.GetEnvironmentVariable("BRIVOLIX_SERVICES_ACCOUNT_NAME") ?? accountEmail;
var latestVersion = Environment.GetEnvironmentVariable("BRIVOLIX_SERVICES_LATEST_VERSION");

const string SessionCookie = "session";
// Session token -> e-mail of the signed-in account.
var sessions = new ConcurrentDictionary<string, string>();
// Names as written (no camel-casing): the callers read them case-sensitively.
var json = new JsonSerializerOptions();

var builder = WebApplication.CreateBuilder();
builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
var app = builder.Build();

IResult Json(int status, object body) => Results.Json(body, json, statusCode: status);

object Envelope(bool success, object result, params string[] errorTypes) =>
  new { success, result, errors = Array.ConvertAll(errorTypes, type => new { type }) };

bool IsTheAccount(string email, string password) =>
  accountEmail != null && accountPassword != null
  && string.Equals(email, accountEmail, StringComparison.OrdinalIgnoreCase)
  && password == accountPassword;

// Accounts service. Signing the account in starts a session, its token in a cookie for the later calls.
app.MapPost("/login", async (HttpContext ctx) =>
{
  var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
  if (form == null || !IsTheAccount(form["email"], form["password"]))
    return Json(401, Envelope(false, null, "WrongCredentials"));
  var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
  sessions[token] = accountEmail;
  ctx.Response.Cookies.Append(SessionCookie, token, new CookieOptions { Path = "/", HttpOnly = true });
  return Json(200, Envelope(true, null));
});

app.MapGet("/api/v1/account_info", (HttpContext ctx) =>
{
  if (ctx.Request.Cookies.TryGetValue(SessionCookie, out var token) && sessions.TryGetValue(token, out var email))
    return Json(200, Envelope(true, new { account_info = new { email, name = accountName } }));
  return Json(401, Envelope(false, null, "NotSignedIn"));
});

// Licensing service: no licence is ever purchased.
app.MapPost("/api/v1/activate_license_key", () => Json(402, Envelope(false, null, "NoLicense")));

// Update service.
app.MapGet("/api/v1/latest_released_version", () =>
  latestVersion == null
    ? Json(404, Envelope(false, null, "NoRelease"))
    : Json(200, Envelope(true, new { version = latestVersion })));

app.Run();
