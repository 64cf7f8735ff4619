using System.Collections.Generic;

namespace AppBuilder.Data
{
	/// <summary>
	/// The results of the model performance run last shown; the chart options read them.
	/// </summary>
	public class ModelPerformanceData
	{
		public static ModelPerformanceData Results;

		public ModelResults Model = new ModelResults();
		public List<int> Wavelengths = new List<int>();

		public class ModelResults
		{
			public List<double> RegressionCoefficients = new List<double>();
			public double Intercept;
		}
	}
}
