/*
 * Tests main RAM at power-on by writing display-buffer bytes to address 0x60000000, reading them
 * back and comparing. A mismatch or any exception beeps an SRAM error and powers the device off.
 */
using Core.Hardware;
using Core.Utils;
using GHI.OSHW.Hardware.LowLevel;
using System;

namespace Controller.POST
{
  public class SRAM
  {
    public SRAM()
    {
      // test main ram
      bool ramIsOk = false;

      try
      {
        // The clone lets the read-back overwrite data while Display.Buffer keeps the original
        // bytes for the comparison.
        byte[] data = (byte[])Display.Buffer.Clone();
        AddressSpace.Write(0x60000000, data, 0, Display.Buffer.Length);
        AddressSpace.Read(0x60000000, data, 0, Display.Buffer.Length);

        ramIsOk = BitUtils.CompareBytes(data, Display.Buffer);
      }
      catch { }

      if (!ramIsOk)
      {
        Beeper.ErrorCode(Beeper.ERROR_INIT_SRAM);
        Display.Off();
        AnalogVoltage.Disable();
        Core.Hardware.Device.PowerOff();
      }
    }
  }
}
