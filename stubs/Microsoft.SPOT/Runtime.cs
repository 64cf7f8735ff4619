// Stand-in for the device runtime's Microsoft.SPOT namespace: the members the firmware calls,
// doing on this machine what the device does (debug output to standard error, resources from
// the assembly's ResourceManager).
using System;
using System.Resources;

namespace Microsoft.SPOT
{
    /// <summary>The signature of a hardware interrupt handler (the keypad's key-down event).</summary>
    public delegate void NativeEventHandler(uint data1, uint data2, DateTime time);

    public static class Debug
    {
        public static void Print(string text)
        {
            Console.Error.WriteLine(text);
        }

        public static void EnableGCMessages(bool enable)
        {
        }

        /// <summary>Collects garbage and returns the free memory in bytes.</summary>
        public static uint GC(bool force)
        {
            if (force) System.GC.Collect();
            return (uint)Math.Max(0, Math.Min(uint.MaxValue, 64L * 1024 * 1024 - System.GC.GetTotalMemory(false)));
        }
    }

    public static class ResourceUtility
    {
        /// <summary>Looks up a resource by the name of its id.</summary>
        public static object GetObject(ResourceManager rm, Enum id)
        {
            return rm.GetObject(id.ToString());
        }
    }

    /// <summary>The device runtime's char.ToUpper() called as an instance method.</summary>
    public static class CharExtensions
    {
        public static char ToUpper(this char c)
        {
            return char.ToUpperInvariant(c);
        }
    }
}
