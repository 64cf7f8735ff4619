// Stand-in for the device's ESP32 Wi-Fi module (one module: all instances share its state).
// Networks: F75X_WIFI_NETWORKS, "SSID=passphrase;SSID2=passphrase2" (an empty passphrase is an
// open network); Connect succeeds for a listed network with its passphrase.
// Server calls do real TCP (no TLS) to the host and port given, after F75X_HOSTS maps names:
// "fruitmaps.com=127.0.0.1:8081;192.168.1.192:8080=127.0.0.1:8081" (name or name:port =
// address[:port]). A host that is neither mapped nor a loopback address is not contacted.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Core.Hardware
{
    public class Esp32
    {
        public static bool Enabled;
        public static string SSID = "NotSet";
        public static string NetworkKey = "";

        static bool initialized;
        static string connectedSSID;

        public bool Init()
        {
            initialized = true;
            connectedSSID = null;
            return true;
        }

        public void Deinit()
        {
            initialized = false;
            connectedSSID = null;
        }

        public bool FactoryReset()
        {
            return Init();
        }

        /// <summary>The networks in range, each as "SSID (signal)".</summary>
        public string[] GetNetworks()
        {
            List<string> list = new List<string>();
            if (!initialized) return list.ToArray();
            // Signal strengths here are made up and not measured: the first listed network reads
            // -48 dBm and each next one 7 dBm less (-48, -55, -62, ...), so the order of
            // F75X_WIFI_NETWORKS alone sets them, unlike a real ESP32 scan, which reports the
            // measured strength of each network.
            int rssi = -48;
            foreach (KeyValuePair<string, string> n in Networks())
            {
                list.Add(n.Key + " (" + rssi + " dBm)");
                rssi -= 7;
            }
            return list.ToArray();
        }

        public bool Connect(string ssid, string key)
        {
            connectedSSID = null;
            if (!initialized || ssid == null) return false;
            foreach (KeyValuePair<string, string> n in Networks())
                if (n.Key == ssid && n.Value == (key ?? "")) connectedSSID = ssid;
            return connectedSSID != null;
        }

        public bool IsConnected(string ssid)
        {
            return connectedSSID != null && connectedSSID == ssid;
        }

        public bool ConnectToDefaultNetwork()
        {
            return Connect(SSID, NetworkKey);
        }

        /// <summary>Opens a link to the server (TLS is not reproduced): true if it answers.</summary>
        public bool ConnectServer(string host, string port, bool ssl, int keepAlive)
        {
            try
            {
                using (TcpClient c = Open(host, port)) return c != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Sends the request text and returns the body of the reply ("" when none).</summary>
        public string SendServerData(string host, string port, string request)
        {
            try
            {
                using (TcpClient c = Open(host, port))
                {
                    if (c == null) return "";
                    NetworkStream s = c.GetStream();
                    byte[] req = Encoding.UTF8.GetBytes(request);
                    s.Write(req, 0, req.Length);
                    return ReadBody(s);
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        static TcpClient Open(string host, string port)
        {
            if (connectedSSID == null) return null;
            string address;
            int p;
            if (!Resolve(host, port, out address, out p)) return null;
            TcpClient c = new TcpClient();
            c.ReceiveTimeout = c.SendTimeout = 5000;
            if (!c.ConnectAsync(address, p).Wait(3000) || !c.Connected)
            {
                c.Dispose();
                return null;
            }
            return c;
        }

        static bool Resolve(string host, string port, out string address, out int p)
        {
            host = (host ?? "").Trim();
            address = host;
            p = 0;
            int.TryParse(port, out p);
            string map = StandIn.Get("F75X_HOSTS", "");
            string target = null;
            foreach (string entry in map.Split(';', ','))
            {
                int eq = entry.IndexOf('=');
                if (eq < 0) continue;
                string from = entry.Substring(0, eq).Trim();
                if (string.Equals(from, host + ":" + p, StringComparison.OrdinalIgnoreCase)) { target = entry.Substring(eq + 1).Trim(); break; }
                if (target == null && string.Equals(from, host, StringComparison.OrdinalIgnoreCase)) target = entry.Substring(eq + 1).Trim();
            }
            if (target != null)
            {
                int colon = target.LastIndexOf(':');
                if (colon > 0 && int.TryParse(target.Substring(colon + 1), out p)) target = target.Substring(0, colon);
                address = target;
                return p > 0;
            }
            IPAddress ip;
            bool loopback = host.Equals("localhost", StringComparison.OrdinalIgnoreCase) || (IPAddress.TryParse(host, out ip) && IPAddress.IsLoopback(ip));
            if (!loopback) Console.Error.WriteLine("[esp32] " + host + ":" + port + " is not mapped in F75X_HOSTS; not contacted");
            return loopback && p > 0;
        }

        /// <summary>Reads one HTTP reply and returns its body.</summary>
        static string ReadBody(NetworkStream s)
        {
            List<byte> data = new List<byte>();
            byte[] buf = new byte[4096];
            int headerEnd = -1, length = -1, n;
            while ((n = s.Read(buf, 0, buf.Length)) > 0)
            {
                for (int i = 0; i < n; i++) data.Add(buf[i]);
                if (headerEnd < 0)
                {
                    string text = Encoding.ASCII.GetString(data.ToArray());
                    headerEnd = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (headerEnd >= 0)
                    {
                        headerEnd += 4;
                        foreach (string line in text.Substring(0, headerEnd).Split('\n'))
                            if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                                int.TryParse(line.Substring(15).Trim(), out length);
                    }
                }
                if (headerEnd >= 0 && length >= 0 && data.Count >= headerEnd + length) break;
            }
            if (headerEnd < 0) return "";
            int count = length >= 0 ? Math.Min(length, data.Count - headerEnd) : data.Count - headerEnd;
            return Encoding.UTF8.GetString(data.ToArray(), headerEnd, count);
        }

        static IEnumerable<KeyValuePair<string, string>> Networks()
        {
            foreach (string entry in StandIn.Get("F75X_WIFI_NETWORKS", "").Split(';'))
            {
                if (entry.Trim().Length == 0) continue;
                int eq = entry.IndexOf('=');
                yield return eq < 0 ? new KeyValuePair<string, string>(entry.Trim(), "")
                                    : new KeyValuePair<string, string>(entry.Substring(0, eq).Trim(), entry.Substring(eq + 1));
            }
        }
    }
}
