/*
 * Loads XML, certificate and CAF files from the configured working folder and turns TED stamps
 * into PDF417 barcode images for printing. FormatearContenidoXml cuts raw XML down to one boleta,
 * document or export element and runs schema validation on it, and readFile loads a file with
 * ampersand escaping and timed retries. CAF lookups read XML files from the CAF folder oldest
 * first and pick the first authorization whose folio range holds the requested folio. ImprimirDTE
 * and ImprimirBoletaV02 set the shared fields Dte, boleta and numcopia before each
 * PrintDocument.Print call, and letter-mode boleta printing swaps the system default printer and
 * then restores it.
 */
using TalsaTo.Tools;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using iTextSharp.text.pdf;
using System.Drawing;
using System.Drawing.Imaging;
using SelectPdf;
using PdfDocument = SelectPdf.PdfDocument;
using System.ServiceModel;
using FenlaNix.TalsaTo.WCF.Upload;
using FenlaNix.Controller;
using TalsaTo;
using TalsaTo.SII.Model;
using System.Security.Cryptography.X509Certificates;
using lanmeVex.Models.NoSII;
using TalsaTo.SII.Model.DTE;
using System.Drawing.Printing;
using TalsaTo.SII.Model.EnvioBoletas;
using Humanizer;
using Pechkin;
using System.Diagnostics;
using FenlaNix.Properties;
using StorageAccountWrapper;
using Encoding = System.Text.Encoding;
using Image = iTextSharp.text.Image;

