/*
 * Fits y = Slope·x + Intercept to paired samples by ordinary least squares, using the means and
 * the sums of centred squares and products.
 */
using Microsoft.SPOT;

namespace F75XDeviceApp
{
    public class MathUtils
    {
        public class LinearSlopeNoStats
        {
            public float Slope;
            public float Intercept;
        }

        public static LinearSlopeNoStats LinearRegressionNoStats(float[] x, float[] y)
        {
            // x[] and y[] are arrays to calculate the best linear fit for
            LinearSlopeNoStats lRet = new LinearSlopeNoStats();

            // Calculate the linear regression here

            float lSumX = 0;
            float lSumY = 0;
            for (int ii = 0; ii < x.Length; ii++)
            {
                lSumX += x[ii];
                lSumY += y[ii];
            }
            float lXBar = lSumX / x.Length;
            float lYBar = lSumY / x.Length;
            float lSSQxx = 0;
            float lSSQxy = 0;
            for (int ii = 0; ii < x.Length; ii++)
            {
                lSSQxx += (x[ii] - lXBar) * (x[ii] - lXBar);
                lSSQxy += (x[ii] - lXBar) * (y[ii] - lYBar);
            }

            // For x {1,2,3} and y {2,4,6}: means 2 and 4, Sxx 2, Sxy 4, so Slope 2 and Intercept
            // 0. All-equal x values or empty arrays give NaN or infinity rather than an exception,
            // and y must be at least as long as x.
            lRet.Slope = lSSQxy / lSSQxx;
            lRet.Intercept = lYBar - (lRet.Slope * lXBar);
            return lRet;
        }


    }
}
