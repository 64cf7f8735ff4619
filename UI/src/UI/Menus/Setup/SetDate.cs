/*
 * Lets the user edit the clock digit by digit, then applies the result to the hardware clock and
 * the system time. All editing state is static and shared with the setup menu, which seeds it, and
 * with DatePrompt, which draws it. Value holds twelve digits as MMddyyyyHHmm, CursorX is the digit
 * being edited and CursorY is its index in Characterset. Up and Down cycle the digit, and Left and
 * Right move the cursor. Moving left past the first digit exits without changes; moving right past
 * the last validates and applies the date.
 */
using System;
using Core.Utils;
using static Core.Text.Phrases;
using Core.Screens;
using KeyPad = Core.Hardware.KeyPad;
using KeyCode = Core.Hardware.KeyPad.KeyCode;

using Microsoft.SPOT;

namespace UI.Menus.Setup
{
    public class SetDate : IMenu
    {
        private Core.Text.Menus.Setup.SetDateTime.AbstractBaseClass language = null;
        /// <summary>
        /// Index into Value, 0–11 while editing; it reaches 12 only when the user moves past the
        /// last digit to submit.
        /// </summary>
        public static int CursorX = 0;
        /// <summary>
        /// Index in Characterset of the digit under the cursor; Up and Down rely on it matching
        /// Value[CursorX].
        /// </summary>
        public static int CursorY = 0;
        public static char[] Characterset = new char[]
                                                     {
                                                         '0', '1', '2', '3', '4',
                                                         '5', '6', '7', '8', '9'
                                                     };
        /// <summary>
        /// Set once from the clock when the type is first used; the setup menu reseeds it before
        /// each edit.
        /// </summary>
        public static char[] Value = DateTime.Now.ToString("MMddyyyyHHmm").ToCharArray();
        /// <summary>
        /// True while the invalid-date message is shown. In that state Left retries, Right
        /// abandons, and Up and Down only beep.
        /// </summary>
        public static bool ErrorShown = false;
        /// <summary>
        /// Menu to return to on exit or success; when it is null, a new setup menu is used.
        /// </summary>
        public IMenu LeftMenu;

        public SetDate()
        {
            if (OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) language = new Core.Text.Menus.Setup.SetDateTime.English();
            else if (OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) language = new Core.Text.Menus.Setup.SetDateTime.Portuguese();
            else if (OldSettings.Language == Core.Text.Phrases.Language.CHINESE) language = new Core.Text.Menus.Setup.SetDateTime.Chinese();
            else if (OldSettings.Language == Core.Text.Phrases.Language.SPANISH) language = new Core.Text.Menus.Setup.SetDateTime.Spanish();
        }

        private string[] mMenuItems = new string[] { " " };

        public int DefaultItem()
        {
            return 1;
        }

