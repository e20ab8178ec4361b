// Stand-in for SelectPdf's HTML-to-PDF converter (NuGet package Select.HtmlToPdf, not served there).
// Only the members FenlaNix's FileMonitor.GenerarPDF calls: HtmlToPdf with its Options (page size,
// orientation, margins), ConvertHtmlString(html) -> PdfDocument, PdfDocument.Save(path) and Close().
// It renders with Debian's command-line wkhtmltopdf, run as a process (Select.HtmlToPdf.WkHtmlToPdf).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SelectPdf
{
    public enum PdfPageSize { A4, Letter, Legal }

    public enum PdfPageOrientation { Portrait, Landscape }

    /// <summary>Conversion options; margins in points.</summary>
    public class HtmlToPdfOptions
    {
        public PdfPageSize PdfPageSize = PdfPageSize.A4;
        public PdfPageOrientation PdfPageOrientation = PdfPageOrientation.Portrait;
        public int MarginLeft, MarginRight, MarginTop, MarginBottom;
    }

    public class HtmlToPdf
    {
        public HtmlToPdfOptions Options { get; } = new HtmlToPdfOptions();

        public PdfDocument ConvertHtmlString(string html)
        {
            var args = new List<string> { "--page-size", Options.PdfPageSize.ToString(),
                "--orientation", Options.PdfPageOrientation.ToString(),
                "-T", Options.MarginTop + "pt", "-R", Options.MarginRight + "pt",
                "-B", Options.MarginBottom + "pt", "-L", Options.MarginLeft + "pt",
                "--enable-local-file-access" };
            return new PdfDocument(Select.HtmlToPdf.WkHtmlToPdf.Run(args, html));
        }
    }

    /// <summary>A converted document, held in memory until saved.</summary>
    public class PdfDocument
    {
        private byte[] _pdf;

        internal PdfDocument(byte[] pdf)
        {
            _pdf = pdf;
        }

        public void Save(string fileName)
        {
            if (_pdf == null) throw new ObjectDisposedException("PdfDocument");
            File.WriteAllBytes(fileName, _pdf);
        }

        public void Close()
        {
            _pdf = null;
        }
    }
}

namespace Select.HtmlToPdf
{
    /// <summary>The hand-off to the wkhtmltopdf process.</summary>
    public static class WkHtmlToPdf
    {
        /// <summary>
        /// Runs wkhtmltopdf on the HTML and returns the PDF. Local files named with Windows
        /// separators (src="C:\...\x.png" or "/work\Config\...") are pointed at with '/' so the
        /// process finds them on this machine.
        /// </summary>
        public static byte[] Run(IEnumerable<string> args, string html)
        {
            string dir = Path.Combine(Path.GetTempPath(), "selectpdf-" + Guid.NewGuid().ToString("N"));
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
