/*
 * Gives ErrorMessage values a structural hash and two structural equality checks, one taking a
 * supplied comparer and one using F#'s own generic equality. Each method switches on the case tag
 * and reads only that case's fields: strings by ordinal value, option and exception fields through
 * F#'s generic hashing or equality. The hash starts from the tag and mixes in the same fields the
 * equality checks compare. Both equality methods expect the two values to share a tag already, and
 * they report true for any tag they do not list.
 */
using System;
using BRIVOLIX.Core;

namespace Constants
{
    internal static class ErrorMessageComparers
    {
        /// <summary>
        /// Mixes each field into a running hash as seed + (fieldHash + (hash &lt;&lt; 6) + (hash
        /// &gt;&gt; 2)), starting from the tag, so cases with the same field text still hash apart.
        /// Strings use their own GetHashCode rather than comp, and a null string counts as 0.
        /// </summary>
        internal static int ComputeErrorMessageHash<TErr>(System.Collections.IEqualityComparer comp, ErrorMessage<TErr> @this, Microsoft.FSharp.Core.Unit unitVar)
        {
            int hash = 0;

            switch (@this.Tag)
            {
                // Only the file path is mixed in.
                case 0:
                    {
                        ErrorMessage<TErr>.AudioFileNotFound audioFileNotFound = @this as ErrorMessage<TErr>.AudioFileNotFound;

                        hash = 0;
                        // Worked number: a null path leaves textHash at 0 and hash at 0, so the
                        // result is the seed itself, -1640531527.
                        int seed = -1640531527;
                        string text = audioFileNotFound._filePath;

                        int textHash;

                        if (text == null)
                        {
                            textHash = 0;
                        }
                        else
                        {
                            // string.GetHashCode is randomized per process on .NET Core, so these
                            // hashes are not stable across runs.
                            textHash = text.GetHashCode();
                        }

                        // For tag 0 both shifts of 0 are 0, so the tag adds nothing and only the
                        // path tells two values apart.
                        hash = seed + (textHash + ((hash << 6) + (hash >> 2)));
                        return hash;
                    }
                case 1:
                    {
                        ErrorMessage<TErr>.ProjectFileNotFound projectFileNotFound = @this as ErrorMessage<TErr>.ProjectFileNotFound;

                        hash = 1;
                        int seed = -1640531527;
                        string text = projectFileNotFound._filePath;

                        int textHash;

                        if (text == null)
                        {
                            textHash = 0;
                        }
                        else
                        {
                            textHash = text.GetHashCode();
                        }

                        // With tag 1 the shifts add 64 + 0, so a null path hashes to -1640531527 +
                        // 64 = -1640531463, apart from case 0's -1640531527.
                        hash = seed + (textHash + ((hash << 6) + (hash >> 2)));
                        return hash;
                    }
                case 2:
                    {
                        ErrorMessage<TErr>.UnparsableProjectFile unparsableProjectFile = @this as ErrorMessage<TErr>.UnparsableProjectFile;

                        hash = 2;
                        int seed = -1640531527;
                        string text = unparsableProjectFile._parseError;

                        int textHash;

                        if (text == null)
                        {
                            textHash = 0;
                        }
                        else
                        {
                            textHash = text.GetHashCode();
                        }

                        // Tag 2 adds (2 << 6) + (2 >> 2) = 128 + 0 = 128 to the parse-error hash
                        // before the seed.
                        hash = seed + (textHash + ((hash << 6) + (hash >> 2)));
                        return hash;
                    }
                case 3:
                    {
                        ErrorMessage<TErr>.InvalidProjectFile invalidProjectFile = @this as ErrorMessage<TErr>.InvalidProjectFile;

                        hash = 3;
                        int seed = -1640531527;
                        string text = invalidProjectFile._errMsg;

                        int textHash;

                        if (text == null)
                        {
                            textHash = 0;
                        }
                        else
                        {
                            textHash = text.GetHashCode();
                        }

                        // Tag 3 adds 192 + 0 = 192, so case 2 and case 3 carrying the same message
                        // text hash 64 apart.
                        hash = seed + (textHash + ((hash << 6) + (hash >> 2)));
                        return hash;
                    }
                case 4:
                    {
                        ErrorMessage<TErr>.AudioDeviceNotFound audioDeviceNotFound = @this as ErrorMessage<TErr>.AudioDeviceNotFound;

                        hash = 4;
                        // Two fields are mixed in: first the optional last known name through
                        // comp, on top of 4 << 6 plus 4 >> 2 = 257, then the device id. Swapping
                        // that order would change every hash for this case.
                        hash = -1640531527 + (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Microsoft.FSharp.Core.FSharpOption<string>>(comp, audioDeviceNotFound._lastKnownName) + ((hash << 6) + (hash >> 2)));
                        int seed = -1640531527;
                        string text = audioDeviceNotFound._deviceId;

                        int textHash;

                        if (text == null)
                        {
                            textHash = 0;
                        }
                        else
                        {
                            textHash = text.GetHashCode();
                        }

                        // The device id is mixed into the hash left by the name step, not into the
                        // bare tag, so both fields feed the shifts.
                        hash = seed + (textHash + ((hash << 6) + (hash >> 2)));
                        return hash;
                    }
                case 5:
                    {
                        ErrorMessage<TErr>.AudioRendererNotFound audioRendererNotFound = @this as ErrorMessage<TErr>.AudioRendererNotFound;

                        hash = 5;
                        int seed = -1640531527;
                        string text = audioRendererNotFound._rendererId;

                        int textHash;

                        if (text == null)
                        {
                            textHash = 0;
                        }
                        else
                        {
                            textHash = text.GetHashCode();
                        }

                        // Tag 5 adds (5 << 6) + (5 >> 2) = 320 + 1 = 321 to the renderer id hash.
                        hash = seed + (textHash + ((hash << 6) + (hash >> 2)));
                        return hash;
                    }
                case 6:
                    {
                        ErrorMessage<TErr>.AudioDeviceInitializationException initializationException = @this as ErrorMessage<TErr>.AudioDeviceInitializationException;

                        hash = 6;
                        // Only the exception is mixed in, hashed through F#'s generic hashing with
                        // comp, on top of 384 + 1 = 385 from tag 6.
                        hash = -1640531527 + (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<System.Exception>(comp, initializationException._exn) + ((hash << 6) + (hash >> 2)));
                        return hash;
                    }
                case 13:
                    {
                        ErrorMessage<TErr>.NoLicensePurchased noLicensePurchased = @this as ErrorMessage<TErr>.NoLicensePurchased;

                        hash = 13;
                        int seed = -1640531527;
                        string text = noLicensePurchased._accountEmail;

                        int textHash;

                        if (text == null)
                        {
                            textHash = 0;
                        }
                        else
                        {
                            textHash = text.GetHashCode();
                        }

                        // Tag 13 adds (13 << 6) + (13 >> 2) = 832 + 3 = 835 to the account email
                        // hash.
                        hash = seed + (textHash + ((hash << 6) + (hash >> 2)));
                        return hash;
                    }
                case 14:
                    {
                        ErrorMessage<TErr>.Unknown unknown = @this as ErrorMessage<TErr>.Unknown;

                        hash = 14;
                        // The optional source goes first, through comp, on top of 896 + 3 = 899
                        // from tag 14; the message is mixed second with its own GetHashCode.
                        hash = -1640531527 + (Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Microsoft.FSharp.Core.FSharpOption<TErr>>(comp, unknown._src) + ((hash << 6) + (hash >> 2)));
                        int seed = -1640531527;
                        string text = unknown._msg;

                        int textHash;

                        if (text == null)
                        {
                            textHash = 0;
                        }
                        else
                        {
                            textHash = text.GetHashCode();
                        }

                        hash = seed + (textHash + ((hash << 6) + (hash >> 2)));
                        return hash;
                    }
            }

            // Any tag not listed above hashes to _tag alone, so two values of such a case always
            // get the same hash.
            return @this._tag;
        }

