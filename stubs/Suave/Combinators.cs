// Stand-in for Suave's web parts and combinators (modules Suave.WebPart, Suave.Operators,
// Suave.Filters, Suave.Writers, Suave.RequestErrors, Suave.Files). A web part is
// FSharpFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>>: Some context to answer with it,
// None to let the next part try. Members have the arity Suave's compiled functions have: a
// function whose body takes the context takes it as its last argument (wrap it with
// FuncConvert.FromFunc to get a web part).
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Suave.Http;

namespace Suave
{
  internal static class Combinators
  {
    public static FSharpAsync<FSharpOption<T>> succeed<T>(T x) =>
      ExtraTopLevelOperators.DefaultAsyncBuilder.Return(FSharpOption<T>.Some(x));

    public static FSharpAsync<FSharpOption<T>> fail<T>() =>
      ExtraTopLevelOperators.DefaultAsyncBuilder.Return<FSharpOption<T>>(null);

    /// <summary>An async running a task made with the async's cancellation token.</summary>
    public static FSharpAsync<T> ofTask<T>(Func<CancellationToken, Task<T>> start)
    {
      var builder = ExtraTopLevelOperators.DefaultAsyncBuilder;
      return builder.Bind(FSharpAsync.CancellationToken,
        FuncConvert.FromFunc<CancellationToken, FSharpAsync<T>>(ct => FSharpAsync.AwaitTask(start(ct))));
    }

    /// <summary>Runs the async as a task; its exception is thrown as it is, not wrapped.</summary>
    public static async Task<T> run<T>(FSharpAsync<T> computation, CancellationToken ct)
    {
      try
      {
        return await FSharpAsync.StartAsTask(computation, null, ct);
      }
      catch (AggregateException e) when (e.InnerExceptions.Count == 1)
      {
        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        throw;
      }
    }

    public static HttpContext withResponse(HttpContext ctx, HttpResult response) =>
      new HttpContext(ctx.request, ctx.runtime, response);

    /// <summary>The context answering with this status and body, its headers kept.</summary>
    public static HttpContext withContent(HttpContext ctx, int code, string reason, byte[] body) =>
      withResponse(ctx, new HttpResult(new HttpStatus(code, reason), ctx.response.headers, HttpContent.NewBytes(body)));

    public static FSharpAsync<FSharpOption<HttpContext>> respond(HttpContext ctx, int code, string reason, string body) =>
      succeed(withContent(ctx, code, reason, Encoding.UTF8.GetBytes(body)));

    public static HttpContext withHeader(HttpContext ctx, string key, string value) =>
      withResponse(ctx, new HttpResult(ctx.response.status,
        FSharpList<Tuple<string, string>>.Cons(Tuple.Create(key, value),
          ListModule.OfSeq(ctx.response.headers.Where(h => !string.Equals(h.Item1, key, StringComparison.OrdinalIgnoreCase)))),
        ctx.response.content));
  }

  public static class WebPart
  {
    /// <summary>Tries the options in order; answers with the first that answers Some.</summary>
    public static FSharpAsync<FSharpOption<a>> choose<a>(FSharpList<FSharpFunc<a, FSharpAsync<FSharpOption<a>>>> options, a arg) =>
      options.IsEmpty
        ? Combinators.fail<a>()
        : ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(options.Head.Invoke(arg),
            FuncConvert.FromFunc<FSharpOption<a>, FSharpAsync<FSharpOption<a>>>(result =>
              result != null ? ExtraTopLevelOperators.DefaultAsyncBuilder.Return(result) : choose(options.Tail, arg)));
  }

  public static class Operators
  {
    /// <summary>`first >=> second`: runs second on first's Some; None stops.</summary>
    public static FSharpFunc<a, FSharpAsync<FSharpOption<c>>> op_GreaterEqualsGreater<a, b, c>(
      FSharpFunc<a, FSharpAsync<FSharpOption<b>>> first,
      FSharpFunc<b, FSharpAsync<FSharpOption<c>>> second) =>
      FuncConvert.FromFunc<a, FSharpAsync<FSharpOption<c>>>(x =>
        ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(first.Invoke(x),
          FuncConvert.FromFunc<FSharpOption<b>, FSharpAsync<FSharpOption<c>>>(result =>
            result == null ? Combinators.fail<c>() : second.Invoke(result.Value))));
  }

  public static class Filters
  {
    /// <summary>Passes GET requests on.</summary>
    public static FSharpAsync<FSharpOption<HttpContext>> GET(HttpContext x) =>
      x.request.rawMethod == "GET" ? Combinators.succeed(x) : Combinators.fail<HttpContext>();

    /// <summary>Passes requests for exactly this path on.</summary>
    public static FSharpAsync<FSharpOption<HttpContext>> path(string s, HttpContext x) =>
      x.request.path == s ? Combinators.succeed(x) : Combinators.fail<HttpContext>();
  }

  public static class Writers
  {
    /// <summary>Sets a response header, replacing any of the same name.</summary>
    public static FSharpAsync<FSharpOption<HttpContext>> setHeader(string key, string value, HttpContext ctx) =>
      Combinators.succeed(Combinators.withHeader(ctx, key, value));

    public static FSharpOption<MimeType> createMimeType(string name, bool compression) =>
      FSharpOption<MimeType>.Some(new MimeType(name, compression));

