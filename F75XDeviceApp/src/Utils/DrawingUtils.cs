/*
 * Drawing helpers: a clamped progress fill, and a top-right battery gauge whose reading is cached
 * through a static timestamp.
 */
using System;
using Core.Utils;
using Core.Hardware;

namespace F75XDeviceApp.Utils
{
    static class DrawingUtils
    {
        private static long lastBatteryCheck = 0;

        public static void DrawProgressRect(int aX, int aY, int aWidth, int aHeight, float aProgress, Core.Utils.DrawingUtils.PixelColor aColor)
        {
            // Width is aWidth × aProgress clamped to 1..aWidth: for a width of 200, progress 0.3
            // gives 60, 1.5 gives 200 and 0 gives 1.
            Core.Utils.DrawingUtils.DrawRectangle(aX, aY, (int)Math.Max(1, Math.Min(aWidth, aWidth * aProgress)), aHeight, true, aColor);
        }

        public static void DrawBattery(bool aUpdateDisplay, bool aUpdateBattery)
        {
            double lBatt;
            if (aUpdateBattery)
            {
                // Rereads on the first call or after more than one whole minute; integer division
                // makes 90 seconds count as 1, so the cached Capacity is used then.
                if (lastBatteryCheck == 0 || ((DateTime.Now.Ticks - lastBatteryCheck) / TimeSpan.TicksPerMinute) > 1)
                {
                    lBatt = Battery.Update();
                    lastBatteryCheck = DateTime.Now.Ticks;
                }
                else
                {
                    lBatt = Battery.Capacity;
                }
            }
            else
            {
                lBatt = Battery.Capacity;
            }
            Core.Utils.DrawingUtils.DrawRectangle(325, 6, 22, 12, false, Core.Utils.DrawingUtils.PixelColor.Black);
            Core.Utils.DrawingUtils.DrawRectangle(325, 6, 22, 12, false, Core.Utils.DrawingUtils.PixelColor.Black);
            Core.Utils.DrawingUtils.DrawRectangle(327, 8, 18, 8, true, Core.Utils.DrawingUtils.PixelColor.White);
            int iUp = 18;
            int iDown = 1;
            // Maps 0–100 % onto 1–18 pixels plus 1: 50 % gives 1 + (int)(1 + 0.17 × 50) = 10, and
            // 100 % gives 19.
            int lWidth = 1 + Math.Max(Math.Min((int)(iDown + ((iUp - iDown) / (float)100) * lBatt), 100), 1);
            Core.Utils.DrawingUtils.DrawRectangle(327, 8, lWidth, 8, true, Core.Utils.DrawingUtils.PixelColor.Black);
            Core.Utils.DrawingUtils.DrawRectangle(347, 8, 2, 8, false, Core.Utils.DrawingUtils.PixelColor.Black);
            // The label is capped at 99, so it stays two digits.
            if (lBatt >= 100)
            {
                lBatt = 99;
            }
            TinyFont.DrawString(ref Display.Buffer, ((int)lBatt) + "%", 355, 5);
            if (aUpdateDisplay == true)
            {
                Display.Update(Display.Buffer);
            }
        }
    }
}
