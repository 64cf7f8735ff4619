using System;
using System.IO;
using Core.Utils;
using Core.Screens;
using UI.Input;
using UI.Menus;
using UI.Menus.Lots;
using Core.Hardware;
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;

namespace UI
{
    /// <summary>
    /// Static helpers for the input dialogs, drawing and settings file. Dialog state lives in
    /// static fields, so only one input dialog can be open at a time.
    /// </summary>
    public class Utils
    {
        // Text validation dialog rejects values outside this range
        static float decimalInputDialogMinValue = float.MinValue;
        static float decimalInputDialogMaxValue = float.MaxValue;
        // The float that will be returned by the DecimalInput method
        static float DecimalInputDialogClosed = float.MinValue;
        // Text validation dialog rejects values outside this range
        static int IntegerInputDialogMinValue = int.MinValue;
        static int IntegerInputDialogMaxValue = int.MaxValue;
        // The int that will be returned by the IntegerInput method
        static int IntegerInputDialogClosed = int.MinValue;
        // The string that will be returned by the TextInput methods
        static string TextInputDialogClosed = string.Empty;

        /// <summary>
        /// The alphabet users can select from for non-lot names
        /// </summary>
        public static string TEXT_ALPHABET = "ABCDEFGHIJKLMNOPQRSTUVWXYZ_-.0123456789";

        /// <summary>
        /// The alphabet users can select from for lot names
        /// </summary>
        public static string LOT_ALPHABET = "ABCDEFGHIJKLMNOPQRSTUVWXYZ_\\-0123456789";

        /// <summary>
        /// Set by other code to abandon any dialog loop below; ShowMenu clears it, but the input
        /// dialogs do not, so a stale true makes them return at once.
        /// </summary>
        public static bool ExitMenu = false;

        /// <summary>
        /// Validation callback for the decimal dialog. Returning false leaves the dialog open;
        /// storing the value is what ends the wait loop in DecimalInput.
        /// </summary>
        static bool DecimalInputDialogValueChanged(object value)
        {
            // The dialog passes a boxed double, so unboxing straight to float would throw.
            double f = (double)value;
            if (f < decimalInputDialogMinValue || f > decimalInputDialogMaxValue)
            {
                return false;
            }
            else
            {
                DecimalInputDialogClosed = (float)f;
                return true;
            }
        }

        public static float DecimalInput(string aPrompt, float aCurrentValue, float aMinValue, float aMaxValue, int aDecimalPlaces)
        {
            return DecimalInput(aPrompt, aCurrentValue, aMinValue, aMaxValue, aDecimalPlaces, FontUtils.FontSize.Small);
        }

