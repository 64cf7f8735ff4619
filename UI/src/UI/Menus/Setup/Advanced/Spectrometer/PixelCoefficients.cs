/*
 * Lists six calibration coefficients, C0 to C5, and opens a text prompt to edit the chosen one.
 * The prompt is prefilled from settings and saves through one of six static callbacks that forward
 * to UpdateCoefficient with their index. The static CurrentSelectedItem is saved before leaving,
 * so the new instances, including those passed to the prompt, reopen on the same row.
 */
using System;
using Microsoft.SPOT;

namespace UI.Menus.Setup.Advanced.Spectrometer
{
    class PixelCoefficients : IMenu
    {
        /// <summary>
        /// Static 1-based row that outlives instances; DefaultItem returns it.
        /// </summary>
        public static int CurrentSelectedItem = 1;
        /// <summary>
        /// Row n−1 names setting key Device.Spectrometer.Cn, and the index sent to
        /// UpdateCoefficient and the switch case follow the same mapping.
        /// </summary>
        private string[] mMenuItems = new string[]{ "C0","C1","C2","C3","C4","C5" };
        private Core.Text.Menus.Setup.Advanced.Spectrometer.AbstractBaseClass language;

        public PixelCoefficients()
        {
            if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) { language = new Core.Text.Menus.Setup.Advanced.Spectrometer.English(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) { language = new Core.Text.Menus.Setup.Advanced.Spectrometer.Portuguese(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.CHINESE) { language = new Core.Text.Menus.Setup.Advanced.Spectrometer.Chinese(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.SPANISH) { language = new Core.Text.Menus.Setup.Advanced.Spectrometer.Spanish(); }
        }

        public int DefaultItem()
        {
            return CurrentSelectedItem;
        }

        public string[] MenuItems()
        {
            return mMenuItems;
        }


        /// <summary>
        /// A prompt callback receives only the value, so each wrapper fixes the coefficient index.
        /// </summary>
        public static bool UpdateC0(Object value)
        {
            return UpdateCoefficient(0, value);
        }
        public static bool UpdateC1(Object value)
        {
            return UpdateCoefficient(1, value);
        }
        public static bool UpdateC2(Object value)
        {
            return UpdateCoefficient(2, value);
        }
        public static bool UpdateC3(Object value)
        {
            return UpdateCoefficient(3, value);
        }
        public static bool UpdateC4(Object value)
        {
            return UpdateCoefficient(4, value);
        }
        public static bool UpdateC5(Object value)
        {
            return UpdateCoefficient(5, value);
        }
        /// <summary>
        /// The value is accepted only when it parses as a double strictly inside float range. The
        /// text exactly as typed, not the parsed number, is what gets written. For example,
        /// "1.5E-3" is stored as typed, "3.4E39" parses but is above Single.MaxValue and is
        /// rejected, and "1.2.3" fails to parse.
        /// </summary>
        private static bool UpdateCoefficient(int aCoefficient, Object value)
        {
            bool valid = false;

            double coefficent = 0;
            string input = (string)value;
            if (Double.TryParse(input, out coefficent))
            {
                if (coefficent > Single.MinValue && coefficent < Single.MaxValue)
                {
                    Core.Utils.Settings.Write("Device.Spectrometer.C" + aCoefficient, input);
                    valid = true;
                }
            }
           
            return valid;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Left)
            {
                CurrentSelectedItem = MenuController.CurrentMenuItem;
                MenuController.Setup(new Menu());
                MenuController.Draw();
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Right)
            {
                CurrentSelectedItem = MenuController.CurrentMenuItem;

                string currentcoeff = "";
                UI.Input.TextPromptValue.ValueChanged delg = null;

                // CurrentMenuItem is 1-based, so case n edits Cn. The stored text is read with a
                // default of "300" for C0, "3" for C1 and "0" for the rest.
                switch (MenuController.CurrentMenuItem - 1)
                {
                    case 0:
                        currentcoeff = Core.Utils.Settings.Read("Device.Spectrometer.C" +(MenuController.CurrentMenuItem - 1), "300", 64);
                        delg = new UI.Input.TextPromptValue.ValueChanged(UpdateC0);
                        break;

                    case 1:
                        currentcoeff = Core.Utils.Settings.Read("Device.Spectrometer.C" +(MenuController.CurrentMenuItem - 1), "3", 64);
                        delg = new UI.Input.TextPromptValue.ValueChanged(UpdateC1);
                        break;
                    case 2:
                        currentcoeff = Core.Utils.Settings.Read("Device.Spectrometer.C" +(MenuController.CurrentMenuItem - 1), "0", 64);
                        delg = new UI.Input.TextPromptValue.ValueChanged(UpdateC2);
                        break;
                    case 3:
                        currentcoeff = Core.Utils.Settings.Read("Device.Spectrometer.C" +(MenuController.CurrentMenuItem - 1), "0", 64);
                        delg = new UI.Input.TextPromptValue.ValueChanged(UpdateC3);
                        break;
                    case 4:
                        currentcoeff = Core.Utils.Settings.Read("Device.Spectrometer.C" +(MenuController.CurrentMenuItem - 1), "0", 64);
                        delg = new UI.Input.TextPromptValue.ValueChanged(UpdateC4);
                        break;
                    case 5:
                        currentcoeff = Core.Utils.Settings.Read("Device.Spectrometer.C" + (MenuController.CurrentMenuItem - 1), "0", 64);
                        delg = new UI.Input.TextPromptValue.ValueChanged(UpdateC5);
                        break;
                }

                // A blank stored value is shown as "0" so the prompt never starts empty.
                if (currentcoeff.Trim().Length == 0)
                {
                    currentcoeff = "0";
                }

                UI.Input.TextPromptValue tpv = new UI.Input.TextPromptValue(delg);
                tpv.Type = UI.Input.TextPromptValueType.String;

                // Digits, E, minus and point allow scientific notation. "%C" in the prompt text is
                // replaced by the coefficient name, for example C2.
                UI.Input.GenericTextInput gti = new UI.Input.GenericTextInput("0123456789E-.".ToCharArray(), Core.Utils.StringUtils.Replace(language.PIXEL_COEFFICIENT_PROMPT, "%C", mMenuItems[MenuController.CurrentMenuItem - 1]), currentcoeff.ToCharArray(), tpv, new PixelCoefficients(), new PixelCoefficients());
                MenuController.Setup(gti);
                gti.Draw(UI.Input.GenericDataInput.TextPromptDataType.Numeric);
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Up)
            {
                MenuController.ScrollUp();
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Down)
            {
                MenuController.ScrollDown();
            }
        }
    }
}
