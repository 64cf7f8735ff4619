/*
 * Builds the top-level menu from the current language and device state, and turns key presses into
 * moves to other menus. The entries depend on whether an app is loaded, whether any apps are
 * installed, and on board and Wi‑Fi checks. MenuController draws and scrolls the items. It reads
 * DefaultItem through the static CurrentSelectedItem, and each action stores the highlighted
 * position there so the highlight comes back to the same entry when the menu is rebuilt.
 */
using Core.Hardware;
using Core.Screens;
using Core.Text.Menus;
using static Core.Text.Phrases;
using Core.Utils;
using UI.Menus.Setup;
using UI.Menus.Apps;
using System;
using Microsoft.SPOT.Hardware;

namespace UI.Menus
{
    public class MainMenu : IMenu
    {
        private AbstractBaseClass language;
        private string[] mMenuItems;

        /// <summary>
        /// One-based index of the entry to highlight. It is static, so it outlives each MainMenu
        /// instance and is shared by all of them; MenuController.Draw copies it into
        /// CurrentMenuItem.
        /// </summary>
        public static int CurrentSelectedItem = 1;
        
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="MainMenu" /> class.</summary>
        public MainMenu()
        {
            // Picks the phrase set that matches the saved language. Every entry and every
            // comparison in OnKeyDown uses these strings.
            if (Core.Utils.OldSettings.Language == Language.ENGLISH) this.language = new English();
            else if (Core.Utils.OldSettings.Language == Language.PORTUGUESE) this.language = new Portuguese();
            else if (Core.Utils.OldSettings.Language == Language.CHINESE) this.language = new Chinese();
            else if (Core.Utils.OldSettings.Language == Language.SPANISH) this.language = new Spanish();

            // With no app loaded, the menu has only loading and setup: two entries when apps
            // exist, otherwise only SETUP.
            if (Core.Environment.CurrentApp == null)
            {
                if (Core.Environment.Apps.Length > 0)
                {
                    this.mMenuItems = new string[2];
                    this.mMenuItems[0] = language.LOAD_APP;
                    this.mMenuItems[1] = language.SETUP;
                }
                else
                {
                    this.mMenuItems = new string[1];
                    this.mMenuItems[0] = language.SETUP;
                }
            }
            else
            {
                // The upload entry is considered only when the board version is at least 5, the
                // device is not an F750, or Esp32 is enabled. Even then, the app must also ask for
                // it.
                if ((Core.Environment.BoardVersion >= 5) || (!Core.Environment.IsF750) || Esp32.Enabled)
                {
                    if (Core.Environment.CurrentApp != null && Core.Environment.CurrentApp.ShowUploadToFruitMaps)
                    {
                        this.mMenuItems = new string[4];
                        this.mMenuItems[0] = language.MEASUREMENT_OPTIONS;
                        this.mMenuItems[1] = language.BROWSE_RECORDS;
                        this.mMenuItems[2] = language.UPLOAD_TO_FRUITMAPS;
                        this.mMenuItems[3] = language.SETUP;
                    }
                    else
                    {
                        this.mMenuItems = new string[3];
                        this.mMenuItems[0] = language.MEASUREMENT_OPTIONS;
                        this.mMenuItems[1] = language.BROWSE_RECORDS;
                        this.mMenuItems[2] = language.SETUP;
                    }
                }
                else
                {
                    this.mMenuItems = new string[3];
                    this.mMenuItems[0] = language.MEASUREMENT_OPTIONS;
                    this.mMenuItems[1] = language.BROWSE_RECORDS;
                    this.mMenuItems[2] = language.SETUP;
                }

                // Keeps the stored selection inside the new item count. For example, a saved 4
                // from a four-entry menu becomes 2 when only three entries are built.
                if (CurrentSelectedItem > this.mMenuItems.Length)
                {
                    CurrentSelectedItem = 2;
                }
            }
        }

        #endregion

        public int DefaultItem()
        {
            return CurrentSelectedItem;
        }

