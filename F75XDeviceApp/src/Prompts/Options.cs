/*
 * Three prompts edit per-variety settings: the dry-matter maturity criterion, the default tags for
 * new measurements and the prefix for new bin names. Each Show builds a typed TextPromptValue
 * whose callback is the class's InputDialogValueChanged, then installs a GenericTextInput
 * prefilled with the current value in MenuController and draws it. On an accepted value the
 * callback stores it in shared app state, writes it to Settings under the key app name + "." +
 * variety + "." + setting, saves, and shows VarietyOptionsMenu. A null value returns to that menu
 * without saving, and a value that fails its cast or range check returns false with no message.
 */
using System;

using Core.Geo;
using Core.Hardware;
using Core.Progress;
using Core.Screens;
using Core.Utils;
using UI.Input;
using UI.Menus;

using F75XDeviceApp.Menus;

namespace F75XDeviceApp.Prompts
{
    class EditMaturityCriteria
    {
        public void Show()
        {
            TextPromptValue.ValueChanged valChanged = new TextPromptValue.ValueChanged(InputDialogValueChanged);
            TextPromptValue textPromptVal = new TextPromptValue(valChanged);
            // With the Float type the callback expects a boxed double; any other boxed type fails
            // the cast in the callback and is rejected.
            textPromptVal.Type = TextPromptValueType.Float;

            // The allowed characters include '.', so fractional criteria such as 17.5 can be
            // typed.
            GenericTextInput nameInput = new GenericTextInput("0123456789.".ToCharArray(), "Enter the DM maturity criteria.", StringUtils.Format(CustomAppCode.MaturityCriteria, 1).ToCharArray(), textPromptVal, null, null);
            nameInput.InputFontSize = FontUtils.FontSize.Normal;
            MenuController.Setup(nameInput);
            nameInput.Draw(GenericDataInput.TextPromptDataType.Numeric);

        }

        /// <summary>
        /// A null value means the prompt was cancelled; false is returned and the options menu is
        /// shown.
        /// </summary>
        private bool InputDialogValueChanged(object value)
        {
            if (value == null)
            {
                MenuController.Setup(new VarietyOptionsMenu());
                MenuController.Draw();
                return false;
            }

            double newValue = 0d;
            try
            {
                // This is an unboxing cast, so only a boxed double succeeds; anything else throws
                // and lands in the catch.
                newValue = (double)value;
            }
            catch
            {
                // Unlike the bin prompts, rejected input here shows no message.
                return false;
            }

            // Perform value validation
            if (newValue < 0d || newValue > 99d)
                return false;

            // Narrowed to float only after the 0 to 99 check, so the value always fits; for
            // example, 17.5 is stored as 17.5f.
            CustomAppCode.MaturityCriteria = (float)newValue;
            // Stored per variety, so each variety keeps its own criterion.
            Settings.Write(Core.Environment.CurrentApp.Name + "." + CustomAppCode.Variety + ".MaturityCriteria", CustomAppCode.MaturityCriteria);
            Settings.Save();

            MenuController.Setup(new VarietyOptionsMenu());
            MenuController.Draw();

            return true;
        }
    }


    /// <summary>
    /// Edits the default tags for new measurements, stored per variety.
    /// </summary>
    class EditTags
    {
        public static bool ReturnToEnterBinNumber = false;

        public void Show()
        {
            TextPromptValue.ValueChanged valChanged = new TextPromptValue.ValueChanged(InputDialogValueChanged);
            TextPromptValue textPromptVal = new TextPromptValue(valChanged);
            textPromptVal.Type = TextPromptValueType.String;

            // The prefill comes from the current app's Options, so the cast requires the current
            // app to be an F75XApp, or it throws.
            GenericTextInput nameInput = new GenericTextInput("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_".ToCharArray(), "Enter the metadata tags to use for\nnew measurements.", ((F75XApp)Core.Environment.CurrentApp).Options.DefaultTags.ToCharArray(), textPromptVal, null, null);
            nameInput.InputFontSize = FontUtils.FontSize.Small;
            MenuController.Setup(nameInput);
            nameInput.Draw(GenericDataInput.TextPromptDataType.Numeric);
        }

        private bool InputDialogValueChanged(object value)
        {
            // Cancelling leaves DefaultTags and the stored settings unchanged.
            if (value == null)
            {
                MenuController.Setup(new VarietyOptionsMenu());
                MenuController.Draw();
                return false;
            }

            String newValue = "";
            try
            {
                newValue = (String)value;
                // Trim runs before the length check, so surrounding spaces do not count toward the
                // 20-character limit; for example, "  ABC  " is saved as "ABC".
                newValue = newValue.Trim();
            }
            catch
            {
                return false;
            }

            // Perform value validation
            if (newValue.Length > 20)
                return false;

            ((F75XApp)Core.Environment.CurrentApp).Options.DefaultTags = newValue;
            Settings.Write(Core.Environment.CurrentApp.Name + "." + CustomAppCode.Variety + ".DefaultTags", ((ChemometricsApp)Core.Environment.CurrentApp).Options.DefaultTags);
            Settings.Save();

            MenuController.Setup(new VarietyOptionsMenu());
            MenuController.Draw();

            return true;
        }
    }

    /// <summary>
    /// Edits the prefix for new bin names, stored per variety under the BinPrefix key.
    /// </summary>
    class EditBinPrefix
    {
        public static bool ReturnToEnterBinNumber = false;

        public void Show()
        {
            TextPromptValue.ValueChanged valChanged = new TextPromptValue.ValueChanged(InputDialogValueChanged);
            TextPromptValue textPromptVal = new TextPromptValue(valChanged);
            textPromptVal.Type = TextPromptValueType.String;

            // The prefill is the current DefaultBinPrefix, which CreateNewBin and
            // EnterNumberOfFruit put before the zero-padded bin number.
            GenericTextInput nameInput = new GenericTextInput("0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_".ToCharArray(), "Enter the text to prefix new bins.", CustomAppCode.DefaultBinPrefix.ToString().ToCharArray(), textPromptVal, null, null);
            nameInput.InputFontSize = FontUtils.FontSize.Normal;
            MenuController.Setup(nameInput);
            nameInput.Draw(GenericDataInput.TextPromptDataType.Numeric);
        }

        private bool InputDialogValueChanged(object value)
        {
            if (value == null)
            {
                MenuController.Setup(new VarietyOptionsMenu());
                MenuController.Draw();
                return false;
            }

            String newValue = "";
            try
            {
                newValue = (String)value;
                newValue = newValue.Trim();
            }
            catch
            {
                return false;
            }

            // Perform value validation
            if (newValue.Length > 20)
                return false;

            // Only names built after this point use the new prefix; a name already held in
            // CustomAppCode.Bin is not rebuilt here.
            CustomAppCode.DefaultBinPrefix = newValue;
            // Example: app name A and variety V give the key "A.V.BinPrefix", so each variety
            // keeps its own prefix.
            Settings.Write(Core.Environment.CurrentApp.Name + "." + CustomAppCode.Variety + ".BinPrefix", CustomAppCode.DefaultBinPrefix);
            Settings.Save();

            MenuController.Setup(new VarietyOptionsMenu());
            MenuController.Draw();

            return true;
        }
    }
}