        public string[] MenuItems()
        {
            return mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == KeyCode.Left)
            {
                KeyPad.PlaySound();

                //Check to see if we've been shown an error or not
                if (ErrorShown)
                {
                    //Draw the Set Date Interface
                    ErrorShown = false;
                    Core.Utils.DrawingUtils.ClearScreenBuffer(false);

                    DatePrompt p = new DatePrompt();
                    p.DrawText(language.SET_DATE_TIME_PROMPT);
                    // Retry: the failed submit left CursorX at 12, so the cursor is put back on
                    // the last minute digit.
                    CursorX = Value.Length - 1;
                    p.Draw();

                    return;
                }
                else
                {
                    //Scroll the screen.
                    CursorX--;
                    // Moving left past the first digit leaves without setting the clock.
                    if (CursorX < 0)
                    {
                        if (LeftMenu != null)
                        {
                            MenuController.Setup(LeftMenu);
                            MenuController.Draw();
                        }
                        else
                        {
                            MenuController.Setup(new Setup.Menu());
                            MenuController.Draw();
                        }
                    }
                    else
                    {
                        DatePrompt p = new DatePrompt();
                        // Repaints the digit just left without a highlight, then points CursorY at
                        // the new digit before highlighting it.
                        if (CursorX < (Value.Length - 1))
                        {
                            p.Draw(CursorX + 1);
                            CursorY = Array.IndexOf(Characterset, Value[CursorX]);
                        }
                        p.Draw();
                    }
                }
            }
            else if (aKeyCode == KeyCode.Right)
            {
                //Check to see if we've been shown an error or not
                if (ErrorShown)
                {
                    // Abandon: the error is cleared and the date is never applied.
                    ErrorShown = false;
                    Core.Hardware.Beeper.On(250);
                    if (LeftMenu != null)
                    {
                        MenuController.Setup(LeftMenu);
                        MenuController.Draw();
                    }
                    else
                    {
                        MenuController.Setup(new Setup.Menu());
                        MenuController.Draw();
                    }
                    return;
                }
                else
                {
                    //Scroll the screen.
                    CursorX++;
                    KeyPad.PlaySound();

                    // A value of twelve means the cursor moved past the last digit, which submits
                    // the date.
                    if (CursorX == Value.Length)
                    {
                        //The user must have pressed the right button to exit after entering a date
                        GenericMessage.DrawCentered("Processing...");

                        DateTime newDate = DateTime.Now;
                        bool errorShown = false;

                        try
                        {
                            // Each field is range-checked; for example, hour 24 fails the > 23
                            // test. Values that pass these checks but are rejected by the DateTime
                            // constructor also end in the catch.
                            int hour = int.Parse(new string(Value, 8, 2));
                            if (hour > 23) throw new Exception();

                            int minute = int.Parse(new string(Value, 10, 2));
                            if (minute > 59) throw new Exception();

                            int month = int.Parse(new string(Value, 0, 2));
                            if (month > 12) throw new Exception();

                            int day = int.Parse(new string(Value, 2, 2));
                            if (day > 31) throw new Exception();

                            // Years outside 1800–2300 are refused before they reach the clock.
                            int year = int.Parse(new string(Value, 4, 4));
                            if (year > 2300 || year < 1800) throw new Exception();

                            newDate = new DateTime(year, month, day, hour,
                                minute, 0);

                            // The hardware clock and the system time are both set to the same
                            // value, with seconds set to zero.
                            Core.Hardware.RTC.SetTime(newDate);

                            Microsoft.SPOT.Hardware.Utility.SetLocalTime(newDate);
                            Core.Environment.lastKeypress = DateTime.Now.Ticks;
                        }
                        catch
                        {
                            errorShown = true;
                        }

                        // The message offers abort or retry. ErrorShown switches the key handling
                        // to that choice while CursorX stays at 12.
                        if (errorShown) //Date is in incorrect format
                        {
                            ErrorMessage error = new ErrorMessage();
                            error.Draw(language.INVALID_DATE_TIME, ErrorMessage.MessageType.AbortRetry);
                            ErrorShown = true;
                            Core.Hardware.Beeper.On(250);
                        }
                        else
                        {
                            if (LeftMenu != null)
                            {
                                MenuController.Setup(LeftMenu);
                                MenuController.Draw();
                            }
                            else
                            {
                                MenuController.Setup(new Setup.Menu());
                                MenuController.Draw();
                            }
                        }
                    }
                    else if (CursorX > 0)
                    {
                        // Repaints the previous digit without a highlight, moves CursorY to the
                        // new digit, then highlights it.
                        DatePrompt p = new DatePrompt();
                        p.Draw(CursorX - 1);
                        CursorY = Array.IndexOf(Characterset, Value[CursorX]);
                        p.Draw();
                    }
                }

            }
            else if (aKeyCode == KeyCode.Down)
            {
                if (ErrorShown)
                {
                    Core.Hardware.Beeper.On(250);
                    return;
                }
                else
                {
                    // Down steps to the previous character, wrapping from '0' to '9' (index -1
                    // becomes 9), and writes it into Value before redrawing the cursor cell.
                    CursorY--;
                    if (CursorY == -1) CursorY = Characterset.Length - 1;
                    Value[CursorX] = Characterset[CursorY];

                    KeyPad.PlaySound();
                    DatePrompt p = new DatePrompt();
                    p.Draw();
                }
            }
            else if (aKeyCode == KeyCode.Up)
            {
                if (ErrorShown)
                {
                    Core.Hardware.Beeper.On(250);
                    return;
                }
                else
                {
                    // Up steps forward, wrapping from '9' back to '0'.
                    CursorY++;
                    if (CursorY == Characterset.Length) CursorY = 0;
                    Value[CursorX] = Characterset[CursorY];

                    KeyPad.PlaySound();
                    DatePrompt p = new DatePrompt();
                    p.Draw();
                }
            }
        }
    }
}
