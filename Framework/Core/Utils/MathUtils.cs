/*
 * Min and Max scan an array once, and MinMax pairs them. LinearRegression fits a least-squares
 * line over a window of two parallel arrays, summing in double to limit rounding, and
 * LinearRegressionNoStats runs it over the whole array and drops R2.
 */
using System;

namespace Core.Utils
{
  public static class MathUtils
  {
    /// <summary>A least-squares line with its coefficient of determination.</summary>
    public struct LinearSlope
    {
      public float Slope;
      public float Intercept;
      public float R2;
    }

    public struct LinearSlopeNoStats
    {
      public float Slope;
      public float Intercept;
    }

    /// <summary>{ min, max } of the values.</summary>
    public static float[] MinMax(float[] aValues)
    {
      return new float[] { Min(aValues), Max(aValues) };
    }

    public static float Min(float[] aValues)
    {
      // An empty array returns float.MaxValue here and float.MinValue from Max, so MinMax of
      // nothing is { MaxValue, MinValue }.
      float m = float.MaxValue;
      foreach (float v in aValues) if (v < m) m = v;
      return m;
    }

    public static float Max(float[] aValues)
    {
      float m = float.MinValue;
      foreach (float v in aValues) if (v > m) m = v;
      return m;
    }

    /// <summary>Fits y = Slope * x + Intercept over aCount points from aStart.</summary>
    public static LinearSlope LinearRegression(float[] aX, float[] aY, int aStart, int aCount)
    {
      double sx = 0, sy = 0, sxx = 0, sxy = 0, syy = 0;
      for (int i = aStart; i < aStart + aCount; i++)
      {
        sx += aX[i]; sy += aY[i];
        sxx += aX[i] * (double)aX[i]; sxy += aX[i] * (double)aY[i]; syy += aY[i] * (double)aY[i];
      }
      double n = aCount;
      // These are n times the variances and covariance. Example: points (0,1), (1,3), (2,5) give
      // sx=3, sy=9, sxx=5, sxy=13, syy=35, so vx=6, vy=24, cov=12, Slope=2, Intercept=(9-6)/3=1
      // and R2=144/144=1.
      double vx = n * sxx - sx * sx, vy = n * syy - sy * sy, cov = n * sxy - sx * sy;
      LinearSlope ls = new LinearSlope();
      // When every x is equal, vx is 0, so the slope is 0 and the intercept becomes the mean of y.
      ls.Slope = vx == 0 ? 0 : (float)(cov / vx);
      ls.Intercept = (float)((sy - ls.Slope * sx) / n);
      ls.R2 = vx == 0 || vy == 0 ? 0 : (float)(cov * cov / (vx * vy));
      return ls;
    }

    public static LinearSlopeNoStats LinearRegressionNoStats(float[] aX, float[] aY)
    {
      LinearSlope ls = LinearRegression(aX, aY, 0, aX.Length);
      LinearSlopeNoStats r = new LinearSlopeNoStats();
      r.Slope = ls.Slope;
      r.Intercept = ls.Intercept;
      return r;
    }
  }
}