        /// <summary>
        /// Blocks the calling thread until the value is accepted, the dialog is cancelled, the
        /// device shuts down or ExitMenu is set.
        /// </summary>
        public static float DecimalInput(string aPrompt, float aCurrentValue, float aMinValue, float aMaxValue, int aDecimalPlaces, FontUtils.FontSize aFontSize)
        {
            // float.MinValue is the "still open" sentinel, so a user who enters exactly
            // float.MinValue is treated as if nothing was entered.
            DecimalInputDialogClosed = float.MinValue;

            TextPromptValue.ValueChanged valueChanged = new TextPromptValue.ValueChanged(DecimalInputDialogValueChanged);
            TextPromptValue tpVal = new TextPromptValue(valueChanged);

            // Bounds must be stored before the dialog is drawn, because the callback reads them.
            decimalInputDialogMaxValue = aMaxValue;
            decimalInputDialogMinValue = aMinValue;

            // Restrict range so text input doesn't prevemt entering the max/min values
            if (aCurrentValue > decimalInputDialogMaxValue)
            {
                aCurrentValue = decimalInputDialogMaxValue;
            }

            if (aCurrentValue < decimalInputDialogMinValue)
            {
                aCurrentValue = decimalInputDialogMinValue;
            }

            // Any other count leaves the prompt's default type; the shown text is still formatted
            // to aDecimalPlaces.
            if (aDecimalPlaces == 1)
            {
                tpVal.Type = TextPromptValueType.Decimal_1;
            }
            else if (aDecimalPlaces == 2)
            {
                tpVal.Type = TextPromptValueType.Decimal_2;
            }
            else if (aDecimalPlaces == 3)
            {
                tpVal.Type = TextPromptValueType.Decimal_3;
            }
            else if (aDecimalPlaces == 4)
            {
                tpVal.Type = TextPromptValueType.Decimal_4;
            }
            else if (aDecimalPlaces == 5)
            {
                tpVal.Type = TextPromptValueType.Decimal_5;
            }

            // Minus is only offered when the range allows negatives, e.g. min -5 adds "-" while
            // min 0 does not.
            string decimalAlphabet = "0123456789.";
            if (aMinValue < 0)
            {
                decimalAlphabet += "-";
            }

            GenericTextInput dia = new GenericTextInput(decimalAlphabet.ToCharArray(), aPrompt, StringUtils.Format(aCurrentValue, aDecimalPlaces).ToCharArray(), tpVal, null, null);
            dia.InputFontSize = aFontSize;
            MenuController.Setup(dia);
            dia.Draw(GenericDataInput.TextPromptDataType.AlphaNumeric);

            while (!dia.Canceled && DecimalInputDialogClosed == float.MinValue && !Core.Environment.ShutingDown && !ExitMenu)
            {
                System.Threading.Thread.Sleep(10);
            }

            // On shutdown or exit this returns the sentinel float.MinValue rather than the current
            // value, so callers must check for it.
            if (Core.Environment.ShutingDown || ExitMenu)
            {
                return DecimalInputDialogClosed;
            }

            dia = null;

            // Cancelled with nothing accepted: hand back the clamped starting value, not the
            // caller's original if it lay out of range.
            if (DecimalInputDialogClosed == float.MinValue)
            {
                return aCurrentValue;
            }

            return DecimalInputDialogClosed;
        }

        /// <summary>
        /// Gets called when closing an integer input dialog
        /// </summary>
        /// <param name="value">Value input into the dialog</param>
        /// <returns>True if value is within the min/max, false otherwise</returns>
        static private bool IntegerInputDialogValueChanged(object value)
        {
            int f = 0;
            try
            {
                f = (int)(long)value;
            }
            catch
            {
                return false;
            }

            if (f < IntegerInputDialogMinValue || f > IntegerInputDialogMaxValue)
            {
                return false;
            }
            else
            {
                IntegerInputDialogClosed = f;
                return true;
            }
        }

        /// <summary>
        /// Display a dialog allowing the user to input an integer from a restricted set of values
        /// </summary>
        /// <param name="aPrompt">The prompt to show above the entered value text</param>
        /// <param name="aCurrentValue">The current value</param>
        /// <param name="aMinVal">The minumum value that the user will be allowed to input</param>
        /// <param name="aMaxVal">The maximum value that the user will be allowed to input</param>
        /// <returns>The value input by the user, or the original value if the user presses back</returns>
        public static int IntegerInput(string aPrompt, int aCurrentValue, int aMinVal, int aMaxVal)
        {
            IntegerInputDialogClosed = int.MinValue;

            IntegerInputDialogMinValue = aMinVal;
            IntegerInputDialogMaxValue = aMaxVal;

            TextPromptValue.ValueChanged valueChanged = new TextPromptValue.ValueChanged(IntegerInputDialogValueChanged);
            TextPromptValue tpVal = new TextPromptValue(valueChanged);
            tpVal.Type = TextPromptValueType.Integer;

            // Only digits are offered, so negative values cannot be typed even if aMinVal is below
            // zero.
            GenericTextInput iia = new GenericTextInput("0123456789".ToCharArray(), aPrompt, aCurrentValue.ToString().ToCharArray(), tpVal, null, null);
            MenuController.Setup(iia);
            iia.Draw(GenericDataInput.TextPromptDataType.AlphaNumeric);

            while (!iia.Canceled && IntegerInputDialogClosed == int.MinValue && !Core.Environment.ShutingDown && !ExitMenu)
            {
                System.Threading.Thread.Sleep(10);
            }

            // On shutdown or exit the sentinel int.MinValue is returned, not aCurrentValue.
            if (Core.Environment.ShutingDown || ExitMenu)
            {
                return IntegerInputDialogClosed;
            }

            iia = null;

            if (IntegerInputDialogClosed == int.MinValue)
            {
                return aCurrentValue;
            }

            return IntegerInputDialogClosed;
        }

