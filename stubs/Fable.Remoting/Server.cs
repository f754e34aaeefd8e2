// Stand-in for Fable.Remoting.Server (the remoting library that turns a record of functions into
// HTTP routes): Remoting.createApi / withErrorHandler / fromValue, the options they build, the
// error handler's RouteInfo and ErrorResult. Each field of the API record (a function, curried
// or not, ending in FSharpAsync<R>, or an FSharpAsync<R>) becomes the route
// /{RecordTypeName}/{fieldName}: the request body is the JSON array of the arguments (empty for
// none or unit), the answer the JSON of the result (System.Text.Json with FSharp.SystemTextJson
// for options, lists, tuples, results, unions and records).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Reflection;

namespace Fable.Remoting.Server
{
  /// <summary>What the error handler is told of the call that failed: its route.</summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class RouteInfo<TContext>
  {
    /// <summary>
    /// This stub's RouteInfo carries only the route's path, while Fable.Remoting's RouteInfo also
    /// carries the method name and the HTTP context, so an error handler here cannot read those.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public string path { get; }

    public RouteInfo(string path)
    {
      this.path = path;
    }
  }

  /// <summary>
  /// The error handler's answer: Propagate(value), the caller gets the value as the error.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.SumType)]
  public class ErrorResult
  {
    /// <summary>
    /// Only the Propagate case exists in this stub. Fable.Remoting's ErrorResult also has an Ignore
    /// case (tag 0), so a handler here cannot choose to ignore an error, and OnError casts every
    /// handler result to Propagate.
    /// </summary>
    public static class Tags
    {
      public const int Propagate = 1;
    }

    public int Tag { get; }

    ErrorResult(int tag) { Tag = tag; }

