/*
 * Builds the asynchronous steps that install a license key taken from a JSON response and that
 * load a stored license, as chains of function objects run by the F# async primitives. For a
 * response, the base64 blob in respJson.result is decoded, then decoded and verified as a license
 * key, saved to licenseKeyFile and produced as Some, all inside a try-with that passes any
 * exception with the logger to sq. A binder then turns Some into a License held in the shared
 * currentLicense reference and reported through onLicenseChanged, returning Ok, while None gives
 * Error UnusableLicense. The load path reads the key file with tryReadLicenseKeyDto and hands that
 * result to jf through jg. Each type keeps its captured values in fields and does its work only
 * when the async runtime calls Invoke.
 */
using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using BRIVOLIX.Core.Remoting;
using System.Net.Http;
using Microsoft.Extensions.Logging;
using System.Text.Json;
using Microsoft.FSharp.Collections;

namespace BRIVOLIX.Core.UIServer;

public static partial class LicenseApi
{
    /// <summary>
    /// Async body that completes at once with the stored Result, so a value already known can be
    /// returned where an FSharpAsync is expected.
    /// </summary>
    [Serializable]
    internal class jj : FSharpFunc<AsyncActivation<FSharpResult<Unit, LicenseError>>, AsyncReturn>
    {
        public FSharpResult<Unit, LicenseError> value;

        internal jj(FSharpResult<Unit, LicenseError> value)
        {
            this.value = value;
        }