namespace FenlaNix.Controller
{
    public partial class FileMonitor
    {
        /// <summary>
        /// Tests markers in a fixed order: "&lt;Boleta" first, then "&lt;Documento " with
        /// attributes, then a bare "&lt;Documento&gt;", then "&lt;Exportaciones&gt;". The first
        /// marker found picks the branch, and input with none of them comes back unchanged. Each
        /// branch keeps the text from the first opening tag through the first matching closing tag
        /// after it, then validates that text. The method returns the trimmed text, not the
        /// validation result.
        /// </summary>
        public string FormatearContenidoXml(string ContenidoXml)
        {
#pragma warning disable CS0168 // La variable 'x' se ha declarado pero nunca se usa
            bool x = false;
#pragma warning restore CS0168 // La variable 'x' se ha declarado pero nunca se usa
            // A double-quote character, used to quote the attribute values in the boleta header
            // built below.
            Char dc = '"';
            string cadenaCorrespondeA = dc.ToString();

            // Filled by the validator's out parameter in whichever branch runs.
            string ContEnvioRCOF = "";

            // Verificamos si es boleta o documento (factura)
            if (ContenidoXml.Contains("<Boleta"))
            {
                // Eliminamos todo lo que queda antes de la primera etiqueta de inicio <Boleta>
                ContenidoXml = ContenidoXml.Substring(ContenidoXml.IndexOf("<Boleta"));

                // Eliminamos todo lo que queda despues de la ultima etiqueta de cierre </Boleta>
                ContenidoXml = ContenidoXml.Substring(0, ContenidoXml.IndexOf("</Boleta>") + 9);

                
                // Modificamos la cabecera del contenido del XML
                ContenidoXml = ContenidoXml.Replace("<Boleta>", "<BOLETADefType xmlns=" + cadenaCorrespondeA + "http://www.sii.cl/SiiDte" + cadenaCorrespondeA + "><Documento ID=" + cadenaCorrespondeA + "Boleta" + cadenaCorrespondeA + " xmlns=" + cadenaCorrespondeA + "http://www.sii.cl/SiiDte" + cadenaCorrespondeA + ">");
                // The header replacement above only matches a bare "<Boleta>" tag. This closing
                // replacement pairs with it, so Documento ends up nested inside BOLETADefType. The
                // earlier cut uses IndexOf + 9 because "</Boleta>" is 9 characters long. For
                // example, if the tag starts at index 100, Substring(0, 109) ends right after the
                // '>'.
                ContenidoXml = ContenidoXml.Replace("</Boleta>", "</Documento></BOLETADefType>");

                // Verificamos si el documento final que creamos cumple con los requisitos de las reglas del esquema XML
                x = DTETools.IsValidBoleta(ContenidoXml, false, out ContEnvioRCOF);
            }

            else if (ContenidoXml.Contains("<Documento "))
            {
                // Eliminamos todo lo que queda antes de la primera etiqueta de inicio <Documento>
                ContenidoXml = ContenidoXml.Substring(ContenidoXml.IndexOf("<Documento "));

                // Eliminamos todo lo que queda despues de la ultima etiqueta de cierre </Documento>
                ContenidoXml = ContenidoXml.Substring(0, ContenidoXml.IndexOf("</Documento>") + 12);

                // Verificamos si el documento final que creamos cumple con los requisitos de las reglas del esquema XML
                x = DTETools.IsValidDocumento(ContenidoXml, false, out ContEnvioRCOF);
            }
            else if (ContenidoXml.Contains("<Documento>"))
            {
                // Eliminamos todo lo que queda antes de la primera etiqueta de inicio <Documento>
                ContenidoXml = ContenidoXml.Substring(ContenidoXml.IndexOf("<Documento>"));

                // Eliminamos todo lo que queda despues de la ultima etiqueta de cierre </Documento>
                ContenidoXml = ContenidoXml.Substring(0, ContenidoXml.IndexOf("</Documento>") + 12);

                // Removes one exact Impresora element with a fixed printer name before validation.
                // Any other Impresora value stays in the text, and this removal happens only in
                // the bare-Documento branch.
                ContenidoXml = ContenidoXml.Replace("<Impresora>Send To OneNote 2016</Impresora>", "");

                // Verificamos si el documento final que creamos cumple con los requisitos de las reglas del esquema XML
                x = DTETools.IsValidDocumento(ContenidoXml, false, out ContEnvioRCOF);
            }
            else if (ContenidoXml.Contains("<Exportaciones>"))
            {
                // Eliminamos todo lo que queda antes de la primera etiqueta de inicio <Exportaciones>
                ContenidoXml = ContenidoXml.Substring(ContenidoXml.IndexOf("<Exportaciones>"));

                // Eliminamos todo lo que queda despues de la ultima etiqueta de cierre </Exportaciones>
                ContenidoXml = ContenidoXml.Substring(0, ContenidoXml.IndexOf("</Exportaciones>") + 16);

                // Verificamos si el documento final que creamos cumple con los requisitos de las reglas del esquema XML
                x = DTETools.IsValidExportacion(ContenidoXml, false, out ContEnvioRCOF);
            }
            // For a boleta this is the rewritten wrapper form. For the other branches it is the
            // original element text, unchanged apart from the trimming.
            return ContenidoXml;
        }
        public static bool CheckNet()
        {
            // desc receives the connection flags from the native call. Only the boolean result is
            // returned.
            int desc;
            // wininet.dll exists only on Windows: elsewhere the managed check answers.
            return Environment.OSVersion.Platform == PlatformID.Win32NT ? InternetGetConnectedState(out desc, 0) : System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
        }
        /// <summary>
        /// Passes the key file Config\CDSIG\CDCP under the working folder, together with
        /// passwordEnc, to the decryption helper to get the plain password. It then opens the
        /// certificate file CDC with that password. The "OK" log line is written before the
        /// certificate is loaded, so a load failure still throws after it.
        /// </summary>
        private System.Security.Cryptography.X509Certificates.X509Certificate2 ObtenerCertificadoLocal(string passwordEnc)
        {
            WriteLog("Obtenindo Certificado", true);

            Encriptacion enc = new Encriptacion();
            string password = enc.DecryptFileToString(Properties.Settings.Default.RutaTrabajo + "\\Config\\CDSIG\\CDCP", passwordEnc);

            WriteLog(" - Obtenido OK", false);

            // The X509Certificate2 constructor throws a CryptographicException when the password
            // doesn't match the file, and that exception reaches the caller.
            System.Security.Cryptography.X509Certificates.X509Certificate2 Certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(Properties.Settings.Default.RutaTrabajo + "\\Config\\CDSIG\\CDC", password);
            return Certificate;
        }
        /// <summary>
        /// Looks only in CAF/T&lt;n&gt;, where n is the integer value of the tipoDoc enum. It
        /// returns the first file, oldest by last write time, whose authorized range holds the
        /// folio. It returns null when the folder has no XML files or no range matches. GetFiles
        /// throws if the folder does not exist.
        /// </summary>
        private global::TalsaTo.SII.Model.AUTORIZACION ObtenerAutorizacionCAFLocal(global::TalsaTo.SII.Model.DTE.DTEType tipoDoc, int folio)
        {
            // CAF files are read as ISO-8859-1, so accented characters in them decode as single
            // bytes.
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");

            string CarpetaCAF = (Properties.Settings.Default.RutaTrabajo + "/Config/CAF/T" + Convert.ToInt32(tipoDoc).ToString());

            // OrderBy on LastWriteTime is ascending, so older files are tried first and win when
            // two ranges overlap.
            string[] CAF_Files = new DirectoryInfo(CarpetaCAF).GetFiles("*.xml").OrderBy(f => f.LastWriteTime).Select(p => p.FullName).ToArray();
            string ContCAF = "";
            global::TalsaTo.SII.Model.AUTORIZACION ObjAutorizacion = null;

            if (CAF_Files.Length == 0) { return null; }

            foreach (string FilePath in CAF_Files)
            {
                ContCAF = File.ReadAllText(FilePath, iso);
                ObjAutorizacion = DTETools.ConvertToCafAutorizacion(ContCAF);

                // Both bounds are inclusive. With D=1 and H=100, folios 1 and 100 match and folio
                // 101 does not.
                if (folio >= Convert.ToInt32(ObjAutorizacion.CAF.DA.RNG.D) && folio <= Convert.ToInt32(ObjAutorizacion.CAF.DA.RNG.H)) { return ObjAutorizacion; }
            }
            return null;
        }
        /// <summary>
        /// The folder number comes from the enum member name with "Item" removed. A member named
        /// Item110 gives "110" and the folder CAF/T110. Convert.ToInt32 throws a FormatException if
        /// what remains is not all digits.
        /// </summary>
        private global::TalsaTo.SII.Model.AUTORIZACION ObtenerAutorizacionCAFLocal(global::TalsaTo.SII.Model.DTE.EXPType tipoDoc, int folio)
        {
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");

            string CarpetaCAF = (Properties.Settings.Default.RutaTrabajo + "/Config/CAF/T" + Convert.ToInt32(tipoDoc.ToString().Replace("Item", "")).ToString());

            string[] CAF_Files = new DirectoryInfo(CarpetaCAF).GetFiles("*.xml").OrderBy(f => f.LastWriteTime).Select(p => p.FullName).ToArray();
            string ContCAF = "";
            global::TalsaTo.SII.Model.AUTORIZACION ObjAutorizacion = null;

            if (CAF_Files.Length == 0) { return null; }

            foreach (string FilePath in CAF_Files)
            {
                ContCAF = File.ReadAllText(FilePath, iso);
                ObjAutorizacion = DTETools.ConvertToCafAutorizacion(ContCAF);

                if (folio >= Convert.ToInt32(ObjAutorizacion.CAF.DA.RNG.D) && folio <= Convert.ToInt32(ObjAutorizacion.CAF.DA.RNG.H)) { return ObjAutorizacion; }
            }
            return null;
        }
        /// <summary>
        /// Collects every XML file under the CAF folder, including subfolders such as the per-type
        /// T&lt;n&gt; folders, oldest first. Files that ConvertToCafAutorizacion turns into null
        /// are skipped. When no files exist it returns null rather than an empty list, so callers
        /// must check for null before passing the list to BuscarAutorizacionCAFLocal, whose foreach
        /// would throw on null.
        /// </summary>
        private List<AUTORIZACION> ObtenerListaAutorizacionCAFLocal()
        {
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            string CarpetaCAF = (Properties.Settings.Default.RutaTrabajo + "\\Config\\CAF");
            WriteLog("Carpeta CAF en: " + CarpetaCAF, true);
            string[] CAF_Files = new DirectoryInfo(CarpetaCAF).GetFiles("*.xml", SearchOption.AllDirectories).OrderBy(f => f.LastWriteTime).Select(p => p.FullName).ToArray();
            string ContCAF = "";
            AUTORIZACION ObjAutorizacion = null;

            List<AUTORIZACION> ListaAutorizacion = null;
            if (CAF_Files.Length == 0) { WriteLog("CAF No Encontrados", true); return null; }

            // Counts files found, not authorizations parsed: files that fail to parse are still
            // counted here.
            WriteLog("CAF Encontrados: " + CAF_Files.Count().ToString(), true);

            ListaAutorizacion = new List<AUTORIZACION>();

            foreach (string FilePath in CAF_Files)
            {
                WriteLog(FilePath, true);
                ContCAF = File.ReadAllText(FilePath, iso);

                ObjAutorizacion = DTETools.ConvertToCafAutorizacion(ContCAF);
                if (ObjAutorizacion != null)
                {
                    ListaAutorizacion.Add(ObjAutorizacion);
                }
            }

            return ListaAutorizacion;
        }

