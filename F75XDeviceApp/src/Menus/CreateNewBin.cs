/*
 * Asks for a new bin number and checks that it is in range and not already used. It then either
 * passes the number to EnterNumberOfFruit or creates the bin directly, using the per-bin fruit
 * count from settings. The prompt calls InputDialogValueChanged with the entered value, and a null
 * value returns to SelectBin.
 */
using System;
using System.Threading;
using Core.Utils;
using UI.Menus;
using UI.Input;
using Core.Screens;

namespace F75XDeviceApp.Menus
{
	class CreateNewBin
	{
		bool InputDialogValueChanged (object value)
		{
			if (value == null)
			{
				MenuController.Setup(new SelectBin());
				MenuController.Draw();
				return false;
			}
			
			int val = 0;
			
			try
			{
				// The integer prompt delivers a boxed long. Any other type throws, and the
				// resulting 0 then fails the range check below.
				val = (int)(long)value;
			} 
			catch
			{
                val = 0;
			}
			
			// The range 1 to 999 fits the three-digit zero padding used in bin names; for example,
			// 7 becomes 007.
			if (val < 1 || val > 999)
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.NUMBER_UNDER_1_OVER_999);
				Thread.Sleep(500);
				return false;
			}
			
			// This check reads ExistingBins, which a newly created bin refreshes after saving.
			if (Array.IndexOf(SDKAppCode.ExistingBins, SDKAppCode.DefaultBinPrefix + StringUtils.ZeroPadString(val, 3)) != -1)
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.DefaultBinPrefix + StringUtils.ZeroPadString(val, 3) + " " + SDKAppCode.TextPhrases.ALREADY_EXISTS);
				Thread.Sleep(500);
				return false;
			}
			
			if (SDKAppCode.PromptForNumberOfFruitInBin)
			{
				EnterNumberOfFruit dialog = new EnterNumberOfFruit();
				dialog.Show(val, SDKAppCode.BinTargetFruitCount);
			}
			else
			{
				SDKAppCode.BinPrefix = SDKAppCode.DefaultBinPrefix;
				SDKAppCode.BinNumber = val;
				SDKAppCode.FruitNumber = 1;
				SDKAppCode.BinTargetFruitCount = Core.Utils.Settings.Read(Core.Environment.CurrentApp.Name + ".NumberOfFruitPerBin", 1, 1, 999);
				SDKAppCode.BinPrefix = SDKAppCode.DefaultBinPrefix;
				SDKAppCode.Bin = SDKAppCode.BinPrefix + StringUtils.ZeroPadString(SDKAppCode.BinNumber, 3);

				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.PROCESSING);
				// Loading and then saving writes the bin's data before the list refresh picks up
				// the new bin.
				SDKAppCode.LoadBinAppData();
				SDKAppCode.SaveBinAppData();
				SDKAppCode.RefreshListOfExistingBins();

				MenuController.Setup(new BrowseFruit());
			}
			
			return true;
		}

		public void Show(string aDefaultBin)
		{
			TextPromptValue.ValueChanged valueChanged = new TextPromptValue.ValueChanged(InputDialogValueChanged);
			TextPromptValue textPromptValue = new TextPromptValue(valueChanged);
			textPromptValue.Type = TextPromptValueType.Integer;
			var digits = "0123456789".ToCharArray();
			GenericTextInput genericTextInput = new GenericTextInput(digits, SDKAppCode.TextPhrases.ENTER_BIN_ID, aDefaultBin.ToCharArray(), textPromptValue, null, null, true);
			genericTextInput.InputFontSize = FontUtils.FontSize.Medium;
			MenuController.Setup(genericTextInput);
			genericTextInput.Draw(GenericTextInput.TextPromptDataType.Numeric);
		}
	}
}
