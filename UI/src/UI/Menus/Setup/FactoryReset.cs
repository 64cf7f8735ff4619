/*
 * Performs either a reload of settings from the SD card or a full reset to factory defaults,
 * chosen by the flag passed to the constructor, once the user presses Right. Left goes back to the
 * advanced setup menu. The factory path ends by shutting the environment down and blocking
 * forever. As a result, only the SD path reaches the beeps and the return to the advanced menu.
 */
using System.Threading;
using Core.Hardware;
using Core.Screens;
using Phrases = Core.Text.Phrases;
using Core.Utils;

using UI.Menus.Setup.Advanced;
using Core.Text.Menus.Setup.Advanced.FactoryReset;

namespace UI.Menus.Setup
{
    internal class FactoryReset : IMenu
    {
        private bool useSD;
        /// <summary>
        /// Empty: this screen has no selectable items and only reacts to Left and Right.
        /// </summary>
        private string[] mMenuItems = { };

        public FactoryReset(bool aUseSD)
        {
            useSD = aUseSD;
        }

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
                MenuController.Setup(new UI.Menus.Setup.Advanced.Menu());
                MenuController.Draw();
                return;
            }
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                Beeper.On(5);
                DrawingUtils.ClearScreenBuffer(true);
                GenericMessage.DrawCentered("Processing...");
                if (useSD)
                {
                    Utils.LoadSettingsFromSDCard();
                }
                else
                {
                    // Defaults are loaded, applied and saved, then read back from storage and
                    // applied again, so the running state comes from what was actually stored.
                    Settings.LoadFactoryDefaults();
                    Settings.Apply();
                    Settings.Save();
                    Settings.Load();
                    Settings.Apply();
                }

                // The localized text is needed only for the factory completion message; the SD
                // path shows a fixed English string.
                AbstractBaseClass language = null;

                if (OldSettings.Language == Phrases.Language.ENGLISH)
                    language = new Core.Text.Menus.Setup.Advanced.FactoryReset.English();
                else if (OldSettings.Language == Phrases.Language.PORTUGUESE)
                    language = new Core.Text.Menus.Setup.Advanced.FactoryReset.Portuguese();
                else if (OldSettings.Language == Phrases.Language.CHINESE)
                    language = new Core.Text.Menus.Setup.Advanced.FactoryReset.Chinese();
                else if (OldSettings.Language == Phrases.Language.SPANISH)
                    language = new Core.Text.Menus.Setup.Advanced.FactoryReset.Spanish();
                if (useSD)
                {
                    GenericMessage.DrawCentered("Settings loaded.");
                }
                else
                {
                    GenericMessage.DrawCentered(language.FACTORY_RESET_COMPLETE, true);
                    Core.Environment.Shutdown();
                    // Blocks this thread indefinitely after Shutdown, so nothing below runs in the
                    // factory branch.
                    Thread.Sleep(System.Threading.Timeout.Infinite);
                }
                language = null;
                Beeper.On(250);
                Beeper.On(250);
                Beeper.On(250);
                MenuController.Setup(new UI.Menus.Setup.Advanced.Menu());
                MenuController.Draw();
            }
        }
    }
}
