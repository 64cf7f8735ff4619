/*
 * Converts numbers to and from little-endian bytes whatever the host's byte order, and reads UTF-8
 * text from byte buffers. The buffer readers take a ref position that each call moves past what it
 * read, so successive calls walk through a record field by field.
 */
using System;
using System.IO;
using System.Text;

namespace Core.Utils
{
  /// <summary>Little-endian conversions used by the binary file formats.</summary>
  public static class BitUtils
  {
    public static bool CompareBytes(byte[] a, byte[] b)
    {
      if (a.Length != b.Length)
        return false;
      for (int i = 0; i < a.Length; i++)
        if (a[i] != b[i])
          return false;
      return true;
    }

    /// <summary>
    /// Reverses in place and returns the same array, so it is only handed arrays made inside this
    /// class.
    /// </summary>
    static byte[] LE(byte[] b)
    {
      if (!BitConverter.IsLittleEndian) Array.Reverse(b);
      return b;
    }

    public static byte[] GetBytes(int aValue) { return LE(BitConverter.GetBytes(aValue)); }
    public static byte[] GetBytes(ushort aValue) { return LE(BitConverter.GetBytes(aValue)); }
    public static byte[] GetFloatBytes(float aValue) { return LE(BitConverter.GetBytes(aValue)); }

    static byte[] Take(byte[] aBuffer, ref int aPos, int aCount)
    {
      byte[] b = new byte[aCount];
      // The bytes are copied first, so reversing never alters aBuffer; e.g. ToInt32 at aPos 10
      // reads bytes 10 to 13 and leaves aPos at 14.
      Array.Copy(aBuffer, aPos, b, 0, aCount);
      aPos += aCount;
      return LE(b);
    }

    public static float ToFloat(byte[] aBuffer, int aPos) { return ToFloat(aBuffer, ref aPos); }
    public static float ToFloat(byte[] aBuffer, ref int aPos) { return BitConverter.ToSingle(Take(aBuffer, ref aPos, 4), 0); }
    public static int ToInt32(byte[] aBuffer, ref int aPos) { return BitConverter.ToInt32(Take(aBuffer, ref aPos, 4), 0); }
    public static ushort ToUShort(byte[] aBuffer, ref int aPos) { return BitConverter.ToUInt16(Take(aBuffer, ref aPos, 2), 0); }

    /// <summary>Reads the next 4 bytes of the stream as a float.</summary>
    public static float ToFloat(Stream aStream)
    {
      byte[] b = new byte[4];
      if (aStream.Read(b, 0, 4) != 4)
        throw new EndOfStreamException();
      int pos = 0;
      return ToFloat(b, ref pos);
    }

    /// <summary>Reads UTF-8 text, prefixed by its byte length in one byte when aLengthPrefixed, else up to a 0 byte.</summary>
    public static string ToString(byte[] aBuffer, ref int aPos, bool aLengthPrefixed)
    {
      int length;
      if (aLengthPrefixed)
        length = aBuffer[aPos++];
      else
        for (length = 0; aPos + length < aBuffer.Length && aBuffer[aPos + length] != 0; length++) { }
      string s = Encoding.UTF8.GetString(aBuffer, aPos, length);
      // The terminator is stepped over: "AB" then a 0 byte at position 0 leaves aPos at 3.
      aPos += aLengthPrefixed ? length : length + 1;
      return s;
    }
  }
}