    /// <summary>Suave's own map: text types are compressed, images and binary fonts are not.</summary>
    public static FSharpOption<MimeType> defaultMimeTypesMap(string ext)
    {
      switch (ext)
      {
        case ".bmp": return createMimeType("image/bmp", false);
        case ".css": return createMimeType("text/css", true);
        case ".gif": return createMimeType("image/gif", false);
        case ".png": return createMimeType("image/png", false);
        case ".svg": return createMimeType("image/svg+xml", true);
        case ".ico": return createMimeType("image/x-icon", false);
        case ".xml": return createMimeType("application/xml", true);
        case ".js": return createMimeType("application/javascript", true);
        case ".json": return createMimeType("application/json", true);
        case ".map": return createMimeType("application/json", true);
        case ".htm":
        case ".html": return createMimeType("text/html", true);
        case ".jpe":
        case ".jpeg":
        case ".jpg": return createMimeType("image/jpeg", false);
        case ".exe": return createMimeType("application/exe", false);
        case ".pdf": return createMimeType("application/pdf", false);
        case ".txt": return createMimeType("text/plain", true);
        case ".ttf": return createMimeType("application/x-font-ttf", true);
        case ".otf": return createMimeType("application/font-sfnt", true);
        case ".woff": return createMimeType("application/font-woff", false);
        case ".woff2": return createMimeType("application/font-woff2", false);
        case ".eot": return createMimeType("application/vnd.ms-fontobject", false);
        default: return null;
      }
    }
  }

  public static class RequestErrors
  {
    /// <summary>Answers 404 with this text.</summary>
    public static FSharpFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>> NOT_FOUND(string body) =>
      FuncConvert.FromFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>>(ctx => Combinators.respond(ctx, 404, "Not Found", body));
  }

  public static class Files
  {
    // Files smaller or larger than these are sent as they are.
    const long MinBytesToCompress = 500;
    const long MaxBytesToCompress = 524288;

    /// <summary>
    /// The file at `fileName` with the runtime's MIME type for its extension; None when the file
    /// is missing or its extension has no MIME type. Sent compressed (gzip or deflate) when the
    /// MIME type says so, the client accepts it, and the runtime has a compression folder, where
    /// the compressed copy is kept for later requests.
    /// </summary>
    public static FSharpAsync<FSharpOption<HttpContext>> file(string fileName, HttpContext ctx)
    {
      var info = new FileInfo(fileName);
      if (!info.Exists) return Combinators.fail<HttpContext>();
      var mimeType = ctx.runtime.mimeTypesMap.Invoke(info.Extension);
      if (mimeType == null) return Combinators.fail<HttpContext>();
      var encoding = mimeType.Value.compression && ctx.runtime.compressionFolder != null
        && info.Length >= MinBytesToCompress && info.Length <= MaxBytesToCompress
        ? acceptedEncoding(ctx.request.header("Accept-Encoding"))
        : null;
      var body = encoding == null ? File.ReadAllBytes(info.FullName) : compressedCopy(ctx.runtime.compressionFolder.Value, info, encoding);
      var answer = Combinators.withHeader(ctx, "Content-Type", mimeType.Value.name);
      answer = Combinators.withHeader(answer, "Last-Modified", info.LastWriteTimeUtc.ToString("R"));
      if (encoding != null) answer = Combinators.withHeader(answer, "Content-Encoding", encoding);
      return Combinators.succeed(Combinators.withContent(answer, 200, "OK", body));
    }

    /// <summary>`fileName` under `rootPath` (see file); None for names that leave the root.</summary>
    public static FSharpAsync<FSharpOption<HttpContext>> browseFile(string rootPath, string fileName, HttpContext ctx)
    {
      var root = Path.GetFullPath(rootPath);
      var full = Path.GetFullPath(Path.Combine(root, fileName.TrimStart('/', '\\')));
      if (!full.StartsWith(Path.TrimEndingDirectorySeparator(root) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
        return Combinators.fail<HttpContext>();
      return file(full, ctx);
    }

    /// <summary>Serves the request's path as a file under `rootPath`.</summary>
    public static FSharpFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>> browse(string rootPath) =>
      FuncConvert.FromFunc<HttpContext, FSharpAsync<FSharpOption<HttpContext>>>(ctx => browseFile(rootPath, ctx.request.path, ctx));

    /// <summary>gzip or deflate, whichever the Accept-Encoding header takes first (gzip preferred).</summary>
    static string acceptedEncoding(FSharpOption<string> acceptEncoding)
    {
      if (acceptEncoding == null) return null;
      var accepted = acceptEncoding.Value.Split(',')
        .Select(part => part.Split(';'))
        .Where(part => !part.Skip(1).Select(p => p.Trim()).Any(p =>
          p.StartsWith("q=") && double.TryParse(p.Substring(2), System.Globalization.NumberStyles.Float,
            System.Globalization.CultureInfo.InvariantCulture, out var q) && q <= 0))
        .Select(part => part[0].Trim().ToLowerInvariant())
        .ToList();
      if (accepted.Contains("gzip")) return "gzip";
      if (accepted.Contains("deflate")) return "deflate";
      return null;
    }

    static byte[] compressedCopy(string folder, FileInfo info, string encoding)
    {
      var key = $"{info.FullName}|{info.LastWriteTimeUtc.Ticks}|{info.Length}";
      var name = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))) + (encoding == "gzip" ? ".gz" : ".deflate");
      var copy = Path.Combine(folder, name);
      if (File.Exists(copy)) return File.ReadAllBytes(copy);
      var source = File.ReadAllBytes(info.FullName);
      var compressed = new MemoryStream();
      using (Stream zip = encoding == "gzip"
        ? new GZipStream(compressed, CompressionLevel.Optimal, true)
        : new DeflateStream(compressed, CompressionLevel.Optimal, true))
      {
        zip.Write(source, 0, source.Length);
      }
      var bytes = compressed.ToArray();
      Directory.CreateDirectory(folder);
      var temp = copy + "." + Guid.NewGuid().ToString("N") + ".tmp";
      File.WriteAllBytes(temp, bytes);
      File.Move(temp, copy, true);
      return bytes;
    }
  }
}
