using System;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.UIServer
{
  /// <summary>
  /// The base URLs of the outside services the server calls, each read from its setting
  /// (environment variable) on every use, with the address the code names as its default.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Module)]
  public static class Util
  {
    private static string setting(string name, string defaultValue)
    {
      string value = Environment.GetEnvironmentVariable(name);
      return string.IsNullOrEmpty(value) ? defaultValue : value.TrimEnd('/');
    }

    /// <summary>The account API (sign-in): BRIVOLIX_API_URL.</summary>
    public static string apiUrl => setting("BRIVOLIX_API_URL", "http://127.0.0.1:3333");

    /// <summary>The accounts service: BRIVOLIX_ACCOUNTS_URL.</summary>
    public static string accountsUrl => setting("BRIVOLIX_ACCOUNTS_URL", "https://accounts.example");

    /// <summary>The licensing service: BRIVOLIX_LICENSING_URL.</summary>
    public static string licensingUrl => setting("BRIVOLIX_LICENSING_URL", "https://licensing.example");

    /// <summary>The update service: BRIVOLIX_UPDATES_URL.</summary>
    public static string updatesUrl => setting("BRIVOLIX_UPDATES_URL", "https://updates.example");
  }
}
