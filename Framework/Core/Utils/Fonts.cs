/*
 * Renders text with fixed-width bitmap fonts into a 1-bit screen buffer. FontData decodes its
 * packed glyph bitmap from base64 once, then DrawString finds each character by its index in
 * FontTables.Chars and plots every pixel of its cell through DrawingUtils.Plot, which drops
 * off-screen pixels. SmallFont, LargeFont and TinyFont each wrap one shared FontData from
 * FontTables, drawing into a given buffer or Display.Buffer. FontUtils picks one of those fonts by
 * FontSize and shortens strings with "..." to fit a pixel width.
 */
using System;
using Core.Hardware;

namespace Core.Utils
{
  /// <summary>
  /// A fixed-width bitmap font (glyphs from FontTables). Characters it lacks are drawn as blanks.
  /// </summary>
  public class FontData
  {
    public readonly int Width;
    public readonly int Height;
    readonly byte[] glyphs;
    readonly int rowBytes;

    public FontData(int aWidth, int aHeight, string aGlyphs)
    {
      Width = aWidth;
      Height = aHeight;
      glyphs = Convert.FromBase64String(aGlyphs);
      // Each glyph row is padded to whole bytes, e.g. a width of 10 takes 2 bytes a row.
      rowBytes = (aWidth + 7) / 8;
    }

    /// <summary>
    /// Draws s with its top left at (x, y), each character cell filled: black text on white when
    /// aBlackOnWhite, white on black otherwise.
    /// </summary>
    public void DrawString(byte[] aBuffer, string s, int x, int y, bool aBlackOnWhite)
    {
      if (s == null)
        return;

      foreach (char c in s)
      {
        // Drawing stops once a cell would start past the right edge; a cell only partly on screen
        // is clipped pixel by pixel.
        if (x >= Display.Width)
          break;
        int g = FontTables.Chars.IndexOf(c);
        for (int row = 0; row < Height; row++)
        {
          for (int col = 0; col < Width; col++)
          {
            // Glyph g takes Height * rowBytes bytes; e.g. with Width 6 and Height 8, glyph 3, row
            // 2, col 5 is byte (3 * 8 + 2) * 1 = 26, bit mask 0x04.
            bool on = g >= 0 && (glyphs[(g * Height + row) * rowBytes + col / 8] & (0x80 >> (col & 7))) != 0;
            // Plot takes "white", so a set glyph bit draws black when aBlackOnWhite and white
            // otherwise; the wrappers without that flag draw white on black.
            DrawingUtils.Plot(aBuffer, x + col, y + row, on != aBlackOnWhite);
          }
        }
        x += Width;
      }
    }

    public int MeasureString(string s)
    {
      return s == null ? 0 : s.Length * Width;
    }

    public int[] MeasureChar(char c)
    {
      return new int[] { Width, Height };
    }
  }

  public class SmallFont
  {
    public static FontData GetFont() { return FontTables.Small; }
    public static void DrawString(ref byte[] aBuffer, string s, int x, int y) { FontTables.Small.DrawString(aBuffer, s, x, y, false); }
    public static void DrawString(ref byte[] aBuffer, string s, int x, int y, bool aBlackOnWhite) { FontTables.Small.DrawString(aBuffer, s, x, y, aBlackOnWhite); }
    public static void DrawString(string s, int x, int y, bool aBlackOnWhite) { FontTables.Small.DrawString(Display.Buffer, s, x, y, aBlackOnWhite); }
    /// <summary>
    /// When aRightAligned, x is the right edge: 5 characters of a 6-pixel font at x 100 start at
    /// 70.
    /// </summary>
    public static void DrawString(string s, int x, int y, bool aBlackOnWhite, bool aRightAligned) { FontTables.Small.DrawString(Display.Buffer, s, aRightAligned ? x - FontTables.Small.MeasureString(s) : x, y, aBlackOnWhite); }
    public static int[] MeasureChar(char c) { return FontTables.Small.MeasureChar(c); }
  }

