using System;
using System.Runtime.InteropServices;

namespace AppBuilder.Utils;

public class DownloadFileThread
{
    /// <summary>
    /// The callback runs on the thread that runs ThreadProc, not the thread that built this object,
    /// so a form passed as frm must be reached through Invoke.
    /// </summary>
    public delegate void DownloadCompleteCallback(string sFile, object frm);

    private DownloadCompleteCallback callback;
    private string sDownloadURL;
    private string sDownloadFile;
    private object frmCaller;

    // URLDownloadToFile is defined in urlmon.dll
    // extern means the function is defined elsewhere.
    [DllImport("urlmon.dll", CharSet = CharSet.Auto, SetLastError = true)]
    private static extern int URLDownloadToFile(
        [MarshalAs(UnmanagedType.IUnknown)] object pCaller,
        [MarshalAs(UnmanagedType.LPWStr)] string szURL,
        [MarshalAs(UnmanagedType.LPWStr)] string szFileName,
        int dwReserved,
        IntPtr lpfnCB);

    // Constructor.  Just save the parameters.
    public DownloadFileThread(string sURL, string sFile,
        DownloadCompleteCallback callbackDelegate, object frm)
    {
        callback = callbackDelegate;
        sDownloadURL = sURL;
        sDownloadFile = sFile;
        frmCaller = frm;
    }

    // Thread Procedure.  To start the thread, call 
    // new Thread(anInstance.ThreadProc).Start().
    public void ThreadProc()
    {
        // The callback runs only when the download succeeded.
        int hr = URLDownloadToFile(frmCaller, sDownloadURL, sDownloadFile, 0, IntPtr.Zero);
        if (hr == 0 && callback != null)
        {
            callback(sDownloadFile, frmCaller);
        }
    }
}
