/*
 * Loads a model's MODELDATA rows that have a specimen, reference value and prediction, optionally
 * limited to training and/or test rows, and turns them into a ModelPerformanceStats. That result
 * holds per-row lists of ids, values, errors and plot colours, plus PRESS, RMSE, R2 and standard
 * error for the whole set. Per-row values go through MathUtils.FixDouble, and the fit figures come
 * from MathUtils.GetSlope2 on the predictions and references.
 */
using AppBuilder.Utilities.Colorimetry;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace AppBuilder.Utils;
public class ModelUtils
{
    #region Public Methods
    public static ModelUtils.ModelPerformanceStats GetModelPerformanceStats(Guid aModelID, bool aTest, bool aTrain)
    {
        DataTable dt = null;

        String wSelectSQL;

        wSelectSQL = "SELECT  ID, SpecimenID, ReferenceValue, Prediction, GraphColor FROM MODELDATA " +
            " WHERE  ModelID = " + Database.EscapeGuid(aModelID) +
            " AND SpecimenID IS NOT NULL AND (ReferenceValue IS NOT NULL) AND Prediction IS NOT NULL";

        // Both flags take rows in either set; with neither flag no filter is added, so every row
        // of the model with all three values counts.
        if (aTest && aTrain)
        {
            wSelectSQL += " AND (Train = " + Database.BooleanTrue + " OR Test = " + Database.BooleanTrue + ")";
        }
        else if (aTest)
        {
            wSelectSQL += " AND Test = " + Database.BooleanTrue;
        }
        else if (aTrain)
        {
            wSelectSQL += " AND Train = " + Database.BooleanTrue;
        }

        dt = Database.ExecuteSelectSQL(wSelectSQL);

        ModelUtils.ModelPerformanceStats wStats = new ModelUtils.ModelPerformanceStats();

        wStats.DataIDs = new List<Guid>();
        wStats.SpecimenIDs = new List<int>();
        wStats.ReferenceValues = new List<double>();
        wStats.Predictions = new List<double>();
        wStats.PercentError = new List<double>();
        wStats.AbsPercentError = new List<double>();
        wStats.Error = new List<double>();
        wStats.AbsError = new List<double>();
        wStats.Colors = new List<Color>();

        double wPercentError = 0;
        double wError = 0;
        double wAbsError = 0;
        double wRMSE = 0;
        double wPRESS = 0;
        double wRef;
        double wPrediction;

        for (int i = 0; i < dt.Rows.Count; i++)
        {
            try
            {
                // A missing or unreadable colour falls back to black, so Colors gets exactly one
                // entry per row.
                if (dt.Rows[i]["GraphColor"] is DBNull)
                {
                    wStats.Colors.Add(Color.Black);
                }
                else
                {
                    wStats.Colors.Add(ColorSpaceHelper.HexToColor((string)dt.Rows[i]["GraphColor"]));
                }
            }
            catch
            {
                wStats.Colors.Add(Color.Black);
            }

            wPrediction = 0;
            wRef = 0;

            // A value that is not a boxed double leaves 0 for that row; a failing prediction cast
            // also leaves the reference at 0, because the reference is read second.
            try
            {
                wPrediction = MathUtils.FixDouble((double)dt.Rows[i]["Prediction"]);
                wRef = MathUtils.FixDouble((double)dt.Rows[i]["ReferenceValue"]);
            }
            catch
            {
            }

            wError = wRef - wPrediction;
            wAbsError = Math.Abs(wError);
            // Percent error is a fraction, not scaled by 100: reference 10 and prediction 8 give
            // error 2 and 0.2; a zero reference gives an infinite or NaN quotient before
            // FixDouble.
            wPercentError = (wError / wRef);
            // Both sums collect the same squared error.
            wRMSE += (wAbsError * wAbsError);
            wPRESS += Math.Pow(wAbsError, 2);

            // ID and SpecimenID are cast without a guard, so a value of another type throws here.
            wStats.DataIDs.Add((Guid)dt.Rows[i]["ID"]);
            wStats.SpecimenIDs.Add((int)dt.Rows[i]["SpecimenID"]);
            wStats.ReferenceValues.Add(wRef);
            wStats.Predictions.Add(wPrediction);
            wStats.Error.Add(MathUtils.FixDouble(wError));
            wStats.AbsError.Add(MathUtils.FixDouble(wAbsError));
            wStats.PercentError.Add(MathUtils.FixDouble(wPercentError));
            wStats.AbsPercentError.Add(Math.Abs(MathUtils.FixDouble(wPercentError)));
        }

        // Both are divided by the row count: errors 2 and -1 sum to 5 when squared, so PRESS is
        // 2.5 and RMSE is sqrt(2.5) ≈ 1.58; with no rows the division is 0/0, which is NaN.
        wStats.PRESS = MathUtils.FixDouble(wPRESS / dt.Rows.Count);
        wStats.RMSE = MathUtils.FixDouble(Math.Sqrt(wRMSE / dt.Rows.Count));
        MathUtils.LinearSlope wSlope = MathUtils.GetSlope2(wStats.Predictions.ToArray(), wStats.ReferenceValues.ToArray());
        wStats.R2 = wSlope.R2;
        wStats.StandardError = wSlope.StandardError;

        return wStats;
    }
    #endregion

    /// <summary>
    /// Each list holds one entry per returned row, in the same order, so an index refers to the
    /// same row in all of them.
    /// </summary>
    public class ModelPerformanceStats
    {
        public List<Guid> DataIDs;
        public List<int> SpecimenIDs;
        public List<double> ReferenceValues;
        public List<double> Predictions;
        public List<Color> Colors;
        public List<double> PercentError;
        public List<double> AbsPercentError;
        public List<double> AbsError;
        public List<double> Error;
        public double PRESS;
        public double RMSE;
        public double R2;
        public double StandardError;
    }
}