  public class LargeFont
  {
    public static FontData GetFont() { return FontTables.Large; }
    public static void DrawString(ref byte[] aBuffer, string s, int x, int y) { FontTables.Large.DrawString(aBuffer, s, x, y, false); }
    public static void DrawString(ref byte[] aBuffer, string s, int x, int y, bool aBlackOnWhite) { FontTables.Large.DrawString(aBuffer, s, x, y, aBlackOnWhite); }
    public static void DrawString(string s, int x, int y, bool aBlackOnWhite) { FontTables.Large.DrawString(Display.Buffer, s, x, y, aBlackOnWhite); }
    public static void DrawString(string s, int x, int y, bool aBlackOnWhite, bool aRightAligned) { FontTables.Large.DrawString(Display.Buffer, s, aRightAligned ? x - FontTables.Large.MeasureString(s) : x, y, aBlackOnWhite); }
    public static int[] MeasureChar(char c) { return FontTables.Large.MeasureChar(c); }
  }

  public class TinyFont
  {
    public static FontData GetFont() { return FontTables.Tiny; }
    public static void DrawString(ref byte[] aBuffer, string s, int x, int y) { FontTables.Tiny.DrawString(aBuffer, s, x, y, false); }
    public static void DrawString(ref byte[] aBuffer, string s, int x, int y, bool aBlackOnWhite) { FontTables.Tiny.DrawString(aBuffer, s, x, y, aBlackOnWhite); }
    public static void DrawString(string s, int x, int y, bool aBlackOnWhite) { FontTables.Tiny.DrawString(Display.Buffer, s, x, y, aBlackOnWhite); }
    public static void DrawString(string s, int x, int y, bool aBlackOnWhite, bool aRightAligned) { FontTables.Tiny.DrawString(Display.Buffer, s, aRightAligned ? x - FontTables.Tiny.MeasureString(s) : x, y, aBlackOnWhite); }
    public static int[] MeasureChar(char c) { return FontTables.Tiny.MeasureChar(c); }
  }

  public class FontUtils
  {
    /// <summary>Medium and Normal are the small font.</summary>
    public enum FontSize
    {
      Tiny,
      Small,
      Medium,
      Normal,
      Large
    }

    static FontData Get(FontSize aSize)
    {
      return aSize == FontSize.Tiny ? FontTables.Tiny : aSize == FontSize.Large ? FontTables.Large : FontTables.Small;
    }

    public static int MeasureString(FontSize aSize, string s)
    {
      return Get(aSize).MeasureString(s);
    }

    public static int[] MeasureChar(FontSize aSize, char c)
    {
      return Get(aSize).MeasureChar(c);
    }

    /// <summary>Cuts s from the end, adding "...", until it fits aMaxWidth pixels.</summary>
    public static string AddEllipseToEndOfString(FontSize aSize, string s, int aMaxWidth)
    {
      if (MeasureString(aSize, s) <= aMaxWidth)
        return s;
      int n = s.Length;
      // Drops one character at a time; with 6-pixel cells and aMaxWidth 30, "ABCDEFG" becomes
      // "AB...". If even "..." is too wide, n reaches 0 and "..." alone is returned.
      while (n > 0 && MeasureString(aSize, s.Substring(0, n) + "...") > aMaxWidth)
        n--;
      return s.Substring(0, n) + "...";
    }

    /// <summary>Cuts s from the start, adding "...", until it fits aMaxWidth pixels.</summary>
    public static string AddEllipseToBeginningOfString(FontSize aSize, string s, int aMaxWidth)
    {
      if (MeasureString(aSize, s) <= aMaxWidth)
        return s;
      int n = s.Length;
      // Keeps the last n characters, so the end of a path stays visible.
      while (n > 0 && MeasureString(aSize, "..." + s.Substring(s.Length - n)) > aMaxWidth)
        n--;
      return "..." + s.Substring(s.Length - n);
    }
  }
}
