/*
 * Defines the licence data the app passes around. LicenseTerms holds a flag and an optional
 * expiry, and sits inside License together with the covered versions and the unlocked Feature
 * values. LicenseKeyDto carries the same data but keeps its features as plain strings. Feature and
 * LicenseError are fixed sets of cases told apart by an integer tag; only the cases that carry
 * data (Unknown, NoLicensePurchased) are stored as subclasses. LicenseTerms, License and Feature
 * get structural equality, hashing and ordering field by field, while LicenseKey and LicenseDto
 * get ordering only, handed to Constants.LicenseAndDialogHelpers.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using System.Net;
using Microsoft.FSharp.Collections;

namespace BRIVOLIX.Core.Remoting
{
    /// <summary>
    /// The terms of a licence that LicenseModule.isValid checks.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class LicenseTerms : IEquatable<LicenseTerms>, IStructuralEquatable, IComparable<LicenseTerms>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Backing field for zo; in CompareTo it is the first key, and false orders before true.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool _zo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<DateTime> _zn;

        /// <summary>
        /// Stores both values as given without any check, so a past expiry or None is accepted here
        /// and judged only by whoever reads the terms.
        /// </summary>
        public LicenseTerms(bool zo, FSharpOption<DateTime> zn)
        {
            this._zo = zo;
            this._zn = zn;
        }

        /// <summary>
        /// When true the licence is not current, whatever its dates.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public bool zo
        {
            [DebuggerNonUserCode]
            get { return _zo; }
        }

        /// <summary>
        /// When the licence expires (UTC); None for a licence that never expires.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<DateTime> zn
        {
            [DebuggerNonUserCode]
            get { return _zn; }
        }

        /// <summary>
        /// The typed overload uses F#'s generic comparer, so it orders the same way as F# compare
        /// on these records.
        /// </summary>
        public int CompareTo(LicenseTerms obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// The cast runs before comparing, so an argument of another type throws
        /// InvalidCastException, while null passes the cast and ends up as 1 in the three-argument
        /// overload.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((object)(LicenseTerms)obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Lexicographic order: zo decides first and zn only breaks a tie, with None ordering
        /// before any Some. Example: (false, Some d) against (true, None) is negative because the
        /// flags already differ, whatever the dates are.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            LicenseTerms that = (LicenseTerms)obj;
            // Any instance orders after null, which keeps the ordering total when lists hold null
            // entries.
            if (that == null) return 1;
            int c;
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<bool>(comp, _zo, that._zo);
            if (c != 0) return c;
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<DateTime>>(comp, _zn, that._zn);
        }

        /// <summary>
        /// Mixes the field hashes in reverse declaration order, each step being h = constant +
        /// (fieldHash + (h &lt;&lt; 6) + (h &gt;&gt; 2)). Starting from 0, the first step is just
        /// constant + hash(zn), and zo is folded in second. Records that are equal under a comparer
        /// hash equally under that same comparer.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int h = 0;
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<DateTime>>(comp, _zn) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<bool>(comp, _zo) + ((h << 6) + (h >> 2)));
            return h;
        }

        /// <summary>
        /// Hashing through F#'s generic equality comparer keeps Dictionary and HashSet keys
        /// consistent with the Equals overrides below.
        /// </summary>
        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// The type pattern makes null or an object of another type return false instead of
        /// throwing, unlike CompareTo(object).
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp)
        {
            return obj is LicenseTerms that && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<bool>(comp, _zo, that._zo) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<DateTime>>(comp, _zn, that._zn);
        }

        /// <summary>
        /// Uses the equivalence-relation form of F# equality and takes no comparer; for a bool and
        /// an optional DateTime it agrees with the comparer-based overload.
        /// </summary>
        public bool Equals(LicenseTerms obj)
        {
            return obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<bool>(_zo, obj._zo) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<DateTime>>(_zn, obj._zn);
        }

        public sealed override bool Equals(object obj)
        {
            return obj is LicenseTerms that && Equals(that);
        }
    }

    /// <summary>
    /// A licence as the app holds it; read from JSON (the licensing server's answer) and made from a
    /// verified licence key by LicenseModule.ofDto.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class License : IEquatable<License>, IStructuralEquatable, IComparable<License>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// Nested terms; ordering, hashing and equality of a License all reach them through
        /// LicenseTerms' own members.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly LicenseTerms _zw;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<string> _zr;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<Feature> _features;

        /// <summary>
        /// Keeps the three references as given. F# lists are immutable, so sharing them with the
        /// caller cannot change this record later.
        /// </summary>
        public License(LicenseTerms zw, FSharpList<string> zr, FSharpList<Feature> features)
        {
            this._zw = zw;
            this._zr = zr;
            this._features = features;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public LicenseTerms zw
        {
            [DebuggerNonUserCode]
            get { return _zw; }
        }

        /// <summary>
        /// The versions the licence covers.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpList<string> zr
        {
            [DebuggerNonUserCode]
            get { return _zr; }
        }

        /// <summary>
        /// The features the licence unlocks.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpList<Feature> features
        {
            [DebuggerNonUserCode]
            get { return _features; }
        }

        public int CompareTo(License obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((object)(License)obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Compares zw first, then the version list, then the feature list, and stops at the first
        /// difference. Features compare through Feature.CompareTo, which orders by tag: Slicing,
        /// Osc, UnlimitedAudioChannels, then Unknown.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            License that = (License)obj;
            // A null argument, including one produced by the cast in CompareTo(object), makes this
            // instance order after it.
            if (that == null) return 1;
            int c;
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<LicenseTerms>(comp, _zw, that._zw);
            if (c != 0) return c;
            c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpList<string>>(comp, _zr, that._zr);
            if (c != 0) return c;
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpList<Feature>>(comp, _features, that._features);
        }

        /// <summary>
        /// Same mixing scheme as LicenseTerms, walked from the last field to the first: features
        /// are folded in first and zw last, with zw's hash coming from
        /// LicenseTerms.GetHashCode(comp).
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            int h = 0;
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpList<Feature>>(comp, _features) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpList<string>>(comp, _zr) + ((h << 6) + (h >> 2)));
            h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<LicenseTerms>(comp, _zw) + ((h << 6) + (h >> 2)));
            return h;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Equal only when the terms, the version list and the feature list are all equal under
            // the given comparer, the lists being compared element by element in order.
            return obj is License that && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<LicenseTerms>(comp, _zw, that._zw) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpList<string>>(comp, _zr, that._zr) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpList<Feature>>(comp, _features, that._features);
        }

        public bool Equals(License obj)
        {
            // Checks null first, then the three fields in the same order as CompareTo, stopping at
            // the first mismatch.
            return obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<LicenseTerms>(_zw, obj._zw) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<string>>(_zr, obj._zr) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<Feature>>(_features, obj._features);
        }

        public sealed override bool Equals(object obj)
        {
            return obj is License that && Equals(that);
        }
    }

    /// <summary>
    /// A feature a licence unlocks.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class Feature : IEquatable<Feature>, IStructuralEquatable, IComparable<Feature>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// These constants are the values stored in _tag and returned by Tag; switch on them rather
        /// than on bare numbers.
        /// </summary>
        public static class Tags
        {
            public const int Slicing = 0;
            public const int Osc = 1;
            public const int UnlimitedAudioChannels = 2;
            public const int Unknown = 3;
        }

        /// <summary>
        /// Selects the case. Only tag 3 has a subclass with data; tags 0 to 2 are the shared
        /// instances below.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Because the constructor is internal, code outside the assembly gets instances only from
        /// the static case properties and NewUnknown.
        /// </summary>
        [DebuggerNonUserCode]
        internal Feature(int _tag)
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
        /// One shared instance per data-free case: every Slicing value is this object, so a
        /// reference check and Equals agree for it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Feature _unique_Slicing = new Feature(0);

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static Feature Slicing
        {
            [DebuggerNonUserCode]
            get { return _unique_Slicing; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Feature _unique_Osc = new Feature(1);

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static Feature Osc
        {
            [DebuggerNonUserCode]
            get { return _unique_Osc; }
        }

        /// <summary>
        /// A tag test, which is cheaper than Equals(Feature.Osc) and needs no instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsOsc
        {
            [DebuggerNonUserCode]
            get { return _tag == 1; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly Feature _unique_UnlimitedAudioChannels = new Feature(2);

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static Feature UnlimitedAudioChannels
        {
            [DebuggerNonUserCode]
            get { return _unique_UnlimitedAudioChannels; }
        }

        /// <summary>
        /// Builds a new Unknown on each call, so two calls with the same text give distinct objects
        /// that are still Equals and hash alike.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static Feature NewUnknown(string item)
        {
            return new Unknown(item);
        }

        /// <summary>
        /// True exactly for instances of the Unknown subclass, since only its constructor passes
        /// tag 3.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsUnknown
        {
            [DebuggerNonUserCode]
            get { return _tag == 3; }
        }

        /// <summary>
        /// Casting a Feature to Unknown is valid only when Tag is 3; CompareTo and Equals test the
        /// tags before they cast.
        /// </summary>
        [Serializable]
        public class Unknown : Feature
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string item;

            [DebuggerNonUserCode]
            internal Unknown(string item) : base(3)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
            public string Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        public int CompareTo(Feature obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            return CompareTo((object)(Feature)obj, LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Different cases order by tag difference, e.g. Slicing against Unknown gives 0 - 3 = -3.
        /// Equal data-free tags give 0, and two Unknowns compare their text with the supplied
        /// comparer.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            // A non-Feature argument throws InvalidCastException here; null passes the cast and
            // yields 1.
            Feature that = (Feature)obj;
            if (that == null) return 1;
            // Tags lie between 0 and 3, so the subtraction cannot overflow.
            if (_tag != that._tag) return _tag - that._tag;
            switch (_tag)
            {
                case 3:
                    // Both casts are valid because the tags are equal and equal to 3.
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<string>(comp, ((Unknown)this).item, ((Unknown)that).item);
            }
            return 0;
        }

        /// <summary>
        /// Data-free cases hash to their tag, e.g. Osc hashes to 1. For Unknown, h starts at 3 and
        /// one mixing step gives constant + (itemHash + 192 + 0), since 3 &lt;&lt; 6 is 192 and 3
        /// &gt;&gt; 2 is 0.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            switch (_tag)
            {
                case 3:
                {
                    int h = 3;
                    h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<string>(comp, ((Unknown)this).item) + ((h << 6) + (h >> 2)));
                    return h;
                }
            }
            return _tag;
        }

        public sealed override int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // The as-cast turns a non-Feature argument into null, so it returns false instead of
            // throwing.
            Feature that = obj as Feature;
            if (that == null || _tag != that._tag) return false;
            switch (_tag)
            {
                case 3:
                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<string>(comp, ((Unknown)this).item, ((Unknown)that).item);
            }
            return true;
        }

        public bool Equals(Feature obj)
        {
            Feature that = obj;
            // Different tags can never be equal, so only tag 3 needs its text compared.
            if (that == null || _tag != that._tag) return false;
            switch (_tag)
            {
                case 3:
                    // Uses the equivalence-relation form of string equality, without a comparer.
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<string>(((Unknown)this).item, ((Unknown)that).item);
            }
            return true;
        }

        public sealed override bool Equals(object obj)
        {
            return obj is Feature that && Equals(that);
        }
    }

    /// <summary>
    /// The content of a verified licence key; LicenseModule.ofDto turns it into a License.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class LicenseKeyDto
    {
        /// <summary>
        /// Fields mirror LicenseTerms (zo, zn) and License (zr), but the features stay as strings
        /// until they are parsed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool _zo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<DateTime> _zn;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<string> _zr;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<string> _features;

        /// <summary>
        /// Arguments go in declaration order; nothing is validated, and empty lists or a None
        /// expiry are kept as they are.
        /// </summary>
        public LicenseKeyDto(bool zo, FSharpOption<DateTime> zn, FSharpList<string> zr, FSharpList<string> features)
        {
            this._zo = zo;
            this._zn = zn;
            this._zr = zr;
            this._features = features;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public bool zo
        {
            [DebuggerNonUserCode]
            get { return _zo; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<DateTime> zn
        {
            [DebuggerNonUserCode]
            get { return _zn; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpList<string> zr
        {
            [DebuggerNonUserCode]
            get { return _zr; }
        }

        /// <summary>
        /// Feature names as FeatureModule.parse reads them.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public FSharpList<string> features
        {
            [DebuggerNonUserCode]
            get { return _features; }
        }
    }

    /// <summary>
    /// A checked-out licence key; ordered by the comparers in Constants.cs.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class LicenseKey : IComparable<LicenseKey>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly XId<Guid, LicenseKey> _XId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly DateTime _CheckOutTime;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<DateTime> _MaxTime;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool _Force;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _User;

        /// <summary>
        /// Stores the check-out data unchanged; MaxTime may be None, and no relation between
        /// CheckOutTime and MaxTime is enforced here.
        /// </summary>
        public LicenseKey(XId<Guid, LicenseKey> XId, DateTime CheckOutTime, FSharpOption<DateTime> MaxTime, bool Force, string User)
        {
            this._XId = XId;
            this._CheckOutTime = CheckOutTime;
            this._MaxTime = MaxTime;
            this._Force = Force;
            this._User = User;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public XId<Guid, LicenseKey> XId
        {
            [DebuggerNonUserCode]
            get { return _XId; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public DateTime CheckOutTime
        {
            [DebuggerNonUserCode]
            get { return _CheckOutTime; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<DateTime> MaxTime
        {
            [DebuggerNonUserCode]
            get { return _MaxTime; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public bool Force
        {
            [DebuggerNonUserCode]
            get { return _Force; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public string User
        {
            [DebuggerNonUserCode]
            get { return _User; }
        }

        /// <summary>
        /// A null argument is answered here with 1, so the helper always receives two instances;
        /// the last argument is passed as null.
        /// </summary>
        public int CompareTo(LicenseKey obj)
        {
            if (obj == null) return 1;
            return Constants.LicenseAndDialogHelpers.CompareLicenseKeys(this, obj, null);
        }

        public int CompareTo(object obj)
        {
            // Casts before delegating, so a non-LicenseKey argument throws InvalidCastException;
            // null reaches the typed overload and yields 1.
            return CompareTo((LicenseKey)obj);
        }

        /// <summary>
        /// The supplied comparer is handed to the comparer-taking helper, unlike the typed
        /// overload, which calls the helper without one.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
            LicenseKey that = (LicenseKey)obj;
            if (that == null) return 1;
            return Constants.LicenseAndDialogHelpers.CompareLicenseKeysWithComparer(comp, this, that, null);
        }
    }

    /// <summary>
    /// A licence record; ordered by the comparers in Constants.cs.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class LicenseDto : IComparable<LicenseDto>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<string> _Users;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Guid _WktId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _DocDesc;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _ProductPath;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<string> _IPs;

        /// <summary>
        /// Keeps the five values as given; the user and IP lists may be empty.
        /// </summary>
        public LicenseDto(FSharpList<string> Users, Guid WktId, string DocDesc, string ProductPath, FSharpList<string> IPs)
        {
            this._Users = Users;
            this._WktId = WktId;
            this._DocDesc = DocDesc;
            this._ProductPath = ProductPath;
            this._IPs = IPs;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public FSharpList<string> Users
        {
            [DebuggerNonUserCode]
            get { return _Users; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public Guid WktId
        {
            [DebuggerNonUserCode]
            get { return _WktId; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public string DocDesc
        {
            [DebuggerNonUserCode]
            get { return _DocDesc; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public string ProductPath
        {
            [DebuggerNonUserCode]
            get { return _ProductPath; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public FSharpList<string> IPs
        {
            [DebuggerNonUserCode]
            get { return _IPs; }
        }

        /// <summary>
        /// Null orders before any instance; otherwise the order comes entirely from
        /// Constants.LicenseAndDialogHelpers.CompareLicenseDtos.
        /// </summary>
        public int CompareTo(LicenseDto obj)
        {
            if (obj == null) return 1;
            return Constants.LicenseAndDialogHelpers.CompareLicenseDtos(this, obj, null);
        }

        public int CompareTo(object obj)
        {
            // A non-LicenseDto argument throws InvalidCastException in this cast.
            return CompareTo((LicenseDto)obj);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            // Null gets 1 here before the supplied comparer is passed to the helper.
            LicenseDto that = (LicenseDto)obj;
            if (that == null) return 1;
            return Constants.LicenseAndDialogHelpers.CompareLicenseDtosWithComparer(comp, this, that, null);
        }
    }

    /// <summary>
    /// Why a licence could not be loaded or activated.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class LicenseError
    {
        /// <summary>
        /// These values are stored in _tag; test Tag against them, or use IsNoLicensePurchased, to
        /// tell the cases apart.
        /// </summary>
        public static class Tags
        {
            public const int ExpiredLicense = 0;
            public const int NotSignedIn = 1;
            public const int NoLicensePurchased = 2;
            public const int ActivationFailed = 3;
            public const int NetworkError = 4;
            public const int UnusableLicense = 5;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// The internal constructor limits instances outside the assembly to the static cases and
        /// NewNoLicensePurchased.
        /// </summary>
        [DebuggerNonUserCode]
        internal LicenseError(int _tag)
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
        /// Data-free cases are single shared instances, so each property returns the same object on
        /// every read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly LicenseError _unique_ExpiredLicense = new LicenseError(0);

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static LicenseError ExpiredLicense
        {
            [DebuggerNonUserCode]
            get { return _unique_ExpiredLicense; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly LicenseError _unique_NotSignedIn = new LicenseError(1);

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static LicenseError NotSignedIn
        {
            [DebuggerNonUserCode]
            get { return _unique_NotSignedIn; }
        }

        /// <summary>
        /// Each call creates a new instance holding the given email; it is the only case that
        /// carries data.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static LicenseError NewNoLicensePurchased(string _accountEmail)
        {
            return new NoLicensePurchased(_accountEmail);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public bool IsNoLicensePurchased
        {
            [DebuggerNonUserCode]
            get { return _tag == 2; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly LicenseError _unique_ActivationFailed = new LicenseError(3);

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static LicenseError ActivationFailed
        {
            [DebuggerNonUserCode]
            get { return _unique_ActivationFailed; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly LicenseError _unique_NetworkError = new LicenseError(4);

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static LicenseError NetworkError
        {
            [DebuggerNonUserCode]
            get { return _unique_NetworkError; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal static readonly LicenseError _unique_UnusableLicense = new LicenseError(5);

        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static LicenseError UnusableLicense
        {
            [DebuggerNonUserCode]
            get { return _unique_UnusableLicense; }
        }

        /// <summary>
        /// The subclass for tag 2; cast to it only after checking IsNoLicensePurchased or Tag.
        /// </summary>
        [Serializable]
        public class NoLicensePurchased : LicenseError
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly string _accountEmail;

            [DebuggerNonUserCode]
            internal NoLicensePurchased(string _accountEmail) : base(2)
            {
                this._accountEmail = _accountEmail;
            }

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public string accountEmail
            {
                [DebuggerNonUserCode]
                get { return _accountEmail; }
            }
        }
    }
}
