/*
 * Draws the date and time entry screen from the static state in SetDate. DrawText paints the
 * prompt, the instructions and the whole date from SetDate.Value, but it does not refresh the
 * panel. Draw repaints one digit cell, highlighted if it is at SetDate.CursorX, and then
 * refreshes. Callers run DrawText once, then call Draw after each move or change, passing the old
 * index to clear its highlight.
 */
using System;
using UI.Menus.Setup;
using static Core.Text.Phrases;
using Core.Utils;
using Core.Hardware;

using Microsoft.SPOT;

namespace Core.Screens
{
    public class DatePrompt
    {
        /// <summary>
        /// Clears the buffer first; nothing reaches the panel until Draw calls Display.Update.
        /// </summary>
        public void DrawText(string aPrompt)
        {
            Core.Text.Menus.Setup.SetDateTime.AbstractBaseClass language = null;
            if (OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) language = new Core.Text.Menus.Setup.SetDateTime.English();
            else if (OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) language = new Core.Text.Menus.Setup.SetDateTime.Portuguese();
            else if (OldSettings.Language == Core.Text.Phrases.Language.CHINESE) language = new Core.Text.Menus.Setup.SetDateTime.Chinese();
            else if (OldSettings.Language == Core.Text.Phrases.Language.SPANISH) language = new Core.Text.Menus.Setup.SetDateTime.Spanish();

            Core.Utils.DrawingUtils.ClearScreenBuffer();

            //Check to see if the title prompt has a carriage return in it.
            if (aPrompt.IndexOf('\n') > 0)
            {
                // Only the first two parts are drawn. A prompt whose only break is its first
                // character fails the > 0 test and stays on one line.
                string[] parts = aPrompt.Split('\n');
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                    parts[0], 10, 10, true);
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                    parts[1], 10, 40, true);
            }
            else
            {
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                    aPrompt, 10, 10, true);
            }


            Core.Utils.TinyFont.DrawString(ref Core.Hardware.Display.Buffer,
                language.SCROLL_UP_AND_DOWN_TO_CHANGE_VALUES, 20, 135, true);
            Core.Utils.TinyFont.DrawString(ref Core.Hardware.Display.Buffer,
                language.SCROLL_RIGHT_PAST_THE_DATE_ENTERED_TO_CONTINUE, 20, 165, true);
            Core.Utils.TinyFont.DrawString(ref Core.Hardware.Display.Buffer,
                language.SCROLL_LEFT_PAST_THE_DATE_ENTERED_TO_ABORT, 20, 195, true);
            // Value holds twelve digits as MMddyyyyHHmm, so 031520241405 is drawn as 03/15/2024
            // 14:05 on the row that Draw repaints cell by cell.
            Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                new string(SetDate.Value, 0, 2) + "/" + new string(SetDate.Value, 2, 2)
                + "/" + new string(SetDate.Value, 4, 4) + " " +
                new string(SetDate.Value, 8, 2) + ":" + new string(SetDate.Value, 10, 2), 10, 85, true);
        }

        public void Draw()
        {
            Draw(SetDate.CursorX);
        }

        /// <summary>
        /// Finds the offset of digit aCursorX in the date row: the number of digits before it times
        /// the width of '0', plus the width of each separator already passed.
        /// </summary>
        public void Draw(int aCursorX)
        {
            int colonWidth = SmallFont.MeasureChar(':')[0];
            int spaceWidth = SmallFont.MeasureChar(' ')[0];
            int xLocation = 0;
            int slashWidth = SmallFont.MeasureChar('/')[0];
            int digitWidth = SmallFont.MeasureChar('0')[0];

            // Adds gaps for the separators, each as wide as the small font draws it: "/" after the
            // month and day, " " after the year and ":" after the hour.
            if (aCursorX > 9)
            {
                // Indexes 10–11 are the minutes. For example, index 10 gives 10·digitWidth +
                // 2·slashWidth + spaceWidth + colonWidth.
                xLocation = (digitWidth * aCursorX) + (slashWidth * 2) + spaceWidth + colonWidth;
            }
            else if (aCursorX > 7)
            {
                xLocation = (digitWidth * aCursorX) + (slashWidth * 2) + spaceWidth;
            }
            else if (aCursorX > 3)
            {
                xLocation = (digitWidth * aCursorX) + (slashWidth * 2);
            }
            else if (aCursorX > 1)
            {
                xLocation = (digitWidth * aCursorX) + slashWidth;
            }
            else
            {
                xLocation = (digitWidth * aCursorX);
            }

            // Any index other than the cursor gets a white cell, which erases an old highlight.
            // The cell is 29 pixels high and starts at y 83, two pixels above the text.
            if (aCursorX != SetDate.CursorX)
            {
                string val = new string(SetDate.Value[aCursorX], 1);

                Core.Utils.DrawingUtils.DrawRectangle(
                    10 + xLocation, 83, digitWidth + 1, 29, true, DrawingUtils.PixelColor.White);

                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                    val, 10 + xLocation + 1, 85, true);

                // Update the display
                Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
            }
            else
            {
                // The cursor cell is filled blue and its digit is drawn with the final flag set to
                // false.
                string val = new string(SetDate.Value[aCursorX], 1);

                //Draw Cursor
                Core.Utils.DrawingUtils.DrawRectangle(
                    10 + xLocation, 83, digitWidth + 1, 29, true, DrawingUtils.PixelColor.Blue);

                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                    val, 10 + xLocation + 1, 85, false);

                // Update the display
                Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
            }
        }
    }
}
