/*
 * Supplies the trigger-editing message unions: TriggerMsg's case factories, case tests and
 * structural members, plus CrossfadeTriggerMsg and the single-case StartTriggerMsg and
 * FadeTriggerMsg. Every case class fixes an integer tag. Comparison orders by tag and then by
 * payload. Hashing mixes the tag with the payload hash, and equality requires equal tags before it
 * reads payloads. Nested proxy classes give the debugger a named view of a case's payload.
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
    public abstract partial class TriggerMsg
    {
      /// <summary>
      /// The case number that every comparison, hash and Is-test switches on. The switches below
      /// handle 0 to 8 explicitly and send every other tag to ShiftTriggerInList.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag
      {
        [DebuggerNonUserCode]
        get { return _tag; }
      }

      /// <summary>
      /// Case 2 wraps a CrossfadeTriggerMsg payload, and IsCrossfadeTriggerMsg tests for the same
      /// number.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
      public static TriggerMsg NewCrossfadeTriggerMsg(AppModel.CrossfadeTriggerMsg item) => new CrossfadeTriggerMsg(item);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsCrossfadeTriggerMsg => Tag == 2;

      [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
      public static TriggerMsg NewStopTriggerMsg(AppModel.StopTriggerMsg item) => new StopTriggerMsg(item);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsStopTriggerMsg => Tag == 3;

      [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
      public static TriggerMsg NewDevampTriggerMsg(AppModel.DevampTriggerMsg item) => new DevampTriggerMsg(item);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsDevampTriggerMsg => Tag == 4;

      [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
      public static TriggerMsg NewOscTriggerMsg(AppModel.OscTriggerMsg item) => new OscTriggerMsg(item);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsOscTriggerMsg => Tag == 5;

      [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
      public static TriggerMsg NewInsertTrigger(Trigger item) => new InsertTrigger(item);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsInsertTrigger => Tag == 6;

      [CompilationMapping(SourceConstructFlags.UnionCase, 7)]
      public static TriggerMsg NewUpdateTrigger(Trigger item) => new UpdateTrigger(item);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsUpdateTrigger => Tag == 7;

      /// <summary>
      /// Case 8 carries a single bool payload.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 8)]
      public static TriggerMsg NewDeleteTrigger(bool _removeOrphanedSoundInstances) => new DeleteTrigger(_removeOrphanedSoundInstances);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsDeleteTrigger => Tag == 8;

      /// <summary>
      /// Case 9 carries one int payload, which is compared, hashed and tested for equality as a
      /// plain int.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 9)]
      public static TriggerMsg NewShiftTriggerInList(int _triggerIChange) => new ShiftTriggerInList(_triggerIChange);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public bool IsShiftTriggerInList => Tag == 9;

      public int CompareTo(TriggerMsg obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((TriggerMsg)obj);

      /// <summary>
      /// Orders by case first, then by the payload of that case with the given comparer.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        // The cast throws for an argument that is not a TriggerMsg. A null argument returns 1, so
        // this value sorts after null.
        TriggerMsg other = (TriggerMsg)obj;
        if (other == null) return 1;
        // Different cases are ordered by tag difference and payloads are never read. Example: a
        // stop edit (tag 3) against an OSC edit (tag 5) gives -2.
        if (_tag != other._tag) return _tag - other._tag;
        // The tags match here, so each branch can cast both values to the same case class.
        switch (Tag)
        {
          case 0: return ((StartTriggerMsg)this).item.CompareTo((object)((StartTriggerMsg)other).item, comp);
          case 1: return ((FadeTriggerMsg)this).item.CompareTo((object)((FadeTriggerMsg)other).item, comp);
          case 2: return ((CrossfadeTriggerMsg)this).item.CompareTo((object)((CrossfadeTriggerMsg)other).item, comp);
          case 3: return ((StopTriggerMsg)this).item.CompareTo((object)((StopTriggerMsg)other).item, comp);
          case 4: return ((DevampTriggerMsg)this).item.CompareTo((object)((DevampTriggerMsg)other).item, comp);
          case 5: return ((OscTriggerMsg)this).item.CompareTo((object)((OscTriggerMsg)other).item, comp);
          case 6: return ((InsertTrigger)this).item.CompareTo((object)((InsertTrigger)other).item, comp);
          case 7: return ((UpdateTrigger)this).item.CompareTo((object)((UpdateTrigger)other).item, comp);
          // Bool payloads order false before true.
          case 8: return ((DeleteTrigger)this)._removeOrphanedSoundInstances.CompareTo(((DeleteTrigger)other)._removeOrphanedSoundInstances);
          default: return ((ShiftTriggerInList)this)._triggerIChange.CompareTo(((ShiftTriggerInList)other)._triggerIChange);
        }
      }

      /// <summary>
      /// Returns a constant plus the payload hash plus (tag &lt;&lt; 6) plus (tag &gt;&gt; 2).
      /// Example: DeleteTrigger(true) has tag 8 and payload 1, giving the constant plus 512 + 2 + 1
      /// = 515. For ShiftTriggerInList(3), tag 9 adds 576 + 2, giving the constant plus 581.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        int num = _tag;
        int item;
        switch (Tag)
        {
          case 0: item = ((StartTriggerMsg)this).item.GetHashCode(comp); break;
          case 1: item = ((FadeTriggerMsg)this).item.GetHashCode(comp); break;
          case 2: item = ((CrossfadeTriggerMsg)this).item.GetHashCode(comp); break;
          case 3: item = ((StopTriggerMsg)this).item.GetHashCode(comp); break;
          case 4: item = ((DevampTriggerMsg)this).item.GetHashCode(comp); break;
          case 5: item = ((OscTriggerMsg)this).item.GetHashCode(comp); break;
          case 6: item = ((InsertTrigger)this).item.GetHashCode(comp); break;
          case 7: item = ((UpdateTrigger)this).item.GetHashCode(comp); break;
          case 8: item = ((DeleteTrigger)this)._removeOrphanedSoundInstances ? 1 : 0; break;
          default: item = ((ShiftTriggerInList)this)._triggerIChange; break;
        }
        return -1640531527 + (item + ((num << 6) + (num >> 2)));
      }

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Uses as rather than a cast, so null or any other type gives false instead of throwing.
      /// Differing tags give false before any payload is read.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        TriggerMsg other = obj as TriggerMsg;
        if (other == null || _tag != other._tag) return false;
        switch (Tag)
        {
          case 0: return ((StartTriggerMsg)this).item.Equals((object)((StartTriggerMsg)other).item, comp);
          case 1: return ((FadeTriggerMsg)this).item.Equals((object)((FadeTriggerMsg)other).item, comp);
          case 2: return ((CrossfadeTriggerMsg)this).item.Equals((object)((CrossfadeTriggerMsg)other).item, comp);
          case 3: return ((StopTriggerMsg)this).item.Equals((object)((StopTriggerMsg)other).item, comp);
          case 4: return ((DevampTriggerMsg)this).item.Equals((object)((DevampTriggerMsg)other).item, comp);
          case 5: return ((OscTriggerMsg)this).item.Equals((object)((OscTriggerMsg)other).item, comp);
          case 6: return ((InsertTrigger)this).item.Equals((object)((InsertTrigger)other).item, comp);
          case 7: return ((UpdateTrigger)this).item.Equals((object)((UpdateTrigger)other).item, comp);
          // Compares the bools directly; comp plays no part.
          case 8: return ((DeleteTrigger)this)._removeOrphanedSoundInstances == ((DeleteTrigger)other)._removeOrphanedSoundInstances;
          default: return ((ShiftTriggerInList)this)._triggerIChange == ((ShiftTriggerInList)other)._triggerIChange;
        }
      }

      internal partial class UpdateTriggerProxy
      {
        /// <summary>
        /// Debugger view for case 7 that shows its Trigger payload as Item.
        /// </summary>
        public UpdateTriggerProxy(AppModel.TriggerMsg.UpdateTrigger obj) => this._obj = obj;

        [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
        public Trigger Item => this._obj.item;
      }

      /// <summary>
      /// Debugger view for case 8. It holds the case value and reads its bool on demand.
      /// </summary>
      internal class DeleteTriggerProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AppModel.TriggerMsg.DeleteTrigger _obj;

        public DeleteTriggerProxy(AppModel.TriggerMsg.DeleteTrigger obj) => this._obj = obj;

        [CompilationMapping(SourceConstructFlags.Field, 8, 0)]
        public bool removeOrphanedSoundInstances => this._obj._removeOrphanedSoundInstances;
      }

      /// <summary>
      /// Debugger view for case 9. It shows the int payload under the name triggerIChange.
      /// </summary>
      internal class ShiftTriggerInListProxy
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal AppModel.TriggerMsg.ShiftTriggerInList _obj;

        public ShiftTriggerInListProxy(AppModel.TriggerMsg.ShiftTriggerInList obj) => this._obj = obj;

        [CompilationMapping(SourceConstructFlags.Field, 9, 0)]
        public int triggerIChange => this._obj._triggerIChange;
      }
    }

    /// <summary>
    /// Edits to a crossfade trigger: 0 SetPredelay, 1 SetInTarget, 2 SetOutTarget, 3 SetDuration,
    /// 4 SetPanLaw.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract partial class CrossfadeTriggerMsg : IEquatable<CrossfadeTriggerMsg>, IStructuralEquatable, IComparable<CrossfadeTriggerMsg>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// Set once through the internal constructor, so only the nested case classes choose a tag.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _tag;

      [DebuggerNonUserCode]
      internal CrossfadeTriggerMsg(int _tag)
      {
        this._tag = _tag;
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag => _tag;

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static CrossfadeTriggerMsg NewSetPredelay(double item) => new SetPredelay(item);

      /// <summary>
      /// The payload is an optional Guid. None and Some values compare, hash and test for equality
      /// through F#'s generic option handling.
      /// </summary>
      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static CrossfadeTriggerMsg NewSetInTarget(FSharpOption<Guid> item) => new SetInTarget(item);

      [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
      public static CrossfadeTriggerMsg NewSetOutTarget(FSharpOption<Guid> item) => new SetOutTarget(item);

      [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
      public static CrossfadeTriggerMsg NewSetDuration(double item) => new SetDuration(item);

      [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
      public static CrossfadeTriggerMsg NewSetPanLaw(PanLaw item) => new SetPanLaw(item);

      public int CompareTo(CrossfadeTriggerMsg obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((CrossfadeTriggerMsg)obj);

      /// <summary>
      /// Orders by tag first, then by payload. Doubles and optional Guids go through F#'s generic
      /// comparison with comp; the pan law compares itself. Example: SetPredelay(0.5) against
      /// SetDuration(0.5) gives 0 - 3 = -3.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        CrossfadeTriggerMsg other = (CrossfadeTriggerMsg)obj;
        if (other == null) return 1;
        if (_tag != other._tag) return _tag - other._tag;
        switch (Tag)
        {
          case 0: return HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, ((SetPredelay)this).item, ((SetPredelay)other).item);
          case 1: return HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Guid>>(comp, ((SetInTarget)this).item, ((SetInTarget)other).item);
          case 2: return HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<Guid>>(comp, ((SetOutTarget)this).item, ((SetOutTarget)other).item);
          case 3: return HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, ((SetDuration)this).item, ((SetDuration)other).item);
          default: return ((SetPanLaw)this).item.CompareTo((object)((SetPanLaw)other).item, comp);
        }
      }

      /// <summary>
      /// Mixes tag and payload the same way as TriggerMsg. SetPredelay has tag 0, so only the
      /// constant and the payload hash remain.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        int num = _tag;
        int item;
        switch (Tag)
        {
          case 0: item = HashCompare.GenericHashWithComparerIntrinsic<double>(comp, ((SetPredelay)this).item); break;
          case 1: item = HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<Guid>>(comp, ((SetInTarget)this).item); break;
          case 2: item = HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<Guid>>(comp, ((SetOutTarget)this).item); break;
          case 3: item = HashCompare.GenericHashWithComparerIntrinsic<double>(comp, ((SetDuration)this).item); break;
          default: item = ((SetPanLaw)this).item.GetHashCode(comp); break;
        }
        return -1640531527 + (item + ((num << 6) + (num >> 2)));
      }

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Null or another type gives false, as do differing tags.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        CrossfadeTriggerMsg other = obj as CrossfadeTriggerMsg;
        if (other == null || _tag != other._tag) return false;
        switch (Tag)
        {
          // Doubles are compared with ==, so a NaN predelay or duration never equals another,
          // whatever comp is.
          case 0: return ((SetPredelay)this).item == ((SetPredelay)other).item;
          case 1: return HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Guid>>(comp, ((SetInTarget)this).item, ((SetInTarget)other).item);
          case 2: return HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<Guid>>(comp, ((SetOutTarget)this).item, ((SetOutTarget)other).item);
          case 3: return ((SetDuration)this).item == ((SetDuration)other).item;
          default: return ((SetPanLaw)this).item.Equals((object)((SetPanLaw)other).item, comp);
        }
      }

      /// <summary>
      /// Passes the ER comparer, but the double cases ignore comp and still compare with ==.
      /// </summary>
      public bool Equals(CrossfadeTriggerMsg obj) => obj != null && Equals((object)obj, LanguagePrimitives.GenericEqualityERComparer);

      public sealed override bool Equals(object obj) => obj is CrossfadeTriggerMsg other && Equals(other);

      [Serializable]
      [DebuggerTypeProxy(typeof(AppModel.CrossfadeTriggerMsg.SetPredelayProxy))]
      public class SetPredelay : AppModel.CrossfadeTriggerMsg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly double item;

        /// <summary>
        /// base(0) fixes this case's tag, and the payload is set once.
        /// </summary>
        internal SetPredelay(double item) : base(0) { this.item = item; }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public double Item => item;
      }

      [Serializable]
      [DebuggerTypeProxy(typeof(AppModel.CrossfadeTriggerMsg.SetInTargetProxy))]
      public class SetInTarget : AppModel.CrossfadeTriggerMsg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<Guid> item;

        /// <summary>
        /// base(1) fixes this case's tag, and the optional Guid is stored as given.
        /// </summary>
        internal SetInTarget(FSharpOption<Guid> item) : base(1) { this.item = item; }

        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public FSharpOption<Guid> Item => item;
      }

      [Serializable]
      [DebuggerTypeProxy(typeof(AppModel.CrossfadeTriggerMsg.SetOutTargetProxy))]
      public class SetOutTarget : AppModel.CrossfadeTriggerMsg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpOption<Guid> item;

        /// <summary>
        /// base(2) fixes this case's tag, and the optional Guid is stored as given.
        /// </summary>
        internal SetOutTarget(FSharpOption<Guid> item) : base(2) { this.item = item; }

        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        public FSharpOption<Guid> Item => item;
      }
    }

    /// <summary>
    /// Edits to a start trigger. Single case: its predelay.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class StartTriggerMsg : IEquatable<StartTriggerMsg>, IStructuralEquatable, IComparable<StartTriggerMsg>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// The only payload. A single-case union stores no tag, and Tag returns 0.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly double item;

      /// <summary>
      /// Internal, so code outside the assembly builds values through NewSetPredelay.
      /// </summary>
      internal StartTriggerMsg(double item) { this.item = item; }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static StartTriggerMsg NewSetPredelay(double item) => new StartTriggerMsg(item);

      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      public double Item => item;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag => 0;

      public int CompareTo(StartTriggerMsg obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((StartTriggerMsg)obj);

      /// <summary>
      /// Null gives 1. Otherwise only the predelay decides, through F#'s generic comparison with
      /// comp. An argument of another type fails at the cast.
      /// </summary>
      public int CompareTo(object obj, IComparer comp) =>
        obj == null ? 1 : HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, item, ((StartTriggerMsg)obj).item);

      /// <summary>
      /// The tag-0 form of the union hash: with tag 0 both shifts add nothing, leaving the constant
      /// plus the payload hash.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp) => -1640531527 + HashCompare.GenericHashWithComparerIntrinsic<double>(comp, item);

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Uses ==, so two NaN predelays are unequal through this overload.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) => obj is StartTriggerMsg other && item == other.item;

      /// <summary>
      /// ER equality treats NaN as equal to NaN, so for NaN this overload, and Equals(object) which
      /// calls it, disagree with Equals(object, comp).
      /// </summary>
      public bool Equals(StartTriggerMsg obj) => obj != null && HashCompare.GenericEqualityERIntrinsic<double>(item, obj.item);

      public sealed override bool Equals(object obj) => obj is StartTriggerMsg other && Equals(other);
    }

    /// <summary>
    /// Edits to a fade trigger. Single case: its predelay.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class FadeTriggerMsg : IEquatable<FadeTriggerMsg>, IStructuralEquatable, IComparable<FadeTriggerMsg>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// The only payload, read through Item. Tag returns 0.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly double item;

      /// <summary>
      /// Internal, so code outside the assembly builds values through NewSetPredelay.
      /// </summary>
      internal FadeTriggerMsg(double item) { this.item = item; }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static FadeTriggerMsg NewSetPredelay(double item) => new FadeTriggerMsg(item);

      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      public double Item => item;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag => 0;

      public int CompareTo(FadeTriggerMsg obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((FadeTriggerMsg)obj);

      /// <summary>
      /// Null gives 1. Otherwise the predelay is compared with comp, and an argument of another
      /// type fails at the cast.
      /// </summary>
      public int CompareTo(object obj, IComparer comp) =>
        obj == null ? 1 : HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, item, ((FadeTriggerMsg)obj).item);

      /// <summary>
      /// With tag 0 the shifts add nothing, leaving the constant plus the payload hash.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp) => -1640531527 + HashCompare.GenericHashWithComparerIntrinsic<double>(comp, item);

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Uses ==, so NaN predelays are unequal here but equal through the typed overload, which
      /// uses ER equality.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) => obj is FadeTriggerMsg other && item == other.item;

      public bool Equals(FadeTriggerMsg obj) => obj != null && HashCompare.GenericEqualityERIntrinsic<double>(item, obj.item);

      public sealed override bool Equals(object obj) => obj is FadeTriggerMsg other && Equals(other);
    }
  }
}
