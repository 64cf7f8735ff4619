/*
 * Builds two confirmation screens in the shared display buffer. Each ends with right-to-confirm
 * and left-to-abort instructions at y 125 and 165, followed by one display update. ConfirmReset
 * asks about a factory reset or, when aUseSD is set, about loading settings from a file on the SD
 * card. ConfirmSetFactoryDefaults asks about saving the current settings as the new factory
 * defaults. Neither reads keys; the calling menu handles the answer.
 */
using System;
using Core.Text;
using Core.Utils;

using Microsoft.SPOT;

namespace Core.Screens
{
    public class ConfirmReset
    {
        public void Draw(bool aUseSD)
        {
            Core.Utils.DrawingUtils.ClearScreenBuffer();

            // Picks the factory-reset wording for the language in OldSettings; each of the four
            // recognised languages has its own subclass.
            Core.Text.Menus.Setup.Advanced.FactoryReset.AbstractBaseClass language = null;
            if (OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) language = new Core.Text.Menus.Setup.Advanced.FactoryReset.English();
            else if (OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) language = new Core.Text.Menus.Setup.Advanced.FactoryReset.Portuguese();
            else if (OldSettings.Language == Core.Text.Phrases.Language.CHINESE) language = new Core.Text.Menus.Setup.Advanced.FactoryReset.Chinese();
            else if (OldSettings.Language == Core.Text.Phrases.Language.SPANISH) language = new Core.Text.Menus.Setup.Advanced.FactoryReset.Spanish();

            // The SD-card question is fixed English text and does not use the localized lines;
            // only the reset question does.
            if (aUseSD)
            {
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
					"Are you sure you want to overwrite", 10, 10, true);
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
					"existing settings with those in", 10, 40, true);
				Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
					"\\\\SD\\\\F75XSettings.txt", 10, 70, true);
            }
            else
            {
				Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
					language.CONFIRM_FACTORY_RESET_LINE_1, 10, 10, true);
				Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
					language.CONFIRM_FACTORY_RESET_LINE_2, 10, 40, true);
				Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
					language.CONFIRM_FACTORY_RESET_LINE_3, 10, 70, true); 
            }
				// Both branches share these two instruction lines, drawn below the three question
				// lines at 30-pixel spacing.
				Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
					Phrases.Common.PRESS_RIGHT_TO_CONFIRM, 10, 125, true);
				Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
					Phrases.Common.PRESS_LEFT_TO_ABORT, 10, 165, true);

            language = null;
            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
        }
    }

    /// <summary>
    /// Same layout as ConfirmReset, but its question text is fixed English whatever the language
    /// setting.
    /// </summary>
    public class ConfirmSetFactoryDefaults
    {
        public void Draw()
        {
            Core.Utils.DrawingUtils.ClearScreenBuffer();

            Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                "Are you sure you want to overwrite", 10, 10, true);
            Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                "factory defaults with the current", 10, 40, true);
            Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                "settings?", 10, 70, true);
            Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                Phrases.Common.PRESS_RIGHT_TO_CONFIRM, 10, 125, true);
            Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,
                Phrases.Common.PRESS_LEFT_TO_ABORT, 10, 165, true);

            Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
        }
    }
}
