/*
 * Keeps named settings as text in two parallel arrays. Load and LoadFactoryDefaults rebuild the
 * arrays from a tab-separated file, and Save and SaveFactoryDefaults write them back. Apply parses
 * each value with its default and range and pushes it into the hardware and device classes.
 * SetFromMemory copies those classes' state back into the arrays, so it must run before a save
 * that should capture the live state. The WriteToSDCard and ReadFromSDCard methods store single
 * keys as separate files in the settings folder and never touch the arrays.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Core.Hardware;
using Core.Text;

namespace Core.Utils
{
  /// <summary>
  /// The device's key/value settings store. Keys and Values are parallel arrays kept in memory;
  /// Save and Load keep them on the SD card as "key&lt;TAB&gt;value" lines (the same form as the
  /// \SD\F75XSettings.txt export). Read returns the default when a key is missing, does not parse,
  /// lies outside the given range or is longer than the given length.
  /// </summary>
  public static class Settings
  {
    public static string FilePath = @"\SD\System\Settings.txt";
    public static string FactoryDefaultsPath = @"\SD\System\FactoryDefaults.txt";

    /// <summary>
    /// Entry i of Keys belongs to entry i of Values; only Set and LoadFrom replace the arrays, and
    /// both keep the two arrays the same length.
    /// </summary>
    public static string[] Keys = new string[0];
    public static string[] Values = new string[0];

    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    public static void Load()
    {
      LoadFrom(FilePath);
    }

    public static void Save()
    {
      SaveTo(FilePath);
    }

    public static void SaveFactoryDefaults()
    {
      SetFromMemory();
      SaveTo(FactoryDefaultsPath);
    }

    /// <summary>Replaces the store with the saved factory defaults (empty when none were saved).</summary>
    public static void LoadFactoryDefaults()
    {
      LoadFrom(FactoryDefaultsPath);
    }

    /// <summary>
    /// The store is cleared before the existence check, so a missing file leaves it empty. Only the
    /// first tab splits a line, so values may contain tabs. Lines with no tab, or with an empty
    /// key, are skipped. A repeated key keeps its last value.
    /// </summary>
    static void LoadFrom(string aPath)
    {
      Keys = new string[0];
      Values = new string[0];
      if (!File.Exists(aPath))
        return;

      foreach (string line in File.ReadAllLines(aPath))
      {
        int tab = line.IndexOf('\t');
        if (tab > 0)
          Set(line.Substring(0, tab), line.Substring(tab + 1));
      }
    }

    static void SaveTo(string aPath)
    {
      string dir = Path.GetDirectoryName(aPath);
      // A path with no directory part gives an empty string here, and nothing is created.
      if (dir.Length > 0 && !Directory.Exists(dir))
        Directory.CreateDirectory(dir);

      // The key handler's prompts and the boot thread both save: one writer at a time.
      lock (saveLock)
      {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < Keys.Length; i++)
          sb.Append(Keys[i]).Append('\t').Append(Values[i]).Append("\r\n");
        // The whole file is replaced with the current arrays, so keys removed from memory are not
        // carried over.
        File.WriteAllText(aPath, sb.ToString());
        SDCard.Flush();
      }
    }

    static readonly object saveLock = new object();

    /// <summary>Sets the device from the stored values (defaults for what is missing).</summary>
    public static void Apply()
    {
      // Language is stored as a number from 0 to 4 and cast through byte. Any missing or
      // out-of-range value falls back to English (0).
      OldSettings.Language = (Phrases.Language)(byte)Read("Device.Language", 0f, 0f, 4f);
      Phrases.Set(OldSettings.Language);

      Backlight.Intensity = (Backlight.IntensityLevel)(byte)Read("Device.Backlight.Intensity", (float)Backlight.IntensityLevel.High, (float)Backlight.IntensityLevel.Off, (float)Backlight.IntensityLevel.High);
      // The default is the keypad's current level, so a missing or bad value leaves the volume
      // unchanged.
      if (Core.Environment.KeyPad != null)
        Core.Environment.KeyPad.SoundVolumeLevel = (KeyPad.SoundVolume)(byte)Read("Device.Keypad.Sounds", (float)Core.Environment.KeyPad.SoundVolumeLevel, 0f, 3f);
      Device.NotificationSoundsEnabled = Read("Device.Notifications.Sounds", true);
      // The current serial number is the default, so a missing value, or one longer than 32
      // characters, keeps it.
      Device.SerialNumber = Read("Device.SerialNumber", Device.SerialNumber, 32);
      Device.ReferenceVoltage = Read("Device.ReferenceVoltage", 3.3f, 2f, 4f);
      Device.PowerSavingsEnabled = Read("Device.PowerSavings.Enabled", false);
      Watchdog.Enabled = Read("Device.Watchdog.Enabled", false);

      Temperature.CalibrationCoefficient = Read("Device.TemperatureSensor0.CalibrationCoefficient", 0f, -1000f, 1000f);
      Battery.TemperatureSensorEnabled = Read("Device.TemperatureSensor0.Enabled", true);

      GPS.Enabled = Read("Device.GPS.Enabled", false);
      GPS.SyncSystemClock = Read("Device.GPS.SyncSystemClock", false);
      GPS.TimeZoneOffset = Read("Device.GPS.TimeZoneOffset", 0f, -12f, 14f);

      Esp32.Enabled = Read("Device.Wifi.Enabled", false);
      Esp32.SSID = Read("Device.Wifi.SSID", Esp32.SSID, 64);
      Esp32.NetworkKey = Read("Device.Wifi.NetworkKey", "", 64);

      Spectrometer.SetDAC(Read("Device.Spectrometer.DACOffset", 0.5f, 0.01f, 0.99f));
    }

    /// <summary>Stores the device's current state under the keys Apply reads.</summary>
    public static void SetFromMemory()
    {
      // Every key Apply reads is written here except Device.Spectrometer.DACOffset, whose stored
      // value is left as it was.
      Write("Device.Language", (float)OldSettings.Language);
      Write("Device.Backlight.Intensity", (byte)Backlight.Intensity);
      if (Core.Environment.KeyPad != null)
        Write("Device.Keypad.Sounds", (byte)Core.Environment.KeyPad.SoundVolumeLevel);
      Write("Device.Notifications.Sounds", Device.NotificationSoundsEnabled);
      Write("Device.SerialNumber", Device.SerialNumber);
      Write("Device.ReferenceVoltage", Device.ReferenceVoltage);
      Write("Device.PowerSavings.Enabled", Device.PowerSavingsEnabled);
      Write("Device.Watchdog.Enabled", Watchdog.Enabled);
      Write("Device.TemperatureSensor0.CalibrationCoefficient", Temperature.CalibrationCoefficient);
      Write("Device.TemperatureSensor0.Enabled", Battery.TemperatureSensorEnabled);
      Write("Device.GPS.Enabled", GPS.Enabled);
      Write("Device.GPS.SyncSystemClock", GPS.SyncSystemClock);
      Write("Device.GPS.TimeZoneOffset", GPS.TimeZoneOffset);
      Write("Device.Wifi.Enabled", Esp32.Enabled);
      Write("Device.Wifi.SSID", Esp32.SSID);
      Write("Device.Wifi.NetworkKey", Esp32.NetworkKey);
    }

    static string Get(string aKey)
    {
      int i = Array.IndexOf(Keys, aKey);
      return i < 0 ? null : Values[i];
    }

    /// <summary>
    /// This does a linear search by exact, case-sensitive key. A new key grows both arrays by one
    /// through a full copy, and an existing key is overwritten in place.
    /// </summary>
    static void Set(string aKey, string aValue)
    {
      int i = Array.IndexOf(Keys, aKey);
      if (i < 0)
      {
        i = Keys.Length;
        string[] k = new string[i + 1];
        string[] v = new string[i + 1];
        Array.Copy(Keys, k, i);
        Array.Copy(Values, v, i);
        Keys = k;
        Values = v;
        Keys[i] = aKey;
      }
      Values[i] = aValue;
    }

    /// <summary>
    /// A null string is stored as an empty string.
    /// </summary>
    public static void Write(string aKey, string aValue) { Set(aKey, aValue ?? ""); }
    /// <summary>
    /// Read(bool) matches "True" and "False" case-insensitively.
    /// </summary>
    public static void Write(string aKey, bool aValue) { Set(aKey, aValue ? "True" : "False"); }
    public static void Write(string aKey, byte aValue) { Set(aKey, aValue.ToString(inv)); }
    public static void Write(string aKey, int aValue) { Set(aKey, aValue.ToString(inv)); }
    /// <summary>
    /// The "R" format lets the value parse back to the same float.
    /// </summary>
    public static void Write(string aKey, float aValue) { Set(aKey, aValue.ToString("R", inv)); }
    public static void Write(string aKey, double aValue) { Set(aKey, aValue.ToString("R", inv)); }
    public static void Write(string aKey, string[] aValue) { Set(aKey, string.Join(",", aValue)); }
    public static void Write(string aKey, int[] aValue) { Set(aKey, string.Join(",", Array.ConvertAll(aValue, x => x.ToString(inv)))); }

    public static string Read(string aKey, string aDefault, int aMaxLength)
    {
      string v = Get(aKey);
      // A value that is too long returns the default; it is not truncated.
      return v == null || v.Length > aMaxLength ? aDefault : v;
    }

    public static float Read(string aKey, float aDefault, float aMin, float aMax)
    {
      float f;
      string v = Get(aKey);
      if (v == null || !float.TryParse(v, NumberStyles.Float, inv, out f) || f < aMin || f > aMax)
        return aDefault;
      return f;
    }

    public static int Read(string aKey, int aDefault, int aMin, int aMax)
    {
      // NaN serves as the out-of-range marker, and a valid value is truncated toward zero after
      // the range check. For example, "2.7" gives 2, while "3.5" with aMax 3 gives aDefault.
      float f = Read(aKey, float.NaN, aMin, aMax);
      return float.IsNaN(f) ? aDefault : (int)f;
    }

    /// <summary>
    /// Besides True and False, any number counts, with nonzero as true. For example, "0" gives
    /// false, "2" gives true and "yes" gives aDefault.
    /// </summary>
    public static bool Read(string aKey, bool aDefault)
    {
      string v = Get(aKey);
      float f;
      if (v == null) return aDefault;
      if (v.Equals("True", StringComparison.OrdinalIgnoreCase)) return true;
      if (v.Equals("False", StringComparison.OrdinalIgnoreCase)) return false;
      return float.TryParse(v, NumberStyles.Float, inv, out f) ? f != 0 : aDefault;
    }

    public static string[] Read(string aKey, string[] aDefault)
    {
      string v = Get(aKey);
      // Parts are not trimmed, and an empty stored value gives a single empty element.
      return v == null ? aDefault : v.Split(',');
    }

    public static int[] Read(string aKey, int[] aDefault)
    {
      string v = Get(aKey);
      int[] r;
      // One element that does not parse discards the whole array. An empty value splits to { "" }
      // and therefore returns aDefault.
      try { r = v == null ? aDefault : Array.ConvertAll(v.Split(','), s => int.Parse(s, inv)); }
      catch (FormatException) { r = aDefault; }
      return r;
    }

    /// <summary>Path of the file that holds one key's value in the settings folder on the card.</summary>
    static string CardPath(string aKey)
    {
      // The key becomes the file name, and the folder is concatenated directly, so SettingsFolder
      // needs a trailing separator to place the file inside it.
      return Core.Environment.SettingsFolder + aKey + ".txt";
    }

    public static void WriteToSDCard(string aKey, string aValue)
    {
      if (!Directory.Exists(Core.Environment.SettingsFolder))
        Directory.CreateDirectory(Core.Environment.SettingsFolder);
      // The key's file is overwritten as a whole, and the card is flushed so the value persists.
      File.WriteAllText(CardPath(aKey), aValue ?? "");
      SDCard.Flush();
    }

    public static void WriteToSDCard(string aKey, float aValue) { WriteToSDCard(aKey, aValue.ToString("R", inv)); }
    public static void WriteToSDCard(string aKey, string[] aValue) { WriteToSDCard(aKey, string.Join(",", aValue)); }
    public static void WriteToSDCard(string aKey, int[] aValue) { WriteToSDCard(aKey, string.Join(",", Array.ConvertAll(aValue, x => x.ToString(inv)))); }

    public static string ReadFromSDCard(string aKey, string aDefault)
    {
      // The file's entire contents are returned, including any trailing line break.
      return File.Exists(CardPath(aKey)) ? File.ReadAllText(CardPath(aKey)) : aDefault;
    }

    public static float ReadFromSDCard(string aKey, float aDefault)
    {
      float f;
      // The null cast selects the string overload. A missing file gives null, TryParse fails on
      // it, and aDefault is returned.
      return float.TryParse(ReadFromSDCard(aKey, (string)null), NumberStyles.Float, inv, out f) ? f : aDefault;
    }

    public static string[] ReadFromSDCard(string aKey, string[] aDefault)
    {
      string v = ReadFromSDCard(aKey, (string)null);
      return v == null ? aDefault : v.Split(',');
    }

    public static int[] ReadFromSDCard(string aKey, int[] aDefault)
    {
      string v = ReadFromSDCard(aKey, (string)null);
      int[] r;
      try { r = v == null ? aDefault : Array.ConvertAll(v.Split(','), s => int.Parse(s, inv)); }
      catch (FormatException) { r = aDefault; }
      return r;
    }
  }
}