        public string[] MenuItems()
        {
            return mMenuItems;
        }

        /// <summary>
        /// Tasks to execute when a button is pressed
        /// </summary>
        /// <param name="aKeyCode"></param>
        /// <param name="aTimestamp"></param>
        public void OnKeyDown(int aKeyCode, System.DateTime aTimestamp)
        {
            // Left saves the highlighted position and shows the app's splash screen, or the
            // generic one when no app is loaded.
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                CurrentSelectedItem = MenuController.CurrentMenuItem;
                if (Core.Environment.CurrentApp != null)
                {
                    Core.Environment.CurrentApp.ShowSplashScreen();
                }
                else
                {
                    Utils.ShowSplash();
                }
            }
            else
            {
                if (aKeyCode == KeyPad.KeyCode.Right)
                {
                    // Entries are matched by their text rather than their position, because the
                    // same action sits at different indexes in the different layouts.
                    // MenuController.CurrentMenuItem is one-based, hence the -1.
                    if (this.mMenuItems[MenuController.CurrentMenuItem - 1] == language.LOAD_APP)
                    {
                        CurrentSelectedItem = MenuController.CurrentMenuItem;
                        IMenu appsMenu = new Menus.Apps.Menu();
                        Core.Utils.DrawingUtils.ClearScreenBuffer();
                        MenuController.Setup(appsMenu, false);
                        MenuController.Draw();
                    }
                    else if (this.mMenuItems[MenuController.CurrentMenuItem - 1] == language.MEASUREMENT_OPTIONS)
                    {
                        CurrentSelectedItem = MenuController.CurrentMenuItem;
                        Core.Environment.CurrentApp.ShowAppMenu();
                    }
                    else if (this.mMenuItems[MenuController.CurrentMenuItem - 1] == language.SETUP)
                    {
                        CurrentSelectedItem = MenuController.CurrentMenuItem;
                        // Resets the setup menu's static paging state so it opens on its first
                        // page with the first item highlighted.
                        ExtendedMenuBaseClass.CurrentSelectedItem = 1;
                        Menus.Setup.Menu.DefaultPage = 0;
                        Menus.Setup.Menu.DefaultVisibleItem = 1;
                        Menus.Setup.Menu setupMenu = new Setup.Menu();
                        Core.Utils.DrawingUtils.ClearScreenBuffer();
                        MenuController.Setup(setupMenu, false);
                        MenuController.Draw();
                    }
                    else if (this.mMenuItems[MenuController.CurrentMenuItem - 1] == language.BROWSE_RECORDS)
                    {
                        CurrentSelectedItem = MenuController.CurrentMenuItem;
                        // Records are browsed only if at least one ".f750dat" file exists under
                        // LotUtils.Root. The current lot is reset to the root "\" and no file is
                        // selected.
                        if (FileUtils.HasFiles(LotUtils.Root, ".f750dat"))
                        { 
                            Lots.Browse lotsMenu = new Lots.Browse();
                            Core.Environment.CurrentLot = @"\";
                            Core.Environment.CurrentFile = "";
                            // With Render off, MenuController.Draw and the scroll methods stop
                            // drawing, and the lots menu draws itself on the next line.
                            MenuController.Render = false;
                            MenuController.Setup(lotsMenu);
                            lotsMenu.Draw();
                        }
                        else
                        {
                            // With no files, a message and a longer beep are shown, then the main
                            // menu is redrawn in place.
                            GenericMessage.DrawCentered("No measurements found!");
                            Beeper.On(300);
                            MenuController.Draw();
                        }
                    }
                    else
                    {
                        // Entries not matched above get only a short beep.
                        Beeper.On(50);
                    }
                }
                else if (aKeyCode == KeyPad.KeyCode.Up)
                {
                    MenuController.ScrollUp();
                }
                else if (aKeyCode == KeyPad.KeyCode.Down)
                {
                    MenuController.ScrollDown();
                }
            }
        }

    }
}
