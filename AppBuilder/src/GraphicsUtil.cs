/*
 * Converts a pixel count to inches or millimetres at a given DPI; for example 96 pixels at 96 DPI
 * give 1 inch, or 25.4 mm.
 */
namespace AppBuilder
{
    public class GraphicsUtil
    {
        public static float PixelsToMM(float aPixels, float aDPI)
        {
            return (GraphicsUtil.PixelsToInches(aPixels, aDPI) * 25.4f);
        }
        public static float PixelsToInches(float aPixels, float aDPI)
        {
            return (aPixels / aDPI);
        }
    }
}
