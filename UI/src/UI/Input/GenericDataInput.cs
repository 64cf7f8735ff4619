/*
 * Abstract keypad entry screen that edits a character array one position at a time. Up and Down
 * cycle the character under the cursor through Alphabet, Right steps forward (appending a blank or
 * finishing the entry), and Left steps back or cancels. OnKeyDown changes Word, CursorX and
 * CursorY (the cursor character's index in Alphabet), then calls Draw. Draw paints the caption
 * once per screen and then repaints the word, drawing the cursor character separately. Subclasses
 * decide what finishing and cancelling mean by overriding OnComplete and OnCancel, and an
 * OnComplete that returns false keeps the user on this screen.
 */
using System;
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;
using Core.Hardware;
using Core.Utils;
using UI.Menus;

namespace UI.Input
{
    public abstract class GenericDataInput:IMenu
    {

    public object originalValue;

    public int CursorX;
    public int CursorY;
    public string Caption = "";
    public FontUtils.FontSize InputFontSize = FontUtils.FontSize.Small;
    public FontUtils.FontSize CaptionFontSize = FontUtils.FontSize.Small;

    /// <summary>
    /// A one-entry placeholder list returned by MenuItems to satisfy IMenu; the text being entered
    /// is painted by Draw.
    /// </summary>
    protected string[] mMenuItems = new string[1] { " " };
    public enum TextPromptDataType
    {
        AlphaNumeric,
        Numeric
    }

    /// <summary>
    /// Index of the blank in Alphabet; the constructor recomputes it for the alphabet passed in (-1
    /// if it has no blank), and Right uses it as the cursor position of each appended blank.
    /// </summary>
    public int DefaultAlphabetIndex = 10;
    public char[] Alphabet = new char[]{
                                            '0',
		                                    '1',
		                                    '2',
		                                    '3',
		                                    '4',
		                                    '5',
		                                    '6',
		                                    '7',
		                                    '8',
		                                    '9',
		                                    ' ',
		                                    'A',
		                                    'B',
		                                    'C',
		                                    'D',
		                                    'E',
		                                    'F',
		                                    'G',
		                                    'H',
		                                    'I',
		                                    'J',
		                                    'K',
		                                    'L',
		                                    'M',
		                                    'N',
		                                    'O',
		                                    'P',
		                                    'Q',
		                                    'R',
		                                    'S',
		                                    'T',
		                                    'U',
		                                    'V',
		                                    'W',
		                                    'X',
		                                    'Y',
		                                    'Z',
		                                    '#',
		                                    '@',
		                                    '_',
		                                    '-',
		                                    '.'
	                                      };

    /// <summary>
    /// Text being edited; it grows by one blank each time Right passes the last character and
    /// shrinks when Left trims after the end was reached.
    /// </summary>
    public char[] Word = new char[] { ' ' };
    public byte MAX_LEN = 17;
    /// <summary>
    /// Set once the cursor has reached the last character and only ever set to true here, so from
    /// then on every Left drops the character the cursor leaves.
    /// </summary>
    bool hasHitEnd = false;
    /// <summary>
    /// Base Y pixel of the input line; Draw shifts it by +5 for a large caption and by -40 for
    /// large input text.
    /// </summary>
    public int DrawingOffsetY = 85; 

    /// <summary>
    /// aWord needs at least one character because its first one seeds CursorY; a character missing
    /// from aAlphabet gives CursorY -1, which the next Up turns into 0 and the next Down wraps to
    /// the last index.
    /// </summary>
    public GenericDataInput( char[] aAlphabet, string aCaption, char[] aWord)
    {
        Alphabet = aAlphabet;
        Caption = aCaption;
        Word = aWord;

        CursorX = 0;
        CursorY = Array.IndexOf(Alphabet, aWord[CursorX]);

        DefaultAlphabetIndex = Array.IndexOf(aAlphabet, ' ');
    }

    /// <summary>
    /// Default finish hook: returning false makes OnKeyDown step the cursor back and repaint the
    /// whole screen instead of leaving.
    /// </summary>
    public virtual bool OnComplete()
    {
        return false;
    }

