/*
 * Static helpers draw full-screen messages into the shared display buffer. They cover three
 * layouts: a black header bar with a title and wrapped lines, one line of small text centred on
 * the screen, and two large values with tiny captions stacked down the centre. The shorter
 * overloads fill in defaults and pass down to the full DrawMultiline and DrawCentered. When asked
 * to wait, these block and poll the keypad every 100 ms until a key code appears, resetting the
 * watchdog on each pass. They then play a sound and reset the keypad.
 */
using System.Threading;
using Core;
using static Core.Text.Phrases;
using Core.Utils;
using Microsoft.SPOT;

namespace Core.Screens 
{
    public class GenericMessage 
    {
        public static void DrawError(string aHeading, string aTitle, System.Exception aException) {
            string[] lines = null;
            // An exception with a null or empty message falls back to its ToString text, so the
            // screen is never left with no detail lines.
            if (aException.Message == null || aException.Message.Length == 0) {
                lines = Utils.StringUtils.WrapLines(aException.ToString());
            }
            else {
                lines = Utils.StringUtils.WrapLines(aException.Message);
            }
			DrawMultiline(aHeading, aTitle, lines);
        }
        
        public static void DrawMultiline(string aHeading, string aTitle, string[] aLines) {
            DrawMultiline(aHeading, aTitle, aLines, false);
        }
        
        public static void DrawMultiline(string aHeading, string aTitle, string[] aLines, bool aWaitForKeypress) {
		    DrawMultiline(aHeading, aTitle, aLines, aWaitForKeypress, Core.Text.Phrases.Common.PRESS_RIGHT_TO_CONTINUE);
		}
		
		public static void DrawMultiline(string aHeading, string aTitle, string[] aLines, bool aWaitForKeypress, string keyPressText) {
		
			DrawingUtils.ClearScreenBuffer();

            // The heading is drawn at y 14 inside this 50-pixel-high black bar, and the title sits
            // just below it at y 60.
            DrawingUtils.DrawRectangle(0,0, 399,50, true, DrawingUtils.PixelColor.Black);
            SmallFont.DrawString(ref Hardware.Display.Buffer, aHeading, 10,  14, false);
            SmallFont.DrawString(ref Hardware.Display.Buffer, aTitle, 10, 60, true);
            // Detail lines start at y 95 and step 20 pixels each; the third line (i = 2) lands at
            // y 135.
            for (int i=0; i < aLines.Length; i++) {
                TinyFont.DrawString(ref Hardware.Display.Buffer, aLines[i], 10, 95 + (i * 20), true);
            }
            
            // During script execution the wait is skipped even when requested, and the branch
            // below just updates the screen.
            if (aWaitForKeypress && Environment.ExecutingScript == false) {
				SmallFont.DrawString(ref Hardware.Display.Buffer, keyPressText, 10, 205, true);
            
				Microsoft.SPOT.Debug.GC(false);
				Hardware.Display.Update(Hardware.Display.Buffer);
            
				Environment.KeyPad.OnlyAllowPower = true;
				// Clearing keyCode before polling makes the loop wait for a fresh key code.
				Environment.KeyPad.keyCode = 0;
              	Environment.KeyPad.SetKeyCode();
              	
              	// An indefinite wait would let the hardware watchdog expire, so it is reset on
              	// every 100 ms pass.
              	while (Environment.KeyPad.keyCode == 0) {
              		Hardware.Watchdog.Reset();
              		Environment.KeyPad.SetKeyCode();
              		Thread.Sleep(100);
              	}
              	
              	Hardware.KeyPad.PlaySound();
              	Environment.KeyPad.Reset(true);
			} else {
			    Microsoft.SPOT.Debug.GC(false);
				Hardware.Display.Update(Hardware.Display.Buffer);
			}
        }
    
        public static void DrawCentered(string aText) {
            DrawCentered(aText, false);
        }
    
        /// <summary>
        /// With aUpdateScreen false, the text is drawn onto whatever the buffer already holds, and
        /// neither the clear nor the first display update happens.
        /// </summary>
        public static void DrawCentered(bool aUpdateScreen, string aText) {
            DrawCentered(aUpdateScreen, aText, false, Core.Text.Phrases.Common.PRESS_RIGHT_TO_CONTINUE);
        }
        
        public static void DrawCentered(string aText, bool aWaitForKeypress) {
            DrawCentered(aText, aWaitForKeypress, Core.Text.Phrases.Common.PRESS_RIGHT_TO_CONTINUE);
        }
        
        public static void DrawCentered(string aText, bool aWaitForKeypress, string aPausePhrase) {
            DrawCentered(true, aText, aWaitForKeypress, aPausePhrase);
        }
    
