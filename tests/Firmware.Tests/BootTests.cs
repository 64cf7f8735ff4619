/*
 * Checks the first two power-ons of an empty card. The first asks for the temperature and stores a
 * calibration coefficient. A later one opens straight on the main menu, sharing only the card,
 * because each Boot runs in a new application domain.
 */
using Xunit;

namespace Firmware.Tests
{
  public class BootTests
  {
    [Fact]
    public void FirstBootAsksTemperatureThenMainMenuAndSetupOpenAndPowerShutsDown()
    {
      using (Device d = new Device())
      {
        // 25.0 shown; Up makes it 35.0; Right past the value (4 characters, then the blank) accepts it
        Run r = d.Boot("Up", "Right", "Right", "Right", "Right", "Right", "Right", "Right", "Power");

        Assert.Equal("UI.Menus.Setup.Menu", r.Menu);
        // 1.4 is 35.0 over 25.0.
        Assert.Equal("1.4", d.Stored("Device.TemperatureSensor0.CalibrationCoefficient"));
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(d.Screens, "screen.png")));
      }
    }

    [Fact]
    public void SecondBootSkipsTheTemperaturePrompt()
    {
      using (Device d = new Device())
      {
        d.Boot("Right", "Right", "Right", "Right", "Right");
        Assert.Equal("1", d.Stored("Device.TemperatureSensor0.CalibrationCoefficient"));

        Run r = d.Boot("Right");

        Assert.Equal("UI.Menus.MainMenu", r.Menu);
      }
    }
  }
}
