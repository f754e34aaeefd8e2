// Stand-in for Suave's configuration (Suave.SuaveConfig and the factories it carries) and
// Suave.Web (defaultConfig, startWebServerAsync). The HTTP work is handed to the framework's
// HttpListener (see Server.cs).
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Suave.Http;

namespace Suave
{
  /// <summary>Makes the listener that serves the config's bindings.</summary>
  public interface TcpServerFactory
  {
    HttpListener create(FSharpList<HttpBinding> bindings);
  }

  /// <summary>Carried through the config only: this stand-in keeps no session cookies.</summary>
  public interface CookieSerialiser { }

  /// <summary>Carried through the config only: this stand-in serves plain HTTP.</summary>
  public interface TlsProvider { }

  internal sealed class HttpListenerServerFactory : TcpServerFactory
  {
    public HttpListener create(FSharpList<HttpBinding> bindings)
    {
      var listener = new HttpListener();
      foreach (var binding in bindings)
      {
        listener.Prefixes.Add(binding.ToString());
        // Suave answers whatever host name a request gives; HttpListener only the prefixes' names,
        // so a loopback binding also takes "localhost".
        if (IPAddress.IsLoopback(binding.socketBinding.ip))
          listener.Prefixes.Add($"{binding.scheme}://localhost:{binding.socketBinding.port}/");
      }
      return listener;
    }
  }

  internal sealed class NoCookieSerialiser : CookieSerialiser { }

  internal sealed class NoTlsProvider : TlsProvider { }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class SuaveConfig
  {
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public FSharpList<HttpBinding> bindings { get; }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public byte[] serverKey { get; }

    /// <summary>Answers a request whose web part threw: exception, message, then the context.</summary>
    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public FSharpFunc<Exception, FSharpFunc<string, FSharpFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>>>> errorHandler { get; }

    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public TimeSpan listenTimeout { get; }

    /// <summary>Stops the server when cancelled.</summary>
    [CompilationMapping(SourceConstructFlags.Field, 4)]
    public CancellationToken cancellationToken { get; }

    [CompilationMapping(SourceConstructFlags.Field, 5)]
    public int bufferSize { get; }

    [CompilationMapping(SourceConstructFlags.Field, 6)]
    public bool autoGrow { get; }

    [CompilationMapping(SourceConstructFlags.Field, 7)]
    public int maxOps { get; }

    /// <summary>File extension (".js") to MIME type; None leaves files of that extension unserved.</summary>
    [CompilationMapping(SourceConstructFlags.Field, 8)]
    public FSharpFunc<string, FSharpOption<MimeType>> mimeTypesMap { get; }

    [CompilationMapping(SourceConstructFlags.Field, 9)]
    public FSharpOption<string> homeFolder { get; }

    /// <summary>Where compressed copies of served files are kept; None: files go uncompressed.</summary>
    [CompilationMapping(SourceConstructFlags.Field, 10)]
    public FSharpOption<string> compressedFilesFolder { get; }

    [CompilationMapping(SourceConstructFlags.Field, 11)]
    public Suave.Logging.Logger logger { get; }

    [CompilationMapping(SourceConstructFlags.Field, 12)]
    public TcpServerFactory tcpServerFactory { get; }

    [CompilationMapping(SourceConstructFlags.Field, 13)]
    public CookieSerialiser cookieSerialiser { get; }

    [CompilationMapping(SourceConstructFlags.Field, 14)]
    public TlsProvider tlsProvider { get; }

    [CompilationMapping(SourceConstructFlags.Field, 15)]
    public bool hideHeader { get; }

    /// <summary>Request bodies longer than this are refused with 413.</summary>
    [CompilationMapping(SourceConstructFlags.Field, 16)]
    public int maxContentLength { get; }

