/*
 * First step of bin creation: a numeric input asks for a bin number, and a valid unused number is
 * stored before the fruit-count prompt opens. A null value returns to the bin list.
 */
using System;
using System.Threading;
using F75XDeviceApp.Menus;
using Core.Screens;
using Core.Hardware;
using UI.Menus;
using UI.Input;
using Microsoft.SPOT;
using Core.Utils;

namespace F75XDeviceApp.Prompts
{
    class CreateNewBin
    {
        private bool InputDialogValueChanged(Object value)
        {
            if (value == null)
            {
                MenuController.Setup(new SelectBin());
                MenuController.Draw();
                return false;
            }
            else
            {
                System.Int32 lValue = 0;
                try
                {
                    // The value must unbox as a 64-bit integer; any other type throws and shows
                    // the range message.
                    lValue = (System.Int32)((System.Int64)value);
                }
                catch
                {
                    GenericMessage.DrawCentered("Number must be > 1 and < 999");
                    Thread.Sleep(500);
                    return false;
                }
                // Accepts 1 through 999 inclusive.
                if (lValue < 1 || lValue > 999)
                {
                    GenericMessage.DrawCentered("Number must be > 1 and < 999");
                    Thread.Sleep(500);
                    return false;
                }
                // Bin names are the default prefix plus the number zero-padded to three digits, so
                // 7 is checked as the prefix followed by 007.
                if (System.Array.IndexOf(CustomAppCode.ExistingBins, CustomAppCode.DefaultBinPrefix + StringUtils.ZeroPadString(lValue, 3)) != -1)
                {
                    GenericMessage.DrawCentered(CustomAppCode.DefaultBinPrefix + StringUtils.ZeroPadString(lValue, 3) + " already exists!");
                    Thread.Sleep(500);
                    return false;
                }


                // Only prefix and number are stored here; the Bin name is built once the fruit
                // count is entered.
                CustomAppCode.BinPrefix = CustomAppCode.DefaultBinPrefix;
                CustomAppCode.BinNumber = lValue;
                EnterNumberOfFruit sFruit = new EnterNumberOfFruit();
                sFruit.Show();

                return true;
            }
        }


        public void Show(string aDefaultBin)
        {
            TextPromptValue.ValueChanged lValueChanged = InputDialogValueChanged;
            TextPromptValue lValue = new TextPromptValue(lValueChanged);
            lValue.Type = TextPromptValueType.Integer;
            // Digits only, starting from aDefaultBin; SelectBin passes "0", which is outside the
            // accepted range until edited.
            GenericTextInput lInput = new GenericTextInput("0123456789".ToCharArray(), "Enter the ID number for this bin.", aDefaultBin.ToCharArray(), lValue, null, null, true);
            lInput.InputFontSize = FontUtils.FontSize.Medium;
            MenuController.Setup(lInput);
            lInput.Draw(GenericDataInput.TextPromptDataType.Numeric);
        }
    }
}
