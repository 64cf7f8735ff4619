using System;
using System.Globalization;
using System.Text;

namespace Core.Utils
{
  public static class StringUtils
  {
    /// <summary>The value with exactly aDecimals decimals, e.g. Format(2.5, 3) is "2.500".</summary>
    public static string Format(double aValue, int aDecimals)
    {
      return aValue.ToString("F" + aDecimals, CultureInfo.InvariantCulture);
    }

    /// <summary>Left-pads the number with zeros to aLength digits, e.g. ZeroPadString(7, 3) is "007".</summary>
    public static string ZeroPadString(int aValue, int aLength)
    {
      return aValue.ToString(CultureInfo.InvariantCulture).PadLeft(aLength, '0');
    }

    public static string Replace(string aText, string aFind, string aReplace)
    {
      return aFind.Length == 0 ? aText : aText.Replace(aFind, aReplace);
    }

    /// <summary>The digits of the text in order, e.g. "Fruit012" gives "012".</summary>
    public static string GetNumericCharacters(string aText)
    {
      StringBuilder sb = new StringBuilder();
      foreach (char c in aText)
        if (c >= '0' && c <= '9')
          sb.Append(c);
      return sb.ToString();
    }

    /// <summary>Splits text into lines of at most 60 characters, breaking at spaces where it can.</summary>
    public static string[] WrapLines(string aText)
    {
      const int max = 60;
      System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
      foreach (string para in aText.Replace("\r", "").Split('\n'))
      {
        string rest = para;
        while (rest.Length > max)
        {
          int cut = rest.LastIndexOf(' ', max);
          if (cut <= 0) cut = max;
          lines.Add(rest.Substring(0, cut));
          rest = rest.Substring(cut).TrimStart();
        }
        lines.Add(rest);
      }
      return lines.ToArray();
    }

    static readonly string[] hex = BuildHex();

    static string[] BuildHex()
    {
      string[] h = new string[256];
      for (int i = 0; i < 256; i++)
        h[i] = i.ToString("X2");
      return h;
    }

    /// <summary>Upper-case hex, two digits a byte.</summary>
    public static string ByteArrayToHexViaLookup(byte[] aBytes)
    {
      StringBuilder sb = new StringBuilder(aBytes.Length * 2);
      foreach (byte b in aBytes)
        sb.Append(hex[b]);
      return sb.ToString();
    }
  }
}
