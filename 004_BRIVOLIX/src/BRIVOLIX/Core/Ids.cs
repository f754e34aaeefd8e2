/*
 * Defines two identifier types: Id<a>, an immutable pair of a type name and an integer, and XId<T,
 * U>, a single-case wrapper whose ordering is the ordering of its wrapped value. The parameter a
 * in Id<a> and U in XId<T, U> appear in no field, so they only keep ids for different value types
 * apart at compile time.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core
{
    /// <summary>
    /// A numbered identifier of a value of type a.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Id<a>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _typeName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _value;

        /// <summary>
        /// Stores both values as given; neither is checked, so a null type name or a negative value
        /// is kept.
        /// </summary>
        public Id(string typeName, int value)
        {
            this._typeName = typeName;
            this._value = value;
        }

        /// <summary>
        /// Full name of the type the id is for.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string typeName
        {
            [DebuggerNonUserCode]
            get { return _typeName; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public int value
        {
            [DebuggerNonUserCode]
            get { return _value; }
        }
    }

    /// <summary>
    /// An identifier of type T for values of type U (U only tags the id).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class XId<T, U> : IComparable<XId<T, U>>, IComparable, IStructuralComparable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly T item;

        /// <summary>
        /// Internal, so code outside the assembly creates instances through NewXId.
        /// </summary>
        [DebuggerNonUserCode]
        internal XId(T item)
        {
            this.item = item;
        }

        /// <summary>
        /// Always 0, since the union has this one case.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public int Tag
        {
            [DebuggerNonUserCode]
            get { return 0; }
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static XId<T, U> NewXId(T item)
        {
            return new XId<T, U>(item);
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public T Item
        {
            [DebuggerNonUserCode]
            get { return item; }
        }

        public int CompareTo(XId<T, U> obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // The cast throws InvalidCastException for an object of any other type; null passes
            // the cast and then compares as 1 below.
            return CompareTo((object)(XId<T, U>)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            XId<T, U> that = (XId<T, U>)obj;
            // A null other instance ranks below any instance.
            if (that == null) return 1;
            // Defers entirely to the comparer on the wrapped values, e.g. wrapping the ints 3 and
            // 7 gives a negative result, so sorted XIds follow their items.
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<T>(comp, this.item, that.item);
        }
    }
}
