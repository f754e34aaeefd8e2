/*
 * Models a closed F# union of seven message cases, each a nested subclass that passes its fixed
 * tag, 0 to 6, to the base constructor. Callers outside the assembly build cases only through the
 * static New factories, because every constructor is internal. Equality, hashing and ordering are
 * structural: they first compare tags, then cast both sides to the subclass the tag names and
 * compare the payload fields. The tag, the subclass and the CompilationMapping case number must
 * agree for every case; each switch below depends on that agreement.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using BRIVOLIX.Core.Audio;

namespace BRIVOLIX.Core.Remoting
{
    /// <summary>
    /// A message the server pushes to every open window.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract partial class SharedAppMessage : IEquatable<SharedAppMessage>, IStructuralEquatable, IComparable<SharedAppMessage>, IComparable, IStructuralComparable
    {
        /// <summary>
        /// These constants match the numbers the subclasses pass to the base constructor and the
        /// case numbers in the attributes; adding a case means extending every switch in this type
        /// as well.
        /// </summary>
        public static class Tags
        {
            public const int SetNetworkPatch = 0;
            public const int OscApiMessageReceived = 1;
            public const int SetSignedIn = 2;
            public const int SetLicense = 3;
            public const int SetAudioDevices = 4;
            public const int SetDefaultAudioDevice = 5;
            public const int SetRendererOutputDevice = 6;
        }

        /// <summary>
        /// Set once by the subclass constructor; every switch casts this to the subclass the tag
        /// names, so a mismatch between tag and subclass would throw InvalidCastException there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly int _tag;

        /// <summary>
        /// Internal, so types outside the assembly cannot derive new cases and break the fixed set
        /// of tags.
        /// </summary>
        [DebuggerNonUserCode]
        internal SharedAppMessage(int _tag)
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
        /// Each factory returns the base type, so a caller gets a SharedAppMessage and must test
        /// Tag or the subclass type to read the payload.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
        public static SharedAppMessage NewSetNetworkPatch(NetworkPatch item)
        {
            return new SetNetworkPatch(item);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
        public static SharedAppMessage NewOscApiMessageReceived(global::FSharp.Osc.OscMessage item)
        {
            return new OscApiMessageReceived(item);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
        public static SharedAppMessage NewSetSignedIn(FSharpOption<AccountInfo> item)
        {
            return new SetSignedIn(item);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 3)]
        public static SharedAppMessage NewSetLicense(FSharpOption<License> item)
        {
            return new SetLicense(item);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 4)]
        public static SharedAppMessage NewSetAudioDevices(FSharpList<AudioDevice> item)
        {
            return new SetAudioDevices(item);
        }

        [CompilationMapping(SourceConstructFlags.UnionCase, 5)]
        public static SharedAppMessage NewSetDefaultAudioDevice(FSharpOption<AudioDevice> item)
        {
            return new SetDefaultAudioDevice(item);
        }

        /// <summary>
        /// A renderer now plays on another output device.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.UnionCase, 6)]
        public static SharedAppMessage NewSetRendererOutputDevice(AudioRendererId rendererId, AudioDevice device)
        {
            // The only case with two fields; the others each carry a single item.
            return new SetRendererOutputDevice(rendererId, device);
        }

        /// <summary>
        /// Nested case classes are public so callers can read payloads, but their constructors are
        /// internal.
        /// </summary>
        [Serializable]
        public class SetNetworkPatch : SharedAppMessage
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly NetworkPatch item;

            [DebuggerNonUserCode]
            internal SetNetworkPatch(NetworkPatch item) : base(0)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
            public NetworkPatch Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class OscApiMessageReceived : SharedAppMessage
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly global::FSharp.Osc.OscMessage item;

            [DebuggerNonUserCode]
            internal OscApiMessageReceived(global::FSharp.Osc.OscMessage item) : base(1)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
            public global::FSharp.Osc.OscMessage Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class SetSignedIn : SharedAppMessage
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpOption<AccountInfo> item;

            [DebuggerNonUserCode]
            internal SetSignedIn(FSharpOption<AccountInfo> item) : base(2)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 2, 0)]
            public FSharpOption<AccountInfo> Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class SetLicense : SharedAppMessage
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpOption<License> item;

            [DebuggerNonUserCode]
            internal SetLicense(FSharpOption<License> item) : base(3)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 3, 0)]
            public FSharpOption<License> Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class SetAudioDevices : SharedAppMessage
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpList<AudioDevice> item;

            [DebuggerNonUserCode]
            internal SetAudioDevices(FSharpList<AudioDevice> item) : base(4)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 4, 0)]
            public FSharpList<AudioDevice> Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class SetDefaultAudioDevice : SharedAppMessage
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly FSharpOption<AudioDevice> item;

            [DebuggerNonUserCode]
            internal SetDefaultAudioDevice(FSharpOption<AudioDevice> item) : base(5)
            {
                this.item = item;
            }

            [CompilationMapping(SourceConstructFlags.Field, 5, 0)]
            public FSharpOption<AudioDevice> Item
            {
                [DebuggerNonUserCode]
                get { return item; }
            }
        }

        [Serializable]
        public class SetRendererOutputDevice : SharedAppMessage
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AudioRendererId _rendererId;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly AudioDevice _device;

            [DebuggerNonUserCode]
            internal SetRendererOutputDevice(AudioRendererId rendererId, AudioDevice device) : base(6)
            {
                this._rendererId = rendererId;
                this._device = device;
            }

            /// <summary>
            /// The second attribute number gives the field's position within case 6: rendererId
            /// first, device second.
            /// </summary>
            [CompilationMapping(SourceConstructFlags.Field, 6, 0)]
            public AudioRendererId rendererId
            {
                [DebuggerNonUserCode]
                get { return _rendererId; }
            }

            [CompilationMapping(SourceConstructFlags.Field, 6, 1)]
            public AudioDevice device
            {
                [DebuggerNonUserCode]
                get { return _device; }
            }
        }

        /// <summary>
        /// Uses F#'s generic comparer, so payload types are ordered by their own structural
        /// comparison.
        /// </summary>
        public int CompareTo(SharedAppMessage obj)
        {
            return CompareTo((object)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj)
        {
            // A non-message argument throws InvalidCastException at the cast; a null passes the
            // cast and compares as greater, returning 1.
            return CompareTo((object)(SharedAppMessage)obj, LanguagePrimitives.GenericComparer);
        }

        public int CompareTo(object obj, IComparer comp)
        {
            SharedAppMessage that = (SharedAppMessage)obj;
            // Null sorts before every message.
            if (that == null) return 1;
            // Different cases are ordered by tag alone, whatever their payloads: comparing
            // SetLicense (3) with SetNetworkPatch (0) returns 3, a positive result. Tags stay
            // within 0 to 6, so the subtraction cannot overflow.
            if (_tag != that._tag) return _tag - that._tag;
            switch (_tag)
            {
                case 0:
                    // Matching tags make both casts safe; the payloads are then compared with the
                    // same comparer the caller passed in.
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<NetworkPatch>(comp, ((SetNetworkPatch)this).item, ((SetNetworkPatch)that).item);
                case 1:
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<global::FSharp.Osc.OscMessage>(comp, ((OscApiMessageReceived)this).item, ((OscApiMessageReceived)that).item);
                case 2:
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<AccountInfo>>(comp, ((SetSignedIn)this).item, ((SetSignedIn)that).item);
                case 3:
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<License>>(comp, ((SetLicense)this).item, ((SetLicense)that).item);
                case 4:
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpList<AudioDevice>>(comp, ((SetAudioDevices)this).item, ((SetAudioDevices)that).item);
                case 5:
                    return LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<AudioDevice>>(comp, ((SetDefaultAudioDevice)this).item, ((SetDefaultAudioDevice)that).item);
                case 6:
                {
                    // Compares by renderer first and uses the device only as a tie-breaker: two
                    // messages for the same renderer are ordered by their devices.
                    int c = ((SetRendererOutputDevice)this)._rendererId.CompareTo((object)((SetRendererOutputDevice)that)._rendererId, comp);
                    if (c != 0) return c;
                    return ((SetRendererOutputDevice)this)._device.CompareTo((object)((SetRendererOutputDevice)that)._device, comp);
                }
            }
            // Reached only for a tag outside 0 to 6, which then counts as equal.
            return 0;
        }

        /// <summary>
        /// Each case seeds h with its tag, then mixes in the payload hash as constant + payloadHash
        /// + (h &lt;&lt; 6) + (h &gt;&gt; 2). For tag 2: (2 &lt;&lt; 6) + (2 &gt;&gt; 2) = 128 + 0
        /// = 128, so the result is the constant plus the payload hash plus 128. Seeding with the
        /// tag keeps equal payloads in different cases from hashing alike.
        /// </summary>
        public int GetHashCode(IEqualityComparer comp)
        {
            switch (_tag)
            {
                case 0:
                {
                    int h = 0;
                    // The sum can exceed int's range and wraps around; the mix depends on that
                    // wrapping rather than failing.
                    h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<NetworkPatch>(comp, ((SetNetworkPatch)this).item) + ((h << 6) + (h >> 2)));
                    return h;
                }
                case 1:
                {
                    int h = 1;
                    h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<global::FSharp.Osc.OscMessage>(comp, ((OscApiMessageReceived)this).item) + ((h << 6) + (h >> 2)));
                    return h;
                }
                case 2:
                {
                    int h = 2;
                    h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<AccountInfo>>(comp, ((SetSignedIn)this).item) + ((h << 6) + (h >> 2)));
                    return h;
                }
                case 3:
                {
                    int h = 3;
                    h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<License>>(comp, ((SetLicense)this).item) + ((h << 6) + (h >> 2)));
                    return h;
                }
                case 4:
                {
                    int h = 4;
                    h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpList<AudioDevice>>(comp, ((SetAudioDevices)this).item) + ((h << 6) + (h >> 2)));
                    return h;
                }
                case 5:
                {
                    int h = 5;
                    h = -1640531527 + (LanguagePrimitives.HashCompare.GenericHashWithComparerIntrinsic<FSharpOption<AudioDevice>>(comp, ((SetDefaultAudioDevice)this).item) + ((h << 6) + (h >> 2)));
                    return h;
                }
                case 6:
                {
                    int h = 6;
                    // The device is mixed in before the renderer, the reverse of the order Equals
                    // and CompareTo use. That is harmless, since equal messages still get equal
                    // hashes.
                    h = -1640531527 + (((SetRendererOutputDevice)this)._device.GetHashCode(comp) + ((h << 6) + (h >> 2)));
                    h = -1640531527 + (((SetRendererOutputDevice)this)._rendererId.GetHashCode(comp) + ((h << 6) + (h >> 2)));
                    return h;
                }
            }
            // Reached only for a tag outside 0 to 6; the hash is then the tag itself.
            return _tag;
        }

        public sealed override int GetHashCode()
        {
            // Routes the plain override through F#'s generic equality comparer, so dictionaries
            // and sets hash messages by structure, not by reference.
            return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
        }

        public bool Equals(object obj, IEqualityComparer comp)
        {
            // Uses 'as', so a null or a non-message argument yields false instead of throwing,
            // unlike CompareTo.
            SharedAppMessage that = obj as SharedAppMessage;
            // The tag test comes before any cast, so the casts in the switch cannot fail.
            if (that == null || _tag != that._tag) return false;
            switch (_tag)
            {
                case 0:
                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<NetworkPatch>(comp, ((SetNetworkPatch)this).item, ((SetNetworkPatch)that).item);
                case 1:
                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<global::FSharp.Osc.OscMessage>(comp, ((OscApiMessageReceived)this).item, ((OscApiMessageReceived)that).item);
                case 2:
                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<AccountInfo>>(comp, ((SetSignedIn)this).item, ((SetSignedIn)that).item);
                case 3:
                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<License>>(comp, ((SetLicense)this).item, ((SetLicense)that).item);
                case 4:
                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpList<AudioDevice>>(comp, ((SetAudioDevices)this).item, ((SetAudioDevices)that).item);
                case 5:
                    return LanguagePrimitives.HashCompare.GenericEqualityWithComparerIntrinsic<FSharpOption<AudioDevice>>(comp, ((SetDefaultAudioDevice)this).item, ((SetDefaultAudioDevice)that).item);
                case 6:
                    // Short-circuits: the devices are compared only when the renderer ids are
                    // equal.
                    return ((SetRendererOutputDevice)this)._rendererId.Equals((object)((SetRendererOutputDevice)that)._rendererId, comp)
                        && ((SetRendererOutputDevice)this)._device.Equals((object)((SetRendererOutputDevice)that)._device, comp);
            }
            // Reached only for a tag outside 0 to 6, which then counts as equal.
            return true;
        }

        /// <summary>
        /// Uses the ER form of F# generic equality, which treats a NaN float inside a payload as
        /// equal to itself. That keeps the relation reflexive, so a message can always find itself
        /// in a hashed collection.
        /// </summary>
        public bool Equals(SharedAppMessage obj)
        {
            SharedAppMessage that = obj;
            if (that == null || _tag != that._tag) return false;
            switch (_tag)
            {
                case 0:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<NetworkPatch>(((SetNetworkPatch)this).item, ((SetNetworkPatch)that).item);
                case 1:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<global::FSharp.Osc.OscMessage>(((OscApiMessageReceived)this).item, ((OscApiMessageReceived)that).item);
                case 2:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<AccountInfo>>(((SetSignedIn)this).item, ((SetSignedIn)that).item);
                case 3:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<License>>(((SetLicense)this).item, ((SetLicense)that).item);
                case 4:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpList<AudioDevice>>(((SetAudioDevices)this).item, ((SetAudioDevices)that).item);
                case 5:
                    return LanguagePrimitives.HashCompare.GenericEqualityERIntrinsic<FSharpOption<AudioDevice>>(((SetDefaultAudioDevice)this).item, ((SetDefaultAudioDevice)that).item);
                case 6:
                    // Case 6 calls the fields' own Equals methods directly instead of going
                    // through a comparer.
                    return ((SetRendererOutputDevice)this)._rendererId.Equals(((SetRendererOutputDevice)that)._rendererId)
                        && ((SetRendererOutputDevice)this)._device.Equals(((SetRendererOutputDevice)that)._device);
            }
            return true;
        }

        public sealed override bool Equals(object obj)
        {
            // The type pattern rejects null and other types before delegating to the typed Equals,
            // so the result agrees with Equals(SharedAppMessage).
            return obj is SharedAppMessage that && Equals(that);
        }
    }
}
