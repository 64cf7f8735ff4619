/*
 * Checks the grid's data providers without showing a grid: the text they give for a cell, the
 * numeric format a DataForm chooses, how zeros are blanked, and the CSV each exports. A cell is
 * read the way the grid asks for it, by calling CellValueNeeded with a row and column and reading
 * back the event's Value.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CenterSpace.NMath.Core;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Stats;
using CenterSpace.NMath.Visualizers.DataProviders;
using CenterSpace.NMath.Visualizers.Forms;
using Xunit;

namespace NMathVisualizers.Tests
{
    /// <summary>The grid's data providers: cell text, formats, zeros, and the CSV they export.</summary>
    public class ProviderTests
    {
        static readonly string NL = Environment.NewLine;

        /// <summary>
        /// DataGridViewCellValueEventArgs takes the column first and then the row, so the helper
        /// swaps its row, col arguments into that order; the sender is null.
        /// </summary>
        static object Cell(INMathDataProvider provider, int row, int col)
        {
            var e = new DataGridViewCellValueEventArgs(col, row);
            provider.CellValueNeeded(null, e);
            return e.Value;
        }

        [Fact]
        public void FormatChosenInTheFormIsTheOneTheCsvIsWrittenIn()
        {
            var m = new DoubleMatrix(2, 2);
            m[0, 0] = 1234.5; m[1, 1] = -0.5;
            var provider = new DoubleMatrixDataProvider(m);
            var form = new DataForm(provider, "m");
            // The provider starts in F2, and choosing index 5 in the form's format box changes the
            // provider's own format, so ToCSV then writes 1234.5 as 1.23E+003; zeros appear as
            // 0.00E+000 in the CSV.
            Assert.Equal("F2", provider.NumericFormat);
            form.Controls.OfType<ComboBox>().Single(c => c.Name == "comboBoxNumericFormat").SelectedIndex = 5;
            Assert.Equal("1.23E+003,0.00E+000" + NL + "0.00E+000,-5.00E-001" + NL, provider.ToCSV());
        }

        [Fact]
        public void DataFrameCsvHasHeadersRowKeysAndEachColumnsFormat()
        {
            var df = new DataFrame();
            df.AddColumn(new DFIntColumn("n", 7, 0));
            df.AddColumn(new DFNumericColumn("x", 0.125, 2));
            var provider = new DataFrameDataProvider(df) { NumericFormat = "F1", IntegerFormat = "D3" };
            // The header line starts with an empty corner cell, each row starts with its row key 0
            // or 1, n is written with D3 (7 gives 007) and x with F1 (0.125 gives 0.1).
            Assert.Equal(",n,x" + NL + "0,007,0.1" + NL + "1,000,2.0" + NL, provider.ToCSV());
        }

        [Fact]
        public void ZerosAreBlankUntilShown()
        {
            var c = new DoubleComplexMatrix(1, 2);
            c[0, 0] = new DoubleComplex(1, -2);
            var provider = new DoubleComplexMatrixDataProvider(c) { NumericFormat = "F2" };
            Assert.Equal("( 1.00, -2.00 )", Cell(provider, 0, 0));
            // The unset cell (0,1) is empty text until AreZerosVisible is set; row 1, past the
            // one-row matrix, still reads empty afterwards.
            Assert.Equal("", Cell(provider, 0, 1));
            provider.AreZerosVisible = true;
            Assert.Equal("( 0.00, 0.00 )", Cell(provider, 0, 1));
            Assert.Equal("", Cell(provider, 1, 0));
        }

        [Fact]
        public void SymmetricProvidersShowBothTriangles()
        {
            var s = new DoubleSymmetricMatrix(2);
            s[0, 1] = 3; s[1, 1] = 4;
            // Only (0,1) was set, yet (1,0) reads 3; the sparse copy gives the same, and its CSV
            // fills both triangles and writes 0 for the unset (0,0).
            Assert.Equal(3.0, Cell(new DoubleSymmetricMatrixDataProvider(s), 1, 0));
            var css = new DoubleCssSparseMatrixDataProvider(new DoubleCssSparseMatrix(s));
            Assert.Equal(3.0, Cell(css, 1, 0));
            Assert.Equal("0,3" + NL + "3,4" + NL, css.ToCSV());
        }

        [Fact]
        public void VectorCsvHasOneValuePerLine()
        {
            var v = new FloatVector(3);
            v[0] = 1.5f; v[2] = 2;
            // One element per line; the unset index 1 is written as 0.
            Assert.Equal("1.5" + NL + "0" + NL + "2" + NL, new FloatVectorDataProvider(v).ToCSV());
        }
    }
}
