/*
 * Defines the ten cases of a trigger message union and the equality that compares them. Each case
 * class stores one readonly payload and passes a fixed integer tag, 0 through 9, to the base
 * constructor. Equals compares those tags before it casts both sides to the case class for that
 * tag, so each tag must belong to exactly one class. Six cases wrap a value of the AppModel type
 * with the same name, two wrap a Trigger, one a bool and one an int. The proxy classes wrap a case
 * instance so the debugger shows its payload through an Item property instead of the hidden raw
 * field.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.FSharp.Core;

#nullable enable
namespace BRIVOLIX.Core
{
  public static partial class AppModel
  {
    public abstract partial class TriggerMsg : IEquatable<TriggerMsg>, IStructuralEquatable, IComparable<TriggerMsg>, IComparable, System.Collections.IStructuralComparable
    {
      /// <summary>
      /// Typed equality holds only when both messages are the same case and their payloads are
      /// equal. A FadeTriggerMsg never equals a CrossfadeTriggerMsg, even if their payloads would
      /// compare equal.
      /// </summary>
      public bool Equals(TriggerMsg? obj)
      {
        if (this == null)
          return obj == null;
        // A non-null message never equals null. Returning here also keeps the tag read below from
        // dereferencing null.
        if (obj == null)
          return false;
        // The stored tags are compared before any cast, and this is what makes the casts in the
        // switch valid. Once the tags match, both objects are instances of the same case class.
        int tag = this._tag;
        int num = obj._tag;
        if (tag != num)
          return false;
        // The switch picks the branch from this object's case. The tag check above already
        // guarantees that obj is the same case.
        switch (this.Tag)
        {
          // Tags 0 to 5 compare the wrapped values with their own Equals, so how deep the
          // comparison goes is whatever those payload types define.
          case 0:
            return ((TriggerMsg.StartTriggerMsg) this).item.Equals(((TriggerMsg.StartTriggerMsg) obj).item);
          case 1:
            return ((TriggerMsg.FadeTriggerMsg) this).item.Equals(((TriggerMsg.FadeTriggerMsg) obj).item);
          case 2:
            return ((TriggerMsg.CrossfadeTriggerMsg) this).item.Equals(((TriggerMsg.CrossfadeTriggerMsg) obj).item);
          case 3:
            return ((TriggerMsg.StopTriggerMsg) this).item.Equals(((TriggerMsg.StopTriggerMsg) obj).item);
          case 4:
            return ((TriggerMsg.DevampTriggerMsg) this).item.Equals(((TriggerMsg.DevampTriggerMsg) obj).item);
          case 5:
            return ((TriggerMsg.OscTriggerMsg) this).item.Equals(((TriggerMsg.OscTriggerMsg) obj).item);
          case 6:
            // InsertTrigger and UpdateTrigger both wrap a Trigger, yet an insert and an update of
            // the same trigger are unequal. The tag check has already returned false before this
            // branch is reached.
            return ((TriggerMsg.InsertTrigger) this).item.Equals(((TriggerMsg.InsertTrigger) obj).item);
          case 7:
            return ((TriggerMsg.UpdateTrigger) this).item.Equals(((TriggerMsg.UpdateTrigger) obj).item);
          case 8:
            // DeleteTrigger compares its bool directly. DeleteTrigger(true) equals another
            // DeleteTrigger(true) and differs from DeleteTrigger(false).
            return ((TriggerMsg.DeleteTrigger) this)._removeOrphanedSoundInstances == ((TriggerMsg.DeleteTrigger) obj)._removeOrphanedSoundInstances;
          // The default branch stands for tag 9, ShiftTriggerInList, the only case left after 0
          // through 8. Any new case needs its own branch above this one, or it would be cast to
          // ShiftTriggerInList.
          default:
            // The int payload is compared by value, so ShiftTriggerInList(2) equals another
            // ShiftTriggerInList(2) but not ShiftTriggerInList(3).
            return ((TriggerMsg.ShiftTriggerInList) this)._triggerIChange == ((TriggerMsg.ShiftTriggerInList) obj)._triggerIChange;
        }
      }

      /// <summary>
      /// This override is sealed, so no case class can replace object equality. Every comparison
      /// through object therefore goes through the typed Equals above and agrees with it.
      /// </summary>
      public sealed override bool Equals(object? obj)
      {
        // The as cast yields null both for null input and for any object that is not a TriggerMsg.
        // Either way the result is false without calling the typed overload.
        TriggerMsg? triggerMsg = obj as TriggerMsg;
        return triggerMsg != null && this.Equals(triggerMsg);
      }

      /// <summary>
      /// Case with tag 0. Its Serializable, debugger display and proxy attributes are repeated on
      /// every case, so each case shows in the debugger through its own proxy class.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(AppModel.TriggerMsg.StartTriggerMsgProxy))]
      public class StartTriggerMsg : TriggerMsg
      {
        /// <summary>
        /// Hidden from the debugger's raw view. The Item property and the proxy expose the same
        /// value instead.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly AppModel.StartTriggerMsg item;

        /// <summary>
        /// The constructor is internal, so code outside the assembly cannot build a case directly
        /// and the tag assignment stays fixed. DynamicDependency keeps TriggerMsg's fields and
        /// properties from being trimmed away.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        internal StartTriggerMsg(AppModel.StartTriggerMsg item)
          : base(0)
        {
          // The payload is set once here and is readonly afterwards. A case instance therefore
          // never changes after construction, which keeps its equality result stable.
          this.item = item;
        }

        /// <summary>
        /// The mapping attribute records case index 0 and field index 0, the same case number this
        /// class passes to its base constructor.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public AppModel.StartTriggerMsg Item
        {
          // Returns the stored payload unchanged. Every case property in this union is read-only,
          // with no setter.
          [DebuggerNonUserCode] get => item;
        }
      }

      /// <summary>
      /// Tag 1 case, laid out like StartTriggerMsg, wrapping the AppModel fade message value.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(AppModel.TriggerMsg.FadeTriggerMsgProxy))]
      public class FadeTriggerMsg : TriggerMsg
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly AppModel.FadeTriggerMsg item;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        internal FadeTriggerMsg(AppModel.FadeTriggerMsg item)
          : base(1)
        {
          this.item = item;
        }

        /// <summary>
        /// Mapped as field 0 of case 1, matching base(1).
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public AppModel.FadeTriggerMsg Item
        {
          [DebuggerNonUserCode] get => item;
        }
      }

      /// <summary>
      /// Tag 2 case, wrapping the AppModel crossfade message value.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(AppModel.TriggerMsg.CrossfadeTriggerMsgProxy))]
      public class CrossfadeTriggerMsg : TriggerMsg
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly AppModel.CrossfadeTriggerMsg item;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        internal CrossfadeTriggerMsg(AppModel.CrossfadeTriggerMsg item)
          : base(2)
        {
          this.item = item;
        }

        /// <summary>
        /// Mapped as field 0 of case 2, matching base(2).
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        public AppModel.CrossfadeTriggerMsg Item
        {
          [DebuggerNonUserCode] get => item;
        }
      }

      /// <summary>
      /// Tag 3 case, wrapping the AppModel stop message value.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(AppModel.TriggerMsg.StopTriggerMsgProxy))]
      public class StopTriggerMsg : TriggerMsg
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly AppModel.StopTriggerMsg item;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        internal StopTriggerMsg(AppModel.StopTriggerMsg item)
          : base(3)
        {
          this.item = item;
        }

        /// <summary>
        /// Mapped as field 0 of case 3, matching base(3).
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        public AppModel.StopTriggerMsg Item
        {
          [DebuggerNonUserCode] get => item;
        }
      }

      /// <summary>
      /// Tag 4 case, wrapping the AppModel DevampTriggerMsg value.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(AppModel.TriggerMsg.DevampTriggerMsgProxy))]
      public class DevampTriggerMsg : TriggerMsg
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly AppModel.DevampTriggerMsg item;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        internal DevampTriggerMsg(AppModel.DevampTriggerMsg item)
          : base(4)
        {
          this.item = item;
        }

        /// <summary>
        /// Mapped as field 0 of case 4, matching base(4).
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        public AppModel.DevampTriggerMsg Item
        {
          [DebuggerNonUserCode] get => item;
        }
      }

      /// <summary>
      /// Tag 5 case, wrapping the AppModel OscTriggerMsg value.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(AppModel.TriggerMsg.OscTriggerMsgProxy))]
      public class OscTriggerMsg : TriggerMsg
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly AppModel.OscTriggerMsg item;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        internal OscTriggerMsg(AppModel.OscTriggerMsg item)
          : base(5)
        {
          this.item = item;
        }

        /// <summary>
        /// Mapped as field 0 of case 5, matching base(5).
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
        public AppModel.OscTriggerMsg Item
        {
          [DebuggerNonUserCode] get => item;
        }
      }

      /// <summary>
      /// Tag 6 case. Unlike tags 0 to 5, it wraps a whole Trigger rather than a message value.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(AppModel.TriggerMsg.InsertTriggerProxy))]
      public class InsertTrigger : TriggerMsg
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly Trigger item;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        internal InsertTrigger(Trigger item)
          : base(6)
        {
          // The Trigger is stored as given, and equality later delegates to Trigger's own Equals.
          this.item = item;
        }

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
        public Trigger Item
        {
          [DebuggerNonUserCode] get => item;
        }
      }

      /// <summary>
      /// Tag 7 case. It has the same payload type as InsertTrigger and is told apart from it only
      /// by its tag.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(AppModel.TriggerMsg.UpdateTriggerProxy))]
      public class UpdateTrigger : TriggerMsg
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly Trigger item;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        internal UpdateTrigger(Trigger item)
          : base(7)
        {
          this.item = item;
        }

        /// <summary>
        /// Mapped as field 0 of case 7, matching base(7).
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 7, 0)]
        public Trigger Item
        {
          [DebuggerNonUserCode] get => item;
        }
      }

      /// <summary>
      /// Tag 8 case, which carries only a bool, so its equality is a plain value comparison.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(AppModel.TriggerMsg.DeleteTriggerProxy))]
      public class DeleteTrigger : TriggerMsg
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly bool _removeOrphanedSoundInstances;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        internal DeleteTrigger(bool _removeOrphanedSoundInstances)
          : base(8)
        {
          // The parameter shares the field's name, so this. is needed to assign the field rather
          // than the parameter.
          this._removeOrphanedSoundInstances = _removeOrphanedSoundInstances;
        }

        /// <summary>
        /// The public name drops the underscore of the field it returns. The mapping attribute
        /// records it as field 0 of case 8.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 8, 0)]
        public bool removeOrphanedSoundInstances
        {
          [DebuggerNonUserCode] get => _removeOrphanedSoundInstances;
        }
      }

      /// <summary>
      /// Tag 9 case, the one handled by the default branch of Equals.
      /// </summary>
      [Serializable]
      [DebuggerDisplay("{__DebugDisplay(),nq}")]
      [DebuggerTypeProxy(typeof(AppModel.TriggerMsg.ShiftTriggerInListProxy))]
      public class ShiftTriggerInList : TriggerMsg
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal readonly int _triggerIChange;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        internal ShiftTriggerInList(int _triggerIChange)
          : base(9)
        {
          // Any int is accepted, and the value is stored as given.
          this._triggerIChange = _triggerIChange;
        }

        /// <summary>
        /// Exposes the int exactly as stored. Nothing here checks its range or sign.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 9, 0)]
        public int triggerIChange
        {
          [DebuggerNonUserCode] get => _triggerIChange;
        }
      }

      /// <summary>
      /// Debugger view for StartTriggerMsg. The debugger builds this proxy from the case instance
      /// and lists Item in place of the hidden field.
      /// </summary>
      internal class StartTriggerMsgProxy
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal AppModel.TriggerMsg.StartTriggerMsg _obj;

        /// <summary>
        /// Keeps the case instance, and Item reads the payload from it on each access.
        /// </summary>
        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        public StartTriggerMsgProxy(AppModel.TriggerMsg.StartTriggerMsg obj) => this._obj = obj;

        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public AppModel.StartTriggerMsg Item
        {
          [DebuggerNonUserCode] get => this._obj.item;
        }
      }

      /// <summary>
      /// Debugger view for FadeTriggerMsg, showing its payload as Item.
      /// </summary>
      internal class FadeTriggerMsgProxy
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal AppModel.TriggerMsg.FadeTriggerMsg _obj;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        public FadeTriggerMsgProxy(AppModel.TriggerMsg.FadeTriggerMsg obj) => this._obj = obj;

        /// <summary>
        /// Mapped like the case property, as field 0 of case 1.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public AppModel.FadeTriggerMsg Item
        {
          [DebuggerNonUserCode] get => this._obj.item;
        }
      }

      /// <summary>
      /// Debugger view for CrossfadeTriggerMsg, showing its payload as Item.
      /// </summary>
      internal class CrossfadeTriggerMsgProxy
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal AppModel.TriggerMsg.CrossfadeTriggerMsg _obj;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        public CrossfadeTriggerMsgProxy(AppModel.TriggerMsg.CrossfadeTriggerMsg obj) => this._obj = obj;

        /// <summary>
        /// Mapped as field 0 of case 2.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        public AppModel.CrossfadeTriggerMsg Item
        {
          [DebuggerNonUserCode] get => this._obj.item;
        }
      }

      /// <summary>
      /// Debugger view for StopTriggerMsg, showing its payload as Item.
      /// </summary>
      internal class StopTriggerMsgProxy
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal AppModel.TriggerMsg.StopTriggerMsg _obj;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        public StopTriggerMsgProxy(AppModel.TriggerMsg.StopTriggerMsg obj) => this._obj = obj;

        /// <summary>
        /// Mapped as field 0 of case 3.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        public AppModel.StopTriggerMsg Item
        {
          [DebuggerNonUserCode] get => this._obj.item;
        }
      }

      /// <summary>
      /// Debugger view for DevampTriggerMsg, showing its payload as Item.
      /// </summary>
      internal class DevampTriggerMsgProxy
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal AppModel.TriggerMsg.DevampTriggerMsg _obj;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        public DevampTriggerMsgProxy(AppModel.TriggerMsg.DevampTriggerMsg obj) => this._obj = obj;

        /// <summary>
        /// Mapped as field 0 of case 4.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        public AppModel.DevampTriggerMsg Item
        {
          [DebuggerNonUserCode] get => this._obj.item;
        }
      }

      /// <summary>
      /// Debugger view for OscTriggerMsg, showing its payload as Item.
      /// </summary>
      internal class OscTriggerMsgProxy
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal AppModel.TriggerMsg.OscTriggerMsg _obj;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        public OscTriggerMsgProxy(AppModel.TriggerMsg.OscTriggerMsg obj) => this._obj = obj;

        /// <summary>
        /// Mapped as field 0 of case 5.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
        public AppModel.OscTriggerMsg Item
        {
          [DebuggerNonUserCode] get => this._obj.item;
        }
      }

      /// <summary>
      /// Debugger view for InsertTrigger, showing the wrapped Trigger as Item.
      /// </summary>
      internal class InsertTriggerProxy
      {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal AppModel.TriggerMsg.InsertTrigger _obj;

        [DebuggerNonUserCode]
        [DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof (AppModel.TriggerMsg))]
        public InsertTriggerProxy(AppModel.TriggerMsg.InsertTrigger obj) => this._obj = obj;

        /// <summary>
        /// Mapped as field 0 of case 6, matching the InsertTrigger case property.
        /// </summary>
        [DebuggerNonUserCode]
        [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
        public Trigger Item
        {
          // Reads the Trigger through the stored case instance.
          [DebuggerNonUserCode] get => this._obj.item;
        }
      }

      internal partial class UpdateTriggerProxy
      {
        /// <summary>
        /// Holds the UpdateTrigger instance the debugger view reads from, like the _obj field of
        /// the other proxies.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        internal AppModel.TriggerMsg.UpdateTrigger _obj;
      }
    }
  }
}
