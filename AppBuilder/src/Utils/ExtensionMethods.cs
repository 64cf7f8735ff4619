/*
 * Two extension helpers: one turns a DataGridView's non-public DoubleBuffered property on or off
 * through reflection, the other renders an exception's public properties as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace AppBuilder.Utils
{
    public static class ExtensionMethods
    {
        public static void DoubleBuffered(this DataGridView dgv, bool setting)
        {
            Type dgvType = dgv.GetType();
            // Looked up with NonPublic on the runtime type because DoubleBuffered is protected on
            // the grid.
            PropertyInfo propertyInfo = dgvType.GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            propertyInfo.SetValue(dgv, setting, null);
        }

        public static string GetExceptionDetails(this Exception exception)
        {
            PropertyInfo[] properties = exception.GetType().GetProperties();
            // Builds one "Name = Value" line per public property, showing null values as empty; a
            // getter that throws is not caught here.
            IEnumerable<string> fields = properties
                .Select(property => new
                {
                    Name = property.Name,
                    Value = property.GetValue(exception, null)
                })
                .Select(x => string.Format("{0} = {1}", x.Name, x.Value != null ? x.Value.ToString() : string.Empty));
            return string.Join("\n", fields);
        }
    }
}
