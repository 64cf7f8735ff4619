/*
 * Draws the ready screen by copying a full buffer's worth of bytes from the fixed address
 * 0x60000000 into the display buffer. It then overlays two button hints in black boxes, a large
 * ready caption, and the version and serial number along the bottom. Last it draws the battery
 * indicator and updates the display. Environment.ShutingDown is checked before and after the copy
 * and again before the battery draw, and any of these returns early without updating the screen.
 */
using Core;
using Core.Hardware;
using Core.Utils;
using static Core.Text.Phrases;
using Microsoft.SPOT;
using GHI.OSHW.Hardware;

namespace Core.Screens {
    public class Splash {

        public void Draw(bool aDisplay, bool aDrawBattery) {
        
            if (Environment.ShutingDown) return;
			// The read overwrites the entire buffer, so no separate clear is needed before the
			// overlays.
			GHI.OSHW.Hardware.LowLevel.AddressSpace.Read(0x60000000u, Hardware.Display.Buffer, 0, Hardware.Display.Buffer.Length);
			if (Environment.ShutingDown) return;

            DrawingUtils.DrawRectangle(25,100, 45,75, true, DrawingUtils.PixelColor.Black);
            DrawingUtils.DrawRectangle(105,100, 210,75, true, DrawingUtils.PixelColor.Black);

            // Each hint's prefix starts at x 10 and its suffix at x 108; the rows at y 108 and y
            // 153 line up with the two black rectangles drawn above.
            SmallFont.DrawString(ref Hardware.Display.Buffer, Core.Text.Phrases.Common.SPLASH_BUTTON_1_PREFIX, 10,  108, false);
            SmallFont.DrawString(ref Hardware.Display.Buffer, Core.Text.Phrases.Common.SPLASH_BUTTON_1_SUFFIX, 108, 108, false);

            SmallFont.DrawString(ref Hardware.Display.Buffer, Core.Text.Phrases.Common.SPLASH_BUTTON_2_PREFIX, 10,  153, false);
            SmallFont.DrawString(ref Hardware.Display.Buffer, Core.Text.Phrases.Common.SPLASH_BUTTON_2_SUFFIX, 108, 153, false);

            LargeFont.DrawString(ref Hardware.Display.Buffer, Core.Text.Phrases.Common.READY, 5, 5, false);
            
            TinyFont.DrawString(ref Hardware.Display.Buffer, Environment.Version, 280, 220, false);
			TinyFont.DrawString(ref Hardware.Display.Buffer, "S/N: " + Core.Hardware.Device.SerialNumber, 10, 220, false);
 			
            if (Environment.ShutingDown) return;
			DrawingUtils.DrawBattery(true);
			Hardware.Display.Update(Hardware.Display.Buffer);
        }

        public void Draw() {
            Draw(true, true);
        }
    }
}
