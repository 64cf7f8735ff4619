/*
 * Browser for the current lot's folder. It lists the sorted subfolders, then the .f750dat
 * measurement files ordered by the number in their names from highest to lowest. The selection
 * lives in the static CurrentSelectedItem and is mirrored into MenuController.CurrentMenuItem and
 * Core.Environment.CurrentFile. MenuItems rebuilds the list whenever CurrentLot changes, and the
 * rebuild reselects CurrentFile, which is how a climb to the parent lands on the folder just left.
 * Left climbs a level, Right enters a folder or marks a file, and Draw has the current app render
 * the selected entry.
 */
using System;
using System.IO;
using Microsoft.SPOT;
using Core.Utils;
using Core.Text;
using Core.Hardware;
using Core.Screens;
using UI.Menus;

namespace UI.Menus.Lots
{
    public class Browse : IMenu
    {
        string[] mMenuItems = new string[0];
        string currentFile = "";
        string currentFolder = "";
        /// <summary>
        /// 1-based index into mMenuItems, shared by all instances.
        /// </summary>
        public static int CurrentSelectedItem = 1;

        public int DefaultItem()
        {
            return CurrentSelectedItem; 
        }

        static private string[] GetMenuItems()
        {
            string[] items = new string[0];

            string[] folders = new string[0];
            string[] files = new string[0];

            string workingPath = LotUtils.GetFullLotPath(Core.Environment.CurrentLot);

            folders = Directory.GetDirectories(workingPath);
            files = Directory.GetFiles(workingPath);

            

            // sort the folders
            FastSort.FastQuickSort(ref folders, true);

            // Numbers taken from matching file names. The empty catch skips names without a
            // parsable number, and since the array holds 999 numbers, further matches throw inside
            // the try and are skipped too.
            ushort[] numericNames = new ushort[999];
            int next = 0;
            for (int i = 0; i < files.Length; i++)
            {
                try
                {
                    if (files[i].ToLower().IndexOf(".f750dat") > -1)
                    {
                        numericNames[next] = (ushort)int.Parse(StringUtils.GetNumericCharacters(Path.GetFileNameWithoutExtension(files[i])));
                        next++;
                    }


                }
                catch { }
            }
            files = new string[next];

            // Place each number by counting how many numbers are larger, giving descending order:
            // numbers 3, 7, 5 get slots 2, 0, 1, listing 7, 5, 3.
            for (int i = 0; i < files.Length; i++)
            {
                ushort slot = 0;
                ushort n = numericNames[i];
                for (int j = 0; j < numericNames.Length; j++)
                {
                    // The scan stops after the filled slots, so a file numbered 0 is counted too.
                    if (j >= next)
                    {
                        break;
                    }
                    else
                    {
                        if (n < numericNames[j])
                        {
                            slot++;
                        }
                    }
                }

                // The path is rebuilt from the number rather than the found name, e.g. m_5.F750DAT
                // becomes M_005.f750dat with a three-digit zero pad.
                files[slot] = workingPath + "M_" + StringUtils.ZeroPadString(numericNames[i], 3) + ".f750dat";

            }

            ushort numberOfMeasurementsDisplayed = (ushort)files.Length;
            int totalItems = numberOfMeasurementsDisplayed + folders.Length;

            items = new string[totalItems];

            // Folders come first and files after, so indexes below folders.Length are folders.
            for (int i = 0; i < folders.Length; i++)
            {
                items[i] = folders[i];
            }
            for (int i = folders.Length; i < (folders.Length + files.Length); i++)
            {
                items[i] = files[i - folders.Length];
            }


            // Items keep the card's case (the host's file system tells case apart); the lookup ignores it.
            int index = Array.FindIndex(items, x => string.Equals(x, Core.Environment.CurrentFile, StringComparison.OrdinalIgnoreCase));

            // Select the entry matching CurrentFile, otherwise the first, and pass the choice to
            // MenuController.
            if (index > -1)
            {
                CurrentSelectedItem = index + 1;
            }
            else
            {
                CurrentSelectedItem = 1;
            }

            MenuController.CurrentMenuItem = CurrentSelectedItem;
            return items;
        }

        public string[] MenuItems()
        {
            
            // Rebuild on a lot change or when the cached list is empty, which also means an empty
            // folder is rescanned on every call.
            if (currentFolder != Core.Environment.CurrentLot ||  mMenuItems.Length == 0)
            {
                currentFolder = Core.Environment.CurrentLot;
                mMenuItems = new string[0];
                mMenuItems = GetMenuItems();
                if (mMenuItems.Length > 0)
                {
                    // Record the entry the rebuild selected.
                    currentFile = mMenuItems[CurrentSelectedItem - 1];
                }
            }

            return mMenuItems;
        }

