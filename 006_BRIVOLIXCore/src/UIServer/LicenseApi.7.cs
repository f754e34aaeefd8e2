using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Remoting;
using static FSharp.Logf;

namespace BRIVOLIX.Core.UIServer
{
    public static partial class LicenseApi
    {
        /// <summary>
        /// A licence key blob is installed only when it is verified against the licensing
        /// service's verification key. The code holds no such key, so no blob verifies: each one is
        /// refused with an exception, which its callers turn into an unusable licence.
        /// </summary>
        internal static LicenseKeyDto decodeAndVerifyLicenseKey(byte[] licenseKeyBlob)
        {
            throw new CryptographicException("The licence key could not be verified: no verification key is held");
        }

        /// <summary>
        /// Handler of the key-file read: without a key file there is no saved licence; any other
        /// failure to read or verify the key is logged and kept as the error.
        /// </summary>
        internal static FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> so(ILogger ml, Exception x)
        {
            if (x is FileNotFoundException)
            {
                return AsyncPrimitives.MakeAsync(new ReturnKeyResult(FSharpResult<FSharpOption<LicenseKeyDto>, Exception>.NewOk(null)));
            }
            logf<FSharpFunc<Exception, Unit>>(ml, LogLevel.Warning, new PrintfFormat<FSharpFunc<Exception, Unit>, Unit, string, Unit, Exception>("Reading the saved licence key failed: %O{exn}")).Invoke(x);
            return AsyncPrimitives.MakeAsync(new ReturnKeyResultAlt(FSharpResult<FSharpOption<LicenseKeyDto>, Exception>.NewError(x)));
        }

        /// <summary>
        /// Handler of the account-info fetch after a successful login.
        /// </summary>
        internal static FSharpAsync<FSharpResult<AccountInfo, SignInError>> sp(ILogger ml, Exception x)
        {
            logf<FSharpFunc<Exception, Unit>>(ml, LogLevel.Error, new PrintfFormat<FSharpFunc<Exception, Unit>, Unit, string, Unit, Exception>("Getting the account info failed: %O{exn}")).Invoke(x);
            return AsyncPrimitives.MakeAsync(new ie(FSharpResult<AccountInfo, SignInError>.NewError(SignInError.CouldNotGetAccountInfo)));
        }

        /// <summary>
        /// Handler of the decode, verify and save chain of an activation: no key is installed.
        /// </summary>
        internal static FSharpAsync<FSharpOption<LicenseKeyDto>> sq(ILogger ml, Exception x)
        {
            logf<FSharpFunc<Exception, Unit>>(ml, LogLevel.Error, new PrintfFormat<FSharpFunc<Exception, Unit>, Unit, string, Unit, Exception>("Installing the licence key failed: %O{exn}")).Invoke(x);
            return AsyncPrimitives.MakeAsync(new jo(null));
        }

        /// <summary>
        /// Handler of setting the licence key: the activation failed.
        /// </summary>
        internal static FSharpAsync<FSharpResult<Unit, LicenseError>> handleLicenseException(ILogger ml, Exception x)
        {
            logf<FSharpFunc<Exception, Unit>>(ml, LogLevel.Error, new PrintfFormat<FSharpFunc<Exception, Unit>, Unit, string, Unit, Exception>("Activating the licence failed: %O{exn}")).Invoke(x);
            return AsyncPrimitives.MakeAsync(new jj(FSharpResult<Unit, LicenseError>.NewError(LicenseError.ActivationFailed)));
        }

        internal sealed partial class ParseCredentials
        {
            /// <summary>
            /// The file holds the e-mail on its first line and the password on its second, as
            /// WriteCredentials and WritePassword write them; anything else is no credentials.
            /// </summary>
            public override FSharpAsync<FSharpOption<Pair<string, string>>> Invoke(string text)
            {
                string[] lines = text.Split('\n');
                if (lines.Length >= 2)
                {
                    var creds = new Pair<string, string>(lines[0].TrimEnd('\r'), lines[1].TrimEnd('\r'));
                    return AsyncPrimitives.MakeAsync(new ReturnCredentials(FSharpOption<Pair<string, string>>.Some(creds)));
                }
                logf<Unit>(ml, LogLevel.Warning, new PrintfFormat<Unit, Unit, string, Unit, Unit>("The saved credentials could not be read"));
                return AsyncPrimitives.MakeAsync(new ReturnCredentialsAlt(null));
            }
        }

        internal sealed partial class SaveCredentials<TError>
        {
            public override FSharpAsync<FSharpResult<Unit, TError>> Invoke(Unit unitVar)
            {
                FSharpAsync<CancellationToken> getToken = FSharpAsync.CancellationToken;
                FSharpFunc<CancellationToken, FSharpAsync<FSharpResult<Unit, TError>>> openFile = new OpenCredentialsFile<TError>(credsFile, creds);
                return AsyncPrimitives.MakeAsync(new BindCancellationForSave<TError>(getToken, openFile));
            }
        }

        internal partial class jh
        {
            public ILogger ml;

            public FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged;

            public string licenseKeyFile;

            public FSharpRef<FSharpOption<License>> currentLicense;
        }

        /// <summary>
        /// Runs the key-file read and passes its result on to jf.
        /// </summary>
        [Serializable]
        internal sealed class jg : FSharpFunc<AsyncActivation<FSharpResult<FSharpOption<License>, LicenseError>>, AsyncReturn>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> computation;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>, FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>>> binder;

            internal jg(FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> computation, FSharpFunc<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>, FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<FSharpResult<FSharpOption<License>, LicenseError>> ctxt)
            {
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        /// <summary>
        /// Installs the licence of a verified key read from the key file and tells the listeners;
        /// no key file is no licence, and a key that could not be read or verified installs
        /// nothing and is an unusable licence.
        /// </summary>
        [Serializable]
        internal sealed class jf : FSharpFunc<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>, FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>>>
        {
            public ILogger ml;

            public FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged;

            public FSharpRef<FSharpOption<License>> currentLicense;

            internal jf(ILogger ml, FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged, FSharpRef<FSharpOption<License>> currentLicense)
            {
                this.ml = ml;
                this.onLicenseChanged = onLicenseChanged;
                this.currentLicense = currentLicense;
            }

            public override FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>> Invoke(FSharpResult<FSharpOption<LicenseKeyDto>, Exception> lkDtoResult)
            {
                FSharpResult<FSharpOption<License>, LicenseError> result;
                if (lkDtoResult.IsError)
                {
                    result = FSharpResult<FSharpOption<License>, LicenseError>.NewError(LicenseError.UnusableLicense);
                }
                else if (lkDtoResult.ResultValue != null)
                {
                    currentLicense.contents = FSharpOption<License>.Some(LicenseModule.ofDto(lkDtoResult.ResultValue.Value));
                    onLicenseChanged.Invoke(currentLicense.contents);
                    result = FSharpResult<FSharpOption<License>, LicenseError>.NewOk(currentLicense.contents);
                }
                else
                {
                    result = FSharpResult<FSharpOption<License>, LicenseError>.NewOk(null);
                }
                return ExtraTopLevelOperators.DefaultAsyncBuilder.Return(result);
            }
        }
    }
}
