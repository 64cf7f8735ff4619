// Stand-in for the device's 256-pixel spectrometer, its lamp and its shutter.
// What a read sees depends on them: lamp on and shutter open, the specimen (F75X_SPECTRUM); lamp
// on and shutter closed, the shutter's reference tile (F75X_REFERENCE); lamp off, dark. Each
// setting is a text file of counts, one value a pixel (separated by new lines, spaces, commas or
// tabs), or a single number for a flat spectrum; defaults 40000 and 60000. The counts are those
// above dark at F75X_SPECTRUM_MS (default 10) ms and scale with the integration time; dark is the
// DAC offset times 65535. The file is read at each read, so it can be changed between
// measurements. F75X_SPECTROMETER names the type (PolychromixQT, InGaAs or Cross; default
// PolychromixQT).
using System;
using System.Globalization;
using System.IO;

namespace Core.Hardware
{
    public static class Spectrometer
    {
        public const int Pixels = 256;

        public enum SpectrometerType
        {
            PolychromixQT,
            InGaAs,
            Cross
        }

        public static SpectrometerType Type
        {
            get
            {
                try { return (SpectrometerType)Enum.Parse(typeof(SpectrometerType), StandIn.Get("F75X_SPECTROMETER", "PolychromixQT"), true); }
                catch (ArgumentException) { return SpectrometerType.PolychromixQT; }
            }
        }

        public static float[] LastSpectra = new float[Pixels];

        static float dac;

        public static void SetDAC(float value)
        {
            dac = value;
        }

        /// <summary>Reads the average of the given number of scans at the given integration time (ms).</summary>
        public static void Read(float integrationMs, int scansToAverage)
        {
            float[] light = null;
            if (Lamp.IsOn) light = Counts(Shutter.IsOpen ? StandIn.Get("F75X_SPECTRUM", "40000") : StandIn.Get("F75X_REFERENCE", "60000"));
            float scale = integrationMs / StandIn.GetFloat("F75X_SPECTRUM_MS", 10f);
            float dark = dac * 65535f;
            float[] spectra = new float[Pixels];
            for (int i = 0; i < Pixels; i++) spectra[i] = dark + (light == null ? 0 : light[i] * scale);
            LastSpectra = spectra;
        }

        static float[] Counts(string setting)
        {
            float[] counts = new float[Pixels];
            float flat;
            if (float.TryParse(setting, NumberStyles.Float, CultureInfo.InvariantCulture, out flat))
            {
                for (int i = 0; i < Pixels; i++) counts[i] = flat;
                return counts;
            }
            string[] values = File.ReadAllText(setting).Split(new[] { '\r', '\n', ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < Pixels && i < values.Length; i++)
                counts[i] = float.Parse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture);
            return counts;
        }
    }

    public static class Lamp
    {
        /// <summary>When the lamp was last switched on (ticks).</summary>
        public static long LampOnTime;
        internal static bool IsOn;

        public static void On()
        {
            if (!IsOn) LampOnTime = DateTime.Now.Ticks;
            IsOn = true;
        }

        public static void Off()
        {
            IsOn = false;
        }

        /// <summary>Switches the lamp off once it has been on for a minute.</summary>
        public static void LampSafetyCheck()
        {
            Microsoft.SPOT.Hardware.Halt.Check();
            if (IsOn && (DateTime.Now.Ticks - LampOnTime) / TimeSpan.TicksPerSecond > 60) Off();
        }
    }

    public static class Shutter
    {
        internal static bool IsOpen;

        public static void Open() { IsOpen = true; }

        public static void Close() { IsOpen = false; }

        /// <summary>Stops the shutter's drive; it stays where it is.</summary>
        public static void Stop() { }
    }
}
