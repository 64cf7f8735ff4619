/*
 * Edits the maturity criteria as a one-decimal number from 0 to 99, naming the first model's
 * prediction in the prompt. It then saves the value under an app-scoped key and returns to
 * AppOptionsMenu.
 */
using System;
using Core.Display;
using Core.Display.Icons;
using Core.TextBoxes;
using UI.Menus;
using UI.Input;
using Core.Utils;
using Core.Screens;

namespace F75XDeviceApp.Menus
{
	class EditMaturityCriteria
	{
		bool InputDialogValueChanged(object value)
		{
			if (value == null)
			{
				MenuController.Setup(new AppOptionsMenu());
				MenuController.Draw();
				return false;
			}
			
			double newValue = 0;
			
			try
			{
				// The Decimal_1 prompt must deliver a boxed double; anything else is rejected
				// without saving.
				newValue = (double)value;
			}           
			catch
			{
				return false;
			}
			
			if (newValue < 0 || newValue > 99)
			{
				return false;
			}
			
			// The value is narrowed to float, so a number such as 12.5 is kept exactly, while some
			// other decimals round slightly.
			SDKAppCode.MaturityCriteria = (float)newValue;
			
			Settings.Write(Core.Environment.CurrentApp.Name + ".MaturityCriteria", SDKAppCode.MaturityCriteria);
			Settings.Save();
			
			MenuController.Setup(new AppOptionsMenu());
			MenuController.Draw();
			
			return true;
		}
		
		public void Show()
		{
			TextPromptValue.ValueChanged valueChanged = new TextPromptValue.ValueChanged(InputDialogValueChanged);
			TextPromptValue textPromptValue = new TextPromptValue(valueChanged);
			textPromptValue.Type = TextPromptValueType.Decimal_1;
			
			var digits = "0123456789.".ToCharArray();
			string longPhrase = SDKAppCode.TextPhrases.ENTER_MATURITY_CRITERIA_PREFIX + Core.Environment.CurrentApp.Models[0].PredictionName + SDKAppCode.TextPhrases.ENTER_MATURITY_CRITERIA_SUFFIX;
			
			// The current value is shown with one decimal, for example 12.5, as the starting text.
			GenericTextInput genericTextInput = new GenericTextInput(digits, longPhrase, StringUtils.Format((double)SDKAppCode.MaturityCriteria, 1).ToCharArray(), textPromptValue, null, null, true);
			
			genericTextInput.InputFontSize = FontUtils.FontSize.Medium;
			
			MenuController.Setup(genericTextInput);
			genericTextInput.Draw(GenericTextInput.TextPromptDataType.Numeric);
		}
	}
}
