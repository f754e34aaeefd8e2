/*
 * Defines, inside AppModel, three immutable message unions that are used as values.
 * DevampTriggerMsg has two cases: a predelay double and an optional Guid target. OscTriggerMsg
 * wraps a single OscMessage. TriggerMsg stores an integer tag and chooses between a start message
 * and a fade message. Callers build values only through the static New… factories and test them
 * with the Is… properties or Tag. For the first two unions, equality, ordering and hashing first
 * compare the case tag and then compare the payload. That makes them usable as dictionary keys, as
 * set members and in sorted collections.
 */
using Microsoft.FSharp.Core;
using BRIVOLIX.Core;
using System;

namespace BRIVOLIX.Core;

public static partial class AppModel
{
    /// <summary>
    /// The abstract base of a two-case union: every value is a SetPredelay or a SetTarget. Because
    /// the constructor is internal, those two nested subclasses are the only cases, and the
    /// comparison and equality code relies on this. Any cast in the comparison code that does not
    /// succeed as SetPredelay is assumed to be SetTarget.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    public abstract class DevampTriggerMsg : global::System.IEquatable<DevampTriggerMsg>, global::System.Collections.IStructuralEquatable, global::System.IComparable<DevampTriggerMsg>, global::System.IComparable, global::System.Collections.IStructuralComparable
    {

        /// <summary>
        /// This takes no arguments and stores nothing. Each case subclass keeps its own payload
        /// field.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicNestedTypes | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicNestedTypes | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::BRIVOLIX.Core.AppModel.DevampTriggerMsg))]
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal DevampTriggerMsg()
        {
        }

        /// <summary>
        /// Builds the case with tag 0. Any double is accepted, including NaN and negative values,
        /// because nothing here checks the range.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
        public static global::BRIVOLIX.Core.AppModel.DevampTriggerMsg NewSetPredelay(double item)
        {
            return new global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay(item);
        }

        /// <summary>
        /// This is a plain type test, so it does not read Tag.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsSetPredelay => this is global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay;


        /// <summary>
        /// Builds the case with tag 1. The option carries either a Guid or no value at all.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
        public static global::BRIVOLIX.Core.AppModel.DevampTriggerMsg NewSetTarget(global::Microsoft.FSharp.Core.FSharpOption<global::System.Guid> item)
        {
            return new global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget(item);
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsSetTarget => this is global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget;

        /// <summary>
        /// Tag gives the case index: 0 for SetPredelay and 1 for SetTarget. No field stores it; it
        /// comes from a type test.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCode]
        public int Tag
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Every instance that is not SetTarget gets 0. This is correct only because
                // SetPredelay is the one other subclass that can exist.
                int result;
                if (this is global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget)
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }

                return result;
            }
        }

        /// <summary>
        /// Used by the DebuggerDisplay attributes on the base and case types. It formats the value
        /// with the '%+0.8A' flags rather than the '%+A' flags that ToString uses.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.Runtime.CompilerServices.SpecialName]
        internal object __DebugDisplay()
        {
            return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::BRIVOLIX.Core.AppModel.DevampTriggerMsg, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::BRIVOLIX.Core.AppModel.DevampTriggerMsg, string>, global::Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
        }

        /// <summary>
        /// Produces F# structured text through printf-style '%+A' formatting, which shows the case
        /// together with its payload.
        /// </summary>
        public override string ToString()
        {
            return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::BRIVOLIX.Core.AppModel.DevampTriggerMsg, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::BRIVOLIX.Core.AppModel.DevampTriggerMsg, string>, global::Microsoft.FSharp.Core.Unit, string, string, global::BRIVOLIX.Core.AppModel.DevampTriggerMsg>("%+A")).Invoke(this);
        }

        /// <summary>
        /// Orders values first by case and then by payload. A null argument sorts before any value,
        /// so comparing x to null gives 1.
        /// </summary>
        public int CompareTo(global::BRIVOLIX.Core.AppModel.DevampTriggerMsg obj)
        {
            if (this == null)
            {
                return obj == null ? 0 : -1;
            }
            if (obj == null)
            {
                return 1;
            }
            // Each side's Tag is read only once, and the two results are compared before any cast,
            // so the casts below cannot meet the wrong case.
            int thisTag = Tag;
            int objTag = obj.Tag;
            if (thisTag != objTag)
            {
                // The tag difference is returned directly. For example, SetPredelay (0) compared
                // with SetTarget (1) gives 0 − 1 = −1, so every predelay message sorts before
                // every target message.
                return thisTag - objTag;
            }
            // From here on both sides share a tag, so casting obj to the same case as this is
            // valid.
            if (this is global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay thisPredelay)
            {
                double left = thisPredelay.item;
                double right = ((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay)obj).item;
                if (left < right) return -1;
                if (left > right) return 1;
                // If all three tests fail, at least one side is NaN. Only then is the F# generic
                // comparer called to decide.
                if (left == right) return 0;
                return global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(global::Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer, left, right);
            }
            // Both sides are SetTarget here. The options are compared with the F# generic
            // comparer, which handles the case where the option holds no value.
            return global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<global::Microsoft.FSharp.Core.FSharpOption<global::System.Guid>>(global::Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer, ((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget)this).item, ((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget)obj).item);
        }

        /// <summary>
        /// A null argument is passed through as a null message and ends up sorted after this. An
        /// argument of another type throws InvalidCastException at the cast.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg)obj);
        }

        /// <summary>
        /// This is the same algorithm as the typed CompareTo, except that the caller's IComparer is
        /// used in place of the default generic comparer. Collections that pass a custom comparer
        /// therefore decide NaN delays and the Guid options with that comparer.
        /// </summary>
        public int CompareTo(object obj, global::System.Collections.IComparer comp)
        {
            global::BRIVOLIX.Core.AppModel.DevampTriggerMsg other = (global::BRIVOLIX.Core.AppModel.DevampTriggerMsg)obj;
            if (this == null)
            {
                return other == null ? 0 : -1;
            }
            if (other == null)
            {
                return 1;
            }
            // Tags are compared before any payload is touched, just as in the typed overload.
            int thisTag = Tag;
            int otherTag = other.Tag;
            if (thisTag != otherTag)
            {
                return thisTag - otherTag;
            }
            if (this is global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay thisPredelay)
            {
                double left = thisPredelay.item;
                double right = ((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay)other).item;
                if (left < right) return -1;
                if (left > right) return 1;
                if (left == right) return 0;
                // NaN is the only value that gets this far, and it is settled by the supplied
                // comparer.
                return global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, left, right);
            }
            // Both sides are SetTarget here, and their options are compared with comp.
            return global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<global::Microsoft.FSharp.Core.FSharpOption<global::System.Guid>>(comp, ((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget)this).item, ((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget)other).item);
        }

        /// <summary>
        /// Mixes the payload hash with a seed equal to the case index, so the two cases produce
        /// different offsets for payloads that hash the same. This must stay consistent with
        /// Equals(object, IEqualityComparer): values that compare equal must hash equal.
        /// </summary>
        public int GetHashCode(global::System.Collections.IEqualityComparer comp)
        {
            if (this == null)
            {
                return 0;
            }
            if (this is global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay predelay)
            {
                // With a seed of 0, the mixing term (0 << 6) + (0 >> 2) is 0, so a predelay hash
                // is the constant plus the hash of the double.
                int predelaySeed = 0;
                // The double is hashed through comp, so the result depends on the comparer that
                // the caller supplies.
                return -1640531527 + (global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, predelay.item) + ((predelaySeed << 6) + (predelaySeed >> 2)));
            }
            global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget target = (global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget)this;
            // With a seed of 1, the mixing term is (1 << 6) + (1 >> 2) = 64 + 0 = 64. A target
            // therefore hashes to the constant plus the option hash plus 64.
            int targetSeed = 1;
            return -1640531527 + (global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<global::Microsoft.FSharp.Core.FSharpOption<global::System.Guid>>(comp, target.item) + ((targetSeed << 6) + (targetSeed >> 2)));
        }

        /// <summary>
        /// Sealed, so case subclasses cannot replace it. It passes the F# generic equality comparer
        /// to the structural overload, which keeps it in step with Equals(object).
        /// </summary>
        public override sealed int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        /// <summary>
        /// Structural equality as used by F# collections. Values are equal only when they are the
        /// same case and their payloads match.
        /// </summary>
        public bool Equals(object obj, global::System.Collections.IEqualityComparer comp)
        {
            if (this == null)
            {
                return obj == null;
            }
            // Using 'as' means an argument of an unrelated type yields false instead of throwing.
            global::BRIVOLIX.Core.AppModel.DevampTriggerMsg other = obj as global::BRIVOLIX.Core.AppModel.DevampTriggerMsg;
            if (other == null || Tag != other.Tag)
            {
                return false;
            }
            if (this is global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay thisPredelay)
            {
                // Plain == is used here, so under this overload two NaN predelays are not equal.
                // The typed Equals below treats them as equal.
                return thisPredelay.item == ((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay)other).item;
            }
            // Both sides are SetTarget here, and their options are compared with the supplied
            // comparer.
            return global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<global::Microsoft.FSharp.Core.FSharpOption<global::System.Guid>>(comp, ((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget)this).item, ((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget)other).item);
        }

        /// <summary>
        /// The typed equality used by IEquatable and by Equals(object). A null argument gives
        /// false.
        /// </summary>
        public bool Equals(global::BRIVOLIX.Core.AppModel.DevampTriggerMsg obj)
        {
            if (this == null)
            {
                return obj == null;
            }
            // Checking the tag first guarantees that the case casts below succeed.
            if (obj == null || Tag != obj.Tag)
            {
                return false;
            }
            if (this is global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay thisPredelay)
            {
                double left = thisPredelay.item;
                double right = ((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay)obj).item;
                // NaN is treated as equal to NaN here, so a predelay of NaN matches itself in
                // dictionaries and sets. Plain == alone would make every NaN message unequal even
                // to itself.
                return left == right || (double.IsNaN(left) && double.IsNaN(right));
            }
            // The options are compared with F# ER equality semantics. Two options that hold no
            // value are equal, and two options that hold values are equal when their Guids match.
            return global::Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<global::Microsoft.FSharp.Core.FSharpOption<global::System.Guid>>(((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget)this).item, ((global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget)obj).item);
        }

        /// <summary>
        /// Sealed, and delegates to the typed Equals, so the NaN rule above also holds for
        /// object-based callers.
        /// </summary>
        public override sealed bool Equals(object obj)
        {
            global::BRIVOLIX.Core.AppModel.DevampTriggerMsg devampTriggerMsg = obj as global::BRIVOLIX.Core.AppModel.DevampTriggerMsg;
            return devampTriggerMsg != null && Equals(devampTriggerMsg);
        }

        /// <summary>
        /// The tag-0 case. It holds one predelay double, fixed at construction.
        /// </summary>
        [global::System.Serializable]
        [global::System.Runtime.CompilerServices.SpecialName]
        [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [global::System.Diagnostics.DebuggerTypeProxy(typeof(global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelayDebugView))]
        public class SetPredelay : global::BRIVOLIX.Core.AppModel.DevampTriggerMsg
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly double item;

            [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::BRIVOLIX.Core.AppModel.DevampTriggerMsg))]
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SetPredelay(double item)
            {
                this.item = item;
            }

            /// <summary>
            /// The public read-only view of the predelay payload.
            /// </summary>
            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public double Item
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return item;
                }
            }
        }

        /// <summary>
        /// The tag-1 case. It holds an optional Guid, fixed at construction.
        /// </summary>
        [global::System.Serializable]
        [global::System.Runtime.CompilerServices.SpecialName]
        [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
        [global::System.Diagnostics.DebuggerTypeProxy(typeof(global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTargetDebugView))]
        public class SetTarget : global::BRIVOLIX.Core.AppModel.DevampTriggerMsg
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal readonly global::Microsoft.FSharp.Core.FSharpOption<global::System.Guid> item;

            [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::BRIVOLIX.Core.AppModel.DevampTriggerMsg))]
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SetTarget(global::Microsoft.FSharp.Core.FSharpOption<global::System.Guid> item)
            {
                this.item = item;
            }

            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::Microsoft.FSharp.Core.FSharpOption<global::System.Guid> Item
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return item;
                }
            }
        }

        /// <summary>
        /// The DebuggerTypeProxy for SetPredelay: the debugger shows this object's Item in place of
        /// the case's raw fields.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialName]
        internal class SetPredelayDebugView
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay _obj;

            [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::BRIVOLIX.Core.AppModel.DevampTriggerMsg))]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public SetPredelayDebugView(global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetPredelay obj)
            {
                _obj = obj;
            }

            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public double Item
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _obj.item;
                }
            }
        }

        /// <summary>
        /// The DebuggerTypeProxy for SetTarget. It exposes only the optional Guid as Item.
        /// </summary>
        [global::System.Runtime.CompilerServices.SpecialName]
        internal class SetTargetDebugView
        {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            internal global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget _obj;

            [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::BRIVOLIX.Core.AppModel.DevampTriggerMsg))]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public SetTargetDebugView(global::BRIVOLIX.Core.AppModel.DevampTriggerMsg.SetTarget obj)
            {
                _obj = obj;
            }

            [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1, 0)]
            [global::System.Diagnostics.DebuggerNonUserCode]
            public global::Microsoft.FSharp.Core.FSharpOption<global::System.Guid> Item
            {
                [global::System.Diagnostics.DebuggerNonUserCode]
                get
                {
                    return _obj.item;
                }
            }
        }
    }

    /// <summary>
    /// A single-case union that wraps one FSharp.Osc OscMessage. It is sealed and has no
    /// subclasses, so every comparison and equality check reduces directly to the wrapped message.
    /// </summary>
    [global::System.Serializable]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public sealed class OscTriggerMsg : IEquatable<OscTriggerMsg>, System.Collections.IStructuralEquatable, IComparable<OscTriggerMsg>, IComparable, System.Collections.IStructuralComparable
    {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly global::FSharp.Osc.OscMessage item;

        /// <summary>
        /// The only way to create a value outside the assembly. The message is stored as given.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
        public static global::BRIVOLIX.Core.AppModel.OscTriggerMsg NewSetMessage(global::FSharp.Osc.OscMessage item)
        {
            return new global::BRIVOLIX.Core.AppModel.OscTriggerMsg(item);
        }

        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::BRIVOLIX.Core.AppModel.OscTriggerMsg))]
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal OscTriggerMsg(global::FSharp.Osc.OscMessage item)
        {
            this.item = item;
        }

        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0, 0)]
        [global::System.Diagnostics.DebuggerNonUserCode]
        public global::FSharp.Osc.OscMessage Item
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return item;
            }
        }

        /// <summary>
        /// There is a single case, so Tag is always 0. Comparison therefore never needs a tag
        /// check.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCode]
        public int Tag
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return 0;
            }
        }


        /// <summary>
        /// Used by DebuggerDisplay. It formats with '%+0.8A', while ToString uses '%+A'.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.Runtime.CompilerServices.SpecialName]
        internal object __DebugDisplay()
        {
            return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::BRIVOLIX.Core.AppModel.OscTriggerMsg, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::BRIVOLIX.Core.AppModel.OscTriggerMsg, string>, global::Microsoft.FSharp.Core.Unit, string, string, string>("%+0.8A")).Invoke(this);
        }


        public override string ToString()
        {
            return global::Microsoft.FSharp.Core.ExtraTopLevelOperators.PrintFormatToString<global::Microsoft.FSharp.Core.FSharpFunc<global::BRIVOLIX.Core.AppModel.OscTriggerMsg, string>>(new global::Microsoft.FSharp.Core.PrintfFormat<global::Microsoft.FSharp.Core.FSharpFunc<global::BRIVOLIX.Core.AppModel.OscTriggerMsg, string>, global::Microsoft.FSharp.Core.Unit, string, string, global::BRIVOLIX.Core.AppModel.OscTriggerMsg>("%+A")).Invoke(this);
        }

        public int CompareTo(global::BRIVOLIX.Core.AppModel.OscTriggerMsg obj)
        {
            // Nulls follow the same rule as the other union: a null argument sorts first, so x
            // compared with null gives 1. Otherwise the result is whatever the wrapped message's
            // structural CompareTo returns under the default generic comparer.
            return this == null ? (obj == null ? 0 : -1) : obj == null ? 1 : this.item.CompareTo((object)obj.item, global::Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer);
        }

        /// <summary>
        /// Casts directly, so an argument of another type throws InvalidCastException, and null
        /// sorts first.
        /// </summary>
        public int CompareTo(object obj)
        {
            return CompareTo((global::BRIVOLIX.Core.AppModel.OscTriggerMsg)obj);
        }

        public int CompareTo(object obj, global::System.Collections.IComparer comp)
        {
            // The cast throws for a foreign type. The caller's comparer is then passed through to
            // the message's own structural comparison.
            global::BRIVOLIX.Core.AppModel.OscTriggerMsg oscTriggerMsg = (global::BRIVOLIX.Core.AppModel.OscTriggerMsg)obj;
            return this == null ? (oscTriggerMsg == null ? 0 : -1) : oscTriggerMsg == null ? 1 : ((global::BRIVOLIX.Core.AppModel.OscTriggerMsg)this).item.CompareTo((object)((global::BRIVOLIX.Core.AppModel.OscTriggerMsg)oscTriggerMsg).item, comp);
        }

        public int GetHashCode(global::System.Collections.IEqualityComparer comp)
        {
            // The seed is 0, so the mixing term (0 << 6) + (0 >> 2) is 0. The hash is the constant
            // plus the message's structural hash under comp.
            return this != null ? -1640531527 + (this.item.GetHashCode(comp) + ((0 << 6) + (0 >> 2))) : 0;
        }

        /// <summary>
        /// Sealed. It uses the F# generic equality comparer, so it stays consistent with the
        /// structural Equals overload.
        /// </summary>
        public override sealed int GetHashCode()
        {
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, global::System.Collections.IEqualityComparer comp)
        {
            // This is equal only to null when the receiver counts as null.
            if ((global::BRIVOLIX.Core.AppModel.OscTriggerMsg)this == null)
            {
                return obj == null;
            }
            global::BRIVOLIX.Core.AppModel.OscTriggerMsg oscTriggerMsg = obj as global::BRIVOLIX.Core.AppModel.OscTriggerMsg;
            // An argument that is not an OscTriggerMsg gives false. Otherwise the answer is the
            // wrapped messages' structural equality under comp.
            return oscTriggerMsg != null ? ((global::BRIVOLIX.Core.AppModel.OscTriggerMsg)this).item.Equals((object)((global::BRIVOLIX.Core.AppModel.OscTriggerMsg)oscTriggerMsg).item, comp) : false;
        }

        public bool Equals(global::BRIVOLIX.Core.AppModel.OscTriggerMsg obj)
        {
            // Equality of two wrappers reduces to the messages' own one-argument Equals. A null
            // argument gives false.
            return this != null ? obj != null && ((global::BRIVOLIX.Core.AppModel.OscTriggerMsg)this).item.Equals(((global::BRIVOLIX.Core.AppModel.OscTriggerMsg)obj).item) : obj == null;
        }

        /// <summary>
        /// Sealed, and delegates to the typed Equals. Arguments of other types give false instead
        /// of throwing.
        /// </summary>
        public override sealed bool Equals(object obj)
        {
            global::BRIVOLIX.Core.AppModel.OscTriggerMsg oscTriggerMsg = obj as global::BRIVOLIX.Core.AppModel.OscTriggerMsg;
            return oscTriggerMsg != null && Equals(oscTriggerMsg);
        }

    }

    [global::System.Serializable]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    public abstract partial class TriggerMsg : IEquatable<TriggerMsg>, System.Collections.IStructuralEquatable, IComparable<TriggerMsg>, IComparable, System.Collections.IStructuralComparable
    {
        /// <summary>
        /// The union of trigger messages, which chooses between a start message and a fade message.
        /// The case index is stored in _tag, set once by the constructor. This differs from
        /// DevampTriggerMsg, which derives its tag from a type test.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// The tag value that each case passes here is what the Is… properties below test against.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.DynamicDependency(global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicFields | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicNestedTypes | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicNestedTypes | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.PublicProperties | global::System.Diagnostics.CodeAnalysis.DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::BRIVOLIX.Core.AppModel.TriggerMsg))]
        [global::System.Diagnostics.DebuggerNonUserCode]
        internal TriggerMsg(int _tag)
        {
            this._tag = _tag;
        }

        /// <summary>
        /// Wraps an AppModel.StartTriggerMsg value in the nested case TriggerMsg.StartTriggerMsg.
        /// The two names are the same but they are different types.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
        public static global::BRIVOLIX.Core.AppModel.TriggerMsg NewStartTriggerMsg(global::BRIVOLIX.Core.AppModel.StartTriggerMsg item)
        {
            return new global::BRIVOLIX.Core.AppModel.TriggerMsg.StartTriggerMsg(item);
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsStartTriggerMsg
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Case 0 is the start message, so this holds exactly when Tag is 0.
                return Tag == 0;
            }
        }


        /// <summary>
        /// Wraps an AppModel.FadeTriggerMsg value in the nested case of the same name, which has
        /// tag 1.
        /// </summary>
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
        public static global::BRIVOLIX.Core.AppModel.TriggerMsg NewFadeTriggerMsg(global::BRIVOLIX.Core.AppModel.FadeTriggerMsg item)
        {
            return new global::BRIVOLIX.Core.AppModel.TriggerMsg.FadeTriggerMsg(item);
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never), global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsFadeTriggerMsg
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                // Case 1 is the fade message, so this holds exactly when Tag is 1.
                return Tag == 1;
            }
        }
    }
}
