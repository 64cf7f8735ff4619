/*
 * Tests the static Settings store: values written under dotted keys are saved as key-tab-value
 * lines in a file, loaded back, and read with a default that takes over when the stored value is
 * missing, out of range or too long.
 */
using System.IO;
using Core.Utils;
using Xunit;

namespace Firmware.Tests
{
  public class SettingsTests
  {
    [Fact]
    public void SavedSettingsLoadBackAsKeyTabValueLines()
    {
      // Settings is static and shared, so its file path is pointed at a temp file and restored in
      // the finally block, leaving the usual path as it was for other tests.
      string saved = Settings.FilePath;
      Settings.FilePath = Path.GetTempFileName();
      try
      {
        // Emptying Keys and Values first means only the three entries written here are saved.
        Settings.Keys = new string[0];
        Settings.Values = new string[0];
        Settings.Write("Device.ReferenceVoltage", 3.1f);
        Settings.Write("Device.GPS.Enabled", true);
        Settings.Write("Device.SerialNumber", "F751-0042");
        Settings.Save();
        Assert.Contains("Device.SerialNumber\tF751-0042", File.ReadAllLines(Settings.FilePath));

        // Clearing again before Load means the asserts below can only pass on values parsed back
        // from the file.
        Settings.Keys = new string[0];
        Settings.Values = new string[0];
        Settings.Load();

        // The range 2 to 4 and the 32-character limit both admit the saved values, so the stored
        // ones come back instead of the defaults.
        Assert.Equal(3.1f, Settings.Read("Device.ReferenceVoltage", 3.3f, 2f, 4f));
        Assert.True(Settings.Read("Device.GPS.Enabled", false));
        Assert.Equal("F751-0042", Settings.Read("Device.SerialNumber", "", 32));
      }
      finally
      {
        File.Delete(Settings.FilePath);
        Settings.FilePath = saved;
      }
    }

    [Fact]
    public void ReadGivesTheDefaultForMissingOutOfRangeOrTooLongValues()
    {
      Settings.Keys = new string[0];
      Settings.Values = new string[0];
      Settings.Write("V", 4.5f);
      Settings.Write("S", "ABCDEFGHI");
      Settings.Write("N", "not a number");

      Assert.Equal(3.3f, Settings.Read("V", 3.3f, 2f, 4f));
      Assert.Equal(4.5f, Settings.Read("V", 3.3f, 2f, 5f));
      Assert.Equal(7, Settings.Read("N", 7, 1, 9));
      Assert.Equal(1f, Settings.Read("Missing", 1f, 0f, 2f));
      Assert.Equal("X", Settings.Read("S", "X", 8));
      Assert.Equal("ABCDEFGHI", Settings.Read("S", "X", 9));
    }
  }
}
