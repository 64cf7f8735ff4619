/*
 * Draws a low-battery screen into the shared display buffer, then sends the buffer to the panel.
 * The picture is a double outline, a filled nub that starts at its right edge (91 + 208 = 299), a
 * filled block inside its left end, and a caption chosen by aCritical.
 */
using System;
using Core.Text;
using Core.Utils;


using Microsoft.SPOT;

namespace Core.Screens
{
    public class BatteryLow
    {
        public void Draw(bool aCritical)
        {
            Core.Utils.DrawingUtils.ClearScreenBuffer(true);

            //1
            Core.Utils.DrawingUtils.DrawRectangle(
                91, 62, 208, 73, false, DrawingUtils.PixelColor.White);
            
            // Sits one pixel inside the first outline on each side, which makes the border two
            // pixels thick.
            Core.Utils.DrawingUtils.DrawRectangle(
                92, 63, 206, 71, false, DrawingUtils.PixelColor.White);

            //2
            Core.Utils.DrawingUtils.DrawRectangle(
                299, 74, 10, 48, true, DrawingUtils.PixelColor.White);

            //3
            Core.Utils.DrawingUtils.DrawRectangle(95, 66, 16, 65,
                true, DrawingUtils.PixelColor.White);

            if (aCritical)
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer, Phrases.Common.SHUTTING_DOWN, 117, 170, false);
            else
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer, Phrases.Common.BATTERY_LOW, 130, 170, false);

            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
        }
    }
}
