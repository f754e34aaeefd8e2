/*
 * Defines immutable model types marked with F# record and union mapping attributes: equality
 * members for a partial Project, a command record (AppCmd), a command-palette record (CmdPalette)
 * and the top-level App state record that holds them. App stores the current Project, the audio
 * device list, an optional selected device, the AppCmd list, an optional CmdPalette and an integer
 * refresh key, all set once through its constructor and read through getter-only properties.
 * CmdPalette equality, ordering and hashing all rest on one ordinal comparison of its text.
 * KeyCode is a field-less union in which each case is one shared instance told apart by an integer
 * tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core
{
  public static partial class AppModel
  {
    public sealed partial class Project : IEquatable<Project>, IStructuralEquatable, IComparable<Project>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// Structural equality with a supplied comparer: equal only if projectData, title and folder
      /// all match, checked in that order and stopping at the first mismatch. A reference-equal
      /// argument returns true before any field is read.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (object.ReferenceEquals(this, obj))
        {
          return true;
        }

        if (this == null)
        {
          return false;
        }

        // The 'as' cast yields null both for a null argument and for an object of another type, so
        // either case returns false instead of throwing.
        global::BRIVOLIX.Core.AppModel.Project project = obj as global::BRIVOLIX.Core.AppModel.Project;
        if (project == null)
        {
          return false;
        }

        AppModel.ProjectData data = projectData;
        global::BRIVOLIX.Core.AppModel.ProjectData other = project.projectData;
        // The comparer is passed on to ProjectData, so a custom structural comparer also reaches
        // the nested data. The strings are only compared once the data matches.
        if (!data.Equals(other, comp))
        {
          return false;
        }

        // Ordinal comparison is case-sensitive and culture-independent: "Demo" and "demo" differ.
        // Two null titles count as equal, but null and "" do not.
        if (!string.Equals(title, project.title, StringComparison.Ordinal))
        {
          return false;
        }

        if (!string.Equals(folder, project.folder, StringComparison.Ordinal))
        {
          return false;
        }

        return true;
      }

      /// <summary>
      /// Typed equality with the same field order as the comparer overload, except that projectData
      /// is compared through its own Equals with no comparer passed. A null argument returns false.
      /// </summary>
      public bool Equals(global::BRIVOLIX.Core.AppModel.Project obj)
      {
        if (object.ReferenceEquals(this, obj))
        {
          return true;
        }

        if (this == null)
        {
          return false;
        }

        if (obj == null)
        {
          return false;
        }

        if (!projectData.Equals(obj.projectData))
        {
          return false;
        }

        if (!string.Equals(title, obj.title, StringComparison.Ordinal))
        {
          return false;
        }

        if (!string.Equals(folder, obj.folder, StringComparison.Ordinal))
        {
          return false;
        }

        return true;
      }

      /// <summary>
      /// Object-level equality: any argument that is not a Project, including null, is unequal;
      /// otherwise the typed Equals decides, so both paths give the same result.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        if (object.ReferenceEquals(this, obj))
        {
          return true;
        }

        if (!(obj is global::BRIVOLIX.Core.AppModel.Project project))
        {
          return false;
        }

        return Equals(project);
      }
    }

    /// <summary>
    /// Command record: a name, an optional menu label, optional hotkey text, a flag for whether the
    /// hotkey also fires on input elements, and a list of actions. It implements no equality or
    /// comparison interfaces and is not partial, so Equals and GetHashCode fall back to reference
    /// identity inherited from object.
    /// </summary>
    [Serializable]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
    public sealed class AppCmd<Msg>
    {
      /// <summary>
      /// Backing fields are internal, so other code in the assembly can read them without the
      /// properties. The constructor is the only member in this class that assigns them.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal string commandName;

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal FSharpOption<string> menuTitle;

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal FSharpOption<string> hotkeyText;

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal bool hotkeyOnInputs;

      /// <summary>
      /// Each action takes a function from Msg to Unit and returns Unit. A command may carry
      /// several actions, or none if the list is empty.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal FSharpList<FSharpFunc<FSharpFunc<Msg, Unit>, Unit>> actionList;

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
      public string name
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return commandName;
        }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
      public FSharpOption<string> menuName
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return menuTitle;
        }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2)]
      public FSharpOption<string> hotkey
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return hotkeyText;
        }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3)]
      public bool hotkeyEnabledOnInputElements
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return hotkeyOnInputs;
        }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4)]
      public FSharpList<FSharpFunc<FSharpFunc<Msg, Unit>, Unit>> action
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return actionList;
        }
      }

      /// <summary>
      /// DynamicDependency keeps the listed fields and properties from being removed by trimming,
      /// which the reflection-based formatting in ToString relies on.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::BRIVOLIX.Core.AppModel.AppCmd<>))]
      public AppCmd(string name, FSharpOption<string> menuName, FSharpOption<string> hotkey, bool hotkeyEnabledOnInputElements, FSharpList<FSharpFunc<FSharpFunc<Msg, Unit>, Unit>> action)
      {
        // Each argument is stored as given, with no null or empty check. An empty name or a None
        // menu label is kept as is.
        commandName = name;
        menuTitle = menuName;
        hotkeyText = hotkey;
        hotkeyOnInputs = hotkeyEnabledOnInputElements;
        actionList = action;
      }

      public override string ToString()
      {
        // Formats the record with F#'s structured "%+A" printf pattern. The result comes from
        // reflection over the fields, so renaming a field changes the text.
        return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<global::BRIVOLIX.Core.AppModel.AppCmd<Msg>, string>, Unit, string, string, global::BRIVOLIX.Core.AppModel.AppCmd<Msg>>("%+A")).Invoke(this);
      }
    }

    /// <summary>
    /// Palette state holding only the typed input text. Equality, ordering and hashing all use that
    /// one string with ordinal rules, so they agree with one another.
    /// </summary>
    [Serializable]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
    public sealed class CmdPalette<Msg> : IEquatable<global::BRIVOLIX.Core.AppModel.CmdPalette<Msg>>, IStructuralEquatable, IComparable<CmdPalette<Msg>>, IComparable, IStructuralComparable
    {
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal string text;

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
      public string inputText
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return text;
        }
      }

      [global::System.Diagnostics.CodeAnalysis.DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::BRIVOLIX.Core.AppModel.CmdPalette<>))]
      public CmdPalette(string inputText)
      {
        text = inputText;
      }

      public override string ToString()
      {
        return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<global::BRIVOLIX.Core.AppModel.CmdPalette<Msg>, string>, Unit, string, string, global::BRIVOLIX.Core.AppModel.CmdPalette<Msg>>("%+A")).Invoke(this);
      }

      /// <summary>
      /// Orders by text using ordinal comparison. A null argument sorts before any instance, so a
      /// non-null receiver returns 1. The null-receiver branch returns 0 when both sides are null
      /// and -1 otherwise.
      /// </summary>
      public int CompareTo(global::BRIVOLIX.Core.AppModel.CmdPalette<Msg> obj)
      {
        if (this == null)
        {
          if (obj == null)
          {
            return 0;
          }

          return -1;
        }

        if (obj == null)
        {
          return 1;
        }

        // Ordinal means code-unit order, with no culture rules: "Build" against "audio" is
        // negative, because 'B' (66) comes before 'a' (97), while a null text sorts before any
        // non-null text.
        return string.CompareOrdinal(text, obj.text);
      }

      public int CompareTo(object obj)
      {
        // The direct cast throws InvalidCastException for an object of another type. A null
        // argument passes the cast and is ordered first.
        return CompareTo((global::BRIVOLIX.Core.AppModel.CmdPalette<Msg>)obj);
      }

      /// <summary>
      /// The supplied comparer is ignored: the ordering is always ordinal on text, matching the
      /// typed CompareTo.
      /// </summary>
      public int CompareTo(object obj, IComparer comp)
      {
        global::BRIVOLIX.Core.AppModel.CmdPalette<Msg> right = (global::BRIVOLIX.Core.AppModel.CmdPalette<Msg>)obj;
        if (this == null)
        {
          // This test repeats the cast of obj and does not reuse 'right', but the result is the
          // same, because casting null yields null.
          if ((global::BRIVOLIX.Core.AppModel.CmdPalette<Msg>)obj == null)
          {
            return 0;
          }

          return -1;
        }

        if ((global::BRIVOLIX.Core.AppModel.CmdPalette<Msg>)obj == null)
        {
          return 1;
        }

        return string.CompareOrdinal(text, right.text);
      }

      /// <summary>
      /// The hash is built only from text and ignores the supplied comparer, so two palettes that
      /// are equal under the ordinal rule always hash alike.
      /// </summary>
      public int GetHashCode(IEqualityComparer comp)
      {
        if (this == null)
        {
          return 0;
        }

        int num = 0;
        string item = this.text;
        // num is 0, so (num << 6) + (num >> 2) adds nothing and the result is -1640531527 plus the
        // string hash, wrapping on overflow in the default unchecked context. A null text gives
        // -1640531527 + 0 = -1640531527.
        return (-1640531527 + ((item?.GetHashCode() ?? 0) + ((num << 6) + (num >> 2))));
      }

      public sealed override int GetHashCode()
      {
        // Passes the F# generic equality comparer, which the overload above does not read, so both
        // hash paths give the same value.
        return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
      }

      /// <summary>
      /// Equality with a comparer that is not read: true when both objects are the same reference
      /// or their texts match ordinally. A null argument or another type gives false.
      /// </summary>
      public bool Equals(object obj, IEqualityComparer comp)
      {
        if (object.ReferenceEquals(this, obj))
        {
          return true;
        }

        if (this == null)
        {
          return false;
        }

        global::BRIVOLIX.Core.AppModel.CmdPalette<Msg> cmdPalette = obj as global::BRIVOLIX.Core.AppModel.CmdPalette<Msg>;
        if (cmdPalette == null)
        {
          return false;
        }

        if (!string.Equals(text, cmdPalette.text, StringComparison.Ordinal))
        {
          return false;
        }

        return true;
      }

      /// <summary>
      /// Typed equality: same reference gives true, a null argument gives false, and otherwise the
      /// ordinal text comparison decides.
      /// </summary>
      public bool Equals(global::BRIVOLIX.Core.AppModel.CmdPalette<Msg> obj)
      {
        if (object.ReferenceEquals(this, obj))
        {
          return true;
        }

        if (this == null)
        {
          return false;
        }

        if (obj == null)
        {
          return false;
        }

        if (!string.Equals(text, obj.text, StringComparison.Ordinal))
        {
          return false;
        }

        return true;
      }

      /// <summary>
      /// Object-level override: a pattern test turns any non-CmdPalette, including null, into false
      /// before delegating, so no cast can throw here.
      /// </summary>
      public sealed override bool Equals(object obj)
      {
        if (object.ReferenceEquals(this, obj))
        {
          return true;
        }

        if (!(obj is global::BRIVOLIX.Core.AppModel.CmdPalette<Msg> cmdPalette))
        {
          return false;
        }

        return Equals(cmdPalette);
      }
    }

    [Serializable]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.RecordType)]
    public sealed partial class App<Msg>
    {
      /// <summary>
      /// Top-level state record: a debug-display flag, the open project, known audio devices, an
      /// optional default device, registered commands, an optional open palette and an integer
      /// refresh key. Its fields are set only through the constructor.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal bool debugInfo;

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal global::BRIVOLIX.Core.AppModel.Project currentProject;

      /// <summary>
      /// The device list and the optional device are stored separately. Nothing here checks that
      /// the optional device appears in the list.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal FSharpList<Audio.AudioDevice> audioDevices;

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal FSharpOption<Audio.AudioDevice> selectedDevice;

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal FSharpList<global::BRIVOLIX.Core.AppModel.AppCmd<Msg>> commands;

      /// <summary>
      /// None and Some are both stored unchanged. Palette equality inside the option follows
      /// CmdPalette's ordinal text rule.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal FSharpOption<global::BRIVOLIX.Core.AppModel.CmdPalette<Msg>> palette;

      /// <summary>
      /// The value is stored exactly as passed. No range is enforced, so zero and negative values
      /// are accepted.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal int refreshCounter;

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 0)]
      public bool showDebugInfo
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return debugInfo;
        }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 1)]
      public global::BRIVOLIX.Core.AppModel.Project project
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return currentProject;
        }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 2)]
      public FSharpList<Audio.AudioDevice> devices
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return audioDevices;
        }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 3)]
      public FSharpOption<Audio.AudioDevice> defaultDevice
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return selectedDevice;
        }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 4)]
      public FSharpList<global::BRIVOLIX.Core.AppModel.AppCmd<Msg>> appCmds
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return commands;
        }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 5)]
      public FSharpOption<global::BRIVOLIX.Core.AppModel.CmdPalette<Msg>> cmdPalette
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return palette;
        }
      }

      [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Field, 6)]
      public int refreshKey
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          return refreshCounter;
        }
      }

      /// <summary>
      /// Parameters are assigned in the same order as the field indexes 0 to 6 on the properties.
      /// Keep the two aligned when adding or moving a field.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::BRIVOLIX.Core.AppModel.App<>))]
      public App(bool showDebugInfo, global::BRIVOLIX.Core.AppModel.Project project, FSharpList<Audio.AudioDevice> devices, FSharpOption<Audio.AudioDevice> defaultDevice, FSharpList<global::BRIVOLIX.Core.AppModel.AppCmd<Msg>> appCmds, FSharpOption<global::BRIVOLIX.Core.AppModel.CmdPalette<Msg>> cmdPalette, int refreshKey)
      {
        debugInfo = showDebugInfo;
        currentProject = project;
        audioDevices = devices;
        selectedDevice = defaultDevice;
        commands = appCmds;
        palette = cmdPalette;
        refreshCounter = refreshKey;
      }

      public override string ToString()
      {
        return ExtraTopLevelOperators.PrintFormatToString(new PrintfFormat<FSharpFunc<global::BRIVOLIX.Core.AppModel.App<Msg>, string>, Unit, string, string, global::BRIVOLIX.Core.AppModel.App<Msg>>("%+A")).Invoke(this);
      }
    }

    [Serializable]
    [global::System.Diagnostics.DebuggerDisplay("{__DebugDisplay(),nq}")]
    [global::System.Runtime.InteropServices.StructLayout(global::System.Runtime.InteropServices.LayoutKind.Auto, CharSet = global::System.Runtime.InteropServices.CharSet.Auto)]
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.SumType)]
    public sealed partial class KeyCode : IEquatable<KeyCode>, IStructuralEquatable, IComparable<KeyCode>, IComparable, IStructuralComparable
    {
      /// <summary>
      /// Case discriminator: every Is* property tests this value, and each shared instance below is
      /// built with its own fixed number.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal readonly int _tag;

      /// <summary>
      /// Cases carry no data, so each case is created once during type initialization and shared.
      /// The 34 tags run from 0 (Escape) through 33 (Backspace).
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_Escape = new KeyCode(0);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_Space = new KeyCode(1);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_ArrowUp = new KeyCode(2);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_ArrowLeft = new KeyCode(3);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_ArrowRight = new KeyCode(4);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_ArrowDown = new KeyCode(5);

      /// <summary>
      /// Letter keys take the consecutive tags 6 through 31 in alphabetical order, so KeyA is 6 and
      /// KeyZ is 6 + 25 = 31.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyA = new KeyCode(6);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyB = new KeyCode(7);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyC = new KeyCode(8);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyD = new KeyCode(9);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyE = new KeyCode(10);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyF = new KeyCode(11);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyG = new KeyCode(12);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyH = new KeyCode(13);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyI = new KeyCode(14);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyJ = new KeyCode(15);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyK = new KeyCode(16);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyL = new KeyCode(17);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyM = new KeyCode(18);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyN = new KeyCode(19);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyO = new KeyCode(20);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyP = new KeyCode(21);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyQ = new KeyCode(22);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyR = new KeyCode(23);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyS = new KeyCode(24);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyT = new KeyCode(25);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyU = new KeyCode(26);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyV = new KeyCode(27);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyW = new KeyCode(28);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyX = new KeyCode(29);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyY = new KeyCode(30);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_KeyZ = new KeyCode(31);

      /// <summary>
      /// Enter and Backspace come after the letters, so tag order is not the order of key groups.
      /// Inserting a case shifts every later tag.
      /// </summary>
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_Enter = new KeyCode(32);

      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      internal static readonly KeyCode _unique_Backspace = new KeyCode(33);

      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static global::BRIVOLIX.Core.AppModel.KeyCode Escape
      {
        // The UnionCase index 0 on this getter must match the tag 0 stored in _unique_Escape and
        // tested by IsEscape.
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 0)]
        get
        {
          // Returns the shared instance rather than a new object, so every request for this case
          // yields the same reference.
          return _unique_Escape;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsEscape
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // The case is recognized by tag value alone, so any KeyCode built with tag 0 reports
          // IsEscape, whichever instance it is.
          return _tag == 0;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public static global::BRIVOLIX.Core.AppModel.KeyCode Space
      {
        [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.UnionCase, 1)]
        get
        {
          return _unique_Space;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCode]
      [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
      public bool IsSpace
      {
        [global::System.Diagnostics.DebuggerNonUserCode]
        get
        {
          // Tag 1 matches the Space instance and the UnionCase index 1 on its getter.
          return _tag == 1;
        }
      }

      /// <summary>
      /// The constructor is internal, so code outside the assembly cannot create a KeyCode and must
      /// use the static case properties. DynamicDependency keeps fields, nested types and
      /// properties available to reflection after trimming.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.DynamicDependency(DynamicallyAccessedMemberTypes.PublicFields | DynamicallyAccessedMemberTypes.NonPublicFields | DynamicallyAccessedMemberTypes.PublicNestedTypes | DynamicallyAccessedMemberTypes.NonPublicNestedTypes | DynamicallyAccessedMemberTypes.PublicProperties | DynamicallyAccessedMemberTypes.NonPublicProperties, typeof(global::BRIVOLIX.Core.AppModel.KeyCode))]
      [global::System.Diagnostics.DebuggerNonUserCode]
      internal KeyCode(int _tag)
      {
        // The tag is readonly: once set here it cannot change, so a case value never turns into
        // another case.
        this._tag = _tag;
      }
    }
  }
}