    [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
    public static ErrorResult NewPropagate(object item) => new Propagate(item);

    [Serializable]
    public sealed class Propagate : ErrorResult
    {
      [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
      public object Item { get; }

      internal Propagate(object item) : base(Tags.Propagate) { Item = item; }
    }
  }

  /// <summary>
  /// This stub's options record holds only the implementation, the route builder and the error
  /// handler. Fable.Remoting's RemotingOptions has further fields, such as the diagnostics logger
  /// set by withDiagnosticsLogger, which this stub cannot set.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class RemotingOptions<TContext, TImplementation>
  {
    /// <summary>The API record (set by fromValue).</summary>
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public FSharpOption<TImplementation> Implementation { get; }

    /// <summary>Type name, then field name, to route.</summary>
    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public FSharpFunc<string, FSharpFunc<string, string>> RouteBuilder { get; }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public FSharpOption<FSharpFunc<Exception, FSharpFunc<RouteInfo<TContext>, ErrorResult>>> ErrorHandler { get; }

    public RemotingOptions(
      FSharpOption<TImplementation> Implementation,
      FSharpFunc<string, FSharpFunc<string, string>> RouteBuilder,
      FSharpOption<FSharpFunc<Exception, FSharpFunc<RouteInfo<TContext>, ErrorResult>>> ErrorHandler)
    {
      this.Implementation = Implementation;
      this.RouteBuilder = RouteBuilder;
      this.ErrorHandler = ErrorHandler;
    }
  }

  public static class Remoting
  {
    /// <summary>No implementation yet, routes /{typeName}/{methodName}, no error handler.</summary>
    public static RemotingOptions<TContext, TImplementation> createApi<TContext, TImplementation>() =>
      new RemotingOptions<TContext, TImplementation>(
        null,
        FuncConvert.FromFunc<string, FSharpFunc<string, string>>(typeName =>
          FuncConvert.FromFunc<string, string>(methodName => $"/{typeName}/{methodName}")),
        null);

    public static RemotingOptions<TContext, TImplementation> withErrorHandler<TContext, TImplementation>(
      FSharpFunc<Exception, FSharpFunc<RouteInfo<TContext>, ErrorResult>> handler,
      RemotingOptions<TContext, TImplementation> options) =>
      new RemotingOptions<TContext, TImplementation>(options.Implementation, options.RouteBuilder,
        FSharpOption<FSharpFunc<Exception, FSharpFunc<RouteInfo<TContext>, ErrorResult>>>.Some(handler));

    public static RemotingOptions<TContext, TImplementation> fromValue<TImplementation, TContext>(
      TImplementation serverImpl,
      RemotingOptions<TContext, TImplementation> options) =>
      new RemotingOptions<TContext, TImplementation>(FSharpOption<TImplementation>.Some(serverImpl), options.RouteBuilder, options.ErrorHandler);
  }

  /// <summary>One API field as a route.</summary>
  internal sealed class RemoteMethod
  {
    public string Path;
    public PropertyInfo Field;
    public Type[] ArgTypes;
    public Type[] FunctionTypes; // FunctionTypes[i] takes ArgTypes[i]
    public Type ResultType;

    /// <summary>Whether the method takes nothing but unit, so may also be called with GET.</summary>
    public bool TakesNothing => ArgTypes.All(t => t == typeof(Unit));
  }

  /// <summary>The answer to a call: status and JSON body.</summary>
  internal sealed class RemoteAnswer
  {
    public int Status;
    public string Json;
  }

  /// <summary>The routes of an API record and the calling of its functions (any web framework).</summary>
  internal sealed class RemoteApi<TContext, TImplementation>
  {
    static readonly MethodInfo RunAsyncMethod = typeof(RemoteApi<TContext, TImplementation>).GetMethod(nameof(RunAsync), BindingFlags.NonPublic | BindingFlags.Static);

    public static readonly JsonSerializerOptions JsonOptions = CreateJsonOptions();

    readonly RemotingOptions<TContext, TImplementation> options;
    readonly TImplementation implementation;
    readonly Dictionary<string, RemoteMethod> methods = new Dictionary<string, RemoteMethod>();

    /// <summary>
    /// Fable.Remoting writes and reads JSON with Newtonsoft.Json and its Fable converter. This stub
    /// uses System.Text.Json with FSharp.SystemTextJson, with external union tags and fieldless
    /// cases as bare strings, so the JSON of F# types can differ from what Fable.Remoting produces.
    /// </summary>
    static JsonSerializerOptions CreateJsonOptions()
    {
      var json = new JsonSerializerOptions { IncludeFields = true };
      JsonFSharpOptions.Default()
        .WithUnionExternalTag()
        .WithUnionUnwrapFieldlessTags()
        .AddToJsonSerializerOptions(json);
      return json;
    }

    public RemoteApi(RemotingOptions<TContext, TImplementation> options)
    {
      if (options.Implementation == null)
        throw new ArgumentException("The remoting options have no implementation: call Remoting.fromValue first.");
      this.options = options;
      implementation = options.Implementation.Value;
      var type = typeof(TImplementation);
      IEnumerable<PropertyInfo> fields = FSharpType.IsRecord(type, null)
        ? FSharpType.GetRecordFields(type, null)
        : type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0);
      foreach (var field in fields)
      {
        var argTypes = new List<Type>();
        var functionTypes = new List<Type>();
        var t = field.PropertyType;
        while (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(FSharpFunc<,>))
        {
          functionTypes.Add(t);
          argTypes.Add(t.GetGenericArguments()[0]);
          t = t.GetGenericArguments()[1];
        }
        if (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(FSharpAsync<>))
          throw new ArgumentException($"{type.Name}.{field.Name} is a {field.PropertyType}: an API field must be a function ending in Async<_> or an Async<_>.");
        var path = options.RouteBuilder.Invoke(type.Name).Invoke(field.Name);
        methods[path] = new RemoteMethod { Path = path, Field = field, ArgTypes = argTypes.ToArray(), FunctionTypes = functionTypes.ToArray(), ResultType = t.GetGenericArguments()[0] };
      }
    }

    /// <summary>The method that answers this path and HTTP method, if any.</summary>
    public RemoteMethod Find(string path, string httpMethod)
    {
      if (!methods.TryGetValue(path, out var method)) return null;
      if (httpMethod == "POST" || (httpMethod == "GET" && method.TakesNothing)) return method;
      return null;
    }

    /// <summary>Calls the method with the arguments in the body; failures go to the error handler.</summary>
    public async Task<RemoteAnswer> Call(RemoteMethod method, byte[] body, CancellationToken ct)
    {
      try
      {
        object value = method.Field.GetValue(implementation);
        var args = ReadArguments(method, body);
        for (int i = 0; i < args.Length; i++)
          value = Invoke(value, method.FunctionTypes[i], args[i]);
        var result = await (Task<object>)RunAsyncMethod.MakeGenericMethod(method.ResultType).Invoke(null, new[] { value, (object)ct });
        var json = method.ResultType == typeof(Unit) ? "null" : JsonSerializer.Serialize(result, method.ResultType, JsonOptions);
        return new RemoteAnswer { Status = 200, Json = json };
      }
      catch (Exception ex)
      {
        return OnError(Unwrap(ex), method);
      }
    }

    RemoteAnswer OnError(Exception ex, RemoteMethod method)
    {
      if (options.ErrorHandler == null)
        return ErrorAnswer(JsonSerializer.SerializeToElement(ex.Message), false);
      var propagate = (ErrorResult.Propagate)options.ErrorHandler.Value.Invoke(ex).Invoke(new RouteInfo<TContext>(method.Path));
      var error = propagate.Item == null
        ? JsonSerializer.SerializeToElement<object>(null)
        : JsonSerializer.SerializeToElement(propagate.Item, propagate.Item.GetType(), JsonOptions);
      return ErrorAnswer(error, true);
    }

    static RemoteAnswer ErrorAnswer(JsonElement error, bool handled) =>
      new RemoteAnswer
      {
        Status = 500,
        Json = JsonSerializer.Serialize(new Dictionary<string, object> { ["error"] = error, ["ignored"] = false, ["handled"] = handled })
      };

    static object[] ReadArguments(RemoteMethod method, byte[] body)
    {
      var text = Encoding.UTF8.GetString(body ?? Array.Empty<byte>()).Trim();
      var elements = new List<JsonElement>();
      if (text.Length > 0)
      {
        using var doc = JsonDocument.Parse(text);
        if (doc.RootElement.ValueKind == JsonValueKind.Array)
          elements.AddRange(doc.RootElement.EnumerateArray().Select(e => e.Clone()));
        else if (method.ArgTypes.Length == 1)
          elements.Add(doc.RootElement.Clone());
        else
          throw new ArgumentException($"The body of {method.Path} must be a JSON array of its {method.ArgTypes.Length} arguments.");
      }
      var args = new object[method.ArgTypes.Length];
      for (int i = 0; i < args.Length; i++)
      {
        if (i < elements.Count)
          args[i] = method.ArgTypes[i] == typeof(Unit) ? null : elements[i].Deserialize(method.ArgTypes[i], JsonOptions);
        else if (method.ArgTypes[i] != typeof(Unit))
          throw new ArgumentException($"{method.Path} takes {method.ArgTypes.Length} arguments but was given {elements.Count}.");
      }
      if (elements.Count > args.Length && !(args.Length == 0 && elements.All(e => e.ValueKind == JsonValueKind.Null)))
        throw new ArgumentException($"{method.Path} takes {method.ArgTypes.Length} arguments but was given {elements.Count}.");
      return args;
    }

    static object Invoke(object function, Type functionType, object arg)
    {
      var invoke = functionType.GetMethod("Invoke", new[] { functionType.GetGenericArguments()[0] });
      try
      {
        return invoke.Invoke(function, new[] { arg });
      }
      catch (TargetInvocationException e) when (e.InnerException != null)
      {
        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        throw;
      }
    }

    static async Task<object> RunAsync<R>(FSharpAsync<R> computation, CancellationToken ct) =>
      await FSharpAsync.StartAsTask(computation, null, ct);

    static Exception Unwrap(Exception ex)
    {
      while ((ex is AggregateException agg && agg.InnerExceptions.Count == 1) || (ex is TargetInvocationException && ex.InnerException != null))
        ex = ex.InnerException;
      return ex;
    }
  }
}
