/*
 * Holds settings objects for the model performance and spectra charts, plus plain containers for
 * chart data. The settings carry category, display-name and browsable attributes, so a property
 * grid can list them. Eight option classes derive from ModelPerformanceChartOptions, whose
 * constructor queries the database by model ID to fill the read-only logic, build time and
 * principal component values before each subclass sets its own defaults. Two string converters
 * turn their static value arrays into fixed drop-down lists, so those arrays must be filled before
 * their lists are requested or ScoresPlotChartOptions is built. RegressionCoefficientsChartOptions
 * instead copies from the static ModelPerformanceData.Results, which must already hold a model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using AppBuilder.Data;

namespace AppBuilder.ModelTab
{
    /// <summary>
    /// Base settings for the model performance charts. Its three string properties have getters
    /// only, so a property grid shows them read-only, and only the constructor can change them.
    /// </summary>
    public class ModelPerformanceChartOptions
    {
        /// <summary>
        /// Performance is the zero value of this enum, so GraphType still reads Performance even
        /// when the constructor returns before assigning it.
        /// </summary>
        public enum ModelPerformanceGraphType
        {
            Performance,
            ErrorHistogram,
            ErrorDistribution
        }

        [Display(Order = 4), Category("Chart Options"), DisplayName("Graph Type"), Description("")]
        public ModelPerformanceGraphType GraphType { get; set; }

        /// <summary>
        /// Stays empty unless the model type matches one of the three checked types; for a PLS
        /// model it also stays empty when PLSModels has no row.
        /// </summary>
        private string logic = "";
        [Display(Order = 1), DisplayName("Logic"), Category("Chart Options"), Description("")]
        public string Logic
        {
            get
            {
                return logic;
            }
        }

        /// <summary>
        /// This text survives only when the Models lookup finds no row, because the constructor
        /// returns before the build time query; every other path sets a date or N/A.
        /// </summary>
        private string buildTime = "Model has not been built";
        [Display(Order = 2), Category("Chart Options"), DisplayName("Build Time"), Description("")]
        public string BuildTime
        {
            get
            {
                return buildTime;
            }
        }

        /// <summary>
        /// Stored as text so it can hold N/A. It stays "0" for an unknown model ID, an unchecked
        /// model type, or a PLS model with no PLSModels row.
        /// </summary>
        private string PCs = "0";
        [Display(Order = 3), Category("Chart Options"), DisplayName("Principal Components"), Description("")]
        public string PrincipleComponents
        {
            get
            {
                return PCs;
            }
        }


        /// <summary>
        /// Hidden from the property grid by Browsable(false), and not assigned by any constructor
        /// here, so it stays 0 until set from outside.
        /// </summary>
        [Browsable(false)]
        public long BuildID { get; set; }

        /// <summary>
        /// Base class, which collects model logic and training time to populate the GroupBox for all performance charts.
        /// </summary>
        public ModelPerformanceChartOptions(Guid aModelID)
        {
            // The model's type decides which descriptive values get filled, so it is read before
            // anything else.
            DataTable lModelType = Database.ExecuteSelectSQL($"SELECT TypeID from Models where ID = {Database.EscapeGuid(aModelID)}");
            // An unknown model ID leaves every field at its initializer, including the "Model has
            // not been built" text.
            if (lModelType.Rows.Count == 0)
                return;
            // The cell comes back boxed, so Equals matches only when the column is read as an int
            // of the same value. Any type outside the three checks falls through and leaves logic
            // and PCs unchanged.
            if (lModelType.Rows[0][0].Equals((int)Globals.ModelTypes.PartialLeastSquares))
            {
                // Sorting by PrincipalComponents descending and taking one row yields the largest
                // component count stored for the model; for example, rows holding 3, 5 and 7 give
                // 7.
                DataTable lPLS = 
                    Database.ExecuteSelectSQL($"SELECT TOP 1 PrincipalComponents from PLSModels where ModelID = {Database.EscapeGuid(aModelID)} ORDER BY PrincipalComponents DESC");
                if (lPLS.Rows.Count > 0)
                {
                    // The unboxing cast requires the cell to be read as an int.
                    PCs = ((int)lPLS.Rows[0][0]).ToString();
                    logic = "PLS";
                }
            }
            else if (lModelType.Rows[0][0].Equals((int)Globals.ModelTypes.ArtificialNeuralNetwork))
            {
                // Neither non-PLS type uses principal components, so both show N/A in place of a
                // count.
                PCs = "N/A";
                logic = "Artificial Neural Network";
            }
            else if (lModelType.Rows[0][0].Equals((int)Globals.ModelTypes.UserDefined))
            {
                PCs = "N/A";
                logic = "UserDefined";
            }

            // Get time for model last trained:
            DataTable lModelPerf = Database.ExecuteSelectSQL($"SELECT DateCreated from ModelPerformance where ModelID = {Database.EscapeGuid(aModelID)}");
            // Only the first row returned is used when several exist. With no rows the time reads
            // N/A, not the not-built text, because the model type was found.
            if (lModelPerf.Rows.Count > 0)
            {
                try
                {
                    // A DBNull or non-DateTime cell makes the cast throw, and the catch turns that
                    // into N/A. The date is formatted with the current culture.
                    buildTime = ((DateTime)lModelPerf.Rows[0][0]).ToString();
                }
                catch (Exception) 
                {
                    buildTime = "N/A";
                }
            }
            else
                buildTime = "N/A";

            // Set last because subclass constructors run after this one and overwrite it with
            // their own graph type.
            GraphType = ModelPerformanceGraphType.Performance;
        }
        public enum ModelPerformanceGraphTypeOld
        {
            RegressionCoefficients = 0
        }
    }

    /// <summary>
    /// Error distribution options setting class.
    /// </summary>
    public class ErrorDistributionChartOptions : ModelPerformanceChartOptions
    {
        [Display(Order = 1), Category("Chart Options (Advanced)"), DisplayName("Decimal Places"), Description("Controls how the error should be rounded before the data is computed.")]
        public int DecimalPlaces { get; set; }

        /// <summary>
        /// Runs the base database lookups first, then switches GraphType to ErrorDistribution. Its
        /// defaults include both data sets, use percent error with signed values, round to whole
        /// numbers (0 places), and draw training markers at 8 and test markers at 5.
        /// </summary>
        public ErrorDistributionChartOptions(Guid aModelID, ModelPerformanceChartOptions aModelPerformanceChartOptions) :
            base(aModelID)
        {
            GraphType = ModelPerformanceGraphType.ErrorDistribution;

            DecimalPlaces = 0;
            TrainingData = true;
            TestData = true;
            PercentError = true;
            AbsoluteValues = false;
            TrainMarkerSize = 8;
            TestMarkerSize = 5;
        }

        [Display(Order = 2), Category("Chart Options (Advanced)"), DisplayName("Training Data"), Description("Indicates if model training data should be included.")]
        public bool TrainingData { get; set; }

        [Display(Order = 3), Category("Chart Options (Advanced)"), DisplayName("Testing Data"), Description("Indicates if model testing/validation data should be included.")]
        public bool TestData { get; set; }

        [Display(Order = 92), Category("Chart Options (Advanced)"), DisplayName("Percent Error")]
        public bool PercentError { get; set; }

        [Display(Order = 92), Category("Chart Options (Advanced)"), DisplayName("Absolute Values")]
        public bool AbsoluteValues { get; set; }

        [Display(Order = 92), Category("Chart Options (Advanced)"), DisplayName("Marker Size (Train)")]
        public int TrainMarkerSize { get; set; }

        [Display(Order = 93), Category("Chart Options (Advanced)"), DisplayName("Marker Size (Test)")]
        public int TestMarkerSize { get; set; }
    }

    /// <summary>
    /// Error histogram options setting class.
    /// </summary>
    public class ErrorHistogramChartOptions : ModelPerformanceChartOptions
    {
        [Display(Order = 1), Category("Chart Options (Advanced)"), DisplayName("Decimal Places"), Description("Controls how the error should be rounded before the data is computed.")]
        public int DecimalPlaces { get; set; }

        [Display(Order = 2), Category("Chart Options (Advanced)"), DisplayName("Training Data"), Description("Indicates if model training data should be included.")]
        public bool TrainingData { get; set; }

        [Display(Order = 3), Category("Chart Options (Advanced)"), DisplayName("Testing Data"), Description("Indicates if model testing/validation data should be included.")]
        public bool TestData { get; set; }

        [Display(Order = 92), Category("Chart Options (Advanced)"), DisplayName("Percent Error")]
        public bool PercentError { get; set; }

        [Display(Order = 92), Category("Chart Options (Advanced)"), DisplayName("Absolute Values")]
        public bool AbsoluteValues { get; set; }

        [Display(Order = 92), Category("Chart Options (Advanced)"), DisplayName("Pareto Bin Number"), 
            Description("When absolute values are being graphed the Pareto chart (Cumulative Percentage of Dataset) for binned groups along the X-Axis are displayed.  This value controls how many bins are used.")]
        public int ParetoBinSize { get; set; }

        /// <summary>
        /// Same pattern as the distribution options, except AbsoluteValues defaults to true. Per
        /// the Pareto description, that is the setting under which the cumulative-percentage bins
        /// are drawn, here 20 by default.
        /// </summary>
        public ErrorHistogramChartOptions(Guid aModelID, ModelPerformanceChartOptions aModelPerformanceChartOptions) :
            base(aModelID)
        {
            GraphType = ModelPerformanceGraphType.ErrorHistogram;
            DecimalPlaces = 0;
            TrainingData = true;
            TestData = true;
            PercentError = true;
            AbsoluteValues = true;
            ParetoBinSize = 20;
        }
    }

    /// <summary>
    /// Explained variance options setting class.
    /// </summary>
    public class ExplainedVarianceChartOptions : ModelPerformanceChartOptions
    {

        /// <summary>
        /// Adds nothing to the base, so only the base database lookup runs and GraphType keeps the
        /// Performance value.
        /// </summary>
        public ExplainedVarianceChartOptions(Guid aModelID, ModelPerformanceChartOptions aModelPerformanceChartOptions) :
            base(aModelID)
        { }
    }

    /// <summary>
    /// Groups a chart series with two score lists. Both lists start empty and series starts null.
    /// </summary>
    public class GetScoreSeriesResults
    {
        public Series series;
        public List<double> scores1 = new List<double>();
        public List<double> scores2 = new List<double>();
    }

    /// <summary>
    /// Histogram options setting class.
    /// </summary>
    public class HistogramChartOptions
    {

        /// <summary>
        /// Unlike the model-based options, this class makes no database call. Only the rounding
        /// precision comes from the caller, and every include flag starts true.
        /// </summary>
        public HistogramChartOptions(int aDecimalPlaces)
        {
            DecimalPlaces = aDecimalPlaces;
            TrainingData = true;
            ValidationData = true;
            IncludeUnfilteredData = true;
        }

        [Display(Order = 1), Category("Chart Options"), DisplayName("Decimal Places"), Description("Controls how the reference values are rounded before the data is computed.")]
        public int DecimalPlaces { get; set; }

        [Display(Order = 2), Category("Chart Options"), DisplayName("Training Data"), Description("Indicates if model training data should be included.")]
        public bool TrainingData { get; set; }

        /// <summary>
        /// The property is named ValidationData but is shown in the grid as Testing Data.
        /// </summary>
        [Display(Order = 3), Category("Chart Options"), DisplayName("Testing Data"), Description("Indicates if model testing data should be included.")]
        public bool ValidationData { get; set; }

        [Display(Order = 4), Category("Chart Options"), DisplayName("Include Unfiltered Data"), Description("Controls if unfiltered data should be graphed along with filtered data.")]
        public bool IncludeUnfilteredData { get; set; }
    }

    /// <summary>
    /// Data for a histogram plot and the respective maximum and minimum values of
    /// the desired range.
    /// </summary>
    public class HistogramDataSet
    {
        /// <summary>
        /// Both bounds default to zero, so an unfilled set reports a 0-to-0 range.
        /// </summary>
        public double Max = 0.0;
        public double Min = 0.0;
        /// <summary>
        /// Indexed in step with Counts, so the two arrays must stay the same length. Both start
        /// empty rather than null.
        /// </summary>
        public double[] RoundedVals = new double[0];

        /// <summary>
        /// The respective number of values in the range specified by RoundedVals.
        /// </summary>
        public double[] Counts = new double[0];
    }

    /// <summary>
    /// Holds the retrieved Spectra, Wavelengths, and ReferenceValues from the database.
    /// </summary>
    public class ModelData
    {
        /// <summary>
        /// MemberwiseClone copies only the list references. The clone and the original therefore
        /// share every list, and an Add or Remove on one shows in the other. The result is an
        /// object and must be cast back to ModelData.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        /// <summary>
        /// The data IDs of the corresponding Spectra. Should be the same length
        /// as the other members.
        /// </summary>
        public List<Guid> DataIDs = new List<Guid>();

        /// <summary>
        /// The specimen IDs of the corresponding Spectra. Should be the same length
        /// as the other members.
        /// </summary>
        public List<int> SpecimenIDs = new List<int>();

        /// <summary>
        /// Array of wavelengths/frequencies (the indep. variable in the spectra array).
        /// All Spectra should have the same number of wavelengths.
        /// </summary>
        public List<int> Wavelengths = new List<int>();

        /// <summary>
        /// The graphing color for the corresponding spectrum by this index.
        /// </summary>
        public List<Color> GraphColors = new List<Color>();

        /// <summary>
        /// The reference values (reference assay results) of the samples from which the
        /// spectra were taken.
        /// </summary>
        public List<double> ReferenceValues = new List<double>();

        /// <summary>
        /// Array of the spectra associated with the reference values. These are the
        /// dependent variables.
        /// </summary>
        public List<double[]> Spectra = new List<double[]>();
    }

    /// <summary>
    /// Spectral Linearity plot options (for published whitepapers)
    /// </summary>
    public class ModelLinearityChartOptions : ModelPerformanceChartOptions
    {
        /// <summary>
        /// Adds no settings of its own; it carries only the base model details.
        /// </summary>
        public ModelLinearityChartOptions(Guid aModelID, ModelPerformanceChartOptions aModelPerformanceChartOptions) :
            base(aModelID)
        { }
    }

    /// <summary>
    /// Does not derive from the base options, so it makes no database call.
    /// </summary>
    public class ModelNotesOptions
    {
        /// <summary>
        /// Sets only the font. ReferenceValue starts null until a value is chosen from its
        /// drop-down.
        /// </summary>
        public ModelNotesOptions(int aReferenceValue)
        {
            Font = new Font("Calibri Light", 12.0F);
        }

        /// <summary>
        /// The drop-down lists ReferenceValueListConverter.value, which is shared by every
        /// instance. The converter is exclusive, so choices are limited to those entries.
        /// </summary>
        [Display(Order = 0)]
        [Category("Model Data")]
        [DisplayName("Reference Value")]
        [Description("Indicates the reference value to graph data for.")]
        [TypeConverter(typeof(ReferenceValueListConverter))]
        public string ReferenceValue { get; set; }

        [Display(Order = 0), Category("Options")]
        [DisplayName("Font"), Description("Controls the font used for the notes.")]
        public Font Font { get; set; }
    }

    /// <summary>
    /// For Published whitepaper options.
    /// </summary>
    public class PredictionErrorChartOptions : ModelPerformanceChartOptions
    {
        /// <summary>
        /// After the base lookups, sets marker, data and record-limit defaults. The four axis
        /// limits are not set and stay at decimal 0.
        /// </summary>
        public PredictionErrorChartOptions(Guid aModelID, ModelPerformanceChartOptions aModelPerformanceChartOptions) :
            base(aModelID)
        {
            MarkerOutlineSize = 2;
            TestMarkerSize = 5;
            TrainMarkerSize = 8;
            TrainingData = true;
            TestData = true;
            GraphType = ModelPerformanceGraphType.Performance;
            MaxRecords = 5000;
        }

        [Display(Order = 100), Category("Chart Options (Advanced)"), DisplayName("Y Axis Minimum"), Description("Controls the lower range of the Y Axis.  Enter 0 to set automatically.")]
        public decimal YAxisMin { get; set; }

        [Display(Order = 101), Category("Chart Options (Advanced)"), DisplayName("Y Axis Maximum"), Description("Controls the upper range of the Y Axis.  Enter 0 to set automatically.")]
        public decimal YAxisMax { get; set; }

        [Display(Order = 102), Category("Chart Options (Advanced)"), DisplayName("X Axis Minimum"), Description("Controls the lower range of the X Axis.  Enter 0 to set automatically.")]
        public decimal XAxisMin { get; set; }

        [Display(Order = 103), Category("Chart Options (Advanced)"), DisplayName("X Axis Maximum"), Description("Controls the upper range of the X Axis.  Enter 0 to set automatically.")]
        public decimal XAxisMax { get; set; }

        [Display(Order = 94), Category("Chart Options (Advanced)"), DisplayName("Marker Outline Size")]
        public int MarkerOutlineSize { get; set; }

        [Display(Order = 92), Category("Chart Options (Advanced)"), DisplayName("Marker Size (Train)")]
        public int TrainMarkerSize { get; set; }

        [Display(Order = 93), Category("Chart Options (Advanced)"), DisplayName("Marker Size (Test)")]
        public int TestMarkerSize { get; set; }

        [Display(Order = 2), Category("Chart Options (Advanced)"), DisplayName("Training Data"), Description("Indicates if model training data should be included.")]
        public bool TrainingData { get; set; }

        [Display(Order = 3), Category("Chart Options (Advanced)"), DisplayName("Testing Data"), Description("Indicates if model testing/validation data should be included.")]
        public bool TestData { get; set; }

        /// <summary>
        /// The initializer of 1 is replaced when the constructor assigns 5000 through the setter.
        /// </summary>
        private int mMaxRecords = 1;
        [Display(Order = 99), Category("Chart Options (Advanced)"), DisplayName("Maximum Records"), Description("Limits the number of records drawn (for PC performance reasons).")]
        public int MaxRecords
        {
            get
            {
                return mMaxRecords;
            }

            set
            {
                if (value < 0)
                {
                    value = 1;
                    return;
                }
                // Zero counts as a valid value and is stored.
                mMaxRecords = value;
            }
        }

    }
    /// <summary>
    /// Turns a string property into a fixed drop-down. The entries come from the static value
    /// array, so every property using this converter sees the same list, and the array must be
    /// assigned before the list is requested.
    /// </summary>
    public sealed class PrincipleComponentsListConverter : System.ComponentModel.StringConverter
    {
        public static string[] value;
        /// <summary>
        /// Returning true makes the editor offer a list of values.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Returning true restricts the property to the listed values instead of free text.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(value);
        }
    }

    /// <summary>
    /// Follows the same pattern as PrincipleComponentsListConverter but keeps its own static array,
    /// so the reference value and component lists never overwrite each other.
    /// </summary>
    public sealed class ReferenceValueListConverter : System.ComponentModel.StringConverter
    {
        public static string[] value;
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(value);
        }
    }

    /// <summary>
    /// Regression Coefficients settings class
    /// </summary>
    public class RegressionCoefficientsChartOptions : ModelPerformanceChartOptions
    {
        /// <summary>
        /// These are display strings built once in the constructor, so later changes to
        /// ModelPerformanceData.Results do not reach them.
        /// </summary>
        private string wavelengths;
        private string regressionCoefficients;
        private double intercept;

        public RegressionCoefficientsChartOptions(Guid aModelID, ModelPerformanceChartOptions aModelPerformanceChartOptions) :
            base(aModelID)
        {
            // Reads the static ModelPerformanceData.Results, so a model must already be loaded
            // there before this options object is built. The coefficients are joined with commas
            // in their stored order.
            regressionCoefficients = string.Join(",", ModelPerformanceData.Results.Model.RegressionCoefficients.ToArray());
            // Joins the wavelengths, then turns each separator into a unit plus separator and
            // appends the last unit. For example, 900 and 905 give "900,905", then "900nm,905nm";
            // an empty list gives just "nm".
            wavelengths = string.Join(",", ModelPerformanceData.Results.Wavelengths.ToArray()).Replace(",", "nm,") + "nm";
            intercept = ModelPerformanceData.Results.Model.Intercept;
            ShowSubComponents = false;
        }
        [Display(Order = 98), Category("Chart Options (Advanced)"), DisplayName("Show All Principal Components")]
        private bool ShowSubComponents { get; set; }

        [Display(Order = 98), Category("Data"), DisplayName("Model Wavelengths")]
        public string Wavelengths
        {
            get
            {
                return wavelengths;
            }
        } 

        [Display(Order = 99), Category("Data"), DisplayName("Regression Coefficients")]
        public string RegressionCoefficients
        {
            get
            {
                return regressionCoefficients;
            }
            // Editing in the grid replaces only this text; the coefficients held in
            // ModelPerformanceData are untouched.
            set
            {
                regressionCoefficients = value;
            }
        }
        [Display(Order = 99), Category("Data"), DisplayName("Intercept")]
        public Double Intercept
        {
            get
            {
                return intercept;
            }
            // As with the coefficients, this changes only the local copy, not the model's
            // Intercept.
            set
            {
                intercept = value;
            }
        }
    }

    /// <summary>
    /// Root mean squared error plot options (for published whitepapers) 
    /// </summary>
    public class RMSEChartOptions : ModelPerformanceChartOptions
    {
        /// <summary>
        /// Adds no settings of its own; it carries only the base model details.
        /// </summary>
        public RMSEChartOptions(Guid aModelID, ModelPerformanceChartOptions aModelPerformanceChartOptions) :
            base(aModelID)
        { }
    }
    public class ScoresPlotChartOptions : ModelPerformanceChartOptions
    {

        public ScoresPlotChartOptions(Guid aModelID, ModelPerformanceChartOptions aModelPerformanceChartOptions) :
            base(aModelID)
        {
            TestMarkerSize = 5;
            TrainMarkerSize = 8;
            // The Y axis starts at the component count read from the passed options, so the caller
            // must supply options built for the same model.
            YAxisPC = aModelPerformanceChartOptions.PrincipleComponents;
            // The X axis takes the entry just after YAxisPC in the shared list. For example, the
            // list {"1","2","3"} with Y "2" gives X "3". If YAxisPC is absent, IndexOf returns -1
            // and X becomes the first entry. The list must be set before this runs.
            XAxisPC = PrincipleComponentsListConverter.value[Array.IndexOf(PrincipleComponentsListConverter.value, YAxisPC) + 1];
            TrainingData = true;
            TestData = true;
        }
        /// <summary>
        /// Both axes draw from the same shared drop-down list, so X and Y can hold the same
        /// component.
        /// </summary>
        [Display(Order = 2), Category("Chart Options (Advanced)"), DisplayName("YAxis Principle Component"), Description("")]
        [TypeConverter(typeof(PrincipleComponentsListConverter))]
        public string YAxisPC { get; set; }

        [Display(Order = 2), Category("Chart Options (Advanced)"), DisplayName("XAxis Principle Component"), Description("")]
        [TypeConverter(typeof(PrincipleComponentsListConverter))]
        public string XAxisPC { get; set; }

        [Display(Order = 2), Category("Chart Options (Advanced)"), DisplayName("Training Data"), Description("Indicates if model training data should be included.")]
        public bool TrainingData { get; set; }

        [Display(Order = 3), Category("Chart Options (Advanced)"), DisplayName("Testing Data"), Description("Indicates if model testing/validation data should be included.")]
        public bool TestData { get; set; }

        [Display(Order = 92), Category("Chart Options (Advanced)"), DisplayName("Marker Size (Train)")]
        public int TrainMarkerSize { get; set; }

        [Display(Order = 93), Category("Chart Options (Advanced)"), DisplayName("Marker Size (Test)")]
        public int TestMarkerSize { get; set; }
    }

    /// <summary>
    /// Spectrocharts class options
    /// </summary>
    public class SpectrographChartOptions
    {
        /// <summary>
        /// The initializer of 1 is replaced when the constructor assigns 255 through the setter.
        /// </summary>
        private int mMaxRecords = 1;
        /// <summary>
        /// Makes no database call; the caller supplies both wavelength bounds and both Y-axis
        /// bounds. Heatmap is not assigned, so it starts false.
        /// </summary>
        public SpectrographChartOptions(int aFirstwavelength, int aLastwavelength, decimal aYAxisMin, decimal aYAxisMax)
        {
            IncludeAll = true;
            Firstwavelength = aFirstwavelength;
            Lastwavelength = aLastwavelength;
            YAxisMin = aYAxisMin;
            YAxisMax = aYAxisMax;
            MarkerSize = 1;
            Type = SpectographGraphType.Lines;
            TrainingData = true;
            ValidationData = true;
            MaxRecords = 255;
        }
        /// <summary>
        /// Lines is the zero value of this enum and is also the constructor's default.
        /// </summary>
        public enum SpectographGraphType
        {
            Lines,
            Points
        }

        [Display(Order = 1), Category("Chart Options"), DisplayName("Training Data"), Description("Indicates if model training data should be included.")]
        public bool TrainingData { get; set; }
        /// <summary>
        /// Shown in the grid as Testing Data, matching the label HistogramChartOptions uses for its
        /// own ValidationData.
        /// </summary>
        [Display(Order = 2), Category("Chart Options"), DisplayName("Testing Data"), Description("Indicates if model testing/validation data should be included.")]
        public bool ValidationData { get; set; }

        [Display(Order = 4), Category("Chart Options"), DisplayName("Include Blank Values"), Description("Controls if spectra records with no reference value are drawn.")]
        public bool IncludeAll { get; set; }

        [Display(Order = 5), Category("Chart Options"), DisplayName("First Wavelength"), Description("Controls the lower range of the X Axis.  Enter 0 to set automatically.")]
        public int Firstwavelength { get; set; }

        [Display(Order = 6), Category("Chart Options"), DisplayName("Last Wavelength"), Description("Controls the upper range of the X Axis.  Enter 0 to set automatically.")]
        public int Lastwavelength { get; set; }

        [Display(Order = 7), Category("Chart Options"), DisplayName("Y Axis Minimum"), Description("Controls the lower range of the Y Axis.  Enter 0 to set automatically.")]
        public decimal YAxisMin { get; set; }

        [Display(Order = 8), Category("Chart Options"), DisplayName("Y Axis Maximum"), Description("Controls the upper range of the Y Axis.  Enter 0 to set automatically.")]
        public decimal YAxisMax { get; set; }

        [Display(Order = 9), Category("Chart Options"), DisplayName("Marker Size"), Description("")]
        public int MarkerSize { get; set; }

        [Display(Order = 10), Category("Chart Options"), DisplayName("Heatmap"), Description("Draws spectra using heatmap colors related to the reference values.")]
        public bool Heatmap { get; set; }

        [Display(Order = 11), Category("Chart Options"), DisplayName("Graph Type"), Description("")]
        public SpectographGraphType Type { get; set; }
        /// <summary>
        /// The constructor default is 255 records, and zero is accepted as a value.
        /// </summary>
        [Display(Order = 12), Category("Chart Options"), DisplayName("Maximum Records"), Description("Limits the number of records drawn (for PC performance reasons).")]
        public int MaxRecords
        {
            get
            {
                return mMaxRecords;
            }

            set
            {
                if (value < 0)
                {
                    value = 1;
                    return;
                }
                mMaxRecords = value;
            }
        }

    }
}