        /// <summary>
        /// Scans the list in its given order, which is oldest first when it comes from
        /// ObtenerListaAutorizacionCAFLocal. It returns the first authorization whose TD equals
        /// tipoDoc and whose inclusive D..H range holds the folio, or null if none does. The log
        /// line is written only on a match.
        /// </summary>
        private AUTORIZACION BuscarAutorizacionCAFLocal(List<AUTORIZACION> ListaAutorizacion, DTEType tipoDoc, int folio)
        {
            AUTORIZACION ObjAutorizacion = null;
            foreach (AUTORIZACION Autorizacion in ListaAutorizacion)
            {
                if (Autorizacion.CAF.DA.TD == tipoDoc)
                {
                    if (folio >= Convert.ToInt32(Autorizacion.CAF.DA.RNG.D) && folio <= Convert.ToInt32(Autorizacion.CAF.DA.RNG.H))
                    {

                        ObjAutorizacion = (AUTORIZACION)Autorizacion;
                        WriteLog("CAF Autorizado", true);

                        break;
                    }
                }
            }
            return ObjAutorizacion;
        }
        /// <summary>
        /// Same search for export types, without logging. The type test compares text: a TD whose
        /// integer value is 110 becomes "110", which matches a member named Item110 once "Item" is
        /// removed.
        /// </summary>
        private AUTORIZACION BuscarAutorizacionCAFLocal(List<AUTORIZACION> ListaAutorizacion, EXPType tipoDoc, int folio)
        {
            AUTORIZACION ObjAutorizacion = null;
            foreach (AUTORIZACION Autorizacion in ListaAutorizacion)
            {
                if (Convert.ToInt32(Autorizacion.CAF.DA.TD).ToString() == tipoDoc.ToString().Replace("Item", ""))
                {
                    if (folio >= Convert.ToInt32(Autorizacion.CAF.DA.RNG.D) && folio <= Convert.ToInt32(Autorizacion.CAF.DA.RNG.H))
                    {
                        ObjAutorizacion = (AUTORIZACION)Autorizacion;
                        break;
                    }
                }
            }
            return ObjAutorizacion;
        }

