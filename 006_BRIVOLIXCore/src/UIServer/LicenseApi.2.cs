/*
 * Builds F# async workflows, as chains of FSharpFunc objects, that write user credentials to a
 * file and read and verify a license key from a file. On the write side, OpenCredentialsFile opens
 * the target file and hands a StreamWriter to WriteCredentials, which writes the email line and
 * then binds to WritePassword for the password line before continuing with SaveOk. On the read
 * side, LoadLicenseKey fetches the workflow's ambient cancellation token and passes it to
 * ReadLicenseKeyWithToken. That function reads the key file's bytes, decodes them through
 * DecodeLicenseKey, and wraps the whole read in a try-with whose handler is HandleReadError. The
 * Bind classes and the Return classes are the small activation steps these chains are built from.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Extensions.Logging;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Remoting;

namespace BRIVOLIX.Core.UIServer {
  public static partial class LicenseApi {
    internal sealed partial class WritePassword<TError> : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>>
    {
        /// <summary>
        /// Runs after the email line has been written, using the writer, credentials and token that
        /// WriteCredentials passed to this object's constructor.
        /// </summary>
        public override FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>> Invoke(Microsoft.FSharp.Core.Unit unitVar)
        {
            // The password goes on its own line, so the file ends up with the email on the first
            // line and the password on the second; cancelling ct stops the pending write.
            FSharpAsync<Microsoft.FSharp.Core.Unit> writePassword = FSharpAsync.AwaitTask((writer.WriteLineAsync (creds.Password.AsMemory (), ct)));
            // Once the password is written, control passes to the shared
            // LicenseApi.SaveOk<TError>.su step, which produces the workflow's final result.
            FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>> next = LicenseApi.SaveOk<TError>.su;
            // BindSaveResult runs writePassword first and only then invokes next, which keeps the
            // two lines in order.
            return AsyncPrimitives.MakeAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>> (new LicenseApi.BindSaveResult<TError>(writePassword, next));
        }
    }
    /// <summary>
    /// Activation step that runs a unit-returning computation (the email write) and then hands
    /// control to the binder, which is the password step.
    /// </summary>
    [Serializable]
    internal sealed class BindAfterEmail<TError> : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>, Microsoft.FSharp.Control.AsyncReturn>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public  FSharpAsync<Microsoft.FSharp.Core.Unit> computation;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public  FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>> binder;
        [DebuggerNonUserCode]
        internal BindAfterEmail(FSharpAsync<Microsoft.FSharp.Core.Unit> computation, FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>> binder)
        {
            this.computation  = computation;
            this.binder = binder;
        }
        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<FSharpResult<Microsoft.FSharp.Core.Unit, TError>> ctxt)
        {
            // AsyncPrimitives.Bind starts computation under ctxt and calls binder with its unit
            // result; if computation throws or is cancelled, binder never runs.
            return AsyncPrimitives.Bind<FSharpResult<Microsoft.FSharp.Core.Unit, TError>, Microsoft.FSharp.Core.Unit> (ctxt, computation, binder);
        }
    }
    /// <summary>
    /// Writes the credentials through an already opened StreamWriter; the caller owns the writer
    /// and disposes it after this workflow ends.
    /// </summary>
    [Serializable]
    internal sealed class WriteCredentials<TError> : FSharpFunc<StreamWriter, FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>>
    {
        /// <summary>
        /// Captured from OpenCredentialsFile so that both line writes honour the same cancellation
        /// token.
        /// </summary>
        public  Credentials creds;
        public  CancellationToken ct;
        [DebuggerNonUserCode]
        internal WriteCredentials(Credentials creds, CancellationToken ct)
        {
            this.creds  = creds;
            this.ct = ct;
        }
        /// <summary>
        /// Builds the email-then-password chain; nothing is written until the returned async is
        /// started.
        /// </summary>
        public override FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>> Invoke(StreamWriter writer)
        {
            // The email is written first, as a single line ended by the writer's newline.
            FSharpAsync<Microsoft.FSharp.Core.Unit> writeEmail = FSharpAsync.AwaitTask((writer.WriteLineAsync (creds.Email.AsMemory (), ct)));
            // The password step receives the same writer, so both lines go into one stream in
            // order.
            FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>> next = new LicenseApi.WritePassword<TError>(creds, ct, writer);
            return AsyncPrimitives.MakeAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>> (new LicenseApi.BindAfterEmail<TError>(writeEmail, next));
        }
    }
    /// <summary>
    /// Opens the credentials file for a given cancellation token and runs the credential writes
    /// inside a using block.
    /// </summary>
    [Serializable]
    internal sealed class OpenCredentialsFile<TError> : FSharpFunc<CancellationToken, FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>>
    {
        public  string credsFile;
        public  Credentials creds;
        [DebuggerNonUserCode]
        internal OpenCredentialsFile(string credsFile, Credentials creds)
        {
            this.credsFile  = credsFile;
            this.creds = creds;
        }
        /// <summary>
        /// ct is the token of the running workflow; it is forwarded to every write.
        /// </summary>
        public override FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>> Invoke(CancellationToken ct)
        {
            // FileMode.Create truncates an existing file or creates a new one, so a save fully
            // replaces earlier contents instead of appending; an open failure throws here, before
            // any async step exists.
            Stream s = File.Open (this.credsFile, FileMode.Create, FileAccess.Write);
            // Using disposes the StreamWriter, which flushes the buffered lines and closes s,
            // after WriteCredentials finishes, fails or is cancelled; the text is encoded with
            // LicenseApi.fileEncoding.
            return ExtraTopLevelOperators.DefaultAsyncBuilder.Using<StreamWriter, FSharpResult<Microsoft.FSharp.Core.Unit, TError>> (new StreamWriter (s, LicenseApi.fileEncoding), new LicenseApi.WriteCredentials<TError>(creds, ct));
        }
    }
    /// <summary>
    /// Bind step that supplies a CancellationToken computation's result to a token-taking save
    /// function such as OpenCredentialsFile.
    /// </summary>
    [Serializable]
    internal sealed class BindCancellationForSave<TError> : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>, Microsoft.FSharp.Control.AsyncReturn>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public  FSharpAsync<CancellationToken> computation;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public  FSharpFunc<CancellationToken, FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>> binder;
        [DebuggerNonUserCode]
        internal BindCancellationForSave(FSharpAsync<CancellationToken> computation, FSharpFunc<CancellationToken, FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>> binder)
        {
            this.computation  = computation;
            this.binder = binder;
        }
        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<FSharpResult<Microsoft.FSharp.Core.Unit, TError>> ctxt)
        {
            // The binder is invoked only after computation produces the token, so the file is
            // opened only once the async is actually run.
            return AsyncPrimitives.Bind<FSharpResult<Microsoft.FSharp.Core.Unit, TError>, CancellationToken> (ctxt, computation, binder);
        }
    }
    [Serializable]
    internal sealed partial class SaveCredentials<TError> : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<FSharpResult<Microsoft.FSharp.Core.Unit, TError>>>
    {
        /// <summary>
        /// State captured for a credentials save: the logger, the target file path and the
        /// credentials to write.
        /// </summary>
        public  ILogger ml;
        public  string credsFile;
        public  Credentials creds;
        [DebuggerNonUserCode]
        internal SaveCredentials(ILogger ml, string credsFile, Credentials creds)
        {
            this.ml  = ml;
            this.credsFile = credsFile;
            this.creds = creds;
        }
    }
    /// <summary>
    /// Completes the activation with a precomputed decoded-key result, so the decode outcome can be
    /// returned as an async value.
    /// </summary>
    [Serializable]
    internal sealed class ReturnDecodedKey : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>, Microsoft.FSharp.Control.AsyncReturn>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public  FSharpResult<FSharpOption<LicenseKeyDto>, Exception> value;
        [DebuggerNonUserCode]
        internal ReturnDecodedKey(FSharpResult<FSharpOption<LicenseKeyDto>, Exception> value)
        {
            this.value = value;
        }
        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> ctxt)
        {
            return Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>.Success (ctxt, value);
        }
    }
    /// <summary>
    /// Turns the raw key file bytes into an Ok result holding Some decoded key.
    /// </summary>
    [Serializable]
    internal sealed class DecodeLicenseKey : FSharpFunc<byte[], FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>>
    {
        [DebuggerNonUserCode]
        internal DecodeLicenseKey()
        {
        }
        public override FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> Invoke(byte[] lkData)
        {
            // decodeAndVerifyLicenseKey runs synchronously here; its result is always wrapped as
            // Ok(Some …), so this function itself never produces None or Error, and any exception
            // from decoding propagates out of Invoke.
            FSharpResult<FSharpOption<LicenseKeyDto>, Exception> result = FSharpResult<FSharpOption<LicenseKeyDto>, Exception>.NewOk (FSharpOption<LicenseKeyDto>.Some (LicenseApi.decodeAndVerifyLicenseKey (lkData)));
            return AsyncPrimitives.MakeAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> (new LicenseApi.ReturnDecodedKey(result));
        }
        /// <summary>
        /// Holds no state, so one shared instance serves every read.
        /// </summary>
        internal static readonly LicenseApi.DecodeLicenseKey Instance = new LicenseApi.DecodeLicenseKey();
    }
    /// <summary>
    /// Reads the license key file with the captured token and feeds its bytes to DecodeLicenseKey.
    /// </summary>
    [Serializable]
    internal sealed class ReadLicenseKeyFile : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>>
    {
        public  string licenseKeyFile;
        public  CancellationToken ct;
        [DebuggerNonUserCode]
        internal ReadLicenseKeyFile(string licenseKeyFile, CancellationToken ct)
        {
            this.licenseKeyFile  = licenseKeyFile;
            this.ct = ct;
        }
        public override FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> Invoke(Microsoft.FSharp.Core.Unit unitVar)
        {
            // ReadAllBytesAsync starts only when this delayed body runs; the builder, that read
            // task and the decoder are passed to YoLo.__n04b475371fcabd8c7d87987a.
            return YoLo.__n04b475371fcabd8c7d87987a<byte[], FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> (ExtraTopLevelOperators.DefaultAsyncBuilder, File.ReadAllBytesAsync (licenseKeyFile, ct), LicenseApi.DecodeLicenseKey.Instance);
        }
    }
    /// <summary>
    /// Activation step that completes immediately with a stored license-key result.
    /// </summary>
    [Serializable]
    internal sealed class ReturnKeyResult : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>, Microsoft.FSharp.Control.AsyncReturn>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public  FSharpResult<FSharpOption<LicenseKeyDto>, Exception> value;
        [DebuggerNonUserCode]
        internal ReturnKeyResult(FSharpResult<FSharpOption<LicenseKeyDto>, Exception> value)
        {
            this.value = value;
        }
        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> ctxt)
        {
            return Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>.Success (ctxt, value);
        }
    }
    /// <summary>
    /// Same behaviour as ReturnKeyResult: succeeds at once with the stored value.
    /// </summary>
    [Serializable]
    internal sealed class ReturnKeyResultAlt : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>, Microsoft.FSharp.Control.AsyncReturn>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public  FSharpResult<FSharpOption<LicenseKeyDto>, Exception> value;
        [DebuggerNonUserCode]
        internal ReturnKeyResultAlt(FSharpResult<FSharpOption<LicenseKeyDto>, Exception> value)
        {
            this.value = value;
        }
        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> ctxt)
        {
            return Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>.Success (ctxt, value);
        }
    }
    /// <summary>
    /// Exception handler for the license key read, paired with TryReadLicenseKey.
    /// </summary>
    [Serializable]
    internal sealed class HandleReadError : FSharpFunc<Exception, FSharpOption<FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>>>
    {
        public  ILogger ml;
        [DebuggerNonUserCode]
        internal HandleReadError(ILogger ml)
        {
            this.ml = ml;
        }
        /// <summary>
        /// Always returns Some, so every exception from the read or decode is handled, none is
        /// rethrown, and the workflow continues with the async from LicenseApi.so built from the
        /// logger and exception.
        /// </summary>
        public override FSharpOption<FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>> Invoke(Exception x)
        {
            return FSharpOption<FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>>.Some (LicenseApi.so (ml, x));
        }
    }
    /// <summary>
    /// Runs the delayed read inside a try-with so failures go to HandleReadError instead of
    /// escaping to the caller.
    /// </summary>
    [Serializable]
    internal sealed class TryReadLicenseKey : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>, Microsoft.FSharp.Control.AsyncReturn>
    {
        public  ILogger ml;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public  FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> computation;
        [DebuggerNonUserCode]
        internal TryReadLicenseKey(ILogger ml, FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> computation)
        {
            this.ml  = ml;
            this.computation = computation;
        }
        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> ctxt)
        {
            // TryWith catches exceptions raised while computation runs under ctxt and continues
            // with the handler's async.
            return AsyncPrimitives.TryWith<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> (ctxt, computation, new LicenseApi.HandleReadError(ml));
        }
    }
    /// <summary>
    /// Given the workflow's cancellation token, builds the guarded read of licenseKeyFile.
    /// </summary>
    [Serializable]
    internal sealed class ReadLicenseKeyWithToken : FSharpFunc<CancellationToken, FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>>
    {
        public  ILogger ml;
        public  string licenseKeyFile;
        [DebuggerNonUserCode]
        internal ReadLicenseKeyWithToken(ILogger ml, string licenseKeyFile)
        {
            this.ml  = ml;
            this.licenseKeyFile = licenseKeyFile;
        }
        public override FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> Invoke(CancellationToken ct)
        {
            // Delay defers the file read until the async runs, so exceptions from starting the
            // read arise inside the try-with rather than while the workflow is being built.
            FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> readKey = ExtraTopLevelOperators.DefaultAsyncBuilder.Delay<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> (new LicenseApi.ReadLicenseKeyFile(licenseKeyFile, ct));
            // Wrapping readKey in TryReadLicenseKey is what routes read and decode failures to
            // HandleReadError.
            return AsyncPrimitives.MakeAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> (new LicenseApi.TryReadLicenseKey(ml, readKey));
        }
    }
    /// <summary>
    /// Bind step that supplies a CancellationToken to a token-taking key-read function such as
    /// ReadLicenseKeyWithToken.
    /// </summary>
    [Serializable]
    internal sealed class BindCancellationForRead : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>, Microsoft.FSharp.Control.AsyncReturn>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public  FSharpAsync<CancellationToken> computation;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public  FSharpFunc<CancellationToken, FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>> binder;
        [DebuggerNonUserCode]
        internal BindCancellationForRead(FSharpAsync<CancellationToken> computation, FSharpFunc<CancellationToken, FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>> binder)
        {
            this.computation  = computation;
            this.binder = binder;
        }
        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> ctxt)
        {
            return AsyncPrimitives.Bind<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>, CancellationToken> (ctxt, computation, binder);
        }
    }
    /// <summary>
    /// Entry point for loading the license key: gets the ambient token, then performs the guarded
    /// read.
    /// </summary>
    [Serializable]
    internal sealed class LoadLicenseKey : FSharpFunc<Microsoft.FSharp.Core.Unit, FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>>
    {
        public  ILogger ml;
        public  string licenseKeyFile;
        [DebuggerNonUserCode]
        internal LoadLicenseKey(ILogger ml, string licenseKeyFile)
        {
            this.ml  = ml;
            this.licenseKeyFile = licenseKeyFile;
        }
        public override FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> Invoke(Microsoft.FSharp.Core.Unit unitVar)
        {
            // FSharpAsync.CancellationToken yields the token of whatever starts this async, so the
            // file read is cancelled along with its caller.
            FSharpAsync<CancellationToken> getToken = FSharpAsync.CancellationToken;
            FSharpFunc<CancellationToken, FSharpAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>>> readWithToken = new LicenseApi.ReadLicenseKeyWithToken(ml, licenseKeyFile);
            // Binding the token first means the read only starts after the token is known.
            return AsyncPrimitives.MakeAsync<FSharpResult<FSharpOption<LicenseKeyDto>, Exception>> (new LicenseApi.BindCancellationForRead(getToken, readWithToken));
        }
    }
    /// <summary>
    /// Activation step that completes successfully with unit.
    /// </summary>
    [Serializable]
    internal sealed class ReturnUnit : FSharpFunc<Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Control.AsyncReturn>
    {
        [DebuggerNonUserCode]
        internal ReturnUnit()
        {
        }
        public override Microsoft.FSharp.Control.AsyncReturn Invoke(Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit> ctxt)
        {
            // Unit is passed as null here, because F# represents its single unit value that way.
            return Microsoft.FSharp.Control.AsyncActivation<Microsoft.FSharp.Core.Unit>.Success (ctxt, null);
        }
        /// <summary>
        /// Holds no state, so one shared instance is reused.
        /// </summary>
        internal static readonly LicenseApi.ReturnUnit Instance = new LicenseApi.ReturnUnit();
    }
  }
}
