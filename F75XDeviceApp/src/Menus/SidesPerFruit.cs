/*
 * Prompts for the number of sides per fruit, prefilled with the stored count. Show builds a
 * digits-only text input and hands it to MenuController, and the input calls
 * InputDialogValueChanged with the entered value. A valid count is written to the shared
 * SDKAppCode field and to the app-prefixed setting, then the options menu is redrawn.
 */
using Core.Hardware;
using Core.Utils;
using F75XDeviceApp.Language;
using System.Threading;
using UI.Input;
using UI.Menus;

namespace F75XDeviceApp.Menus
{
	internal class SidesPerFruit
	{
		/// <summary>
		/// Same flow as the scans prompt: null cancels, false keeps the prompt open, true after
		/// saving.
		/// </summary>
		private bool InputDialogValueChanged(object value)
		{
			if (value == null)
			{
				// Cancelling returns to the options menu and leaves both the field and the stored
				// setting unchanged.
				MenuController.Setup(new AppOptionsMenu());
				MenuController.Draw();
				return false;
			}

			int sideCount = 0;
			try
			{
				sideCount = (int)(long)value;
			}
			catch
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.NUMBER_UNDER_1_OVER_4);
				Thread.Sleep(500);
				return false;
			}

			// Accepts 1 to 4 sides.
			if (sideCount < 1 || sideCount > 4)
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.NUMBER_UNDER_1_OVER_4);
				Thread.Sleep(500);
				return false;
			}

			Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.PROCESSING);
			Core.Utils.Settings.Write(Core.Environment.CurrentApp.Name + ".SidesPerFruit", (float)sideCount);
			// Setting the shared field alongside the stored float keeps them equal; entering 3
			// stores 3.0 and sets the field to 3.
			SDKAppCode.SidesPerFruit = sideCount;
			Core.Utils.Settings.Save();
			MenuController.Setup(new AppOptionsMenu());
			MenuController.Draw();

			return true;
		}


		public void Show()
		{
			TextPromptValue.ValueChanged valueChanged = new TextPromptValue.ValueChanged(this.InputDialogValueChanged);
			TextPromptValue sideCountValue = new TextPromptValue(valueChanged);
			sideCountValue.Type = TextPromptValueType.Integer;

			// These bounds only limit the prefilled value; an entered 5 is still rejected by the 1
			// to 4 check.
			int SIDES_MAX = 5;
			int SIDES_MIN = 1;
			// Falls back to the current shared field when nothing is stored.
			int SidesPerFruit = Core.Utils.Settings.Read(Core.Environment.CurrentApp.Name + ".SidesPerFruit", SDKAppCode.SidesPerFruit, SIDES_MIN, SIDES_MAX);
			// Formatting with zero decimals turns a count of 3 into the starting text "3".
			GenericTextInput sideCountInput = new GenericTextInput("0123456789".ToCharArray(), SDKAppCode.TextPhrases.ENTER_NUMBER_OF_SIDES_PER_FRUIT, StringUtils.Format((double)SidesPerFruit, 0).ToString().ToCharArray(), sideCountValue, null, null, true);
			sideCountInput.InputFontSize = FontUtils.FontSize.Normal;

			MenuController.Setup(sideCountInput);
			sideCountInput.Draw(GenericTextInput.TextPromptDataType.Numeric);
		}
	}
}
