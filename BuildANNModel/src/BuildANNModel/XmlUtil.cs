/*
 * Returns the text between the first aPrefix and the last aSuffix in a file, or aDefaultValue when
 * either marker is missing. Repeated tags make the result span all of them.
 */
using System;
using System.IO;

namespace BuildANNModel
{
    public static class XmlUtil
    {
        public static string ReadValue(string aFile, string aPrefix, string aSuffix, string aDefaultValue)
        {
            string text = File.ReadAllText(aFile);

            if (text.Contains(aPrefix) && text.Contains(aSuffix))
            {
                int start = text.IndexOf(aPrefix) + aPrefix.Length;
                int end = text.LastIndexOf(aSuffix);
                return text.Substring(start, end - start);
            }
            else
            {
                return aDefaultValue;
            }
        }
    }
}
