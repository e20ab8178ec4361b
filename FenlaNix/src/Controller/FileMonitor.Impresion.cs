using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using Pechkin;
using Pechkin.Synchronized;

namespace FenlaNix.Controller
{
    public partial class FileMonitor
    {
        /// <summary>
        /// HTML to PDF converter used by GenerarPDF.
        /// </summary>
        public enum EnumclaseImpresion
        {
            WKHTMLToPDF,
            SelectPDF
        }

        /// <summary>
        /// Copy being printed (0 or 1); the letter-size type 33 adds the CEDIBLE block on copy 1.
        /// </summary>
        private int numcopia = 0;

        /// <summary>
        /// Printer settings whose printer name is swapped while a receipt prints in letter mode.
        /// </summary>
        private PrinterSettings MyPrinterSettings = new PrinterSettings();

        /// <summary>
        /// Turns the filled letter-size HTML into a PDF with the given converter, keeps it as
        /// Config\IMP\Boletas\&lt;rut&gt;_T&lt;tipo&gt;F&lt;folio&gt;.pdf (and a copy in PDFAdicional_Path when
        /// that option is on) and prints it on impresora, or on the default printer when impresora
        /// is empty.
        /// </summary>
        public void GenerarPDF(string html, string folio, string rut, string tipo, string impresora, EnumclaseImpresion clase)
        {
            string archivo = Path.Combine(_Path, "Config", "IMP", "Boletas", string.Format("{0}_T{1}F{2}.pdf", rut, tipo, folio));

            if (clase == EnumclaseImpresion.WKHTMLToPDF)
            {
                GlobalConfig global = new GlobalConfig().SetPaperSize(PaperKind.Letter).SetMargins(new Margins(40, 40, 40, 40));
                byte[] pdf = new SynchronizedPechkin(global).Convert(new ObjectConfig().SetPrintBackground(true).SetAllowLocalContent(true), html);
                File.WriteAllBytes(archivo, pdf);
            }
            else
            {
                SelectPdf.HtmlToPdf converter = new SelectPdf.HtmlToPdf();
                converter.Options.PdfPageSize = SelectPdf.PdfPageSize.Letter;
                converter.Options.PdfPageOrientation = SelectPdf.PdfPageOrientation.Portrait;
                converter.Options.MarginLeft = converter.Options.MarginRight = 30;
                converter.Options.MarginTop = converter.Options.MarginBottom = 30;
                SelectPdf.PdfDocument doc = converter.ConvertHtmlString(html);
                doc.Save(archivo);
                doc.Close();
            }
            WriteLog("PDF generado: " + archivo, true);

            if (Properties.Settings.Default.PDFAdicional_Check)
            {
                Directory.CreateDirectory(Properties.Settings.Default.PDFAdicional_Path);
                File.Copy(archivo, Path.Combine(Properties.Settings.Default.PDFAdicional_Path, Path.GetFileName(archivo)), true);
            }

            // Under Mono the PDF goes to CUPS with lp; on Windows to the PDF viewer's print verb.
            ProcessStartInfo info;
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                info = new ProcessStartInfo("lp", (string.IsNullOrEmpty(impresora) ? "" : "-d \"" + impresora + "\" ") + "\"" + archivo + "\"");
                info.UseShellExecute = false;
            }
            else
            {
                info = new ProcessStartInfo(archivo);
                info.Verb = string.IsNullOrEmpty(impresora) ? "print" : "printto";
                info.Arguments = string.IsNullOrEmpty(impresora) ? "" : "\"" + impresora + "\"";
            }
            info.CreateNoWindow = true;
            info.WindowStyle = ProcessWindowStyle.Hidden;
            using (Process p = Process.Start(info))
            {
                p.WaitForExit(30000);
            }
            WriteLog("PDF enviado a la impresora " + (string.IsNullOrEmpty(impresora) ? "predeterminada" : impresora), true);
        }

        /// <summary>
        /// Wraps text into lines of at most maxLength characters, breaking at separator. A word
        /// longer than maxLength is cut into pieces of maxLength.
        /// </summary>
        private static IEnumerable<string> Split(string text, int maxLength, char separator)
        {
            string linea = "";
            foreach (string palabra in (text ?? "").Split(separator))
            {
                string resto = palabra;
                while (resto.Length > maxLength)
                {
                    if (linea != "") { yield return linea; linea = ""; }
                    yield return resto.Substring(0, maxLength);
                    resto = resto.Substring(maxLength);
                }
                if (linea == "")
                    linea = resto;
                else if (linea.Length + 1 + resto.Length <= maxLength)
                    linea += separator + resto;
                else
                {
                    yield return linea;
                    linea = resto;
                }
            }
            if (linea != "")
                yield return linea;
        }

        /// <summary>
        /// Printed name of an SII document type code, as the letter-size header and the reference
        /// lines show it. An unknown code prints as its number.
        /// </summary>
        private static string ObtenerTipoDocumento(int tipo)
        {
            switch (tipo)
            {
                case 29: return "FACTURA DE INICIO";
                case 30: return "FACTURA";
                case 32: return "FACTURA NO AFECTA O EXENTA";
                case 33: return "FACTURA ELECTRONICA";
                case 34: return "FACTURA NO AFECTA O EXENTA ELECTRONICA";
                case 35: return "BOLETA";
                case 38: return "BOLETA EXENTA";
                case 39: return "BOLETA ELECTRONICA";
                case 40: return "LIQUIDACION FACTURA";
                case 41: return "BOLETA EXENTA ELECTRONICA";
                case 43: return "LIQUIDACION FACTURA ELECTRONICA";
                case 45: return "FACTURA DE COMPRA";
                case 46: return "FACTURA DE COMPRA ELECTRONICA";
                case 50: return "GUIA DE DESPACHO";
                case 52: return "GUIA DE DESPACHO ELECTRONICA";
                case 55: return "NOTA DE DEBITO";
                case 56: return "NOTA DE DEBITO ELECTRONICA";
                case 60: return "NOTA DE CREDITO";
                case 61: return "NOTA DE CREDITO ELECTRONICA";
                case 101: return "FACTURA DE EXPORTACION";
                case 110: return "FACTURA DE EXPORTACION ELECTRONICA";
                case 111: return "NOTA DE DEBITO DE EXPORTACION ELECTRONICA";
                case 112: return "NOTA DE CREDITO DE EXPORTACION ELECTRONICA";
                case 801: return "ORDEN DE COMPRA";
                case 802: return "NOTA DE PEDIDO";
                case 803: return "CONTRATO";
                case 804: return "RESOLUCION";
                default: return tipo.ToString();
            }
        }
    }
}
