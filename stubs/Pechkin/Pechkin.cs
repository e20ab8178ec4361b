// Stand-in for the Pechkin library (a .NET wrapper of wkhtmltopdf), which is not served on NuGet.
// Only the members FenlaNix's FileMonitor.GenerarPDF calls: GlobalConfig (paper size, margins),
// ObjectConfig (backgrounds, local files) and SynchronizedPechkin.Convert(ObjectConfig, html) -> PDF
// bytes. Like the library, it renders with wkhtmltopdf, here Debian's command-line wkhtmltopdf run
// as a process on a temporary copy of the HTML.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Pechkin
{
    /// <summary>Document-wide settings: paper and margins.</summary>
    public class GlobalConfig
    {
        internal readonly List<string> Args = new List<string>();

        public GlobalConfig SetPaperSize(PaperKind kind)
        {
            Args.Add("--page-size");
            Args.Add(kind == PaperKind.Legal ? "Legal" : kind == PaperKind.A4 ? "A4" : "Letter");
            return this;
        }

        /// <summary>Margins in hundredths of an inch, as System.Drawing.Printing.Margins has them.</summary>
        public GlobalConfig SetMargins(Margins margins)
        {
            Args.AddRange(new[] { "-T", Mm(margins.Top), "-R", Mm(margins.Right), "-B", Mm(margins.Bottom), "-L", Mm(margins.Left) });
            return this;
        }

        private static string Mm(int hundredthsInch)
        {
            return (hundredthsInch * 0.254).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "mm";
        }
    }

    /// <summary>Settings of the one HTML object converted.</summary>
    public class ObjectConfig
    {
        internal readonly List<string> Args = new List<string>();

        public ObjectConfig SetPrintBackground(bool print)
        {
            Args.Add(print ? "--background" : "--no-background");
            return this;
        }

        public ObjectConfig SetAllowLocalContent(bool allow)
        {
            Args.Add(allow ? "--enable-local-file-access" : "--disable-local-file-access");
            return this;
        }
    }

    internal static class WkHtmlToPdf
    {
        /// <summary>
        /// Runs wkhtmltopdf on the HTML and returns the PDF. Local files named with Windows
        /// separators (src="C:\...\x.png" or "/work\Config\...") are pointed at with '/' so the
        /// process finds them on this machine.
        /// </summary>
        internal static byte[] Run(IEnumerable<string> args, string html)
        {
            string dir = Path.Combine(Path.GetTempPath(), "pechkin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string input = Path.Combine(dir, "in.html"), output = Path.Combine(dir, "out.pdf");
                html = Regex.Replace(html, "(src\\s*=\\s*\")([^\"]*)\"", m => m.Groups[2].Value.StartsWith("data:")
                    ? m.Value : m.Groups[1].Value + m.Groups[2].Value.Replace('\\', '/') + "\"");
                File.WriteAllText(input, html, new UTF8Encoding(false));
                var sb = new StringBuilder("--quiet --encoding utf-8");
                foreach (string a in args) sb.Append(" \"").Append(a).Append('"');
                sb.Append(" \"").Append(input).Append("\" \"").Append(output).Append('"');
                var psi = new ProcessStartInfo("wkhtmltopdf", sb.ToString())
                {
                    UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true, CreateNoWindow = true
                };
                using (Process p = Process.Start(psi))
                {
                    p.StandardOutput.ReadToEnd();
                    string err = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    if (!File.Exists(output))
                        throw new InvalidOperationException("wkhtmltopdf: " + err);
                }
                return File.ReadAllBytes(output);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}

namespace Pechkin.Synchronized
{
    /// <summary>Converter bound to one GlobalConfig; conversions run one at a time.</summary>
    public class SynchronizedPechkin
    {
        private static readonly object Sync = new object();
        private readonly GlobalConfig _config;

        public SynchronizedPechkin(GlobalConfig config)
        {
            _config = config;
        }

        public byte[] Convert(ObjectConfig doc, string html)
        {
            var args = new List<string>(_config.Args);
            args.AddRange(doc.Args);
            lock (Sync)
                return WkHtmlToPdf.Run(args, html);
        }
    }
}