    /// <summary>
    /// Default cancel hook; OnKeyDown ignores its result.
    /// </summary>
    public virtual bool OnCancel()
    {
        return true;
    }

    public int DefaultItem()
    {
        return 1;
    }

    public string[] MenuItems()
    {
        return mMenuItems;
    }

    /// <summary>
    /// Performs the action of aKeyCode, then repeats that same action for as long as the keypad
    /// still reports a key after re-polling, so holding a key keeps scrolling or moving. The first
    /// action is followed by a 150 ms pause, later ones by 50 ms for keys other than Right, and
    /// each repeat plays the key sound.
    /// </summary>
    public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
    {
        bool firstRun = true;
        while (Core.Environment.KeyPad.keyCode != 0){

            if (aKeyCode == KeyPad.KeyCode.Left)
            {

                // At the first position Left means cancel and the cursor does not move.
                if (CursorX < 1)
                {
                    OnCancel();
                }
                else
                {

                    // The word counts as full when the cursor is past position 15 and the text
                    // before it is wider than 360 pixels, the same limit Right uses.
                    if (CursorX > 15 && FontUtils.MeasureString(InputFontSize,new String(Word).Substring(0,CursorX)) > 360)
                    {
                        hasHitEnd = true;
                    }

                    // Leaving the last character also marks the end as reached.
                    if (Word.Length - 1 <= CursorX)
                    {
                        hasHitEnd = true;
                    }

                    CursorX--;

                    // Trim Word so it ends at the new cursor: "AB " with CursorX 2 becomes "AB"
                    // with CursorX 1, dropping the trailing blank.
                    if (hasHitEnd)
                    {
                        Word = (new string(Word)).Substring(0,CursorX + 1).ToCharArray();
                    }
                    // Re-sync CursorY with the character now under the cursor, upper-cased before
                    // the lookup.
                    CursorY = Array.IndexOf(Alphabet, Word[CursorX].ToUpper());
                    Draw();
                }
            }
            else if (aKeyCode == KeyPad.KeyCode.Right)
            {


                CursorX++;
                // Width limit reached: try to finish, and if OnComplete refuses, undo the step and
                // force the caption to be repainted, since a finish attempt can draw over the
                // screen.
                if (CursorX > 15 && FontUtils.MeasureString(InputFontSize, new String(Word).Substring(0,CursorX)) > 360)
                {
                    if (OnComplete())
                    {
                        

                    }
                    else
                    {
                        CursorX--;
                        captionWasDrawn = false;
                        Draw();

                    }
                }
                else
                {
                   
                    // Reaching the last character arms trimming for later Left presses.
                    if (Word.Length - 1 <= CursorX)
                    {
                        hasHitEnd = true;
                    }

                    // The cursor went one past the end of Word.
                    if (Word.Length - 1 < CursorX)
                    {


                        // A trailing blank means the user stepped over an empty slot, so the entry
                        // finishes with Word as it stands, trailing blank included; a refusal
                        // steps back and repaints everything.
                        if (Word[Word.Length - 1] == ' ')
                        {
                            if (OnComplete())
                            {
                                

                            }
                            else
                            {
                                CursorX--;
                                captionWasDrawn = false;
                                Draw();

                            }
                        }
                        else
                        {

                            // Otherwise a new blank slot is appended for the next character, e.g.
                            // "AB" with CursorX moving to 2 becomes "AB ", and the cursor selects
                            // the blank in Alphabet.
                            Word = (new string(Word) + " ").ToCharArray();
                            CursorY = DefaultAlphabetIndex;

                            Draw();
                        }


                    }
                    else
                    {
                        // Inside the word the cursor takes the existing character's position in
                        // Alphabet.
                        CursorY = Array.IndexOf(Alphabet, Word[CursorX]);
                        Draw();
                    }



                }
            }
            else if (aKeyCode == KeyPad.KeyCode.Down)
            {

                // Down steps backwards through Alphabet and wraps from the first entry to the
                // last; the chosen character is written straight into Word.
                CursorY--;

                if (CursorY <= -1)
                {
                    CursorY = Alphabet.Length - 1;
                }
                Word[CursorX] = Alphabet[CursorY];
                Draw();

            }
            else if (aKeyCode == KeyPad.KeyCode.Up)
            {

                // Up steps forwards and wraps from the last entry back to 0.
                CursorY++;

                if (CursorY >= Alphabet.Length)
                {
                    CursorY = 0;
                }
                Word[CursorX] = Alphabet[CursorY];
                Draw();
            }
			
            if (firstRun)
            {
                System.Threading.Thread.Sleep(150);
                firstRun = false;
            }else if (aKeyCode != KeyPad.KeyCode.Right && aKeyCode != KeyPad.KeyCode.Right)
            {
                System.Threading.Thread.Sleep(50);
            }
            
            // Clear the stored code and poll again; a non-zero result keeps the loop running with
            // the original aKeyCode.
            Core.Environment.KeyPad.keyCode = 0;
            Core.Environment.KeyPad.SetKeyCode();
            if (Core.Environment.KeyPad.keyCode != 0)
                Core.Hardware.KeyPad.PlaySound();
        }
    }