        /// <summary>
        /// Gets called when entering text
        /// </summary>
        /// <param name="value">Text returned by dialog</param>
        /// <returns>True</returns>
        static private bool TextInputDialogValueChanged(object value)
        {
            TextInputDialogClosed = (string)value;
            return true;
        }

        /// <summary>
        /// Get text input from the user using the default alphabet
        /// </summary>
        /// <param name="aPrompt">The prompt to show above the entered value text</param>
        /// <param name="aCurrentValue">The current text</param>
        /// <returns>The string input by the user, or the original value if the user presses back</returns>
        public static string TextInput(string aPrompt, string aCurrentValue)
        {
            // An empty start value is replaced by one space so the dialog has a character to edit.
            if (aCurrentValue == "")
            {
                aCurrentValue = " ";
            }

            return TextInput(TEXT_ALPHABET, aPrompt, aCurrentValue);
        }

        /// <summary>
        /// Get text input from the user using a specified alphabet
        /// </summary>
        /// <param name="aAlphabet">The alphabet users can select from</param>
        /// <param name="aPrompt">The prompt to show above the entered value text</param>
        /// <param name="aCurrentValue">The current text</param>
        /// <returns>The string input by the user, or the original value if the user presses back</returns>
        public static string TextInput(string aAlphabet, string aPrompt, string aCurrentValue)
        {
            // Puts the keypad back into a state where keys reach the dialog before it is shown.
            Core.Environment.ResetKeyHandler();
            Core.Hardware.KeyPad.HandlingKeypress = false;
            Core.Environment.KeyPad.IgnoreKeys = false;
            Core.Environment.KeyPad.ReEnableKeyInterrupt();

            TextInputDialogClosed = string.Empty;

            // Whitespace-only start text is collapsed to a single space for the same reason as
            // above.
            if (aCurrentValue.Trim().Length == 0)
            {
                aCurrentValue = " ";
            }

            TextPromptValue.ValueChanged valueChanged = new TextPromptValue.ValueChanged(TextInputDialogValueChanged);
            TextPromptValue tpVal = new TextPromptValue(valueChanged);
            tpVal.Type = TextPromptValueType.String;

            GenericTextInput tia = new GenericTextInput(aAlphabet.ToCharArray(), aPrompt, aCurrentValue.ToCharArray(), tpVal, null, null);

            MenuController.Setup(tia);
            tia.Draw(GenericDataInput.TextPromptDataType.AlphaNumeric);

            while (!tia.Canceled && TextInputDialogClosed == string.Empty && !Core.Environment.ShutingDown && !ExitMenu)
            {
                System.Threading.Thread.Sleep(10);
            }

            // Shutdown or exit returns the start value, which may now be " " rather than what the
            // caller passed.
            if (Core.Environment.ShutingDown || ExitMenu)
            {
                return aCurrentValue;
            }

            tia = null;

            if (!string.IsNullOrEmpty(TextInputDialogClosed))
            {
                // Trimmed, so entering only spaces yields an empty string.
                return TextInputDialogClosed.Trim();
            }

            return aCurrentValue;
        }

        /// <summary>
        /// Draws spectra automatically scaled to fit the graph
        /// </summary>
        /// <param name="aData">The data to draw</param>
        /// <param name="aGraphHeight">The height of the graph space (pixels)</param>
        public static void DrawSpectra(float aXScalar, int aXOffset, int aDataFirstPixel, int aDataLastPixel, float[] aData, int aGraphHeight, int aGraphY)
        {
            float[] minMax = MathUtils.MinMax(aData);

            DrawSpectra(aXScalar, aXOffset, aDataFirstPixel, aDataLastPixel, aData, minMax[0], minMax[1], aGraphHeight, aGraphY);
        }

