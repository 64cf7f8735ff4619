/*
 * Draws a full-screen error by clearing the shared display buffer, writing the message lines in
 * the small or large font, adding the key hints for the chosen message type and then pushing the
 * buffer to the display. Nothing appears until that final update.
 */
using System;
using Core.Text;

using Microsoft.SPOT;

namespace Core.Screens
{
    /// <summary>
    /// Full-screen error with a message followed by key hints that depend on the message type.
    /// </summary>
    public class ErrorMessage
    {
        public enum MessageType
        {
            AbortRetry = 1,
            Continue = 2,
            ContinueRetry = 3
        }

        /// <summary>
        /// Shorthand for the small font.
        /// </summary>
        public void Draw(string aMessage, MessageType aMessageType)
        {
            Draw(false, aMessage, aMessageType);
        }

        public void Draw(bool aBigFont, string aMessage, MessageType aMessageType)
        {
            Core.Utils.DrawingUtils.ClearScreenBuffer();

            //Check to see if the message has a carriage return in it.
            if (aMessage.IndexOf('\n') > 0)
            {
                // Each line is drawn 30 pixels below the one before it, at y = 10 + 30 * i, so a
                // three-line message lands at 10, 40 and 70. A message whose only newline is its
                // first character is not split, because IndexOf then returns 0.
                string[] parts = aMessage.Split('\n');
                for (int i = 0; i < parts.Length; i++)
                {
                    if(aBigFont)
                        Core.Utils.LargeFont.DrawString(ref Core.Hardware.Display.Buffer, parts[i], 10, 10 + (30 * i), true);
                    else
                        Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer, parts[i], 10, 10 + (30 * i), true);
                }
            }
            else
            {
                if (aBigFont)
                    Core.Utils.LargeFont.DrawString(ref Core.Hardware.Display.Buffer, aMessage, 10, 10, true);
                else
                    Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer, aMessage, 10, 10, true);
            }
            // AbortRetry and ContinueRetry show both Right and Left hints, while Continue shows
            // only Right. The key handling is left to the caller.
            if (aMessageType == MessageType.ContinueRetry)
            {
                // This Right hint is fixed English text, unlike the Common phrases used for the
                // other hints.
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                    "Press Right to ignore and continue.", 10, 125, true);
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                    Phrases.Common.PRESS_LEFT_TO_RETRY, 10, 165, true);
            }
            else if (aMessageType == MessageType.AbortRetry)
            {
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                    Phrases.Common.PRESS_RIGHT_TO_ABORT, 10, 125, true);
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                    Phrases.Common.PRESS_LEFT_TO_RETRY, 10, 165, true);
            }
            else
            {
                // Continue, or any value outside the three named ones, such as a cast 0, shows
                // only this Right hint.
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                    Phrases.Common.PRESS_RIGHT_TO_CONTINUE, 10, 125, true);
            }

            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
        
        }
    }
}
