// Stand-in for the device runtime's Microsoft.SPOT.IO: the mounted volumes (the SD card is the
// folder /SD, which Mono's MONO_IOMAP=all maps \SD\ to).
using System.IO;

namespace Microsoft.SPOT.IO
{
    public class VolumeInfo
    {
        public readonly string RootDirectory;

        VolumeInfo(string root)
        {
            RootDirectory = root;
        }

        public static VolumeInfo[] GetVolumes()
        {
            string sd = Path.DirectorySeparatorChar + "SD";
            return Directory.Exists(sd) ? new[] { new VolumeInfo("\\SD") } : new VolumeInfo[0];
        }
    }
}