        public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, LicenseError>> ctxt)
        {
            return AsyncActivation<FSharpResult<Unit, LicenseError>>.Success(ctxt, value);
        }
    }

    /// <summary>
    /// Async body that completes at once with the stored optional key DTO; jl wraps it with
    /// MakeAsync after the save step has finished.
    /// </summary>
    [Serializable]
    internal class jk : FSharpFunc<AsyncActivation<FSharpOption<LicenseKeyDto>>, AsyncReturn>
    {
        public FSharpOption<LicenseKeyDto> value;

        internal jk(FSharpOption<LicenseKeyDto> value)
        {
            this.value = value;
        }

        public override AsyncReturn Invoke(AsyncActivation<FSharpOption<LicenseKeyDto>> ctxt)
        {
            return AsyncActivation<FSharpOption<LicenseKeyDto>>.Success(ctxt, value);
        }
    }

    /// <summary>
    /// Continuation run after saveLicenseKey completes; it ignores the unit result and yields the
    /// verified DTO it captured, so the caller gets the key only once the save has run to
    /// completion.
    /// </summary>
    [Serializable]
    internal class jl : FSharpFunc<Unit, FSharpAsync<FSharpOption<LicenseKeyDto>>>
    {
        public LicenseKeyDto lkDto;

        internal jl(LicenseKeyDto lkDto)
        {
            this.lkDto = lkDto;
        }

        public override FSharpAsync<FSharpOption<LicenseKeyDto>> Invoke(Unit _arg16)
        {
            // Some is always built here, because this continuation is reached only after decoding,
            // verification and the save have all finished without throwing.
            FSharpOption<LicenseKeyDto> value = FSharpOption<LicenseKeyDto>.Some(lkDto);
            return AsyncPrimitives.MakeAsync(new jk(value));
        }
    }

    /// <summary>
    /// Sequences two async steps: computation runs first, and binder receives its unit result and
    /// supplies the rest of the workflow.
    /// </summary>
    [Serializable]
    internal class jm : FSharpFunc<AsyncActivation<FSharpOption<LicenseKeyDto>>, AsyncReturn>
    {
        public FSharpFunc<Unit, FSharpAsync<FSharpOption<LicenseKeyDto>>> binder;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsync<Unit> computation;

        internal jm(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<FSharpOption<LicenseKeyDto>>> binder)
        {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<FSharpOption<LicenseKeyDto>> ctxt)
        {
            return AsyncPrimitives.Bind(ctxt, computation, binder);
        }
    }

    /// <summary>
    /// Delayed body of the install step; nothing in it runs until the async built from it starts,
    /// so any exception it throws happens inside the try-with built in jr.
    /// </summary>
    [Serializable]
    internal class jn : FSharpFunc<Unit, FSharpAsync<FSharpOption<LicenseKeyDto>>>
    {
        public string licenseKeyFile;

        public JsonResultDto<global::pd<string>> respJson;

        internal jn(string licenseKeyFile, JsonResultDto<global::pd<string>> respJson)
        {
            this.licenseKeyFile = licenseKeyFile;
            this.respJson = respJson;
        }

        public override FSharpAsync<FSharpOption<LicenseKeyDto>> Invoke(Unit unitVar)
        {
            // Convert.FromBase64String throws FormatException on text that is not valid base64,
            // which leaves the try-with in jq to handle it.
            byte[] licenseKeyBlob = Convert.FromBase64String(respJson.result.license_key_blob);
            // Verification happens before the save is set up, so a blob that fails decoding or
            // verification is never written to licenseKeyFile.
            LicenseKeyDto lkDto = decodeAndVerifyLicenseKey(licenseKeyBlob);
            // saveLicenseKey only builds the save computation here; the write happens when jm
            // binds it, ahead of jl.
            FSharpAsync<Unit> computation = saveLicenseKey(licenseKeyFile, licenseKeyBlob);
            FSharpFunc<Unit, FSharpAsync<FSharpOption<LicenseKeyDto>>> binder = new jl(lkDto);
            return AsyncPrimitives.MakeAsync(new jm(computation, binder));
        }
    }

    /// <summary>
    /// Async body that completes at once with the stored optional key DTO.
    /// </summary>
    [Serializable]
    internal class jo : FSharpFunc<AsyncActivation<FSharpOption<LicenseKeyDto>>, AsyncReturn>
    {
        public FSharpOption<LicenseKeyDto> value;

        internal jo(FSharpOption<LicenseKeyDto> value)
        {
            this.value = value;
        }

        public override AsyncReturn Invoke(AsyncActivation<FSharpOption<LicenseKeyDto>> ctxt)
        {
            return AsyncActivation<FSharpOption<LicenseKeyDto>>.Success(ctxt, value);
        }
    }

    /// <summary>
    /// Exception filter for TryWith: it returns Some for every exception, so no exception type is
    /// left to propagate, and the recovery workflow is whatever sq builds from the logger and the
    /// exception.
    /// </summary>
    [Serializable]
    internal class jp : FSharpFunc<Exception, FSharpOption<FSharpAsync<FSharpOption<LicenseKeyDto>>>>
    {
        public ILogger ml;

        internal jp(ILogger ml)
        {
            this.ml = ml;
        }

        public override FSharpOption<FSharpAsync<FSharpOption<LicenseKeyDto>>> Invoke(Exception x)
        {
            return FSharpOption<FSharpAsync<FSharpOption<LicenseKeyDto>>>.Some(LicenseApi.sq(ml, x));
        }
    }

    /// <summary>
    /// Wraps the delayed install computation so that a failure in any of its steps is routed to jp
    /// rather than escaping the workflow.
    /// </summary>
    [Serializable]
    internal class jq : FSharpFunc<AsyncActivation<FSharpOption<LicenseKeyDto>>, AsyncReturn>
    {
        public ILogger ml;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsync<FSharpOption<LicenseKeyDto>> computation;

        internal jq(ILogger ml, FSharpAsync<FSharpOption<LicenseKeyDto>> computation)
        {
            this.ml = ml;
            this.computation = computation;
        }

        public override AsyncReturn Invoke(AsyncActivation<FSharpOption<LicenseKeyDto>> ctxt)
        {
            return AsyncPrimitives.TryWith(ctxt, computation, new jp(ml));
        }
    }

    /// <summary>
    /// Entry closure for installing a key from a response: it captures the logger, target file and
    /// parsed response, and builds the protected install workflow when invoked with unit.
    /// </summary>
    [Serializable]
    internal class jr : FSharpFunc<Unit, FSharpAsync<FSharpOption<LicenseKeyDto>>>
    {
        public ILogger ml;

        public string licenseKeyFile;

        public JsonResultDto<global::pd<string>> respJson;

        internal jr(ILogger ml, string licenseKeyFile, JsonResultDto<global::pd<string>> respJson)
        {
            this.ml = ml;
            this.licenseKeyFile = licenseKeyFile;
            this.respJson = respJson;
        }

        public override FSharpAsync<FSharpOption<LicenseKeyDto>> Invoke(Unit unitVar)
        {
            // Delay keeps jn from running at construction time, which is what places the base64
            // decode, verification and save inside the try-with that follows.
            FSharpAsync<FSharpOption<LicenseKeyDto>> computation = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new jn(licenseKeyFile, respJson));
            return AsyncPrimitives.MakeAsync(new jq(ml, computation));
        }
    }

    /// <summary>
    /// Async body that completes at once with the Ok result built in ju.
    /// </summary>
    [Serializable]
    internal class js : FSharpFunc<AsyncActivation<FSharpResult<Unit, LicenseError>>, AsyncReturn>
    {
        public FSharpResult<Unit, LicenseError> value;

        internal js(FSharpResult<Unit, LicenseError> value)
        {
            this.value = value;
        }

        public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, LicenseError>> ctxt)
        {
            return AsyncActivation<FSharpResult<Unit, LicenseError>>.Success(ctxt, value);
        }
    }

    /// <summary>
    /// Async body that completes at once with the Error result built in ju.
    /// </summary>
    [Serializable]
    internal class jt : FSharpFunc<AsyncActivation<FSharpResult<Unit, LicenseError>>, AsyncReturn>
    {
        public FSharpResult<Unit, LicenseError> value;

        internal jt(FSharpResult<Unit, LicenseError> value)
        {
            this.value = value;
        }

        public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, LicenseError>> ctxt)
        {
            return AsyncActivation<FSharpResult<Unit, LicenseError>>.Success(ctxt, value);
        }
    }

    /// <summary>
    /// Binder that turns the optional key produced by the install step into a Result and updates
    /// the shared license state on success.
    /// </summary>
    [Serializable]
    internal class ju : FSharpFunc<FSharpOption<LicenseKeyDto>, FSharpAsync<FSharpResult<Unit, LicenseError>>>
    {
        public FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged;

        /// <summary>
        /// Reference cell shared with the code that created this closure; writing contents here
        /// changes the license that code sees.
        /// </summary>
        public FSharpRef<FSharpOption<License>> currentLicense;

        internal ju(FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged, FSharpRef<FSharpOption<License>> currentLicense)
        {
            this.onLicenseChanged = onLicenseChanged;
            this.currentLicense = currentLicense;
        }

        public override FSharpAsync<FSharpResult<Unit, LicenseError>> Invoke(FSharpOption<LicenseKeyDto> lkDto)
        {
            FSharpResult<Unit, LicenseError> fSharpResult;
            // An F# None option is represented as null, so this test chooses the Some branch.
            if (lkDto != null)
            {
                FSharpOption<LicenseKeyDto> obj = lkDto;
                LicenseKeyDto value = obj.Value;
                FSharpRef<FSharpOption<License>> currentLicense = this.currentLicense;
                License value2 = LicenseModule.ofDto(value);
                // The reference is updated before the callback runs, so onLicenseChanged receives
                // the new Some license and anything reading currentLicense during the callback
                // sees it too.
                currentLicense.contents = FSharpOption<License>.Some(value2);
                onLicenseChanged.Invoke(this.currentLicense.contents);
                fSharpResult = FSharpResult<Unit, LicenseError>.NewOk((Unit)null);
                return AsyncPrimitives.MakeAsync(new js(fSharpResult));
            }

            // None gives Error UnusableLicense and leaves currentLicense and onLicenseChanged
            // untouched.
            fSharpResult = FSharpResult<Unit, LicenseError>.NewError(LicenseError.UnusableLicense);
            return AsyncPrimitives.MakeAsync(new jt(fSharpResult));
        }
    }

    /// <summary>
    /// Binds the optional-key computation to the binder, so the Result only comes out after the
    /// install workflow finishes.
    /// </summary>
    [Serializable]
    internal class jv : FSharpFunc<AsyncActivation<FSharpResult<Unit, LicenseError>>, AsyncReturn>
    {
        public FSharpFunc<FSharpOption<LicenseKeyDto>, FSharpAsync<FSharpResult<Unit, LicenseError>>> binder;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public FSharpAsync<FSharpOption<LicenseKeyDto>> computation;

        internal jv(FSharpAsync<FSharpOption<LicenseKeyDto>> computation, FSharpFunc<FSharpOption<LicenseKeyDto>, FSharpAsync<FSharpResult<Unit, LicenseError>>> binder)
        {
            this.computation = computation;
            this.binder = binder;
        }

        public override AsyncReturn Invoke(AsyncActivation<FSharpResult<Unit, LicenseError>> ctxt)
        {
            return AsyncPrimitives.Bind(ctxt, computation, binder);
        }
    }

    [Serializable]
    internal partial class jw : FSharpFunc<ErrorDto, bool>
    {
        /// <summary>
        /// Predicate over ErrorDto; its Invoke is not part of this file.
        /// </summary>
        internal jw()
        {
        }
    }

    internal partial class jh : FSharpFunc<Unit, FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>>>
    {
        /// <summary>
        /// Stores the logger, callback, key file path and shared license reference for the load
        /// step, which runs when Invoke is called.
        /// </summary>
        internal jh(ILogger ml, FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged, string licenseKeyFile, FSharpRef<FSharpOption<License>> currentLicense)
        {
            this.ml = ml;
            this.onLicenseChanged = onLicenseChanged;
            this.licenseKeyFile = licenseKeyFile;
            this.currentLicense = currentLicense;
        }

        public override FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>> Invoke(Unit unitVar)
        {
            // The read result keeps a failure as an Exception value in a Result, so a file read
            // problem reaches jf as data rather than as a thrown exception.
            FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> source = tryReadLicenseKeyDto(ml, licenseKeyFile);
            FSharpFunc<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>, FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>>> binder = new jf(ml, onLicenseChanged, currentLicense);
            // jg and jf get the read computation and the captured state, and the final Result with
            // an optional License comes from them.
            return AsyncPrimitives.MakeAsync(new jg(source, binder));
        }
    }

    /// <summary>
    /// Entry closure for loading the stored license: invoking it with unit returns a delayed
    /// workflow, so the key file is read each time that workflow is started and not when this
    /// closure is made.
    /// </summary>
    [Serializable]
    internal class ji : FSharpFunc<Unit, FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>>>
    {
        public ILogger ml;

        public FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged;

        public string licenseKeyFile;

        public FSharpRef<FSharpOption<License>> currentLicense;

        internal ji(ILogger ml, FSharpFunc<FSharpOption<License>, Unit> onLicenseChanged, string licenseKeyFile, FSharpRef<FSharpOption<License>> currentLicense)
        {
            this.ml = ml;
            this.onLicenseChanged = onLicenseChanged;
            this.licenseKeyFile = licenseKeyFile;
            this.currentLicense = currentLicense;
        }

        public override FSharpAsync<FSharpResult<FSharpOption<License>, LicenseError>> Invoke(Unit unitVar0)
        {
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Delay(new jh(ml, onLicenseChanged, licenseKeyFile, currentLicense));
        }
    }
}
