/*
 * Exercises the application's printing from end to end. Each test prepares a temporary working
 * folder and the user settings through Carpeta, builds an invoice or a receipt by deserialising
 * hand-written XML, and calls the monitor's non-public print methods by reflection through
 * Imprimir. Letter-size output is read back from the PDF left in the working folder, using
 * pdftotext and pdfimages. Ticket formats go to the printer queue, and Ticket polls the queue's
 * output folder for the new PDF. Carpeta changes the shared Settings.Default, so Dispose reloads
 * those settings after every test and no test inherits another test's format.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using FenlaNix.Controller;
using FenlaNix.Properties;
using TalsaTo.SII.Model.DTE;
using TalsaTo.SII.Model.EnvioBoletas;
using Xunit;

// FenlaNix's printing: the Carta PDF (wkhtmltopdf behind the Pechkin/SelectPdf stand-ins), the PDF417
// stamp and the ticket printed through CUPS (cups-pdf, started by .ci/services/cups.sh).
public class PrintTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test and disposes it afterwards, so this runs once per
    /// test.
    /// </summary>
    public void Dispose()
    {
        // Reload discards the in-memory values that Carpeta assigned, bringing back the stored
        // settings before the next test sets its own format.
        Settings.Default.Reload();
    }

    const string Sii = "http://www.sii.cl/SiiDte";

    const string Ted = "<TED version=\"1.0\"><DD><RE>76543210-3</RE><TD>@TD</TD><F>@F</F><FE>2026-12-14</FE>"
        + "<RR>11111111-1</RR><RSR>CLIENTE DE PRUEBA SPA</RSR><MNT>11900</MNT><IT1>CAJA DE TORNILLOS</IT1>"
        + "<CAF version=\"1.0\"><DA><RE>76543210-3</RE><RS>COMERCIAL EJEMPLO LIMITADA</RS><TD>@TD</TD>"
        + "<RNG><D>1</D><H>5000</H></RNG><FA>2026-01-02</FA><RSAPK><M>0a4O6Kbx8Qj3K4iWSP4w7KneZYeJ+g/prihYtIEolKt3cykSxl1zO8vSXu397QhTmsX7SBEudTUx++2zDXBhZw==</M><E>Aw==</E></RSAPK>"
        + "<IDK>100</IDK></DA><FRMA algoritmo=\"SHA1withRSA\">g1AQX0sy8NJugX52k2hTJEZAE9Cuul6pqYBdFxj1N17umW7zG/hAavCALKByHzdYAfZ3LhGTXCai5zNxOo4lDQ==</FRMA></CAF>"
        + "<TSTED>2026-12-14T10:00:00</TSTED></DD><FRMT algoritmo=\"SHA1withRSA\">GbmDcS9e/jVC2LsLIe1iRV12Bf6lxsILtbQiCkh6mbjckFCJ7fj/kakFTS06Jo8iS4HXvJj3oYZuey53Krniew==</FRMT></TED>";

    const string Emisor = "<RUTEmisor>76543210-3</RUTEmisor><RznSoc@>COMERCIAL EJEMPLO LIMITADA</RznSoc@><Giro@>FERRETERIA</Giro@>"
        + "@A<DirOrigen>AV. PROVIDENCIA 1234</DirOrigen><CmnaOrigen>PROVIDENCIA</CmnaOrigen><CiudadOrigen>SANTIAGO</CiudadOrigen>";

    const string Receptor = "<Receptor><RUTRecep>11111111-1</RUTRecep><RznSocRecep>CLIENTE DE PRUEBA SPA</RznSocRecep>@R"
        + "<DirRecep>CALLE UNO 100</DirRecep><CmnaRecep>SANTIAGO</CmnaRecep><CiudadRecep>SANTIAGO</CiudadRecep></Receptor>";

    /// <summary>
    /// An invoice of type 33 with folio 1234: 2 items at 5000 give a net of 10000, 19% VAT gives
    /// 1900, and the total is 11900. These are the amounts the Carta test looks for.
    /// </summary>
    static DTE Factura()
    {
        string xml = "<DTE version=\"1.0\" xmlns=\"" + Sii + "\"><Documento ID=\"F1234T33\"><Encabezado>"
            + "<IdDoc><TipoDTE>33</TipoDTE><Folio>1234</Folio><FchEmis>2026-12-14</FchEmis></IdDoc>"
            + "<Emisor>" + Emisor.Replace("Giro@", "GiroEmis").Replace("@A", "<Acteco>523930</Acteco>").Replace("@", "") + "</Emisor>"
            + Receptor.Replace("@R", "<GiroRecep>SERVICIOS</GiroRecep>")
            + "<Totales><MntNeto>10000</MntNeto><TasaIVA>19</TasaIVA><IVA>1900</IVA><MntTotal>11900</MntTotal></Totales></Encabezado>"
            + "<Detalle><NroLinDet>1</NroLinDet><NmbItem>CAJA DE TORNILLOS</NmbItem><QtyItem>2</QtyItem><PrcItem>5000</PrcItem><MontoItem>10000</MontoItem></Detalle>"
            + Ted.Replace("@TD", "33").Replace("@F", "1234") + "<TmstFirma>2026-12-14T10:00:00</TmstFirma></Documento></DTE>";
        return (DTE)new XmlSerializer(typeof(DTE)).Deserialize(new StringReader(xml));
    }

    /// <summary>
    /// A receipt of type 39 with folio 77. Its line price of 5950 already includes VAT, so 2 × 5950
    /// = 11900 is the line amount and also the total.
    /// </summary>
    static BOLETADefType Boleta()
    {
        string xml = "<BOLETADefType version=\"1.0\" xmlns=\"" + Sii + "\"><Documento ID=\"B77T39\"><Encabezado>"
            + "<IdDoc><TipoDTE>39</TipoDTE><Folio>77</Folio><FchEmis>2026-12-14</FchEmis><IndServicio>3</IndServicio></IdDoc>"
            + "<Emisor>" + Emisor.Replace("@A", "").Replace("@", "Emisor") + "</Emisor>"
            + Receptor.Replace("@R", "<Contacto>MARIA</Contacto>")
            + "<Totales><MntNeto>10000</MntNeto><IVA>1900</IVA><MntTotal>11900</MntTotal></Totales></Encabezado>"
            + "<Detalle><NroLinDet>1</NroLinDet><NmbItem>CAJA DE TORNILLOS</NmbItem><QtyItem>2</QtyItem><PrcItem>5950</PrcItem><MontoItem>11900</MontoItem></Detalle>"
            + Ted.Replace("@TD", "39").Replace("@F", "77") + "<TmstFirma>2026-12-14T10:00:00</TmstFirma></Documento></BOLETADefType>";
        return (BOLETADefType)new XmlSerializer(typeof(BOLETADefType)).Deserialize(new StringReader(xml));
    }

    /// <summary>A working folder with the printing folders and the issuer's logo, as Propiedades leaves it.</summary>
    internal static string Carpeta(string formato)
    {
        // The "N" format gives 32 hex digits with no hyphens, so every call gets its own folder
        // and PDFs from earlier runs never match.
        string carpeta = Path.Combine(Path.GetTempPath(), "print-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(carpeta, "Config", "IMP", "Boletas"));
        // A 190×80 white image with the word LOGO drawn on it. It is saved as logo-boleta.png,
        // which is why the letter-size receipt carries two images.
        using (var logo = new Bitmap(190, 80))
        using (var g = Graphics.FromImage(logo))
        {
            g.Clear(Color.White);
            g.DrawString("LOGO", new Font("DejaVu Sans", 20), Brushes.Black, 40, 20);
            logo.Save(Path.Combine(carpeta, "Config", "IMP", "Boletas", "logo-boleta.png"));
        }
        // Carta.html and Impresion\*.txt are read beside the exe (Application.StartupPath): under
        // the test runner that is the runner's folder.
        string impresion = Path.Combine(Application.StartupPath, "Impresion");
        // CreateDirectory does nothing if the folder already exists. Copying with overwrite set to
        // true keeps the files current when several tests call Carpeta.
        Directory.CreateDirectory(impresion);
        foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Impresion")))
            File.Copy(f, Path.Combine(impresion, Path.GetFileName(f)), true);
        // These settings are restored by Dispose. The PDFAdicional and PDFBoletas flags are
        // switched off so that each print produces only the output the tests read.
        Settings.Default.FormatoImpresion = formato;
        Settings.Default.DiseñoImpresion = "Generico";
        Settings.Default.NroResolucion = "80";
        Settings.Default.FchResolucion = "22-08-2014";
        Settings.Default.Sucursal = "SANTIAGO CENTRO";
        Settings.Default.PDFAdicional_Check = false;
        Settings.Default.PDFBoletas_Check = false;
        return carpeta;
    }

    static void Imprimir(FileMonitor fm, string metodo, object documento)
    {
        // GetMethod returns null if the name is wrong, and Invoke then fails. Any exception thrown
        // by the print method arrives wrapped in a TargetInvocationException. The boxed 1 is
        // passed as the method's second argument.
        typeof(FileMonitor).GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fm, new[] { documento, 1 });
    }

    static string PdfText(string pdf)
    {
        // With "-" as the output, pdftotext writes the text to standard output. -layout keeps the
        // columns on their lines, which the regex asserts in the ticket tests depend on.
        var p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = System.Text.Encoding.UTF8 });
        // The output is read to the end before WaitForExit. Waiting first could block forever once
        // the pipe's buffer filled up.
        string text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return text;
    }

    [Fact]
    public void CartaPdfOfADteHasFolioTotalsAndCedibleOnTheSecondCopy()
    {
        string carpeta = Carpeta("Carta");
        Imprimir(new FileMonitor(carpeta), "ImprimirDTE", Factura());

        // The file name is the issuer RUT, then "_T", the document type, "F" and the folio. Here
        // that is 76543210-3, type 33 and folio 1234.
        string text = PdfText(Path.Combine(carpeta, "Config", "IMP", "Boletas", "76543210-3_T33F1234.pdf"));
        Assert.Contains("FACTURA ELECTRONICA", text);
        Assert.Contains("N° 1234", text);
        Assert.Contains("CAJA DE TORNILLOS", text);
        // Amounts use a dot as the thousands separator after "$ ". Net 10000 prints as "$ 10.000",
        // VAT 1900 as "$ 1.900" and the total 11900 as "$ 11.900".
        Assert.Contains("$ 10.000", text);
        Assert.Contains("$ 1.900", text);
        Assert.Contains("$ 11.900", text);
        // type 33 prints two copies; the file is left by the second, the one marked CEDIBLE
        Assert.Contains("CEDIBLE", text);
    }

    [Fact]
    public void BoletaInLetterSizeSwitchesToTheCounterPrinterAndKeepsItsStamp()
    {
        // no POS document: the receipt goes to the default printer switched to "Comandera"
        string carpeta = Carpeta("Carta");
        Imprimir(new FileMonitor(carpeta), "ImprimirBoletaV02", Boleta());

        string pdf = Path.Combine(carpeta, "Config", "IMP", "Boletas", "76543210-3_T39F77.pdf");
        string text = PdfText(pdf);
        Assert.Contains("BOLETA ELECTRÓNICA", text);
        Assert.Contains("N° 77", text);
        Assert.Contains("TOTAL: $11.900", text);
        // the logo and the PDF417 stamp, both read from files the footer names with '\\'
        var p = Process.Start(new ProcessStartInfo("pdfimages", "-list \"" + pdf + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
        // pdfimages -list prints a header and then one row per image with the type "image".
        // Counting those rows should give exactly 2. The output is read in full before waiting,
        // for the same pipe reason as in PdfText.
        Assert.Equal(2, p.StandardOutput.ReadToEnd().Split('\n').Count(l => l.Contains(" image ")));
        p.WaitForExit();
    }

    [Fact]
    public void Pdf417ImageDecodesToTheTed()
    {
        DTE dte = Factura();
        string png = Path.Combine(Path.GetTempPath(), "pdf417-" + Guid.NewGuid().ToString("N") + ".png");
        // GeneraTimbrePDF417 is public and static, so no reflection or working folder is needed.
        // The stamp is written straight to a temporary PNG.
        FileMonitor.GeneraTimbrePDF417(dte.Documento.TED, png);

        using (var stamp = new Bitmap(png))
        using (var big = new Bitmap(stamp.Width * 2 + 40, stamp.Height * 2 + 40))
        {
            using (var g = Graphics.FromImage(big))
            {
                g.Clear(Color.White);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                g.DrawImage(stamp, 20, 20, stamp.Width * 2, stamp.Height * 2);
            }
            // Only PDF417 is allowed and TryHarder is turned on, so the reader does not settle on
            // another symbology or give up early on a large symbol.
            var reader = new ZXing.BarcodeReader { Options = { PossibleFormats = new[] { ZXing.BarcodeFormat.PDF_417 }, TryHarder = true } };
            var result = reader.Decode(big);
            Assert.NotNull(result);
            // The decoded text must match the TED serialised with both flags false, character for
            // character.
            Assert.Equal(TalsaTo.Tools.DTETools.ConvertToString(dte.Documento.TED, false, false), result.Text);
        }
    }

    /// <summary>Prints, then reads the job cups-pdf leaves in $HOME/PDF (other tests' prints land there too).</summary>
    static string Ticket(string formato, string metodo, object documento, string marca)
    {
        string salida = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
        // Files that were already in the output folder are remembered, so only PDFs created by
        // this print are examined. If the folder does not exist yet, the list is empty.
        var antes = Directory.Exists(salida) ? Directory.GetFiles(salida) : new string[0];
        Imprimir(new FileMonitor(Carpeta(formato)), metodo, documento);
        string text = null;
        // Polls up to 100 times, 300 ms apart, which gives the print queue about 30 seconds to
        // produce the PDF. The loop stops as soon as a matching text is found.
        for (int i = 0; i < 100 && text == null; i++)
        {
            Thread.Sleep(300);
            if (Directory.Exists(salida))
                text = Directory.GetFiles(salida, "*.pdf").Except(antes).Select(PdfText)
                    .FirstOrDefault(t => t.Contains(marca) && t.Contains("CAJA DE TORNILLOS"));
        }
        Assert.NotNull(text);
        return text;
    }

    // Under Mono the ticket's text lands 100/72 further right and down than the code places it
    // (libgdiplus on a printer surface), so the right-hand column of amounts is cut off: the
    // asserts read the left-hand lines.
    [Fact]
    public void BoletaTicketPrintsItsLines()
    {
        string text = Ticket("80mm", "ImprimirBoletaV02", Boleta(), "BOLETA ELECTRONICA");
        // \s+ absorbs however many spaces the layout puts between the label and the folio.
        Assert.Matches(@"BOLETA ELECTRONICA:\s+77", text);
        Assert.Contains("COMERCIAL EJEMPLO", text);
        Assert.Contains("CLIENTE DE PRUEBA SPA", text);
        Assert.Contains("$ 5.950", text);
    }

    // A one-row item description stands on its own line, above the price row.
    [Fact]
    public void InvoiceTicketWithoutGlobalDiscountsPrintsToTheStamp()
    {
        DTE dte = Factura();
        // The description is set after deserialising, so only this test's invoice carries a
        // description line.
        dte.Documento.Detalle[0].DscItem = "ACERO INOXIDABLE";
        string text = Ticket("58mm", "ImprimirDTE", dte, "TIMBRE ELECTRONICO");
        Assert.Contains("N°1234", text);
        // The description must sit alone on its line, and the next non-blank line must begin with
        // the unit price "$ 5.000", which is 5000 with a thousands dot.
        Assert.Matches(@"\n\s*ACERO INOXIDABLE\s*\n\s*\$ 5\.000", text);
        Assert.Contains("TOTAL NETO", text);
        Assert.Contains("TIMBRE ELECTRONICO", text);
    }
}
