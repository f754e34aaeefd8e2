// Stand-in for the FSharp.Logf library (module FSharp.Logf): `logf` writes a printf-style format
// whose holes may carry names (`%O{key}`, `%s{name}`) onto a Microsoft.Extensions.Logging ILogger at
// a level. Each hole is formatted by FSharp.Core's own printf; named holes become the message's
// structured properties, with a message template `... {key} ...` as its {OriginalFormat}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Core;

namespace FSharp
{
  public static partial class Logf
  {
    /// <summary>
    /// Takes the format's arguments one at a time (T is the curried function of the holes, ending in
    /// Unit) and logs the message once the last one is given. A format without holes logs at once.
    /// </summary>
    public static T logf<T>(ILogger logger, LogLevel logLevel, PrintfFormat<T, Unit, string, Unit> format)
    {
      var parsed = ParsedFormat.Parse(format.Value);
      return (T)parsed.Next(logger, logLevel, typeof(T), new object[parsed.Holes.Count], new string[parsed.Holes.Count], 0);
    }

    sealed class Hole
    {
      public string Spec;
      public string Name;
    }

    sealed class ParsedFormat
    {
      // Literal text before each hole, then the text after the last one (Count = Holes.Count + 1).
      public readonly List<string> Texts = new List<string>();
      public readonly List<Hole> Holes = new List<Hole>();

      const string Flags = "0-+ ";
      const string Types = "bcsdiuxXoBeEfFgGMOA";

      public static ParsedFormat Parse(string fmt)
      {
        var parsed = new ParsedFormat();
        var text = new StringBuilder();
        int i = 0;
        while (i < fmt.Length)
        {
          char c = fmt[i];
          if (c != '%') { text.Append(c); i++; continue; }
          if (i + 1 < fmt.Length && fmt[i + 1] == '%') { text.Append('%'); i += 2; continue; }
          int start = i++;
          while (i < fmt.Length && Flags.IndexOf(fmt[i]) >= 0) i++;
          while (i < fmt.Length && char.IsDigit(fmt[i])) i++;
          if (i < fmt.Length && fmt[i] == '.') { i++; while (i < fmt.Length && char.IsDigit(fmt[i])) i++; }
          if (i >= fmt.Length || Types.IndexOf(fmt[i]) < 0)
            throw new FormatException($"Bad format specifier at {start} in \"{fmt}\"");
          string spec = fmt.Substring(start, i - start + 1);
          i++;
          string name = null;
          if (i < fmt.Length && fmt[i] == '{')
          {
            int close = fmt.IndexOf('}', i);
            if (close > i)
            {
              name = fmt.Substring(i + 1, close - i - 1);
              i = close + 1;
            }
          }
          parsed.Texts.Add(text.ToString());
          text.Clear();
          parsed.Holes.Add(new Hole { Spec = spec, Name = name });
        }
        parsed.Texts.Add(text.ToString());
        return parsed;
      }

      /// <summary>Answers the function taking hole `index` (of type t), or logs when all are given.</summary>
      public object Next(ILogger logger, LogLevel level, Type t, object[] values, string[] texts, int index)
      {
        if (index == Holes.Count)
        {
          Write(logger, level, values, texts);
          return null; // Unit
        }
        if (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(FSharpFunc<,>))
          throw new ArgumentException($"The format \"{string.Concat(Texts)}\" has {Holes.Count} holes but its type is {t}");
        var args = t.GetGenericArguments();
        var closure = typeof(HoleFunc<,>).MakeGenericType(args[0], args[1]);
        return Activator.CreateInstance(closure, this, logger, level, values, texts, index);
      }

      void Write(ILogger logger, LogLevel level, object[] values, string[] texts)
      {
        if (logger == null || !logger.IsEnabled(level)) return;
        var message = new StringBuilder();
        var template = new StringBuilder();
        var properties = new List<KeyValuePair<string, object>>();
        for (int i = 0; i < Holes.Count; i++)
        {
          message.Append(Texts[i]).Append(texts[i]);
          template.Append(EscapeBraces(Texts[i]));
          if (Holes[i].Name != null)
          {
            template.Append('{').Append(Holes[i].Name).Append('}');
            properties.Add(new KeyValuePair<string, object>(Holes[i].Name, values[i]));
          }
          else
          {
            template.Append(EscapeBraces(texts[i]));
          }
        }
        message.Append(Texts[Holes.Count]);
        template.Append(EscapeBraces(Texts[Holes.Count]));
        properties.Add(new KeyValuePair<string, object>("{OriginalFormat}", template.ToString()));
        logger.Log(level, new EventId(0), new LogfState(message.ToString(), properties), null, (s, e) => s.Message);
      }

      static string EscapeBraces(string s) => s.Replace("{", "{{").Replace("}", "}}");
    }

    /// <summary>One curried step: takes the value of one hole and answers the rest.</summary>
    sealed class HoleFunc<A, R> : FSharpFunc<A, R>
    {
      readonly ParsedFormat format;
      readonly ILogger logger;
      readonly LogLevel level;
      readonly object[] values;
      readonly string[] texts;
      readonly int index;

      public HoleFunc(ParsedFormat format, ILogger logger, LogLevel level, object[] values, string[] texts, int index)
      {
        this.format = format;
        this.logger = logger;
        this.level = level;
        this.values = values;
        this.texts = texts;
        this.index = index;
      }

      public override R Invoke(A value)
      {
        // Copies, so that a partly applied logf can be applied again with other values.
        var nextValues = (object[])values.Clone();
        var nextTexts = (string[])texts.Clone();
        nextValues[index] = value;
        var spec = new PrintfFormat<FSharpFunc<A, string>, Unit, string, string>(format.Holes[index].Spec);
        nextTexts[index] = ExtraTopLevelOperators.PrintFormatToString(spec).Invoke(value);
        return (R)format.Next(logger, level, typeof(R), nextValues, nextTexts, index + 1);
      }
    }

    /// <summary>The logged state: the named holes' values and the template, shown as the message.</summary>
    sealed class LogfState : IReadOnlyList<KeyValuePair<string, object>>
    {
      public readonly string Message;
      readonly List<KeyValuePair<string, object>> properties;

      public LogfState(string message, List<KeyValuePair<string, object>> properties)
      {
        Message = message;
        this.properties = properties;
      }

      public KeyValuePair<string, object> this[int index] => properties[index];
      public int Count => properties.Count;
      public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => properties.GetEnumerator();
      IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
      public override string ToString() => Message;
    }
  }
}
