/*
 * Asks how many fruit the bin about to be created should hold, then commits the bin with that
 * target count and opens BrowseFruit. CreateNewBin calls Show with the candidate bin number. That
 * number waits in the static PotentialBinNumber because the callback receives only the entered
 * value.
 */
using System;
using System.Threading;
using Core.Utils;
using UI.Menus;
using UI.Input;
using Core.Screens;

namespace F75XDeviceApp.Menus
{
	class EnterNumberOfFruit
	{
		public static int PotentialBinNumber = 0;
		
		bool InputDialogValueChanged (object value)
		{
			if (value == null)
			{
				CreateNewBin dialog = new CreateNewBin();
				// Cancelling reopens the bin-number prompt, prefilled with the current BinNumber
				// rather than the candidate number.
				dialog.Show(SDKAppCode.BinNumber.ToString());
				return false;
			}
			
			int val = 0;
			
			try
			{
				val = (int)(long)value;
			} 
			catch
			{
				// A value that is not an integer gets the same range message as an out-of-range
				// one.
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.NUMBER_UNDER_1_OVER_999);
				Thread.Sleep(500);
				return false;
			}
			
			if (val < 1 || val > 999)
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.NUMBER_UNDER_1_OVER_999);
				Thread.Sleep(500);
				return false;
			}
			
			SDKAppCode.BinNumber = PotentialBinNumber;
			SDKAppCode.FruitNumber = 1;
			SDKAppCode.BinTargetFruitCount = val;
			SDKAppCode.BinPrefix = SDKAppCode.DefaultBinPrefix;
			// Bin is built last because it depends on BinPrefix and BinNumber, which are set just
			// above; for example, prefix B and number 7 give B007.
			SDKAppCode.Bin = SDKAppCode.BinPrefix + StringUtils.ZeroPadString(SDKAppCode.BinNumber, 3);
			
			Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.PROCESSING);
			
			SDKAppCode.LoadBinAppData();
			SDKAppCode.SaveBinAppData();
			SDKAppCode.RefreshListOfExistingBins();
			
			MenuController.Setup(new BrowseFruit());
			
			return true;
		}

		public void Show(int aBinNumber, int aFruitCount)
		{
			PotentialBinNumber = aBinNumber;
			
			TextPromptValue.ValueChanged valueChanged = new TextPromptValue.ValueChanged(InputDialogValueChanged);
			TextPromptValue textPromptValue = new TextPromptValue(valueChanged);
			textPromptValue.Type = TextPromptValueType.Integer;
			var digits = "0123456789".ToCharArray();
			GenericTextInput genericTextInput = new GenericTextInput(digits, SDKAppCode.TextPhrases.ENTER_NUMBER_OF_FRUIT_IN_BIN, aFruitCount.ToString().ToCharArray(), textPromptValue, null, null, true);
			genericTextInput.InputFontSize = FontUtils.FontSize.Medium;
			MenuController.Setup(genericTextInput);
			genericTextInput.Draw(GenericTextInput.TextPromptDataType.Numeric);
		}
	}
}