    /// <summary>
    /// False makes Draw repaint caption and hints; DrawCaption sets it, and it is cleared when a
    /// refused finish may have drawn over the screen.
    /// </summary>
    bool captionWasDrawn = false;
    /// <summary>
    /// Clears the buffer and paints the caption plus three tiny-font hint lines at y 135, 165 and
    /// 195. A caption whose newline comes after its first character is split, and its first two
    /// lines are drawn in the small font at y 10 and 40; otherwise it is drawn on one line in
    /// CaptionFontSize. Numeric entry or a large caption selects the number-scrolling hint.
    /// </summary>
    public void DrawCaption()
    {
        DrawingUtils.ClearScreenBuffer();
        if (Caption.IndexOf('\n') > 0)
        {
            string[] lines = Caption.Split('\n');

            Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,lines[0], 10, 10, true);
            Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,lines[1], 10, 40, true);
        }
        else
        {
            if (CaptionFontSize == FontUtils.FontSize.Large)
            {
                Core.Utils.LargeFont.DrawString(ref Core.Hardware.Display.Buffer,Caption, 10, 10, true);
            }
            else
            {
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,Caption, 10, 10, true);
            }
        }
        if (currentDataType == TextPromptDataType.Numeric || CaptionFontSize == FontUtils.FontSize.Large)
        {
            Core.Utils.TinyFont.DrawString(ref Core.Hardware.Display.Buffer,Core.Text.Phrases.Common.SCROLL_UP_AND_DOWN_TO_SELECT_NUMBERS, 20, 135, true);
        }
        else
        {
            Core.Utils.TinyFont.DrawString(ref Core.Hardware.Display.Buffer,Core.Text.Phrases.Common.SCROLL_UP_AND_DOWN_TO_SELECT_CHARACTERS, 20, 135, true);
        }
        Core.Utils.TinyFont.DrawString(ref Core.Hardware.Display.Buffer,Core.Text.Phrases.Common.SCROLL_RIGHT_PAST_THE_VALUE_ENTERED_TO_CONTINUE, 20, 165, true);
        Core.Utils.TinyFont.DrawString(ref Core.Hardware.Display.Buffer,Core.Text.Phrases.Common.SCROLL_LEFT_PAST_THE_VALUE_ENTERED_TO_ABORT, 20, 195, true);
        captionWasDrawn = true; 
    }

    /// <summary>
    /// Data type from the latest Draw(TextPromptDataType, bool) call, reused by the private Draw
    /// and by DrawCaption to choose the hint text.
    /// </summary>
    TextPromptDataType currentDataType;

    private void Draw()
    {
        Draw(currentDataType);
    }
    public void Draw(TextPromptDataType aDataType)
    {
        Draw(aDataType,true); 
    }
    public void Draw(TextPromptDataType aDataType, bool aBackwards)
    {
        // During a script run nothing is drawn: Word is taken from the data entry buffer and the
        // entry is finished at once.
        if (Core.Environment.ExecutingScript)
        {
            Word = Core.Environment.DataEntryBuffer.ToCharArray();
            OnComplete();
            return; 
        }


        currentDataType = aDataType;
        // The caption is painted once per screen; later calls only repaint the input line.
        if (!captionWasDrawn)
        {
            DrawingUtils.ClearScreenBuffer();
            DrawCaption();
        }

        string workingWord = new String(Word);

        // Erase the input line with a white box, then draw the word at DrawingOffsetY + 2, plus 5
        // for a large caption and minus 40 for large input, which also uses a 75-pixel box instead
        // of 29; with the default 85 that gives y 87, 92, 47 or 52.
        if (CaptionFontSize == FontUtils.FontSize.Large)
        {

            if (InputFontSize == FontUtils.FontSize.Small)
            {
                DrawingUtils.DrawRectangle(10, DrawingOffsetY + 2 + 5, 390, 29, true, DrawingUtils.PixelColor.White);
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,workingWord, 10, DrawingOffsetY + 2 + 5, true);
            }
            else
            {
                DrawingUtils.DrawRectangle(10, DrawingOffsetY + 2 + 5 - 40, 390, 75, true, DrawingUtils.PixelColor.White);
                Core.Utils.LargeFont.DrawString(ref Core.Hardware.Display.Buffer,workingWord, 10, DrawingOffsetY + 2 + 5 - 40, true);
            }
        }
        else
        {
            if (InputFontSize == FontUtils.FontSize.Small)
            {
                DrawingUtils.DrawRectangle(10, DrawingOffsetY + 2, 390, 29, true, DrawingUtils.PixelColor.White);
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,workingWord, 10, DrawingOffsetY + 2, true);
            }
            else
            {
                DrawingUtils.DrawRectangle(10, DrawingOffsetY + 2 - 40, 390, 75, true, DrawingUtils.PixelColor.White);
                Core.Utils.LargeFont.DrawString(ref Core.Hardware.Display.Buffer,workingWord, 10, DrawingOffsetY + 2 - 40, true);
            }

        }


        // Sum the widths of the characters before the cursor to get its pixel offset, e.g. widths
        // 12 and 14 before CursorX 2 put the cursor at x 10 + 26.
        int cursorOffset = 0; 
        for (int i = 0; i < CursorX; i++)
        {
            if(InputFontSize == FontUtils.FontSize.Small){
                cursorOffset += Core.Utils.SmallFont.MeasureChar(Word[i])[0];
            }else{
                cursorOffset += Core.Utils.LargeFont.MeasureChar(Word[i])[0];
            }
        }

        // Redraw only the cursor character at that offset, with the last flag false unlike the
        // word pass, so it stands out from the rest of the line.
        if (CaptionFontSize == FontUtils.FontSize.Large)
        {
            if (InputFontSize == FontUtils.FontSize.Small)
            {
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,workingWord.Substring(CursorX, 1), 10 + (cursorOffset), DrawingOffsetY + 2 + 5, false);
            }
            else
            {
                Core.Utils.LargeFont.DrawString(ref Core.Hardware.Display.Buffer,workingWord.Substring(CursorX, 1), 10 + (cursorOffset), DrawingOffsetY + 2 + 5 - 40, false);
            }
        }
        else
        {
            if (InputFontSize == FontUtils.FontSize.Small)
            {
                Core.Utils.SmallFont.DrawString(ref Core.Hardware.Display.Buffer,workingWord.Substring(CursorX, 1), 10 + (cursorOffset), DrawingOffsetY + 2, false);
            }
            else
            {
                Core.Utils.LargeFont.DrawString(ref Core.Hardware.Display.Buffer,workingWord.Substring(CursorX, 1), 10 + (cursorOffset), DrawingOffsetY + 2 - 40, false);
            }

        }

        // Push the finished buffer to the display in one update.
        Core.Hardware.Display.Update(Core.Hardware.Display.Buffer);
    }

    }
}
