/*
 * Shows a full-screen prompt and blocks until the keypad answers: Right returns true and Left
 * returns false. The shared key state in Core.Environment.KeyPad is cleared, after a half-second
 * pause, both before waiting and after the answer.
 */
using System;
using Core.Hardware;
using Core.Screens;
using Core.Utils;
using Core.Config;
using System.Threading;

namespace F75XDeviceApp
{
    public class MenuUtils
    {
        public static bool UserPrompt(string aHeading, string aLine1, string aLine2, string aLine3, string aConfirmText, string aAbortText)
        {
            DrawingUtils.ClearScreenBuffer();
            DrawingUtils.DrawRectangle(0, 0, 399, 50, true, DrawingUtils.PixelColor.White);

            SmallFont.DrawString(ref Display.Buffer, aHeading, 10, 14, false);
            SmallFont.DrawString(ref Display.Buffer, aLine1, 10, 75, true);

            SmallFont.DrawString(ref Display.Buffer, aLine2, 10, 100, true);
            SmallFont.DrawString(ref Display.Buffer, aLine3, 10, 125, true);

            TinyFont.DrawString(ref Display.Buffer, aConfirmText, 10, 180, true);
            TinyFont.DrawString(ref Display.Buffer, aAbortText, 10, 205, true);

            Display.Update(Display.Buffer);
            bool ret = false;
            // The pause and reset drop any key code still set from the press that opened the
            // prompt; IgnoreKeys stays set until the answer is read.
            Thread.Sleep(500);
            Core.Environment.KeyPad.keyCode = 0;
            Core.Environment.KeyPad.SetKeyCode();
            Core.Environment.KeyPad.IgnoreKeys = true;
            // Polls without pausing while no key is seen; any other key gives a 10 ms beep, or a
            // 10 ms sleep with sound off, and the wait goes on.
            while (true)
            {
                if (Core.Environment.KeyPad.keyCode == KeyPad.KeyCode.Left)
                {
                    ret = false;
                    break;
                }
                else if (Core.Environment.KeyPad.keyCode == KeyPad.KeyCode.Right)
                {
                    ret = true;
                    break;
                }
                else
                {
                    Core.Environment.KeyPad.keyCode = 0;
                    Core.Environment.KeyPad.SetKeyCode();
                    if (Core.Environment.KeyPad.keyCode != 0)
                    {
                        if ((int)Core.Environment.KeyPad.SoundVolumeLevel > 0)
                        {
                            Beeper.On(10);
                        }
                        else
                        {
                            Thread.Sleep(10);
                        }
                    }
                }
            }

            // The same pause and reset clear the answering press from keyCode before IgnoreKeys is
            // released.
            Thread.Sleep(500);
            Core.Environment.KeyPad.keyCode = 0;
            Core.Environment.KeyPad.SetKeyCode();
            Core.Environment.KeyPad.IgnoreKeys = false;
            return ret;
        }

    }
}
