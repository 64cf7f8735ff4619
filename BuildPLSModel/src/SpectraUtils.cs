/*
 * Parses comma-separated numbers and wavelength specs, in which each item is either a single value
 * or a min-max range expanded in bin-size steps. The parsers return null on bad input.
 * SplitWavelengths turns the expanded strings into the float grid that spectra are matched
 * against.
 */
using System;

namespace BuildPLSModel
{
    class SpectraUtils
    {
        public static double[] SplitToDouble(string aInput)
        {
            double[] d = null;

            // Any unparsable entry makes the whole result null rather than a partial array.
            try
            {
                string[] vals = aInput.Split(',');
                d = new double[vals.Length];

                for (int i = 0; i < vals.Length; i++)
                {
                    d[i] = double.Parse(vals[i]);
                }
            }
            catch
            {
                return null;
            }

            return d;
        }

        public static float[] SplitToFloat(string aInput)
        {
            float[] f = null;

            try
            {
                string[] vals = aInput.Split(',');
                f = new float[vals.Length];

                for (int i = 0; i < vals.Length; i++)
                {
                    f[i] = float.Parse(vals[i]);
                }
            }
            catch (Exception)
            {
                return null;
            }

            return f;
        }

        public static string[] SplitWavelengthsToString(string aInput, float binSize)
        {
            string fullString = "";

            try
            {
                foreach (string s in aInput.Split(','))
                {
                    string[] vals = s.Split('-');

                    // A single value is copied as its text, without parsing or rounding.
                    if (vals.Length == 1)
                    {
                        fullString += vals[0] + ",";
                    }
                    else
                    {
                        float min = float.Parse(vals[0]);
                        float max = float.Parse(vals[1]);

                        // Decimal arithmetic keeps steps such as 0.1 exact. A range that is not a
                        // whole number of bins throws, and the method returns null.
                        decimal check = ((decimal)max - (decimal)min) % (decimal)binSize;

                        if (check != 0)
                        {
                            throw new Exception("Error!");
                        }

                        // Both ends are included; for example, "400-402" with bin 1 gives 400,
                        // 401, 402.
                        for (decimal val = (decimal)min; val <= (decimal)max; val += (decimal)binSize)
                        {
                            fullString += (float)val + ",";
                        }
                    }
                }

                return fullString.TrimEnd(',').Split(',');
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static float[] SplitWavelengths(string aInput, float binSize)
        {
            // SplitWavelengthsToString returns null for a bad spec, and reading Length on that
            // null throws before the try below.
            string[] sWavelengths = SplitWavelengthsToString(aInput, binSize);

            float[] wavelengths = new float[sWavelengths.Length];

            try
            {
                for (int i = 0; i < sWavelengths.Length; i++)
                {
                    wavelengths[i] = (float)double.Parse(sWavelengths[i]);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error splitting wavelengths", e);
            }

            return wavelengths;
        }
    }
}
