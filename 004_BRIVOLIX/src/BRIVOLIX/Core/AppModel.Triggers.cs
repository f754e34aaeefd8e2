/*
 * Defines the integer case tags and debugger views for the Trigger hierarchy. It also provides the
 * ordering, hashing and equality helpers that dispatch on a trigger's Tag, and the immutable
 * record payloads for stop, fade, crossfade, devamp and OSC triggers. Each helper switches on the
 * tag of its first argument, casts the operands to that case, and hands off to the case's item.
 * For the records here, the item runs a field-by-field comparison, hash or equality. Every record
 * compares its fields in declaration order, hashes them in reverse order with the same fold, and
 * offers both comparer-driven and default equality.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Audio;
using static Microsoft.FSharp.Core.LanguagePrimitives;

namespace BRIVOLIX.Core
{
  public static partial class AppModel
  {
    public abstract partial class Trigger
    {
      /// <summary>
      /// Values read back from Trigger.Tag by the switches below. StartTrigger has no case label
      /// anywhere; every switch reaches it through its default branch.
      /// </summary>
      public static class Tags
      {
        /// <summary>
        /// Each default branch casts to StartTrigger for 0 and for any tag not listed. A new case
        /// added without its own label in every switch would fall into that cast and throw
        /// InvalidCastException.
        /// </summary>
        public const int StartTrigger = 0;
        public const int StopTrigger = 1;
        public const int FadeTrigger = 2;
        public const int CrossfadeTrigger = 3;
        public const int DevampTrigger = 4;
        /// <summary>
        /// Highest tag in use. In the trigger hash it mixes in as (5 &lt;&lt; 6) + (5 &gt;&gt; 2) =
        /// 320 + 1 = 321.
        /// </summary>
        public const int OscTrigger = 5;
      }

      /// <summary>
      /// Wraps one StopTrigger case so the debugger can show it. The wrapped field is kept out of
      /// the debugger's member list by DebuggerBrowsable Never.
      /// </summary>
      [SpecialName]
      internal class StopTriggerDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal StopTrigger _obj;

        /// <summary>
        /// Keeps the reference it is given; a null case is stored as is.
        /// </summary>
        public StopTriggerDebugView(StopTrigger obj) { this._obj = obj; }
      }

      /// <summary>
      /// Same single-field wrapper as the stop view, for the FadeTrigger case.
      /// </summary>
      [SpecialName]
      internal class FadeTriggerDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal FadeTrigger _obj;

        public FadeTriggerDebugView(FadeTrigger obj) { this._obj = obj; }
      }

      /// <summary>
      /// Same single-field wrapper, for the CrossfadeTrigger case.
      /// </summary>
      [SpecialName]
      internal class CrossfadeTriggerDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal CrossfadeTrigger _obj;

        public CrossfadeTriggerDebugView(CrossfadeTrigger obj) { this._obj = obj; }
      }

      /// <summary>
      /// Same single-field wrapper, for the DevampTrigger case.
      /// </summary>
      [SpecialName]
      internal class DevampTriggerDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal DevampTrigger _obj;

        public DevampTriggerDebugView(DevampTrigger obj) { this._obj = obj; }
      }

      /// <summary>
      /// Same wrapper for the OscTrigger case nested in Trigger, which is a different type from the
      /// OscTrigger record further down.
      /// </summary>
      [SpecialName]
      internal class OscTriggerDebugView
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal OscTrigger _obj;

        public OscTriggerDebugView(OscTrigger obj) { this._obj = obj; }
      }
    }

    /// <summary>
    /// Orders two triggers of the same case by their payloads, with F#'s generic comparer.
    /// </summary>
    internal static int CompareTriggers(Trigger @this, Trigger obj, Unit unitVar)
    {
      // Only the comparer differs from the overload below, so the per-case ordering rules live in
      // one place.
      return CompareTriggersWithComparer(LanguagePrimitives.GenericComparer, @this, obj, unitVar);
    }

    internal static int CompareTriggersWithComparer(IComparer comp, Trigger @this, Trigger obj, Unit unitVar)
    {
      // Only the tag of @this picks the branch; obj's tag is never read.
      switch (@this.Tag)
      {
        case Trigger.Tags.StopTrigger: return ((Trigger.StopTrigger)@this).item.CompareTo((object)((Trigger.StopTrigger)obj).item, comp);
        case Trigger.Tags.FadeTrigger: return ((Trigger.FadeTrigger)@this).item.CompareTo((object)((Trigger.FadeTrigger)obj).item, comp);
        case Trigger.Tags.CrossfadeTrigger: return ((Trigger.CrossfadeTrigger)@this).item.CompareTo((object)((Trigger.CrossfadeTrigger)obj).item, comp);
        case Trigger.Tags.DevampTrigger: return ((Trigger.DevampTrigger)@this).item.CompareTo((object)((Trigger.DevampTrigger)obj).item, comp);
        case Trigger.Tags.OscTrigger: return ((Trigger.OscTrigger)@this).item.CompareTo((object)((Trigger.OscTrigger)obj).item, comp);
        // Tag 0 lands here, and so does any tag value without a label above.
        default: return ((Trigger.StartTrigger)@this).item.CompareTo((object)((Trigger.StartTrigger)obj).item, comp);
      }
    }

    /// <summary>
    /// The payload's hash with the case tag folded in.
    /// </summary>
    internal static int GetTriggerHashCode(IEqualityComparer comp, Trigger @this, Unit unitVar)
    {
      // The tag is kept so that two cases whose payloads hash alike still produce different
      // results.
      int num = @this.Tag;
      // Filled by exactly one branch of the switch before it is used.
      int item;
      switch (@this.Tag)
      {
        case Trigger.Tags.StopTrigger: item = ((Trigger.StopTrigger)@this).item.GetHashCode(comp); break;
        case Trigger.Tags.FadeTrigger: item = ((Trigger.FadeTrigger)@this).item.GetHashCode(comp); break;
        case Trigger.Tags.CrossfadeTrigger: item = ((Trigger.CrossfadeTrigger)@this).item.GetHashCode(comp); break;
        case Trigger.Tags.DevampTrigger: item = ((Trigger.DevampTrigger)@this).item.GetHashCode(comp); break;
        case Trigger.Tags.OscTrigger: item = ((Trigger.OscTrigger)@this).item.GetHashCode(comp); break;
        default: item = ((Trigger.StartTrigger)@this).item.GetHashCode(comp); break;
      }
      // Worked example: a FadeTrigger (tag 2) whose payload hash is 1000 mixes in (2 << 6) + (2 >>
      // 2) = 128 + 0 = 128, giving -1640531527 + 1000 + 128 = -1640530399. In a checked context
      // these additions could throw on overflow.
      return -1640531527 + (item + ((num << 6) + (num >> 2)));
    }

    internal static bool TriggersEqual(Trigger @this, Trigger obj, IEqualityComparer comp, Unit unitVar)
    {
      switch (@this.Tag)
      {
        case Trigger.Tags.StopTrigger: return ((Trigger.StopTrigger)@this).item.Equals((object)((Trigger.StopTrigger)obj).item, comp);
        case Trigger.Tags.FadeTrigger: return ((Trigger.FadeTrigger)@this).item.Equals((object)((Trigger.FadeTrigger)obj).item, comp);
        case Trigger.Tags.CrossfadeTrigger: return ((Trigger.CrossfadeTrigger)@this).item.Equals((object)((Trigger.CrossfadeTrigger)obj).item, comp);
        case Trigger.Tags.DevampTrigger: return ((Trigger.DevampTrigger)@this).item.Equals((object)((Trigger.DevampTrigger)obj).item, comp);
        case Trigger.Tags.OscTrigger: return ((Trigger.OscTrigger)@this).item.Equals((object)((Trigger.OscTrigger)obj).item, comp);
        default: return ((Trigger.StartTrigger)@this).item.Equals((object)((Trigger.StartTrigger)obj).item, comp);
      }
    }

    /// <summary>
    /// The payloads of the trigger cases other than start. A target of None means the trigger has
    /// no instance to act on yet. Times are in milliseconds.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class Triggers
    {
      /// <summary>
      /// Payload with a delay and an optional target id. Instances order by predelay first, then by
      /// target.
      /// </summary>
      [Serializable]
      [CompilationMapping(SourceConstructFlags.RecordType)]
      public sealed class StopInstance : IEquatable<StopInstance>, IStructuralEquatable, IComparable<StopInstance>, IComparable, IStructuralComparable
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly double _predelay;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<Guid> _target;

        /// <summary>
        /// Stores both arguments without checks, so a negative or NaN predelay and a None target
        /// are kept as given.
        /// </summary>
        public StopInstance(double predelay, FSharpOption<Guid> target)
        {
          this._predelay = predelay;
          this._target = target;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public double predelay { [DebuggerNonUserCode] get { return _predelay; } }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<Guid> target { [DebuggerNonUserCode] get { return _target; } }

        /// <summary>
        /// Routes typed comparison through the comparer overload with GenericComparer. A null
        /// argument reaches the null check there and yields 1.
        /// </summary>
        public int CompareTo(StopInstance obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

        /// <summary>
        /// An object of another type throws InvalidCastException at the cast. A null object casts
        /// to null and ends up as 1.
        /// </summary>
        public int CompareTo(object obj) => CompareTo((StopInstance)obj);

        /// <summary>
        /// Lexicographic order: predelay decides unless the two are equal, then target decides. A
        /// null other side makes this instance the greater. Under F#'s generic comparison, a None
        /// target orders before any Some.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
          StopInstance that = (StopInstance)obj;
          if (that == null) return 1;
          int c = HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, _predelay, that._predelay);
          if (c != 0) return c;
          return HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Guid>>(comp, _target, that._target);
        }

        /// <summary>
        /// Fields fold in reverse declaration order, starting from h = 0. The first step is
        /// -1640531527 + hash(target), since both shift terms are 0. The second is -1640531527 +
        /// hash(predelay) + (h &lt;&lt; 6) + (h &gt;&gt; 2), using the running h. Any field added
        /// to equality has to join this fold, or equal instances could hash differently.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
          int h = 0;
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<Guid>>(comp, _target) + ((h << 6) + (h >> 2)));
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<double>(comp, _predelay) + ((h << 6) + (h >> 2)));
          return h;
        }

        /// <summary>
        /// Parameterless hash used by dictionaries and hash sets; it runs the same fold with F#'s
        /// generic equality comparer.
        /// </summary>
        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Here predelay is compared with ==, so a NaN predelay never equals itself. The typed
        /// Equals below uses ER equality, under which NaN equals NaN. Target is compared through
        /// comp.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) =>
          obj is StopInstance that && _predelay == that._predelay && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Guid>>(comp, _target, that._target);

        /// <summary>
        /// Default equality over both fields with ER semantics; a null argument gives false.
        /// </summary>
        public bool Equals(StopInstance obj) =>
          obj != null && HashCompare.GenericEqualityERIntrinsic<double>(_predelay, obj._predelay) && HashCompare.GenericEqualityERIntrinsic<FSharpOption<Guid>>(_target, obj._target);

        /// <summary>
        /// Any object that is not a StopInstance, including null, gives false; otherwise the typed
        /// Equals decides.
        /// </summary>
        public sealed override bool Equals(object obj) => obj is StopInstance that && Equals(that);
      }

      /// <summary>
      /// Fade payload with a delay, optional target, duration and end levels per channel. Ordering,
      /// hashing and equality follow the stop record's pattern over four fields.
      /// </summary>
      [Serializable]
      [CompilationMapping(SourceConstructFlags.RecordType)]
      public sealed class FadeInstance : IEquatable<FadeInstance>, IStructuralEquatable, IComparable<FadeInstance>, IComparable, IStructuralComparable
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly double _predelay;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<Guid> _target;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly double _duration;

        /// <summary>
        /// Compared, hashed and equated generically through HashCompare. Whatever PackedChannelMap
        /// defines for those operations decides the outcome for this field.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly PackedChannelMap<double> _levels;

        /// <summary>
        /// Keeps all four values as passed; the levels map is held by reference, not copied here.
        /// </summary>
        public FadeInstance(double predelay, FSharpOption<Guid> target, double duration, PackedChannelMap<double> levels)
        {
          this._predelay = predelay;
          this._target = target;
          this._duration = duration;
          this._levels = levels;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public double predelay { [DebuggerNonUserCode] get { return _predelay; } }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<Guid> target { [DebuggerNonUserCode] get { return _target; } }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public double duration { [DebuggerNonUserCode] get { return _duration; } }

        /// <summary>
        /// The levels reached at the end of the fade.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public PackedChannelMap<double> levels { [DebuggerNonUserCode] get { return _levels; } }

        public int CompareTo(FadeInstance obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

        public int CompareTo(object obj) => CompareTo((FadeInstance)obj);

        /// <summary>
        /// Order is predelay, target, duration, then levels. For example, two fades with equal
        /// predelay and target but durations 500 and 1000 are ordered by duration, and levels is
        /// never consulted.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
          FadeInstance that = (FadeInstance)obj;
          if (that == null) return 1;
          int c = HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, _predelay, that._predelay);
          if (c != 0) return c;
          c = HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Guid>>(comp, _target, that._target);
          if (c != 0) return c;
          c = HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, _duration, that._duration);
          if (c != 0) return c;
          return HashCompare.GenericComparisonWithComparerIntrinsic<PackedChannelMap<double>>(comp, _levels, that._levels);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
          int h = 0;
          // The fold runs levels, duration, target, predelay. Each step adds the next field's hash
          // to -1640531527 plus (h << 6) + (h >> 2) of the running value. Predelay's hash is
          // therefore added unshifted at the end, while levels passes through three rounds of
          // mixing.
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<PackedChannelMap<double>>(comp, _levels) + ((h << 6) + (h >> 2)));
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<double>(comp, _duration) + ((h << 6) + (h >> 2)));
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<Guid>>(comp, _target) + ((h << 6) + (h >> 2)));
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<double>(comp, _predelay) + ((h << 6) + (h >> 2)));
          return h;
        }

        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Both doubles use ==, so NaN in predelay or duration makes an instance unequal even to
        /// itself here. Target and levels go through comp.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) =>
          obj is FadeInstance that && _predelay == that._predelay && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Guid>>(comp, _target, that._target)
          && _duration == that._duration && HashCompare.GenericEqualityWithComparerIntrinsic<PackedChannelMap<double>>(comp, _levels, that._levels);

        /// <summary>
        /// ER equality on all four fields, so NaN doubles compare equal; a null argument gives
        /// false.
        /// </summary>
        public bool Equals(FadeInstance obj) =>
          obj != null && HashCompare.GenericEqualityERIntrinsic<double>(_predelay, obj._predelay) && HashCompare.GenericEqualityERIntrinsic<FSharpOption<Guid>>(_target, obj._target)
          && HashCompare.GenericEqualityERIntrinsic<double>(_duration, obj._duration) && HashCompare.GenericEqualityERIntrinsic<PackedChannelMap<double>>(_levels, obj._levels);

        public sealed override bool Equals(object obj) => obj is FadeInstance that && Equals(that);
      }

      /// <summary>
      /// Crossfade payload with a delay, two independent optional ids inTarget and outTarget, a
      /// duration and a PanLaw. Either target may be None without the other.
      /// </summary>
      [Serializable]
      [CompilationMapping(SourceConstructFlags.RecordType)]
      public sealed class CrossfadeInstance : IEquatable<CrossfadeInstance>, IStructuralEquatable, IComparable<CrossfadeInstance>, IComparable, IStructuralComparable
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly double _predelay;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<Guid> _inTarget;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<Guid> _outTarget;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly double _duration;

        /// <summary>
        /// Unlike the other fields, PanLaw is ordered, hashed and equated through its own
        /// structural members, which receive the caller's comparer.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly PanLaw _panLaw;

        public CrossfadeInstance(double predelay, FSharpOption<Guid> inTarget, FSharpOption<Guid> outTarget, double duration, PanLaw panLaw)
        {
          this._predelay = predelay;
          this._inTarget = inTarget;
          this._outTarget = outTarget;
          this._duration = duration;
          this._panLaw = panLaw;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public double predelay { [DebuggerNonUserCode] get { return _predelay; } }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<Guid> inTarget { [DebuggerNonUserCode] get { return _inTarget; } }

        [CompilationMapping(SourceConstructFlags.Field, 2)]
        public FSharpOption<Guid> outTarget { [DebuggerNonUserCode] get { return _outTarget; } }

        [CompilationMapping(SourceConstructFlags.Field, 3)]
        public double duration { [DebuggerNonUserCode] get { return _duration; } }

        [CompilationMapping(SourceConstructFlags.Field, 4)]
        public PanLaw panLaw { [DebuggerNonUserCode] get { return _panLaw; } }

        public int CompareTo(CrossfadeInstance obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

        public int CompareTo(object obj) => CompareTo((CrossfadeInstance)obj);

        /// <summary>
        /// Order is predelay, inTarget, outTarget, duration, then panLaw. The targets are compared
        /// by position, so swapping in and out ids between two instances changes the result.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
          CrossfadeInstance that = (CrossfadeInstance)obj;
          if (that == null) return 1;
          int c = HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, _predelay, that._predelay);
          if (c != 0) return c;
          c = HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Guid>>(comp, _inTarget, that._inTarget);
          if (c != 0) return c;
          c = HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Guid>>(comp, _outTarget, that._outTarget);
          if (c != 0) return c;
          c = HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, _duration, that._duration);
          if (c != 0) return c;
          return _panLaw.CompareTo((object)that._panLaw, comp);
        }

        /// <summary>
        /// Because the fold runs in reverse, panLaw is hashed first and predelay last. Exchanging
        /// the inTarget and outTarget values changes the hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
          int h = 0;
          h = -1640531527 + (_panLaw.GetHashCode(comp) + ((h << 6) + (h >> 2)));
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<double>(comp, _duration) + ((h << 6) + (h >> 2)));
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<Guid>>(comp, _outTarget) + ((h << 6) + (h >> 2)));
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<Guid>>(comp, _inTarget) + ((h << 6) + (h >> 2)));
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<double>(comp, _predelay) + ((h << 6) + (h >> 2)));
          return h;
        }

        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Both doubles use ==, so NaN never matches. The two targets use comp, and panLaw receives
        /// comp through its Equals(object, comp).
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) =>
          obj is CrossfadeInstance that && _predelay == that._predelay
          && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Guid>>(comp, _inTarget, that._inTarget)
          && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Guid>>(comp, _outTarget, that._outTarget)
          && _duration == that._duration && _panLaw.Equals((object)that._panLaw, comp);

        /// <summary>
        /// ER equality for the doubles and targets; panLaw is decided by its own Equals. A null
        /// argument gives false.
        /// </summary>
        public bool Equals(CrossfadeInstance obj) =>
          obj != null && HashCompare.GenericEqualityERIntrinsic<double>(_predelay, obj._predelay)
          && HashCompare.GenericEqualityERIntrinsic<FSharpOption<Guid>>(_inTarget, obj._inTarget)
          && HashCompare.GenericEqualityERIntrinsic<FSharpOption<Guid>>(_outTarget, obj._outTarget)
          && HashCompare.GenericEqualityERIntrinsic<double>(_duration, obj._duration) && _panLaw.Equals(obj._panLaw);

        public sealed override bool Equals(object obj) => obj is CrossfadeInstance that && Equals(that);
      }

      /// <summary>
      /// Devamp payload with the same two fields and the same ordering, hashing and equality rules
      /// as the stop record.
      /// </summary>
      [Serializable]
      [CompilationMapping(SourceConstructFlags.RecordType)]
      public sealed class DevampInstance : IEquatable<DevampInstance>, IStructuralEquatable, IComparable<DevampInstance>, IComparable, IStructuralComparable
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly double _predelay;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<Guid> _target;

        public DevampInstance(double predelay, FSharpOption<Guid> target)
        {
          this._predelay = predelay;
          this._target = target;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public double predelay { [DebuggerNonUserCode] get { return _predelay; } }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public FSharpOption<Guid> target { [DebuggerNonUserCode] get { return _target; } }

        public int CompareTo(DevampInstance obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

        public int CompareTo(object obj) => CompareTo((DevampInstance)obj);

        public int CompareTo(object obj, IComparer comp)
        {
          DevampInstance that = (DevampInstance)obj;
          if (that == null) return 1;
          int c = HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, _predelay, that._predelay);
          if (c != 0) return c;
          return HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Guid>>(comp, _target, that._target);
        }

        public int GetHashCode(IEqualityComparer comp)
        {
          int h = 0;
          // This is the same fold as the stop record, so a DevampInstance and a StopInstance with
          // equal fields hash equal. Equals still tells them apart, because each type check
          // rejects the other type.
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<Guid>>(comp, _target) + ((h << 6) + (h >> 2)));
          h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<double>(comp, _predelay) + ((h << 6) + (h >> 2)));
          return h;
        }

        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// As in the stop record, == on predelay makes a NaN predelay unequal to itself here.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) =>
          obj is DevampInstance that && _predelay == that._predelay && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Guid>>(comp, _target, that._target);

        public bool Equals(DevampInstance obj) =>
          obj != null && HashCompare.GenericEqualityERIntrinsic<double>(_predelay, obj._predelay) && HashCompare.GenericEqualityERIntrinsic<FSharpOption<Guid>>(_target, obj._target);

        public sealed override bool Equals(object obj) => obj is DevampInstance that && Equals(that);
      }

      /// <summary>
      /// Sends an OSC message when triggered.
      /// </summary>
      [Serializable]
      [CompilationMapping(SourceConstructFlags.RecordType)]
      public sealed class OscTrigger : IEquatable<OscTrigger>, IStructuralEquatable, IComparable<OscTrigger>, IComparable, IStructuralComparable
      {
        /// <summary>
        /// The only field. All ordering, hashing and equality for this record go to the message's
        /// own members.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly global::FSharp.Osc.OscMessage _message;

        /// <summary>
        /// The message is stored as given, without a null check.
        /// </summary>
        public OscTrigger(global::FSharp.Osc.OscMessage message)
        {
          this._message = message;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public global::FSharp.Osc.OscMessage message { [DebuggerNonUserCode] get { return _message; } }

        public int CompareTo(OscTrigger obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

        public int CompareTo(object obj) => CompareTo((OscTrigger)obj);

        /// <summary>
        /// A null other side gives 1. Otherwise the message's comparer-aware CompareTo decides,
        /// with comp passed through.
        /// </summary>
        public int CompareTo(object obj, IComparer comp)
        {
          OscTrigger that = (OscTrigger)obj;
          if (that == null) return 1;
          return _message.CompareTo((object)that._message, comp);
        }

        /// <summary>
        /// Single-field form of the record fold: starting from h = 0, both shift terms vanish,
        /// leaving -1640531527 plus the message hash.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp) => -1640531527 + _message.GetHashCode(comp);

        public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

        /// <summary>
        /// Returns false for any other type or null; the messages are then equated with comp.
        /// </summary>
        public bool Equals(object obj, IEqualityComparer comp) => obj is OscTrigger that && _message.Equals((object)that._message, comp);

        /// <summary>
        /// Default equality calls the message's own Equals, without comp and without the ER
        /// intrinsics the other records use.
        /// </summary>
        public bool Equals(OscTrigger obj) => obj != null && _message.Equals(obj._message);

        public sealed override bool Equals(object obj) => obj is OscTrigger that && Equals(that);
      }
    }
  }
}
