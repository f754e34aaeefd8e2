/*
 * Defines the immutable values describing the window layout: pane ids, the three panel kinds, a
 * pane's tabs with its active index, and the map of all panes. It also defines a generic
 * pane-and-index pair, the two workspaces, a drag source, and the TrackMsg and CmdPaletteMsg
 * message unions. Field-less unions compare and hash by their integer tag. The records compare
 * field by field in declaration order and fold their fields into one hash. List, map and generic
 * fields go to F#'s generic comparison, hashing and equality with the comparer passed in. Panes
 * holds the map from PaneId to DynamicPane, and snapActiveIndexInsideBounds pulls a pane's active
 * index back inside its tab list.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using BRIVOLIX.Core.Audio;
using static Microsoft.FSharp.Core.LanguagePrimitives;

namespace BRIVOLIX.Core
{
  public static partial class AppModel
  {
    /// <summary>
    /// Names a pane of the layout.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class PaneId : IEquatable<PaneId>, IStructuralEquatable, IComparable<PaneId>, IComparable, IStructuralComparable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int item;

      /// <summary>
      /// Internal, so callers build ids through NewPaneId.
      /// </summary>
      internal PaneId(int item)
      {
        this.item = item;
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static PaneId NewPaneId(int item) => new PaneId(item);

      [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
      public int Item => item;

      /// <summary>
      /// Always 0, because PaneId has a single case.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag => 0;

      /// <summary>
      /// A null argument returns 1, so null sorts first. Otherwise ids order by their integer, so
      /// PaneId 2 sorts after PaneId 1.
      /// </summary>
      public int CompareTo(PaneId obj) => obj == null ? 1 : item.CompareTo(obj.item);

      /// <summary>
      /// A non-PaneId argument throws InvalidCastException; a null one casts to null and returns 1.
      /// </summary>
      public int CompareTo(object obj) => CompareTo((PaneId)obj);

      /// <summary>
      /// comp is ignored, because a plain int needs no custom comparer.
      /// </summary>
      public int CompareTo(object obj, IComparer comp) => CompareTo((PaneId)obj);

      /// <summary>
      /// A fixed constant plus the id, so equal ids always hash alike, matching Equals, and ids 1
      /// and 2 get hashes one apart.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp) => -1640531527 + item;

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Only the integer is compared, so two separately built PaneIds with the same item are
      /// equal. comp is unused.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) => obj is PaneId that && item == that.item;

      public bool Equals(PaneId obj) => obj != null && item == obj.item;

      public sealed override bool Equals(object obj) => obj is PaneId that && Equals(that);
    }

    /// <summary>
    /// A panel that can be shown as a tab of a pane.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class DynamicPanel : IEquatable<DynamicPanel>, IStructuralEquatable, IComparable<DynamicPanel>, IComparable, IStructuralComparable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _tag;

      /// <summary>
      /// One shared object per case: CueEditor has tag 0, TriggerEditor 1 and TrackController 2.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly DynamicPanel _unique_CueEditor = new DynamicPanel(0);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly DynamicPanel _unique_TriggerEditor = new DynamicPanel(1);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly DynamicPanel _unique_TrackController = new DynamicPanel(2);

      internal DynamicPanel(int _tag)
      {
        this._tag = _tag;
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static DynamicPanel CueEditor => _unique_CueEditor;

      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static DynamicPanel TriggerEditor => _unique_TriggerEditor;

      [CompilationMapping(SourceConstructFlags.UnionCase, 2)]
      public static DynamicPanel TrackController => _unique_TrackController;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag => _tag;

      /// <summary>
      /// Order is the tag difference, so CueEditor against TrackController gives 0 - 2 = -2, and a
      /// null argument gives 1.
      /// </summary>
      public int CompareTo(DynamicPanel obj) => obj == null ? 1 : _tag - obj._tag;

      public int CompareTo(object obj) => CompareTo((DynamicPanel)obj);

      public int CompareTo(object obj, IComparer comp) => CompareTo((DynamicPanel)obj);

      /// <summary>
      /// The tag is the hash, so equal tags give equal hashes; comp is unused.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp) => _tag;

      public sealed override int GetHashCode() => _tag;

      /// <summary>
      /// Equality is by tag, not by reference, so any instance with the same tag counts as the same
      /// panel.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) => obj is DynamicPanel that && _tag == that._tag;

      public bool Equals(DynamicPanel obj) => obj != null && _tag == obj._tag;

      public sealed override bool Equals(object obj) => obj is DynamicPanel that && Equals(that);
    }

    /// <summary>
    /// A pane: its tabs and the index of the active one.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class DynamicPane : IEquatable<DynamicPane>, IStructuralEquatable, IComparable<DynamicPane>, IComparable, IStructuralComparable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _activeI;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly FSharpList<DynamicPanel> _tabs;

      /// <summary>
      /// Nothing here ties ActiveI to Tabs; snapActiveIndexInsideBounds brings an out-of-range
      /// index back into range.
      /// </summary>
      public DynamicPane(int ActiveI, FSharpList<DynamicPanel> Tabs)
      {
        this._activeI = ActiveI;
        this._tabs = Tabs;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public int ActiveI { [DebuggerNonUserCode] get { return _activeI; } }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public FSharpList<DynamicPanel> Tabs { [DebuggerNonUserCode] get { return _tabs; } }

      public int CompareTo(DynamicPane obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((DynamicPane)obj);

      /// <summary>
      /// ActiveI decides first. Only on a tie are the tab lists compared, through F#'s generic
      /// comparison with comp, so (0, [CueEditor]) sorts before (1, []).
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        DynamicPane that = (DynamicPane)obj;
        if (that == null) return 1;
        int c = _activeI.CompareTo(that._activeI);
        if (c != 0) return c;
        return HashCompare.GenericComparisonWithComparerIntrinsic<FSharpList<DynamicPanel>>(comp, _tabs, that._tabs);
      }

      /// <summary>
      /// Folds Tabs first and ActiveI second; each step adds (h &lt;&lt; 6) + (h &gt;&gt; 2) of the
      /// running value. On the first step h is 0, so that term is 0 and only the constant and the
      /// tabs' hash remain.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        int h = 0;
        h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpList<DynamicPanel>>(comp, _tabs) + ((h << 6) + (h >> 2)));
        h = -1640531527 + (_activeI + ((h << 6) + (h >> 2)));
        return h;
      }

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Both fields must match: ActiveI as an integer and the tab lists under comp.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) =>
        obj is DynamicPane that && _activeI == that._activeI && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpList<DynamicPanel>>(comp, _tabs, that._tabs);

      /// <summary>
      /// Null gives false; otherwise the ER comparer is handed to the overload above.
      /// </summary>
      public bool Equals(DynamicPane obj) => obj != null && Equals((object)obj, LanguagePrimitives.GenericEqualityERComparer);

      public sealed override bool Equals(object obj) => obj is DynamicPane that && Equals(that);
    }

    [CompilationMapping(SourceConstructFlags.Module)]
    public static class DynamicPaneModule
    {
      /// <summary>
      /// The pane with ActiveI brought inside its tab list: at most the last index, and 0 when the
      /// pane has no tabs.
      /// </summary>
      public static DynamicPane snapActiveIndexInsideBounds(DynamicPane pane)
      {
        // With no tabs, Length is 0 and last is -1.
        int last = pane.Tabs.Length - 1;
        // Min caps the index at last and Max lifts it to 0. With three tabs, ActiveI 5 gives 2 and
        // ActiveI -1 gives 0. With no tabs, Min(ActiveI, -1) is at most -1 and Max then yields 0.
        int activeI = Math.Max(0, Math.Min(pane.ActiveI, last));
        // Returns a new pane sharing the same tab list; the input pane is left unchanged.
        return new DynamicPane(activeI, pane.Tabs);
      }
    }

    /// <summary>
    /// The layout: every pane by its id.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class Panes : IEquatable<Panes>, IStructuralEquatable, IComparable<Panes>, IComparable, IStructuralComparable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly FSharpMap<PaneId, DynamicPane> _value;

      public Panes(FSharpMap<PaneId, DynamicPane> Value)
      {
        this._value = Value;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public FSharpMap<PaneId, DynamicPane> Value { [DebuggerNonUserCode] get { return _value; } }

      // The same field under the name MovePane reads.
      internal FSharpMap<PaneId, DynamicPane> adg => _value;

      public int CompareTo(Panes obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((Panes)obj);

      /// <summary>
      /// The maps are compared by F#'s generic comparison with comp; a null argument returns 1.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        Panes that = (Panes)obj;
        if (that == null) return 1;
        return HashCompare.GenericComparisonWithComparerIntrinsic<FSharpMap<PaneId, DynamicPane>>(comp, _value, that._value);
      }

      /// <summary>
      /// The constant plus the map's generic hash, so equal maps give equal Panes hashes.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp) => -1640531527 + HashCompare.GenericHashWithComparerIntrinsic<FSharpMap<PaneId, DynamicPane>>(comp, _value);

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      public bool Equals(object obj, IEqualityComparer comp) =>
        obj is Panes that && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpMap<PaneId, DynamicPane>>(comp, _value, that._value);

      public bool Equals(Panes obj) => obj != null && Equals((object)obj, LanguagePrimitives.GenericEqualityERComparer);

      public sealed override bool Equals(object obj) => obj is Panes that && Equals(that);
    }

    /// <summary>
    /// A pane and an index within it, such as a tab's place.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class PaneIndexPair<a, b> : IEquatable<PaneIndexPair<a, b>>, IStructuralEquatable, IComparable<PaneIndexPair<a, b>>, IComparable, IStructuralComparable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly a _pane;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly b _index;

      public PaneIndexPair(a Pane, b Index)
      {
        this._pane = Pane;
        this._index = Index;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public a Pane { [DebuggerNonUserCode] get { return _pane; } }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public b Index { [DebuggerNonUserCode] get { return _index; } }

      public int CompareTo(PaneIndexPair<a, b> obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((PaneIndexPair<a, b>)obj);

      /// <summary>
      /// Pane decides first and the index only on a tie. Both go through F#'s generic comparison
      /// with comp, so a and b must be types it can order.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        PaneIndexPair<a, b> that = (PaneIndexPair<a, b>)obj;
        if (that == null) return 1;
        int c = HashCompare.GenericComparisonWithComparerIntrinsic<a>(comp, _pane, that._pane);
        if (c != 0) return c;
        return HashCompare.GenericComparisonWithComparerIntrinsic<b>(comp, _index, that._index);
      }

      /// <summary>
      /// Index is folded first and Pane second, the reverse of the comparison order. Equal pairs
      /// still hash alike because both fields always enter the hash.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        int h = 0;
        h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<b>(comp, _index) + ((h << 6) + (h >> 2)));
        h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<a>(comp, _pane) + ((h << 6) + (h >> 2)));
        return h;
      }

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Both fields must be equal under comp; a non-pair argument gives false.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) =>
        obj is PaneIndexPair<a, b> that && HashCompare.GenericEqualityWithComparerIntrinsic<a>(comp, _pane, that._pane)
        && HashCompare.GenericEqualityWithComparerIntrinsic<b>(comp, _index, that._index);

      public bool Equals(PaneIndexPair<a, b> obj) => obj != null && Equals((object)obj, LanguagePrimitives.GenericEqualityERComparer);

      public sealed override bool Equals(object obj) => obj is PaneIndexPair<a, b> that && Equals(that);
    }

    /// <summary>
    /// Which view of the project the window shows.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public sealed class Workspace : IEquatable<Workspace>, IStructuralEquatable, IComparable<Workspace>, IComparable, IStructuralComparable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _tag;

      /// <summary>
      /// Designer has tag 0 and Operator tag 1, and ordering and hashing use these numbers, so
      /// Designer sorts first.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly Workspace _unique_Designer = new Workspace(0);

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly Workspace _unique_Operator = new Workspace(1);

      internal Workspace(int _tag)
      {
        this._tag = _tag;
      }

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static Workspace Designer => _unique_Designer;

      [CompilationMapping(SourceConstructFlags.UnionCase, 1)]
      public static Workspace Operator => _unique_Operator;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag => _tag;

      /// <summary>
      /// Designer against Operator gives 0 - 1 = -1; a null argument gives 1.
      /// </summary>
      public int CompareTo(Workspace obj) => obj == null ? 1 : _tag - obj._tag;

      public int CompareTo(object obj) => CompareTo((Workspace)obj);

      public int CompareTo(object obj, IComparer comp) => CompareTo((Workspace)obj);

      public int GetHashCode(IEqualityComparer comp) => _tag;

      public sealed override int GetHashCode() => _tag;

      public bool Equals(object obj, IEqualityComparer comp) => obj is Workspace that && _tag == that._tag;

      public bool Equals(Workspace obj) => obj != null && _tag == obj._tag;

      public sealed override bool Equals(object obj) => obj is Workspace that && Equals(that);
    }

    /// <summary>
    /// Where a dragged trigger comes from: its cue and its index in that cue's trigger list (the
    /// track travels beside it).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class AudioEventDragSrc : IEquatable<AudioEventDragSrc>, IStructuralEquatable, IComparable<AudioEventDragSrc>, IComparable, IStructuralComparable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _cueI;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _triggerI;

      public AudioEventDragSrc(int cueI, int triggerI)
      {
        this._cueI = cueI;
        this._triggerI = triggerI;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public int cueI { [DebuggerNonUserCode] get { return _cueI; } }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public int triggerI { [DebuggerNonUserCode] get { return _triggerI; } }

      public int CompareTo(AudioEventDragSrc obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((AudioEventDragSrc)obj);

      /// <summary>
      /// Cue index first, trigger index on a tie, so (2, 0) against (1, 9) is positive at the cue
      /// step. comp is never used.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        AudioEventDragSrc that = (AudioEventDragSrc)obj;
        if (that == null) return 1;
        int c = _cueI.CompareTo(that._cueI);
        if (c != 0) return c;
        return _triggerI.CompareTo(that._triggerI);
      }

      /// <summary>
      /// Starting from h = 0, triggerI is added with the constant. That h is then shifted and mixed
      /// with cueI, so swapping the two values changes what enters each step.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        int h = 0;
        h = -1640531527 + (_triggerI + ((h << 6) + (h >> 2)));
        h = -1640531527 + (_cueI + ((h << 6) + (h >> 2)));
        return h;
      }

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// comp is ignored; the typed overload compares both ints.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) => obj is AudioEventDragSrc that && Equals(that);

      public bool Equals(AudioEventDragSrc obj) => obj != null && _cueI == obj._cueI && _triggerI == obj._triggerI;

      public sealed override bool Equals(object obj) => obj is AudioEventDragSrc that && Equals(that);
    }

    [Serializable]
    [CompilationMapping(SourceConstructFlags.SumType)]
    public partial class DragSrc
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly int _tag;

      /// <summary>
      /// Stores the case tag the DragSrc case classes pass in.
      /// </summary>
      internal DragSrc(int _tag)
      {
        this._tag = _tag;
      }
    }

    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract partial class TrackMsg
    {
      /// <summary>
      /// Returns false for null, for a non-TrackMsg or for a different Tag. With equal tags, other
      /// is taken to be the same case class as this.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        TrackMsg other = obj as TrackMsg;
        if (other == null || Tag != other.Tag) return false;
        if (this is SetOutputDevice device)
        {
          // Device ids are compared with the comparer passed in.
          return device._newDevice.Equals((object)((SetOutputDevice)other)._newDevice, comp);
        }
        // This fall-through holds only while SetOutputDevice and SetTrackLevels are the sole
        // cases; any other case reaching it throws InvalidCastException.
        return ((SetTrackLevels)this)._newLevels.Equals((object)((SetTrackLevels)other)._newLevels, comp);
      }

      /// <summary>
      /// Null gives false; otherwise the ER comparer decides through the overload above.
      /// </summary>
      public bool Equals(TrackMsg obj) => obj != null && Equals((object)obj, LanguagePrimitives.GenericEqualityERComparer);

      public sealed override bool Equals(object obj) => obj is TrackMsg other && Equals(other);

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      [Serializable]
      public class SetOutputDevice : TrackMsg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly AudioDeviceId _newDevice;

        internal SetOutputDevice(AudioDeviceId _newDevice) { this._newDevice = _newDevice; }

        /// <summary>
        /// Field attribute (0, 0): case 0, field 0.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0, 0)]
        public AudioDeviceId newDevice => _newDevice;
      }

      [Serializable]
      public class SetTrackLevels : TrackMsg
      {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly PackedChannelMap<double> _newLevels;

        internal SetTrackLevels(PackedChannelMap<double> _newLevels) { this._newLevels = _newLevels; }

        /// <summary>
        /// Field attribute (1, 0): case 1, field 0.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 1, 0)]
        public PackedChannelMap<double> newLevels => _newLevels;
      }
    }

    [CompilationMapping(SourceConstructFlags.SumType)]
    public abstract partial class CmdPaletteMsg
    {
      /// <summary>
      /// The single shared instance of ToggleVisible, built from _ToggleVisible.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal static readonly CmdPaletteMsg _unique_ToggleVisible = new _ToggleVisible();

      [CompilationMapping(SourceConstructFlags.UnionCase, 0)]
      public static CmdPaletteMsg ToggleVisible => _unique_ToggleVisible;

      /// <summary>
      /// ToggleVisible is 0 and SetInputText is 1.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Tag => this is SetInputText ? 1 : 0;

      public int CompareTo(CmdPaletteMsg obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((CmdPaletteMsg)obj);

      /// <summary>
      /// A null other returns 1, and different tags return their difference, so ToggleVisible
      /// against SetInputText gives -1. Two SetInputText compare their texts ordinally, so "B"
      /// comes before "a" since 66 &lt; 97. Two ToggleVisible give 0, and comp is ignored.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        CmdPaletteMsg other = (CmdPaletteMsg)obj;
        if (other == null) return 1;
        if (Tag != other.Tag) return Tag - other.Tag;
        if (this is SetInputText setInputText)
        {
          return string.CompareOrdinal(setInputText.item, ((SetInputText)other).item);
        }
        return 0;
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        // For SetInputText, with num = 1 the term (num << 6) + (num >> 2) is 64 + 0 = 64. The
        // result is the constant plus the text's hash plus 64, with a null text counting as 0.
        if (this is SetInputText setInputText)
        {
          int num = 1;
          return -1640531527 + ((setInputText.item?.GetHashCode() ?? 0) + ((num << 6) + (num >> 2)));
        }
        // ToggleVisible always hashes to 0; comp is not used in either branch.
        return 0;
      }

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }
  }
}
