/*
 * Drives Device Setup screens from a calibrated card. Each test checks the settings a job stores,
 * the clock or GPS value the run reports, or pixels of a saved screen frame. Faked GPS fixes,
 * Wi-Fi networks and frame dumps are requested through environment variables set before the Device
 * is made.
 */
using System;
using Xunit;

namespace Firmware.Tests
{
  /// <summary>Device Setup jobs from the main menu (splash, Right: main menu, Right: Device Setup).</summary>
  public class DeviceSetupTests
  {
    static readonly string[] Setup = { "Right", "Right" };

    /// <summary>
    /// Puts Setup in front of the caller's keys, so every script here starts on the Device Setup
    /// menu; an empty call gives just the two Rights.
    /// </summary>
    static string[] Keys(params string[] keys)
    {
      string[] all = new string[Setup.Length + keys.Length];
      Setup.CopyTo(all, 0);
      keys.CopyTo(all, Setup.Length);
      return all;
    }

    [Fact]
    public void GpsReceiverOnAndStatusWithAFix()
    {
      // The first field is what Run.GpsLatitude must read back; the other fields are passed as
      // they stand.
      Environment.SetEnvironmentVariable("F75X_GPS", "-37.78,175.28,9,1");
      using (Device d = new Device())
      {
        // Without lines, Calibrated writes only the coefficient, so the boot skips the temperature
        // prompt.
        d.Calibrated();
        // GPS Receiver, GPS State, Enabled, save; View Status, back
        Run r = d.Boot(Keys("Right", "Right", "Up", "Right", "Down", "Right", "Left"));

        Assert.Equal("True", d.Stored("Device.GPS.Enabled"));
        Assert.Equal(-37.78f, r.GpsLatitude);
        Assert.Equal("UI.Menus.Setup.GPSReceiver.Menu", r.Menu);
      }
    }

    [Fact]
    public void UpdateTimeFromGpsWithTimeZoneOffset()
    {
      Environment.SetEnvironmentVariable("F75X_GPS", "-37.78,175.28,9,1");
      using (Device d = new Device())
      {
        d.Calibrated("Device.GPS.Enabled\tTrue");
        // GPS Receiver, Update Date\Time using GPS, Enabled, offset 0.0 -> 2.0, accept
        Run r = d.Boot(Keys("Right", "Down", "Down", "Right", "Up", "Right", "Up", "Up", "Right", "Right", "Right", "Right"));

        Assert.Equal("True", d.Stored("Device.GPS.SyncSystemClock"));
        Assert.Equal("2", d.Stored("Device.GPS.TimeZoneOffset"));
        // r.Clock is read right after the run while UtcNow is taken at the assert, so a two-minute
        // window around UTC plus the 2-hour offset covers the run's length.
        Assert.InRange((r.Clock - DateTime.UtcNow.AddHours(2)).TotalMinutes, -2, 2);
      }
    }

    [Fact]
    public void WirelessNetworkOn()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        Run r = d.Boot(Keys("Down", "Right", "Right", "Up", "Right"));

        Assert.Equal("True", d.Stored("Device.Wifi.Enabled"));
        Assert.Equal("UI.Menus.Setup.Wifi.Menu", r.Menu);
      }
    }

    [Fact]
    public void NetworkScanAndPassPhrase()
    {
      Environment.SetEnvironmentVariable("F75X_WIFI_NETWORKS", "Orchard=ab");
      using (Device d = new Device())
      {
        d.Calibrated("Device.Wifi.Enabled\tTrue");
        // Networks, Orchard, pass-phrase "ab", accept, then the "connected" message
        d.Boot(Keys("Down", "Right", "Down", "Right", "Right", "Up", "Right", "Up", "Up", "Up", "Right", "Right", "Right"));

        Assert.Equal("Orchard", d.Stored("Device.Wifi.SSID"));
        Assert.Equal("ab", d.Stored("Device.Wifi.NetworkKey"));
      }
    }

    [Fact]
    public void DateAndTimeSetsTheClock()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        int year = DateTime.Now.Year;
        // This is the year with its tens digit raised by one and 9 wrapping to 0: 2024 gives 2024
        // - 20 + 3*10 = 2034, and 2094 gives 2094 - 90 + 0 = 2004.
        int expected = year - (year / 10 % 10) * 10 + ((year / 10 % 10) + 1) % 10 * 10;
        // MMddyyyyHHmm: Up on the year's tens digit, then Right to the end
        Run r = d.Boot(Keys("Down", "Down", "Right", "Right", "Right", "Right", "Right", "Right", "Right", "Up",
          "Right", "Right", "Right", "Right", "Right", "Right"));

        Assert.Equal(expected, r.Clock.Year);
        Assert.Equal("UI.Menus.Setup.Menu", r.Menu);
      }
    }

    [Fact]
    public void DateAndTimeCursorSitsOnTheDigitBeingChanged()
    {
      // Makes the run also save frame-*.png files into Screens, which are read below.
      System.Environment.SetEnvironmentVariable("F75X_SCREEN_FRAMES", "1");
      using (Device d = new Device())
      {
        d.Calibrated();
        // MMddyyyyHHmm: Up on the day's tens digit, drawn at x 10 + 3 cells of 12 px (12/dd)
        d.Boot(Keys("Down", "Down", "Right", "Right", "Right", "Up"));
        // Removed once the run is over, as the variable is process-wide and would reach later
        // tests' runs.
        System.Environment.SetEnvironmentVariable("F75X_SCREEN_FRAMES", null);

        // the editor, before the three shutdown frames: the cursor's box starts at x 46
        string[] frames = System.IO.Directory.GetFiles(d.Screens, "frame-*.png");
        Array.Sort(frames);
        // After sorting by name, the fourth from last is taken as the editor's frame, ahead of the
        // three shutdown frames.
        using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(frames[frames.Length - 4]))
        {
          // The box starts at x 10 + 3 * 12 = 46. Pixel 45 lies just left of it and reads light;
          // pixel 57 is the cell's last column and reads dark.
          Assert.True(b.GetPixel(45, 84).R > 128);
          Assert.True(b.GetPixel(57, 84).R < 128);
        }
      }
    }

    [Fact]
    public void KeypadSoundsLoud()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        d.Boot(Keys("Down", "Down", "Down", "Right", "Down", "Right"));
        Assert.Equal("3", d.Stored("Device.Keypad.Sounds"));
      }
    }

    [Fact]
    public void NotificationSoundsOff()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        d.Boot(Keys("Down", "Down", "Down", "Down", "Right", "Up", "Right"));
        Assert.Equal("False", d.Stored("Device.Notifications.Sounds"));
      }
    }

    [Fact]
    public void BacklightIntensityMedium()
    {
      using (Device d = new Device())
      {
        d.Calibrated("Device.Backlight.Intensity\t3");
        d.Boot(Keys("Down", "Down", "Down", "Down", "Down", "Right", "Up", "Right"));
        Assert.Equal("2", d.Stored("Device.Backlight.Intensity"));
      }
    }

    [Fact]
    public void LanguageSpanishSwitchesThePhrasesAndIsKept()
    {
      using (Device d = new Device())
      {
        d.Calibrated();
        Run r = d.Boot(Keys("Down", "Down", "Down", "Down", "Down", "Down", "Right", "Down", "Right"));
        Assert.Equal("1", d.Stored("Device.Language"));
        Assert.Equal("Listo", r.Ready);

        // A boot with no keys still shows Listo, so the language came back from the card, not from
        // memory.
        Assert.Equal("Listo", d.Boot().Ready);
      }
    }
  }
}
