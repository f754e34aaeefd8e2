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
using Suave;
using Suave.Logging;

namespace BRIVOLIX.Core.UIServer {
  public static partial class LicenseApi {
    
    /// <summary>
    /// Returns a deferred computation that clears the license. Nothing runs until the async is
    /// started, and each run repeats the whole sequence.
    /// </summary>
    public static FSharpAsync<Unit> startLicenseKeyChangeWatcher(
      FSharpFunc<FSharpOption<License>,Unit> onLicenseChanged,
      string licenseKeyFile,
      FSharpRef<FSharpOption<License>> currentLicense) =>
      ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(
        FSharpFunc<Unit,FSharpAsync<Unit>>.FromConverter(
          _ => {
            // The in-memory license is cleared first, so listeners and later loadLicense calls see
            // None even if the delete below throws.
            currentLicense.contents =
              FSharpOption<License>.None;
            // File.Delete does not throw when the file is already absent, so clearing twice is
            // harmless.
            File.Delete(licenseKeyFile);
      
            onLicenseChanged.Invoke(currentLicense.contents);
      
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Zero();
          }
        )
      );
    
    /// <summary>
    /// The license is resolved in this order: the in-memory copy, then a fetch for the signed-in
    /// account, otherwise NotSignedIn. Any exception thrown inside, including from the
    /// continuation, is turned into a result by handleLicenseException.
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
                  FSharpAsync.CancellationToken, FSharpFunc<CancellationToken,FSharpAsync<FSharpResult<Unit,LicenseError>>>.FromConverter(
                    ct => {
                      // An F# None option is null at runtime, so this branch means a license is
                      // already loaded. Listeners are re-notified without any network call.
                      if (currentLicense.contents is not null) {
                        onLicenseChanged.Invoke(currentLicense.contents);
                        return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(FSharpResult<Unit,LicenseError>.NewOk(null));
                      }
                      else if (currentSignIn.contents is FSharpOption<AccountInfo> { Value: AccountInfo accountInfo }) {
                        // The client is disposed when the async completes, whether it succeeds or
                        // fails.
                        return ExtraTopLevelOperators.DefaultAsyncBuilder.Using(
                          HttpHelpers.createHttpClient(cookies.contents),
                          FSharpFunc<HttpClient,FSharpAsync<FSharpResult<Unit,LicenseError>>>.FromConverter(
                            it => FSharpAsync.AwaitTask(
                              it.GetAsync(new Uri($"{Util.apiUrl}/license", UriKind.Absolute), ct)
                              .ContinueWith(x => {
                                // ContinueWith runs for faulted and canceled requests too. Those,
                                // and any non-success status, all become NetworkError.
                                if (x.Status == TaskStatus.RanToCompletion && x.Result.IsSuccessStatusCode) {
                                  string y = x.Result.Content.ReadAsStringAsync().Result;
                                  // Memory is updated before the file is written. If the write
                                  // fails, the new license stays loaded but an error is reported.
                                  currentLicense.contents = FSharpOption<License>.Some(
                                    JsonSerializer.Deserialize<License>(y)
                                  );
                                  // The raw response text is saved as UTF-16 (Encoding.Unicode),
                                  // so whatever reads this file must use the same encoding.
                                  File.WriteAllText(licenseKeyFile, y, Encoding.Unicode);
                                  
                                  onLicenseChanged.Invoke(currentLicense.contents);
                                  
                                  return FSharpResult<Unit,LicenseError>.NewOk(null);
                                } else
                                  return FSharpResult<Unit,LicenseError>.NewError(LicenseError.NetworkError);
                              })
                            )
                          ));
                      } else
                        return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(FSharpResult<Unit,LicenseError>.NewError(LicenseError.NotSignedIn));
                    })))),
            FSharpFunc<Exception,FSharpAsync<FSharpResult<Unit,LicenseError>>>.FromConverter(
              x => handleLicenseException(ml, x)))));
  }
}
