/*
 * Defines the data the OSC codec reads and writes and the transports carry. OscAtom is a union of
 * the seven argument kinds, each case a subclass or a shared instance, with structural equality,
 * hashing and ordering written case by case. OscMessage pairs an address pattern with a list of
 * atoms and compares by pattern first, then by that list through OscAtom's own rules. FrameScheme
 * names the two ways a stream transport can frame a message, MalformedMessageException reports
 * bytes that do not form a message, and DispatchTable's Path and Method cases form a tree of names
 * whose Method leaves hold message handlers.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

namespace FSharp
{
  public static partial class Osc
  {
    /// <summary>
    /// One argument of a message. Tags follow the order TypeTagAndWriter reads them: 0 int32 ('i'),
    /// 1 float32 ('f'), 2 string ('s'), 3 blob ('b'), 4 bool ('T'/'F'), 5 nil ('N'), 6 impulse ('I').
    /// </summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    public class OscAtom : IEquatable<OscAtom>, IStructuralEquatable, IComparable<OscAtom>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// These values equal _tag and so Tag, letting callers switch on a number instead of testing
      /// types.
      /// </summary>
      public static class Tags
      {
        public const int OscInt32 = 0;
        public const int OscFloat32 = 1;
        public const int OscString = 2;
        public const int OscBlob = 3;
        public const int OscBool = 4;
        public const int OscNone = 5;
        public const int OscImpulse = 6;
      }

      /// <summary>
      /// Set once by the constructor; each subclass passes its own fixed number, so for every atom
      /// built by the factories here the tag matches the runtime type.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _tag;

      /// <summary>
      /// OscNone and OscImpulse carry no data, so one shared plain OscAtom each serves every use;
      /// they have no subclass.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly OscAtom _unique_OscNone = new OscAtom(5);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly OscAtom _unique_OscImpulse = new OscAtom(6);

      [DebuggerNonUserCode]
      internal OscAtom(int _tag)
      {
        this._tag = _tag;
      }

      public int Tag
      {
        [DebuggerNonUserCode]
        get
        {
          return this._tag;
        }
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static OscAtom NewOscInt32(int _intValue)
      {
        return new OscInt32(_intValue);
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static OscAtom NewOscFloat32(float _floatValue)
      {
        return new OscFloat32(_floatValue);
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
      public static OscAtom NewOscString(string _stringValue)
      {
        // No null check: a null string is stored, and comparison and equality then treat it as
        // CompareOrdinal and string.Equals do.
        return new OscString(_stringValue);
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
      public static OscAtom NewOscBlob(byte[] _blobData)
      {
        // The array is stored, not copied, so a later write to it changes this atom's value, hash
        // and equality.
        return new OscBlob(_blobData);
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
      public static OscAtom NewOscBool(bool item)
      {
        return new OscBool(item);
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
      public static OscAtom OscNone
      {
        [DebuggerNonUserCode]
        get
        {
          // Returns the shared instance, never a new one.
          return _unique_OscNone;
        }
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
      public static OscAtom OscImpulse
      {
        [DebuggerNonUserCode]
        get
        {
          return _unique_OscImpulse;
        }
      }

      [Serializable]
      public class OscInt32 : OscAtom
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _intValue;

        [DebuggerNonUserCode]
        internal OscInt32(int _intValue) : base(0)
        {
          this._intValue = _intValue;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public int intValue
        {
          [DebuggerNonUserCode]
          get
          {
            return this._intValue;
          }
        }
      }

      [Serializable]
      public class OscFloat32 : OscAtom
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly float _floatValue;

        [DebuggerNonUserCode]
        internal OscFloat32(float _floatValue) : base(1)
        {
          this._floatValue = _floatValue;
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public float floatValue
        {
          [DebuggerNonUserCode]
          get
          {
            return this._floatValue;
          }
        }
      }

      [Serializable]
      public class OscString : OscAtom
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _stringValue;

        [DebuggerNonUserCode]
        internal OscString(string _stringValue) : base(2)
        {
          this._stringValue = _stringValue;
        }

        [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
        public string stringValue
        {
          [DebuggerNonUserCode]
          get
          {
            return this._stringValue;
          }
        }
      }

      [Serializable]
      public class OscBlob : OscAtom
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly byte[] _blobData;

        [DebuggerNonUserCode]
        internal OscBlob(byte[] _blobData) : base(3)
        {
          this._blobData = _blobData;
        }

        [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
        public byte[] blobData
        {
          [DebuggerNonUserCode]
          get
          {
            return this._blobData;
          }
        }
      }

      [Serializable]
      public class OscBool : OscAtom
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool item;

        [DebuggerNonUserCode]
        internal OscBool(bool item) : base(4)
        {
          this.item = item;
        }

        [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
        public bool Item
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item;
          }
        }
      }

      /// <summary>
      /// Cases are ordered by tag first; within a case the field is compared with comp, so a blob
      /// compares structurally under the generic comparer.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        // The cast throws InvalidCastException when obj is another type; a null obj passes the
        // cast and is handled below.
        OscAtom that = (OscAtom)obj;
        if (this == null)
        {
          return that == null ? 0 : -1;
        }
        if (that == null)
        {
          return 1;
        }
        if (this._tag != that._tag)
        {
          // Atoms of different cases order by tag alone, whatever their values: OscInt32 1000
          // sorts before OscFloat32 0.5 because 0 < 1.
          return this._tag < that._tag ? -1 : 1;
        }
        switch (this._tag)
        {
          case 0:
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<int>(comp, ((OscInt32)this)._intValue, ((OscInt32)that)._intValue);
          case 1:
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<float>(comp, ((OscFloat32)this)._floatValue, ((OscFloat32)that)._floatValue);
          case 2:
            // Ordinal comparison ignores comp and culture, so "B" sorts before "a" because 66 <
            // 97.
            return string.CompareOrdinal(((OscString)this)._stringValue, ((OscString)that)._stringValue);
          case 3:
            // Blobs are the one case where comp decides how the byte arrays compare.
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<byte[]>(comp, ((OscBlob)this)._blobData, ((OscBlob)that)._blobData);
          case 4:
            return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<bool>(comp, ((OscBool)this).item, ((OscBool)that).item);
          default:
            // Nil and impulse carry no field, so two atoms with the same tag compare equal.
            return 0;
        }
      }

      public int CompareTo(OscAtom obj)
      {
        return this.CompareTo((object)obj, LanguagePrimitives.GenericComparer);
      }

      public int CompareTo(object obj)
      {
        return this.CompareTo(obj, LanguagePrimitives.GenericComparer);
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        if (this == null)
        {
          return 0;
        }
        int field;
        switch (this._tag)
        {
          case 0:
            // An int hashes to itself.
            field = ((OscInt32)this)._intValue;
            break;
          case 1:
            field = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<float>(comp, ((OscFloat32)this)._floatValue);
            break;
          case 2:
            field = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<string>(comp, ((OscString)this)._stringValue);
            break;
          case 3:
            field = LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<byte[]>(comp, ((OscBlob)this)._blobData);
            break;
          case 4:
            // A bool hashes to 1 or 0.
            field = ((OscBool)this).item ? 1 : 0;
            break;
          default:
            // Data-less cases hash to their bare tag, 5 or 6, with no mixing.
            return this._tag;
        }
        // Mixes the field hash with the tag. For OscInt32 7 (tag 0) both shifts are 0, so the hash
        // is the fixed offset plus 7; for OscBool true (tag 4) the tag part is (4 << 6) + (4 >> 2)
        // = 256 + 1 = 257, and with the field's 1 that adds 258 to the offset.
        return -1640531527 + (field + ((this._tag << 6) + (this._tag >> 2)));
      }

      public sealed override int GetHashCode()
      {
        return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (this == null)
        {
          return obj == null;
        }
        OscAtom that = obj as OscAtom;
        // Atoms of different cases are never equal, so OscInt32 1 does not equal OscFloat32 1.0.
        if (that == null || this._tag != that._tag)
        {
          return false;
        }
        switch (this._tag)
        {
          case 0:
            return ((OscInt32)this)._intValue == ((OscInt32)that)._intValue;
          case 1:
            // Compared with == whatever comp is, so a NaN value never equals another atom, itself
            // included.
            return ((OscFloat32)this)._floatValue == ((OscFloat32)that)._floatValue;
          case 2:
            // Ordinal equality; two null strings are equal.
            return string.Equals(((OscString)this)._stringValue, ((OscString)that)._stringValue);
          case 3:
            // Blobs go through comp, so two distinct arrays holding the same bytes are equal under
            // a structural comparer.
            return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<byte[]>(comp, ((OscBlob)this)._blobData, ((OscBlob)that)._blobData);
          case 4:
            return ((OscBool)this).item == ((OscBool)that).item;
          default:
            // Same tag and no field, so nil equals nil and impulse equals impulse.
            return true;
        }
      }

      public bool Equals(OscAtom obj)
      {
        // Every case but blob ignores comp, so this comparer only bears on blob contents.
        return this.Equals((object)obj, LanguagePrimitives.GenericEqualityERComparer);
      }

      public sealed override bool Equals(object obj)
      {
        // An obj that is not an OscAtom becomes null, and the null check in Equals(object, comp)
        // then returns false.
        return this.Equals(obj as OscAtom);
      }
    }

    /// <summary>
    /// An OSC message: its address pattern and its arguments in type-tag order.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.RecordType)]
    [Serializable]
    public sealed class OscMessage : IEquatable<OscMessage>, IStructuralEquatable, IComparable<OscMessage>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// The constructor stores the pattern as given, without checking its syntax.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal string addressPattern;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal FSharpList<OscAtom> data;

      public OscMessage(string addressPattern, FSharpList<OscAtom> data)
      {
        this.addressPattern = addressPattern;
        this.data = data;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public string AddressPattern
      {
        get
        {
          return this.addressPattern;
        }
      }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public FSharpList<OscAtom> Data
      {
        get
        {
          return this.data;
        }
      }

      public int CompareTo(object obj, IComparer comp)
      {
        // Throws InvalidCastException when obj is another type; null passes the cast.
        OscMessage that = (OscMessage)obj;
        if (this == null)
        {
          return that == null ? 0 : -1;
        }
        if (that == null)
        {
          return 1;
        }
        // The address decides first, by ordinal order: "/a/z" sorts before "/b" whatever the
        // arguments are.
        int c = string.CompareOrdinal(this.addressPattern, that.addressPattern);
        if (c != 0)
        {
          return c;
        }
        // Only with equal addresses are the argument lists compared, element by element under
        // OscAtom's ordering, with comp passed down to the atoms.
        return this.data.CompareTo(that.data, comp);
      }

      public int CompareTo(OscMessage obj)
      {
        return this.CompareTo((object)obj, LanguagePrimitives.GenericComparer);
      }

      public int CompareTo(object obj)
      {
        return this.CompareTo(obj, LanguagePrimitives.GenericComparer);
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        if (this == null)
        {
          return 0;
        }
        int num = 0;
        // num starts at 0, so this step gives the fixed offset plus the list's hash; that result
        // is then shifted and mixed with the address hash in the next line.
        num = -1640531527 + (this.data.GetHashCode(comp) + ((num << 6) + (num >> 2)));
        return -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<string>(comp, this.addressPattern) + ((num << 6) + (num >> 2)));
      }

      public override int GetHashCode()
      {
        return this.GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (this == null)
        {
          return obj == null;
        }
        OscMessage that = obj as OscMessage;
        // Short-circuits: the argument lists are compared only once the address patterns match
        // ordinally.
        return that != null && string.Equals(this.addressPattern, that.addressPattern) && this.data.Equals(that.data, comp);
      }

      public bool Equals(OscMessage obj)
      {
        // The comparer is passed through the list to each atom, where only blobs use it.
        return this.Equals((object)obj, LanguagePrimitives.GenericEqualityERComparer);
      }

      public override bool Equals(object obj)
      {
        return this.Equals(obj as OscMessage);
      }
    }

    /// <summary>
    /// How a stream transport frames each message: Osc1_0 (tag 0) sends a 32-bit size before the
    /// message, Osc1_1 (tag 1) SLIP-encodes it between end bytes.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.SumType)]
    [Serializable]
    public sealed class FrameScheme
    {
      public static class Tags
      {
        public const int Osc1_0 = 0;
        public const int Osc1_1 = 1;
      }

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _tag;

      /// <summary>
      /// Each case is one shared instance; the public getters never create another.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly FrameScheme _unique_Osc1_0 = new FrameScheme(0);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly FrameScheme _unique_Osc1_1 = new FrameScheme(1);

      [DebuggerNonUserCode]
      internal FrameScheme(int _tag)
      {
        this._tag = _tag;
      }

      public int Tag
      {
        [DebuggerNonUserCode]
        get
        {
          return this._tag;
        }
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static FrameScheme Osc1_0
      {
        [DebuggerNonUserCode]
        get
        {
          return _unique_Osc1_0;
        }
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static FrameScheme Osc1_1
      {
        [DebuggerNonUserCode]
        get
        {
          return _unique_Osc1_1;
        }
      }
    }

    /// <summary>
    /// Raised when the bytes read do not form a valid OSC message.
    /// </summary>
    [Serializable]
    public class MalformedMessageException : Exception
    {
      /// <summary>
      /// The message is passed unchanged to Exception.
      /// </summary>
      public MalformedMessageException(string message) : base(message)
      {
      }
    }

    public abstract partial class DispatchTable
    {
      public int Tag
      {
        [DebuggerNonUserCode]
        get
        {
          // Derived from the runtime type rather than stored: a Method gives 1, and any other
          // subclass, Path included, gives 0.
          return (this is Method) ? 1 : 0;
        }
      }

      [Serializable]
      public class Path : DispatchTable
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _name;

        /// <summary>
        /// Entries nested under this name; since they are DispatchTables themselves, Paths and
        /// Methods can nest to any depth.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<DispatchTable> _children;

        [DebuggerNonUserCode]
        internal Path(string _name, FSharpList<DispatchTable> _children)
        {
          this._name = _name;
          this._children = _children;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public string name
        {
          [DebuggerNonUserCode]
          get
          {
            return this._name;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 0, 1)]
        public FSharpList<DispatchTable> children
        {
          [DebuggerNonUserCode]
          get
          {
            return this._children;
          }
        }
      }

      [Serializable]
      public class Method : DispatchTable
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _name;

        /// <summary>
        /// The handler takes the whole message and returns an async of unit, so the work it
        /// describes happens only when that async is started.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpFunc<OscMessage, FSharpAsync<Unit>> item2;

        [DebuggerNonUserCode]
        internal Method(string _name, FSharpFunc<OscMessage, FSharpAsync<Unit>> item2)
        {
          this._name = _name;
          this.item2 = item2;
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public string name
        {
          [DebuggerNonUserCode]
          get
          {
            return this._name;
          }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1, 1)]
        public FSharpFunc<OscMessage, FSharpAsync<Unit>> Item2
        {
          [DebuggerNonUserCode]
          get
          {
            return this.item2;
          }
        }
      }
    }
  }
}
