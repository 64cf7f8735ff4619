/*
 * Runs java -XshowSettings:all through a hidden cmd.exe, gathers its standard output and error
 * lines into a shared static list, and returns true only if a line reports a 32-bit data model. It
 * returns false for a 64-bit Java, when no such line appears, or on any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace AppBuilder.Utils;

internal class JavaUtils
{
    private static List<string> output = new();


    public static bool IsInstalled()
    {
        var is32Bit = false;
        Process process = new();
        try
        {
            // The list is static, so it is emptied first to drop lines left from an earlier call.
            output.Clear();
            // to hide output
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.FileName = "cmd.exe";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.Arguments = "/c \"java -XshowSettings:all \"";
            process.OutputDataReceived += delegate(object s, DataReceivedEventArgs e)
            {
                if (e.Data != null)
                {
                    output.Add(e.Data);
                }
            };
            process.ErrorDataReceived += delegate(object s, DataReceivedEventArgs e)
            {
                if (e.Data != null)
                {
                    output.Add(e.Data);
                }
            };
            process.Start();
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // With output read asynchronously, this parameterless wait also waits for both streams
            // to end, so the count below sees every line.
            process.WaitForExit();
            is32Bit = output.Count(x => (x.Contains("sun.arch.data.model = 32"))) > 0;
        }
        catch
        {
        }

        return is32Bit;
    }
}
