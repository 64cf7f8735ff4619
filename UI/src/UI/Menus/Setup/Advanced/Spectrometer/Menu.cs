/*
 * Spectrometer sub-menu with two entries: pixel coefficients, which opens a list, and DAC offset,
 * which opens a numeric prompt. The prompt's callback either stores a typed offset directly or
 * sweeps the DAC until the average spectrum count reaches a typed target. The static
 * DefaultVisibleItem keeps the highlight across instances, including the ones handed to the
 * prompt.
 */
using System;
using Microsoft.SPOT;

namespace UI.Menus.Setup.Advanced.Spectrometer
{
    class Menu : ExtendedMenuBaseClass
    {
        /// <summary>
        /// Written in OnLeft and OnRight, read by the constructor, so returning here reselects the
        /// last row.
        /// </summary>
        private static int DefaultVisibleItem = 1;
        private Core.Text.Menus.Setup.Advanced.Spectrometer.AbstractBaseClass language;

        public Menu()
        {
            if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) { language = new Core.Text.Menus.Setup.Advanced.Spectrometer.English(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) { language = new Core.Text.Menus.Setup.Advanced.Spectrometer.Portuguese(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.CHINESE) { language = new Core.Text.Menus.Setup.Advanced.Spectrometer.Chinese(); }
            else if (Core.Utils.OldSettings.Language == Core.Text.Phrases.Language.SPANISH) { language = new Core.Text.Menus.Setup.Advanced.Spectrometer.Spanish(); }

            CurrentSelectedVisibleItem = DefaultVisibleItem;
            SetMenuItems();
        }
        private void SetMenuItems()
        {
            hasSetVisibleItems = false;
            // Entry order is fixed: the coefficients entry first, then the DAC offset.
            allItems = new string[] { language.SPECTROMETER_PIXEL_COEFFICIENTS, language.SPECTROMETER_DAC_OFFSET };
        }

        public override void OnLeft(string aCurrentMenuItemText)
        {
            DefaultVisibleItem = CurrentSelectedVisibleItem;
            MenuController.Setup(new UI.Menus.Setup.Advanced.Menu());

            MenuController.Draw();

        }
        /// <summary>
        /// Callback for the DAC offset prompt. The entered number is a target
        /// average count, not a DAC value. Only targets above 100 start a sweep.
        /// </summary>
        public static bool CalibrateDACOffset(Object value)
        {
            bool valid = false;
           
            // A value in the open range 0 to 1 skips the sweep and reaches the range check below
            // unchanged, so it is stored as the offset itself. Values from 1 to 100 fail that
            // check and return false.
            float spectDAC = (float)((double)value);

            if (spectDAC > 100.0f)
            {
                // Analog power is enabled and allowed 300 ms to settle before the first reading.
                Core.Hardware.AnalogVoltage.Enable();
                System.Threading.Thread.Sleep(300);

                float calibrateCounts = spectDAC;

                spectDAC = 0.0f;

                // The sweep starts at 0.001 with coarse 0.01 steps below 1.0. Each step waits 200
                // ms after setting the DAC, then reads and averages the first 256 pixels.
                float dacStep = 0.01f;
                float dac = 0.001f;
                while (dac < 1.0f)
                {
                    Core.Hardware.Watchdog.Reset();

                    Core.Hardware.Spectrometer.SetDAC(dac);
                    System.Threading.Thread.Sleep(200);
                    Core.Hardware.Spectrometer.Read(10f, 10);

                    float sum = 0;
                    for (uint i = 0; i < 256; i++)
                    {
                        sum += Core.Hardware.Spectrometer.LastSpectra[i];
                    }

                    sum /= 256;

                    // Once the average is within 5000 counts of the target, the step drops to
                    // 0.001 for the remaining approach. For example, with target 20000, an average
                    // of 16000 switches to fine steps.
                    if ((sum > (calibrateCounts - 5000)) && (sum < (calibrateCounts + 5000)))
                    {
                        dacStep = 0.001f;
                    }


                    // A match within ±100 counts ends the sweep with that DAC value. Otherwise the
                    // spectrum and the tried value are drawn, and the DAC moves on.
                    if ((sum > (calibrateCounts - 100)) && (sum < (calibrateCounts + 100)))
                    {
                        spectDAC = dac;
                        break;
                    }
                    else
                    {
                        float[] minMax = Core.Utils.MathUtils.MinMax(Core.Hardware.Spectrometer.LastSpectra);

                        Core.Utils.DrawingUtils.ClearScreenBuffer(true);
                        Core.Screens.GenericMessage.DrawCentered(false, "Autocalibrating DAC Offset...");
                        Utils.DrawSpectra(2.0f, 0, 28, 228, Core.Hardware.Spectrometer.LastSpectra, minMax[0], minMax[1], 35, 180);

                        Core.Utils.TinyFont.DrawString("Trying: " + Core.Utils.StringUtils.Format(dac, 3) + "  \\  Avg Counts: " + Core.Utils.StringUtils.Format(sum, 0), 5, 223, false);
                        
                        Core.Hardware.Display.Update();

                        dac += dacStep;
                    }
                }

                // No match before 1.0 leaves spectDAC at 0. The stored offset (default 0.5, kept
                // within 0.01–0.99) is reapplied, and the range check below then returns false.
                if (spectDAC == 0.0f)
                {
                    Core.Hardware.Spectrometer.SetDAC(Core.Utils.Settings.Read("Device.Spectrometer.DACOffset", 0.5f, 0.01f, 0.99f));
                }
            }
 

            if ((spectDAC > 0.0f) && (spectDAC < 1.0f)) //check if valid
            {
                            
                // The offset is stored as text rounded to 3 decimals.
                Core.Utils.Settings.Write("Device.Spectrometer.DACOffset", Core.Utils.StringUtils.Format(spectDAC, 3));
                Core.Hardware.Spectrometer.Read(1f, 10);
                Core.Hardware.Spectrometer.SetDAC(spectDAC);
                valid = true;
            }

            return valid;
        }
        /// <summary>
        /// MenuController.CurrentMenuItem is 1-based, hence the −1 when indexing. The same value is
        /// kept as the remembered row.
        /// </summary>
        public override void OnRight(string aCurrentMenuItemText)
        {
            CurrentSelectedItem = MenuController.CurrentMenuItem;
            DefaultVisibleItem = CurrentSelectedItem;

            if (mMenuItems[MenuController.CurrentMenuItem - 1].Equals(language.SPECTROMETER_PIXEL_COEFFICIENTS))
            {
                MenuController.Setup(new PixelCoefficients());
                MenuController.Draw();
            }
            else if (mMenuItems[MenuController.CurrentMenuItem - 1].Equals(language.SPECTROMETER_DAC_OFFSET))
            {
                UI.Input.TextPromptValue.ValueChanged delg = null;
                delg = new UI.Input.TextPromptValue.ValueChanged(CalibrateDACOffset);

                UI.Input.TextPromptValue tpv = new UI.Input.TextPromptValue(delg);
                tpv.Type = UI.Input.TextPromptValueType.Decimal_3;

                // The prompt is prefilled with the stored offset. The typed number is handed to
                // CalibrateDACOffset.
                float dacOffset = Core.Utils.Settings.Read("Device.Spectrometer.DACOffset", 0.5f, 0.01f, 0.99f);

                UI.Input.GenericTextInput gti = new UI.Input.GenericTextInput("0123456789.".ToCharArray(), language.DAC_OFFSET_PROMPT, Core.Utils.StringUtils.Format(dacOffset, 3).ToCharArray(), tpv, new Menu(), new Menu());
                MenuController.Setup(gti);
                gti.Draw(UI.Input.GenericDataInput.TextPromptDataType.Numeric);
            }

        }
    }
}
