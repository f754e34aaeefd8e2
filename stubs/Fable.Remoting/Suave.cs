// Stand-in for Fable.Remoting.Suave (Fable.Remoting's binding to the Suave web server):
// Remoting.buildWebPart turns the remoting options into a Suave web part that answers the API's
// routes (POST, or GET for methods taking nothing) with JSON and lets other requests pass.
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Fable.Remoting.Server;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using HttpContext = global::Suave.Http.HttpContext;

namespace Fable.Remoting.Suave
{
  public static class Remoting
  {
    public static FSharpFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>> buildWebPart<TImplementation>(
      RemotingOptions<HttpContext, TImplementation> options)
    {
      var api = new RemoteApi<HttpContext, TImplementation>(options);
      var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
      return FuncConvert.FromFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>>(ctx =>
      {
        var method = api.Find(ctx.request.path, ctx.request.rawMethod);
        if (method == null) return builder.Return<FSharpOption<HttpContext>>(null);
        return builder.Bind(FSharpAsync.CancellationToken,
          FuncConvert.FromFunc<CancellationToken, FSharpAsync<FSharpOption<HttpContext>>>(ct =>
            FSharpAsync.AwaitTask(Answer(api, method, ctx, ct))));
      });
    }

    static async Task<FSharpOption<HttpContext>> Answer<TImplementation>(
      RemoteApi<HttpContext, TImplementation> api, RemoteMethod method, HttpContext ctx, CancellationToken ct)
    {
      var answer = await api.Call(method, method.TakesNothing ? null : ctx.request.rawForm, ct);
      var headers = FSharpList<Tuple<string, string>>.Cons(Tuple.Create("Content-Type", "application/json; charset=utf-8"), ctx.response.headers);
      var response = new global::Suave.Http.HttpResult(
        new global::Suave.Http.HttpStatus(answer.Status, answer.Status == 200 ? "OK" : "Internal Server Error"),
        headers,
        global::Suave.Http.HttpContent.NewBytes(Encoding.UTF8.GetBytes(answer.Json)));
      return FSharpOption<HttpContext>.Some(new HttpContext(ctx.request, ctx.runtime, response));
    }
  }
}