        /// <summary>
        /// Compares two values that must already share a tag. that is cast to this value's case
        /// with as, so a value of another case would be null there and the field read would throw
        /// NullReferenceException. Strings compare ordinally with string.Equals, where null equals
        /// null.
        /// </summary>
        internal static bool AreErrorMessagesEqual<TErr>(ErrorMessage<TErr> @this, ErrorMessage<TErr> that, System.Collections.IEqualityComparer comp, Microsoft.FSharp.Core.Unit unitVar)
        {
            switch (@this.Tag)
            {
                case 0:
                    {
                        ErrorMessage<TErr>.AudioFileNotFound left = @this as ErrorMessage<TErr>.AudioFileNotFound;

                        ErrorMessage<TErr>.AudioFileNotFound right = that as ErrorMessage<TErr>.AudioFileNotFound;

                        // Ordinal and case-sensitive: paths that differ only in letter case count
                        // as different.
                        return string.Equals(left._filePath, right._filePath);
                    }
                case 1:
                    {
                        ErrorMessage<TErr>.ProjectFileNotFound left = @this as ErrorMessage<TErr>.ProjectFileNotFound;

                        ErrorMessage<TErr>.ProjectFileNotFound right = that as ErrorMessage<TErr>.ProjectFileNotFound;

                        return string.Equals(left._filePath, right._filePath);
                    }
                case 2:
                    {
                        ErrorMessage<TErr>.UnparsableProjectFile left = @this as ErrorMessage<TErr>.UnparsableProjectFile;

                        ErrorMessage<TErr>.UnparsableProjectFile right = that as ErrorMessage<TErr>.UnparsableProjectFile;

                        return string.Equals(left._parseError, right._parseError);
                    }
                case 3:
                    {
                        ErrorMessage<TErr>.InvalidProjectFile left = @this as ErrorMessage<TErr>.InvalidProjectFile;

                        ErrorMessage<TErr>.InvalidProjectFile right = that as ErrorMessage<TErr>.InvalidProjectFile;

                        return string.Equals(left._errMsg, right._errMsg);
                    }
                case 4:
                    {
                        ErrorMessage<TErr>.AudioDeviceNotFound left = @this as ErrorMessage<TErr>.AudioDeviceNotFound;

                        ErrorMessage<TErr>.AudioDeviceNotFound right = that as ErrorMessage<TErr>.AudioDeviceNotFound;

                        // The device id is checked first, and the optional name is compared
                        // through comp only when the ids match.
                        if (string.Equals(left._deviceId, right._deviceId))
                        {
                            return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Microsoft.FSharp.Core.FSharpOption<string>>(comp, left._lastKnownName, right._lastKnownName);
                        }

                        return false;
                    }
                case 5:
                    {
                        ErrorMessage<TErr>.AudioRendererNotFound left = @this as ErrorMessage<TErr>.AudioRendererNotFound;

                        ErrorMessage<TErr>.AudioRendererNotFound right = that as ErrorMessage<TErr>.AudioRendererNotFound;

                        return string.Equals(left._rendererId, right._rendererId);
                    }
                case 6:
                    {
                        ErrorMessage<TErr>.AudioDeviceInitializationException left = @this as ErrorMessage<TErr>.AudioDeviceInitializationException;

                        ErrorMessage<TErr>.AudioDeviceInitializationException right = that as ErrorMessage<TErr>.AudioDeviceInitializationException;

                        // The exceptions are compared only through F#'s generic equality with
                        // comp.
                        return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<System.Exception>(comp, left._exn, right._exn);
                    }
                case 13:
                    {
                        ErrorMessage<TErr>.NoLicensePurchased left = @this as ErrorMessage<TErr>.NoLicensePurchased;

                        ErrorMessage<TErr>.NoLicensePurchased right = that as ErrorMessage<TErr>.NoLicensePurchased;

                        return string.Equals(left._accountEmail, right._accountEmail);
                    }
                case 14:
                    {
                        ErrorMessage<TErr>.Unknown left = @this as ErrorMessage<TErr>.Unknown;

                        ErrorMessage<TErr>.Unknown right = that as ErrorMessage<TErr>.Unknown;

                        // The message is compared first; a differing message returns false without
                        // reading the optional source.
                        if (string.Equals(left._msg, right._msg))
                        {
                            return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Microsoft.FSharp.Core.FSharpOption<TErr>>(comp, left._src, right._src);
                        }

                        return false;
                    }
            }

            // Any tag not listed counts as equal once the tags match, with no field read.
            return true;
        }

