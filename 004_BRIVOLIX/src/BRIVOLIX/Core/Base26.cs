/*
 * Converts between non-negative ints and strings of capital letters read as base-26 digits, with
 * 'A' as 0 and the most significant digit first. toString counts the digits, and FillDigits fills
 * the array from the right. parse folds the characters back into a value.
 */
namespace BRIVOLIX.Core;

using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

[CompilationMapping(SourceConstructFlags.Module)]
public static class Base26
{
    [Serializable]
    internal sealed class DigitAccumulator : OptimizedClosures.FSharpFunc<Char, Tuple<Int32, Int32>, Tuple<Int32, Int32>>
    {
        internal DigitAccumulator()
        {
        }

        public override Tuple<Int32, Int32> Invoke(Char digitChar, Tuple<Int32, Int32> tupledArg)
        {
            var sum = tupledArg.Item1;

            var placeValue = tupledArg.Item2;

            // Folded from the right, so the last character gets place value 1: "BA" gives 0 from
            // 'A', then 0 + 1 × 26 = 26.
            return new Tuple<Int32, Int32>(sum + ((int)digitChar - 65) * placeValue, placeValue * 26);
        }

        internal static readonly DigitAccumulator Instance = new DigitAccumulator();
    }

    /// <summary>
    /// Writes n into digits from index i down to 0, least significant digit first, by repeated
    /// division by 26.
    /// </summary>
    internal static void FillDigits(char[] digits, int n, int i)
    {
        while (i >= 0)
        {
            var quotient = Math.DivRem(n, 26, out var remainder);


            digits[i] = (char)(65 + remainder);

            var value = quotient;

            i--;

            n = value;
        }
    }

    /// <summary>
    /// Writes n in as many digits as it needs, A = 0: 0 gives "A", 25 gives "Z", 26 gives "BA",
    /// so parse reads it back.
    /// </summary>
    public static string toString(int n)
    {
        var length = 1;
        for (var rest = n / 26; rest > 0; rest /= 26)
        {
            length++;
        }
        var digits = new char[length];
        FillDigits(digits, n, length - 1);
        return new string(digits);
    }

    public static int parse(String base25Str)
    {
        return SeqModule.FoldBack<char, Tuple<int, int>>(DigitAccumulator.Instance, base25Str, new Tuple<int, int>(0, 1)).Item1;
    }
}