        /// <summary>
        /// Reads the Actores table entry for IDEmpresa through the storage wrapper. Any exception,
        /// including a failed connection, yields null, so callers must handle null. The default
        /// model created first is replaced by the lookup result on success.
        /// </summary>
        private global::TalsaTo.Model.Table_ActoresModel Actor(string IDEmpresa)
        {
            global::TalsaTo.Model.Table_ActoresModel _response = new global::TalsaTo.Model.Table_ActoresModel();
            try
            {
                // Both connection strings use the same format and account name. They differ only
                // in which of the two account keys fills the second slot.
                string conf = string.Format(global::TalsaTo.StaticConfig._connStringFormat, global::TalsaTo.StaticConfig._accountName, global::TalsaTo.StaticConfig._accountKey1);
                string conf2 = string.Format(global::TalsaTo.StaticConfig._connStringFormat, global::TalsaTo.StaticConfig._accountName, global::TalsaTo.StaticConfig._accountKey2);
                StorageAccountWrapper.StorageAccountWrapper objtool = new StorageAccountWrapper.StorageAccountWrapper(conf, conf2, null, null, global::TalsaTo.StaticConfig.Tables.Actores.ToString());
               
                _response = objtool.GetEntitieOfActores_by_IDEmpresa(IDEmpresa);
                return _response;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// path is the full log file path, and fileName only labels the entry. Each entry is
        /// "[timestamp][fileName]: " followed by a line break and then the log text, so multi-line
        /// log text starts on its own line. The first write creates the file and later writes
        /// append to it.
        /// </summary>
        private void setLog( string path, string fileName, string log)
        {
            if (!File.Exists(path))
            {
                using (StreamWriter sw = File.CreateText(path))
                {
                    sw.WriteLine("[{0}][{1}]: {2}", DateTime.Now.ToString(), fileName, Environment.NewLine + log);
                    sw.Close();
                }
            }
            else
            {
                using (StreamWriter sw = File.AppendText(path))
                {
                    sw.WriteLine("[{0}][{1}]: {2}", DateTime.Now.ToString(), fileName, Environment.NewLine + log);
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Points the upload client at the configured endpoint and sends the XML array through
        /// uploadDTE. It returns true whenever the call returns without throwing, because the reply
        /// text is not examined. Any exception, such as an unreachable endpoint or a timeout,
        /// returns false.
        /// </summary>
        private bool EnviaDTE(string[] xml)
        {
           
            try
            {
                UploadClient clienteSL = new UploadClient();

                clienteSL.Endpoint.Address = new System.ServiceModel.EndpointAddress(global::TalsaTo.StaticConfig.WebServicesConfig.getURI);
                WriteLog("Servicio Web " + clienteSL.Endpoint.Address.ToString(), true);

                string retornoDTE = clienteSL.uploadDTE(xml);

                return true;


            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true once the client has been built and its endpoint address set and logged. It
        /// returns false if any of those steps throws.
        /// </summary>
        private bool EnviaDTE(string[] xml, string[] xmlOpcional)
        {

            try
            {
                UploadClient clienteSL = new UploadClient();

                clienteSL.Endpoint.Address = new System.ServiceModel.EndpointAddress(global::TalsaTo.StaticConfig.WebServicesConfig.getURI);
                WriteLog("Servicio Web " + clienteSL.Endpoint.Address.ToString(), true);
                return true;

            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the file's XML as InnerXml text, or "" after the retries run out. On a failure
        /// whose message contains "codificación", it reloads the file without the ampersand
        /// rewrite. That second attempt is not wrapped in a try, so its errors reach the caller.
        /// Other failures retry after a one-second pause while intentos is below 3.
        /// </summary>
        public static string readFile( string PathFile,int intentos = 0)
        {
            

            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            string ContCAF = "";
            XmlDocument docEnviado = null;
            try
            {
                StreamReader readerCAF = new StreamReader(PathFile, iso);

                string ContRandom = readerCAF.ReadToEnd();
                readerCAF.Close();
                // Replacing "&amp;" with "&" first and then every "&" with "&amp;" escapes bare
                // ampersands without double-escaping ones that are already escaped. For example,
                // "A&B &amp; C" becomes "A&amp;B &amp; C". This also breaks other entities such as
                // "&lt;", which become "&amp;lt;".
                ContRandom = ContRandom.Replace("&amp;", "&");
                ContRandom = ContRandom.Replace("&", "&amp;");

                docEnviado = new XmlDocument();
                // Keeps whitespace as it is in the file, so InnerXml reproduces the original
                // layout instead of a normalized one.
                docEnviado.PreserveWhitespace = true;
                docEnviado.LoadXml(ContRandom);
                ContCAF = docEnviado.InnerXml;
            }
            catch (Exception ex)
            {
                // This test matches the Spanish wording of the parser's exception message, so it
                // only works where the runtime reports errors in that language.
                if(ex.Message.Contains("codificación"))
                {
                    StreamReader readerCAF = new StreamReader(PathFile, iso);
                    string ContRandom = readerCAF.ReadToEnd();
                    readerCAF.Close();

                    docEnviado = new XmlDocument();
                    docEnviado.PreserveWhitespace = true;
                    docEnviado.LoadXml(ContRandom);
                    ContCAF = docEnviado.InnerXml;
                }
                else if (intentos < 3)
                {
                    // Recursion counts attempts. Called with intentos 0, a file that keeps failing
                    // is tried with 1, 2 and 3. The call with 3 returns "", so there are four
                    // attempts and about three seconds of waiting in total.
                    System.Threading.Thread.Sleep(1000);
                    ContCAF = readFile(PathFile, intentos + 1);
                }
                else
                    ContCAF = "";
            }


            return ContCAF;
        }
        /// <summary>
        /// Copies the file into targetPath, creating the folder if needed and overwriting any file
        /// of the same name. Nothing here deletes the source.
        /// </summary>
        public static void moveFile(string sourcePath, string targetPath)
        {    
          
                string fileName = Path.GetFileName(sourcePath);
                
                string sourceFile = System.IO.Path.Combine(sourcePath, fileName);
                string destFile = System.IO.Path.Combine(targetPath, fileName);

                if (!System.IO.Directory.Exists(targetPath))
                {
                    System.IO.Directory.CreateDirectory(targetPath);
                }

                System.IO.File.Copy(sourceFile, destFile, true);
            
        }
        /// <summary>
        /// Exports go to prinFTEExpCarta. Documents go either to the ticket printer or to
        /// prinFTECarta, depending on the FormatoImpresion setting. A DTE with neither part prints
        /// nothing.
        /// </summary>
        private void ImprimirDTE(global::TalsaTo.SII.Model.DTE.DTE dte, int CantCopias = 1)
        {
            int Copias = Convert.ToInt32(CantCopias);


            string FormatoImpre = Properties.Settings.Default.FormatoImpresion;

            string impresoraName = "";

            // impresoraName stays "" when there is no POS document or its printer name is null or
            // empty. In that case the PrintDocument keeps the system default printer.
            if (_fenleniaDoc != null)
            {
                if (_fenleniaDoc.lanmeVex.ImpresoraNombre != null)
                {
                    if (_fenleniaDoc.lanmeVex.ImpresoraNombre != "")
                    {
                        impresoraName = _fenleniaDoc.lanmeVex.ImpresoraNombre;
                    }
                }
            }



            // Exportaciones is checked first, so a DTE that has both parts takes the export path.
            if (dte.Exportaciones != null)
                prinFTEExpCarta(dte);
            else if (dte.Documento != null)
            {
                if (FormatoImpre != "Carta")
                {
                    // Ticket mode always makes two passes. Dte and numcopia (0, then 1) are set
                    // before each Print call.
                    for (int i = 0; i < 2; i++)
                    {
                        numcopia = i;
                        Dte = dte;
                        // The barcode image is rewritten to the same fixed file on each pass, from
                        // the current document's TED.
                        GeneraTimbrePDF417(dte.Documento.TED, _Path + "\\Config\\IMP\\Boletas\\Pdf417.png");

                        System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
                        // PaperSize units are hundredths of an inch, so 300 by 2850 is a roll 3
                        // inches wide and 28.5 inches long. The margins below likewise mean 0.2
                        // inch on the left and 0.1 inch on the right.
                        System.Drawing.Printing.PaperSize pdceros = new System.Drawing.Printing.PaperSize("", 300, 2850);
                        pd.PrintPage += new PrintPageEventHandler(pd_PrintPageFTE);
                        // StandardPrintController prints without the progress dialog that
                        // PrintDocument shows by default.
                        pd.PrintController = new StandardPrintController();
                        pd.DefaultPageSettings.Margins.Left = 20;
                        pd.DefaultPageSettings.Margins.Right = 10;
                        pd.DefaultPageSettings.Margins.Top = 0;
                        pd.DefaultPageSettings.Margins.Bottom = 0;
                        pd.DefaultPageSettings.PaperSize = pdceros;
                        pd.DefaultPageSettings.PrinterResolution.Kind = System.Drawing.Printing.PrinterResolutionKind.High;


                        if (impresoraName != "")
                        {
                            pd.PrinterSettings.PrinterName = impresoraName;
                        }

                        pd.Print();
                    }

                }
                else
                {
                    // In letter mode, type Item33 prints two copies, with numcopia set to 0 and
                    // then 1. Every other type prints one.
                    if (dte.Documento.Encabezado.IdDoc.TipoDTE == global::TalsaTo.SII.Model.DTE.DTEType.Item33)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            numcopia = i;
                            prinFTECarta(dte);
                        }
                    }
                    else
                    {
                        prinFTECarta(dte);
                    }

                }
            }
        }
        /// <summary>
        /// Serializes the TED to an XML string and encodes it as a binary-mode PDF417 barcode at
        /// error level 5. It returns the iTextSharp image scaled to 13800 by 4800 (138 and 48, each
        /// times 100). Any failure while building the barcode returns null. A null tED throws
        /// before the try, because RutEmisor is read first.
        /// </summary>
        public static iTextSharp.text.Image GeneraTimbrePDF417BoletaV01(global::TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTED tED)
        {
            string RutEmisor = tED.DD.RE;

            try
            {
                iTextSharp.text.pdf.BarcodePDF417 pdf417 = new iTextSharp.text.pdf.BarcodePDF417();
                pdf417.CodeRows = 5;
                pdf417.CodeColumns = 18;
                pdf417.ErrorLevel = 5;
                pdf417.LenCodewords = 999;
                string XmlTimbre = global::TalsaTo.Tools.DTETools.ConvertToString(tED, false, false);
                // Assigning Options replaces the whole option set with binary-only encoding.
                pdf417.Options = iTextSharp.text.pdf.BarcodePDF417.PDF417_FORCE_BINARY;
                pdf417.SetText(XmlTimbre);
                iTextSharp.text.Image imageimtextimage = pdf417.GetImage();
                imageimtextimage.ScaleAbsolute(138.00F *100, 48.00F*100);
               return imageimtextimage;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the fixed file BTE.pdf under the boletas folder to the shell "print" verb. It
        /// waits for the handling program to become idle, then another three seconds. It then asks
        /// that program's main window to close, and kills the process if the close request cannot
        /// be sent.
        /// </summary>
        private void PrintPdfV01(string filename)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.Verb = "print";
            info.FileName = _Path + "\\Config\\IMP\\Boletas\\BTE.pdf";
            info.CreateNoWindow = true;
            info.WindowStyle = ProcessWindowStyle.Hidden;

            Process p = new Process();
            p.StartInfo = info;
            p.Start();

            p.WaitForInputIdle();
            System.Threading.Thread.Sleep(3000);
            if (false == p.CloseMainWindow())
                p.Kill();
        }
        /// <summary>
        /// Strips dots and dashes, treats the last character as the check digit and formats the
        /// rest with group separators from the current culture. For example, "76543210-K" gives
        /// "76.543.210-K" under a culture that groups with dots. Empty or non-numeric input makes
        /// Substring or Convert throw, and the method then returns "".
        /// </summary>
        private string formatRUT(string rut)
        {
            string _RUT = "";
            string _RutReal = "";
            try
            {
                rut = rut.Replace(".", "").Replace("-", "");
                _RutReal = rut.Substring(0, rut.Length - 1);
                _RutReal = Convert.ToDouble(_RutReal).ToString("N0");

                _RUT = string.Format("{0}-{1}", _RutReal, rut.Substring(rut.Length - 1));
            }
            catch (Exception e)
            {
                //no se puede formatear el rut
            }
            return _RUT;
        }
        /// <summary>
        /// Builds the barcode bitmap through the other overload and saves it as a PNG, with
        /// backslashes turned into the platform separator. If that overload returns null, Save
        /// throws, and this catch, like every error here, is swallowed silently. Callers cannot
        /// tell from this method whether the file was written.
        /// </summary>
        public static void GeneraTimbrePDF417BoletaV02(global::TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTED tED, string pathDestino)
        {
            try
            {
                Bitmap imagen = GeneraTimbrePDF417BoletaV02(tED);
                imagen.Save(pathDestino.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Png);
                MemoryStream imageStream = new MemoryStream();
                imageStream.Position = 0;
                byte[] imageContent = imageStream.ToArray(); // write to this array.
                imageStream.Close();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Encodes the TED the same way as the V01 method. The bitmap returned is a GDI+ copy of
        /// the barcode drawn in black on white. Any failure inside the try returns null, but a null
        /// tED throws before it.
        /// </summary>
        public static Bitmap GeneraTimbrePDF417BoletaV02(global::TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTED tED)
        {
            string RutEmisor = tED.DD.RE;
            try
            {
                iTextSharp.text.pdf.BarcodePDF417 pdf417 = new iTextSharp.text.pdf.BarcodePDF417();
                pdf417.CodeRows = 5;
                pdf417.CodeColumns = 18;
                pdf417.ErrorLevel = 5;
                pdf417.LenCodewords = 999;
                string XmlTimbre = global::TalsaTo.Tools.DTETools.ConvertToString(tED, false, false);
                pdf417.Options = iTextSharp.text.pdf.BarcodePDF417.PDF417_FORCE_BINARY;
                pdf417.SetText(XmlTimbre);
                iTextSharp.text.Image imageimtextimage = pdf417.GetImage();
                imageimtextimage.ScaleAbsolute(138.00F * 100, 48.00F * 100);

                Bitmap image = new Bitmap(pdf417.CreateDrawingImage(Color.Black, Color.White));

                return image;
              
                
            }
            catch (Exception ex)
            {
                return null;
            }
        }

       
        /// <summary>
        /// Writes the document TED barcode as a PNG to RutaDestino. ImprimirDTE calls this before
        /// each ticket pass so the image file matches the current document. Errors inside the try
        /// are swallowed, which leaves any earlier image file in place.
        /// </summary>
        public static void GeneraTimbrePDF417(global::TalsaTo.SII.Model.DTE.DocumentoTED tED, string RutaDestino)
        {
            string contentTypeechor = "image/png";



            string RutEmisor = tED.DD.RE;
            // Converts a Windows-style path to the running platform's separator. On Unix,
            // "Config\IMP\x.png" becomes "Config/IMP/x.png".
            string Ruta = RutaDestino.Replace('\\', Path.DirectorySeparatorChar);
            try
            {
                iTextSharp.text.pdf.BarcodePDF417 pdf417 = new iTextSharp.text.pdf.BarcodePDF417();
                pdf417.CodeRows = 5;
                pdf417.CodeColumns = 18;
                pdf417.ErrorLevel = 5;
                pdf417.LenCodewords = 999;
                string XmlTimbre = global::TalsaTo.Tools.DTETools.ConvertToString(tED, false, false);
                pdf417.Options = iTextSharp.text.pdf.BarcodePDF417.PDF417_FORCE_BINARY;
                pdf417.SetText(XmlTimbre);
                iTextSharp.text.Image imageimtextimage = pdf417.GetImage();
                imageimtextimage.ScaleAbsolute(138.00F * 100, 48.00F * 100);
                Bitmap image = new Bitmap(pdf417.CreateDrawingImage(Color.Black, Color.White));


                image.Save(Ruta, ImageFormat.Png);
                MemoryStream imageStream = new MemoryStream();
                imageStream.Position = 0;
                byte[] imageContent = imageStream.ToArray(); // write to this array.
                imageStream.Close();

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Encodes the TED barcode as PNG bytes in memory and returns them in base64 behind a
        /// "data:" URI prefix, so no file is written. Any failure inside the try returns null.
        /// </summary>
        public static string GeneraTimbrePDF417_Base64(global::TalsaTo.SII.Model.DTE.DocumentoTED tED)
        {
            string RutEmisor = tED.DD.RE;
            try
            {
                iTextSharp.text.pdf.BarcodePDF417 pdf417 = new iTextSharp.text.pdf.BarcodePDF417();
                pdf417.CodeRows = 5;
                pdf417.CodeColumns = 18;
                pdf417.ErrorLevel = 5;
                pdf417.LenCodewords = 999;
                string XmlTimbre = global::TalsaTo.Tools.DTETools.ConvertToString(tED, false, false);
                pdf417.Options = iTextSharp.text.pdf.BarcodePDF417.PDF417_FORCE_BINARY;
                pdf417.SetText(XmlTimbre);
                iTextSharp.text.Image imageimtextimage = pdf417.GetImage();
                imageimtextimage.ScaleAbsolute(138.00F * 100, 48.00F * 100);

                MemoryStream imageStream = new MemoryStream();

                Bitmap image = new Bitmap(pdf417.CreateDrawingImage(Color.Black, Color.White));
                image.Save(imageStream, ImageFormat.Png);
                imageStream.Position = 0;
                byte[] imageContent = imageStream.ToArray(); // write to this array.
                imageStream.Close();
                String base64String = Convert.ToBase64String(imageContent);

                return String.Format("data:image/jpg;base64,{0}", base64String);


            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Export version of the PNG writer: same barcode settings, same path conversion, and the
        /// same silent swallowing of errors.
        /// </summary>
        public static void GeneraTimbrePDF417(global::TalsaTo.SII.Model.DTE.ExportacionesTED tED, string RutaDestino)
        {
            string contentTypeechor = "image/png";



            string RutEmisor = tED.DD.RE;
            string Ruta = RutaDestino.Replace('\\', Path.DirectorySeparatorChar);
            try
            {
                iTextSharp.text.pdf.BarcodePDF417 pdf417 = new iTextSharp.text.pdf.BarcodePDF417();
                pdf417.CodeRows = 5;
                pdf417.CodeColumns = 18;
                pdf417.ErrorLevel = 5;
                pdf417.LenCodewords = 999;
                string XmlTimbre = global::TalsaTo.Tools.DTETools.ConvertToString(tED, false, false);
                pdf417.Options = iTextSharp.text.pdf.BarcodePDF417.PDF417_FORCE_BINARY;
                pdf417.SetText(XmlTimbre);
                iTextSharp.text.Image imageimtextimage = pdf417.GetImage();
                imageimtextimage.ScaleAbsolute(138.00F * 100, 48.00F * 100);
                Bitmap image = new Bitmap(pdf417.CreateDrawingImage(Color.Black, Color.White));


                image.Save(Ruta, ImageFormat.Png);
                MemoryStream imageStream = new MemoryStream();
                imageStream.Position = 0;
                byte[] imageContent = imageStream.ToArray(); // write to this array.
                imageStream.Close();

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Ticket mode prints CantCopias copies, so 0 or a negative value prints nothing. Letter
        /// mode prints once through printBTECarta, whatever the copy count.
        /// </summary>
        private void ImprimirBoletaV02(global::TalsaTo.SII.Model.EnvioBoletas.BOLETADefType bOLETA, int CantCopias = 1)
        {
            WriteLog("Imprimiendo Boleta", true);
            int Copias = Convert.ToInt32(CantCopias);
            string FormatoImpre = Properties.Settings.Default.FormatoImpresion;

            if (FormatoImpre != "Carta")
            {
                for (int i = 0; i < Copias; i++)
                {
                    // The boleta field must be set before Print, because Print is the call that
                    // raises PrintPage on pd_PrintPageBTE.
                    boleta = bOLETA;

                    PrintDocument pd = new PrintDocument();
                    PaperSize pdceros = new PaperSize("", 300, 2850);
                    pd.PrintPage += new PrintPageEventHandler(pd_PrintPageBTE);
                    pd.PrintController = new StandardPrintController();
                    pd.DefaultPageSettings.Margins.Left = 20;
                    pd.DefaultPageSettings.Margins.Right = 10;
                    pd.DefaultPageSettings.Margins.Top = 0;
                    pd.DefaultPageSettings.Margins.Bottom = 0;
                    pd.DefaultPageSettings.PaperSize = pdceros;


                    pd.DefaultPageSettings.PrinterSettings.PrintToFile = Properties.Settings.Default.PDFBoletas_Check;
                    // With PDF output on, each copy goes to a file in the PDF folder named after
                    // the folio. Folio 1234 gives "F1234.pdf", so later copies overwrite earlier
                    // ones.
                    pd.DefaultPageSettings.PrinterSettings.PrintFileName = Path.Combine(Properties.Settings.Default.PDFBoletas_Path, "F" + bOLETA.Documento.Encabezado.IdDoc.Folio + ".pdf");

                    if (_fenleniaDoc != null)
                    {
                        if (_fenleniaDoc.lanmeVex.ImpresoraNombre != null)
                        {
                            if (_fenleniaDoc.lanmeVex.ImpresoraNombre != "")
                            {
                                pd.PrinterSettings.PrinterName = _fenleniaDoc.lanmeVex.ImpresoraNombre;
                            }
                        }
                    }

                    // Applied after the POS printer name, so when PDF output is on, the printer
                    // name from the settings replaces it.
                    if (Properties.Settings.Default.PDFBoletas_Check)
                        pd.PrinterSettings.PrinterName = Properties.Settings.Default.ImpresoraNombre;

                    pd.Print();
                }
            }
            else
            {

                // In letter mode the system default printer is switched to the target, with a
                // 3-second wait so the change takes effect, and then restored afterwards. If
                // _fenleniaDoc is null, "Comandera" is used. A null printer name from the POS
                // document passes the != "" test.
                string impresoraname = "Comandera";
                if (_fenleniaDoc != null)
                {
                    impresoraname = _fenleniaDoc.lanmeVex.ImpresoraNombre;
                }

                if (impresoraname != "")
                {

                    ImprActual = MyPrinterSettings.DefaultPageSettings.PrinterSettings.PrinterName;
                    MyPrinterSettings.DefaultPageSettings.PrinterSettings.PrinterName = impresoraname;
                    MyPrinterSettings.PrinterName = impresoraname;
                    bool Res = PrinterClass.SetDefaultPrinter(impresoraname);
                    System.Threading.Thread.Sleep(3000);
                }

                printBTECarta(bOLETA);

                if (impresoraname != "")
                {
                    // Waits one second after printBTECarta returns before putting back the default
                    // printer saved in ImprActual.
                    System.Threading.Thread.Sleep(1000);
                    MyPrinterSettings.DefaultPageSettings.PrinterSettings.PrinterName = ImprActual;
                    PrinterClass.SetDefaultPrinter(ImprActual);
                }

            }


        }

      
    }
}
