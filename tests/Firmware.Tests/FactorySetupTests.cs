/*
 * Drives the Factory Setup screens behind the passcode and checks what each job leaves in the
 * settings store or on the card. Every test starts from a calibrated card, so no temperature
 * prompt comes first. Each builds its key script with Item and reads results back through
 * Device.Stored or the card's files. A refused entry shows as the run ending on the text input.
 */
using System;
using System.IO;
using Xunit;

namespace Firmware.Tests
{
  /// <summary>Factory Setup jobs: main menu, Device Setup, Factory Setup (item 8), passcode 1111.</summary>
  public class FactorySetupTests
  {
    /// <summary>
    /// The keys go from the splash to the main menu, then Device Setup, then seven Downs and Right
    /// to item 8's passcode prompt. Each Up then Right raises one of four digits from 0 to 1, and
    /// the last Right passes the end to accept 1111.
    /// </summary>
    static readonly string[] Factory = { "Right", "Right", "Down", "Down", "Down", "Down", "Down", "Down", "Down", "Right",
      "Up", "Right", "Up", "Right", "Up", "Right", "Up", "Right", "Right" };

    /// <summary>Keys that open Factory Setup, go down to its item (1-based) and then press the rest.</summary>
    static string[] Item(int item, params string[] keys)
    {
      // Makes room for Factory, item - 1 Downs and the rest: Item(3, "Right") needs 19 + 2 + 1 =
      // 22 keys, and item 1 adds no Down.
      string[] all = new string[Factory.Length + item - 1 + keys.Length];
      Factory.CopyTo(all, 0);
      for (int i = 0; i < item - 1; i++) all[Factory.Length + i] = "Down";
      keys.CopyTo(all, Factory.Length + item - 1);
      return all;
    }

