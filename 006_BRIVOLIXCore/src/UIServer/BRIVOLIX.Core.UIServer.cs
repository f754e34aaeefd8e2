/*
 * Defines two F# async workflows that act on license state shared through FSharpRef cells: one
 * clears the license and its key file and reports the change, the other loads a license and sends
 * any exception to handleLicenseException. Because of Delay, neither body runs until the returned
 * async is started.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Audio;
using BRIVOLIX.Core.Remoting;

namespace BRIVOLIX.Core.UIServer {
  public static partial class LicenseApi {
    
    /// <summary>
    /// The deletion and callback run on each start of the returned async, not when this method is
    /// called.
    /// </summary>
    public static FSharpAsync<Unit> startLicenseKeyChangeWatcher(
      FSharpFunc<FSharpOption<License>,Unit> onLicenseChanged,
      string licenseKeyFile,
      FSharpRef<FSharpOption<License>> currentLicense) =>
      ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
        FSharpFunc<Unit,FSharpAsync<Unit>>.FromConverter(
          _ => {
            // The ref is cleared before File.Delete, so if the delete throws, the in-memory
            // license is already None.
            currentLicense.contents =
              FSharpOption<License>.None;
            File.Delete(licenseKeyFile);
      
            // The callback always receives None here.
            onLicenseChanged.Invoke(currentLicense.contents);
      
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
          }
        )
      );
    
    /// <summary>
    /// Passes the running workflow's cancellation token and all arguments to kg; exceptions raised
    /// there become a result through handleLicenseException instead of propagating.
    /// </summary>
    public static FSharpAsync<FSharpResult<Unit,LicenseError>> loadLicense(
      Microsoft.Extensions.Logging.ILogger ml,
      FSharpFunc<FSharpOption<License>,Unit> onLicenseChanged,
      string licenseKeyFile,
      FSharpRef<FSharpOption<AccountInfo>> currentSignIn,
      FSharpRef<FSharpOption<License>> currentLicense,
      FSharpRef<CookieContainer> cookies) =>
      
      ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
        FSharpFunc<Unit,FSharpAsync<FSharpResult<Unit,LicenseError>>>.FromConverter(
          _ => ExtraTopLevelOperators.DefaultAsyncBuilder.TryWith(
            ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
              FSharpFunc<Unit,FSharpAsync<FSharpResult<Unit,LicenseError>>>.FromConverter(
                __ => ExtraTopLevelOperators.DefaultAsyncBuilder.Bind(
                  FSharpAsync.CancellationToken, new kg(ml, onLicenseChanged, licenseKeyFile, currentSignIn, currentLicense, cookies)))),
            FSharpFunc<Exception,FSharpAsync<FSharpResult<Unit,LicenseError>>>.FromConverter(
              x => handleLicenseException(ml, x)))));
  }
}
