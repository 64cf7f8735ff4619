/*
 * Keeps one active menu as static state, draws its items as rows of the small font, and moves an
 * inverted highlight band when the user scrolls. A menu is installed with Setup, then drawn with
 * Draw. Draw must run before any scroll, because it sets the font height and visible-row offsets
 * that ScrollUp and ScrollDown depend on. When the highlight passes the top or bottom row, the
 * screen buffer is shifted by one row height and the newly visible item is drawn into the freed
 * band. The Render flag lets a menu take over its own drawing while still using the same index
 * tracking.
 */
using Core.Hardware;
using Core.Screens;
using Core.Utils;
using Microsoft.SPOT;
using System;

namespace UI.Menus
{
    public class MenuController
    {
        /// <summary>
        /// One-based index of the highlighted item within CurrentMenu.MenuItems().
        /// </summary>
        public static int CurrentMenuItem = 1;
        public static IMenu CurrentMenu = null;
        /// <summary>
        /// Row pitch in pixels (font height plus 1). It stays 0 until Draw runs.
        /// </summary>
        private static int fontHeight = 0;
        /// <summary>
        /// Pixel offset of the bottom visible row, measured from OffsetY.
        /// </summary>
        private static int lastVisibleRow = 0;
        public static int Rows = 8;
        /// <summary>
        /// One-based index of the item shown in the top row. A row's zero-based screen position is
        /// CurrentMenuItem minus this value.
        /// </summary>
        private static int firstVisibleRow = 0;
        public static int OffsetY = 6;
        public static bool Render = true;

        public static void Setup(IMenu aMenu)
        {
            Setup(aMenu, true);
        }

        /// <summary>
        /// Calls MenuItems() once and discards the result, so menus that rebuild their item list
        /// inside MenuItems have it filled before key handling.
        /// </summary>
        public static void Setup(IMenu aMenu, bool aShowProcessing)
        {
            CurrentMenu = aMenu;
            aMenu.MenuItems();
        }

        public static void Draw()
        {
            if (Render)
            {
                if (CurrentMenu != null)
                {
                    // Example: a 7-pixel font gives fontHeight 8, and with Rows = 8,
                    // lastVisibleRow = 56.
                    fontHeight = SmallFont.GetFont().Height + 1;
                    lastVisibleRow = fontHeight * (Rows - 1);
                    CurrentMenuItem = CurrentMenu.DefaultItem();
                    firstVisibleRow = 1;
                    string[] menuItems = CurrentMenu.MenuItems();
                    // Draw always starts the list at the top, so the default item maps to row
                    // default - 1. Item 3 highlights row 2, which is the band from y = 6 + 16 - 1
                    // = 21 with height 8.
                    int currentVisibleItem = CurrentMenuItem - firstVisibleRow;
                    
                    Core.Utils.DrawingUtils.ClearScreenBuffer(false);

                    foreach (string menuItem in menuItems)
                    {
                        // Every item is drawn at its own row offset, including items beyond Rows.
                        // Scrolling later shifts them into view.
                        SmallFont.DrawString(ref Display.Buffer, menuItem, 10, OffsetY + (fontHeight * Array.IndexOf(menuItems,menuItem)), true);
                    }
                    InvertBufferRow(currentVisibleItem);

                    // Only ExtendedMenuBaseClass menus get a page scrollbar (when there is more
                    // than one page) and an explicit Display.Update here.
                    if (CurrentMenu.GetType().IsSubclassOf(typeof(ExtendedMenuBaseClass)))
                    {
                        if(ExtendedMenuBaseClass.TotalPages > 1) Core.Utils.DrawingUtils.DrawVerticalScrollbar(ExtendedMenuBaseClass.TotalPages, ExtendedMenuBaseClass.CurrentPage + 1);
                        Display.Update();
                    }
                }
            }
        }

