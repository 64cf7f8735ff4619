using System;
using System.IO;

namespace Core.Utils
{
  public static class FileUtils
  {
    /// <summary>True when the folder or one below it holds a file with the extension.</summary>
    public static bool HasFiles(string aFolder, string aExtension)
    {
      return CountFiles(aFolder, aExtension, true) > 0;
    }

    public static int CountFiles(string aFolder, string aExtension, bool aSubfolders)
    {
      if (!Directory.Exists(aFolder))
        return 0;

      int n = 0;
      foreach (string f in Directory.GetFiles(aFolder))
        if (f.ToLower().EndsWith(aExtension.ToLower()))
          n++;
      if (aSubfolders)
        foreach (string d in Directory.GetDirectories(aFolder))
          n += CountFiles(d, aExtension, true);
      return n;
    }

    /// <summary>The file's lines, or none when it does not exist.</summary>
    public static string[] ReadAllLines(string aPath)
    {
      return File.Exists(aPath) ? File.ReadAllLines(aPath) : new string[0];
    }
  }
}
