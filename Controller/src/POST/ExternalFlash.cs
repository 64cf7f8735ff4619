/*
 * Runs a power-on check of the external flash from the constructor. It draws a progress line and
 * asks the flash to verify its identification. On failure it beeps an error code, shows an error
 * message and powers the device off. On success it returns with the progress line still on screen.
 */
using Core.Hardware;
using Core.Text;
using Core.Utils;
using PixelColor = Core.Utils.DrawingUtils.PixelColor;
using GHI.OSHW.Hardware.LowLevel;
using System;

namespace Controller.POST
{
  public class ExternalFlash
  {
    public ExternalFlash()
    {
      DrawingUtils.DrawRectangle(0, 195, 400, 50, true, PixelColor.Black);
      SmallFont.DrawString(ref Display.Buffer, Phrases.Common.TESTING_INTERNAL_FLASH + "...", 5, 205);
      Display.Update(Display.Buffer);
      bool verified = Core.Hardware.ExternalFlash.VerifyIdentification();

      if (!verified)
      {
        DrawingUtils.DrawRectangle(25, 100, 45, 75, true, PixelColor.Black);
        DrawingUtils.DrawRectangle(105, 100, 210, 75, true, PixelColor.Black);

        // Copies the current display buffer to memory at a fixed address before the message is
        // drawn; the read after the message copies it back into the buffer.
        AddressSpace.Write(0x6000D0F2, Display.Buffer, 0, Display.Buffer.Length);

        Beeper.ErrorCode(Beeper.ERROR_SETTINGS_CORRUPT);

        Core.Screens.GenericMessage.DrawMultiline("ERROR!", "Flash Communication Failure", new string[] { "This instrument cannot communicate with on-board external", "flash memory required for operation.  This device will", "now shutdown." }, true);

        AddressSpace.Read(0x6000D0F2, Display.Buffer, 0, Display.Buffer.Length);

        Display.Off();
        AnalogVoltage.Disable();
        Core.Hardware.Device.PowerOff();
      }
    }
  }
}
