/*
 * Second step of bin creation: asks for the bin's target fruit count, then names the bin from the
 * number chosen earlier. It creates and saves the bin's data, refreshes the bin list and opens
 * fruit browsing. A null value reopens the bin-number prompt prefilled with that number.
 */
using System;
using System.Threading;
using F75XDeviceApp.Menus;
using Core.Screens;
using Core.Hardware;
using Core.Utils;
using UI.Menus;
using UI.Input;

namespace F75XDeviceApp.Prompts
{
    class EnterNumberOfFruit
    {
        private bool InputDialogValueChanged(Object value)
        {
            if (value == null)
            {
                CreateNewBin lPrompt = new CreateNewBin();
                lPrompt.Show(CustomAppCode.BinNumber.ToString());
                return false;
            }
            else
            {
                System.Int32 lValue = 0;
                try
                {
                    // Same unboxing and 1 to 999 check as the bin-number prompt.
                    lValue = (System.Int32)((System.Int64)value);
                    
                }
                catch
                {
                    GenericMessage.DrawCentered("Number must be > 1 and < 999");
                    Thread.Sleep(500);
                    return false;
                }
                if (lValue < 1 || lValue > 999)
                {
                    GenericMessage.DrawCentered("Number must be > 1 and < 999");
                    Thread.Sleep(500);
                    return false;
                }
                // A new bin starts at fruit 1, with the entered count as its target.
                CustomAppCode.FruitNumber = 1;
                CustomAppCode.BinTargetFruitCount = lValue;
                CustomAppCode.BinPrefix = CustomAppCode.DefaultBinPrefix;
                // BinNumber 12 gives the prefix followed by 012.
                CustomAppCode.Bin = CustomAppCode.BinPrefix + StringUtils.ZeroPadString(CustomAppCode.BinNumber, 3);
                GenericMessage.DrawCentered("Creating Bin...");
                // Load, save and refresh run in this order under the new name, so the list is
                // refreshed after the bin's data is saved.
                CustomAppCode.LoadBinAppData();
                CustomAppCode.SaveBinAppData();
                CustomAppCode.RefreshListOfExistingBins();


                MenuController.Setup(new BrowseFruit());
                return true;
            }
        }


        public void Show()
        {
            TextPromptValue.ValueChanged lValueChanged = InputDialogValueChanged;
            TextPromptValue lValue = new TextPromptValue(lValueChanged);
            lValue.Type = TextPromptValueType.Integer;
            // Prefilled with the current target count.
            GenericTextInput lInput = new GenericTextInput("0123456789".ToCharArray(), "Enter the number of fruit for this bin.", CustomAppCode.BinTargetFruitCount.ToString().ToCharArray(), lValue, null, null, true);
            lInput.InputFontSize = FontUtils.FontSize.Medium;
            MenuController.Setup(lInput);
            lInput.Draw(GenericDataInput.TextPromptDataType.Numeric);
        }
    }
}
