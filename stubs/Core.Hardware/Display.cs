// Stand-in for the device's 400x240 monochrome display. Display.Buffer is its frame buffer:
// 1 bit a pixel, 50 bytes a row, rows top to bottom, the leftmost pixel in the high bit, and a
// set bit is white. Every update writes the frame as a PNG: F75X_SCREEN_DIR (default ./screens)
// gets screen.png, the latest frame; with F75X_SCREEN_FRAMES=1 also frame-00001.png, ... for
// each changed frame.
using System;
using System.IO;

namespace Core.Hardware
{
    public static class Display
    {
        public const int Width = 400;
        public const int Height = 240;
        const int Stride = Width / 8;

        public enum Colours : byte
        {
            BLACK = 0x00,
            WHITE = 0xFF
        }

        public static byte[] Buffer = NewWhite();

        static bool on;
        static readonly object sync = new object();
        static byte[] lastFrame;
        static int frameNumber = -1;

        /// <summary>When the screen last changed (ticks); the keypad waits for the screen to settle.</summary>
        internal static long LastUpdate;

        static byte[] NewWhite()
        {
            byte[] b = new byte[Stride * Height];
            for (int i = 0; i < b.Length; i++) b[i] = (byte)Colours.WHITE;
            return b;
        }

        public static void On() { on = true; }

        public static void Off() { on = false; }

        public static void InitSPI() { on = true; }

        /// <summary>Clears the frame buffer and the screen to white.</summary>
        public static void Clear()
        {
            for (int i = 0; i < Buffer.Length; i++) Buffer[i] = (byte)Colours.WHITE;
            Update(Buffer);
        }

        public static void Update()
        {
            Update(Buffer);
        }

        /// <summary>Fills the whole screen with one byte value (the frame buffer is left as it is).</summary>
        public static void Update(byte value)
        {
            byte[] frame = new byte[Stride * Height];
            for (int i = 0; i < frame.Length; i++) frame[i] = value;
            Update(frame);
        }

        public static void Update(byte[] buffer)
        {
            LastUpdate = DateTime.Now.Ticks;
            if (!on || buffer == null) return;
            byte[] frame = new byte[Stride * Height];
            System.Buffer.BlockCopy(buffer, 0, frame, 0, Math.Min(frame.Length, buffer.Length));
            lock (sync)
            {
                string dir = StandIn.Get("F75X_SCREEN_DIR", "screens");
                Directory.CreateDirectory(dir);
                Png.Write(Path.Combine(dir, "screen.png"), frame, Width, Height);
                if (StandIn.Get("F75X_SCREEN_FRAMES", "0") == "1" && (lastFrame == null || !Same(frame, lastFrame)))
                {
                    if (frameNumber < 0) frameNumber = LastFrameNumber(dir);
                    frameNumber++;
                    Png.Write(Path.Combine(dir, "frame-" + frameNumber.ToString("00000") + ".png"), frame, Width, Height);
                }
                lastFrame = frame;
            }
        }

        /// <summary>Inverts rows y .. y+height-1 and shows the result.</summary>
        public static void Invert(int y, int height)
        {
            for (int row = Math.Max(0, y); row < Math.Min(Height, y + height); row++)
                for (int i = row * Stride; i < (row + 1) * Stride; i++) Buffer[i] ^= 0xFF;
            Update(Buffer);
        }

        /// <summary>Moves the rows from startRow down to the bottom up by the given number of rows.</summary>
        public static void ShiftBufferBlock(ref byte[] buffer, int startRow, int rows)
        {
            for (int row = Math.Max(startRow, rows); row < Height; row++)
                System.Buffer.BlockCopy(buffer, row * Stride, buffer, (row - rows) * Stride, Stride);
        }

        /// <summary>The index in Buffer of the byte that holds pixel (x, y).</summary>
        public static int GetScreenBufferIndex(int x, int y)
        {
            return y * Stride + x / 8;
        }

        static bool Same(byte[] a, byte[] b)
        {
            for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) return false;
            return true;
        }

        static int LastFrameNumber(string dir)
        {
            int max = 0;
            foreach (string f in Directory.GetFiles(dir, "frame-*.png"))
            {
                int n;
                if (int.TryParse(Path.GetFileNameWithoutExtension(f).Substring(6), out n) && n > max) max = n;
            }
            return max;
        }

        /// <summary>Power on: numbering of kept frames continues after those in the folder.</summary>
        internal static void Reset()
        {
            lock (sync) { frameNumber = -1; lastFrame = null; }
        }
    }
}
