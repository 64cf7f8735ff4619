/*
 * Language picker. Item numbers are the numeric language value plus one, both when preselecting
 * the current language and when storing a choice, so the item order must match Phrases.Language.
 * Choosing the fifth entry is refused with a message and the menu is redrawn. Any other choice is
 * saved and applied through Phrases.Set before returning to the setup menu.
 */
using Core.Hardware;
using Core.Text;
using Core.Utils;

namespace UI.Menus.Setup.Language
{
    internal class Menu : IMenu
    {
        private static int CurrentSelectedItem = 1;

        private string[] mMenuItems;

        public Menu()
        {
            this.mMenuItems = new string[] { Phrases.ENGLISH, Phrases.SPANISH, Phrases.PORTUGUESE, Phrases.CHINESE, Phrases.HEBREW };
            Menu.CurrentSelectedItem = (int)OldSettings.Language + 1;
        }

        public int DefaultItem()
        {
            return Menu.CurrentSelectedItem;
        }

        public string[] MenuItems()
        {
            return this.mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, System.DateTime aTimestamp)
        {
            if (aKeyCode == KeyPad.KeyCode.Left)
            {
                Menu.CurrentSelectedItem = 1;
                MenuController.Setup(new UI.Menus.Setup.Menu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                if (MenuController.CurrentMenuItem == 5) {
                    Beeper.On(250);
                    Core.Screens.GenericMessage.DrawCentered("חסר טקסט בשפה", true, "הקש על מקש כלשהו כדי להמשיך");
                    MenuController.Draw();
                    return;
                } 
                
                // Example: item 3, PORTUGUESE, becomes value 2, which is then stored as a float
                // under the language key.
                OldSettings.Language = (Phrases.Language)((byte)MenuController.CurrentMenuItem - 1);
                
                Settings.Write("Device.Language", (float)OldSettings.Language);
                Settings.Save();
                // Phrases.Set is called before the setup menu below is constructed and drawn.
                Phrases.Set(OldSettings.Language);
                MenuController.Setup(new UI.Menus.Setup.Menu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Up)
            {
                MenuController.ScrollUp();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Down)
            {
                MenuController.ScrollDown();
            }
        }
    }
}
