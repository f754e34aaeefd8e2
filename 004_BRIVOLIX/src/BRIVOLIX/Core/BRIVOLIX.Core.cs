/*
 * Defines two value types with structural equality, ordering and hashing: a SoundInstance record
 * that ties a Guid and a file path to audio info, and a Trigger union with six cases that each
 * wrap one payload. SoundInstance compares its own three fields in a fixed order. Trigger keeps an
 * integer tag that each case constructor sets. Every comparison or equality check looks at the
 * tags first. Same-tag pairs are then handed to AppModel helpers or to the payloads' own Equals.
 * Text forms for both types come from FSharp.Core's "%+A" structured formatting, and Trigger cases
 * can only be built through its static NewXxx factories.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Audio;

namespace BRIVOLIX.Core {
  public static partial class AppModel {
    /// <summary>
    /// Record of three fields exposed through read-only properties. Equality, hashing and ordering
    /// all use soundGuid, soundPath and soundInfo. Ordering checks them in that order and stops at
    /// the first one that differs.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class SoundInstance : IEquatable<SoundInstance>, IStructuralEquatable, IComparable<SoundInstance>, IComparable, IStructuralComparable {
      /// <summary>
      /// Backing field for id. It is the first key in both CompareTo overloads and the last value
      /// mixed into the hash.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal Guid soundGuid;
      /// <summary>
      /// Backing field for path. It is always compared ordinally, so "a.wav" and "A.wav" are
      /// unequal and sort apart no matter which comparer is passed in.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal string soundPath;
      /// <summary>
      /// Backing field for info. Its comparer-taking CompareTo, Equals and GetHashCode are called,
      /// so the type must support structural comparison and equality.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal BRIVOLIX.Core.Audio.SoundInstanceInfo soundInfo;
      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public Guid id {
        [DebuggerNonUserCode]
        get { return this.soundGuid; }
      }
      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public string path {
        [DebuggerNonUserCode]
        get { return this.soundPath; }
      }
      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public BRIVOLIX.Core.Audio.SoundInstanceInfo info {
        [DebuggerNonUserCode]
        get { return this.soundInfo; }
      }
      /// <summary>
      /// Stores the arguments without checks, so a null path is accepted. The hash gives a null
      /// path 0, and string.CompareOrdinal orders null before any string.
      /// </summary>
      [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(SoundInstance))]
      public SoundInstance(Guid id, string path, BRIVOLIX.Core.Audio.SoundInstanceInfo info) {
        this.soundGuid = id;
        this.soundPath = path;
        this.soundInfo = info;
      }
      public override string ToString() {
        // Formats with FSharp.Core's sprintf "%+A", which prints the record structurally with its
        // field names rather than the type name alone.
        return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<SoundInstance, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<SoundInstance, string>, global::Microsoft.FSharp.Core.Unit, string, string, SoundInstance>("%+A")).Invoke(this);
      }
      /// <summary>
      /// Lexicographic comparison: first the Guid through FSharp.Core's GenericComparer, then the
      /// path ordinally, then info. The first non-zero result is returned. For example, with equal
      /// ids and paths "a" and "b", CompareOrdinal gives a negative value and info is never
      /// consulted. A null obj sorts before this instance, so the result is 1.
      /// </summary>
      public int CompareTo(SoundInstance obj) {
        if (this == null) {
          if (obj == null) {
            return 0;
          }
          else {
            return -1;
          }
        }
        else {
          if (obj == null) {
            return 1;
          }
          else {
            int num;
            // A negative or positive result here decides the order at once; only equal Guids go on
            // to the path.
            int num2 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Guid>(LanguagePrimitives.GenericComparer, this.soundGuid, obj.soundGuid);
            if (num2 < 0) {
              return num2;
            }
            else {
              if (num2 > 0) {
                return num2;
              }
              else {
                // CompareOrdinal returns the difference of the first unequal chars, not just -1 or
                // 1, so callers should test only the sign.
                int num3 = num = string.CompareOrdinal(this.soundPath, obj.soundPath);
                if (num3 < 0) {
                  return num;
                }
                else {
                  if (num3 > 0) {
                    return num;
                  }
                  else {
                    // Only reached when id and path both match, so info alone decides the order.
                    return this.soundInfo.CompareTo((object)obj.soundInfo, LanguagePrimitives.GenericComparer);
                  }
                }
              }
            }
          }
        }
      }
      /// <summary>
      /// Hard cast: an argument of another type throws InvalidCastException, while null passes the
      /// cast and yields 1.
      /// </summary>
      public int CompareTo(object obj) {
        return this.CompareTo((SoundInstance)obj);
      }
      /// <summary>
      /// Same field order as CompareTo(SoundInstance), but comp is passed to the Guid and info
      /// comparisons. The path still uses CompareOrdinal whatever comp is.
      /// </summary>
      public int CompareTo(object obj, IComparer comp) {
        SoundInstance obj2 = (SoundInstance)obj;
        if (this == null) {
          if ((SoundInstance)obj == null) {
            return 0;
          }
          else {
            return -1;
          }
        }
        else {
          if ((SoundInstance)obj == null) {
            return 1;
          }
          else {
            int num;
            int num2 = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Guid>(comp, this.soundGuid, obj2.soundGuid);
            if (num2 < 0) {
              return num2;
            }
            else {
              if (num2 > 0) {
                return num2;
              }
              else {
                int num3 = num = string.CompareOrdinal(this.soundPath, obj2.soundPath);
                if (num3 < 0) {
                  return num;
                }
                else {
                  if (num3 > 0) {
                    return num;
                  }
                  else {
                    return this.soundInfo.CompareTo((object)obj2.soundInfo, comp);
                  }
                }
              }
            }
          }
        }
      }
      /// <summary>
      /// Folds three field hashes in the order info, path, id. Each step computes seed + (fieldHash
      /// + (num &lt;&lt; 6) + (num &gt;&gt; 2)), where num is the running value. Because of the
      /// shifts, swapping values between steps changes the result.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp) {
        if (this == null) {
          return 0;
        }
        else {
          int num = 0;
          // num is still 0 here, so both shift terms are 0 and the value is just the seed plus
          // info's hash.
          num = -1640531527 + (this.soundInfo.GetHashCode(comp) + ((num << 6) + (num >> 2)));
          int num2 = -1640531527;
          string obj = this.soundPath;
          int num3;
          if (obj == null) {
            num3 = 0;
          }
          else {
            // The path hash uses string.GetHashCode rather than comp, which matches the ordinal
            // string.Equals used by Equals.
            num3 = ((object)obj).GetHashCode();
          }
          num = num2 + (num3 + ((num << 6) + (num >> 2)));
          // The id is mixed in last, with comp. It is the only field hashed through the
          // FSharp.Core generic hash.
          return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Guid>(comp, this.soundGuid) + ((num << 6) + (num >> 2)));
        }
      }
      /// <summary>
      /// Uses FSharp.Core's GenericEqualityComparer, so objects that Equals calls equal land in the
      /// same bucket of a Dictionary or HashSet.
      /// </summary>
      public sealed override int GetHashCode() {
        return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }
      /// <summary>
      /// Structural equality against any object. A null argument or one of another type gives
      /// false. The id is checked with comp, the path with ordinal string.Equals, and info with its
      /// comparer-taking Equals, stopping at the first mismatch.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) {
        if (this == null) {
          return obj == null;
        }
        else {
          SoundInstance soundInstance = obj as SoundInstance;
          if (soundInstance != null) {
            if (LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Guid>(comp, this.soundGuid, soundInstance.soundGuid)) {
              if (string.Equals(this.soundPath, soundInstance.soundPath)) {
                return this.soundInfo.Equals((object)soundInstance.soundInfo, comp);
              }
              else {
                return false;
              }
            }
            else {
              return false;
            }
          }
          else {
            return false;
          }
        }
      }
      /// <summary>
      /// Typed equality reached from Equals(object). Guids use FSharp.Core's ER equality intrinsic,
      /// and info uses its own Equals with no comparer.
      /// </summary>
      public bool Equals(SoundInstance obj) {
        if (this == null) {
          return obj == null;
        }
        else {
          if (obj != null) {
            if (LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Guid>(this.soundGuid, obj.soundGuid)) {
              if (string.Equals(this.soundPath, obj.soundPath)) {
                return this.soundInfo.Equals(obj.soundInfo);
              }
              else {
                return false;
              }
            }
            else {
              return false;
            }
          }
          else {
            return false;
          }
        }
      }
      /// <summary>
      /// The as-cast turns a wrong type or null into null, so the result is false instead of an
      /// exception.
      /// </summary>
      public sealed override bool Equals(object obj) {
        SoundInstance soundInstance = obj as SoundInstance;
        if (soundInstance != null) {
          return this.Equals(soundInstance);
        }
        else {
          return false;
        }
      }
    }
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [DebuggerDisplay("{__DebugDisplay(),nq}")]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract partial class Trigger : IEquatable<AppModel.Trigger>, IStructuralEquatable, IComparable<AppModel.Trigger>, IComparable, IStructuralComparable {
      /// <summary>
      /// Case number set once by each nested case constructor: Start 0, Stop 1, Fade 2, Crossfade
      /// 3, Devamp 4, Osc 5. The Is* properties, ordering and equality all read it to tell cases
      /// apart without type tests.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _tag;
      /// <summary>
      /// The constructors are internal, so these static factories are the public way to build a
      /// Trigger. Each one wraps its payload in the matching nested subclass.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static AppModel.Trigger NewStartTrigger(AudioCommands.StartInstance item) {
        return new AppModel.Trigger.StartTrigger(item);
      }
      /// <summary>
      /// Each Is* property is true only when Tag equals its case's number, here 0.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsStartTrigger {
        [DebuggerNonUserCode]
        get {
          return this.Tag == 0;
        }
      }
      /// <summary>
      /// The payload type comes from AppModel.Triggers, unlike StartTrigger's, which comes from
      /// AudioCommands.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static AppModel.Trigger NewStopTrigger(AppModel.Triggers.StopInstance item) {
        return new AppModel.Trigger.StopTrigger(item);
      }
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsStopTrigger {
        [DebuggerNonUserCode]
        get {
          return this.Tag == 1;
        }
      }
      [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
      public static AppModel.Trigger NewFadeTrigger(AppModel.Triggers.FadeInstance item) {
        return new AppModel.Trigger.FadeTrigger(item);
      }
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsFadeTrigger {
        [DebuggerNonUserCode]
        get {
          return this.Tag == 2;
        }
      }
      [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
      public static AppModel.Trigger NewCrossfadeTrigger(AppModel.Triggers.CrossfadeInstance item) {
        return new AppModel.Trigger.CrossfadeTrigger(item);
      }
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsCrossfadeTrigger {
        [DebuggerNonUserCode]
        get {
          return this.Tag == 3;
        }
      }
      [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
      public static AppModel.Trigger NewDevampTrigger(AppModel.Triggers.DevampInstance item) {
        return new AppModel.Trigger.DevampTrigger(item);
      }
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsDevampTrigger {
        [DebuggerNonUserCode]
        get {
          return this.Tag == 4;
        }
      }
      /// <summary>
      /// The payload type AppModel.Triggers.OscTrigger shares its simple name with the nested case
      /// class Trigger.OscTrigger, so the payload type is fully qualified here.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
      public static AppModel.Trigger NewOscTrigger(AppModel.Triggers.OscTrigger item) {
        return new AppModel.Trigger.OscTrigger(item);
      }
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsOscTrigger {
        [DebuggerNonUserCode]
        get {
          return this.Tag == 5;
        }
      }
      /// <summary>
      /// Internal, so only the nested case classes, each passing its fixed tag, can derive from
      /// Trigger.
      /// </summary>
      [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.Trigger))]
      [DebuggerNonUserCode]
      internal Trigger(int _tag) {
        this._tag = _tag;
      }
      /// <summary>
      /// Read-only view of _tag. The Equals switch uses it, and the Is* properties go through it.
      /// </summary>
      [DebuggerNonUserCode]
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag {
        [DebuggerNonUserCode]
        get {
          return this._tag;
        }
      }
      [SpecialName]
      [DebuggerNonUserCode]
      internal object __DebugDisplay() {
        // Debugger text uses FSharp.Core structured formatting, tied in through the
        // DebuggerDisplay attribute on the class and on each case.
        return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<AppModel.Trigger, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<AppModel.Trigger, string>, global::Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
      }
      public override string ToString() {
        return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<AppModel.Trigger, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<AppModel.Trigger, string>, global::Microsoft.FSharp.Core.Unit, string, string, AppModel.Trigger>("%+A")).Invoke(this);
      }
      /// <summary>
      /// Different cases are ordered by tag difference. For example, Stop (1) against Osc (5) gives
      /// 1 - 5 = -4, so cases sort in the order of their numbers. Tags lie in 0..5, so the
      /// subtraction cannot overflow. Same-case pairs go to AppModel.CompareTriggers.
      /// </summary>
      public int CompareTo(AppModel.Trigger obj) {
        if (this == null) {
          if (obj == null) {
            return 0;
          }
          else {
            return -1;
          }
        }
        else {
          if (obj == null) {
            return 1;
          }
          else {
            int num = this._tag;
            int num2 = obj._tag;
            if (num == num2) {
              return AppModel.CompareTriggers(this, obj, null);
            }
            else {
              return num - num2;
            }
          }
        }
      }
      /// <summary>
      /// Hard cast: a non-Trigger argument throws InvalidCastException, and null returns 1.
      /// </summary>
      public int CompareTo(object obj) {
        return this.CompareTo((AppModel.Trigger)obj);
      }
      /// <summary>
      /// Same tag-first rule as CompareTo(Trigger), but same-tag pairs go to
      /// CompareTriggersWithComparer together with comp.
      /// </summary>
      public int CompareTo(object obj, IComparer comp) {
        AppModel.Trigger obj2 = (AppModel.Trigger)obj;
        if (this == null) {
          if ((AppModel.Trigger)obj == null) {
            return 0;
          }
          else {
            return -1;
          }
        }
        else {
          if ((AppModel.Trigger)obj == null) {
            return 1;
          }
          else {
            int num = this._tag;
            int num2 = obj2._tag;
            if (num == num2) {
              return AppModel.CompareTriggersWithComparer(comp, this, obj2, null);
            }
            else {
              return num - num2;
            }
          }
        }
      }
      /// <summary>
      /// Hashing is handed entirely to AppModel.GetTriggerHashCode with comp; the tag is not mixed
      /// in here.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp) {
        if (this == null) {
          return 0;
        }
        else {
          return AppModel.GetTriggerHashCode(comp, this, null);
        }
      }
      /// <summary>
      /// Uses FSharp.Core's GenericEqualityComparer, the same default the record type uses.
      /// </summary>
      public sealed override int GetHashCode() {
        return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }
      /// <summary>
      /// Mismatched tags return false before the helper runs, so AppModel.TriggersEqual only ever
      /// sees two values of the same case.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) {
        if (this == null) {
          return obj == null;
        }
        else {
          AppModel.Trigger trigger = obj as AppModel.Trigger;
          if (trigger != null) {
            int num = this._tag;
            int num2 = trigger._tag;
            if (num == num2) {
              return AppModel.TriggersEqual(this, trigger, comp, null);
            }
            else {
              return false;
            }
          }
          else {
            return false;
          }
        }
      }
      /// <summary>
      /// Dispatches per case itself rather than through TriggersEqual. Once the tags match, both
      /// sides are cast to that tag's subclass and their payloads are compared with the payloads'
      /// own Equals. The casts hold because each subclass always passes the same fixed tag.
      /// </summary>
      public bool Equals(AppModel.Trigger obj) {
        if (this == null) {
          return obj == null;
        }
        else {
          if (obj != null) {
            int num = this._tag;
            int num2 = obj._tag;
            if (num == num2) {
              // Switches on this.Tag; that is enough because obj's tag was just shown to be equal.
              switch (this.Tag) {
                case 5:
                  return ((AppModel.Trigger.OscTrigger)this).item.Equals(((AppModel.Trigger.OscTrigger)obj).item);
                case 4:
                  return ((AppModel.Trigger.DevampTrigger)this).item.Equals(((AppModel.Trigger.DevampTrigger)obj).item);
                case 3:
                  return ((AppModel.Trigger.CrossfadeTrigger)this).item.Equals(((AppModel.Trigger.CrossfadeTrigger)obj).item);
                case 2:
                  return ((AppModel.Trigger.FadeTrigger)this).item.Equals(((AppModel.Trigger.FadeTrigger)obj).item);
                case 1:
                  return ((AppModel.Trigger.StopTrigger)this).item.Equals(((AppModel.Trigger.StopTrigger)obj).item);
                // The default branch covers tag 0, the StartTrigger case.
                default:
                  return ((AppModel.Trigger.StartTrigger)this).item.Equals(((AppModel.Trigger.StartTrigger)obj).item);
              }
            }
            else {
              return false;
            }
          }
          else {
            return false;
          }
        }
      }
      /// <summary>
      /// The as-cast makes null or a non-Trigger argument return false rather than throw.
      /// </summary>
      public sealed override bool Equals(object obj) {
        AppModel.Trigger trigger = obj as AppModel.Trigger;
        if (trigger != null) {
          return this.Equals(trigger);
        }
        else {
          return false;
        }
      }
      /// <summary>
      /// Case 0, wrapping an AudioCommands.StartInstance. The debugger shows it through
      /// StartTriggerDebugView.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(AppModel.Trigger.StartTriggerDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class StartTrigger : AppModel.Trigger {
        /// <summary>
        /// Readonly payload set only by the constructor; Item exposes it and Equals reads it
        /// directly.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AudioCommands.StartInstance item;
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.Trigger))]
        [DebuggerNonUserCode]
        internal StartTrigger(AudioCommands.StartInstance item) : base(0) {
          this.item = item;
        }
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        [DebuggerNonUserCode]
        public AudioCommands.StartInstance Item {
          [DebuggerNonUserCode]
          get {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Case 1, wrapping an AppModel.Triggers.StopInstance.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(AppModel.Trigger.StopTriggerDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class StopTrigger : AppModel.Trigger {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.Triggers.StopInstance item;
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.Trigger))]
        [DebuggerNonUserCode]
        internal StopTrigger(AppModel.Triggers.StopInstance item) : base(1) {
          this.item = item;
        }
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        [DebuggerNonUserCode]
        public AppModel.Triggers.StopInstance Item {
          [DebuggerNonUserCode]
          get {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Case 2, wrapping an AppModel.Triggers.FadeInstance.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(AppModel.Trigger.FadeTriggerDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class FadeTrigger : AppModel.Trigger {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.Triggers.FadeInstance item;
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.Trigger))]
        [DebuggerNonUserCode]
        internal FadeTrigger(AppModel.Triggers.FadeInstance item) : base(2) {
          this.item = item;
        }
        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        [DebuggerNonUserCode]
        public AppModel.Triggers.FadeInstance Item {
          [DebuggerNonUserCode]
          get {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Case 3, wrapping an AppModel.Triggers.CrossfadeInstance.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(AppModel.Trigger.CrossfadeTriggerDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class CrossfadeTrigger : AppModel.Trigger {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.Triggers.CrossfadeInstance item;
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.Trigger))]
        [DebuggerNonUserCode]
        internal CrossfadeTrigger(AppModel.Triggers.CrossfadeInstance item) : base(3) {
          this.item = item;
        }
        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        [DebuggerNonUserCode]
        public AppModel.Triggers.CrossfadeInstance Item {
          [DebuggerNonUserCode]
          get {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Case 4, wrapping an AppModel.Triggers.DevampInstance.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(AppModel.Trigger.DevampTriggerDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class DevampTrigger : AppModel.Trigger {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.Triggers.DevampInstance item;
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.Trigger))]
        [DebuggerNonUserCode]
        internal DevampTrigger(AppModel.Triggers.DevampInstance item) : base(4) {
          this.item = item;
        }
        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        [DebuggerNonUserCode]
        public AppModel.Triggers.DevampInstance Item {
          [DebuggerNonUserCode]
          get {
            return this.item;
          }
        }
      }
      /// <summary>
      /// Case 5. Inside Trigger the bare name OscTrigger means this case class, so its payload
      /// field and property spell out AppModel.Triggers.OscTrigger in full.
      /// </summary>
      [Serializable]
      [SpecialName]
      [DebuggerTypeProxy(typeof(AppModel.Trigger.OscTriggerDebugView))]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      public class OscTrigger : AppModel.Trigger {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AppModel.Triggers.OscTrigger item;
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.Trigger))]
        [DebuggerNonUserCode]
        internal OscTrigger(AppModel.Triggers.OscTrigger item) : base(5) {
          this.item = item;
        }
        [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
        [DebuggerNonUserCode]
        public AppModel.Triggers.OscTrigger Item {
          [DebuggerNonUserCode]
          get {
            return this.item;
          }
        }
      }
      [SpecialName]
      internal partial class StartTriggerDebugView {
        /// <summary>
        /// Holds the StartTrigger that the debugger displays through the DebuggerTypeProxy set on
        /// that case.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal StartTrigger _obj;
        /// <summary>
        /// The debugger calls this with the object being inspected; it is only stored for display.
        /// </summary>
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.Trigger))]
        [DebuggerNonUserCode]
        public StartTriggerDebugView(StartTrigger obj) {
          this._obj = obj;
        }
      }
    }
  }
}