        /// <summary>
        /// Draws spectra using specified min and max y values
        /// </summary>
        /// <param name="aXScalar">Adjusts the pixel width of the spectra</param>
        /// <param name="aData">The data to draw</param>
        /// <param name="aDataMinValue">The minimum value to display, use to make the graph more meaningful</param>
        /// <param name="aDataMaxValue">The maximum value to display, use to make the graph more meaningful</param>
        /// <param name="aGraphHeight">The height of the graph space (pixels)</param>
        public static void DrawSpectra(float aXScalar, int aXOffset, int aDataFirstPixel, int aDataLastPixel, float[] aData, float aDataMinValue, float aDataMaxValue, int aGraphHeight, int aGraphY)
        {
            DrawSpectra(aXScalar, aXOffset, aDataFirstPixel, aDataLastPixel, aData, aDataMinValue, aDataMaxValue, aGraphHeight, aGraphY, DrawingUtils.PixelColor.Black);
        }


        /// <summary>
        /// Draws spectra using specified min and max y values
        /// </summary>
        /// <param name="aXScalar">Adjusts the pixel width of the spectra</param>
        /// <param name="aData">The data to draw</param>
        /// <param name="aDataMinValue">The minimum value to display, use to make the graph more meaningful</param>
        /// <param name="aDataMaxValue">The maximum value to display, use to make the graph more meaningful</param>
        /// <param name="aGraphHeight">The height of the graph space (pixel)</param>
        public static void DrawSpectra(float aXScalar, int aXOffset, int aDataFirstPixel, int aDataLastPixel, float[] aData, float aDataMinValue, float aDataMaxValue, int aGraphHeight, int aGraphY, DrawingUtils.PixelColor aColor)
        {
            // Plots indices aDataFirstPixel up to but not including aDataLastPixel, mapping min to
            // the bottom and max to the top of the graph; e.g. height 100 at Y 20 puts min at 120
            // and max at 20.
            float spread = aDataMaxValue - aDataMinValue;

            try
            {
                for (int i = aDataFirstPixel; i < aDataLastPixel; i++)
                {
                    int xPos = (int)((i - aDataFirstPixel + aXOffset) * aXScalar);
                    int yPos = (int)(aGraphY + (aGraphHeight - ((aData[i] - aDataMinValue) / spread) * aGraphHeight));

                    // Make sure we're not trying to draw off screen
                    if (xPos > 0 && xPos < 399 && yPos > 0 && yPos < 239)
                    {
                        // Each sample is widened to aXScalar columns, rounding a fractional scalar
                        // up; e.g. 2.5 draws 3 columns.
                        for (int x = 0; x < aXScalar; x++)
                        {
                            DrawingUtils.SetPixel(xPos + x, yPos, true, aColor);
                            DrawingUtils.SetPixel(xPos + x, yPos + 1, true, aColor);
                        }
                    }
                }
            }
            catch
            {
                GenericMessage.DrawCentered("Error drawing");
            }
        }

        public static void DrawProgressBar(string aTitle, string aStatus, string aTinyStatus, float aProgress)
        {
            DrawingUtils.ClearScreenBuffer(true);
            string status = aStatus;
            int trimCount = 0;

            // Trims one character at a time and adds "..." until the text fits 380 pixels.
            while (FontUtils.MeasureString(FontUtils.FontSize.Small, status) > 380)
            {
                status = aStatus.Substring(0, aStatus.Length - trimCount) + "...";
                trimCount++;
            }

            LargeFont.DrawString(ref Display.Buffer, aTitle, 5, 8);
            SmallFont.DrawString(ref Display.Buffer, status, 5, 190);

            status = aTinyStatus;
            trimCount = 0;
            while (FontUtils.MeasureString(FontUtils.FontSize.Tiny, status) > 380)
            {
                status = aTinyStatus.Substring(0, aTinyStatus.Length - trimCount) + "...";
                trimCount++;
            }

            TinyFont.DrawString(ref Display.Buffer, status, 5, 222);

            // Bar width is clamped to 1..396 pixels, so progress 0 still shows a sliver and values
            // above 1 stop at full width.
            DrawingUtils.DrawRectangle(0, 125, (int)Math.Max(1, Math.Min(396, 396 * aProgress)), 54, true);

            Display.Update(Display.Buffer);
        }

