/*
 * Edits the default metadata tags, which are kept in the app's Options and saved under an
 * app-scoped settings key. Input is limited to digits, capital letters and underscore, then
 * trimmed and capped at 20 characters. A null value returns to AppOptionsMenu without saving.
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
	class EditTags
	{
		public static bool ReturnToEnterBinNumber = false;
		
		bool InputDialogValueChanged(object value)
		{
			if (value == null)
			{
				MenuController.Setup(new AppOptionsMenu());
				MenuController.Draw();
				return false;
			}
			
			string newValue = "";
			
			try
			{
				newValue = (string)value;
				newValue = newValue.Trim();
			}           
			catch
			{
				return false;
			}
			
			// A value longer than 20 characters is refused silently, and the stored tags stay
			// unchanged.
			if (newValue.Length > 20)
			{
				return false;
			}
			
			F75XApp app = (F75XApp)Core.Environment.CurrentApp;
			app.Options.DefaultTags = newValue;
			
			// The value written to settings is read back from Options right after the assignment,
			// so settings and the running app hold the same tags.
			Settings.Write(Core.Environment.CurrentApp.Name + ".DefaultTags", ((ChemometricsApp)Core.Environment.CurrentApp).Options.DefaultTags);
			Settings.Save();
			
			MenuController.Setup(new AppOptionsMenu());
			MenuController.Draw();
			
			return true;
		}
		
		public void Show()
		{
			TextPromptValue.ValueChanged valueChanged = new TextPromptValue.ValueChanged(InputDialogValueChanged);
			TextPromptValue textPromptValue = new TextPromptValue(valueChanged);
			
			textPromptValue.Type = TextPromptValueType.String;
			
			var digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_".ToCharArray();
			
			F75XApp app = (F75XApp)Core.Environment.CurrentApp;
			
			GenericTextInput genericTextInput = new GenericTextInput(digits, SDKAppCode.TextPhrases.ENTER_TAGS_PROMPT_LINE1 + "\n" + SDKAppCode.TextPhrases.ENTER_TAGS_PROMPT_LINE2, app.Options.DefaultTags.ToCharArray(), textPromptValue, null, null, true);
			
			genericTextInput.InputFontSize = FontUtils.FontSize.Small;
			
			MenuController.Setup(genericTextInput);
			genericTextInput.Draw(GenericTextInput.TextPromptDataType.AlphaNumeric);
		}
	}
}
