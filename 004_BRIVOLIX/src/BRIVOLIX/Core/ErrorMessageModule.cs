/*
 * Turns an ErrorMessage union value into text for the user, and converts an ErrorMessage over one
 * source type into one over another. Both functions switch on the union's Tag and cast the value
 * to the matching case class to read its fields, so the tag numbers and case classes must stay in
 * step with the ErrorMessage definition. toUserString fills FSharp.Core printf-style formats with
 * the case's fields. mapError rebuilds each case and applies the mapping only to the optional
 * source carried by the Unknown case. The two functions share no state and can be called in any
 * order.
 */
using System;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core;

namespace BRIVOLIX.Core
{
    /// <summary>
    /// Marks the static class as an F# module, so F# code sees toUserString and mapError as module
    /// functions.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class ErrorMessageModule
    {
        /// <summary>
        /// Returns one message per case. Cases that carry data splice it into a format string, and
        /// cases without data return fixed text. The type parameter matters only for the Unknown
        /// case, whose source value is shown through ToString.
        /// </summary>
        public static string toUserString<a>(ErrorMessage<a> e)
        {
            // Tag identifies the union case, and each branch casts through object to the case
            // class whose fields it reads.
            switch (e.Tag)
            {
                case 0:
                // Any tag not listed below shares the tag 0 branch and is read as an
                // AudioFileNotFound.
                default:
                    {
                        var filePath = ((ErrorMessage<a>.AudioFileNotFound)(object)e)._filePath;
                        // PrintFormatToStringThen builds a one-argument function from the format,
                        // and invoking it fills %s. For example, path song.wav gives Audio file
                        // could not be located from 'song.wav'.
                        return Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<Microsoft.FSharp.Core.FSharpFunc<string, string>>(
                            new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>("Audio file could not be located from '%s'")
                        ).Invoke(filePath);
                    }
                case 1:
                    {
                        // Same shape as the audio file case, with only the wording changed.
                        var filePath = ((ErrorMessage<a>.ProjectFileNotFound)(object)e)._filePath;
                        return Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<Microsoft.FSharp.Core.FSharpFunc<string, string>>(
                            new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>("Project file could not be loaded from '%s'")
                        ).Invoke(filePath);
                    }
                case 2:
                    {
                        // The parser's detail text goes on its own line after Details:, so
                        // multi-line parser output stays readable.
                        var parseError = ((ErrorMessage<a>.UnparsableProjectFile)(object)e)._parseError;
                        return Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<Microsoft.FSharp.Core.FSharpFunc<string, string>>(
                            new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>("Project file could not be parsed.\nDetails: %s")
                        ).Invoke(parseError);
                    }
                case 3:
                    {
                        var errMsg = ((ErrorMessage<a>.InvalidProjectFile)(object)e)._errMsg;
                        return Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<Microsoft.FSharp.Core.FSharpFunc<string, string>>(
                            new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>("Project file had an invalid structure.\nDetails: %s")
                        ).Invoke(errMsg);
                    }
                case 4:
                    {
                        var lastKnownName = ((ErrorMessage<a>.AudioDeviceNotFound)(object)e)._lastKnownName;
                        var deviceId = ((ErrorMessage<a>.AudioDeviceNotFound)(object)e)._deviceId;
                        // lastKnownName is an F# option in which null means None, so a missing
                        // name is shown as (Unknown).
                        var deviceName = lastKnownName != null ? lastKnownName.Value : "(Unknown)";
                        // InvokeFast applies the two-argument curried formatter in one call, name
                        // first and then id. With no known name and id dev7, the text ends with
                        // Device name: (Unknown), then Device id: dev7 and a trailing newline.
                        return Microsoft.FSharp.Core.FSharpFunc<string, string>.InvokeFast(
                            Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, string>>>(
                                new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, System.Tuple<string, string>>("Audio device not found. A default device will be selected.\nDevice name: %s\nDevice id: %s\n")
                            ), deviceName, deviceId);
                    }
                case 5:
                    {
                        // The renderer id is shown in parentheses after the fixed sentence.
                        var rendererId = ((ErrorMessage<a>.AudioRendererNotFound)(object)e)._rendererId;
                        return Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<Microsoft.FSharp.Core.FSharpFunc<string, string>>(
                            new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>("Audio renderer not found (id: %s)")
                        ).Invoke(rendererId);
                    }
                case 6:
                    {
                        var exn = ((ErrorMessage<a>.AudioDeviceInitializationException)(object)e)._exn;
                        // Only the exception's Message is shown, placed directly after the colon,
                        // with no stack trace or inner exception.
                        return Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<Microsoft.FSharp.Core.FSharpFunc<string, string>>(
                            new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, string>, Microsoft.FSharp.Core.Unit, string, string, string>("There was an error while initializing the audio device.\nException message:%s")
                        ).Invoke(exn.Message);
                    }
                // Tags 7 to 12 carry no data, so each returns fixed text without formatting.
                case 7:
                    return "Could not load credentials.";
                case 8:
                    return "Incorrect username or password.";
                case 9:
                    return "Could not load account info (app-vendor.example did not behave as expected).";
                case 10:
                    return "License is either not compatible with this version of BRIVOLIX, or is corrupted. You may need to update BRIVOLIX to a newer version from https://app-vendor.example/.";
                case 11:
                    return "License is not valid (it may be expired). You may need to renew it at https://app-vendor.example/.";
                case 12:
                    return "Please sign in before activating your license";
                case 13:
                    {
                        var accountEmail = ((ErrorMessage<a>.NoLicensePurchased)(object)e)._accountEmail;
                        // The format object is built with the email already in its argument array,
                        // so formatting yields the string directly with no further Invoke.
                        return Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<string>(
                            new Microsoft.FSharp.Core.PrintfFormat<string, Microsoft.FSharp.Core.Unit, string, string, string>("This account (%s%P()) has no eligible BRIVOLIX license. You can purchase one at https://app-vendor.example/store.", new object[] { accountEmail }, (System.Type[])null)
                        );
                    }
                case 14:
                    {
                        var uMsg = ((ErrorMessage<a>.Unknown)(object)e)._msg;
                        var uSrc = ((ErrorMessage<a>.Unknown)(object)e)._src;
                        // A null _src means None, so the message is returned alone. Otherwise the
                        // source's ToString is appended on a new line after Exception details:.
                        if (uSrc != null)
                        {
                            return Microsoft.FSharp.Core.FSharpFunc<string, string>.InvokeFast(
                                Microsoft.FSharp.Core.PrintfModule.PrintFormatToStringThen<Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, string>>>(
                                    new Microsoft.FSharp.Core.PrintfFormat<Microsoft.FSharp.Core.FSharpFunc<string, Microsoft.FSharp.Core.FSharpFunc<string, string>>, Microsoft.FSharp.Core.Unit, string, string, System.Tuple<string, string>>(
                                        "%s\nException details: %s"
                                    )
                                ), uMsg, uSrc.Value.ToString()
                            );
                        }
                        else
                        {
                            return uMsg;
                        }
                    }
            }
        }

        /// <summary>
        /// Marks mapError as curried in two groups of one argument, so F# callers can partially
        /// apply it with only the mapping and reuse the result across many errors.
        /// </summary>
        [CompilationArgumentCounts(new[] { 1, 1 })]
        public static ErrorMessage<b> mapError<a, b>(FSharpFunc<a, b> mapping, ErrorMessage<a> errorMessage)
        {
            // Every case except Unknown carries no value of type a, so its fields are copied
            // unchanged into a new ErrorMessage over type b. Any tag not listed falls into the tag
            // 0 branch.
            switch (errorMessage.Tag)
            {
                case 0:
                default:
                    {
                        var filePath = ((ErrorMessage<a>.AudioFileNotFound)(object)errorMessage)._filePath;
                        return ErrorMessage<b>.NewAudioFileNotFound(filePath);
                    }
                case 1:
                    {
                        var filePath = ((ErrorMessage<a>.ProjectFileNotFound)(object)errorMessage)._filePath;
                        return ErrorMessage<b>.NewProjectFileNotFound(filePath);
                    }
                case 2:
                    {
                        var parseError = ((ErrorMessage<a>.UnparsableProjectFile)(object)errorMessage)._parseError;
                        return ErrorMessage<b>.NewUnparsableProjectFile(parseError);
                    }
                case 3:
                    {
                        var errMsg = ((ErrorMessage<a>.InvalidProjectFile)(object)errorMessage)._errMsg;
                        return ErrorMessage<b>.NewInvalidProjectFile(errMsg);
                    }
                case 4:
                    {
                        var lastKnownName = ((ErrorMessage<a>.AudioDeviceNotFound)(object)errorMessage)._lastKnownName;
                        var deviceId = ((ErrorMessage<a>.AudioDeviceNotFound)(object)errorMessage)._deviceId;
                        // The constructor takes the id before the name, which is the reverse of
                        // the order in which the fields are read above.
                        return ErrorMessage<b>.NewAudioDeviceNotFound(deviceId, lastKnownName);
                    }
                case 5:
                    {
                        var rendererId = ((ErrorMessage<a>.AudioRendererNotFound)(object)errorMessage)._rendererId;
                        return ErrorMessage<b>.NewAudioRendererNotFound(rendererId);
                    }
                case 6:
                    {
                        var exn = ((ErrorMessage<a>.AudioDeviceInitializationException)(object)errorMessage)._exn;
                        return ErrorMessage<b>.NewAudioDeviceInitializationException(exn);
                    }
                case 7:
                    // Data-free cases return the target type's shared case value instead of
                    // creating a new one.
                    return ErrorMessage<b>.SignInCouldNotLoadCreds;
                case 8:
                    return ErrorMessage<b>.SignInWrongCreds;
                case 9:
                    return ErrorMessage<b>.SignInCouldNotGetAccountInfo;
                case 10:
                    return ErrorMessage<b>.LicenseUnusuableLicense;
                case 11:
                    return ErrorMessage<b>.LicenseExpiredLicense;
                case 12:
                    return ErrorMessage<b>.LicenseNotSignedIn;
                // The account email is carried over as is, so toUserString still shows it after
                // mapping.
                case 13: 
                    {
                        var accountEmail = ((ErrorMessage<a>.NoLicensePurchased)(object)errorMessage)._accountEmail;
                        return ErrorMessage<b>.NewNoLicensePurchased(accountEmail);
                    }
                case 14:
                    {
                        var uMsg = ((ErrorMessage<a>.Unknown)(object)errorMessage)._msg;
                        var uSrc = ((ErrorMessage<a>.Unknown)(object)errorMessage)._src;
                        // The mapping runs only when a source is present, and at most once per
                        // call. For example, Unknown("boom", Some 42) with a mapping to string
                        // gives Unknown("boom", Some "42"), while Unknown("boom", None) never
                        // calls the mapping.
                        if (uSrc == null)
                        {
                            return ErrorMessage<b>.NewUnknown(uMsg, null);
                        }
                        else
                        {
                            // The mapped value is wrapped in a new Some of type b, and the message
                            // text is kept as is.
                            return ErrorMessage<b>.NewUnknown(uMsg, FSharpOption<b>.Some(mapping.Invoke(uSrc.Value)));
                        }
                    }
            }
        }
    }
}
