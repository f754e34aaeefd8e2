// Stand-in for Suave.Http (the Suave web server's HTTP model): bindings, the request, the
// response, the runtime and the context that web parts take and hand on.
using System;
using System.Linq;
using System.Net;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Suave.Http
{
  /// <summary>The scheme a binding listens with (this stand-in serves plain HTTP only).</summary>
  [Serializable]
  public sealed class Protocol
  {
    public static Protocol HTTP { get; } = new Protocol();

    Protocol() { }

    public override string ToString() => "http";
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class SocketBinding
  {
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public IPAddress ip { get; }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public ushort port { get; }

    public SocketBinding(IPAddress ip, ushort port)
    {
      this.ip = ip;
      this.port = port;
    }

    public override string ToString() =>
      ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6 ? $"[{ip}]:{port}" : $"{ip}:{port}";
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class HttpBinding
  {
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public Protocol scheme { get; }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public SocketBinding socketBinding { get; }

    public HttpBinding(Protocol scheme, SocketBinding socketBinding)
    {
      this.scheme = scheme;
      this.socketBinding = socketBinding;
    }

    /// <summary>The URL prefix the binding listens on, e.g. http://127.0.0.1:8080/.</summary>
    public override string ToString() => $"{scheme}://{socketBinding}/";
  }

  public static class HttpBindingModule
  {
    public static HttpBinding createSimple(Protocol scheme, string ip, int port) =>
      new HttpBinding(scheme, new SocketBinding(IPAddress.Parse(ip), (ushort)port));
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class MimeType
  {
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public string name { get; }

    /// <summary>Whether files of this type are sent compressed to clients that accept it.</summary>
    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public bool compression { get; }

    public MimeType(string name, bool compression)
    {
      this.name = name;
      this.compression = compression;
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class HttpRequest
  {
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public Uri url { get; }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public string rawMethod { get; }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public FSharpList<Tuple<string, string>> headers { get; }

    [CompilationMapping(SourceConstructFlags.Field, 3)]
    public byte[] rawForm { get; }

    public HttpRequest(Uri url, string rawMethod, FSharpList<Tuple<string, string>> headers, byte[] rawForm)
    {
      this.url = url;
      this.rawMethod = rawMethod;
      this.headers = headers;
      this.rawForm = rawForm;
    }

    /// <summary>The URL's path, unescaped (e.g. "/index.html").</summary>
    public string path => Uri.UnescapeDataString(url.AbsolutePath);

    /// <summary>The first value of a header, by case-insensitive name.</summary>
    public FSharpOption<string> header(string key)
    {
      // Answers an option, unlike Suave's header, which answers a Choice carrying an error text
      // when the header is missing.
      var found = headers.FirstOrDefault(h => string.Equals(h.Item1, key, StringComparison.OrdinalIgnoreCase));
      return found == null ? null : FSharpOption<string>.Some(found.Item2);
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class HttpStatus
  {
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public int code { get; }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public string reason { get; }

    public HttpStatus(int code, string reason)
    {
      this.code = code;
      this.reason = reason;
    }
  }

  /// <summary>The body of a response: none yet, or bytes.</summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public class HttpContent
  {
    /// <summary>
    /// Suave's HttpContent also has a case that writes to the connection itself; this stub has only
    /// NullContent and Bytes.
    /// </summary>
    public static class Tags
    {
      public const int NullContent = 0;
      public const int Bytes = 1;
    }

    public int Tag { get; }

    HttpContent(int tag) { Tag = tag; }

    [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
    public static HttpContent NullContent { get; } = new HttpContent(Tags.NullContent);

    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static HttpContent NewBytes(byte[] item) => new Bytes(item);

    [Serializable]
    public sealed class Bytes : HttpContent
    {
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      public byte[] Item { get; }

      internal Bytes(byte[] item) : base(Tags.Bytes) { Item = item; }
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class HttpResult
  {
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public HttpStatus status { get; }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public FSharpList<Tuple<string, string>> headers { get; }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public HttpContent content { get; }

    public HttpResult(HttpStatus status, FSharpList<Tuple<string, string>> headers, HttpContent content)
    {
      this.status = status;
      this.headers = headers;
      this.content = content;
    }

    /// <summary>What a context starts with: 404, no headers, no body.</summary>
    public static HttpResult empty { get; } =
      new HttpResult(new HttpStatus(404, "Not Found"), FSharpList<Tuple<string, string>>.Empty, HttpContent.NullContent);
  }

  /// <summary>What the server hands every request: the config's values that web parts read.</summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class HttpRuntime
  {
    /// <summary>
    /// Suave's runtime carries many more of the config's values (server key, error handler, home
    /// folder and others); this stub carries only these three.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public FSharpFunc<string, FSharpOption<MimeType>> mimeTypesMap { get; }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public FSharpOption<string> compressionFolder { get; }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public Suave.Logging.Logger logger { get; }

    public HttpRuntime(FSharpFunc<string, FSharpOption<MimeType>> mimeTypesMap, FSharpOption<string> compressionFolder, Suave.Logging.Logger logger)
    {
      this.mimeTypesMap = mimeTypesMap;
      this.compressionFolder = compressionFolder;
      this.logger = logger;
    }
  }

  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class HttpContext
  {
    /// <summary>
    /// Suave's context also carries the connection and a user-state map; this stub has neither.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public HttpRequest request { get; }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public HttpRuntime runtime { get; }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public HttpResult response { get; }

    public HttpContext(HttpRequest request, HttpRuntime runtime, HttpResult response)
    {
      this.request = request;
      this.runtime = runtime;
      this.response = response;
    }
  }
}

namespace Suave.Tcp
{
  /// <summary>What the listening async answers per binding once the server is bound.</summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class StartedData
  {
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public DateTimeOffset startCalledUtc { get; }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public FSharpOption<DateTimeOffset> socketBoundUtc { get; }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public Suave.Http.SocketBinding binding { get; }

    public StartedData(DateTimeOffset startCalledUtc, FSharpOption<DateTimeOffset> socketBoundUtc, Suave.Http.SocketBinding binding)
    {
      this.startCalledUtc = startCalledUtc;
      this.socketBoundUtc = socketBoundUtc;
      this.binding = binding;
    }
  }
}
