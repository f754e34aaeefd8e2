// Stand-in for FSharp.Logf's Suave adapter (FSharp.Logf.Suave.MsSuaveLoggerAdapter): the
// Suave.Logging.Logger that the Suave web server's config takes, writing onto a
// Microsoft.Extensions.Logging ILogger, the message's fields as structured properties.
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Core;

namespace FSharp
{
  public static partial class Logf
  {
    public static class Suave
    {
      public sealed class MsSuaveLoggerAdapter : global::Suave.Logging.Logger
      {
        readonly ILogger logger;

        public MsSuaveLoggerAdapter(ILogger logger)
        {
          this.logger = logger;
        }

        public void log(global::Suave.Logging.LogLevel level, FSharpFunc<global::Suave.Logging.LogLevel, global::Suave.Logging.Message> messageFactory)
        {
          var msLevel = toMsLevel(level);
          if (!logger.IsEnabled(msLevel)) return;
          var message = messageFactory.Invoke(level);
          var properties = new List<KeyValuePair<string, object>>();
          Exception error = null;
          foreach (var field in message.fields)
          {
            if (field.Key == "error" && field.Value is Exception exn) error = exn;
            else properties.Add(new KeyValuePair<string, object>(field.Key, field.Value));
          }
          properties.Add(new KeyValuePair<string, object>("{OriginalFormat}", message.template));
          logger.Log(msLevel, new EventId(0), new LogfState(message.Render(), properties), error, (s, e) => s.Message);
        }

        static LogLevel toMsLevel(global::Suave.Logging.LogLevel level)
        {
          switch (level)
          {
            case global::Suave.Logging.LogLevel.Verbose: return LogLevel.Trace;
            case global::Suave.Logging.LogLevel.Debug: return LogLevel.Debug;
            case global::Suave.Logging.LogLevel.Info: return LogLevel.Information;
            case global::Suave.Logging.LogLevel.Warn: return LogLevel.Warning;
            case global::Suave.Logging.LogLevel.Error: return LogLevel.Error;
            default: return LogLevel.Critical;
          }
        }
      }
    }
  }
}
