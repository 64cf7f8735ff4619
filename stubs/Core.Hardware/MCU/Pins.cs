// Stand-in for the device's pin layout set-up.
namespace Core.Hardware.MCU
{
    public class Pins
    {
        public void SetLayout() { }
    }
}
