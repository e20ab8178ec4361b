using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace FenlaNix.Controller
{
    /// <summary>
    /// The user's default printer.
    /// </summary>
    public static class PrinterClass
    {
        [DllImport("winspool.drv", EntryPoint = "SetDefaultPrinterW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool WinSetDefaultPrinter(string name);

        /// <summary>
        /// Makes name the user's default printer: winspool on Windows, the CUPS user default
        /// (lpoptions -d) under Mono. An empty name leaves the default as it is.
        /// </summary>
        public static bool SetDefaultPrinter(string name)
        {
            if (string.IsNullOrEmpty(name))
                return true;
            if (Environment.OSVersion.Platform != PlatformID.Unix)
                return WinSetDefaultPrinter(name);

            ProcessStartInfo info = new ProcessStartInfo("lpoptions", "-d \"" + name + "\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process p = Process.Start(info))
            {
                p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }
    }
}
