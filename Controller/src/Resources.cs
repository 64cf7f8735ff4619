/*
 * Lazily builds one resource manager over the Controller.Resources set in this assembly and
 * returns strings from it by enum id.
 */
using System;
using Microsoft.SPOT;
using GHI.OSHW.Hardware;
using Microsoft.SPOT.Hardware;

// Resources class
namespace Controller
{
    internal class Resources
    {
        [Serializable]
        internal enum StringResources : Int16
        {
            String1 = 1228,
        }

        private static System.Resources.ResourceManager manager;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Built on first access only, then reused by every later call.
                if (object.ReferenceEquals(manager, null))
                {
                    manager = new System.Resources.ResourceManager("Controller.Resources", typeof(Resources).Assembly);
                }

                return manager;
            }
        }

        // String Resources
        internal static string GetString(StringResources id)
        {
            // The enum value serves as the resource id, and the cast throws if that resource is
            // not a string.
            return (string)ResourceUtility.GetObject(ResourceManager, id);
        }
    }
}
