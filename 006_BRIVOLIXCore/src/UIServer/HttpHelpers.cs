using System.Net;
using System.Net.Http;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.UIServer
{
  [CompilationMapping(SourceConstructFlags.Module)]
  public static class HttpHelpers
  {
    /// <summary>
    /// A client that sends the container's cookies and keeps the ones the server sets in it.
    /// </summary>
    public static HttpClient createHttpClient(CookieContainer cookies)
    {
      return new HttpClient(new HttpClientHandler { CookieContainer = cookies, UseCookies = true });
    }
  }
}
