/*
 * Checks ModelUtils.GetModelPerformanceStats and ModelPerformanceChartOptions against the rows
 * AppFolder writes, each test on a fresh folder created as a field and deleted in Dispose.
 */
using System;
using System.Drawing;
using AppBuilder.ModelTab;
using AppBuilder.Utils;
using Xunit;

/// <summary>
/// The model's performance statistics and chart options, read from the hand-made AppData.mdb.
/// </summary>
public class ModelTests : IDisposable
{
	readonly AppFolder app = new AppFolder();

	public void Dispose()
	{
		app.Dispose();
	}

	[Fact]
	public void PerformanceStatsMatchAHandCalculation()
	{
		// Train or test rows: specimens 1, 2, 3, 4, 10; errors 1, -1, 0.5, -1, -0.5.
		var stats = ModelUtils.GetModelPerformanceStats(AppFolder.Model, true, true);
		// PRESS is checked as the mean squared error: (1 + 1 + 0.25 + 1 + 0.25) / 5 = 0.7, each
		// error being reference minus prediction, e.g. 14 - 13 = 1 for specimen 1.
		Assert.Equal(0.7, stats.PRESS, 10);
		Assert.Equal(Math.Sqrt(0.7), stats.RMSE, 10);
		// References on predictions: Sxy 27.1, Sxx 34.3, Syy 23.2.
		Assert.Equal(27.1 * 27.1 / (34.3 * 23.2), stats.R2, 10);
		// The residual sum 23.2 - 27.1²/34.3 is divided by n - 2 = 3 for the five rows.
		Assert.Equal(Math.Sqrt((23.2 - 27.1 * 27.1 / 34.3) / 3), stats.StandardError, 10);
		Assert.Equal(new[] { 1.0, -1, 0.5, -1, -0.5 }, stats.Error);
		// Percent error is error over reference, 1 / 14 for specimen 1; Colors[4] is specimen 10's
		// '880088', read without a leading '#'.
		Assert.Equal(1.0 / 14, stats.PercentError[0], 10);
		Assert.Equal(Color.FromArgb(0x88, 0x00, 0x88).ToArgb(), stats.Colors[4].ToArgb());
	}

	[Fact]
	public void PerformanceStatsSelectTheRowsByTheTrainAndTestFlags()
	{
		// The first flag alone gives specimens 4 and 10, whose Test column is 1; the second alone
		// gives 1, 2 and 3, whose Train column is 1.
		Assert.Equal(new[] { 4, 10 }, ModelUtils.GetModelPerformanceStats(AppFolder.Model, true, false).SpecimenIDs);
		Assert.Equal(new[] { 1, 2, 3 }, ModelUtils.GetModelPerformanceStats(AppFolder.Model, false, true).SpecimenIDs);
		var all = ModelUtils.GetModelPerformanceStats(AppFolder.Model, false, false);
		Assert.Equal(6, all.SpecimenIDs.Count);
		// Specimen 5 has no graph colour.
		Assert.Equal(Color.Black, all.Colors[4]);
	}

	[Fact]
	public void ChartOptionsShowTheModelsTypeComponentsAndBuildDate()
	{
		var pls = new ModelPerformanceChartOptions(AppFolder.Model);
		Assert.Equal("PLS", pls.Logic);
		Assert.Equal("4", pls.PrincipleComponents);
		Assert.Equal(new DateTime(2026, 11, 20, 9, 30, 0).ToString(), pls.BuildTime);

		var ann = new ModelPerformanceChartOptions(AppFolder.AnnModel);
		Assert.Equal("Artificial Neural Network", ann.Logic);
		Assert.Equal("N/A", ann.PrincipleComponents);
		Assert.Equal("N/A", ann.BuildTime);

		var missing = new ModelPerformanceChartOptions(Guid.NewGuid());
		Assert.Equal("", missing.Logic);
		Assert.Equal("Model has not been built", missing.BuildTime);
	}
}
