/*
 * Turns comma-separated text into typed arrays, and string arrays into C# float initializer text.
 * The To* parsers keep one slot per input string and put a default in place of each entry that
 * fails to parse, so the output length matches the input length.
 */
using System;

namespace BuildPLSModel
{
    public static class StringUtils
    {
        public static string ToStringFloatArray(string aString)
        {
            return ToStringFloatArray(aString.Split(','));
        }

        /// <summary>
        /// Appends f to each entry; for example, {"1","2"} gives "1f , 2f ", with a space before
        /// each comma and after the last value.
        /// </summary>
        public static string ToStringFloatArray(string[] aString)
        {
            string str = "";

            for (int i = 0; i < aString.Length; i++)
            {
                str += aString[i] + "f ";

                if (i != aString.Length - 1)
                {
                    str += ", ";
                }
            }

            return str;
        }

        public static double[] ToDoubles(string[] aStrings)
        {
            double[] doubles = new double[aStrings.Length];

            for (int i = 0; i < aStrings.Length; i++)
            {
                // An entry that fails to parse becomes 0, keeping it aligned with its position in
                // the input.
                if (!double.TryParse(aStrings[i], out doubles[i]))
                {
                    doubles[i] = 0;
                }
            }

            return doubles;
        }

        public static int[] ToInts(string[] aStrings)
        {
            int[] ints = new int[aStrings.Length];

            for (int i = 0; i < aStrings.Length; i++)
            {
                if (!int.TryParse(aStrings[i], out ints[i]))
                {
                    ints[i] = 0;
                }
            }

            return ints;
        }

        public static System.Guid[] ToGuids(string[] aStrings)
        {
            System.Guid[] a = new System.Guid[aStrings.Length];

            for (int i = 0; i < aStrings.Length; i++)
            {
                // An entry that fails to parse becomes Guid.Empty, keeping it aligned with its
                // position in the input.
                if (!System.Guid.TryParse(aStrings[i], out a[i]))
                {
                    a[i] = System.Guid.Empty;
                }
            }

            return a;
        }

        /// <summary>
        /// Returns the text after the first FirstString up to the next LastString after it, or up
        /// to the end when no LastString follows. Null or empty input gives "".
        /// </summary>
        public static String Between(this String str, String FirstString, String LastString)
        {
            if (str == null || str.Length == 0)
            {
                return "";
            }

            String FinalString;
            Int32 Pos1 = str.IndexOf(FirstString) + FirstString.Length;
            Int32 Pos2 = str.IndexOf(LastString, Pos1);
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

        public static String Replace(this String str, String what, String with)
        {
            Int32 pos = -1;
            // When the replacement contains the search text, only the first match is replaced,
            // because looping would otherwise keep finding the inserted text. In every other case
            // all matches are replaced.
            Boolean notRecursive = with.IndexOf(what) == -1;
            while ((pos = str.IndexOf(what)) != -1)
            {
                if (pos > -1)
                {
                    // Rebuilds str from the part before the match, the replacement and everything
                    // after the match.
                    str = str.Substring(0, pos) + with + str.Substring(pos + what.Length, str.Length - str.Substring(0, pos + what.Length).Length);
                }
                if (!notRecursive)
                {
                    break;
                }
            }
            return str;
        }
    }
}
