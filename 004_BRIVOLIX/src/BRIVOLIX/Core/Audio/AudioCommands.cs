/*
 * Holds the payload records that the per-renderer commands wrap: starting, stopping, devamping,
 * updating and fading one sound instance. Each record is immutable and stores exactly the
 * references it is given, arrays and level maps included, with no copy and no check. Each is
 * wrapped by a matching case of AudioRendererCommand. Only StartInstance defines structural
 * equality, hashing and ordering over its fields; the other four keep the reference equality they
 * inherit from object. Instances are addressed by Guid, except that UpdateSoundInstance has no
 * target, and AudioRendererCommand.UpdateInstance carries its Guid beside it.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.Audio
{
    /// <summary>
    /// A static holder with no state; it only scopes the record types, so other code names them
    /// AudioCommands.StartInstance and so on.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    public static class AudioCommands
    {
        /// <summary>
        /// Starts a sound instance on a renderer.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class StartInstance : IEquatable<StartInstance>, IStructuralEquatable, IComparable<StartInstance>, IComparable, IStructuralComparable
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Guid _target;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly double[][] _crosspointMatrix;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly PackedChannelMap<double> _levels;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly double _predelay;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly double[] _slices;

            /// <summary>
            /// The arrays are kept by reference, so a caller that later writes into
            /// crosspointMatrix or slices changes this record too. That also changes its hash code
            /// while it sits in a hashed set or dictionary. Nothing checks that the matrix is
            /// rectangular or that its sizes fit the sound and the device.
            /// </summary>
            public StartInstance(Guid target, double[][] crosspointMatrix, PackedChannelMap<double> levels, double predelay, double[] slices)
            {
                this._target = target;
                this._crosspointMatrix = crosspointMatrix;
                this._levels = levels;
                this._predelay = predelay;
                this._slices = slices;
            }

            /// <summary>
            /// The sound instance to start; its file is set on the renderer first.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public Guid target
            {
                [DebuggerNonUserCode]
                get { return _target; }
            }

            /// <summary>
            /// Gain from each source channel (row) to each output channel (column).
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public double[][] crosspointMatrix
            {
                [DebuggerNonUserCode]
                get { return _crosspointMatrix; }
            }

            /// <summary>
            /// The instance's own master and per-channel levels.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public PackedChannelMap<double> levels
            {
                [DebuggerNonUserCode]
                get { return _levels; }
            }

            /// <summary>
            /// Milliseconds to wait before the instance starts.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public double predelay
            {
                [DebuggerNonUserCode]
                get { return _predelay; }
            }

            /// <summary>
            /// Slice points of the sound in milliseconds, in order; empty for a sound that is not sliced.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 4)]
            public double[] slices
            {
                [DebuggerNonUserCode]
                get { return _slices; }
            }

            /// <summary>
            /// Orders with the default F# generic comparer; the three-argument overload sets the
            /// field order.
            /// </summary>
            public int CompareTo(StartInstance obj)
            {
                return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
            }

            /// <summary>
            /// Casts the argument first, so an object of another type throws InvalidCastException,
            /// while null passes the cast and compares as smaller.
            /// </summary>
            public int CompareTo(object obj)
            {
                return CompareTo((object)(StartInstance)obj, LanguagePrimitives.GenericComparer);
            }

            /// <summary>
            /// Compares field by field in declaration order (target, crosspointMatrix, levels,
            /// predelay, slices) and returns the first non-zero result. Two starts of different
            /// instances are therefore ordered by Guid alone. Arrays are compared by content
            /// through F# generic comparison, not by reference. A null argument returns 1, which
            /// sorts null before every record.
            /// </summary>
            public int CompareTo(object obj, IComparer comp)
            {
                StartInstance that = (StartInstance)obj;
                if (that == null) return 1;
                int c;
                c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<Guid>(comp, _target, that._target);
                if (c != 0) return c;
                c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double[][]>(comp, _crosspointMatrix, that._crosspointMatrix);
                if (c != 0) return c;
                c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<PackedChannelMap<double>>(comp, _levels, that._levels);
                if (c != 0) return c;
                c = LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double>(comp, _predelay, that._predelay);
                if (c != 0) return c;
                return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<double[]>(comp, _slices, that._slices);
            }

            /// <summary>
            /// Folds the fields in reverse declaration order, slices first and target last. Each
            /// step adds the constant, the field's hash and the previous value shifted left by 6
            /// plus shifted right by 2. With h starting at 0, both shifts give 0, so the first step
            /// is just the constant plus the hash of slices, and that result feeds the predelay
            /// step.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                int h = 0;
                h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double[]>(comp, _slices) + ((h << 6) + (h >> 2)));
                h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double>(comp, _predelay) + ((h << 6) + (h >> 2)));
                h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<PackedChannelMap<double>>(comp, _levels) + ((h << 6) + (h >> 2)));
                h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<double[][]>(comp, _crosspointMatrix) + ((h << 6) + (h >> 2)));
                h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<Guid>(comp, _target) + ((h << 6) + (h >> 2)));
                return h;
            }

            /// <summary>
            /// Uses the same structural comparer family as Equals, so records that are equal by
            /// content, array contents included, hash alike.
            /// </summary>
            public sealed override int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            /// <summary>
            /// Structural equality under the caller's comparer. It returns false for null or any
            /// other type and stops at the first field that differs.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                return obj is StartInstance that && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<Guid>(comp, _target, that._target) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<double[][]>(comp, _crosspointMatrix, that._crosspointMatrix) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<PackedChannelMap<double>>(comp, _levels, that._levels) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<double>(comp, _predelay, that._predelay) && LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<double[]>(comp, _slices, that._slices);
            }

            /// <summary>
            /// Uses the ER form of F# generic equality, under which a NaN predelay or matrix entry
            /// equals itself, so a record holding NaN still equals itself.
            /// </summary>
            public bool Equals(StartInstance obj)
            {
                return obj != null && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<Guid>(_target, obj._target) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<double[][]>(_crosspointMatrix, obj._crosspointMatrix) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<PackedChannelMap<double>>(_levels, obj._levels) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<double>(_predelay, obj._predelay) && LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<double[]>(_slices, obj._slices);
            }

            /// <summary>
            /// Does the type test, then delegates to the typed overload, so both Equals paths give
            /// the same answer.
            /// </summary>
            public sealed override bool Equals(object obj)
            {
                return obj is StartInstance that && Equals(that);
            }
        }

        /// <summary>
        /// Stops a playing sound instance after the predelay (milliseconds).
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class StopInstance
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly double _predelay;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Guid _target;

            /// <summary>
            /// Takes predelay before target. With no Equals override, two StopInstance values with
            /// equal fields are still different objects to Equals and to hash-based collections.
            /// </summary>
            public StopInstance(double predelay, Guid target)
            {
                this._predelay = predelay;
                this._target = target;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public double predelay
            {
                [DebuggerNonUserCode]
                get { return _predelay; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public Guid target
            {
                [DebuggerNonUserCode]
                get { return _target; }
            }
        }

        /// <summary>
        /// Ends the vamp (loop) of a playing sound instance after the predelay (milliseconds).
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class DevampInstance
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly double _predelay;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Guid _target;

            /// <summary>
            /// Same shape as StopInstance, predelay then target, and likewise compared by
            /// reference.
            /// </summary>
            public DevampInstance(double predelay, Guid target)
            {
                this._predelay = predelay;
                this._target = target;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public double predelay
            {
                [DebuggerNonUserCode]
                get { return _predelay; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public Guid target
            {
                [DebuggerNonUserCode]
                get { return _target; }
            }
        }

        /// <summary>
        /// New routing and levels for a playing sound instance.
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class UpdateSoundInstance
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly double[][] _crosspointMatrix;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly PackedChannelMap<double> _levels;

            /// <summary>
            /// Carries no target and no predelay field; the instance it updates is the Guid that
            /// AudioRendererCommand.UpdateInstance pairs with it. The matrix and the levels are
            /// kept by reference.
            /// </summary>
            public UpdateSoundInstance(double[][] crosspointMatrix, PackedChannelMap<double> levels)
            {
                this._crosspointMatrix = crosspointMatrix;
                this._levels = levels;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public double[][] crosspointMatrix
            {
                [DebuggerNonUserCode]
                get { return _crosspointMatrix; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public PackedChannelMap<double> levels
            {
                [DebuggerNonUserCode]
                get { return _levels; }
            }
        }

        /// <summary>
        /// Fades a playing sound instance to new levels after the predelay (milliseconds).
        /// </summary>
        [Serializable]
        [CompilationMapping(SourceConstructFlags.RecordType)]
        public sealed class PackedFadeInstance
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly double _predelay;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly Guid _target;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly double _duration;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly PackedChannelMap<double> _levels;

            /// <summary>
            /// predelay and duration are both double and sit first and third, so swapping them at a
            /// call site still compiles. For example, (0, id, 2000, levels) fades over 2000 ms with
            /// no wait, while (2000, id, 0, levels) waits 2000 ms and passes a duration of 0.
            /// </summary>
            public PackedFadeInstance(double predelay, Guid target, double duration, PackedChannelMap<double> levels)
            {
                this._predelay = predelay;
                this._target = target;
                this._duration = duration;
                this._levels = levels;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0)]
            public double predelay
            {
                [DebuggerNonUserCode]
                get { return _predelay; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 1)]
            public Guid target
            {
                [DebuggerNonUserCode]
                get { return _target; }
            }

            /// <summary>
            /// Length of the fade in milliseconds.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 2)]
            public double duration
            {
                [DebuggerNonUserCode]
                get { return _duration; }
            }

            /// <summary>
            /// The levels the instance reaches at the end of the fade.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 3)]
            public PackedChannelMap<double> levels
            {
                [DebuggerNonUserCode]
                get { return _levels; }
            }
        }
    }
}