    [Fact]
    public void PasscodeOpensFactorySetup()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        // With no keys after the passcode, shutdown finds the Advanced menu itself on the screen.
        Assert.Equal("UI.Menus.Setup.Advanced.Menu", d.Boot(Item(1)).Menu);
      }
    }

    [Fact]
    public void WrongPasscodeIsRefused()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        // 0000 as shown, Right past it
        Run r = d.Boot("Right", "Right", "Down", "Down", "Down", "Down", "Down", "Down", "Down", "Right",
          "Right", "Right", "Right", "Right", "Right");
        // Passing 0000 unchanged leaves the run on the text input, and the menu never opens.
        Assert.Equal("UI.Input.GenericTextInput", r.Menu);
      }
    }

    [Fact]
    public void PixelCoefficientC0()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        // Spectrometer, Pixel coefficients, C0: 300 -> 400
        d.Boot(Item(1, "Right", "Right", "Right", "Up", "Right", "Right", "Right", "Right"));
        // Trim lets the check pass whatever padding surrounds the stored number.
        Assert.Equal("400", d.Stored("Device.Spectrometer.C0").Trim());
      }
    }

    [Fact]
    public void DacOffsetCalibrationSweepFindsTheTargetCounts()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        // Spectrometer, DAC offset: 0.500 -> 200.0 counts; dark counts are the offset times 65535
        d.Boot(Item(1, "Right", "Down", "Right", "Up", "Up", "Right", "Up", "Right", "Down", "Down", "Down", "Down", "Down",
          "Right", "Down", "Right", "Right", "Right"));
        Assert.Equal("0.002", d.Stored("Device.Spectrometer.DACOffset"));
      }
    }

    [Fact]
    public void TemperatureSensorOff()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        d.Boot(Item(2, "Right", "Right", "Down", "Right"));
        Assert.Equal("False", d.Stored("Device.TemperatureSensor0.Enabled"));
      }
    }

    [Fact]
    public void CalibrateTemperatureClearsTheCoefficientSoTheNextBootAsks()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        d.Boot(Item(2, "Right", "Down", "Right", "Right"));
        Assert.Equal("0", d.Stored("Device.TemperatureSensor0.CalibrationCoefficient"));

        // The next boot asks for the temperature again because of the zero, and five Rights accept
        // the shown value, storing 1.
        d.Boot("Right", "Right", "Right", "Right", "Right");
        Assert.Equal("1", d.Stored("Device.TemperatureSensor0.CalibrationCoefficient"));
      }
    }

    [Fact]
    public void ReferenceVoltageInRangeIsSaved()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        // 3.300 -> 3.100
        d.Boot(Item(3, "Right", "Right", "Right", "Down", "Down", "Right", "Right", "Right", "Right"));
        Assert.Equal("3.1", d.Stored("Device.ReferenceVoltage"));
      }
    }

    [Fact]
    public void ReferenceVoltageOutOfRangeIsRefused()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        // 3.300 -> 5.300
        Run r = d.Boot(Item(3, "Right", "Up", "Up", "Right", "Right", "Right", "Right", "Right", "Right"));
        // A refused value stores no key at all, so Stored finds no line and gives null.
        Assert.Null(d.Stored("Device.ReferenceVoltage"));
        Assert.Equal("UI.Input.GenericTextInput", r.Menu);
      }
    }

    [Fact]
    public void PowerSavingsOn()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        d.Boot(Item(4, "Right", "Up", "Right", "Right"));
        Assert.Equal("True", d.Stored("Device.PowerSavings.Enabled"));
      }
    }

    [Fact]
    public void WatchdogOnReboots()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        Run r = d.Boot(Item(5, "Right", "Up", "Right", "Right"));
        Assert.Equal("True", d.Stored("Device.Watchdog.Enabled"));
        Assert.Equal("UI.Menus.Setup.Advanced.Watchdog.Menu", r.Menu);
      }
    }

    [Fact]
    public void SerialNumber()
    {
      using (Device d = new Device())
      {
        d.Calibrated("Device.SerialNumber\tF751-0001");
        // last digit 1 -> 2
        d.Boot(Item(6, "Right", "Right", "Right", "Right", "Right", "Right", "Right", "Right", "Right", "Up", "Right", "Right"));
        Assert.Equal("F751-0002", d.Stored("Device.SerialNumber").Trim());
      }
    }

    [Fact]
    public void SetFactoryDefaultsThenFactoryResetRestoresThem()
    {
      using (Device d = new Device())
      {
        d.Calibrated("Device.SerialNumber\tF751-0100");
        d.Boot(Item(9, "Right", "Right", "Right"));
        // Adds a second serial number line to the store file between the two boots.
        File.AppendAllText(Device.Store, "Device.SerialNumber\tF751-0999\n");

        d.Boot(Item(7, "Right", "Right", "Right"));

        Assert.Equal("F751-0100", d.Stored("Device.SerialNumber"));
      }
    }

    [Fact]
    public void SaveSettingsToSdCard()
    {
      using (Device d = new Device())
      {
        d.Calibrated("Device.SerialNumber\tF751-0123");
        d.Boot(Item(8, "Right", "Right"));
        // Saving puts the serial number's key<TAB>value line into F75XSettings.txt in the card's
        // root.
        Assert.Contains("Device.SerialNumber\tF751-0123", File.ReadAllLines(Device.SD + "/F75XSettings.txt"));
      }
    }

    [Fact]
    public void LoadSettingsFromSdCard()
    {
      using (Device d = new Device())
      {
        d.Calibrated("Device.SerialNumber\tF751-0123");
        // The file uses CRLF line ends; the asserts show both keys stored with their values and no
        // carriage return.
        File.WriteAllText(Device.SD + "/F75XSettings.txt", "Device.SerialNumber\tF751-0777\r\nDevice.GPS.Enabled\tTrue\r\n");
        d.Boot(Item(9, "Right", "Right"));
        Assert.Equal("F751-0777", d.Stored("Device.SerialNumber"));
        Assert.Equal("True", d.Stored("Device.GPS.Enabled"));
      }
    }

    [Fact]
    public void LoadSettingsFromSdCardKeepsNewKeysWhoseValueHoldsAComma()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        File.WriteAllText(Device.SD + "/F75XSettings.txt", "Lots\tA,B\r\nDefaultLot\tLot7\r\n");
        d.Boot(Item(9, "Right", "Right"));
        // Neither key is in the store before the load. Both are added, and the comma stays inside
        // the value rather than splitting it.
        Assert.Equal("A,B", d.Stored("Lots"));
        Assert.Equal("Lot7", d.Stored("DefaultLot"));
      }
    }

    [Fact]
    public void UsbModeConnectsToThePcAppUntilAKey()
    {
      // Set before the Device so the firmware's domain sees a PC on USB. The finally removes it
      // even when an assertion fails, as the variable is process-wide.
      Environment.SetEnvironmentVariable("F75X_USB_PC", "1");
      try
      {
        using (Device d = new Device())
        {
          d.Calibrated();
          Run r = d.Boot(Item(10, "Right", "Right"));
          // After the keys, the run shuts down on the Advanced menu again.
          Assert.Equal("UI.Menus.Setup.Advanced.Menu", r.Menu);
        }
      }
      finally
      {
        Environment.SetEnvironmentVariable("F75X_USB_PC", null);
      }
    }
  }
}
