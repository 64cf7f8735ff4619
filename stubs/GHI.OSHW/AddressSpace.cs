// Stand-in for the board's external memory bus: reads and writes at physical addresses, kept in
// this process's memory in 4 KB pages (unwritten memory reads as zero). Like the device's RAM it
// keeps its content across a reboot within the same process.
using System;
using System.Collections.Generic;

namespace GHI.OSHW.Hardware.LowLevel
{
    public static class AddressSpace
    {
        const int PageSize = 4096;
        static readonly Dictionary<uint, byte[]> pages = new Dictionary<uint, byte[]>();

        public static void Write(uint address, byte[] buffer, int offset, int count)
        {
            Copy(address, buffer, offset, count, true);
        }

        public static void Read(uint address, byte[] buffer, int offset, int count)
        {
            Copy(address, buffer, offset, count, false);
        }

        static void Copy(uint address, byte[] buffer, int offset, int count, bool write)
        {
            if (buffer == null) throw new ArgumentNullException("buffer");
            if (offset < 0 || count < 0 || offset + count > buffer.Length) throw new ArgumentOutOfRangeException("count");
            lock (pages)
            {
                while (count > 0)
                {
                    uint page = address / PageSize;
                    int at = (int)(address % PageSize);
                    int n = Math.Min(count, PageSize - at);
                    byte[] p;
                    if (!pages.TryGetValue(page, out p))
                    {
                        p = new byte[PageSize];
                        if (write) pages[page] = p;
                    }
                    if (write) Buffer.BlockCopy(buffer, offset, p, at, n);
                    else Buffer.BlockCopy(p, at, buffer, offset, n);
                    address += (uint)n;
                    offset += n;
                    count -= n;
                }
            }
        }
    }
}
