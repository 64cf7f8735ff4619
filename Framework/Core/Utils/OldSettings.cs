using Core.Text;

namespace Core.Utils
{
  /// <summary>
  /// The settings read early in boot, before the settings store is applied: the language the
  /// boot screens are drawn in.
  /// </summary>
  public static class OldSettings
  {
    public static Phrases.Language Language = Phrases.Language.ENGLISH;

    /// <summary>Reads the language from the stored settings, or from the factory defaults.</summary>
    public static void Load(bool aFactoryDefaults)
    {
      if (aFactoryDefaults)
        Settings.LoadFactoryDefaults();
      else
        Settings.Load();
      Language = (Phrases.Language)(byte)Settings.Read("Device.Language", 0f, 0f, 4f);
    }
  }
}
