// The program's own logic: a measurement's identity and the header of its .f750dat file.
using System;
using System.IO;
using System.Text;

namespace Common
{
    public class Measurement
    {
        public int BinaryFormatVersion = 1;
        public Guid MeasurementID = Guid.NewGuid();
        public DateTime Timestamp = DateTime.Now;
        public string DeviceID = "";
        public string FirmwareVersion = Core.Environment.Version ?? "";
        public string Lot = "";
        public string Tags = "";
        public string Filename = "";
        public long TextFileStartPos;
        public long TextFileEndPos;
        public Model[] Models;

        /// <summary>
        /// Header layout: Int32 format version, 16 bytes measurement ID, Int64 timestamp ticks,
        /// device ID and firmware version (each an Int32 byte count then UTF-8), Int64 text log
        /// start and end positions. A derived measurement writes its body right after it.
        /// </summary>
        public virtual void ToStream(Stream aStream)
        {
            BinaryWriter w = new BinaryWriter(aStream, Encoding.UTF8);
            w.Write(BinaryFormatVersion);
            w.Write(MeasurementID.ToByteArray());
            w.Write(Timestamp.Ticks);
            WriteString(w, DeviceID);
            WriteString(w, FirmwareVersion);
            w.Write(TextFileStartPos);
            w.Write(TextFileEndPos);
            w.Flush();
        }

        /// <summary>Reads the header only, leaving the stream at the body.</summary>
        public virtual void FromStream(Stream aStream)
        {
            BinaryReader r = new BinaryReader(aStream, Encoding.UTF8);
            BinaryFormatVersion = r.ReadInt32();
            MeasurementID = new Guid(ReadBytes(r, 16));
            Timestamp = new DateTime(r.ReadInt64());
            DeviceID = ReadString(r);
            FirmwareVersion = ReadString(r);
            TextFileStartPos = r.ReadInt64();
            TextFileEndPos = r.ReadInt64();
        }

        public virtual void FromBytes(byte[] aData)
        {
            FromStream(new MemoryStream(aData));
        }

        private static void WriteString(BinaryWriter w, string s)
        {
            byte[] data = Encoding.UTF8.GetBytes(s ?? "");
            w.Write(data.Length);
            w.Write(data);
        }

        private static string ReadString(BinaryReader r)
        {
            int length = r.ReadInt32();
            if (length < 0 || length > r.BaseStream.Length - r.BaseStream.Position) throw new IOException("Invalid string length");
            return Encoding.UTF8.GetString(ReadBytes(r, length));
        }

        private static byte[] ReadBytes(BinaryReader r, int count)
        {
            byte[] data = r.ReadBytes(count);
            if (data.Length != count) throw new EndOfStreamException();
            return data;
        }
    }
}
