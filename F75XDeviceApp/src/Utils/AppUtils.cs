/*
 * Scans the SD card root for .app files and keeps two static name lists: every app name, and the
 * names in the current app's group. The group prefix is the text before the first underscore of
 * the current app's filename. The prefix and lists start empty, so IsGroupAppRunning only gives a
 * useful answer after RebuildAppLists has run.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using GHI.OSHW.Hardware;
using Microsoft.SPOT;



namespace F75XDeviceApp.Utils
{
    public class AppUtils
    {
        public static string AppGroupPrefix = "";
        public static string[] GroupsApps = new string[0];
        public static string[] AllApps = new string[0];

        public static bool IsGroupAppRunning()
        {
            // Drops the prefix and its underscore from the current filename and looks the rest up
            // in GroupsApps; with prefix "A", "A_B" looks up "B".
            return (GroupsApps.Length > 0) && (Array.IndexOf(GroupsApps, Core.Environment.CurrentAppFilename.Substring((AppGroupPrefix + "_").Length)) != -1);
        }

        public static void RebuildAppLists()
        {

            Thread.Sleep(100); // wait a bit (so the last writes can complete, so they're included in the directory listing)
            string[] apps = System.IO.Directory.GetFiles("\\SD\\");

            // app groups checks
            int i = Core.Environment.CurrentAppFilename.IndexOf("_");
            ArrayList list = new ArrayList();
            // With no underscore, AppGroupPrefix keeps its earlier value and GroupsApps ends up
            // empty.
            if (i != -1)
            {
                AppGroupPrefix = Core.Environment.CurrentAppFilename.Substring(0, i);
                foreach (string app in apps)
                {
                    string ext = Path.GetExtension(app).ToLower();
                    // The extension is lowercased first, so ".APP" also counts.
                    if (ext.Equals(".app"))
                    {
                        string appName = Path.GetFileNameWithoutExtension(app);
                        int idx = appName.IndexOf(AppGroupPrefix + "_");
                        // Index 0 means the name must start with the prefix and underscore, not
                        // merely contain them.
                        if (idx == 0) 
                        {
                            string eapName = appName.Substring((AppGroupPrefix + "_").Length);
                            list.Add(eapName);
                        }
                    }
                }
            }
            {
                // all apps check
                ArrayList list2 = new ArrayList();
                foreach (string app in apps)
                {
                    string ext = Path.GetExtension(app).ToLower();
                    if (ext.Equals(".app"))
                    {
                        string appName = Path.GetFileNameWithoutExtension(app);
                        list2.Add(appName);
                    }
                }
                // Both arrays are replaced rather than appended to, so each rebuild reflects only
                // the current listing.
                GroupsApps = (string[])list.ToArray(typeof(string));
                AllApps = (string[])list2.ToArray(typeof(string));
            }
        }
    }
}
