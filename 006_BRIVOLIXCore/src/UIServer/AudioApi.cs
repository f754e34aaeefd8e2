/*
 * Holds the state shared by every AudioApi operation: a thread-safe map from renderer id to
 * renderer, filled by renderer creation and read by later commands, plus a mapper that turns
 * exception errors into string errors.
 */
namespace BRIVOLIX.Core.UIServer
{
  using System;
  using System.Collections.Concurrent;
  using System.Reactive;
  using System.Runtime;
  using System.Runtime.CompilerServices;
  using Microsoft.FSharp.Control;
  using Microsoft.FSharp.Core;
  using static FSharp.Osc;
  using Interstellar;
  using Microsoft.Extensions.Logging;
  using BRIVOLIX.Core;
  using BRIVOLIX.Core.Audio;
  using BRIVOLIX.Core.Remoting;

  public static partial class AudioApi
  {
    internal static ConcurrentDictionary<AudioRendererId, IAudioRenderer> renderers { get; } = new ConcurrentDictionary<AudioRendererId, IAudioRenderer>();

    public static FSharpFunc<ErrorMessage<Exception>, ErrorMessage<string>> serialzableErrMsg { get; } = new ErrorMessageMapper(ExceptionToString.Instance);
  }
}
