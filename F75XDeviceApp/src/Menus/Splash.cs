/*
 * Builds the ready screen in Display.Buffer from a fixed memory read, then draws labels, version,
 * serial number and the battery gauge over it and pushes it with one Display.Update. The Right key
 * opens the main menu.
 */
using System;
using Common.Math;
using Core.Config;
using Core.Hardware;
using Core.Text;
using Core.Utils;
using Microsoft.SPOT;
using Microsoft.SPOT.Presentation.Media;
using UI.Menus;
using F75XDeviceApp.Utils;

namespace F75XDeviceApp.Menus
{
    public class Splash : UserDrawnMenu, IMenu
    {
        /// <summary>
        /// Drawing happens in the constructor, so the screen shows as soon as it is created.
        /// </summary>
        public Splash()
        {
            Draw();
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            // Other keys are ignored; the local MainMenu is used when the current app is
            // CustomAppCode, otherwise the UI library's.
            if (aKeyCode == KeyPad.KeyCode.Right)
            {
                Close();

                MenuController.Setup(Core.Environment.CurrentApp is CustomAppCode ? (IMenu)new MainMenu() : new UI.Menus.MainMenu());
                MenuController.Draw();
            }
        }

        public void Draw(bool aDisplay, bool aDrawBattery)
        {
            // Reads the whole buffer starting at address 0x60000000, so all later drawing overlays
            // that content.
            GHI.OSHW.Hardware.LowLevel.AddressSpace.Read(0x60000000, Display.Buffer, 0, Display.Buffer.Length);

            Core.Utils.DrawingUtils.DrawRectangle(25, 100, 45, 75, true, Core.Utils.DrawingUtils.PixelColor.White);
            Core.Utils.DrawingUtils.DrawRectangle(105, 100, 210, 75, true, Core.Utils.DrawingUtils.PixelColor.White); 

            // Labels
            SmallFont.DrawString(ref Display.Buffer, "Press", 10, 108);
            SmallFont.DrawString(ref Display.Buffer, "to measure a fruit", 108, 108);
            SmallFont.DrawString(ref Display.Buffer, "Press", 10, 153);
            SmallFont.DrawString(ref Display.Buffer, "to view the main menu", 108, 153);

            LargeFont.DrawString(ref Display.Buffer, Phrases.Common.READY, 5, 5, false);
            TinyFont.DrawString(ref Display.Buffer, Core.Environment.Version, 280, 220);
            TinyFont.DrawString(ref Display.Buffer, "S/N: " + Device.SerialNumber, 10, 220);
            // The gauge leaves the display alone, so only the update below pushes the frame.
            Utils.DrawingUtils.DrawBattery(false, true);
            if (aDisplay)
            {
                Display.Update(Display.Buffer);
            }
        }

        public void Draw()
        {
            Draw(true, true);
        }
    }
}
