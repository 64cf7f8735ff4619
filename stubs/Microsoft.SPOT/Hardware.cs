// Stand-in for the device runtime's Microsoft.SPOT.Hardware namespace: clock, sleep and reboot.
// The clock of this machine can't be set, so SetLocalTime keeps the difference (LocalTimeOffset),
// which the device's RTC stand-in reports; sleep is a short pause; reboot ends the run (Halt).
using System;
using System.Reflection;
using System.Threading;

namespace Microsoft.SPOT.Hardware
{
    public static class Utility
    {
        /// <summary>Set local time minus this machine's time.</summary>
        public static TimeSpan LocalTimeOffset;

        public static void SetLocalTime(DateTime time)
        {
            LocalTimeOffset = time - DateTime.Now;
        }
    }

    public enum SleepLevel
    {
        Awake = 0,
        Sleep = 1,
        DeepSleep = 2,
        Off = 3
    }

    [Flags]
    public enum HardwareEvent : uint
    {
        None = 0
    }

    public static class PowerState
    {
        public static TimeSpan MaximumTimeToActive;

        /// <summary>The device sleeps until a hardware event; here a short pause.</summary>
        public static void Sleep(SleepLevel level, HardwareEvent wakeUpEvents)
        {
            Thread.Sleep(20);
        }

        public static void RebootDevice(bool soft)
        {
            Halt.Now("reboot");
        }
    }

    /// <summary>Thrown on the firmware's threads once the device has been switched off or
    /// rebooted, when the firmware runs inside another process (tests); a run of the firmware's
    /// own program ends its process instead.</summary>
    public class DeviceHaltedException : Exception
    {
        public DeviceHaltedException(string why) : base("Device " + why) { }
    }

    /// <summary>What ends a run when the device powers off or reboots.</summary>
    internal static class Halt
    {
        internal static volatile bool Halted;
        internal static event Action Halting;

        internal static void Reset()
        {
            Halted = false;
        }

        /// <summary>Marks the device off and stops its keypad, without ending anything.</summary>
        internal static void MarkOff(string why)
        {
            if (!Halted) Console.Error.WriteLine("[device] " + why);
            Halted = true;
            Action h = Halting;
            if (h != null) h();
        }

        internal static void Now(string why)
        {
            MarkOff(why);
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null && entry.GetName().Name == "Controller")
            {
                Console.Out.Flush();
                Environment.Exit(0);
            }
            throw new DeviceHaltedException(why);
        }

        internal static void Check()
        {
            if (Halted) throw new DeviceHaltedException("off");
        }
    }
}
