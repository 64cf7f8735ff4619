using System;
using Core.Hardware;

namespace Core.Utils
{
  /// <summary>
  /// Drawing into Display.Buffer: 1 bit a pixel, 50 bytes a row, leftmost pixel in the high bit,
  /// a set bit white. Gray is a checkerboard of black and white pixels.
  /// </summary>
  public class DrawingUtils
  {
    public enum PixelColor
    {
      White,
      Black,
      Gray,
      Blue
    }

    /// <summary>Sets one pixel (aVisible false sets it to white); off-screen pixels are ignored.</summary>
    public static void SetPixel(int aX, int aY, bool aVisible, PixelColor aColor)
    {
      Plot(Display.Buffer, aX, aY, !aVisible || aColor == PixelColor.White || (aColor == PixelColor.Gray && ((aX + aY) & 1) == 0));
    }

    internal static void Plot(byte[] aBuffer, int aX, int aY, bool aWhite)
    {
      if (aX < 0 || aY < 0 || aX >= Display.Width || aY >= Display.Height)
        return;

      int i = Display.GetScreenBufferIndex(aX, aY);
      byte mask = (byte)(0x80 >> (aX & 7));
      if (aWhite)
        aBuffer[i] |= mask;
      else
        aBuffer[i] &= (byte)~mask;
    }

    public static void DrawRectangle(int aX, int aY, int aWidth, int aHeight, bool aFilled)
    {
      DrawRectangle(aX, aY, aWidth, aHeight, aFilled, PixelColor.White);
    }

    public static void DrawRectangle(int aX, int aY, int aWidth, int aHeight, bool aFilled, PixelColor aColor)
    {
      for (int y = aY; y < aY + aHeight; y++)
      {
        for (int x = aX; x < aX + aWidth; x++)
        {
          if (aFilled || y == aY || y == aY + aHeight - 1 || x == aX || x == aX + aWidth - 1)
            SetPixel(x, y, true, aColor);
        }
      }
    }

    /// <summary>Clears the buffer to white.</summary>
    public static void ClearScreenBuffer()
    {
      ClearScreenBuffer(false);
    }

    /// <summary>Clears the buffer to black (aDark) or white.</summary>
    public static void ClearScreenBuffer(bool aDark)
    {
      byte value = aDark ? (byte)Display.Colours.BLACK : (byte)Display.Colours.WHITE;
      for (int i = 0; i < Display.Buffer.Length; i++)
        Display.Buffer[i] = value;
    }

    /// <summary>Clears the buffer pixel by pixel (used at boot to fill the screen copies in memory).</summary>
    public static void ClearScreenBufferSlow(bool aDark)
    {
      for (int y = 0; y < Display.Height; y++)
        for (int x = 0; x < Display.Width; x++)
          SetPixel(x, y, true, aDark ? PixelColor.Black : PixelColor.White);
    }

    /// <summary>Inverts the buffer's rows aY .. aY + aHeight - 1 (without updating the screen).</summary>
    public static void InvertLines(int aY, int aHeight)
    {
      for (int y = Math.Max(0, aY); y < Math.Min(Display.Height, aY + aHeight); y++)
        for (int i = Display.GetScreenBufferIndex(0, y); i <= Display.GetScreenBufferIndex(Display.Width - 1, y); i++)
          Display.Buffer[i] ^= 0xFF;
    }

    public static void DrawVerticalScrollbar(float aTotal, float aCurrent)
    {
      DrawVerticalScrollbar(aTotal, aCurrent, false);
    }

    /// <summary>A bar down the right edge whose thumb shows aCurrent (1-based) of aTotal.</summary>
    public static void DrawVerticalScrollbar(float aTotal, float aCurrent, bool aUpdateDisplay)
    {
      int x = Display.Width - 10;
      DrawRectangle(x, 0, 10, Display.Height, true, PixelColor.White);
      DrawRectangle(x, 0, 10, Display.Height, false, PixelColor.Black);
      if (aTotal >= 1)
      {
        int thumb = Math.Max(8, (int)(Display.Height / aTotal));
        int y = (int)((Display.Height - thumb) * (Math.Min(Math.Max(aCurrent, 1), aTotal) - 1) / Math.Max(1, aTotal - 1));
        DrawRectangle(x + 2, y + 2, 6, thumb - 4, true, PixelColor.Black);
      }
      if (aUpdateDisplay)
        Display.Update(Display.Buffer);
    }

    public static void DrawBattery()
    {
      DrawBattery(true);
    }

    /// <summary>Draws the battery gauge top right; aReadBattery measures it first, else the last reading is shown.</summary>
    public static void DrawBattery(bool aReadBattery)
    {
      double capacity = aReadBattery ? Battery.Update() : Battery.Capacity;
      DrawRectangle(322, 4, 76, 16, true, PixelColor.White);
      DrawRectangle(325, 6, 22, 12, false, PixelColor.Black);
      DrawRectangle(347, 9, 2, 6, true, PixelColor.Black);
      int width = Math.Max(1, Math.Min(18, (int)(18 * capacity / 100)));
      DrawRectangle(327, 8, width, 8, true, PixelColor.Black);
      TinyFont.DrawString(ref Display.Buffer, (int)Math.Min(99, capacity) + "%", 355, 5, true);
    }
  }

  /// <summary>The name the device apps use for DrawingUtils.</summary>
  public class Drawing : DrawingUtils
  {
  }
}
