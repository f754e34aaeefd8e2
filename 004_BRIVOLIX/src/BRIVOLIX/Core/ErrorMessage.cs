/*
 * Models the errors the program reports as fifteen cases told apart by an integer tag. Cases with
 * data are nested subclasses created through the New… factories, and they keep their details in
 * readonly fields. Cases without data are single shared instances, built once per T and read
 * through static properties. Equals checks the tag before handing field comparison to the
 * comparers, and no ordering is defined. T appears only in the Unknown case, so the same error can
 * carry different detail types.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core
{
    /// <summary>
    /// An error shown to the user. T is the type of the detail an Unknown error may carry (an
    /// exception on the server, its text once it is sent to a window). Tags follow the case order,
    /// which the comparers in Constants/ErrorMessageComparers.cs read; equality and hashing are
    /// those comparers.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public class ErrorMessage<T> : IEquatable<ErrorMessage<T>>, IStructuralEquatable
    {
        /// <summary>
        /// Numbers 0 to 14, one per case. Each is the value the matching subclass or singleton
        /// passes to the base constructor, and also the first number in its fields'
        /// CompilationMapping attributes, so all three must change together.
        /// </summary>
        public static class Tags
        {
            public const int AudioFileNotFound = 0;
            public const int ProjectFileNotFound = 1;
            public const int UnparsableProjectFile = 2;
            public const int InvalidProjectFile = 3;
            public const int AudioDeviceNotFound = 4;
            public const int AudioRendererNotFound = 5;
            public const int AudioDeviceInitializationException = 6;
            public const int SignInCouldNotLoadCreds = 7;
            public const int SignInWrongCreds = 8;
            public const int SignInCouldNotGetAccountInfo = 9;
            public const int LicenseUnusuableLicense = 10;
            public const int LicenseExpiredLicense = 11;
            public const int LicenseNotSignedIn = 12;
            public const int NoLicensePurchased = 13;
            public const int Unknown = 14;
        }

        /// <summary>
        /// Set once by the base constructor. It is the only thing that tells cases apart, since the
        /// data cases keep their fields on their subclasses.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Internal, so outside the assembly new cases come only from the factories and singletons,
        /// never with an arbitrary tag.
        /// </summary>
        [DebuggerNonUserCode]
        internal ErrorMessage(int _tag)
        {
            this._tag = _tag;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get { return _tag; }
        }

        /// <summary>
        /// The factory returns the base type. To read filePath, a caller casts to AudioFileNotFound
        /// or switches on Tag, where Tags.AudioFileNotFound is 0.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static ErrorMessage<T> NewAudioFileNotFound(string _filePath)
        {
            return new AudioFileNotFound(_filePath);
        }

        /// <summary>
        /// ProjectFileNotFound keeps its path in its own filePath field, separate from
        /// AudioFileNotFound's, so a cast must name the right subclass.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static ErrorMessage<T> NewProjectFileNotFound(string _filePath)
        {
            return new ProjectFileNotFound(_filePath);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static ErrorMessage<T> NewUnparsableProjectFile(string _parseError)
        {
            return new UnparsableProjectFile(_parseError);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static ErrorMessage<T> NewInvalidProjectFile(string _errMsg)
        {
            return new InvalidProjectFile(_errMsg);
        }

        /// <summary>
        /// lastKnownName is an option, so the error can be built without an earlier name by passing
        /// None.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static ErrorMessage<T> NewAudioDeviceNotFound(string _deviceId, FSharpOption<string> _lastKnownName)
        {
            return new AudioDeviceNotFound(_deviceId, _lastKnownName);
        }

        /// <summary>
        /// Takes the id as a string, so a caller holding an AudioRendererId must turn it into text
        /// first.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static ErrorMessage<T> NewAudioRendererNotFound(string _rendererId)
        {
            return new AudioRendererNotFound(_rendererId);
        }

        /// <summary>
        /// Keeps the exception object itself, not its text. Any T is allowed here because this case
        /// does not use T.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
        public static ErrorMessage<T> NewAudioDeviceInitializationException(Exception _exn)
        {
            return new AudioDeviceInitializationException(_exn);
        }

        /// <summary>
        /// Field-less cases are created once per closed type, so
        /// ErrorMessage&lt;string&gt;.SignInWrongCreds and
        /// ErrorMessage&lt;Exception&gt;.SignInWrongCreds are different objects held in separate
        /// static fields.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ErrorMessage<T> _unique_SignInCouldNotLoadCreds = new ErrorMessage<T>(7);

        [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
        public static ErrorMessage<T> SignInCouldNotLoadCreds
        {
            [DebuggerNonUserCode]
            get { return _unique_SignInCouldNotLoadCreds; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ErrorMessage<T> _unique_SignInWrongCreds = new ErrorMessage<T>(8);

        [CompilationMapping(SourceConstructFlags.UnionCase, 8)]
        public static ErrorMessage<T> SignInWrongCreds
        {
            [DebuggerNonUserCode]
            get { return _unique_SignInWrongCreds; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ErrorMessage<T> _unique_SignInCouldNotGetAccountInfo = new ErrorMessage<T>(9);

        [CompilationMapping(SourceConstructFlags.UnionCase, 9)]
        public static ErrorMessage<T> SignInCouldNotGetAccountInfo
        {
            [DebuggerNonUserCode]
            get { return _unique_SignInCouldNotGetAccountInfo; }
        }

        /// <summary>
        /// Tags 7 to 12 carry no data and each exists once per T, so a check can use Tag or compare
        /// against the property. Equals also returns true for them by tag.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ErrorMessage<T> _unique_LicenseUnusuableLicense = new ErrorMessage<T>(10);

        [CompilationMapping(SourceConstructFlags.UnionCase, 10)]
        public static ErrorMessage<T> LicenseUnusuableLicense
        {
            [DebuggerNonUserCode]
            get { return _unique_LicenseUnusuableLicense; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ErrorMessage<T> _unique_LicenseExpiredLicense = new ErrorMessage<T>(11);

        [CompilationMapping(SourceConstructFlags.UnionCase, 11)]
        public static ErrorMessage<T> LicenseExpiredLicense
        {
            [DebuggerNonUserCode]
            get { return _unique_LicenseExpiredLicense; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly ErrorMessage<T> _unique_LicenseNotSignedIn = new ErrorMessage<T>(12);

        [CompilationMapping(SourceConstructFlags.UnionCase, 12)]
        public static ErrorMessage<T> LicenseNotSignedIn
        {
            [DebuggerNonUserCode]
            get { return _unique_LicenseNotSignedIn; }
        }

        /// <summary>
        /// Case 13 carries the account email; IsNoLicensePurchased tests its tag.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 13)]
        public static ErrorMessage<T> NewNoLicensePurchased(string _accountEmail)
        {
            return new NoLicensePurchased(_accountEmail);
        }

        /// <summary>
        /// Compares the tag with 13, the value NoLicensePurchased passes to the base constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsNoLicensePurchased
        {
            [DebuggerNonUserCode]
            get { return _tag == 13; }
        }

        /// <summary>
        /// The only case that uses T. src is an option, so the message may travel with or without
        /// its detail, as in NewUnknown(msg, None) when there is nothing to attach.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 14)]
        public static ErrorMessage<T> NewUnknown(string _msg, FSharpOption<T> _src)
        {
            return new Unknown(_msg, _src);
        }

        /// <summary>
        /// Compares the tag with 14, the value Unknown passes to its base constructor. This class
        /// has no Is… check for the other cases.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsUnknown
        {
            [DebuggerNonUserCode]
            get { return _tag == 14; }
        }

        /// <summary>
        /// Each data case subclasses ErrorMessage&lt;T&gt;, fixes its tag in the base call and
        /// stores its fields as readonly, so a case cannot change after it is made.
        /// </summary>
        [Serializable]
        public class AudioFileNotFound : ErrorMessage<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _filePath;

            [DebuggerNonUserCode]
            internal AudioFileNotFound(string _filePath) : base(0)
            {
                this._filePath = _filePath;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public string filePath
            {
                [DebuggerNonUserCode]
                get { return _filePath; }
            }
        }

        [Serializable]
        public class ProjectFileNotFound : ErrorMessage<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _filePath;

            [DebuggerNonUserCode]
            internal ProjectFileNotFound(string _filePath) : base(1)
            {
                this._filePath = _filePath;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public string filePath
            {
                [DebuggerNonUserCode]
                get { return _filePath; }
            }
        }

        /// <summary>
        /// Tag 2. parseError keeps the text passed to NewUnparsableProjectFile unchanged.
        /// </summary>
        [Serializable]
        public class UnparsableProjectFile : ErrorMessage<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _parseError;

            [DebuggerNonUserCode]
            internal UnparsableProjectFile(string _parseError) : base(2)
            {
                this._parseError = _parseError;
            }

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public string parseError
            {
                [DebuggerNonUserCode]
                get { return _parseError; }
            }
        }

        /// <summary>
        /// Tag 3. errMsg keeps the text passed to NewInvalidProjectFile unchanged.
        /// </summary>
        [Serializable]
        public class InvalidProjectFile : ErrorMessage<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _errMsg;

            [DebuggerNonUserCode]
            internal InvalidProjectFile(string _errMsg) : base(3)
            {
                this._errMsg = _errMsg;
            }

            [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
            public string errMsg
            {
                [DebuggerNonUserCode]
                get { return _errMsg; }
            }
        }

        /// <summary>
        /// Tag 4. Besides Unknown, this is the only case with two fields.
        /// </summary>
        [Serializable]
        public class AudioDeviceNotFound : ErrorMessage<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _deviceId;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpOption<string> _lastKnownName;

            [DebuggerNonUserCode]
            internal AudioDeviceNotFound(string _deviceId, FSharpOption<string> _lastKnownName) : base(4)
            {
                this._deviceId = _deviceId;
                this._lastKnownName = _lastKnownName;
            }

            [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
            public string deviceId
            {
                [DebuggerNonUserCode]
                get { return _deviceId; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 4, 1)]
            public FSharpOption<string> lastKnownName
            {
                [DebuggerNonUserCode]
                get { return _lastKnownName; }
            }
        }

        /// <summary>
        /// Tag 5. Its one field is the renderer id in string form.
        /// </summary>
        [Serializable]
        public class AudioRendererNotFound : ErrorMessage<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _rendererId;

            [DebuggerNonUserCode]
            internal AudioRendererNotFound(string _rendererId) : base(5)
            {
                this._rendererId = _rendererId;
            }

            [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
            public string rendererId
            {
                [DebuggerNonUserCode]
                get { return _rendererId; }
            }
        }

        /// <summary>
        /// Tag 6. Its field is an Exception object, not a message string.
        /// </summary>
        [Serializable]
        public class AudioDeviceInitializationException : ErrorMessage<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Exception _exn;

            [DebuggerNonUserCode]
            internal AudioDeviceInitializationException(Exception _exn) : base(6)
            {
                this._exn = _exn;
            }

            [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
            public Exception exn
            {
                [DebuggerNonUserCode]
                get { return _exn; }
            }
        }

        /// <summary>
        /// Tag 13. Besides Unknown, it is the only case with an Is… property in this class.
        /// </summary>
        [Serializable]
        public class NoLicensePurchased : ErrorMessage<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _accountEmail;

            [DebuggerNonUserCode]
            internal NoLicensePurchased(string _accountEmail) : base(13)
            {
                this._accountEmail = _accountEmail;
            }

            [CompilationMapping(SourceConstructFlags.Field, 13, 0)]
            public string accountEmail
            {
                [DebuggerNonUserCode]
                get { return _accountEmail; }
            }
        }

        /// <summary>
        /// Tag 14. It holds msg and the optional src, the only field whose type depends on T.
        /// </summary>
        [Serializable]
        public class Unknown : ErrorMessage<T>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _msg;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpOption<T> _src;

            /// <summary>
            /// Passes 14, the last tag. A case added after Unknown would need a new tag number and
            /// a matching Tags entry.
            /// </summary>
            [DebuggerNonUserCode]
            internal Unknown(string _msg, FSharpOption<T> _src) : base(14)
            {
                this._msg = _msg;
                this._src = _src;
            }

            [CompilationMapping(SourceConstructFlags.Field, 14, 0)]
            public string msg
            {
                [DebuggerNonUserCode]
                get { return _msg; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 14, 1)]
            public FSharpOption<T> src
            {
                [DebuggerNonUserCode]
                get { return _src; }
            }
        }

        /// <summary>
        /// Uses the F# generic equality comparer as the default, so this and GetHashCode(comp)
        /// agree when callers pass no comparer.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            // All cases share this one hash method. The work happens in ComputeErrorMessageHash,
            // which gets this comparer and the whole value.
            return Constants.ErrorMessageComparers.ComputeErrorMessageHash<T>(comp, this, null);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // The comparers assume equal tags, so the tags are checked here first.
            return obj is ErrorMessage<T> that && _tag == that._tag && Constants.ErrorMessageComparers.AreErrorMessagesEqual<T>(this, that, comp, null);
        }

        public bool Equals(ErrorMessage<T> obj)
        {
            // This is the comparer-free path. The same tag guard runs first, then
            // AreErrorMessagesEqualWithoutComparer compares the fields, and a null argument
            // returns false before either.
            return obj != null && _tag == obj._tag && Constants.ErrorMessageComparers.AreErrorMessagesEqualWithoutComparer<T>(this, obj, null);
        }

        public sealed override bool Equals(object obj)
        {
            // An object that is not an ErrorMessage<T>, including one with another T, returns
            // false instead of throwing.
            return obj is ErrorMessage<T> that && Equals(that);
        }
    }
}
