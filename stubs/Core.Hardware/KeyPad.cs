// Stand-in for the device's keypad. Key names (Left, Right, Up, Down, Save, Power; any case) are
// read from standard input, one a line (blank lines and lines starting with # are skipped); the
// end of input presses Power (again each time it is taken) so a scripted run ends.
// Keys are pressed one at a time, each only once the screen has been still for
// F75X_KEY_DELAY_MS (default 150) and the firmware has handled the one before:
// - while the key interrupt is enabled, keys are not ignored, a handler is attached and no
//   handler is running (and, while OnlyAllowPower is set, only Power), a key is raised as the
//   interrupt would: keyCode is set and OnKeyDown runs on a thread of its own;
// - otherwise the key waits for the firmware to poll with SetKeyCode. As a real key is released
//   before it can be pressed again, a poll sees a new key only after a poll that saw none.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;

namespace Core.Hardware
{
    public class KeyPad
    {
        public class KeyCode
        {
            public const int Left = 1;
            public const int Right = 2;
            public const int Up = 3;
            public const int Down = 4;
            public const int Save = 5;
            public const int Power = 6;
        }

        public enum SoundVolume : byte
        {
            Off = 0,
            Low = 1,
            Medium = 2,
            High = 3
        }

        /// <summary>True from a key-down event until its handler returns; the firmware clears it
        /// to let the next key in while a handler waits on a dialog.</summary>
        public static bool HandlingKeypress
        {
            get { return handling; }
            set { handling = value; }
        }

        /// <summary>A key pressed while no handler took it (none: keys wait for a handler).</summary>
        public static int LastUnhandledKeyCode;

        public event NativeEventHandler OnKeyDown;

        /// <summary>The key last pressed; callers clear it and SetKeyCode sets it again.</summary>
        public int keyCode;

        public bool IgnoreKeys;
        public SoundVolume SoundVolumeLevel = SoundVolume.Medium;

        public bool OnlyAllowPower
        {
            get { return onlyAllowPower; }
            set
            {
                onlyAllowPower = value;
                Touch();
                // The boot opens the keypad before it draws its next screen: the next key waits
                // ten key delays more, time for that screen to be set up.
                if (!value) lastActivity += 10 * KeyDelay();
            }
        }

        static KeyPad current;
        static FieldInfo lastKeypressField;

        readonly object sync = new object();
        readonly Queue<int> keys = new Queue<int>();
        readonly TextReader input;
        bool onlyAllowPower = true;
        bool interruptEnabled = true;
        bool inputEnded;
        bool releaseSeen = true;
        static volatile bool handling;
        int raised;
        volatile bool stopped;
        long lastActivity;

        public KeyPad()
        {
            Stop();
            input = Console.In;
            current = this;
            Touch();
            Start(ReadInput, "keypad input");
            Start(Dispatch, "keypad interrupt");
        }

        public static void PlaySound()
        {
        }

        /// <summary>Samples the keypad: sets keyCode to a newly pressed key; leaves it as it is when none is.</summary>
        public void SetKeyCode()
        {
            lock (sync)
            {
                if (!releaseSeen) { releaseSeen = true; return; }
                if (!Settled() || !HasKey()) return;
                keyCode = keys.Count > 0 ? keys.Dequeue() : KeyCode.Power;
                releaseSeen = false;
                Touch();
            }
            SetLastKeypress();
        }

        /// <summary>Waits for the next key press.</summary>
        public void WaitForKeypress()
        {
            keyCode = 0;
            SetKeyCode();
            while (keyCode == 0 && !stopped)
            {
                Thread.Sleep(20);
                SetKeyCode();
            }
        }

        public void DisableKeyInterrupt()
        {
            interruptEnabled = false;
        }

        public void ReEnableKeyInterrupt()
        {
            interruptEnabled = true;
        }

        /// <summary>Clears the key, allows all keys again and, if asked, re-enables the interrupt.</summary>
        public void Reset(bool reEnableInterrupt)
        {
            keyCode = 0;
            onlyAllowPower = false;
            if (reEnableInterrupt) interruptEnabled = true;
            Touch();
        }