        public static void ScrollDown()
        {
            int currentVisibleItem = CurrentMenuItem - firstVisibleRow;
            // At the last item, Down only sounds the keypad and leaves the highlight where it is.
            if (CurrentMenuItem == CurrentMenu.MenuItems().Length)
            {
                KeyPad.PlaySound();
                return;
            }

            // Inverting the current row again clears its highlight before the index moves.
            if (Render) InvertScreenRow(currentVisibleItem);
            CurrentMenuItem += 1;
            currentVisibleItem = CurrentMenuItem - firstVisibleRow;
            // Reaching row index Rows means the new item is just below the screen. Example: with
            // Rows = 8, top item 1 and current item 8, Down gives item 9 at row 8, so the list
            // scrolls, the top item becomes 2, and item 9 takes row 7.
            if (currentVisibleItem == Rows)
            {
                if (currentVisibleItem != CurrentMenu.MenuItems().Length)
                {
                    firstVisibleRow += 1;
                    currentVisibleItem = CurrentMenuItem - firstVisibleRow;

                    if (Render)
                    {
                        // Shifts the buffer up by one row height, then blanks the bottom band from
                        // x = 1 to Width - 14 before drawing the newly visible item there.
                        Display.ShiftBufferBlock(ref Display.Buffer, fontHeight, fontHeight);
                        for (int theYPosition = OffsetY + lastVisibleRow - 1; theYPosition < Display.Height; theYPosition++)
                        {
                            for (int theXPosition = 0; theXPosition < Display.Width - 14; theXPosition++)
                            {
                                Display.Buffer[Display.GetScreenBufferIndex(theXPosition + 1, theYPosition)] = (byte)Display.Colours.WHITE;
                            }
                        }
                        SmallFont.DrawString(ref Display.Buffer, CurrentMenu.MenuItems()[CurrentMenuItem - 1], 10, OffsetY + lastVisibleRow, true);
                        InvertScreenRow(currentVisibleItem);
                        return;
                        
                    }
                }
            }
            else if (Render) InvertScreenRow(currentVisibleItem);
        }

        public static void ScrollUp()
        {
            int currentVisibleItem = CurrentMenuItem - firstVisibleRow;
            // At the first item, Up only sounds the keypad.
            if (CurrentMenuItem == 1)
            {
                KeyPad.PlaySound();
                return;
            }
            if (Render) InvertScreenRow(currentVisibleItem);

            currentVisibleItem = CurrentMenuItem - firstVisibleRow;
            // Row 0 means the highlight is already on the top visible row, so moving up must
            // scroll the list down by one row instead.
            if (currentVisibleItem == 0)
            {
                if (firstVisibleRow == 0)
                {
                    return;
                }
                CurrentMenuItem -= 1;
                firstVisibleRow -= 1;
                if (Render)
                {
                    // Copies each pixel row from the row one fontHeight above it, working from the
                    // bottom up. This order reads every source row before it is overwritten. The
                    // top band is then blanked and the previous item drawn there.
                    for (int theYPosition = Display.Height - 1; theYPosition >= OffsetY - 1 + fontHeight; theYPosition--)
                    {
                        for (int theXPosition = 0; theXPosition < Display.Width - 14; theXPosition++)
                        {
                            Display.Buffer[Display.GetScreenBufferIndex(theXPosition + 1, theYPosition)] = Display.Buffer[Display.GetScreenBufferIndex(theXPosition + 1, theYPosition - fontHeight)];
                        }
                    }
                    for (int theYPosition = OffsetY - 1; theYPosition < OffsetY - 1 + fontHeight; theYPosition++)
                    {
                        for (int theXPosition = 0; theXPosition < Display.Width - 14; theXPosition++)
                        {
                            Display.Buffer[Display.GetScreenBufferIndex(theXPosition + 1, theYPosition)] = (byte)Display.Colours.WHITE;
                        }
                    }
                    SmallFont.DrawString(ref Display.Buffer, CurrentMenu.MenuItems()[CurrentMenuItem - 1], 10, OffsetY, true);
                    InvertScreenRow(currentVisibleItem);
                    return;
                    
                }
            }
            else
            {
                CurrentMenuItem -= 1;
                currentVisibleItem = CurrentMenuItem - firstVisibleRow;
                if (Render) InvertScreenRow(currentVisibleItem);
            }
        }

        /// <summary>
        /// Plain menus invert through Display.Invert and extended menus through
        /// DrawingUtils.InvertLines. The band starts one pixel above the text baseline offset and
        /// covers one fontHeight.
        /// </summary>
        private static void InvertScreenRow(int aRow)
        {
            if (!CurrentMenu.GetType().IsSubclassOf(typeof(ExtendedMenuBaseClass)))
            {
                Display.Invert(OffsetY + (aRow * fontHeight) - 1, fontHeight);
            }
            else
            {
                DrawingUtils.InvertLines(OffsetY + (aRow * fontHeight) - 1, fontHeight);
            }
        }

        private static void InvertBufferRow(int aRow)
        {
            InvertScreenRow(aRow);
        }
    }
}
