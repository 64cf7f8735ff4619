// Stand-ins for the rest of the device: power, board, sound, backlight, sensors, storage, clock,
// watchdog and USB. Plain stand-ins with state. Settings: F75X_TEMPERATURE (sensor reading in
// degrees C, default 25), F75X_BATTERY (charge in percent, default 90), F75X_USB_PC=1 (a PC app
// is attached to the USB link).
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.SPOT.Hardware;

namespace Core.Hardware
{
    public static class Device
    {
        public static string SerialNumber = "F751-0001";
        public static float ReferenceVoltage = 3.3f;
        public static bool PowerSavingsEnabled;
        public static bool NotificationSoundsEnabled = true;

        public static void PowerOn()
        {
            KeyPad.Stop();
            Halt.Reset();
            Display.Reset();
        }

        /// <summary>Switches the device off. At the end of the firmware's Main the run then ends
        /// as Main returns; anywhere else nothing more runs: the firmware's own process ends, and
        /// in another process (tests) DeviceHaltedException is thrown on the firmware's threads.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void PowerOff()
        {
            SDCard.Flush();
            MethodBase caller = new StackFrame(1).GetMethod();
            if (caller != null && caller.Name == "Main") Halt.MarkOff("power off");
            else Halt.Now("power off");
        }
    }

    public static class PCB
    {
        public enum Version
        {
            None,
            Rev10
        }

        public static Version PCBVersion = Version.Rev10;
    }

    public static class AnalogVoltage
    {
        static bool enabled;
        public static void Enable() { enabled = true; }
        public static void Disable() { enabled = false; }
    }

    public static class Beeper
    {
        public const int ERROR_BATTERY_LOW = 1;
        public const int ERROR_WIFI = 2;
        public const int ERROR_UNKNOWN_BOARD_LAYOUT = 3;
        public const int ERROR_SETTINGS_CORRUPT = 4;
        public const int ERROR_LANGUAGES_MISSING = 5;
        public const int ERROR_INIT_SRAM = 6;
        public const int SOUND_SAVING = 7;

        static bool sounding;

        public static void On() { sounding = true; }

        /// <summary>Beeps for the given milliseconds (the device doesn't wait for it).</summary>
        public static void On(int ms) { }

        public static void Off() { sounding = false; }

        public static void ErrorCode(int code)
        {
            Console.Error.WriteLine("[beeper] error code " + code);
        }

        public static void SoundCode(int code) { }

        public static void PlayKeypadSound() { }
    }

    public static class Backlight
    {
        public enum IntensityLevel : byte
        {
            Off = 0,
            Low = 1,
            Medium = 2,
            High = 3
        }

        public static IntensityLevel Intensity = IntensityLevel.High;
        static IntensityLevel shown;

        public static void On() { shown = Intensity; }
        public static void On(IntensityLevel level) { shown = level; }
        public static void Off() { shown = IntensityLevel.Off; }
    }

    public static class Temperature
    {
        /// <summary>Calibrated = sensor reading times this; 0 until the device is calibrated.</summary>
        public static float CalibrationCoefficient;

        /// <summary>The sensor's raw reading, degrees C.</summary>
        public static float Read()
        {
            return StandIn.GetFloat("F75X_TEMPERATURE", 25f);
        }

        /// <summary>The reading times the given coefficient.</summary>
        public static float Read(float coefficient, bool sample)
        {
            return Read() * coefficient;
        }

        /// <summary>Switches the lamp off while the device is over 60 degrees C.</summary>
        public static void SafetyCheck()
        {
            Halt.Check();
            float c = CalibrationCoefficient == 0 ? 1 : CalibrationCoefficient;
            if (Read() * c > 60f) Lamp.Off();
        }
    }

    public static class Battery
    {
        public static double Capacity = 100;
        public static bool TemperatureSensorEnabled;

        /// <summary>Reads the charge, percent.</summary>
        public static double Update()
        {
            Capacity = StandIn.GetFloat("F75X_BATTERY", 90f);
            return Capacity;
        }
    }

    public static class ExternalFlash
    {
        public static void Init() { }
        public static bool VerifyIdentification() { return true; }
    }

    public static class InternalFlash
    {
        public static void Init() { }
    }

    /// <summary>The SD card: the folder /SD.</summary>
    public static class SDCard
    {
        public static void Init()
        {
            Directory.CreateDirectory(StandIn.SDFolder);
        }

        public static void Flush() { }

        /// <summary>Flushes the card and reboots (true) or switches the device off (false).</summary>
        public static void EmergencyShutdown(bool reboot)
        {
            Flush();
            if (reboot) PowerState.RebootDevice(true);
            else Halt.Now("power off");
        }
    }

    /// <summary>The real-time clock: this machine's clock plus what was last set.</summary>
    public static class RTC
    {
        public static DateTime GetTime()
        {
            return DateTime.Now + Utility.LocalTimeOffset;
        }

        public static void SetTime(DateTime time)
        {
            Utility.SetLocalTime(time);
        }
    }

    public static class Watchdog
    {
        public static bool Enabled;

        /// <summary>Resets the watchdog's timer (the firmware calls it while it runs).</summary>
        public static void Reset()
        {
            Halt.Check();
        }
    }

    public class USBCompositeDevice
    {
        public bool SetUp() { return true; }
    }

    /// <summary>The USB link to the PC app: it serves requests once a PC app is attached
    /// (F75X_USB_PC=1) and throws while none is.</summary>
    public class USBWand
    {
        public USBWand(USBCompositeDevice device) { }

        public void HandleRequests()
        {
            Thread.Sleep(100);
            if (StandIn.Get("F75X_USB_PC", "0") != "1") throw new InvalidOperationException("No PC app attached");
        }
    }

    public class USBKeyboard
    {
        public USBKeyboard(USBCompositeDevice device) { }
    }
}
