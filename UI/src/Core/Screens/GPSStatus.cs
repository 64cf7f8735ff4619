/*
 * Draws a GPS status page into the shared display buffer and pushes it to the screen. It picks a
 * phrase set from the configured language, measures each label's width in the small font, and
 * draws the seven labels down the left edge at 30-pixel row steps. Each GPS value then goes on its
 * label's row, 5 pixels right of that label. Reading or formatting the GPS values sits in a try
 * block, so an exception leaves the rows drawn so far and the display is still updated.
 */
using Microsoft.SPOT;
using GHI.OSHW.Hardware;
using Core.Text.Menus.Setup.GPSReceiver;
using Core.Utils;
using Core.Hardware;

namespace Core.Screens 
{
    public class GPSStatus 
    {
		/// <summary>
		/// Pixel widths of each label in the small font, refilled at the start of every Draw; a
		/// value is drawn at its label's width plus 5, so a label 80 pixels wide puts its value at
		/// x 85.
		/// </summary>
		private int offsetLATITUDE;
		private int offsetLONGITUDE;
		private int offsetSATELLITES_IN_VIEW;
		private int offsetACCURACY;
		private int offsetFIX_AQUIRED;
		private int offsetUPDATED;
		private int offsetCURRENT;
		
        public void Draw() {
        
			AbstractBaseClass phrases = null;
			// The label strings, and so every offset measured below, come from the phrase set
			// chosen here.
			if (OldSettings.Language == Core.Text.Phrases.Language.ENGLISH) {
				phrases = new English();
			} else if (OldSettings.Language == Core.Text.Phrases.Language.PORTUGUESE) {
				phrases = new Portuguese();
			} else if (OldSettings.Language == Core.Text.Phrases.Language.CHINESE) {
				phrases = new Chinese();
			} else if (OldSettings.Language == Core.Text.Phrases.Language.SPANISH) {
				phrases = new Spanish();
			}

			offsetLATITUDE = FontUtils.MeasureString(FontUtils.FontSize.Small, phrases.LATITUDE);
			offsetLONGITUDE = FontUtils.MeasureString(FontUtils.FontSize.Small, phrases.LONGITUDE);
			offsetSATELLITES_IN_VIEW = FontUtils.MeasureString(FontUtils.FontSize.Small, phrases.SATELLITES_IN_VIEW);
			offsetACCURACY = FontUtils.MeasureString(FontUtils.FontSize.Small, phrases.ACCURACY);
			offsetFIX_AQUIRED = FontUtils.MeasureString(FontUtils.FontSize.Small, phrases.FIX_AQUIRED);
			offsetUPDATED = FontUtils.MeasureString(FontUtils.FontSize.Small, phrases.UPDATED);
			offsetCURRENT = FontUtils.MeasureString(FontUtils.FontSize.Small, phrases.CURRENT);

			// Clearing first keeps rows from a previous screen from showing through, since only
			// the label and value pixels are drawn afterwards.
			DrawingUtils.ClearScreenBuffer();
            SmallFont.DrawString(ref Hardware.Display.Buffer, phrases.LATITUDE, 10, 10, true);
            SmallFont.DrawString(ref Hardware.Display.Buffer, phrases.LONGITUDE, 10, 40, true);
            SmallFont.DrawString(ref Hardware.Display.Buffer, phrases.SATELLITES_IN_VIEW, 10, 70, true);
            SmallFont.DrawString(ref Hardware.Display.Buffer, phrases.ACCURACY, 10, 100, true);
            SmallFont.DrawString(ref Hardware.Display.Buffer, phrases.FIX_AQUIRED, 10, 130, true);
            SmallFont.DrawString(ref Hardware.Display.Buffer, phrases.UPDATED, 10, 160, true);
            SmallFont.DrawString(ref Hardware.Display.Buffer, phrases.CURRENT, 10, 190, true);
            
            // The empty catch swallows any failure in the value rows; rows already drawn stay in
            // the buffer and the update below still runs.
            try {
				SmallFont.DrawString(ref Hardware.Display.Buffer, StringUtils.Format(GPS.Latitude, 5), offsetLATITUDE + 5, 10, true);
				SmallFont.DrawString(ref Hardware.Display.Buffer, StringUtils.Format(GPS.Longitude, 5), offsetLONGITUDE + 5, 40, true);
				SmallFont.DrawString(ref Hardware.Display.Buffer, GPS.Satellites.ToString(), offsetSATELLITES_IN_VIEW + 5, 70, true);
				
				// The accuracy row depends on the fix: with a fix it shows FixQuality with an HDOP
				// suffix, without one it shows N/A.
				if (GPS.Fix) {
				    SmallFont.DrawString(ref Hardware.Display.Buffer, Core.Text.Phrases.Common.YES, offsetFIX_AQUIRED + 5, 130, true);
					SmallFont.DrawString(ref Hardware.Display.Buffer, StringUtils.Format(GPS.FixQuality, 3) + " HDOP", offsetACCURACY + 5, 100, true);
				} else {
                    SmallFont.DrawString(ref Hardware.Display.Buffer, Core.Text.Phrases.Common.NO, offsetFIX_AQUIRED + 5, 130, true);
					SmallFont.DrawString(ref Hardware.Display.Buffer, "N/A", offsetACCURACY + 5, 100, true);
				}
				
				// LastUpdated goes to the DateTime ticks constructor, so it is read as a tick
				// count.
				SmallFont.DrawString(ref Hardware.Display.Buffer, new System.DateTime(GPS.LastUpdated).ToString(), offsetUPDATED + 5, 160, true);
				SmallFont.DrawString(ref Hardware.Display.Buffer, System.DateTime.Now.ToString(), offsetCURRENT + 5, 190, true);
			} catch {}
			Hardware.Display.Update(Hardware.Display.Buffer);
        }
    }
}