        /// <summary>
        /// Sets the current lot and file from a folder, a file or nothing, then opens the browser
        /// there.
        /// </summary>
        public static void ShowMeasurement(string aFilePath)
        {
            if (Directory.Exists(aFilePath))
            {
                DirectoryInfo sel = new DirectoryInfo(aFilePath);

                // Folders at or directly under the root open in the root lot.
                if (LotUtils.IsRootFolder(sel.FullName) || LotUtils.IsRootFolder(sel.Parent.FullName))
                {
                    Core.Environment.CurrentLot = "\\";
                    Core.Environment.CurrentFile = sel.FullName;
                }
                else
                {
                    Core.Environment.CurrentLot = LotUtils.GetRelativeLotPath(sel.Parent.FullName);
                    Core.Environment.CurrentFile = sel.FullName;
                }
            }
            else if (File.Exists(aFilePath))
            {
                Core.Environment.CurrentFile = Path.GetFileName(aFilePath);
                Core.Environment.CurrentLot = LotUtils.GetRelativeLotPath(Path.GetDirectoryName(aFilePath));
            }
            else
            {
                Core.Environment.CurrentFile = "";
                Core.Environment.CurrentLot = "\\";
            }

            Browse browse = new Browse();
            MenuController.Setup(browse);
            MenuController.Render = true;
            browse.Draw();
        }

        public static void ShowMainMenu(int aDefaultMenuItem)
        {
            MenuController.Render = true;

            MenuController.Setup(new MainMenu());
            MainMenu.CurrentSelectedItem = aDefaultMenuItem;
            MenuController.Draw();
        }

        /// <summary>
        /// Writes every setting as "key&lt;TAB&gt;value" lines to the card, replacing any earlier
        /// export.
        /// </summary>
        public static void SaveSettingsToSDCard()
        {
            Core.Hardware.Beeper.On(5);
            DrawingUtils.ClearScreenBuffer(true);
            GenericMessage.DrawCentered("Processing...");

            string path = "\\SD\\F75XSettings.txt";

            if (File.Exists(path))
            {
                File.Delete(path);
            }

            FileStream fs = File.OpenWrite(path);
            StreamWriter w = new StreamWriter(fs);

            // Lets the running app push its options into Settings first so the export is current.
            if (Core.Environment.CurrentApp != null)
            {
                Core.Environment.CurrentApp.SaveOptions();
            }

            for (int i = 0; i < Core.Utils.Settings.Keys.Length; i++)
            {
                w.Write(Core.Utils.Settings.Keys[i] + "\t" + Core.Utils.Settings.Values[i] + "\r\n");
            }
            
            w.Flush();
            fs.Close();

            // Flushing the card makes the file persist if power is removed.
            SDCard.Flush();
        }

