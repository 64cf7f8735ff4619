/*
 * Keeps one shared Esp32 in a static field: connecting creates it if absent, initializes it, joins
 * the network from Esp32's static credentials and polls for a link, while disconnecting
 * deinitializes and clears it.
 */
using Core;
using Core.Hardware;
using UI;
using F75XDeviceApp;

namespace F75XDeviceApp {
    public class WifiUtils {
        /// <summary>
        /// Null means no module is currently active.
        /// </summary>
        public static Esp32 ESP32;

        public static void Disconnect() {
            if (ESP32 != null) {
                ESP32.Deinit();
                ESP32 = null;
            }
        }

        public static bool ConnectToDefaultNetwork() {
            string defaultSSId = Core.Hardware.Esp32.SSID;
            string defaultPassword = Core.Hardware.Esp32.NetworkKey;
            int numTries = 0;

            try {
                if (ESP32 == null) {
                    ESP32 = new Esp32();
                }

                // Init runs on every connect, even when an existing instance is reused.
                ESP32.Init();

                UI.Utils.DrawProgressBar("Processing", "Connecting to network...", "SSID: " + defaultSSId, 0.10f);

                ESP32.Connect(defaultSSId, defaultPassword);

                numTries = 0;
                // Polls with no delay, so up to 50 checks happen back to back.
                while (!ESP32.IsConnected(defaultSSId) && numTries < 50) {
                    numTries++;
                }

                // Fails if the network still does not report a connection after polling.
                if (!ESP32.IsConnected(defaultSSId)) {
                    return false;
                }

            } catch {
                // Any exception becomes false rather than propagating, and the field stays set.
                return false;
            }

            return true;
        }
    }
}
