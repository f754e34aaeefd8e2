using System;
using System.IO;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Fable.Remoting.Server;
using static FSharp.Logf;

namespace BRIVOLIX.Core.UIServer
{
  public static partial class UIServer
  {
    /// <summary>
    /// The web part the server runs: each API of the AppApi under its routes, then the UI's files
    /// from wwwroot (the index page at "/"), sent with noCache so that browsers refetch them after
    /// an update; anything else is answered 404.
    /// </summary>
    public static FSharpFunc<Suave.Http.HttpContext, FSharpAsync<FSharpOption<Suave.Http.HttpContext>>> app(ILogger ml, string wwwroot, AppApi api)
    {
      FSharpFunc<Suave.Http.HttpContext, FSharpAsync<FSharpOption<Suave.Http.HttpContext>>> uiFiles =
        FuncConvert.FromFunc<Suave.Http.HttpContext, FSharpAsync<FSharpOption<Suave.Http.HttpContext>>>(ctx =>
          Suave.WebPart.choose(ListModule.OfArray(new[]
          {
            Suave.Operators.op_GreaterEqualsGreater(
              FuncConvert.FromFunc<Suave.Http.HttpContext, FSharpAsync<FSharpOption<Suave.Http.HttpContext>>>(x => Suave.Filters.path("/", x)),
              FuncConvert.FromFunc<Suave.Http.HttpContext, FSharpAsync<FSharpOption<Suave.Http.HttpContext>>>(x => Suave.Files.file(Path.Combine(wwwroot, "index.html"), x))),
            Suave.Files.browse(wwwroot)
          }), ctx));

      var webParts = ListModule.OfArray(new[]
      {
        buildWebApi(ml, api.globalsApi),
        buildWebApi(ml, api.stateApi),
        buildWebApi(ml, api.networkPatchApi),
        buildWebApi(ml, api.audioApi),
        buildWebApi(ml, api.licenseApi),
        Suave.Operators.op_GreaterEqualsGreater(
          Suave.Operators.op_GreaterEqualsGreater(
            FuncConvert.FromFunc<Suave.Http.HttpContext, FSharpAsync<FSharpOption<Suave.Http.HttpContext>>>(Suave.Filters.GET),
            uiFiles),
          noCache),
        Suave.RequestErrors.NOT_FOUND("Page not found")
      });
      return FuncConvert.FromFunc<Suave.Http.HttpContext, FSharpAsync<FSharpOption<Suave.Http.HttpContext>>>(ctx => Suave.WebPart.choose(webParts, ctx));
    }

    /// <summary>
    /// Logs the exception of an API call with its route and answers the caller with the
    /// exception's message as the error.
    /// </summary>
    [Serializable]
    internal sealed class RemotingErrorHandler : OptimizedClosures.FSharpFunc<Exception, RouteInfo<Suave.Http.HttpContext>, ErrorResult>
    {
      public ILogger ml;

      internal RemotingErrorHandler(ILogger ml)
      {
        this.ml = ml;
      }

      public override ErrorResult Invoke(Exception ex, RouteInfo<Suave.Http.HttpContext> routeInfo)
      {
        logf<FSharpFunc<string, FSharpFunc<Exception, Unit>>>(ml, LogLevel.Error, new PrintfFormat<FSharpFunc<string, FSharpFunc<Exception, Unit>>, Unit, string, Unit, Tuple<string, Exception>>("API call %s{path} failed: %O{exn}")).Invoke(routeInfo.path).Invoke(ex);
        return ErrorResult.NewPropagate(ex.Message);
      }
    }
  }
}
