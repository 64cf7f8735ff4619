using Core.Hardware;
using Core.Utils;
using F75XDeviceApp.Language;
using System.Threading;
using UI.Input;
using UI.Menus;

namespace F75XDeviceApp.Menus
{
	/// <summary>
	/// Prompts for the number of scans per side with a digits-only input box, prefilled from the
	/// saved setting. A null value cancels to AppOptionsMenu, and a value that is not a number from
	/// 1 to 5 shows a range message. A valid value is stored in SDKAppCode.ScansPerSide and as a
	/// saved float setting. The next screen depends on the count: AutoRepeatSideScans when more
	/// than one scan is needed and that menu is enabled, otherwise AppOptionsMenu.
	/// </summary>
	internal class ScansPerSide
	{
		private bool InputDialogValueChanged(object value)
		{
			if (value == null)
			{
				MenuController.Setup(new AppOptionsMenu());
				MenuController.Draw();
				return false;
			}

			int scanCount = 0;
			try
			{
				// Only a boxed long unboxes here; any other type throws and falls into the catch.
				scanCount = (int)(long)value;
			}
			catch
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.NUMBER_UNDER_1_OVER_5);
				Thread.Sleep(500);
				return false;
			}

			// For example, 0 or 6 is rejected, while 1 to 5 pass.
			if (scanCount < 1 || scanCount > 5)
			{
				Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.NUMBER_UNDER_1_OVER_5);
				Thread.Sleep(500);
				return false;
			}

			Core.Screens.GenericMessage.DrawCentered(SDKAppCode.TextPhrases.PROCESSING);
			// Updated in memory as well as in settings, so the check below sees the new count.
			SDKAppCode.ScansPerSide = scanCount;
			Core.Utils.Settings.Write(Core.Environment.CurrentApp.Name + ".ScansPerSide", (float)scanCount);
			Core.Utils.Settings.Save();

			// The auto-repeat question only matters with several scans. For example, 3 with
			// ShowCollectSideScansMenu true opens AutoRepeatSideScans, while 1 always returns to
			// the options menu.
			if (SDKAppCode.ScansPerSide != 1 && SDKAppCode.ShowCollectSideScansMenu)
			{
				MenuController.Setup(new AutoRepeatSideScans());
				MenuController.Draw();
			}
			else
			{
				MenuController.Setup(new AppOptionsMenu());
				MenuController.Draw();
			}

			return true;
		}


		public void Show()
		{
			TextPromptValue.ValueChanged valueChanged = new TextPromptValue.ValueChanged(this.InputDialogValueChanged);
			TextPromptValue scanCountValue = new TextPromptValue(valueChanged);
			scanCountValue.Type = TextPromptValueType.Integer;

			int SCANS_MAX = 5;
			int SCANS_MIN = 1;
			// Uses the current in-memory count as the default, bounded to 1 to 5.
			int ScansPerSide = Core.Utils.Settings.Read(Core.Environment.CurrentApp.Name + ".ScansPerSide", SDKAppCode.ScansPerSide, SCANS_MIN, SCANS_MAX);
			GenericTextInput scanCountInput = new GenericTextInput("0123456789".ToCharArray(), SDKAppCode.TextPhrases.ENTER_NUMBER_OF_SCANS_PER_SIDE, StringUtils.Format((double)ScansPerSide, 0).ToString().ToCharArray(), scanCountValue, null, null, true);
			scanCountInput.InputFontSize = FontUtils.FontSize.Normal;

			MenuController.Setup(scanCountInput);
			scanCountInput.Draw(GenericTextInput.TextPromptDataType.Numeric);
		}
	}
}
