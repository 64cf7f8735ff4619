using System;
using System.Collections.Generic;
using System.Linq;

namespace BuildANNModel
{
    static class Extensions
    {
        /// <summary>
        /// Joins the items of a sequence with the given separator, formatting each
        /// item with the given format string ("{0}" when it is empty).
        /// The item is passed to the format as argument 0 and, converted to a double,
        /// as argument 1.
        /// </summary>
        public static string JoinFormat<T>(this IEnumerable<T> list, string separator, string formatString) 
        {
            formatString = string.IsNullOrWhiteSpace(formatString) ? "{0}": formatString;
            return string.Join(separator, list.Select(item => string.Format(formatString, item, Convert.ToDouble(item))));
        }
    }
}
