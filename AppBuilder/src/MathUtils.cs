using System;

namespace AppBuilder
{
	public class MathUtils
	{
		public class LinearSlope
		{
			public double R2;
			public double StandardError;
		}

		/// <summary>
		/// NaN and infinities become 0, so sums and averages of empty or degenerate sets show 0.
		/// </summary>
		public static double FixDouble(double aValue)
		{
			return double.IsNaN(aValue) || double.IsInfinity(aValue) ? 0 : aValue;
		}

		/// <summary>
		/// Least-squares fit of y on x: R2 is the coefficient of determination and StandardError
		/// the standard error of the estimate, sqrt(sum of squared residuals / (n - 2)).
		/// </summary>
		public static LinearSlope GetSlope2(double[] x, double[] y)
		{
			double xBar = 0, yBar = 0, sxx = 0, sxy = 0, syy = 0;
			int n = x.Length;
			for (int i = 0; i < n; i++)
			{
				xBar += x[i] / n;
				yBar += y[i] / n;
			}
			for (int i = 0; i < n; i++)
			{
				sxx += (x[i] - xBar) * (x[i] - xBar);
				sxy += (x[i] - xBar) * (y[i] - yBar);
				syy += (y[i] - yBar) * (y[i] - yBar);
			}
			LinearSlope lRet = new LinearSlope();
			lRet.R2 = FixDouble(sxy * sxy / (sxx * syy));
			lRet.StandardError = FixDouble(Math.Sqrt(Math.Max(0, syy - sxy * sxy / sxx) / (n - 2)));
			return lRet;
		}
	}
}
