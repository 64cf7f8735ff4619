// Stand-in for the numerics library's configuration: it only holds the values the callers set.
namespace CenterSpace.NMath.Core
{
    public static class NMathConfiguration
    {
        public static string LicenseKey { get; set; }
        public static string NativeLocation { get; set; }
        public static string LogLocation { get; set; }
    }
}