        /// <summary>
        /// Same case-by-case comparison as AreErrorMessagesEqual, with the same same-tag
        /// precondition. Option and exception fields go through GenericEqualityERIntrinsic, F#'s
        /// generic equality in its equivalence-relation form, with no outside comparer.
        /// </summary>
        internal static bool AreErrorMessagesEqualWithoutComparer<TErr>(ErrorMessage<TErr> @this, ErrorMessage<TErr> obj, Microsoft.FSharp.Core.Unit unitVar)
        {
            switch (@this.Tag)
            {
                case 0:
                    {
                        ErrorMessage<TErr>.AudioFileNotFound left = @this as ErrorMessage<TErr>.AudioFileNotFound;

                        ErrorMessage<TErr>.AudioFileNotFound right = obj as ErrorMessage<TErr>.AudioFileNotFound;

                        return string.Equals(left._filePath, right._filePath);
                    }
                case 1:
                    {
                        ErrorMessage<TErr>.ProjectFileNotFound left = @this as ErrorMessage<TErr>.ProjectFileNotFound;

                        ErrorMessage<TErr>.ProjectFileNotFound right = obj as ErrorMessage<TErr>.ProjectFileNotFound;

                        return string.Equals(left._filePath, right._filePath);
                    }
                case 2:
                    {
                        ErrorMessage<TErr>.UnparsableProjectFile left = @this as ErrorMessage<TErr>.UnparsableProjectFile;

                        ErrorMessage<TErr>.UnparsableProjectFile right = obj as ErrorMessage<TErr>.UnparsableProjectFile;

                        return string.Equals(left._parseError, right._parseError);
                    }
                case 3:
                    {
                        ErrorMessage<TErr>.InvalidProjectFile left = @this as ErrorMessage<TErr>.InvalidProjectFile;

                        ErrorMessage<TErr>.InvalidProjectFile right = obj as ErrorMessage<TErr>.InvalidProjectFile;

                        return string.Equals(left._errMsg, right._errMsg);
                    }
                case 4:
                    {
                        ErrorMessage<TErr>.AudioDeviceNotFound left = @this as ErrorMessage<TErr>.AudioDeviceNotFound;

                        ErrorMessage<TErr>.AudioDeviceNotFound right = obj as ErrorMessage<TErr>.AudioDeviceNotFound;

                        if (string.Equals(left._deviceId, right._deviceId))
                        {
                            // Two None values are equal; Some values compare by their strings.
                            return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Microsoft.FSharp.Core.FSharpOption<string>>(left._lastKnownName, right._lastKnownName);
                        }

                        return false;
                    }
                case 5:
                    {
                        ErrorMessage<TErr>.AudioRendererNotFound left = @this as ErrorMessage<TErr>.AudioRendererNotFound;

                        ErrorMessage<TErr>.AudioRendererNotFound right = obj as ErrorMessage<TErr>.AudioRendererNotFound;

                        return string.Equals(left._rendererId, right._rendererId);
                    }
                case 6:
                    {
                        ErrorMessage<TErr>.AudioDeviceInitializationException left = @this as ErrorMessage<TErr>.AudioDeviceInitializationException;

                        ErrorMessage<TErr>.AudioDeviceInitializationException right = obj as ErrorMessage<TErr>.AudioDeviceInitializationException;

                        // The exceptions compare by F#'s generic equality alone, with no comparer
                        // passed.
                        return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<System.Exception>(left._exn, right._exn);
                    }
                case 13:
                    {
                        ErrorMessage<TErr>.NoLicensePurchased left = @this as ErrorMessage<TErr>.NoLicensePurchased;

                        ErrorMessage<TErr>.NoLicensePurchased right = obj as ErrorMessage<TErr>.NoLicensePurchased;

                        return string.Equals(left._accountEmail, right._accountEmail);
                    }
                case 14:
                    {
                        ErrorMessage<TErr>.Unknown left = @this as ErrorMessage<TErr>.Unknown;

                        ErrorMessage<TErr>.Unknown right = obj as ErrorMessage<TErr>.Unknown;

                        if (string.Equals(left._msg, right._msg))
                        {
                            // Reached only when the messages match: None equals None, and Some
                            // values compare their TErr contents by generic equality.
                            return Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Microsoft.FSharp.Core.FSharpOption<TErr>>(left._src, right._src);
                        }

                        return false;
                    }
            }

            // As in the comparer version, unlisted tags count as equal with no field read.
            return true;
        }
    }
}