        public static void DrawCentered(bool aUpdateScreen, string aText, bool aWaitForKeypress, string aPausePhrase) {
        
            if (aUpdateScreen) {
                DrawingUtils.ClearScreenBuffer(true);
            }
            
            string outString = aText;
            int trimCount = 0;
            // The first pass uses trimCount 0, which appends "..." to the full text. Each later
            // pass cuts one more character until the small-font width is at most 390 pixels, so
            // the text always fits within the screen's width.
            while (FontUtils.MeasureString(FontUtils.FontSize.Small, outString) > 390) {
				outString = aText.Substring(0, aText.Length - trimCount) + "...";	
				trimCount++;		
			}
    
            // The width is summed from each character's advance (element 0 of MeasureChar). The
            // height below is element 1, taken from the first character only.
            int width = 0;
            foreach (char c in outString) {
                width += SmallFont.MeasureChar(c)[0];
            }

            // Half the display's width and height centre the text on the 400 by 240 screen. For
            // example, text 100 pixels wide is drawn starting at x 150.
            int centerX = Hardware.Display.Width / 2;

            int leftX = centerX - width/2; 
            
            int height = SmallFont.MeasureChar(outString.ToCharArray()[0])[1];
            //Calculate Y coordinate
            int y = Hardware.Display.Height / 2 - height/2;
    
            SmallFont.DrawString(ref Hardware.Display.Buffer, outString, leftX, y, false);
            
            if (aUpdateScreen) {
                Hardware.Display.Update(Hardware.Display.Buffer);
            }
            
            // The pause phrase goes at y 225 in the tiny font, and the display is updated here
            // even when aUpdateScreen was false.
            if (aWaitForKeypress == true) {
            
				TinyFont.DrawString(ref Hardware.Display.Buffer, aPausePhrase, 10, 225, false);
			
				Microsoft.SPOT.Debug.GC(false);
				Hardware.Display.Update(Hardware.Display.Buffer);
				
				Environment.KeyPad.OnlyAllowPower = true;
				Environment.KeyPad.keyCode = 0;
              	Environment.KeyPad.SetKeyCode();
              	
              	while (Environment.KeyPad.keyCode == 0) {
              		Hardware.Watchdog.Reset();
              		Environment.KeyPad.SetKeyCode();
              		Thread.Sleep(100);
              	}
              	
              	Hardware.KeyPad.PlaySound();
              	Environment.KeyPad.Reset(true);
            }
		
        }

        /// <summary>
        /// Stacks four rows, each centred on x 200: caption, large value, caption, large value. The
        /// first row starts at y 28, and each later row begins 5 pixels below the previous row's
        /// first-character height. With a tiny height of 12, the first value starts at y 45. The
        /// screen is always cleared and updated, and there is no keypress wait.
        /// </summary>
        public static void DrawCenteredLargeFont(string aText, string aText2, string aTextCaption, string aText2Caption) {
            DrawingUtils.ClearScreenBuffer(true);

            int width = 0;
            foreach (char c in aTextCaption) {
                width += FontUtils.MeasureChar(FontUtils.FontSize.Tiny, c)[0];
            }

            int centerX = 200;

            int leftX = centerX - width/2; 
            
            int height = FontUtils.MeasureChar(FontUtils.FontSize.Tiny, aTextCaption.ToCharArray()[0])[1];
            
            int y = 28;
    		
    		TinyFont.DrawString(ref Hardware.Display.Buffer, aTextCaption, leftX, y, false);
    		y += 5 + height;
    		
    		width = 0;
            foreach (char c in aText) {
                width += FontUtils.MeasureChar(FontUtils.FontSize.Large, c)[0];
            }

            centerX = 200;

            leftX = centerX - width/2; 
            height = FontUtils.MeasureChar(FontUtils.FontSize.Large, aText.ToCharArray()[0])[1];
            LargeFont.DrawString(ref Hardware.Display.Buffer, aText, leftX, y, false);
    		y += 5 + height;
    		
    		width = 0;
            foreach (char c in aText2Caption) {
                width += FontUtils.MeasureChar(FontUtils.FontSize.Tiny, c)[0];
            }

            centerX = 200;

            leftX = centerX - width/2; 
            height = FontUtils.MeasureChar(FontUtils.FontSize.Tiny, aText2Caption.ToCharArray()[0])[1];
    		TinyFont.DrawString(ref Hardware.Display.Buffer, aText2Caption, leftX, y, false);
    		y += 5 + height;
    		
    		width = 0;
            foreach (char c in aText2) {
                width += FontUtils.MeasureChar(FontUtils.FontSize.Large, c)[0];
            }

            centerX = 200;

            leftX = centerX - width/2; 
    		LargeFont.DrawString(ref Hardware.Display.Buffer, aText2, leftX, y, false);
    		
    		Hardware.Display.Update(Hardware.Display.Buffer);
        }
	}
}