        /// <summary>
        /// Merges the card file into Settings: known keys are overwritten, unknown keys appended,
        /// and keys that are empty or contain "ErrLoading" dropped.
        /// </summary>
        public static void LoadSettingsFromSDCard()
        {
            FileStream fs = null;
            try
            {
                string path = "\\SD\\F75XSettings.txt";

                fs = File.OpenRead(path);
                StreamReader reader = new StreamReader(fs);

                string line = reader.ReadLine();
                string newKeys = "";
                string newValues = "";

                while (line != null)
                {
                    // A blank line stops reading, so anything after it is ignored.
                    if (line.Trim().Length == 0)
                    {
                        break;
                    }
                    
                    string[] split = line.Trim().Split('\t');

                    // Lines without exactly one tab are skipped.
                    if (split.Length == 2)
                    {
                        int index = System.Array.IndexOf(Core.Utils.Settings.Keys, split[0]);

                        if (index > -1)
                        {
                            Core.Utils.Settings.Values[index] = split[1];
                        }
                        else 
                        {
                            Core.Utils.Settings.Write(split[0], split[1]);
                        }
                    }
                    line = reader.ReadLine();
                }

                string[] newK = new string[0];
                string[] newV = new string[0];

                if (newKeys.Length > 0)
                {
                    newK = newKeys.Split(',');
                    newV = newValues.Split(',');
                }

                int badKeys = 0;

                for (int i = 0; i < Core.Utils.Settings.Keys.Length; i++)
                {
                    if (Core.Utils.Settings.Keys[i].IndexOf("ErrLoading") != -1 || Core.Utils.Settings.Keys[i].Length == 0)
                    {
                        badKeys++;
                    }
                }

                string[] trueKeys = new string[Core.Utils.Settings.Keys.Length - badKeys + newK.Length];
                string[] trueValues = new string[Core.Utils.Settings.Keys.Length - badKeys + newK.Length];

                int index2 = 0;

                for (int i = 0; i < Core.Utils.Settings.Keys.Length; i++)
                {
                    if (Core.Utils.Settings.Keys[i].IndexOf("ErrLoading") == -1 && Core.Utils.Settings.Keys[i].Length > 0)
                    {
                        trueKeys[index2] = Core.Utils.Settings.Keys[i];
                        trueValues[index2] = Core.Utils.Settings.Values[i];
                        index2++;
                    }
                }

                for (int i = 0; i < newK.Length; i++)
                {
                    trueKeys[index2] = newK[i];
                    trueValues[index2] = newV[i];
                    index2++;
                }

                Core.Utils.Settings.Keys = trueKeys;
                Core.Utils.Settings.Values = trueValues;
            }
            catch
            {
                GenericMessage.DrawCentered("Error importing settings!", true);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }

            // Runs even when import failed, so partial changes made before the error are still
            // saved and applied.
            Core.Utils.Settings.Save();

            Core.Utils.Settings.Load();
            Core.Utils.Settings.Apply();
            Core.Utils.Settings.SetFromMemory();
            Core.Utils.Settings.Save();
            Core.Utils.Settings.Load();
        }

        public static void ShowSplash()
        {
            MenuController.Setup(new Menus.Splash());

            Core.Screens.Splash s = new Core.Screens.Splash();
            s.Draw(true, true);
            s = null;
        }

        /// <summary>
        /// Displays a generic menu with the specified options and waits for the user to press Audio or Back to make a selection
        /// </summary>
        /// <param name="aMenuItems">Items to put in the menu</param>
        /// <param name="aDefaultSelection">Default item to highlight</param>
        /// <returns>User's selection</returns>
        public static string ShowMenu(string[] aMenuItems, string aDefaultSelection)
        {
            Core.Environment.ResetKeyHandler();
            Core.Hardware.KeyPad.HandlingKeypress = false;
            Core.Environment.KeyPad.IgnoreKeys = false;
            Core.Environment.KeyPad.ReEnableKeyInterrupt();

            GenericMenu menu = new GenericMenu(aMenuItems, aDefaultSelection);
            MenuController.Setup(menu);
            MenuController.Render = true;
            MenuController.Draw();

            // Cleared after drawing so the wait below only ends on a fresh choice.
            GenericMenu.Selection = "";
            ExitMenu = false;

            while (GenericMenu.Selection == "" && !Core.Environment.ShutingDown && !ExitMenu)
            {
                System.Threading.Thread.Sleep(10);
            }

            if (ExitMenu || Core.Environment.ShutingDown)
            {
                return "<-";
            }

            return GenericMenu.Selection;
        }

        public static void Navigate(string aPath)
        {
            Core.Environment.CurrentLot = Path.GetDirectoryName(aPath);
            Core.Environment.CurrentFile = aPath;

            Browse b = new Browse();
            MenuController.Setup(b);
            b.Draw();
        }
    }
}
