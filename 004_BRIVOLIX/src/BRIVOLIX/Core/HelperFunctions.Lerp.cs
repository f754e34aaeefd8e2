namespace BRIVOLIX.Core
{
 using Microsoft.FSharp.Core;

 public static partial class HelperFunctions
 {
  /// <summary>
  /// The value a fraction t of the way from a to b: t = 0 gives a, t = 1 gives b.
  /// </summary>
  [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] { 1, 1, 1, })]
  public static double lerp(double a, double b, double t)
  {
   return a + (b - a) * t;
  }

  /// <summary>
  /// The fraction of the way x lies from a to b, the inverse of lerp: x = a gives 0, x = b gives 1.
  /// </summary>
  [global::Microsoft.FSharp.Core.CompilationArgumentCounts(new int[] { 1, 1, 1, })]
  public static double inverseLerp(double a, double b, double x)
  {
   return (x - a) / (b - a);
  }
 }
}
