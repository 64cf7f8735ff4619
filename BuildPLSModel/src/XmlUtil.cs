/*
 * Reads one value from a small XML file by plain text search rather than XML parsing.
 */
using System;
using System.IO;
using System.Linq;

namespace BuildPLSModel
{
    public static class XmlUtil
    {
        public static string ReadValue(string aFile, string aPrefix, string aSuffix, string aDefaultValue)
        {
            var content = File.ReadAllText(aFile);

            if (content.Contains(aPrefix) && content.Contains(aSuffix))
            {
                // Returns the text between the first prefix and the last suffix, or aDefaultValue
                // when either tag is absent.
                int start = content.IndexOf(aPrefix) + (aPrefix.Length);
                int end = content.LastIndexOf(aSuffix);
                return content.Substring(start, end - start);
            }
            else
            {
                return aDefaultValue;
            }
        }
    }
}
