using Core.Hardware;
using Core.Utils;
using F75XDeviceApp.Language;
using System.Threading;
using UI.Input;
using UI.Menus;

namespace F75XDeviceApp.Menus
{
	/// <summary>
	/// Prompts for the number of fruit per bin with a digits-only input box, prefilled with the
	/// saved value. The entered value comes back through InputDialogValueChanged. A null value
	/// cancels to AppOptionsMenu, a value that is not a number from 1 to 999 shows a range message,
	/// and a valid value is saved as a float setting before EnableFruitPerBinPrompt opens.
	/// </summary>
	internal class FruitPerBin
	{
		private bool InputDialogValueChanged(object value)
		{
			// Null returns to the options menu without saving anything.
			if (value == null)
			{
				MenuController.Setup(new AppOptionsMenu());
				MenuController.Draw();
				return false;
			}

			int binSize = 0;
			try
			{
				// Unboxing works only if the value is a boxed long; any other boxed type throws
				// and falls into the catch below.
				binSize = (int)(long)value;
			}
			catch
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.NUMBER_UNDER_1_OVER_999);
				// Shows the range message for half a second, then returns false without saving.
				Thread.Sleep(500);
				return false;
			}

			// For example, 0 or 1000 is rejected here, while 1 and 999 are accepted.
			if (binSize < 1 || binSize > 999)
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.NUMBER_UNDER_1_OVER_999);
				Thread.Sleep(500);
				return false;
			}

			Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.PROCESSING);
			// Stored as a float under the app name plus ".NumberOfFruitPerBin".
			Core.Utils.Settings.Write(Core.Environment.CurrentApp.Name + ".NumberOfFruitPerBin", (float)binSize);
			Core.Utils.Settings.Save();
			MenuController.Setup(new EnableFruitPerBinPrompt());
			MenuController.Draw();

			return true;
		}


		public void Show()
		{
			TextPromptValue.ValueChanged f = new TextPromptValue.ValueChanged(this.InputDialogValueChanged);
			TextPromptValue fruitBin = new TextPromptValue(f);
			fruitBin.Type = TextPromptValueType.Integer;

			int FRUITBIN_MAX = 999;
			int FRUITBIN_MIN = 1;
			// Reads the saved count, passing 3 as the default and 1 and 999 as bounds.
			int NumberOfFruit = Core.Utils.Settings.Read(Core.Environment.CurrentApp.Name + ".NumberOfFruitPerBin", 3, FRUITBIN_MIN, FRUITBIN_MAX);
			// Only the characters 0 to 9 can be entered. The saved count is formatted with 0
			// decimals to prefill the input.
			GenericTextInput fruitPerBinInput = new GenericTextInput("0123456789".ToCharArray(), SDKAppCode.TextPhrases.ENTER_NUMBER_OF_FRUIT_PER_BIN, StringUtils.Format((double)NumberOfFruit, 0).ToString().ToCharArray(), fruitBin, null, null, true);
			fruitPerBinInput.InputFontSize = FontUtils.FontSize.Normal;

			MenuController.Setup(fruitPerBinInput);
			fruitPerBinInput.Draw(GenericTextInput.TextPromptDataType.Numeric);
		}
	}
}
