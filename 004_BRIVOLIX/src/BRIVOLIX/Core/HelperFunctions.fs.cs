/*
 * Provides general helpers for other code: a list-prefix test, function memoization,
 * piecewise-linear lookup over sorted points, disposal, a documents-folder lookup and shared
 * numeric and encoding constants. The memoize helper returns a MemoizedFunction that keeps its own
 * dictionary, and lerpSortedSeq hands bracketing pairs of points to InterpolationPicker, which
 * calls lerp and inverseLerp. The constant properties read their values from SharedConstants,
 * whose static constructor fills them in a required order.
 */
namespace BRIVOLIX.Core
{
 using System;
 using System.IO;
 using System.Runtime;
 using System.Text;
 using System.Linq;
 using System.Collections;
 using System.Collections.Generic;
 using Microsoft.FSharp.Core;
 using Microsoft.FSharp.Collections;
 
 using Operators = Microsoft.FSharp.Core.Operators;
 
 [global::Microsoft.FSharp.Core.AutoOpen]
 [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Module)]
 public static partial class HelperFunctions
 {
  /// <summary>
  /// Returns true when subpath is a prefix of fullPath by walking both lists in step, so [a;b] is a
  /// subpath of [a;b;c], while [a;x] and [a;b;c;d] are not.
  /// </summary>
  [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] { 1, 1, })]
  public static bool isSubpathOf<a>(FSharpList<a> fullPath, FSharpList<a> subpath)
  {
   while(true)
   {
    FSharpList<a> matchValue;
    FSharpList<a> tl = subpath.TailOrNull;
    // An F# empty list has a null tail, so reaching the end of subpath means every element
    // matched; an empty subpath is a prefix of any list.
    if(tl != null)
    {
     matchValue = subpath;
     // fullPath ran out while subpath still has elements left, so subpath is longer than fullPath.
     if(!(fullPath.TailOrNull == null))
     {
      FSharpList<a> tl_1 = matchValue.TailOrNull;
      a h = matchValue.HeadOrDefault;
      FSharpList<a> tl_2 = fullPath.TailOrNull;
      a h_1 = fullPath.HeadOrDefault;
      // Heads are compared with F# generic structural equality rather than by reference.
      if(LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<a>(h_1, h))
      {
       var fullPath_tmp = tl_2;
       var subpath_tmp = tl_1;
       fullPath = fullPath_tmp;
       subpath = subpath_tmp;
       continue;
      }
      else
      {
       return false;
      }
     }
     else
     {
      return false;
     }
    }
    else
    {
     return true;
    }
   }
  }

  /// <summary>
  /// Wraps f so each distinct argument is computed once and later calls return the stored result.
  /// </summary>
  public static FSharpFunc<a, b> memoize<a, b>(FSharpFunc<a, b> f)
  {
   // Each call to memoize gets a new dictionary, which every call to the returned function shares.
   // Nothing ever removes entries.
   Dictionary<a, b> cache = new Dictionary<a, b>();
   return new MemoizedFunction<a, b>(f, cache);
  }

  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
  public static double halfPi
  {
    get
    {
      return global::Constants.SharedConstants.HalfPi;
    }
  }

  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
  public static float pi32
  {
    get
    {
      return global::Constants.SharedConstants.Pi32;
    }
  }

  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
  public static float halfPi32
  {
    get
    {
      return global::Constants.SharedConstants.HalfPi32;
    }
  }

  /// <summary>
  /// Looks up x in points ordered by ascending Item1, with Item2 as the value. With
  /// (0,10),(2,20),(5,50), x=-1 gives 10, x=7 gives 50, and x=3 interpolates within
  /// ((2,20),(5,50)).
  /// </summary>
  [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] { 1, 1, 1, })]
  public static double lerpSortedSeq(double defaultIfEmpty, IEnumerable<Tuple<double, double>> lerpPoints, double x)
  {
   // The sequence is enumerated again by Length, Head, Last and Pairwise, so a lazy sequence is
   // recomputed each time.
   switch(SeqModule.Length<Tuple<double, double>>(lerpPoints))
   {
    case 0:
     return defaultIfEmpty;

    case 1:
     return SeqModule.Head<Tuple<double, double>>(lerpPoints).Item2;

    default:
     {
      Tuple<double, double> matchValue;
      Tuple<double, double> tuple = SeqModule.Head<Tuple<double, double>>(lerpPoints);
      matchValue = new Tuple<double, double>(tuple.Item1, tuple.Item2);
      double d1 = matchValue.Item2;
      double d2 = matchValue.Item1;
      // Values outside the key range are clamped to the end values instead of being extrapolated.
      if(x <= d2)
      {
       return d1;
      }
      else
      {
       Tuple<double, double> matchValue_1;
       Tuple<double, double> tuple_1 = SeqModule.Last<Tuple<double, double>>(lerpPoints);
       matchValue_1 = new Tuple<double, double>(tuple_1.Item1, tuple_1.Item2);
       double d1_1 = matchValue_1.Item2;
       double d2_1 = matchValue_1.Item1;
       if(x >= d2_1)
       {
        return d1_1;
       }
       else
       {
        // Seq.pick returns the first adjacent pair that brackets x. If none does, for example when
        // x is NaN, it raises KeyNotFoundException.
        return SeqModule.Pick<Tuple<Tuple<double, double>, Tuple<double, double>>, double>(new InterpolationPicker(x), SeqModule.Pairwise<Tuple<double, double>>(lerpPoints));
       }
      }
     }

   }
  }

  public static void dispose<a>(a x) where a : IDisposable
  {
   a b = x;
   b.Dispose();
  }

  public static string documentsDirectory(FSharpOption<PlatformID> platform)
  {
   // When no platform is given, the one the process runs on is used.
   PlatformID platform_1 = Operators.DefaultArg<PlatformID>(platform, Environment.OSVersion.Platform);
   string directory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
   // On Unix and MacOSX the Personal folder is treated as the parent, and Documents is appended to
   // it.
   if((platform_1 == PlatformID.Unix) || (platform_1 == PlatformID.MacOSX))
   {
    return Path.Combine(directory, "Documents");
   }
   else
   {
    return directory;
   }
  }

  [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Value)]
  public static Encoding projectEncoding
  {
    get
    {
      return global::Constants.SharedConstants.ProjectEncoding;
    }
  }

  /// <summary>
  /// A function object that checks its cache before calling Inner and stores each new result under
  /// its argument.
  /// </summary>
  [Serializable]
  internal sealed class MemoizedFunction<a, b> : FSharpFunc<a, b>
  {
   public FSharpFunc<a, b> Inner;
   public Dictionary<a, b> cache;

   [global::System.Diagnostics.DebuggerNonUserCode]
   internal MemoizedFunction(FSharpFunc<a, b> f, Dictionary<a, b> cache)
   {
    this.Inner = f;
    this.cache = cache;
   }

   public override b Invoke(a x)
   {
    b v;
    // A cached value is returned without calling Inner again, even when Inner has side effects.
    bool success = cache.TryGetValue(x, out v);
    if(success)
    {
     return v;
    }
    else
    {
     b res = Inner.Invoke(x);
     cache[x] = res;
     return res;
    }
   }
  }

  /// <summary>
  /// Used by lerpSortedSeq as the chooser for Seq.pick. It captures x and yields a value only for
  /// the pair whose keys enclose it.
  /// </summary>
  [Serializable]
  internal sealed class InterpolationPicker : FSharpFunc<Tuple<Tuple<double, double>, Tuple<double, double>>, FSharpOption<double>>
  {
   public double x;

   [global::System.Diagnostics.DebuggerNonUserCode]
   internal InterpolationPicker(double x)
   {
    this.x = x;
   }

   public override FSharpOption<double> Invoke(Tuple<Tuple<double, double>, Tuple<double, double>> tupledArg)
   {
    Tuple<double, double> matchValue_2;
    Tuple<double, double> tuple_2 = tupledArg.Item1;
    matchValue_2 = new Tuple<double, double>(tuple_2.Item1, tuple_2.Item2);
    Tuple<double, double> matchValue_3;
    Tuple<double, double> tuple_3 = tupledArg.Item2;
    matchValue_3 = new Tuple<double, double>(tuple_3.Item1, tuple_3.Item2);
    double v1 = matchValue_2.Item2;
    double t1 = matchValue_2.Item1;
    double v2 = matchValue_3.Item2;
    double t2 = matchValue_3.Item1;
    // Both bounds are inclusive, so an x equal to a shared middle key is matched by the earlier
    // pair.
    if((x >= t1) && (x <= t2))
    {
     double x_1 = HelperFunctions.inverseLerp(t1, t2, x);
     return FSharpOption<double>.Some(HelperFunctions.lerp(v1, v2, x_1));
    }
    else
    {
     return FSharpOption<double>.None;
    }
   }
  }
 }
}


namespace Constants
{
 using global::System;
 using global::System.Collections;
 using global::System.Collections.Generic;
 using global::System.Threading;
 using global::Microsoft.FSharp.Core;
 using global::Microsoft.FSharp.Collections;
 using global::Microsoft.FSharp.Control;
 
 using Operators = global::Microsoft.FSharp.Core.Operators;
 
 /// <summary>
 /// Holds the values behind the halfPi, pi32, halfPi32 and projectEncoding properties.
 /// </summary>
 internal static class SharedConstants
 {
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  internal static readonly double HalfPi;

  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  internal static readonly float Pi32;

  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  internal static readonly float HalfPi32;

  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  internal static readonly global::System.Text.Encoding ProjectEncoding;

  static SharedConstants()
  {
   HalfPi = 3.141592653589793 / 2d;
   Pi32 = (float)3.141592653589793;
   // This reads HelperFunctions.halfPi, which reads HalfPi back from this class, so HalfPi must
   // already be set on the line above.
   HalfPi32 = (float)global::BRIVOLIX.Core.HelperFunctions.halfPi;
   ProjectEncoding = global::System.Text.Encoding.UTF8;
  }
 }
}
