/*
 * String helpers for parsing and emitting numbers. The ToString*Array methods turn comma-separated
 * numbers into C# literal lists, which Program uses for generated float arrays. The To* parsers
 * map unparsable entries to a zero or empty value instead of throwing.
 */
using System;

namespace ExternalBuildModelProject
{
    public static class StringUtils
    {
        public static string ToStringDoubleArray(string aString)
        {
            return ToStringDoubleArray(aString.Split(','));
        }

        public static string ToStringDoubleArray(string[] aString)
        {
            string output = "";
            for (int i = 0; i < aString.Length; i++)
            {
                // For example, "1.5,2" gives "1.5d , 2d ". Each literal keeps a trailing space
                // before the separator, and parsing follows the current culture.
                output += double.Parse(aString[i]).ToString("R") + "d ";
                if (i != aString.Length - 1)
                {
                    output += ", ";
                }
            }

            return output;
        }

        public static string ToStringFloatArray(string aString)
        {
            return ToStringFloatArray(aString.Split(','));
        }

        public static string ToStringFloatArray(string[] aString)
        {
            string output = "";
            for (int i = 0; i < aString.Length; i++)
            {
                // Each value is parsed as double, narrowed to float and written in round-trip
                // form. For example, "0.1,2" gives "0.1f , 2f ".
                output += ((float)double.Parse(aString[i])).ToString("R") + "f ";
                if (i != aString.Length - 1)
                {
                    output += ", ";
                }
            }

            return output;
        }

        public static double[] ToDoubles(string[] aStrings)
        {
            double[] outVals = new double[aStrings.Length];
            for (int i = 0; i < aStrings.Length; i++)
            {
                // TryParse already leaves 0 on failure; the assignment makes that fallback
                // explicit.
                if (!double.TryParse(aStrings[i], out outVals[i]))
                {
                    outVals[i] = 0d;
                }
            }
            return outVals;
        }

        public static int[] ToInts(string[] aStrings)
        {
            int[] outVals = new int[aStrings.Length];
            for (int i = 0; i < aStrings.Length; i++)
            {
                if (!int.TryParse(aStrings[i], out outVals[i]))
                {
                    outVals[i] = 0;
                }
            }
            return outVals;
        }

        public static Guid[] ToGuids(string[] aStrings)
        {
            Guid[] outVals = new Guid[aStrings.Length];
            for (int i = 0; i < aStrings.Length; i++)
            {
                // Unparsable entries become Guid.Empty, so the result always has one element per
                // input.
                if (!Guid.TryParse(aStrings[i], out outVals[i]))
                {
                    outVals[i] = Guid.Empty;
                }
            }
            return outVals;
        }

        public static string Between(this string str, string FirstString, string LastString)
        {
            if (str == null || str.Length == 0)
            {
                return "";
            }

            string FinalString;

            // A missing FirstString makes IndexOf return -1, so Pos1 becomes FirstString.Length -
            // 1 instead of failing.
            int Pos1 = str.IndexOf(FirstString) + FirstString.Length;
            int Pos2 = str.IndexOf(LastString, Pos1);

            // When LastString is not found after the start, everything to the end of the string is
            // returned.
            if (Pos2 < 0)
            {
                FinalString = str.Substring(Pos1);
            }
            else
            {
                FinalString = str.Substring(Pos1, Pos2 - Pos1);
            }

            return FinalString;
        }


        /// <summary>
        /// Replaces text in a string.
        /// </summary>
        /// <param name="str">String on which replacement is performed.</param>
        /// <param name="what">The string we're looking for.</param>
        /// <param name="with">The string we're replacing with.</param>
        /// <returns>New string.</returns>
        public static string Replace(this string str, string what, string with)
        {
            int pos = -1;
            // When the replacement contains the search text, only the first match is replaced,
            // since rescanning would find the inserted text again. For example, ("aa", "a", "ab")
            // gives "aba".
            bool canRepeat = with.IndexOf(what) == -1;
            // Ordinal-free IndexOf uses the current culture; an empty "what" would loop forever
            // when canRepeat is true.
            while ((pos = str.IndexOf(what)) != -1)
            {
                if (pos > -1)
                {
                    str = str.Substring(0, pos) + with + str.Substring(pos + what.Length);
                }
                if (!canRepeat) break;
            }
            return str;
        }
    }
}
