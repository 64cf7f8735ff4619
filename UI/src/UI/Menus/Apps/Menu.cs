/*
 * App picker over Core.Environment.Apps. Left goes back to the main menu and Right loads the
 * highlighted app; both store the highlighted row in statics so the next picker opens where this
 * one left off.
 */
using System;
using Microsoft.SPOT;
using Core.Text;
using Core.Hardware;
using Core.Utils; 

namespace UI.Menus.Apps
{
    public class Menu:ExtendedMenuBaseClass
    {
        /// <summary>
        /// Row and page restored by the next constructor, shared by all instances.
        /// </summary>
        static public int DefaultVisibleItem = 1;
        static public int DefaultPage = 0;
        public Menu()
        {

            ExtendedMenuBaseClass.CurrentSelectedVisibleItem = DefaultVisibleItem;
            ExtendedMenuBaseClass.CurrentPage = DefaultPage;
            // Absolute index from page and row at 8 rows per page, e.g. page 1 row 3 gives 11.
            ExtendedMenuBaseClass.CurrentSelectedItem = DefaultPage * 8 + DefaultVisibleItem;

            allItems = Core.Environment.Apps;

            // The current app's position becomes the highlighted row; when it is not listed,
            // IndexOf gives -1 and Max yields row 1.
            ExtendedMenuBaseClass.CurrentSelectedVisibleItem = System.Math.Max((Array.IndexOf(allItems, Core.Environment.CurrentAppFilename) + 1), 1);
        }


        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = ExtendedMenuBaseClass.CurrentSelectedVisibleItem;
            // Going back forgets the page, so the next picker starts on the first page.
            DefaultPage = 0; 
            MenuController.Setup(new MainMenu());
            MenuController.Draw();
        }

        public override void OnRight(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = ExtendedMenuBaseClass.CurrentSelectedVisibleItem;
            DefaultPage = ExtendedMenuBaseClass.CurrentPage;
            Core.Hardware.Beeper.On();
            Core.Hardware.Display.Clear();
            // Loads the app named by the highlighted row of the current page; CurrentMenuItem is
            // 1-based.
            Core.Environment.LoadApp(mMenuItems[MenuController.CurrentMenuItem - 1], false);
        }
    }
}
