/*
 * Defines the immutable records a project is built from: Project wraps ProjectData, which holds a
 * DataGrid with CueInfo rows and TrackInfo columns, each cell holding an optional trigger list.
 * Every record gets F#-style structural comparison, hashing and equality. Comparison walks the
 * fields in declaration order and returns the first non-zero result, comparing strings ordinally.
 * Hashing folds the same fields into one int in reverse order. DataGrid.insertCol and the List and
 * Array helpers return new values and leave their inputs as they were. App and KeyCode receive
 * extra accessors and comparison members here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
    /// A project: its data, then two texts (field 1 is read as FilePath, field 2 as Dirty).
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed partial class Project
    {
      /// <summary>
      /// Record field 0. CompareTo and GetHashCode call into it directly, so a null value here
      /// makes both throw.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly AppModel.ProjectData projectData;

      /// <summary>
      /// Read through FilePath and adp. It is the second key in CompareTo, compared ordinally after
      /// projectData.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string title;

      /// <summary>
      /// Read through Dirty and adq. It is the last tie-breaker in CompareTo and the first value
      /// mixed into the hash.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string folder;

      /// <summary>
      /// Stores the arguments as given, with no checks and no copying.
      /// </summary>
      public Project(AppModel.ProjectData projectData, string title, string folder)
      {
        this.projectData = projectData;
        this.title = title;
        this.folder = folder;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public AppModel.ProjectData ProjectData { [DebuggerNonUserCode] get { return projectData; } }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public string FilePath { [DebuggerNonUserCode] get { return title; } }

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public string Dirty { [DebuggerNonUserCode] get { return folder; } }

      // The same three fields under the names MovePane reads.
      internal AppModel.ProjectData ado => projectData;
      internal string adp => title;
      internal string adq => folder;

      /// <summary>
      /// Goes through the object overload with the generic comparer, so typed and untyped
      /// comparison give the same order.
      /// </summary>
      public int CompareTo(Project obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      /// <summary>
      /// Any argument that is not a Project fails at the cast. A null argument reaches
      /// CompareTo(Project) and so returns 1.
      /// </summary>
      public int CompareTo(object obj) => CompareTo((Project)obj);

      /// <summary>
      /// Lexicographic over the three fields: ProjectData first, then title, then folder, each
      /// string compared ordinally so case matters and culture does not. Example: with equal data,
      /// titles "a" and "b" give a negative result and folder is never read.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        Project that = (Project)obj;
        // Any project sorts after null.
        if (that == null) return 1;
        int c = projectData.CompareTo((object)that.projectData, comp);
        if (c != 0) return c;
        c = string.CompareOrdinal(title, that.title);
        if (c != 0) return c;
        return string.CompareOrdinal(folder, that.folder);
      }

      /// <summary>
      /// Each step sets h to a constant plus the field hash plus (h &lt;&lt; 6) plus (h &gt;&gt;
      /// 2), with int overflow wrapping. Fields go in from last to first. Starting at h = 0, the
      /// first step yields the constant plus the folder hash. Strings use their own hash and ignore
      /// comp; only projectData receives comp.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        int h = 0;
        // A null string contributes 0 instead of throwing.
        h = -1640531527 + ((folder?.GetHashCode() ?? 0) + ((h << 6) + (h >> 2)));
        h = -1640531527 + ((title?.GetHashCode() ?? 0) + ((h << 6) + (h >> 2)));
        h = -1640531527 + (projectData.GetHashCode(comp) + ((h << 6) + (h >> 2)));
        return h;
      }

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);
    }

    /// <summary>
    /// What a project holds: name, notes, the selected (track, trigger) cell, the cue/track grid
    /// of trigger lists, settings, devices and the pane layout.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class ProjectData : IEquatable<ProjectData>, IStructuralEquatable, IComparable<ProjectData>, IComparable, IStructuralComparable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string _name;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string _notes;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Tuple<int, int> _selection;

      /// <summary>
      /// Each cell is either None (an empty cell) or one list of triggers.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly DataGrid<CueInfo, TrackInfo, FSharpList<Trigger>> _grid;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly FSharpMap<string, string> _settings;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly FSharpList<AudioDevice> _devices;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly Panes _layout;

      /// <summary>
      /// Each argument is assigned to its field as is. The lists and the map are F# immutable
      /// collections, so the record shares them with the caller.
      /// </summary>
      public ProjectData(string Name, string Notes, Tuple<int, int> Selection, DataGrid<CueInfo, TrackInfo, FSharpList<Trigger>> Grid, FSharpMap<string, string> Settings, FSharpList<AudioDevice> Devices, Panes Layout)
      {
        this._name = Name;
        this._notes = Notes;
        this._selection = Selection;
        this._grid = Grid;
        this._settings = Settings;
        this._devices = Devices;
        this._layout = Layout;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public string Name { [DebuggerNonUserCode] get { return _name; } }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public string Notes { [DebuggerNonUserCode] get { return _notes; } }

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public Tuple<int, int> Selection { [DebuggerNonUserCode] get { return _selection; } }

      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public DataGrid<CueInfo, TrackInfo, FSharpList<Trigger>> Grid { [DebuggerNonUserCode] get { return _grid; } }

      [CompilationMapping(SourceConstructFlags.Field, 4)]
      public FSharpMap<string, string> Settings { [DebuggerNonUserCode] get { return _settings; } }

      [CompilationMapping(SourceConstructFlags.Field, 5)]
      public FSharpList<AudioDevice> Devices { [DebuggerNonUserCode] get { return _devices; } }

      [CompilationMapping(SourceConstructFlags.Field, 6)]
      public Panes Layout { [DebuggerNonUserCode] get { return _layout; } }

      // The same seven fields under the names MovePane reads.
      internal string adh => _name;
      internal string adi => _notes;
      internal Tuple<int, int> adj => _selection;
      internal DataGrid<CueInfo, TrackInfo, FSharpList<Trigger>> adk => _grid;
      internal FSharpMap<string, string> adl => _settings;
      internal FSharpList<AudioDevice> adm => _devices;
      internal Panes adn => _layout;

      public int CompareTo(ProjectData obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((ProjectData)obj);

      /// <summary>
      /// Compares Name, Notes, Selection, Grid, Settings, Devices and Layout in that order and
      /// returns the first non-zero result. So two records that differ only in Layout are ordered
      /// by Layout alone. Strings compare ordinally; the tuple, map and list go through F#'s
      /// generic comparison with comp; grid and layout use their own CompareTo.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        ProjectData that = (ProjectData)obj;
        if (that == null) return 1;
        int c = string.CompareOrdinal(_name, that._name);
        if (c != 0) return c;
        c = string.CompareOrdinal(_notes, that._notes);
        if (c != 0) return c;
        // Tuples compare item by item, so (0, 5) sorts before (1, 0).
        c = HashCompare.GenericComparisonWithComparerIntrinsic<Tuple<int, int>>(comp, _selection, that._selection);
        if (c != 0) return c;
        c = _grid.CompareTo((object)that._grid, comp);
        if (c != 0) return c;
        // F# maps compare as ordered sequences of key/value pairs, entry by entry.
        c = HashCompare.GenericComparisonWithComparerIntrinsic<FSharpMap<string, string>>(comp, _settings, that._settings);
        if (c != 0) return c;
        c = HashCompare.GenericComparisonWithComparerIntrinsic<FSharpList<AudioDevice>>(comp, _devices, that._devices);
        if (c != 0) return c;
        return _layout.CompareTo((object)that._layout, comp);
      }

      /// <summary>
      /// Uses the same shift-and-add step as Project, folding in all seven fields with Layout first
      /// and Name last. Null strings add 0.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        int h = 0;
        h = -1640531527 + (_layout.GetHashCode(comp) + ((h << 6) + (h >> 2)));
        h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpList<AudioDevice>>(comp, _devices) + ((h << 6) + (h >> 2)));
        h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpMap<string, string>>(comp, _settings) + ((h << 6) + (h >> 2)));
        h = -1640531527 + (_grid.GetHashCode(comp) + ((h << 6) + (h >> 2)));
        h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<Tuple<int, int>>(comp, _selection) + ((h << 6) + (h >> 2)));
        h = -1640531527 + ((_notes?.GetHashCode() ?? 0) + ((h << 6) + (h >> 2)));
        h = -1640531527 + ((_name?.GetHashCode() ?? 0) + ((h << 6) + (h >> 2)));
        return h;
      }

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// True only if every field matches. Strings use ordinal string.Equals, the tuple, map and
      /// device list use F# generic equality with comp, and grid and layout use their own Equals.
      /// The check stops at the first mismatch.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) =>
        obj is ProjectData that && string.Equals(_name, that._name) && string.Equals(_notes, that._notes)
        && HashCompare.GenericEqualityWithComparerIntrinsic<Tuple<int, int>>(comp, _selection, that._selection)
        && _grid.Equals((object)that._grid, comp)
        && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpMap<string, string>>(comp, _settings, that._settings)
        && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpList<AudioDevice>>(comp, _devices, that._devices)
        && _layout.Equals((object)that._layout, comp);

      /// <summary>
      /// The ER comparer gives F#'s equivalence semantics, under which a NaN float inside nested
      /// values equals itself.
      /// </summary>
      public bool Equals(ProjectData obj) => obj != null && Equals((object)obj, LanguagePrimitives.GenericEqualityERComparer);

      /// <summary>
      /// Null and objects of other types give false.
      /// </summary>
      public sealed override bool Equals(object obj) => obj is ProjectData that && Equals(that);
    }

    public sealed partial class App<Msg>
    {
      // The project field under the name the insert-track chain reads, and the seven fields under
      // the names MovePane reads.
      public AppModel.Project Project => currentProject;

      /// <summary>
      /// These accessors return the App's current field values at the time of the call. Nothing is
      /// copied or cached.
      /// </summary>
      internal bool adx => debugInfo;
      internal AppModel.Project ady => currentProject;
      internal FSharpList<AudioDevice> adz => audioDevices;
      internal FSharpOption<AudioDevice> aea => selectedDevice;
      internal FSharpList<AppCmd<Msg>> aeb => commands;
      internal FSharpOption<CmdPalette<Msg>> aec => palette;
      internal int aed => refreshCounter;
    }

    public sealed partial class KeyCode
    {
      /// <summary>
      /// Orders keys by the difference of their tags, so tags 2 and 5 give -3. Any key sorts after
      /// null.
      /// </summary>
      public int CompareTo(KeyCode obj) => obj == null ? 1 : _tag - obj._tag;

      public int CompareTo(object obj) => CompareTo((KeyCode)obj);

      /// <summary>
      /// comp is ignored because the tag alone decides the order.
      /// </summary>
      public int CompareTo(object obj, IComparer comp) => CompareTo((KeyCode)obj);

      /// <summary>
      /// The hash is the tag itself, so keys with the same tag always hash alike.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp) => _tag;

      public sealed override int GetHashCode() => _tag;

      /// <summary>
      /// Equal when both are KeyCode values with the same tag. comp plays no part.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) => obj is KeyCode that && _tag == that._tag;

      public bool Equals(KeyCode obj) => obj != null && _tag == obj._tag;

      public sealed override bool Equals(object obj) => obj is KeyCode that && Equals(that);
    }

    /// <summary>
    /// A cue: one row of the project grid.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class CueInfo : IEquatable<CueInfo>, IStructuralEquatable, IComparable<CueInfo>, IComparable, IStructuralComparable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string _name;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string _notes;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string _color;

      public CueInfo(string Name, string Notes, string Color)
      {
        this._name = Name;
        this._notes = Notes;
        this._color = Color;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public string Name { [DebuggerNonUserCode] get { return _name; } }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public string Notes { [DebuggerNonUserCode] get { return _notes; } }

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public string Color { [DebuggerNonUserCode] get { return _color; } }

      public int CompareTo(CueInfo obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((CueInfo)obj);

      /// <summary>
      /// Compares name, then notes, then color, each ordinally. Example: names "Act1" and "act1"
      /// differ because 'A' (65) sorts before 'a' (97).
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        CueInfo that = (CueInfo)obj;
        if (that == null) return 1;
        int c = string.CompareOrdinal(_name, that._name);
        if (c != 0) return c;
        c = string.CompareOrdinal(_notes, that._notes);
        if (c != 0) return c;
        return string.CompareOrdinal(_color, that._color);
      }

      /// <summary>
      /// Folds in color first and name last with the shared shift-and-add step. A null string adds
      /// 0.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        int h = 0;
        h = -1640531527 + ((_color?.GetHashCode() ?? 0) + ((h << 6) + (h >> 2)));
        h = -1640531527 + ((_notes?.GetHashCode() ?? 0) + ((h << 6) + (h >> 2)));
        h = -1640531527 + ((_name?.GetHashCode() ?? 0) + ((h << 6) + (h >> 2)));
        return h;
      }

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// Delegates to the typed Equals, so comp has no effect on cue equality.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) => obj is CueInfo that && Equals(that);

      /// <summary>
      /// Ordinal string equality on all three fields. Two null names count as equal.
      /// </summary>
      public bool Equals(CueInfo obj) =>
        obj != null && string.Equals(_name, obj._name) && string.Equals(_notes, obj._notes) && string.Equals(_color, obj._color);

      public sealed override bool Equals(object obj) => obj is CueInfo that && Equals(that);
    }

    /// <summary>
    /// A track: one column of the project grid, played by its own renderer on an output device.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class TrackInfo : IEquatable<TrackInfo>, IStructuralEquatable, IComparable<TrackInfo>, IComparable, IStructuralComparable
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly AudioRendererId _rendererId;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string _name;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly bool _expanded;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly AudioDeviceId _deviceId;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly string _deviceName;

      /// <summary>
      /// Sound instances keyed by Guid. Comparison, hashing and equality walk this map through F#'s
      /// generic routines.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly FSharpMap<Guid, SoundInstance> _soundInstances;

      /// <summary>
      /// Per-channel levels. These are compared, hashed and tested for equality through the map's
      /// own structural members, with the caller's comp.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      internal readonly PackedChannelMap<double> _levels;

      public TrackInfo(AudioRendererId RendererId, string Name, bool Expanded, AudioDeviceId DeviceId, string DeviceName, FSharpMap<Guid, SoundInstance> SoundInstances, PackedChannelMap<double> Levels)
      {
        this._rendererId = RendererId;
        this._name = Name;
        this._expanded = Expanded;
        this._deviceId = DeviceId;
        this._deviceName = DeviceName;
        this._soundInstances = SoundInstances;
        this._levels = Levels;
      }

      [CompilationMapping(SourceConstructFlags.Field, 0)]
      public AudioRendererId RendererId { [DebuggerNonUserCode] get { return _rendererId; } }

      [CompilationMapping(SourceConstructFlags.Field, 1)]
      public string Name { [DebuggerNonUserCode] get { return _name; } }

      [CompilationMapping(SourceConstructFlags.Field, 2)]
      public bool Expanded { [DebuggerNonUserCode] get { return _expanded; } }

      [CompilationMapping(SourceConstructFlags.Field, 3)]
      public AudioDeviceId DeviceId { [DebuggerNonUserCode] get { return _deviceId; } }

      [CompilationMapping(SourceConstructFlags.Field, 4)]
      public string DeviceName { [DebuggerNonUserCode] get { return _deviceName; } }

      [CompilationMapping(SourceConstructFlags.Field, 5)]
      public FSharpMap<Guid, SoundInstance> SoundInstances { [DebuggerNonUserCode] get { return _soundInstances; } }

      [CompilationMapping(SourceConstructFlags.Field, 6)]
      public PackedChannelMap<double> Levels { [DebuggerNonUserCode] get { return _levels; } }

      public int CompareTo(TrackInfo obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

      public int CompareTo(object obj) => CompareTo((TrackInfo)obj);

      /// <summary>
      /// Lexicographic over seven fields: renderer id, name, expanded, device id, device name,
      /// sound instances, levels. Bools order false before true, so when all earlier fields tie, a
      /// track with Expanded false sorts before one with true.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        TrackInfo that = (TrackInfo)obj;
        if (that == null) return 1;
        int c = _rendererId.CompareTo((object)that._rendererId, comp);
        if (c != 0) return c;
        c = string.CompareOrdinal(_name, that._name);
        if (c != 0) return c;
        c = _expanded.CompareTo(that._expanded);
        if (c != 0) return c;
        c = _deviceId.CompareTo((object)that._deviceId, comp);
        if (c != 0) return c;
        c = string.CompareOrdinal(_deviceName, that._deviceName);
        if (c != 0) return c;
        c = HashCompare.GenericComparisonWithComparerIntrinsic<FSharpMap<Guid, SoundInstance>>(comp, _soundInstances, that._soundInstances);
        if (c != 0) return c;
        return _levels.CompareTo((object)that._levels, comp);
      }

      public int GetHashCode(IEqualityComparer comp)
      {
        int h = 0;
        h = -1640531527 + (_levels.GetHashCode(comp) + ((h << 6) + (h >> 2)));
        h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpMap<Guid, SoundInstance>>(comp, _soundInstances) + ((h << 6) + (h >> 2)));
        h = -1640531527 + ((_deviceName?.GetHashCode() ?? 0) + ((h << 6) + (h >> 2)));
        h = -1640531527 + (_deviceId.GetHashCode(comp) + ((h << 6) + (h >> 2)));
        // The bool adds 1 for true and 0 for false.
        h = -1640531527 + ((_expanded ? 1 : 0) + ((h << 6) + (h >> 2)));
        h = -1640531527 + ((_name?.GetHashCode() ?? 0) + ((h << 6) + (h >> 2)));
        h = -1640531527 + (_rendererId.GetHashCode(comp) + ((h << 6) + (h >> 2)));
        return h;
      }

      public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

      /// <summary>
      /// All seven fields must match. The id types and levels use their own Equals with comp,
      /// strings use string.Equals, and the map uses F# generic equality.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp) =>
        obj is TrackInfo that && _rendererId.Equals((object)that._rendererId, comp) && string.Equals(_name, that._name)
        && _expanded == that._expanded && _deviceId.Equals((object)that._deviceId, comp) && string.Equals(_deviceName, that._deviceName)
        && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpMap<Guid, SoundInstance>>(comp, _soundInstances, that._soundInstances)
        && _levels.Equals((object)that._levels, comp);

      /// <summary>
      /// Passes the ER comparer, so NaN values inside nested fields compare equal to themselves.
      /// </summary>
      public bool Equals(TrackInfo obj) => obj != null && Equals((object)obj, LanguagePrimitives.GenericEqualityERComparer);

      public sealed override bool Equals(object obj) => obj is TrackInfo that && Equals(that);
    }

    /// <summary>
    /// Wrapper over ListModule.InsertAt. It returns a new list and leaves source as it was; for
    /// example, insertAt(1, x, [a; b]) gives [a; x; b].
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Module)]
    internal static class List
    {
      /// <summary>
      /// The list with value inserted before index (index = length appends).
      /// </summary>
      internal static FSharpList<a> insertAt<a>(int index, a value, FSharpList<a> source) => ListModule.InsertAt(index, value, source);
    }

    [CompilationMapping(SourceConstructFlags.Module)]
    internal static class Array
    {
      /// <summary>
      /// A copy of the array with the element at index i moved by shift places (negative moves
      /// it left); the elements in between close up.
      /// </summary>
      internal static a[] movei<a>(int i, int shift, a[] array)
      {
        // Works on a List<a> copy, so the input array is left unchanged. Example: [a, b, c, d]
        // with i = 1 and shift = 2 removes b to leave [a, c, d], then inserts at 3 to give [a, c,
        // d, b]. If i is not a valid index, or i + shift falls outside 0..length-1, List throws
        // ArgumentOutOfRangeException.
        List<a> items = new List<a>(array);
        a item = items[i];
        // Removal comes before insertion, so i + shift counts positions in the shortened list.
        // Example: [a, b, c, d] with i = 2 and shift = -1 gives [a, b, d], then [a, c, b, d].
        items.RemoveAt(i);
        items.Insert(i + shift, item);
        return items.ToArray();
      }
    }
  }

  /// <summary>
  /// Rows of row infos by columns of column infos, each cell holding an optional value.
  /// </summary>
  [Serializable]
  [CompilationMapping(SourceConstructFlags.RecordType)]
  public sealed class DataGrid<r, c, t> : IEquatable<DataGrid<r, c, t>>, IStructuralEquatable, IComparable<DataGrid<r, c, t>>, IComparable, IStructuralComparable
  {
    /// <summary>
    /// Row infos, in the same order as the outer list of cells. The constructor does not check that
    /// the two counts agree.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpList<r> _rows;

    /// <summary>
    /// Column infos. insertCol adds one entry here and one cell to every row together, so the
    /// column count and the row lengths stay matched.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpList<c> _cols;

    /// <summary>
    /// F# represents None as null, so an empty cell is stored as a null reference.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly FSharpList<FSharpList<FSharpOption<t>>> _cells;

    public DataGrid(FSharpList<r> rows, FSharpList<c> cols, FSharpList<FSharpList<FSharpOption<t>>> cells)
    {
      this._rows = rows;
      this._cols = cols;
      this._cells = cells;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public FSharpList<r> rows { [DebuggerNonUserCode] get { return _rows; } }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public FSharpList<c> cols { [DebuggerNonUserCode] get { return _cols; } }

    /// <summary>
    /// One list per row, one cell per column.
    /// </summary>
    [CompilationMapping(SourceConstructFlags.Field, 2)]
    public FSharpList<FSharpList<FSharpOption<t>>> cells { [DebuggerNonUserCode] get { return _cells; } }

    public int CompareTo(DataGrid<r, c, t> obj) => CompareTo((object)obj, LanguagePrimitives.GenericComparer);

    public int CompareTo(object obj) => CompareTo((DataGrid<r, c, t>)obj);

    /// <summary>
    /// Compares rows, then columns, then cells, each through F#'s generic comparison with comp.
    /// Lists compare element by element, and a list that is a prefix of another sorts first.
    /// </summary>
    public int CompareTo(object obj, IComparer comp)
    {
      DataGrid<r, c, t> that = (DataGrid<r, c, t>)obj;
      if (that == null) return 1;
      int n = HashCompare.GenericComparisonWithComparerIntrinsic<FSharpList<r>>(comp, _rows, that._rows);
      if (n != 0) return n;
      n = HashCompare.GenericComparisonWithComparerIntrinsic<FSharpList<c>>(comp, _cols, that._cols);
      if (n != 0) return n;
      return HashCompare.GenericComparisonWithComparerIntrinsic<FSharpList<FSharpList<FSharpOption<t>>>>(comp, _cells, that._cells);
    }

    /// <summary>
    /// Cells are mixed in first and rows last, with the same shift-and-add step as the records
    /// above.
    /// </summary>
    public int GetHashCode(IEqualityComparer comp)
    {
      int h = 0;
      h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpList<FSharpList<FSharpOption<t>>>>(comp, _cells) + ((h << 6) + (h >> 2)));
      h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpList<c>>(comp, _cols) + ((h << 6) + (h >> 2)));
      h = -1640531527 + (HashCompare.GenericHashWithComparerIntrinsic<FSharpList<r>>(comp, _rows) + ((h << 6) + (h >> 2)));
      return h;
    }

    public sealed override int GetHashCode() => GetHashCode(LanguagePrimitives.GenericEqualityComparer);

    public bool Equals(object obj, IEqualityComparer comp) =>
      obj is DataGrid<r, c, t> that
      && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpList<r>>(comp, _rows, that._rows)
      && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpList<c>>(comp, _cols, that._cols)
      && HashCompare.GenericEqualityWithComparerIntrinsic<FSharpList<FSharpList<FSharpOption<t>>>>(comp, _cells, that._cells);

    /// <summary>
    /// Uses the ER comparer, so NaN values inside rows, columns or cells compare equal to
    /// themselves.
    /// </summary>
    public bool Equals(DataGrid<r, c, t> obj) => obj != null && Equals((object)obj, LanguagePrimitives.GenericEqualityERComparer);

    public sealed override bool Equals(object obj) => obj is DataGrid<r, c, t> that && Equals(that);
  }

  /// <summary>
  /// Functions that read a DataGrid or build a new one. The grid passed in is never modified.
  /// </summary>
  [CompilationMapping(SourceConstructFlags.Module)]
  public static class DataGrid
  {
    /// <summary>
    /// The cells of row i, one per column, in column order.
    /// </summary>
    public static IEnumerable<FSharpOption<t>> rowAt<r, c, t>(int i, DataGrid<r, c, t> grid)
    {
      // ListModule.Item is zero-based and walks the list, so the cost grows with i. An i past the
      // last row throws.
      return ListModule.Item(i, grid._cells);
    }

    /// <summary>
    /// The grid with a column inserted before column i: its info, and an empty cell in every row.
    /// </summary>
    public static DataGrid<r, c, t> insertCol<c, r, t>(int i, c col, DataGrid<r, c, t> grid)
    {
      // Each row gets null, which is F#'s None, at position i, so cells from i onward shift one
      // place right. Example: with cols [A, B] and i = 1, cols become [A, X, B] and a row [p, q]
      // becomes [p, None, q].
      FSharpList<FSharpList<FSharpOption<t>>> cells = ListModule.Map(
        FuncConvert.FromFunc<FSharpList<FSharpOption<t>>, FSharpList<FSharpOption<t>>>(row => ListModule.InsertAt<FSharpOption<t>>(i, null, row)),
        grid._cells);
      // The row infos are reused unchanged. A grid with no rows just gains the new column info.
      return new DataGrid<r, c, t>(grid._rows, ListModule.InsertAt(i, col, grid._cols), cells);
    }
  }
}