        internal static void Stop()
        {
            KeyPad k = current;
            if (k != null) k.stopped = true;
            current = null;
            handling = false;
        }

        static KeyPad()
        {
            Halt.Halting += Stop;
        }

        void Start(ThreadStart body, string name)
        {
            Thread t = new Thread(body);
            t.IsBackground = true;
            t.Name = name;
            t.Start();
        }

        void ReadInput()
        {
            try
            {
                string line;
                while (!stopped && (line = input.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    int code = Parse(line);
                    if (code == 0) { Console.Error.WriteLine("[keypad] unknown key: " + line); continue; }
                    lock (sync) keys.Enqueue(code);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[keypad] input: " + e.Message);
            }
            lock (sync) inputEnded = true;
        }

        static int Parse(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "left": return KeyCode.Left;
                case "right": return KeyCode.Right;
                case "up": return KeyCode.Up;
                case "down": return KeyCode.Down;
                case "save": return KeyCode.Save;
                case "power": return KeyCode.Power;
            }
            return 0;
        }

        void Dispatch()
        {
            while (!stopped)
            {
                int code = 0;
                lock (sync)
                {
                    NativeEventHandler handler = OnKeyDown;
                    if (!handling && HasKey() && Settled() && interruptEnabled && !IgnoreKeys && handler != null)
                    {
                        int next = keys.Count > 0 ? keys.Peek() : KeyCode.Power;
                        if (!onlyAllowPower || next == KeyCode.Power)
                        {
                            code = keys.Count > 0 ? keys.Dequeue() : KeyCode.Power;
                            keyCode = code;
                            releaseSeen = false;
                            handling = true;
                            Touch();
                        }
                    }
                }
                if (code == 0)
                {
                    Thread.Sleep(10);
                    continue;
                }
                int id = ++raised;
                Start(delegate { Raise(code, id); }, "keypad key-down");
            }
        }

        /// <summary>Runs the key-down handlers on a thread of their own, as the interrupt does, so
        /// a handler that waits on a dialog can get the keys that follow.</summary>
        void Raise(int code, int id)
        {
            try
            {
                NativeEventHandler handler = OnKeyDown;
                if (handler != null) handler((uint)code, 0, DateTime.Now);
            }
            catch (DeviceHaltedException)
            {
                stopped = true;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[keypad] key handler: " + e);
            }
            finally
            {
                if (raised == id) handling = false;
                Touch();
            }
        }

        bool HasKey()
        {
            return !stopped && (keys.Count > 0 || inputEnded);
        }

        /// <summary>The screen and the keypad have been still long enough for the next key
        /// (or a key has waited ten times as long, for screens that keep changing).</summary>
        bool Settled()
        {
            long delay = KeyDelay();
            long now = DateTime.Now.Ticks;
            long last = Math.Max(lastActivity, Display.LastUpdate);
            return now - last >= delay || now - lastActivity >= 10 * delay;
        }

        /// <summary>F75X_KEY_DELAY_MS in ticks.</summary>
        static long KeyDelay()
        {
            return (long)(StandIn.GetFloat("F75X_KEY_DELAY_MS", 150) * TimeSpan.TicksPerMillisecond);
        }

        void Touch()
        {
            lastActivity = DateTime.Now.Ticks;
        }

        /// <summary>A key seen by polling counts as a key press for the firmware's idle timers
        /// (Core.Environment.lastKeypress), as it does on the device.</summary>
        static void SetLastKeypress()
        {
            if (lastKeypressField == null)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type t = a.GetType("Core.Environment");
                    if (t != null) { lastKeypressField = t.GetField("lastKeypress", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static); break; }
                }
            }
            if (lastKeypressField != null && lastKeypressField.FieldType == typeof(long))
                lastKeypressField.SetValue(null, DateTime.Now.Ticks);
        }
    }
}
