// Stand-in helper: writes a 1-bit grayscale PNG (bit 1 = white) from the display's frame buffer,
// with the BCL's deflate and its own CRC-32 and Adler-32.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Core.Hardware
{
    internal static class Png
    {
        static readonly uint[] crcTable = MakeTable();

        static uint[] MakeTable()
        {
            uint[] t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[n] = c;
            }
            return t;
        }

        internal static void Write(string path, byte[] frame, int width, int height)
        {
            int stride = (width + 7) / 8;
            byte[] raw = new byte[(stride + 1) * height];
            for (int y = 0; y < height; y++)
                Buffer.BlockCopy(frame, y * stride, raw, y * (stride + 1) + 1, stride);

            MemoryStream z = new MemoryStream();
            z.WriteByte(0x78); z.WriteByte(0x9C);
            using (DeflateStream d = new DeflateStream(z, CompressionLevel.Fastest, true)) d.Write(raw, 0, raw.Length);
            uint a = 1, b = 0;
            foreach (byte v in raw) { a = (a + v) % 65521; b = (b + a) % 65521; }
            WriteUInt(z, (b << 16) | a);

            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            MemoryStream ihdr = new MemoryStream();
            WriteUInt(ihdr, (uint)width); WriteUInt(ihdr, (uint)height);
            ihdr.Write(new byte[] { 1, 0, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);

            string tmp = path + ".tmp";
            File.WriteAllBytes(tmp, png.ToArray());
            if (File.Exists(path)) File.Delete(path);
            File.Move(tmp, path);
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteUInt(s, (uint)data.Length);
            byte[] t = Encoding.ASCII.GetBytes(type);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            uint c = 0xFFFFFFFFu;
            foreach (byte v in t) c = crcTable[(c ^ v) & 0xFF] ^ (c >> 8);
            foreach (byte v in data) c = crcTable[(c ^ v) & 0xFF] ^ (c >> 8);
            WriteUInt(s, c ^ 0xFFFFFFFFu);
        }

        static void WriteUInt(Stream s, uint v)
        {
            s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
        }
    }
}
