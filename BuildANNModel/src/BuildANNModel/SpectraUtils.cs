/*
 * Parses comma-separated numeric lists. SplitWavelengthsToString expands "start-end" tokens into
 * evenly spaced values using the bin size, and SplitWavelengths turns that result into floats. The
 * Split helpers return null instead of throwing when any token fails to parse.
 */
using System;

namespace BuildANNModel
{
    class SpectraUtils
    {
        /// <summary>
        /// Any parse failure, and a null input, ends in the catch and returns null rather than a
        /// partial array.
        /// </summary>
        public static double[] SplitToDouble(string aInput)
        {
            double[] wavelengths = null;

            try
            {
                var values = aInput.Split(',');
                wavelengths = new double[values.Length];

                for (int i = 0; i < values.Length; i++)
                {
                    wavelengths[i] = double.Parse(values[i]);
                }

            }
            catch
            {
                return null;
            }

            return wavelengths;
        }

        public static float[] SplitToFloat(string aInput)
        {
            float[] wavelengths = null;

            try
            {
                var values = aInput.Split(',');
                wavelengths = new float[values.Length];

                for (int i = 0; i < values.Length; i++)
                {
                    wavelengths[i] = (float)double.Parse(values[i]);
                }
            }
            catch (Exception)
            {

                return null;
            }

            return wavelengths;
        }
        
        /// <summary>
        /// For example, "900-902,950" with a bin size of 1 gives "900", "901", "902", "950". Single
        /// tokens are kept as written. Any failure returns null.
        /// </summary>
        public static string[] SplitWavelengthsToString(string aInput, float binSize)
        {
            string output = "";

            try
            {
	            foreach (string token in aInput.Split(',')) 
                 {
                	// A negative value such as "-5" splits into an empty start, which fails to
                	// parse and makes the whole call return null.
                	string[] values = token.Split('-');
	            	
	                if(values.Length == 1)
	                {
	                    output += values[0] + ",";
	                    continue;
	                }
	
	                // Start and end pass through float before decimal so they carry the same
	                // precision as binSize.
	                decimal start = (decimal)(float) double.Parse(values[0]);
	                decimal end = (decimal)(float)double.Parse(values[1]);
	                decimal bin = (decimal)binSize;
	                
	                // A range that is not an exact multiple of the bin size, for example 900-905
	                // with a bin of 2, throws here and so returns null.
	                decimal mod = (end - start) % bin;
	
	                if(mod != 0)
	                {
	                    throw new Exception("Error!");
	                }

	                // The loop steps in decimal, so repeated additions keep the last value
	                // of a long range.
	                for(decimal i = start; i <= end; i += bin)
	                {
	                    output = output + (float)i + ",";
	                }
	            }

  


                // The trailing comma is removed before splitting so the last entry is not empty.
                return output.TrimEnd(',').Split(',');
                
            }
            catch (Exception)
            {

                return null;
            }
        }

        public static float[] SplitWavelengths(string aInput, float binSize)
        {
            // A null result from the helper fails at the Length access below, which sits outside
            // the try and so is not wrapped.
            string[] wavelengths = SplitWavelengthsToString(aInput, binSize);
            float[] retVal = new float[wavelengths.Length];

            try
            {
                for (int i = 0; i < wavelengths.Length; i++)
                {
                    retVal[i] = (float)double.Parse(wavelengths[i]);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Error splitting wavelengths", e);
            }
            
            return retVal;
        }
    }
}
