/*
 * Runs a local Suave HTTP server for the UI and hands back a way to await its end. start builds
 * the server config (loopback binding on the given port, a custom MIME map, a precompressed-files
 * directory, a logger adapter and the caller's cancellation token). It then launches the server as
 * a child computation and waits until it is listening before returning. The returned inner async
 * completes when the server stops, yielding unit or the exception that ended it. buildWebApi wraps
 * an API implementation as a Fable.Remoting web part, and noCache is a web part that forbids
 * response caching.
 */
using global::System;
using System.Threading;
using Microsoft.Extensions.Logging;
using static FSharp.Logf;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Collections;
using Suave;
using Fable.Remoting.Server;

namespace BRIVOLIX.Core.UIServer
{
  public static partial class UIServer
  {
    internal static FSharpFunc<Suave.Http.HttpContext, FSharpAsync<FSharpOption<Suave.Http.HttpContext>>> buildWebApi<TApi>(
      ILogger ml,
      TApi impl)
    {
      var impl1 = impl;
      // Exceptions thrown by API methods reach this handler, which is given the logger.
      FSharpFunc<Exception, FSharpFunc<RouteInfo<Suave.Http.HttpContext>, ErrorResult>> errorHandler = new RemotingErrorHandler(ml);
      // Read inside out: create the API, attach the error handler, bind the implementation, then
      // build the Suave web part.
      return Fable.Remoting.Suave.Remoting.buildWebPart<TApi>(Fable.Remoting.Server.Remoting.fromValue<TApi, Suave.Http.HttpContext>(impl1, Fable.Remoting.Server.Remoting.withErrorHandler<Suave.Http.HttpContext, TApi>(errorHandler, Fable.Remoting.Server.Remoting.createApi<Suave.Http.HttpContext, TApi>())));
    }

    public static FSharpFunc<Suave.Http.HttpContext, FSharpAsync<FSharpOption<Suave.Http.HttpContext>>> noCache
    {
      get
        {
          // Sets the header on the response and passes the context on, so it can be composed
          // before other web parts.
          return FuncConvert.FromFunc<Suave.Http.HttpContext, FSharpAsync<FSharpOption<Suave.Http.HttpContext>>>(ctx =>
            Suave.Writers.setHeader("Cache-Control", "no-cache, no-store, must-revalidate", ctx));
        }
    }

    public static FSharpAsync<FSharpAsync<FSharpChoice<Unit, Exception>>> start(ILogger ml, string wwwroot, string compressedFilesDir, AppApi api, SynchronizationContext uiContext, int serverPort)
    {
      var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
      return builder.Delay(FuncConvert.FromFunc<Unit, FSharpAsync<FSharpAsync<FSharpChoice<Unit, Exception>>>>(_ =>
      {
        FSharpFunc<string, FSharpOption<Suave.Http.MimeType>> mimeTypesMap = FuncConvert.FromFunc<string, FSharpOption<Suave.Http.MimeType>>(ext =>
        {
          // Extensions match exactly and case-sensitively, so ".JS" falls through to Suave's
          // default map. The false flag marks each type as not compressible.
          switch (ext)
          {
            case ".js": return Suave.Writers.createMimeType("application/javascript", false);
            case ".html": return Suave.Writers.createMimeType("text/html", false);
            case ".css": return Suave.Writers.createMimeType("text/css", false);
            case ".svg": return Suave.Writers.createMimeType("image/svg+xml", false);
            case ".png": return Suave.Writers.createMimeType("image/png", false);
            case ".ttf": return Suave.Writers.createMimeType("font/ttf", false);
            case ".eot": return Suave.Writers.createMimeType("font/eot", false);
            case ".woff": return Suave.Writers.createMimeType("font/woff", false);
            default: return Suave.Web.defaultConfig.mimeTypesMap.Invoke(ext);
          }
        });

        // The token of the async running start is put into the config, so cancelling that async
        // stops the server.
        return builder.Bind(FSharpAsync.CancellationToken, FuncConvert.FromFunc<CancellationToken, FSharpAsync<FSharpAsync<FSharpChoice<Unit, Exception>>>>(ctkn =>
        {
          var defaults = Suave.Web.defaultConfig;
          var serverConfig = new Suave.SuaveConfig(
            FSharpList<Suave.Http.HttpBinding>.Cons(Suave.Http.HttpBindingModule.createSimple(Suave.Http.Protocol.HTTP, "127.0.0.1", serverPort), FSharpList<Suave.Http.HttpBinding>.Empty),
            defaults.serverKey,
            defaults.errorHandler,
            defaults.listenTimeout,
            ctkn,
            defaults.bufferSize,
            defaults.autoGrow,
            defaults.maxOps,
            mimeTypesMap,
            defaults.homeFolder,
            FSharpOption<string>.Some(compressedFilesDir),
            new global::FSharp.Logf.Suave.MsSuaveLoggerAdapter(ml),
            defaults.tcpServerFactory,
            defaults.cookieSerialiser,
            defaults.tlsProvider,
            defaults.hideHeader,
            defaults.maxContentLength);

          // Suave returns a pair: an async that completes once listening, and the server loop
          // itself.
          var (listening, server) = Suave.Web.startWebServerAsync(serverConfig, app(ml, wwwroot, api));

          // Catch turns a server failure into a Choice value instead of a throw. StartChild begins
          // the server now and passes no timeout. Then listening is awaited, its startup data
          // ignored, and the child handle is returned.
          return builder.Bind(
            FSharpAsync.StartChild(FSharpAsync.Catch(server), null),
            FuncConvert.FromFunc<FSharpAsync<FSharpChoice<Unit, Exception>>, FSharpAsync<FSharpAsync<FSharpChoice<Unit, Exception>>>>(startedServer =>
              builder.Bind(
                listening,
                FuncConvert.FromFunc<FSharpOption<Suave.Tcp.StartedData>[], FSharpAsync<FSharpAsync<FSharpChoice<Unit, Exception>>>>(startupMetrics =>
                  builder.Return(startedServer)))));
        }));
      }));
    }
  }
}
