// The program's own logic: tells the code whether it runs as the firmware (set by the Controller).
namespace Common
{
    public static class Runtime
    {
        public static bool IsNETMF = false;
    }
}
