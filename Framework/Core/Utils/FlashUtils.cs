using System.IO;
using System.Reflection;
using Core.Text;

namespace Core.Utils
{
  /// <summary>
  /// The phrase sets are built into the firmware (Core.Text); a languages file on the card,
  /// \SD\Languages.txt, replaces single phrases of the current language: "FIELD&lt;TAB&gt;text" lines.
  /// </summary>
  public class FlashUtils
  {
    public static string LanguagesFile = @"\SD\Languages.txt";

    public bool HasLanguagesFile()
    {
      return File.Exists(LanguagesFile);
    }

    public bool HasLanguagesInFlash()
    {
      // the phrase sets of all languages are compiled into Core.Text
      return true;
    }

    public void LoadLanguagesFile()
    {
      if (Phrases.Common == null)
        Phrases.Set(OldSettings.Language);

      foreach (string line in File.ReadAllLines(LanguagesFile))
      {
        string[] split = line.Split('\t');
        FieldInfo f = split.Length == 2 ? typeof(AbstractBaseClass).GetField(split[0]) : null;
        if (f != null && f.FieldType == typeof(string))
          f.SetValue(Phrases.Common, split[1]);
      }
    }
  }
}