        public void OnKeyDown(int aKeyCode, DateTime aTimestamp)
        {
            if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Left)
            {
                
                // At the root, Left leaves the browser for the main menu with its second item
                // selected.
                if (LotUtils.IsRootFolder(LotUtils.GetFullLotPath(currentFolder)))
                {
                    MenuController.Render = true;
                    MainMenu.CurrentSelectedItem = 2;
                    MenuController.Setup(new MainMenu());
                    MenuController.Draw();
                }
                else
                {
                    // take us to the parent menu
                    DirectoryInfo parent = new DirectoryInfo(LotUtils.GetFullLotPath(Core.Environment.CurrentLot));

                    // A root parent is written as a single backslash; either way CurrentFile names
                    // the folder being left, so the parent listing reselects it.
                    if (LotUtils.IsRootFolder((parent.Parent.FullName)))
                    {
                        Core.Environment.CurrentLot = "\\";
                        Core.Environment.CurrentFile = parent.FullName;
                    }
                    else
                    {
                        Core.Environment.CurrentLot = LotUtils.GetRelativeLotPath(parent.Parent.FullName);
                        Core.Environment.CurrentFile = parent.FullName;
                    }
                    
                    // MenuItems sees the changed lot and rebuilds before the redraw.
                    MenuItems();
                    Draw();
                }
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Right)
            {

                if (mMenuItems.Length == 0)
                {
                    return;
                }

                // take us to the selected item (if it's not a file) or do something else if it is a file 
                CurrentSelectedItem = MenuController.CurrentMenuItem;
                

                // Entries without a dot are treated as folders; entering one clears CurrentFile,
                // so the new listing starts at its first entry.
                if (mMenuItems[CurrentSelectedItem - 1].IndexOf(".") == -1)
                {

                    Core.Environment.CurrentLot = LotUtils.GetRelativeLotPath(mMenuItems[CurrentSelectedItem - 1]);
                    Core.Environment.CurrentFile = "";
                    MenuItems();
                    Draw();
                }
                else
                {
                    // A file makes its own folder the lot, becomes CurrentFile and raises the
                    // measurement menu flag; nothing is drawn here.
                    Core.Environment.CurrentLot = LotUtils.GetRelativeLotPath(Path.GetDirectoryName(mMenuItems[CurrentSelectedItem - 1]));
                    Core.Environment.CurrentFile = mMenuItems[CurrentSelectedItem - 1];
                    Core.Environment.LoadMeasurementMenu = true;
                }

                
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Up)
            {
                
                // At the top, ten key sounds mark the edge and the selection stays.
                if (CurrentSelectedItem == 1)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        Core.Hardware.KeyPad.PlaySound();
                    }
                    return;
                }
                else
                {
                    CurrentSelectedItem--;
                    MenuController.CurrentMenuItem = CurrentSelectedItem;
                    // Keep CurrentFile on the selection so a later rebuild reselects it.
                    Core.Environment.CurrentFile = mMenuItems[CurrentSelectedItem - 1];
                    Draw();
                }
            }
            else if (aKeyCode == Core.Hardware.KeyPad.KeyCode.Down)
            {
                // At the bottom, the same ten sounds mark the edge and nothing moves.
                if (CurrentSelectedItem >= mMenuItems.Length)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        Core.Hardware.KeyPad.PlaySound();
                    }
                    return;
                }
                else
                {
                    CurrentSelectedItem++;
                    MenuController.CurrentMenuItem = CurrentSelectedItem;
                    Core.Environment.CurrentFile = mMenuItems[CurrentSelectedItem - 1];
                    Draw();

                }
            }
        }

        public void Draw()
        {
            if(mMenuItems.Length == 0){
                GenericMessage.DrawCentered("No measurements to display.");
                return;
            }
            // The position passed to the app counts from the end: 12 entries with the 3rd selected
            // give 10 of 12, so the first entry is number 12.
            string item = mMenuItems[CurrentSelectedItem - 1];
            if (item.IndexOf(".") > -1)
            {
                // Rendering failures are caught and shown as a message naming the entry.
                try
                {
                    
                    Core.Environment.CurrentApp.DisplayMeasurement(item, mMenuItems.Length - CurrentSelectedItem + 1, mMenuItems.Length);
                }
                catch
                {
                    GenericMessage.DrawCentered("Error rendering: " + item);
                }
            }
            else
            {
                try
                {
                    Core.Environment.CurrentApp.DisplayLot(item, mMenuItems.Length - CurrentSelectedItem + 1, mMenuItems.Length);
                }
                catch
                {
                    
                    GenericMessage.DrawCentered("Error rendering: " + item);
                }
            }
        }
    }
}
