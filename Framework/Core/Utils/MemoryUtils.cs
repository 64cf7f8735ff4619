using System;
using System.Reflection;

namespace Core.Utils
{
  public static class MemoryUtils
  {
    /// <summary>
    /// Loads an app assembly from its bytes and sets Core.Environment.CurrentApp to a new instance
    /// of its Common.App class named like the app file (Core.Environment.CurrentAppFilename), or,
    /// for a group app (PREFIX_Name), like the part after the group prefix.
    /// </summary>
    public static void LoadAssembly(ref byte[] aAssembly)
    {
      Assembly asm = Assembly.Load(aAssembly);
      string name = Core.Environment.CurrentAppFilename;
      foreach (Type t in asm.GetTypes())
      {
        if ((t.Name == name || t.Name == name.Substring(name.IndexOf('_') + 1)) && typeof(Common.App).IsAssignableFrom(t) && !t.IsAbstract)
        {
          Core.Environment.CurrentApp = (Common.App)Activator.CreateInstance(t);
          return;
        }
      }
      throw new TypeLoadException("No app class " + name + " in the app file");
    }
  }
}
