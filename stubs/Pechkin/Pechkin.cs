// Stand-in for the Pechkin library (a .NET wrapper of wkhtmltopdf), which is not served on NuGet.
// Only the members FenlaNix's FileMonitor.GenerarPDF calls: GlobalConfig (paper size, margins),
// ObjectConfig (backgrounds, local files) and SynchronizedPechkin.Convert(ObjectConfig, html) -> PDF
// bytes. Like the library, it renders with wkhtmltopdf, here Debian's command-line wkhtmltopdf run
// as a process on a temporary copy of the HTML (the hand-off of the SelectPdf stand-in, stubs/SelectPdf).
using System;
using System.Collections.Generic;
using System.Drawing.Printing;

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
                return Select.HtmlToPdf.WkHtmlToPdf.Run(args, html);
        }
    }
}
