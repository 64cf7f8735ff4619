/*
 * Concrete text entry screen that turns the edited characters into a value, passes it to a
 * TextPromptValue handler and then moves to a follow-up menu. On finishing, the word is parsed
 * according to the value's type, and the handler's bool result decides success. On success,
 * settings are saved unless saving was skipped, and the complete menu is set up and drawn. On
 * failure it beeps and returns false, so the base class keeps the user editing. Cancelling either
 * opens the cancel menu or, when there is none, passes null to the handler; both paths set
 * Canceled.
 */
using System;
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;
using UI.Menus;
using Core.Hardware;
using Core.Utils;

namespace UI.Input
{
    public class GenericTextInput:UI.Input.GenericDataInput
    {
        /// <summary>
        /// Menu shown after a successful finish; null means the menu does not change.
        /// </summary>
        IMenu CompleteMenu;
        IMenu CancelMenu;
        TextPromptValue value;
        /// <summary>
        /// When true, a successful finish skips Settings.Save.
        /// </summary>
        bool skipSaving = false; 

        public bool Canceled = false;
        /// <summary>
        /// Same as the plain constructor, except that the caption is drawn in aFontSize.
        /// </summary>
        public GenericTextInput(FontUtils.FontSize aFontSize,char[] aAlphabet, string aCaption, char[] aWord, TextPromptValue aValue, IMenu aCompleteMenu, IMenu aCancelMenu, bool aSkipSaving)
            : base(aAlphabet, aCaption, aWord)
        {
            value = aValue;
            CompleteMenu = aCompleteMenu;
            CancelMenu = aCancelMenu;
            skipSaving = aSkipSaving;
            this.CaptionFontSize = aFontSize;
        }
        /// <summary>
        /// With selectLastChar the cursor starts on the final character of aWord instead of the
        /// first, with CursorY matched to it.
        /// </summary>
        public GenericTextInput(bool selectLastChar,char[] aAlphabet, string aCaption, char[] aWord, TextPromptValue aValue, IMenu aCompleteMenu, IMenu aCancelMenu, bool aSkipSaving)
            : base(aAlphabet, aCaption, aWord)
        {
            value = aValue;
            CompleteMenu = aCompleteMenu;
            CancelMenu = aCancelMenu;
            skipSaving = aSkipSaving;

            if (selectLastChar)
            {
                CursorX = aWord.Length - 1;
                CursorY = Array.IndexOf(Alphabet, aWord[CursorX]);
            }
        }

        public GenericTextInput(char[] aAlphabet, string aCaption, char[] aWord, TextPromptValue aValue, IMenu aCompleteMenu, IMenu aCancelMenu)
            : base(aAlphabet, aCaption, aWord)
        {
            value = aValue;
            CompleteMenu = aCompleteMenu;
            CancelMenu = aCancelMenu;
            skipSaving = false; 
        }
        public GenericTextInput(char[] aAlphabet, string aCaption, char[] aWord, TextPromptValue aValue, IMenu aCompleteMenu, IMenu aCancelMenu, bool aSkipSaving)
            : base(aAlphabet, aCaption, aWord)
        {
            value = aValue;
            CompleteMenu = aCompleteMenu;
            CancelMenu = aCancelMenu;
            skipSaving = aSkipSaving;
        }

        /// <summary>
        /// Overrides the base method, so the keypad path in GenericDataInput completes here.
        /// </summary>
        public override bool OnComplete()
        {
            Core.Screens.GenericMessage.DrawCentered("Processing...");
            bool success = false;
            if (value.Type == TextPromptValueType.String)
            {
                // String values are passed as the raw word, trailing blanks included.
                success = value.Update(new string(Word));
            }
            else if (value.Type == TextPromptValueType.Integer)
            {
                // A parse failure or an exception from the handler ends in the catch and counts as
                // failure.
                long number = 0;
                try
                {
                    number = long.Parse(new string(Word));
                    success = true;
                    success = value.Update(number);
                }
                catch
                {
                    number = 0;
                    success = false;
                }
            }
            else if (value.Type == TextPromptValueType.Float ||
                     value.Type == TextPromptValueType.Decimal_1 ||
                     value.Type == TextPromptValueType.Decimal_2 ||
                     value.Type == TextPromptValueType.Decimal_3 ||
                     value.Type == TextPromptValueType.Decimal_4 ||
                     value.Type == TextPromptValueType.Decimal_5)
            {
                double number = 0.00;

                try
                {
                    // A TryParse failure is turned into an exception so the same catch handles
                    // both parse and handler errors.
                    if (!Double.TryParse(new string(Word), out number))
                    {
                        throw new Exception("Error parsing value!");
                    }
                    success = true;
                    success = value.Update(number);
                }
                catch
                {
                    number = 0.00;
                    success = false;
                    
                }
            }


            // Success means the handler accepted the value; a type not covered above never reaches
            // a handler and fails here.
            if (success)
            {
                if (!skipSaving)
                {
                    Core.Screens.GenericMessage.DrawCentered(Core.Text.Phrases.Common.SAVING);
                    Core.Utils.Settings.Save();
                }
                // The beeper stays on while the complete menu is set up and drawn, then goes off.
                if (CompleteMenu != null)
                {
                    Beeper.On();
                    success = true;
                    UI.Menus.MenuController.Setup(CompleteMenu);
                    if (UI.Menus.MenuController.Render)
                    {
                        UI.Menus.MenuController.Draw();
                    }
                    Beeper.Off();
                }
            }
            else
            {
                Beeper.On(1000);     
            }

            // GenericDataInput treats false as a refusal, steps the cursor back and repaints.
            return success;
        }

        public override bool OnCancel()
        {
            // Without a cancel menu the handler learns of the cancel by receiving null; its result
            // is ignored.
            if (CancelMenu == null)
            {
                value.Update(null);
            }

            if (CancelMenu != null)
            {
                UI.Menus.MenuController.Setup(CancelMenu);

                if (UI.Menus.MenuController.Render)
                {
                    UI.Menus.MenuController.Draw();
                }
            }
            Canceled = true;
            return true;
        }
    }
}
