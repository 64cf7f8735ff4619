// Stand-in for the device's GPS receiver (on while Enabled or switched on). Its fix comes from F75X_GPS,
// "latitude,longitude[,satellites[,hdop]]" (invariant culture); unset or empty means no fix.
// The receiver's time is this machine's UTC time; with SyncSystemClock a fix sets the clock to it
// plus TimeZoneOffset hours.
using System;
using System.Globalization;
using Microsoft.SPOT.Hardware;

namespace Core.Hardware
{
    public static class GPS
    {
        public static bool Enabled;
        public static bool SyncSystemClock;
        public static float TimeZoneOffset;
        public static bool Fix;
        public static DateTime GPSTime = DateTime.MinValue;
        public static int Satellites;
        public static float Latitude;
        public static float Longitude;
        public static byte FixQuality;
        /// <summary>When the status was last read (ticks).</summary>
        public static long LastUpdated;
        public static float LastLatitude;
        public static float LastLongitude;

        static bool powered;

        public static float LastFixLatitude { get { return LastLatitude; } }
        public static float LastFixLongitude { get { return LastLongitude; } }

        public static void Init() { }

        public static void TurnOnSequence() { powered = true; }

        public static void TurnOff()
        {
            powered = false;
            Fix = false;
        }

        /// <summary>Reads the receiver's status (waiting or not, the stand-in answers at once).</summary>
        public static void UpdateStatus(bool wait)
        {
            LastUpdated = DateTime.Now.Ticks;
            Fix = false;
            Satellites = 0;
            FixQuality = 0;
            if (!powered && !Enabled) return;
            string[] f = StandIn.Get("F75X_GPS", "").Split(',');
            float lat, lon, hdop = 1;
            int sats = 8;
            if (f.Length < 2 || !float.TryParse(f[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
                || !float.TryParse(f[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lon)) return;
            if (f.Length > 2) int.TryParse(f[2], out sats);
            if (f.Length > 3) float.TryParse(f[3], NumberStyles.Float, CultureInfo.InvariantCulture, out hdop);
            Fix = true;
            Latitude = LastLatitude = lat;
            Longitude = LastLongitude = lon;
            Satellites = sats;
            FixQuality = (byte)Math.Max(1, Math.Min(255, Math.Round(hdop)));
            GPSTime = DateTime.UtcNow;
            if (SyncSystemClock)
            {
                DateTime local = GPSTime.AddHours(TimeZoneOffset);
                Utility.SetLocalTime(local);
            }
        }
    }
}
