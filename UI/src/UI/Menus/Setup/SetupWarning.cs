/*
 * Screen with one blank item that acts as a gate before setup. Left goes back to MainMenu, Right
 * opens the setup menu, and any other key does nothing.
 */
using Core.Hardware;

namespace UI.Menus.Setup
{
    internal class SetupWarning : IMenu
    {
        /// <summary>
        /// A single blank entry keeps the item list from being empty.
        /// </summary>
        private string[] mMenuItems = new string[] {
            " "
        };

        public int DefaultItem()
        {
            return 1;
        }

        public string[] MenuItems()
        {
            return this.mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, System.DateTime aTimestamp)
        {
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                MenuController.Setup(new MainMenu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                MenuController.Setup(new Menu());
                MenuController.Draw();
            }
        }
    }
}
