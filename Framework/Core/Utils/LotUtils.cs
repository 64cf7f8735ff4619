using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Core.Utils
{
  /// <summary>
  /// Lots are folders under Root; a lot is named by its path relative to Root ("\" is the root,
  /// "\GROUP001\SAMPLE002" a sub-lot); measurements in a lot are M_nnn.f750dat. Each lot keeps
  /// running statistics in Stats&lt;index&gt;.txt files (one value a line; index 0 counts records,
  /// index n the values of prediction n).
  /// </summary>
  public static class LotUtils
  {
    public static string Root = @"\SD\Data\";

    public class LotStats
    {
      public int RecordCount;
      public float Avg;
      public float SD;
      public float Min;
      public float Max;
      public float[] Predictions = new float[0];
    }

    static string Norm(string aPath)
    {
      return aPath.Replace('/', '\\').TrimEnd('\\').ToUpper();
    }

    public static bool IsRootFolder(string aPath)
    {
      return aPath == "\\" || aPath == "" || Norm(aPath) == Norm(Root) || Norm(Path.GetFullPath(aPath)) == Norm(Path.GetFullPath(Root));
    }

    /// <summary>The lot's folder with a trailing separator; a full path is returned as it is.</summary>
    public static string GetFullLotPath(string aLot)
    {
      string full = IsUnderRoot(aLot) ? aLot : Root + aLot.Trim('\\');
      return full.TrimEnd('\\') + "\\";
    }

    static bool IsUnderRoot(string aPath)
    {
      return Norm(aPath).StartsWith(Norm(Root)) || Norm(aPath).StartsWith(Norm(Path.GetFullPath(Root)));
    }

    /// <summary>The lot name ("\A\B") of a folder under Root.</summary>
    public static string GetRelativeLotPath(string aFullPath)
    {
      string p = aFullPath.Replace('/', '\\');
      if (!IsUnderRoot(p)) return "\\" + p.Trim('\\'); // already a lot name
      string root = Norm(p).StartsWith(Norm(Root)) ? Root : Path.GetFullPath(Root);
      string rel = p.TrimEnd('\\').Length <= root.TrimEnd('\\').Length ? "" : p.Substring(root.TrimEnd('\\').Length).Trim('\\');
      return "\\" + rel;
    }

    public static string GetParentLot(string aLot)
    {
      string lot = aLot.TrimEnd('\\');
      int i = lot.LastIndexOf('\\');
      return i <= 0 ? "\\" : lot.Substring(0, i);
    }

    /// <summary>The next free M_nnn.f750dat name in the lot (its folder is created).</summary>
    public static string GetNextMeasurementFilename(string aLot)
    {
      string folder = GetFullLotPath(aLot);
      Directory.CreateDirectory(folder);
      int max = 0;
      foreach (string f in Directory.GetFiles(folder, "*.f750dat"))
      {
        int n;
        if (int.TryParse(StringUtils.GetNumericCharacters(Path.GetFileNameWithoutExtension(f)), out n) && n > max)
          max = n;
      }
      return folder + "M_" + StringUtils.ZeroPadString(max + 1, 3) + ".f750dat";
    }

    public static int GetTotalMeasurementCount()
    {
      return GetTotalMeasurementCount(Root);
    }

    public static int GetTotalMeasurementCount(string aFolder)
    {
      return FileUtils.CountFiles(aFolder, ".f750dat", true);
    }

    static string StatsFile(string aLot, int aIndex)
    {
      return GetFullLotPath(aLot) + "Stats" + aIndex + ".txt";
    }

    public static void AddStats(string aLot, int aIndex, float aValue)
    {
      Directory.CreateDirectory(GetFullLotPath(aLot));
      File.AppendAllText(StatsFile(aLot, aIndex), aValue.ToString("R", CultureInfo.InvariantCulture) + "\r\n");
    }

    /// <summary>Removes one occurrence of the value from the lot's statistics.</summary>
    public static void RemoveStats(string aLot, int aIndex, float aValue)
    {
      List<float> values = ReadStats(GetFullLotPath(aLot), aIndex, false);
      values.Remove(aValue);
      List<string> lines = values.ConvertAll(v => v.ToString("R", CultureInfo.InvariantCulture));
      if (File.Exists(StatsFile(aLot, aIndex)))
        File.WriteAllLines(StatsFile(aLot, aIndex), lines.ToArray());
    }

    static List<float> ReadStats(string aFolder, int aIndex, bool aSubLots)
    {
      List<float> values = new List<float>();
      if (!Directory.Exists(aFolder))
        return values;
      string file = aFolder.TrimEnd('\\') + "\\Stats" + aIndex + ".txt";
      if (File.Exists(file))
        foreach (string line in File.ReadAllLines(file))
        {
          float f;
          if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            values.Add(f);
        }
      if (aSubLots)
        foreach (string d in Directory.GetDirectories(aFolder))
          values.AddRange(ReadStats(d, aIndex, true));
      return values;
    }

    public static LotStats GetStats(string aFullLotPath, int aIndex)
    {
      return GetStats(aFullLotPath, aIndex, true);
    }

    /// <summary>
    /// Count, average, standard deviation, minimum and maximum of the lot's values and its
    /// sub-lots' (a bin's figures are its fruit's), whichever flag the caller passes.
    /// </summary>
    public static LotStats GetStats(string aFullLotPath, int aIndex, bool aIncludeSubLots)
    {
      LotStats s = new LotStats();
      s.Predictions = ReadStats(aFullLotPath, aIndex, true).ToArray();
      s.RecordCount = s.Predictions.Length;
      if (s.RecordCount == 0)
        return s;

      double sum = 0, sq = 0;
      s.Min = float.MaxValue;
      s.Max = float.MinValue;
      foreach (float v in s.Predictions)
      {
        sum += v;
        sq += v * (double)v;
        s.Min = Math.Min(s.Min, v);
        s.Max = Math.Max(s.Max, v);
      }
      s.Avg = (float)(sum / s.RecordCount);
      s.SD = s.RecordCount < 2 ? 0 : (float)Math.Sqrt(Math.Max(0, (sq - sum * sum / s.RecordCount) / (s.RecordCount - 1)));
      return s;
    }

    /// <summary>
    /// Moves a measurement into another lot, keeping its name unless that is taken and
    /// aAllowOverwrite is false (then the lot's next name): the file records the new lot, its
    /// statistics (the app's measurement's PredictionValues) go with it, and it becomes the
    /// current file. False when the move failed.
    /// </summary>
    public static bool MoveMeasurement(string aFile, string aLot, bool aAllowOverwrite)
    {
      try
      {
        string dest = GetFullLotPath(aLot) + Path.GetFileName(aFile);
        Directory.CreateDirectory(GetFullLotPath(aLot));
        if (File.Exists(dest))
        {
          if (aAllowOverwrite)
            File.Delete(dest);
          else
            dest = GetNextMeasurementFilename(aLot);
        }
        Common.Measurement m = Core.Environment.CurrentApp.CreateMeasurement();
        m.FromBytes(File.ReadAllBytes(aFile));
        float[] values = (float[])m.GetType().GetField("PredictionValues").GetValue(m);
        m.Lot = GetRelativeLotPath(GetFullLotPath(aLot));
        MemoryStream ms = new MemoryStream();
        m.ToStream(ms);
        File.WriteAllBytes(dest, ms.ToArray());
        File.Delete(aFile);
        for (int i = 0; i <= values.Length; i++)
        {
          RemoveStats(Path.GetDirectoryName(aFile), i, i == 0 ? 0 : values[i - 1]);
          AddStats(aLot, i, i == 0 ? 0 : values[i - 1]);
        }
        Core.Environment.CurrentFile = dest;
        Core.Environment.CurrentLot = m.Lot;
        return true;
      }
      catch (IOException)
      {
        return false;
      }
    }

    /// <summary>Deletes the lot folder, then its empty parents, while they hold no measurements (never Root).</summary>
    public static void DeleteEmptyLots(string aFolder)
    {
      string folder = GetFullLotPath(aFolder);
      while (!IsRootFolder(folder) && Directory.Exists(folder) && FileUtils.CountFiles(folder, ".f750dat", true) == 0)
      {
        Directory.Delete(folder, true);
        folder = Path.GetDirectoryName(folder.TrimEnd('\\'));
      }
    }

    /// <summary>
    /// The lot after aLot once it is full: the last level moves on when its lot holds
    /// aMaximums[last] measurements, and a level past aMaximums[i - 1] restarts at 1 and moves
    /// the level above on. E.g. "\GROUP001\SAMPLE005" with { 5, 3 } and 3 measurements becomes
    /// "\GROUP002\SAMPLE001".
    /// </summary>
    public static string IncrementLot(string aLot, string[] aLevels, int[] aMaximums)
    {
      string[] parts = aLot.Trim('\\').Split('\\');
      if (parts.Length != aLevels.Length || parts.Length != aMaximums.Length)
        return aLot;

      int[] nums = new int[parts.Length];
      for (int i = 0; i < parts.Length; i++)
      {
        string digits = StringUtils.GetNumericCharacters(parts[i]);
        nums[i] = digits.Length == 0 ? 1 : int.Parse(digits);
      }

      int last = parts.Length - 1;
      if (FileUtils.CountFiles(GetFullLotPath(aLot), ".f750dat", false) >= aMaximums[last])
      {
        nums[last]++;
        for (int i = last; i > 0; i--)
        {
          if (nums[i] > aMaximums[i - 1])
          {
            nums[i] = 1;
            nums[i - 1]++;
          }
        }
      }

      string lot = "";
      for (int i = 0; i < parts.Length; i++)
        lot += "\\" + aLevels[i] + StringUtils.ZeroPadString(nums[i], 3);
      return lot;
    }
  }
}
