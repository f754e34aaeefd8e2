/*
 * Defines the remaining cases and debugger views of the crossfade-trigger message union, and the
 * complete two-case stop-trigger message union, as F# discriminated unions (FSharp.Core). Each
 * case is a sealed-by-convention subclass holding one read-only item, built through internal
 * constructors, so outside code creates values only through the static New* factories.
 * StopTriggerMsg works out its case index by type test alone; equality, ordering and hashing all
 * branch on that index first and then compare the single item. Each case's DebuggerTypeProxy shows
 * that item in the debugger as Item, reading the case's internal field directly.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.LanguagePrimitives;
using Microsoft.FSharp.Reflection;

namespace BRIVOLIX.Core;

public static partial class AppModel
{
	public abstract partial class CrossfadeTriggerMsg
	{
		/// <summary>
		/// Crossfade case carrying a double; its field index 3 in the mapping attribute matches the
		/// value passed to the base constructor.
		/// </summary>
		[DebuggerTypeProxy(typeof(AppModel.CrossfadeTriggerMsg.SetDurationProxy))]
		[DebuggerDisplay("{__DebugDisplay(),nq}")]
		[global::System.Serializable]
		[SpecialName]
		public class SetDuration : AppModel.CrossfadeTriggerMsg
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal readonly double item;

			/// <summary>
			/// Internal, so a SetDuration can be created only inside this assembly; the
			/// DynamicDependency keeps the base type's fields and properties when trimming.
			/// </summary>
			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.CrossfadeTriggerMsg))]
			[DebuggerNonUserCode]
			internal SetDuration(double item)
				: base(3)
			{
				// Stored once and never reassigned, so a message value is immutable after
				// construction.
				this.item = item;
			}

			[DebuggerNonUserCode]
			[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3, 0)]
			public double Item
			{
				[DebuggerNonUserCode]
				get
				{
					return item;
				}
			}
		}

		/// <summary>
		/// Crossfade case carrying a PanLaw value, at field index 4.
		/// </summary>
		[DebuggerTypeProxy(typeof(AppModel.CrossfadeTriggerMsg.SetPanLawProxy))]
		[DebuggerDisplay("{__DebugDisplay(),nq}")]
		[global::System.Serializable]
		[SpecialName]
		public class SetPanLaw : AppModel.CrossfadeTriggerMsg
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal readonly BRIVOLIX.Core.Audio.PanLaw item;

			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.CrossfadeTriggerMsg))]
			[DebuggerNonUserCode]
			internal SetPanLaw(BRIVOLIX.Core.Audio.PanLaw item)
				: base(4)
			{
				this.item = item;
			}

			[DebuggerNonUserCode]
			[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 0)]
			public BRIVOLIX.Core.Audio.PanLaw Item
			{
				[DebuggerNonUserCode]
				get
				{
					return item;
				}
			}
		}

		/// <summary>
		/// Debugger view for the SetPredelay crossfade case, shown in place of the raw object and
		/// exposing its hidden item as Item.
		/// </summary>
		[SpecialName]
		internal class SetPredelayProxy
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal AppModel.CrossfadeTriggerMsg.SetPredelay _obj;

			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.CrossfadeTriggerMsg))]
			[DebuggerNonUserCode]
			public SetPredelayProxy(AppModel.CrossfadeTriggerMsg.SetPredelay obj)
			{
				_obj = obj;
			}

			[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
			[DebuggerNonUserCode]
			public double Item
			{
				[DebuggerNonUserCode]
				get
				{
					// Reads the case's internal field directly, so the proxy must live inside this
					// class to see it.
					return _obj.item;
				}
			}
		}

		/// <summary>
		/// Debugger view for the SetInTarget crossfade case; its Item is an optional Guid, where
		/// None appears as null in FSharpOption.
		/// </summary>
		[SpecialName]
		internal class SetInTargetProxy
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal AppModel.CrossfadeTriggerMsg.SetInTarget _obj;

			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.CrossfadeTriggerMsg))]
			[DebuggerNonUserCode]
			public SetInTargetProxy(AppModel.CrossfadeTriggerMsg.SetInTarget obj)
			{
				_obj = obj;
			}

			[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
			[DebuggerNonUserCode]
			public FSharpOption<Guid> Item
			{
				[DebuggerNonUserCode]
				get
				{
					return _obj.item;
				}
			}
		}

		/// <summary>
		/// Debugger view for the SetOutTarget crossfade case, mirroring SetInTargetProxy but for
		/// field index 2.
		/// </summary>
		[SpecialName]
		internal class SetOutTargetProxy
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal AppModel.CrossfadeTriggerMsg.SetOutTarget _obj;

			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.CrossfadeTriggerMsg))]
			[DebuggerNonUserCode]
			public SetOutTargetProxy(AppModel.CrossfadeTriggerMsg.SetOutTarget obj)
			{
				_obj = obj;
			}

			[DebuggerNonUserCode]
			[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2, 0)]
			public FSharpOption<Guid> Item
			{
				[DebuggerNonUserCode]
				get
				{
					return _obj.item;
				}
			}
		}

		/// <summary>
		/// Debugger view for SetDuration; the index 3 in its attribute must match the case's own
		/// Item mapping.
		/// </summary>
		[SpecialName]
		internal class SetDurationProxy
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal AppModel.CrossfadeTriggerMsg.SetDuration _obj;

			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.CrossfadeTriggerMsg))]
			[DebuggerNonUserCode]
			public SetDurationProxy(AppModel.CrossfadeTriggerMsg.SetDuration obj)
			{
				_obj = obj;
			}

			[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3, 0)]
			[DebuggerNonUserCode]
			public double Item
			{
				[DebuggerNonUserCode]
				get
				{
					return _obj.item;
				}
			}
		}

		/// <summary>
		/// Debugger view for SetPanLaw, exposing the stored PanLaw at index 4.
		/// </summary>
		[SpecialName]
		internal class SetPanLawProxy
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal AppModel.CrossfadeTriggerMsg.SetPanLaw _obj;

			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.CrossfadeTriggerMsg))]
			[DebuggerNonUserCode]
			public SetPanLawProxy(AppModel.CrossfadeTriggerMsg.SetPanLaw obj)
			{
				_obj = obj;
			}

			[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4, 0)]
			[DebuggerNonUserCode]
			public BRIVOLIX.Core.Audio.PanLaw Item
			{
				[DebuggerNonUserCode]
				get
				{
					return _obj.item;
				}
			}
		}
	}

	/// <summary>
	/// Two-case union: SetPredelay (index 0, a double) and SetTarget (index 1, an optional Guid);
	/// it implements generic, non-generic and structural equality and comparison so values can be
	/// sorted, hashed and used as keys.
	/// </summary>
	[global::System.Serializable]
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	[DebuggerDisplay("{__DebugDisplay(),nq}")]
	[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
	public abstract class StopTriggerMsg : global::System.IEquatable<AppModel.StopTriggerMsg>, global::System.IComparable<AppModel.StopTriggerMsg>, global::System.IComparable, global::System.Collections.IStructuralEquatable, global::System.Collections.IStructuralComparable
	{
		/// <summary>
		/// Gives the debugger display string using structured %A formatting with a 0.8
		/// precision/width flag, so nested values print compactly.
		/// </summary>
		[global::System.Runtime.CompilerServices.SpecialName]
		[DebuggerNonUserCode]
		internal object __DebugDisplay()
		{
			return ExtraTopLevelOperators.PrintFormatToString(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<AppModel.StopTriggerMsg, string>, Unit, string, string, string>("%+0.8A")).Invoke(this);
		}

		/// <summary>
		/// Formats the whole union value with %A, for example a case name followed by its item.
		/// </summary>
		public override string ToString()
		{
			return ExtraTopLevelOperators.PrintFormatToString(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<AppModel.StopTriggerMsg, string>, Unit, string, string, AppModel.StopTriggerMsg>("%+A")).Invoke(this);
		}

		/// <summary>
		/// Orders first by case index, then by item; null sorts before any value, two nulls compare
		/// equal.
		/// </summary>
		public int CompareTo(AppModel.StopTriggerMsg obj)
		{
			if (this != null)
			{
				if (obj != null)
				{
					// Case index by type test: 0 for SetPredelay and any non-SetTarget, 1 for
					// SetTarget.
					int num = (!(this is AppModel.StopTriggerMsg.SetTarget)) ? 0 : 1;
					int num2 = (!(obj is AppModel.StopTriggerMsg.SetTarget)) ? 0 : 1;
					if (num == num2)
					{
						// Same index on both sides, so both are the same case and the casts below
						// cannot fail.
						if (this is AppModel.StopTriggerMsg.SetPredelay)
						{
							AppModel.StopTriggerMsg.SetPredelay setPredelay = (AppModel.StopTriggerMsg.SetPredelay)this;
							AppModel.StopTriggerMsg.SetPredelay setPredelay2 = (AppModel.StopTriggerMsg.SetPredelay)obj;
							IComparer genericComparer = LanguagePrimitives.GenericComparer;
							double num3 = setPredelay.item;
							double num4 = setPredelay2.item;
							// Plain numeric ordering, for example 10.0 against 25.0 returns -1 at
							// the first test.
							if (num3 < num4)
							{
								return -1;
							}
							if (num3 > num4)
							{
								return 1;
							}
							if (num3 == num4)
							{
								return 0;
							}
							// Reached only when all three tests fail, which happens when either
							// side is NaN; the generic comparer then decides.
							return HashCompare.GenericComparisonWithComparerIntrinsic(genericComparer, num3, num4);
						}
						AppModel.StopTriggerMsg.SetTarget setTarget = (AppModel.StopTriggerMsg.SetTarget)this;
						AppModel.StopTriggerMsg.SetTarget setTarget2 = (AppModel.StopTriggerMsg.SetTarget)obj;
						// Compares the optional Guids with F# generic comparison, which handles
						// None (null) as well as Some values.
						return HashCompare.GenericComparisonWithComparerIntrinsic(LanguagePrimitives.GenericComparer, setTarget.item, setTarget2.item);
					}
					// Different cases: 0 - 1 = -1 when this is SetPredelay and obj is SetTarget,
					// so SetPredelay always sorts first.
					return num - num2;
				}
				return 1;
			}
			if (obj != null)
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Casts without checking, so a non-null argument of another type throws
		/// InvalidCastException; null goes through the typed overload and yields 1.
		/// </summary>
		public int CompareTo(object obj)
		{
			return CompareTo((AppModel.StopTriggerMsg)obj);
		}

		/// <summary>
		/// Structural variant: same ordering as the typed CompareTo, but the NaN fallback and the
		/// Guid comparison use the supplied comparer.
		/// </summary>
		public int CompareTo(object obj, IComparer comp)
		{
			AppModel.StopTriggerMsg x = (AppModel.StopTriggerMsg)obj;
			if (this != null)
			{
				if ((AppModel.StopTriggerMsg)obj != null)
				{
					int num = (!(this is AppModel.StopTriggerMsg.SetTarget)) ? 0 : 1;
					int num2 = (!(x is AppModel.StopTriggerMsg.SetTarget)) ? 0 : 1;
					if (num == num2)
					{
						if (this is AppModel.StopTriggerMsg.SetPredelay)
						{
							AppModel.StopTriggerMsg.SetPredelay setPredelay = (AppModel.StopTriggerMsg.SetPredelay)this;
							AppModel.StopTriggerMsg.SetPredelay setPredelay2 = (AppModel.StopTriggerMsg.SetPredelay)x;
							double num3 = setPredelay.item;
							double num4 = setPredelay2.item;
							if (num3 < num4)
							{
								return -1;
							}
							if (num3 > num4)
							{
								return 1;
							}
							if (num3 == num4)
							{
								return 0;
							}
							// Only reached for NaN, where the caller's comparer sets the result.
							return HashCompare.GenericComparisonWithComparerIntrinsic(comp, num3, num4);
						}
						AppModel.StopTriggerMsg.SetTarget setTarget = (AppModel.StopTriggerMsg.SetTarget)this;
						AppModel.StopTriggerMsg.SetTarget setTarget2 = (AppModel.StopTriggerMsg.SetTarget)x;
						return HashCompare.GenericComparisonWithComparerIntrinsic(comp, setTarget.item, setTarget2.item);
					}
					return num - num2;
				}
				return 1;
			}
			if ((AppModel.StopTriggerMsg)obj != null)
			{
				return -1;
			}
			return 0;
		}

		/// <summary>
		/// Combines a fixed constant, the item's hash from the given comparer, and a mix of the
		/// case index, so equal items in different cases usually hash differently.
		/// </summary>
		public int GetHashCode(System.Collections.IEqualityComparer comp)
		{
			if (this != null)
			{
				int num = 0;
				if (this is AppModel.StopTriggerMsg.SetPredelay)
				{
					AppModel.StopTriggerMsg.SetPredelay setPredelay = (AppModel.StopTriggerMsg.SetPredelay)this;
					num = 0;
					// With index 0 the mix term (0 << 6) + (0 >> 2) is 0, so the result is the
					// constant plus the double's hash.
					return -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic(comp, setPredelay.item) + ((num << 6) + (num >> 2)));
				}
				AppModel.StopTriggerMsg.SetTarget setTarget = (AppModel.StopTriggerMsg.SetTarget)this;
				num = 1;
				// With index 1 the mix term is (1 << 6) + (1 >> 2) = 64 + 0 = 64, added to the
				// option's hash.
				return -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic(comp, setTarget.item) + ((num << 6) + (num >> 2)));
			}
			return 0;
		}

		/// <summary>
		/// Internal constructor: no other assembly can add cases, keeping the two-case type tests
		/// in this class complete.
		/// </summary>
		[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.StopTriggerMsg))]
		[DebuggerNonUserCode]
		internal StopTriggerMsg()
		{
		}

		/// <summary>
		/// Uses F#'s generic equality comparer so the hash agrees with Equals(StopTriggerMsg) for
		/// use in dictionaries and sets.
		/// </summary>
		public sealed override int GetHashCode()
		{
			return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
		}

		/// <summary>
		/// Structural equality: returns false for a different case or a non-StopTriggerMsg, and
		/// true only when both sides are null.
		/// </summary>
		public bool Equals(object obj, System.Collections.IEqualityComparer comp)
		{
			if (this != null)
			{
				AppModel.StopTriggerMsg stopTriggerMsg = obj as AppModel.StopTriggerMsg;
				if (stopTriggerMsg != null)
				{
					int num = (!(this is AppModel.StopTriggerMsg.SetTarget)) ? 0 : 1;
					int num2 = (!(stopTriggerMsg is AppModel.StopTriggerMsg.SetTarget)) ? 0 : 1;
					if (num == num2)
					{
						if (this is AppModel.StopTriggerMsg.SetPredelay)
						{
							AppModel.StopTriggerMsg.SetPredelay setPredelay = (AppModel.StopTriggerMsg.SetPredelay)this;
							AppModel.StopTriggerMsg.SetPredelay setPredelay2 = (AppModel.StopTriggerMsg.SetPredelay)(object)stopTriggerMsg;
							// Uses == directly, so here a NaN predelay is never equal to another
							// NaN, unlike the typed Equals below.
							return setPredelay.item == setPredelay2.item;
						}
						AppModel.StopTriggerMsg.SetTarget setTarget = (AppModel.StopTriggerMsg.SetTarget)this;
						AppModel.StopTriggerMsg.SetTarget setTarget2 = (AppModel.StopTriggerMsg.SetTarget)(object)stopTriggerMsg;
						// Option Guids are compared through the supplied comparer.
						return HashCompare.GenericEqualityWithComparerIntrinsic(comp, setTarget.item, setTarget2.item);
					}
					return false;
				}
				return false;
			}
			return !(obj != null);
		}

		/// <summary>
		/// Typed equality with F# equivalence-relation semantics, so a value always equals itself
		/// even when its predelay is NaN.
		/// </summary>
		public bool Equals(AppModel.StopTriggerMsg obj)
		{
			if (this != null)
			{
				if (obj != null)
				{
					int num = (!(this is AppModel.StopTriggerMsg.SetTarget)) ? 0 : 1;
					int num2 = (!(obj is AppModel.StopTriggerMsg.SetTarget)) ? 0 : 1;
					if (num == num2)
					{
						if (this is AppModel.StopTriggerMsg.SetPredelay)
						{
							AppModel.StopTriggerMsg.SetPredelay setPredelay = (AppModel.StopTriggerMsg.SetPredelay)this;
							AppModel.StopTriggerMsg.SetPredelay setPredelay2 = (AppModel.StopTriggerMsg.SetPredelay)obj;
							double num3 = setPredelay.item;
							double num4 = setPredelay2.item;
							// Equal ordinary numbers return true here, for example 5.0 and 5.0.
							if (num3 == num4)
							{
								return true;
							}
							// num3 != num3 holds only for NaN; then the result is true exactly
							// when num4 is also NaN. NaN against 1.0 returns false.
							if (num3 != num3)
							{
								return !(num4 == num4);
							}
							return false;
						}
						AppModel.StopTriggerMsg.SetTarget setTarget = (AppModel.StopTriggerMsg.SetTarget)this;
						AppModel.StopTriggerMsg.SetTarget setTarget2 = (AppModel.StopTriggerMsg.SetTarget)obj;
						// Equivalence-relation equality of the two optional Guids; None equals
						// None.
						return HashCompare.GenericEqualityERIntrinsic(setTarget.item, setTarget2.item);
					}
					return false;
				}
				return false;
			}
			return !(obj != null);
		}

		/// <summary>
		/// Any object that is not a StopTriggerMsg, including null, gives false; otherwise it
		/// defers to the typed Equals, so NaN predelays compare equal here.
		/// </summary>
		public sealed override bool Equals(object obj)
		{
			AppModel.StopTriggerMsg stopTriggerMsg = obj as AppModel.StopTriggerMsg;
			if (stopTriggerMsg != null)
			{
				return Equals(stopTriggerMsg);
			}
			return false;
		}

		/// <summary>
		/// Case 0: a predelay amount stored as a double.
		/// </summary>
		[DebuggerTypeProxy(typeof(AppModel.StopTriggerMsg.SetPredelayProxy))]
		[DebuggerDisplay("{__DebugDisplay(),nq}")]
		[global::System.Serializable]
		[SpecialName]
		public class SetPredelay : AppModel.StopTriggerMsg
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal readonly double item;

			/// <summary>
			/// Internal; callers use NewSetPredelay instead.
			/// </summary>
			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.StopTriggerMsg))]
			[DebuggerNonUserCode]
			internal SetPredelay(double item)
			{
				this.item = item;
			}

			[DebuggerNonUserCode]
			[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
			public double Item
			{
				[DebuggerNonUserCode]
				get
				{
					return item;
				}
			}
		}

		/// <summary>
		/// Case 1: an optional target Guid, where None means no target.
		/// </summary>
		[DebuggerTypeProxy(typeof(AppModel.StopTriggerMsg.SetTargetProxy))]
		[DebuggerDisplay("{__DebugDisplay(),nq}")]
		[global::System.Serializable]
		[SpecialName]
		public class SetTarget : AppModel.StopTriggerMsg
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal readonly FSharpOption<Guid> item;

			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.StopTriggerMsg))]
			[DebuggerNonUserCode]
			internal SetTarget(FSharpOption<Guid> item)
			{
				this.item = item;
			}

			[DebuggerNonUserCode]
			[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
			public FSharpOption<Guid> Item
			{
				[DebuggerNonUserCode]
				get
				{
					return item;
				}
			}
		}

		/// <summary>
		/// Debugger view for the stop SetPredelay case, separate from the crossfade proxy of the
		/// same name because it wraps a different case type.
		/// </summary>
		[SpecialName]
		internal class SetPredelayProxy
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal AppModel.StopTriggerMsg.SetPredelay _obj;

			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.StopTriggerMsg))]
			[DebuggerNonUserCode]
			public SetPredelayProxy(AppModel.StopTriggerMsg.SetPredelay obj)
			{
				_obj = obj;
			}

			[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
			[DebuggerNonUserCode]
			public double Item
			{
				[DebuggerNonUserCode]
				get
				{
					return _obj.item;
				}
			}
		}

		/// <summary>
		/// Debugger view for the stop SetTarget case, exposing the optional Guid as Item.
		/// </summary>
		[SpecialName]
		internal class SetTargetProxy
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal AppModel.StopTriggerMsg.SetTarget _obj;

			[DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(AppModel.StopTriggerMsg))]
			[DebuggerNonUserCode]
			public SetTargetProxy(AppModel.StopTriggerMsg.SetTarget obj)
			{
				_obj = obj;
			}

			[DebuggerNonUserCode]
			[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
			public FSharpOption<Guid> Item
			{
				[DebuggerNonUserCode]
				get
				{
					return _obj.item;
				}
			}
		}

		/// <summary>
		/// Factory for case 0; always returns a new instance, so reference identity cannot be used
		/// to test equality.
		/// </summary>
		[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
		public static AppModel.StopTriggerMsg NewSetPredelay(double item)
		{
			return new AppModel.StopTriggerMsg.SetPredelay(item);
		}

		/// <summary>
		/// True only when this value is the SetPredelay case.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[DebuggerNonUserCode]
		public bool IsSetPredelay
		{
			[DebuggerNonUserCode]
			get
			{
				return this is AppModel.StopTriggerMsg.SetPredelay;
			}
		}

		/// <summary>
		/// Factory for case 1; passing null or None builds a SetTarget with no Guid.
		/// </summary>
		[global::Microsoft.FSharp.Core.CompilationMappingAttribute(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
		public static AppModel.StopTriggerMsg NewSetTarget(FSharpOption<Guid> item)
		{
			return new AppModel.StopTriggerMsg.SetTarget(item);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[DebuggerNonUserCode]
		public bool IsSetTarget
		{
			[DebuggerNonUserCode]
			get
			{
				return this is AppModel.StopTriggerMsg.SetTarget;
			}
		}

		/// <summary>
		/// Case index matching the UnionCase numbers on the factories: 1 for SetTarget, 0
		/// otherwise.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[DebuggerNonUserCode]
		public int Tag
		{
			[DebuggerNonUserCode]
			get
			{
				// Derived by type test rather than a stored field, the same test used in
				// comparison and equality.
				int result = (!(this is AppModel.StopTriggerMsg.SetTarget)) ? 0 : 1;
				return result;
			}
		}
	}
}
