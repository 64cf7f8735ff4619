/*
 * Picker over a caller's string list that only records the outcome in the static Selection: "<-"
 * when Left is pressed, or the highlighted text on Right; it changes no menu itself.
 */
using System;
using Microsoft.SPOT;
using Core.Text;
using Core.Hardware;
using Core.Utils;

namespace UI.Menus
{
    public class GenericMenu:ExtendedMenuBaseClass
    {
        static public string Selection = "";
        static int DefaultVisibleItem = 1;
        public GenericMenu(string[] aMenuItems,string aDefaultSelection)
        {
            // 1-based position of the default, or 1 when it is absent. Page and row use 8 rows, so
            // position 10 gives page 1 row 2. A row of 0, as for position 8, is corrected when
            // MenuItems recomputes page and row from CurrentSelectedItem.
            ExtendedMenuBaseClass.CurrentSelectedItem = System.Math.Max(1,Array.IndexOf(aMenuItems, aDefaultSelection) + 1);

            ExtendedMenuBaseClass.CurrentPage = ExtendedMenuBaseClass.CurrentSelectedItem / 8;
            ExtendedMenuBaseClass.CurrentSelectedVisibleItem = ExtendedMenuBaseClass.CurrentSelectedItem % 8;

            hasSetVisibleItems = false;
            allItems = aMenuItems;
        }
        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = ExtendedMenuBaseClass.CurrentSelectedVisibleItem;
            Selection = "<-"; 
        }
        public override void OnRight(string aCurrentMenuItemText)
        {
            // Stores the row on the current page, not an absolute position.
            ExtendedMenuBaseClass.CurrentSelectedItem = MenuController.CurrentMenuItem;
            DefaultVisibleItem = CurrentSelectedItem;
            
            Selection = aCurrentMenuItemText;
        }
    }
}
