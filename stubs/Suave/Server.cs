// Stand-in for Suave's HTTP server loop: HttpListener takes the connections; each request becomes
// an HttpContext run through the web part, and the context it answers is written back (404 when
// no part answers, the config's error handler when the part throws).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Suave.Http;
using Suave.Logging;

namespace Suave
{
  /// <summary>
  /// Accepts requests until the config's token is cancelled: Run starts the listener, completes
  /// Started with one StartedData per binding, and hands each context to Serve on the thread pool;
  /// Serve answers 413 over maxContentLength, runs the web part (the error handler if it throws),
  /// answers 404 on None, and Write copies the result out. Suave itself serves over its own
  /// sockets, not HttpListener.
  /// </summary>
  internal sealed class Server
  {
    readonly SuaveConfig config;
    readonly FSharpFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>> webpart;
    readonly DateTimeOffset startCalled = DateTimeOffset.UtcNow;
    readonly TaskCompletionSource<FSharpOption<Suave.Tcp.StartedData>[]> started =
      new TaskCompletionSource<FSharpOption<Suave.Tcp.StartedData>[]>(TaskCreationOptions.RunContinuationsAsynchronously);

    public Server(SuaveConfig config, FSharpFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>> webpart)
    {
      this.config = config;
      this.webpart = webpart;
    }

    public Task<FSharpOption<Suave.Tcp.StartedData>[]> Started => started.Task;

    public async Task<Unit> Run()
    {
      var token = config.cancellationToken;
      var listener = config.tcpServerFactory.create(config.bindings);
      try
      {
        token.ThrowIfCancellationRequested();
        listener.Start();
      }
      catch (Exception ex)
      {
        started.TrySetException(ex);
        throw;
      }
      var bound = DateTimeOffset.UtcNow;
      started.TrySetResult(config.bindings
        .Select(b => FSharpOption<Suave.Tcp.StartedData>.Some(new Suave.Tcp.StartedData(startCalled, FSharpOption<DateTimeOffset>.Some(bound), b.socketBinding)))
        .ToArray());
      foreach (var binding in config.bindings)
        Log.write(config.logger, LogLevel.Info, "Suave listener started in {startedIn} ms with binding {binding}",
          Tuple.Create<string, object>("startedIn", (bound - startCalled).TotalMilliseconds),
          Tuple.Create<string, object>("binding", binding.socketBinding));

      using (token.Register(() => listener.Stop()))
      {
        while (!token.IsCancellationRequested)
        {
          HttpListenerContext connection;
          try
          {
            connection = await listener.GetContextAsync();
          }
          catch (Exception) when (token.IsCancellationRequested)
          {
            break;
          }
          _ = Task.Run(() => Serve(connection));
        }
      }
      listener.Close();
      Log.write(config.logger, LogLevel.Info, "Suave listener stopped");
      return null;
    }

    async Task Serve(HttpListenerContext connection)
    {
      var response = connection.Response;
      try
      {
        var request = connection.Request;
        if (request.ContentLength64 > config.maxContentLength)
        {
          await Write(response, request.HttpMethod, new HttpResult(new HttpStatus(413, "Payload Too Large"),
            FSharpList<Tuple<string, string>>.Empty, HttpContent.NewBytes(Encoding.UTF8.GetBytes("Payload Too Large"))));
          return;
        }
        var body = new MemoryStream();
        if (request.HasEntityBody)
          await request.InputStream.CopyToAsync(body, config.cancellationToken);
        var headers = ListModule.OfSeq(request.Headers.AllKeys
          .SelectMany(key => request.Headers.GetValues(key) ?? Array.Empty<string>(), (key, value) => Tuple.Create(key, value)));
        var runtime = new HttpRuntime(config.mimeTypesMap, config.compressedFilesFolder, config.logger);
        var ctx = new HttpContext(new HttpRequest(request.Url, request.HttpMethod, headers, body.ToArray()), runtime, HttpResult.empty);

        FSharpOption<HttpContext> answer;
        try
        {
          answer = await Combinators.run(webpart.Invoke(ctx), config.cancellationToken);
        }
        catch (Exception ex) when (!config.cancellationToken.IsCancellationRequested)
        {
          answer = await Combinators.run(config.errorHandler.Invoke(ex).Invoke("request failed").Invoke(ctx), config.cancellationToken);
        }
        var result = answer == null
          ? new HttpResult(new HttpStatus(404, "Not Found"), FSharpList<Tuple<string, string>>.Empty, HttpContent.NewBytes(Encoding.UTF8.GetBytes("Page not found")))
          : answer.Value.response;
        await Write(response, request.HttpMethod, result);
      }
      catch (Exception ex)
      {
        if (!config.cancellationToken.IsCancellationRequested)
          Log.write(config.logger, LogLevel.Error, "Writing the response failed",
            Tuple.Create<string, object>("error", ex));
        try { response.Abort(); } catch (Exception) { }
      }
    }

    async Task Write(HttpListenerResponse response, string method, HttpResult result)
    {
      response.StatusCode = result.status.code;
      response.StatusDescription = result.status.reason;
      // Headers were consed on, so the list is newest first: write oldest first.
      foreach (var header in result.headers.Reverse())
      {
        if (string.Equals(header.Item1, "Content-Type", StringComparison.OrdinalIgnoreCase))
          response.ContentType = header.Item2;
        else if (!string.Equals(header.Item1, "Content-Length", StringComparison.OrdinalIgnoreCase))
          response.AppendHeader(header.Item1, header.Item2);
      }
      if (!config.hideHeader)
        response.AppendHeader("Server", "Suave (stand-in)");
      // Only byte content is sent here; Suave also runs socket-task content against the
      // connection, which this stub writes as an empty body.
      var body = result.content is HttpContent.Bytes bytes ? bytes.Item : Array.Empty<byte>();
      response.ContentLength64 = body.Length;
      if (method != "HEAD" && body.Length > 0)
        await response.OutputStream.WriteAsync(body, 0, body.Length, config.cancellationToken);
      response.Close();
    }
  }
}
