/*
 * Paged menu base: allItems holds the whole list, and MenuItems returns only the slice for the
 * current page, sized by MenuController.Rows. Selection state lives in static fields, so every
 * menu built on this class shares it. A constructor that sets those fields before the menu is
 * shown decides the starting page and row. Up and Down change page at the first or last row and
 * otherwise let MenuController scroll. Left and Right pass the highlighted text to overridable
 * hooks, which only beep here.
 */
using System;
using Microsoft.SPOT;
using Core.Hardware;
using Core.Utils;
using Core.Text; 

namespace UI.Menus
{
    public class ExtendedMenuBaseClass :IMenu
    {
        /// <summary>
        /// Absolute 1-based item across all pages; -1 means unknown, which makes MenuItems show the
        /// first page.
        /// </summary>
        public static int CurrentSelectedItem = -1; 
        /// <summary>
        /// 1-based row within the current page.
        /// </summary>
        public static int CurrentSelectedVisibleItem = 1;
        public static int CurrentPage = 0;
        public static int TotalPages = 0;
        /// <summary>
        /// While false, each MenuItems call rebuilds the page slice from the statics.
        /// </summary>
        protected bool hasSetVisibleItems = false;

        protected string[] mMenuItems = new string[0];
        protected string[] allItems = new string[1] {"(Empty menu)" };

        public ExtendedMenuBaseClass()
        {
            
        }

        /// <summary>
        /// Resets the shared selection to the first row of the first page and drops the cached
        /// slice.
        /// </summary>
        protected void Init()
        {

            CurrentSelectedVisibleItem = 1;
            CurrentSelectedItem = 1; 
            CurrentPage = 0;
            TotalPages = 0; 
            mMenuItems = new string[0];
        }

        public static void ResetDefaultItem()
        {
            //ensure we aren't scrolled down on the menu
            CurrentSelectedItem = 1;
            CurrentSelectedVisibleItem = 1;
        }

        public int DefaultItem()
        {
            return CurrentSelectedVisibleItem; 
        }

        /// <summary>
        /// Builds the slice for the current page. With MenuController.Rows at 8 and 19 items there
        /// are 3 pages; item 19 gives page 2, row 3 and a last-page array of 19 % 8 = 3 entries. A
        /// selected item beyond the list leaves CurrentPage and the row as they were.
        /// </summary>
        public string[] MenuItems()
        {

            if (!hasSetVisibleItems)
            {

                if(allItems.Length == 0)
                {
                    return new string[0];
                }

                //figure out how many pages we have
                TotalPages = allItems.Length / MenuController.Rows + (allItems.Length % MenuController.Rows == 0 ? 0 : 1);



                //figure out what item we are on in this page
                if (CurrentSelectedItem != -1)
                {
                    if (allItems.Length >= CurrentSelectedItem)
                    {
                        // Row 0 means the last row of the previous page: item 16 with 8 rows gives
                        // page 2 row 0, corrected to page 1 row 8, and page -1 is clamped to 0.
                        CurrentPage = CurrentSelectedItem / MenuController.Rows;
                        CurrentSelectedVisibleItem = CurrentSelectedItem % MenuController.Rows;

                        if (CurrentSelectedVisibleItem == 0)
                        {
                            CurrentPage--;
                            if (CurrentPage == -1)
                            {
                                CurrentPage = 0;
                            }
                            CurrentSelectedVisibleItem = MenuController.Rows;
                        }
                    }
                }
                else
                {
                    CurrentPage = 0;
                }
                // Only the last page can be short; a list that divides evenly fills it.
                if (CurrentPage + 1 == TotalPages)
                {
                    mMenuItems = new string[allItems.Length % MenuController.Rows == 0 ? MenuController.Rows : allItems.Length % MenuController.Rows];
                }
                else
                {
                    mMenuItems = new string[8];
                }

                // Copy the page's entries out of allItems, starting at page times rows.
                int startIndex = CurrentPage * MenuController.Rows;

                Array.Copy(allItems, startIndex, mMenuItems, 0, mMenuItems.Length);
            }  
            return mMenuItems;
        }

        public virtual void OnLeft(string aCurrentMenuItemText)
        {
            Core.Hardware.Beeper.On(200);
        }

        public virtual void OnRight(string aCurrentMenuItemText)
        {
            Core.Hardware.Beeper.On(200);
        }

        public virtual void OnUp()
        {
            // On the first row of a later page, move to the last row of the previous page (page 2
            // with 8 rows selects item 16), and clear the cached slice so the redraw rebuilds it.
            if ((MenuController.CurrentMenuItem == 1) && CurrentPage > 0)
            {
                CurrentSelectedItem = CurrentPage * MenuController.Rows;
                CurrentSelectedVisibleItem = MenuController.Rows;
                hasSetVisibleItems = false;
                mMenuItems = new string[0];
                CurrentPage--;
                MenuController.Draw();
                Core.Hardware.Display.Update();
            }
            else
            {
                MenuController.ScrollUp();
            }
        }
        public virtual void OnDown()
        {
            // On the last row of a page that is not the final one, move to the first row of the
            // next page, e.g. page 0 to page 1 selects item 9 with 8 rows.
            if ((MenuController.CurrentMenuItem == MenuController.Rows) && CurrentPage < TotalPages - 1)
            {
                CurrentSelectedVisibleItem = 1;
                hasSetVisibleItems = false;
                mMenuItems = new string[0];
                CurrentPage++;
                CurrentSelectedItem = CurrentPage * MenuController.Rows + 1;
                MenuController.Draw();
                Core.Hardware.Display.Update();
            }
            else
            {
                MenuController.ScrollDown();
            }
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Left)
            {
                // Remember the highlighted row and hand its text to the hook; CurrentMenuItem is
                // 1-based.
                CurrentSelectedVisibleItem = MenuController.CurrentMenuItem;
                OnLeft(mMenuItems[MenuController.CurrentMenuItem - 1]);
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Right)
            {
                CurrentSelectedVisibleItem = MenuController.CurrentMenuItem;
                OnRight(mMenuItems[MenuController.CurrentMenuItem - 1]);
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Up)
            {
               
                OnUp();

                // With more than one page, the scrollbar is redrawn showing the 1-based page
                // number before the display update.
                if (TotalPages > 1)
                {
                    DrawingUtils.DrawVerticalScrollbar(TotalPages, CurrentPage + 1, true);
                    Core.Hardware.Display.Update();
                }
                else
                {
                    Core.Hardware.Display.Update();
                }


            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Down)
            {
                OnDown();

                if (TotalPages > 1)
                {
                    DrawingUtils.DrawVerticalScrollbar(TotalPages, CurrentPage + 1, true);
                    Core.Hardware.Display.Update();
                }
                else
                {
                    Core.Hardware.Display.Update();
                }
            }

        }
    }
}
