/*
 * Holds the sign-in data types. AccountInfo is an immutable email and name pair whose equality,
 * hash and ordering all come from both strings; Credentials is an email and password pair with no
 * equality members of its own, so two instances are equal only when they are the same object;
 * SignInError is a union of eight failure cases. Five of those cases are shared field-less
 * instances, and the other three are subclasses carrying an HTTP status code, a message string or
 * an exception, each created fresh by its New method.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using System.Net;

namespace BRIVOLIX.Core.Remoting
{
    /// <summary>
    /// The signed-in account.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AccountInfo : IEquatable<AccountInfo>, IStructuralEquatable, IComparable<AccountInfo>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _Email;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _Name;

        /// <summary>
        /// Stores both strings as given without checks; a null email or name is kept and takes part
        /// in comparison and hashing.
        /// </summary>
        public AccountInfo(string Email, string Name)
        {
            this._Email = Email;
            this._Name = Name;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Email
        {
            [DebuggerNonUserCode]
            get { return _Email; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string Name
        {
            [DebuggerNonUserCode]
            get { return _Name; }
        }

        public int CompareTo(AccountInfo obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException for any non-AccountInfo argument, while null
            // goes through and compares as 1.
            return CompareTo((object)(AccountInfo)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            AccountInfo that = (AccountInfo)obj;
            if (that == null) return 1;
            int c;
            // Email decides the order and Name only breaks ties, so ("a@x", "Zed") sorts before
            // ("b@x", "Amy").
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<string>(comp, _Email, that._Email);
            if (c != 0) return c;
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<string>(comp, _Name, that._Name);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
            // Starts at 0 and folds in the Name hash, then the Email hash; each step adds the
            // field hash to shifted copies of the running value plus a fixed constant. Equal
            // records hash alike because both steps read only the two fields, with the same
            // comparer that Equals uses.
            int h = 0;
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<string>(comp, _Name) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<string>(comp, _Email) + ((h << 6) + (h >> 2)));
            return h;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Compares Email first and stops at the first mismatch, so Name is read only when the
            // emails match; any non-AccountInfo or null argument gives false.
            return obj is AccountInfo that && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<string>(comp, _Email, that._Email) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<string>(comp, _Name, that._Name);
        }

        public bool Equals(AccountInfo obj)
        {
            // Same test as the comparer overload but with the standard string equality, and it
            // backs both the typed and the object Equals overrides; a null argument gives false.
            return obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<string>(_Email, obj._Email) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<string>(_Name, obj._Name);
        }

        public sealed override bool Equals(object obj)
        {
            return obj is AccountInfo that && Equals(that);
        }
    }

    /// <summary>
    /// What the user signs in with.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Credentials
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _Email;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _Password;

        /// <summary>
        /// Stores both strings unchanged, with no null or empty check, so an empty or null email or
        /// password is kept as is.
        /// </summary>
        public Credentials(string Email, string Password)
        {
            this._Email = Email;
            this._Password = Password;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string Email
        {
            [DebuggerNonUserCode]
            get { return _Email; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public string Password
        {
            // Returns the same string that was stored, so any code holding a Credentials can read
            // the password in full.
            [DebuggerNonUserCode]
            get { return _Password; }
        }
    }

    /// <summary>
    /// Why signing in failed.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class SignInError
    {
        /// <summary>
        /// Values 0 to 7, one per case in declaration order; the last three, Unknown,
        /// AccountsServerError and ExceptionThrown, belong to subclasses that carry data.
        /// </summary>
        public static class Tags
        {
            public const int WrongCreds = 0;
            public const int CouldNotLoadCreds = 1;
            public const int CouldNotGetAccountInfo = 2;
            public const int MissingCredentials = 3;
            public const int InvalidResponseFromServer = 4;
            public const int Unknown = 5;
            public const int AccountsServerError = 6;
            public const int ExceptionThrown = 7;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Internal, and also the base constructor of each data-carrying subclass, which passes its
        /// own fixed tag.
        /// </summary>
        [DebuggerNonUserCode]
        internal SignInError(int _tag)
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
        /// The five cases without data are single shared instances made at type initialisation, so
        /// WrongCreds and the others return the same object on every access.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly SignInError _unique_WrongCreds = new SignInError(0);

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static SignInError WrongCreds
        {
            [DebuggerNonUserCode]
            get { return _unique_WrongCreds; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly SignInError _unique_CouldNotLoadCreds = new SignInError(1);

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static SignInError CouldNotLoadCreds
        {
            [DebuggerNonUserCode]
            get { return _unique_CouldNotLoadCreds; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly SignInError _unique_CouldNotGetAccountInfo = new SignInError(2);

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static SignInError CouldNotGetAccountInfo
        {
            [DebuggerNonUserCode]
            get { return _unique_CouldNotGetAccountInfo; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly SignInError _unique_MissingCredentials = new SignInError(3);

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static SignInError MissingCredentials
        {
            [DebuggerNonUserCode]
            get { return _unique_MissingCredentials; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly SignInError _unique_InvalidResponseFromServer = new SignInError(4);

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static SignInError InvalidResponseFromServer
        {
            [DebuggerNonUserCode]
            get { return _unique_InvalidResponseFromServer; }
        }

        /// <summary>
        /// Makes a new Unknown on every call, unlike the shared cases, so two errors with the same
        /// status code are separate objects; tell cases apart by Tag or a type test.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static SignInError NewUnknown(HttpStatusCode item)
        {
            return new Unknown(item);
        }

        /// <summary>
        /// True exactly when Tag is 5, which only the Unknown subclass sets.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsUnknown
        {
            [DebuggerNonUserCode]
            get { return _tag == 5; }
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
        public static SignInError NewAccountsServerError(string item)
        {
            return new AccountsServerError(item);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
        public static SignInError NewExceptionThrown(Exception item)
        {
            return new ExceptionThrown(item);
        }

        [Serializable]
        public class Unknown : SignInError
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly HttpStatusCode item;

            /// <summary>
            /// Passing 5 to the base keeps Tag and IsUnknown in line with Tags.Unknown.
            /// </summary>
            [DebuggerNonUserCode]
            internal Unknown(HttpStatusCode item) : base(5)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
            public HttpStatusCode Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class AccountsServerError : SignInError
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string item;

            /// <summary>
            /// Passes 6, matching Tags.AccountsServerError; the string is stored without a null
            /// check.
            /// </summary>
            [DebuggerNonUserCode]
            internal AccountsServerError(string item) : base(6)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
            public string Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class ExceptionThrown : SignInError
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Exception item;

            /// <summary>
            /// Passes 7, matching Tags.ExceptionThrown; the exception object itself is kept, so its
            /// stack trace and inner exceptions remain reachable through Item.
            /// </summary>
            [DebuggerNonUserCode]
            internal ExceptionThrown(Exception item) : base(7)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
            public Exception Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }
    }
}
