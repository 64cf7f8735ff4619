// Stand-in helper for the numerics library: the comma separated text its matrices write.
using System;
using System.Text;

namespace CenterSpace.NMath.Core
{
    internal static class Csv
    {
        /// <summary>One line per row, cells joined by commas, each formatted with the format given.</summary>
        internal static string Write(int rows, int cols, Func<int, int, IFormattable> cell, string format)
        {
            var text = new StringBuilder();
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    if (j > 0) text.Append(',');
                    text.Append(cell(i, j).ToString(format, null));
                }
                text.Append(Environment.NewLine);
            }
            return text.ToString();
        }
    }
}