    public SuaveConfig(
      FSharpList<HttpBinding> bindings,
      byte[] serverKey,
      FSharpFunc<Exception, FSharpFunc<string, FSharpFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>>>> errorHandler,
      TimeSpan listenTimeout,
      CancellationToken cancellationToken,
      int bufferSize,
      bool autoGrow,
      int maxOps,
      FSharpFunc<string, FSharpOption<MimeType>> mimeTypesMap,
      FSharpOption<string> homeFolder,
      FSharpOption<string> compressedFilesFolder,
      Suave.Logging.Logger logger,
      TcpServerFactory tcpServerFactory,
      CookieSerialiser cookieSerialiser,
      TlsProvider tlsProvider,
      bool hideHeader,
      int maxContentLength)
    {
      this.bindings = bindings;
      this.serverKey = serverKey;
      this.errorHandler = errorHandler;
      this.listenTimeout = listenTimeout;
      this.cancellationToken = cancellationToken;
      this.bufferSize = bufferSize;
      this.autoGrow = autoGrow;
      this.maxOps = maxOps;
      this.mimeTypesMap = mimeTypesMap;
      this.homeFolder = homeFolder;
      this.compressedFilesFolder = compressedFilesFolder;
      this.logger = logger;
      this.tcpServerFactory = tcpServerFactory;
      this.cookieSerialiser = cookieSerialiser;
      this.tlsProvider = tlsProvider;
      this.hideHeader = hideHeader;
      this.maxContentLength = maxContentLength;
    }
  }

  public static class Web
  {
    /// <summary>Logs the exception and answers 500.</summary>
    internal static FSharpAsync<FSharpOption<HttpContext>> defaultErrorHandler(Exception ex, string msg, HttpContext ctx)
    {
      Suave.Logging.Log.write(ctx.runtime.logger, Suave.Logging.LogLevel.Error, "{msg}: {path}",
        Tuple.Create<string, object>("msg", msg), Tuple.Create<string, object>("path", ctx.request.path),
        Tuple.Create<string, object>("error", ex));
      return Combinators.respond(ctx, 500, "Internal Server Error", "Internal Server Error");
    }

    /// <summary>
    /// http://127.0.0.1:8080/, files from the current directory with Suave's MIME map, console
    /// logging from Info up, no compression folder.
    /// </summary>
    public static SuaveConfig defaultConfig { get; } = new SuaveConfig(
      FSharpList<HttpBinding>.Cons(HttpBindingModule.createSimple(Protocol.HTTP, "127.0.0.1", 8080), FSharpList<HttpBinding>.Empty),
      RandomNumberGenerator.GetBytes(32),
      FuncConvert.FromFunc<Exception, FSharpFunc<string, FSharpFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>>>>(ex =>
        FuncConvert.FromFunc<string, FSharpFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>>>(msg =>
          FuncConvert.FromFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>>(ctx => defaultErrorHandler(ex, msg, ctx)))),
      TimeSpan.FromSeconds(2),
      CancellationToken.None,
      8192,
      true,
      100,
      FuncConvert.FromFunc<string, FSharpOption<MimeType>>(Writers.defaultMimeTypesMap),
      null,
      null,
      new Suave.Logging.ConsoleLogger(Suave.Logging.LogLevel.Info),
      new HttpListenerServerFactory(),
      new NoCookieSerialiser(),
      new NoTlsProvider(),
      false,
      10_000_000);

    /// <summary>
    /// Answers (listening, server): running `server` binds the config's bindings and serves
    /// `webpart` until the config's cancellation token is cancelled, then completes; `listening`
    /// completes once the bindings are bound (or fails if binding failed).
    /// </summary>
    public static Tuple<FSharpAsync<FSharpOption<Suave.Tcp.StartedData>[]>, FSharpAsync<Unit>> startWebServerAsync(
      SuaveConfig config,
      FSharpFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>> webpart)
    {
      var server = new Server(config, webpart);
      return Tuple.Create(FSharpAsync.AwaitTask(server.Started), Combinators.ofTask(ct => server.Run()));
    }
  }
}
