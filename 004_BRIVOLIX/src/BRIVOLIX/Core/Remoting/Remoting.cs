/*
 * Keeps string state in an in-memory dictionary behind two F# async functions, a setter and a
 * getter, which share one ConcurrentDictionary made per create call. Also exposes default
 * file-dialog arguments.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Remoting
{
  public static class StateApi
  {
    /// <summary>
    /// The first tuple item is ignored; the change happens only when the returned async runs, since
    /// Delay defers the body until then.
    /// </summary>
    internal static FSharpFunc<Tuple<T, string, FSharpOption<string>>, FSharpAsync<Unit>> CreateSetter<T>(IDictionary<string, string> state) =>
        FuncConvert.FromFunc<Tuple<T, string, FSharpOption<string>>, FSharpAsync<Unit>>(_arg =>
        {
          var key = _arg.Item2;
          var value = _arg.Item3;
          return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<Unit>(FuncConvert.FromFunc<Unit, FSharpAsync<Unit>>(unitVar =>
          {
            // None arrives as null, so passing None removes the key instead of storing a value.
            if (value == null)
              state.Remove(key);
            else
              state[key] = value.Value;

            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
          }));
        });

    public static IStateApi create(ILogger ml)
    {
      // Each create call gets its own store, so separate instances share no keys.
      IDictionary<string, string> state = new ConcurrentDictionary<string, string>();
      return new IStateApi(CreateSetter<bool>(state),
        FuncConvert.FromFunc<Tuple<bool, string>, FSharpAsync<FSharpOption<string>>>(_arg =>
        {
          var log = _arg.Item1;
          var key = _arg.Item2;
          return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpOption<string>>(FuncConvert.FromFunc<Unit, FSharpAsync<FSharpOption<string>>>(unitVar =>
          {
            // A missing key gives null, which is F# None.
            FSharpOption<string> value = state.TryGetValue(key, out var found) ? FSharpOption<string>.Some(found) : null;

            // With log false the lookup still returns its value, just without the Debug line.
            if (log)
            {
              var logLine = FSharp.Logf.logf<FSharpFunc<string, FSharpFunc<FSharpOption<string>, Unit>>>(ml, LogLevel.Debug,
                new PrintfFormat<FSharpFunc<string, FSharpFunc<FSharpOption<string>, Unit>>, Unit, string, Unit, Tuple<string, FSharpOption<string>>>("Retrieving state: %O{key} -> %O{value}"));
              logLine.Invoke(key).Invoke(value);
            }

            return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(value);
          }));
        }));
    }
  }

  public static class FileDialogArgsModule
  {
    public static FileDialogArgs defaultArgs
    {
      get
      {
        return Constants.LicenseAndDialogHelpers.DefaultFileDialogArgs;
      }
    }
  }
}
