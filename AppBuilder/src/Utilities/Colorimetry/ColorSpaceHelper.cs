using System.Drawing;

namespace AppBuilder.Utilities.Colorimetry
{
	public static class ColorSpaceHelper
	{
		/// <summary>
		/// Red, green and blue as six hex digits with a leading '#', e.g. "#FF8000".
		/// </summary>
		public static string RGBToHex(Color aColor)
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}", aColor.R, aColor.G, aColor.B);
		}

		/// <summary>
		/// Reads six hex digits, with or without a leading '#'.
		/// </summary>
		public static Color HexToColor(string aHex)
		{
			return ColorTranslator.FromHtml(aHex.Trim().StartsWith("#") ? aHex.Trim() : "#" + aHex.Trim());
		}
	}
}
