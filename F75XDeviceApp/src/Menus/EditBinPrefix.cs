/*
 * Edits the prefix placed before the number of newly created bins, saves it to settings and
 * returns to AppOptionsMenu. A null value cancels without saving anything.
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
	class EditBinPrefix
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
				// A value that is not a string throws and is rejected. Surrounding spaces are
				// removed before the length check.
				newValue = (string)value;
				newValue = newValue.Trim();
			}           
			catch
			{
				return false;
			}
			
			// Prefixes longer than 20 characters are refused with no message, and nothing is
			// saved.
			if (newValue.Length > 20)
			{
				return false;
			}
			
			SDKAppCode.DefaultBinPrefix = newValue;
			
			// The key is scoped by app name, and Save follows Write so the change is stored.
			Settings.Write(Core.Environment.CurrentApp.Name + ".BinPrefix", SDKAppCode.DefaultBinPrefix);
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
			
			GenericTextInput genericTextInput = new GenericTextInput(digits, SDKAppCode.TextPhrases.ENTER_BIN_PREFIX, SDKAppCode.DefaultBinPrefix.ToString().ToCharArray(), textPromptValue, null, null, true);
			
			genericTextInput.InputFontSize = FontUtils.FontSize.Medium;
			
			MenuController.Setup(genericTextInput);
			genericTextInput.Draw(GenericTextInput.TextPromptDataType.AlphaNumeric);
		}
	}
}
