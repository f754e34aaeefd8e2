// Stand-in for Suave.Logging (the Suave web server's logging facade): the level, message and
// logger interface the server writes to, and the console logger of Suave's default config.
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace Suave.Logging
{
  public enum LogLevel
  {
    Verbose = 0,
    Debug = 1,
    Info = 2,
    Warn = 3,
    Error = 4,
    Fatal = 5
  }

  /// <summary>
  /// An event: a template with `{name}` holes filled from fields; an exception goes in the field
  /// "error".
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class Message
  {
    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public string[] name { get; }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public string template { get; }

    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public FSharpMap<string, object> fields { get; }

    public Message(string[] name, string template, FSharpMap<string, object> fields)
    {
      this.name = name;
      this.template = template;
      this.fields = fields;
    }

    /// <summary>The template with each `{field}` replaced by its value.</summary>
    public string Render()
    {
      var text = template;
      foreach (var field in fields)
        text = text.Replace("{" + field.Key + "}", field.Value == null ? "null" : field.Value.ToString());
      return text;
    }
  }

  public interface Logger
  {
    /// <summary>Writes the message the factory makes, if the logger takes the level.</summary>
    void log(LogLevel level, FSharpFunc<LogLevel, Message> messageFactory);
  }

  /// <summary>Suave's default target: lines on the console from Info up.</summary>
  internal sealed class ConsoleLogger : Logger
  {
    readonly LogLevel minLevel;

    public ConsoleLogger(LogLevel minLevel)
    {
      this.minLevel = minLevel;
    }

    public void log(LogLevel level, FSharpFunc<LogLevel, Message> messageFactory)
    {
      if (level < minLevel) return;
      var message = messageFactory.Invoke(level);
      var line = $"[{DateTime.Now:HH:mm:ss} {level}] {message.Render()} <{string.Join(".", message.name)}>";
      if (message.fields.TryFind("error") is FSharpOption<object> error && error.Value is Exception exn)
        line += Environment.NewLine + exn;
      Console.Error.WriteLine(line);
    }
  }

  internal static class Log
  {
    public static readonly string[] WebName = new[] { "Suave", "Web" };

    public static void write(Logger logger, LogLevel level, string template, params Tuple<string, object>[] fields)
    {
      logger.log(level, FuncConvert.FromFunc<LogLevel, Message>(lvl =>
        new Message(WebName, template, MapModule.OfArray(fields))));
    }
  }
}
