// Stand-in helper: the device stand-ins' settings, read from F75X_* environment variables when
// used, so a run (or a test) can change them between steps.
using System;
using System.Globalization;
using System.IO;

namespace Core.Hardware
{
    internal static class StandIn
    {
        internal static string Get(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        internal static float GetFloat(string name, float fallback)
        {
            float f;
            return float.TryParse(Get(name, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : fallback;
        }

        /// <summary>The SD card: the folder /SD.</summary>
        internal static string SDFolder
        {
            get { return Path.DirectorySeparatorChar + "SD"; }
        }
    }
}
