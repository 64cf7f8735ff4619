// Stand-in for the servers the device apps upload to: the data server and FruitMaps. One small
// HTTP server bound to 127.0.0.1 on the port given (0: a free port; the first line printed names
// it), storing what it receives under the folder given:
//   GET /F75X/                              the device's probe: answers "OK"
//   GET /F75X/?device=D&dat=ID&len=N&index=I&size=S&bin=HEX
//                                           a chunk of a measurement file, written at I into
//                                           <folder>/<D>/<ID>.f750dat
//   GET /F75X/?device=D&log=NAMEHEX&len=N&size=S&bin=HEX
//                                           the next chunk of a text log, appended to
//                                           <folder>/<D>/<name> (a new upload, or another
//                                           announced length, starts it over)
//   GET /devices/f751/?json=JSON            a FruitMaps upload, stored as
//                                           <folder>/fruitmaps/<n>.json
// A chunk is answered "OK 1" while the file lacks bytes and "OK 0" once it is complete (the
// device takes a reply ending in "0" as done); a malformed request gets 400 and no body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace DataServer
{
    public static class Program
    {
        static string root;
        static readonly object sync = new object();
        static readonly Dictionary<string, bool[]> datReceived = new Dictionary<string, bool[]>();
        static readonly Dictionary<string, long> logReceived = new Dictionary<string, long>();
        static readonly Dictionary<string, long> logLength = new Dictionary<string, long>();

        public static int Main(string[] args)
        {
            int port;
            if (args.Length != 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: DataServer <port> <folder>");
                return 2;
            }
            root = Path.GetFullPath(args[1]);
            Directory.CreateDirectory(root);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/ storing under " + root);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Task.Run(() => Serve(client));
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 10000;
                    NetworkStream s = client.GetStream();
                    string requestLine = ReadHead(s);
                    if (requestLine == null) return;
                    int status;
                    string body = Handle(requestLine, out status);
                    byte[] b = Encoding.UTF8.GetBytes(body);
                    string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Bad Request") + "\r\nContent-Type: text/plain\r\nContent-Length: " + b.Length + "\r\nConnection: close\r\n\r\n";
                    byte[] h = Encoding.ASCII.GetBytes(head);
                    s.Write(h, 0, h.Length);
                    s.Write(b, 0, b.Length);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("error: " + e.Message);
                }
            }
        }

        /// <summary>Reads up to the blank line after the headers; returns the request line.</summary>
        static string ReadHead(NetworkStream s)
        {
            StringBuilder text = new StringBuilder();
            int c;
            while ((c = s.ReadByte()) >= 0)
            {
                if (text.Length == 0 && (c == '\r' || c == '\n')) continue;
                text.Append((char)c);
                if (text.Length >= 4 && text[text.Length - 1] == '\n' && (text.ToString().EndsWith("\r\n\r\n") || text.ToString().EndsWith("\n\n"))) break;
                if (text.Length > 65536) return null;
            }
            string all = text.ToString();
            int eol = all.IndexOf('\n');
            return eol < 0 ? null : all.Substring(0, eol).TrimEnd('\r');
        }

        static string Handle(string requestLine, out int status)
        {
            status = 400;
            string[] parts = requestLine.Split(' ');
            if (parts.Length < 2 || parts[0] != "GET") return "";
            string target = parts[1];
            int q = target.IndexOf('?');
            string path = q < 0 ? target : target.Substring(0, q);
            Dictionary<string, string> query = new Dictionary<string, string>();
            if (q >= 0)
                foreach (string pair in target.Substring(q + 1).Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0) query[pair.Substring(0, eq)] = pair.Substring(eq + 1);
                }

            lock (sync)
            {
                if (path == "/F75X/" || path == "/F75X")
                {
                    if (query.ContainsKey("dat")) return Dat(query, ref status);
                    if (query.ContainsKey("log")) return Log(query, ref status);
                    status = 200;
                    return "OK";
                }
                if ((path == "/devices/f751/" || path == "/devices/f751") && query.ContainsKey("json"))
                {
                    string json = Uri.UnescapeDataString(query["json"]);
                    string dir = Path.Combine(root, "fruitmaps");
                    Directory.CreateDirectory(dir);
                    int n = Directory.GetFiles(dir, "*.json").Length + 1;
                    string file = Path.Combine(dir, n.ToString("0000") + ".json");
                    File.WriteAllText(file, json);
                    Console.WriteLine("fruitmaps: " + file);
                    status = 200;
                    return "OK";
                }
            }
            return "";
        }

        static string Dat(Dictionary<string, string> query, ref int status)
        {
            byte[] data;
            long len, index;
            if (!Chunk(query, out data, out len) || !long.TryParse(Get(query, "index"), out index) || index < 0 || index + data.Length > len) return "";
            string id = Get(query, "dat");
            if (!IsHex(id) || id.Length == 0) return "";
            string file = Path.Combine(DeviceFolder(query), id + ".f750dat");
            bool[] got;
            if (!datReceived.TryGetValue(file, out got) || got.Length != len)
            {
                got = new bool[len];
                datReceived[file] = got;
            }
            using (FileStream f = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Write))
            {
                f.SetLength(len);
                f.Position = index;
                f.Write(data, 0, data.Length);
            }
            for (long i = index; i < index + data.Length; i++) got[i] = true;
            bool complete = Array.TrueForAll(got, b => b);
            Console.WriteLine("dat " + file + " " + (index + data.Length) + "/" + len + (complete ? " complete" : ""));
            status = 200;
            return complete ? "OK 0" : "OK 1";
        }

        static string Log(Dictionary<string, string> query, ref int status)
        {
            byte[] data;
            long len;
            if (!Chunk(query, out data, out len)) return "";
            string nameHex = Get(query, "log");
            if (!IsHex(nameHex) || nameHex.Length == 0) return "";
            string name = Path.GetFileName(Encoding.UTF8.GetString(Convert.FromHexString(nameHex)).Replace('\\', '/'));
            if (name.Length == 0 || name == "." || name == "..") return "";
            string file = Path.Combine(DeviceFolder(query), name);
            long have, announced;
            if (!logReceived.TryGetValue(file, out have) || have >= len || !logLength.TryGetValue(file, out announced) || announced != len) have = 0;
            logLength[file] = len;
            using (FileStream f = new FileStream(file, have == 0 ? FileMode.Create : FileMode.Append, FileAccess.Write))
                f.Write(data, 0, data.Length);
            have += data.Length;
            logReceived[file] = have;
            Console.WriteLine("log " + file + " " + have + "/" + len + (have >= len ? " complete" : ""));
            status = 200;
            return have >= len ? "OK 0" : "OK 1";
        }

        static bool Chunk(Dictionary<string, string> query, out byte[] data, out long len)
        {
            data = null;
            string bin = Get(query, "bin");
            int size;
            if (!long.TryParse(Get(query, "len"), out len) || len < 0 || !int.TryParse(Get(query, "size"), out size)
                || size != bin.Length || bin.Length % 2 != 0 || !IsHex(bin)) return false;
            data = Convert.FromHexString(bin);
            return true;
        }

        static string DeviceFolder(Dictionary<string, string> query)
        {
            StringBuilder d = new StringBuilder();
            foreach (char c in Uri.UnescapeDataString(Get(query, "device")))
                if (char.IsLetterOrDigit(c) || c == '-' || c == '_') d.Append(c);
            string dir = Path.Combine(root, d.Length > 0 ? d.ToString() : "unknown");
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string Get(Dictionary<string, string> query, string key)
        {
            string v;
            return query.TryGetValue(key, out v) ? v : "";
        }

        static bool IsHex(string s)
        {
            foreach (char c in s) if (!Uri.IsHexDigit(c)) return false;
            return true;
        }
    }
}
