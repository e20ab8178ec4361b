/*
 * Moves XML documents from the watched folder into dated processing folders, after classifying
 * each one with DTETools.verificaXML. SincronizarXML submits a single arrival through EnviaDTE
 * and, only when that succeeds, archives the content under a path built from the document's own
 * date and identifiers, then deletes the source. ProcesarBatchXML first sorts a set of files into
 * accepted and rejected lists. When signing is local, it then stamps and signs boletas, DTEs and
 * export documents with a CAF authorization and the shared certificado field, prints the first
 * two, and may bulk-send them. Both methods read _Path and ProcessFolder, and the batch path sets
 * _fenleniaDoc before each print call.
 */
using TalsaTo;
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.DTE;
using TalsaTo.SII.Model.EnvioBoletas;
using TalsaTo.SII.Model.EnvioFolios;
using TalsaTo.SII.Model.IECV;
using TalsaTo.Tools;
using lanmeVex.Models.NoSII;
using lanmeVex.Models.SII;
using FenlaNix.Properties;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Timers;
using Humanizer;
using System.Xml.Serialization;
using System.ServiceModel;
using JobType = TalsaTo.StaticConfig.JobType;

namespace FenlaNix.Controller
{
    using TalsaTo = global::TalsaTo;
    public partial class FileMonitor
    {
        #region Sincronizar individual
        /// <summary>
        /// Handles the paths in order. For a file whose send succeeds, the content is written
        /// unchanged as ISO-8859-1 into a folder derived from the parsed document, and the source
        /// is removed. An exception on a file is logged and the loop moves on to the next path.
        /// Returns true when the archive step finished, and false when sending failed.
        /// </summary>
        private bool SincronizarXML(string[] PathFiles)
        {
            // One holder for each supported document shape; each branch below fills only the
            // holder that matches the detected type.
            Documento Documento = null;
            EnvioDTE Envio = null;
            TalsaTo.SII.Model.DTE.Exportaciones Exportaciones = null;
            BOLETADefType Boleta = null;
            ConsumoFolios ConsumoFolios = null;
            LibroCompraVenta LibroIECV = null;
            lanmeVex_RCOF RCOF = null;
            lanmeVex_Documento fenleniaDoc;

            // Today's date as a relative folder wrapped in backslashes. Month and day are not
            // zero-padded, so month 3, day 7 gives \<year>\3\7\.
            string SubFolder = @"\" + DateTime.Now.Year.ToString() + @"\" + DateTime.Now.Month.ToString() + @"\" + DateTime.Now.Day.ToString() + "\\";
            // Default archive root. _Path and ProcessFolder are joined with no separator, so the
            // backslash between them must come from one of the two values; every dated path below
            // relies on the same join.
            string pathResult = string.Format("{0}{1}", _Path, ProcessFolder);
            // Folder for today's rejected files under _Path\Error.
            string pathError = string.Format("{0}\\Error\\{1}", _Path, SubFolder);
            bool Resultado = false;
            bool additionalCondition = false;
            List<string> ArchivoEnvio = new List<string>();
            List<string> ArchivoEnvioDTE = new List<string>();
            List<string> ArchivoEnvioBoleta = new List<string>();
            List<string> ArchivoEnvioO = new List<string>();
            List<string> ArchivoError = new List<string>();
            List<lanmeVex_Documento> fenleniaDocs = new List<lanmeVex_Documento>();
            // Every archived copy in this file is written with this ISO-8859-1 encoding.
            var encoding = Encoding.GetEncoding("ISO-8859-1");

            WriteLog("#### SINCRONIZANDO XML #######", true);
            foreach (string file in PathFiles)
            {
                try
                {
                    WriteLog($"Sincronizando >>> {file}", true);
                    // The pause runs once per file, so a batch of n files waits at least 1.5·n
                    // seconds before any work is done.
                    Thread.Sleep(1500); // Espera para dejar tiempo de terminar de escribir   
                    // The content is read once; that same string is classified here and later
                    // written out unchanged as the archive copy.
                    string XmlContent = readFile(file, 0);
                    // The detected JobType chooses the branch below that extracts the date and
                    // identifiers for the archive path.
                    JobType tipoDoc = DTETools.verificaXML(XmlContent);
                    WriteLog("Tipo de archivo " + tipoDoc.ToString(), true);

                    // Every type other than EnviaCorreo is submitted through EnviaDTE as a
                    // one-element batch. The send result decides whether the file is archived.
                    if (tipoDoc != JobType.EnviaCorreo)
                    {
                        string[] contenido = { XmlContent };
                        additionalCondition = EnviaDTE(contenido);
                    }

                    // Archiving and deleting happen only after a successful send; otherwise the
                    // source file stays where it was.
                    if (additionalCondition)
                    {
                        DateTime fechaDoc = new DateTime();
                        string XmlBoleta = "";
                        // For an internal LanmeVex document, the reshaped content goes into
                        // XmlBoleta, which the Boleta, Exportaciones and DTE branches parse.
                        // Classification is then rerun on the unchanged XmlContent. Other types
                        // pass their content to XmlBoleta as read.
                        if(tipoDoc == JobType.LanmeVexDoc)
                        {
                            XmlBoleta = FormatearContenidoXml(XmlContent);
                            tipoDoc = DTETools.verificaXML(XmlContent);
                        } else
                        {
                            XmlBoleta = XmlContent;
                        }

                        // Boletas are filed as root\year\month\day\type\folio using the emission
                        // date from the header.
                        if (tipoDoc == JobType.Boleta)
                        {
                            Boleta = DTETools.ConvertToBoleta(XmlBoleta);
                            fechaDoc = Boleta.Documento.Encabezado.IdDoc.FchEmis;
                            // The enum cast yields the numeric document type, so a type 39 boleta
                            // with folio 1500, issued on day 7 of month 3, lands in
                            // ...\<year>\3\7\39\1500.
                            pathResult = string.Format("{0}{1}\\{2}\\{3}\\{4}\\{5}\\{6}", _Path, ProcessFolder, fechaDoc.Year, fechaDoc.Month, fechaDoc.Day, (Int32)Boleta.Documento.Encabezado.IdDoc.TipoDTE, Boleta.Documento.Encabezado.IdDoc.Folio);
                        }
                        else if (tipoDoc == JobType.Exportaciones)
                        {
                            String encryption = "";
                            // Exports are parsed as a full DTE, and only the Exportaciones part is
                            // used for the path.
                            DTE docExp = DTETools.ConvertToDTE(XmlBoleta, out encryption);
                            Exportaciones = docExp.Exportaciones;
                            fechaDoc = Convert.ToDateTime(Exportaciones.Encabezado.IdDoc.FchEmis);
                            // The export TipoDTE enum name carries an Item prefix, so its text is
                            // stripped of Item and parsed as an integer; a member named Item110
                            // becomes the folder 110.
                            pathResult = string.Format("{0}{1}\\{2}\\{3}\\{4}\\{5}\\{6}", _Path, ProcessFolder, fechaDoc.Year, fechaDoc.Month , fechaDoc.Day, Convert.ToInt32((Exportaciones.Encabezado.IdDoc.TipoDTE).ToString().Replace("Item","")), Exportaciones.Encabezado.IdDoc.Folio);
                        }
                        else if (tipoDoc == JobType.DTE)
                        {
                            Documento = DTETools.ConvertToDocumento(XmlBoleta);
                            fechaDoc = Convert.ToDateTime(Documento.Encabezado.IdDoc.FchEmis);
                            pathResult = string.Format("{0}{1}\\{2}\\{3}\\{4}\\{5}\\{6}", _Path, ProcessFolder,fechaDoc.Year,fechaDoc.Month,fechaDoc.Day,(Int32)Documento.Encabezado.IdDoc.TipoDTE, Documento.Encabezado.IdDoc.Folio);
                        }
                        else if (tipoDoc == JobType.EnvioDTE)
                        {
                            // Envelopes are parsed from the original content. They are filed by
                            // their signing timestamp under an EnvioDTE folder named after the
                            // SetDTE ID, not under a type/folio pair.
                            Envio = DTETools.ConvertToEnvioDTE(XmlContent);
                            DateTime fechaEnvio = Convert.ToDateTime(Envio.SetDTE.Caratula.TmstFirmaEnv);
                            pathResult = string.Format("{0}{1}\\{2}\\{3}\\{4}\\{5}\\{6}", _Path, ProcessFolder, fechaEnvio.Year, fechaEnvio.Month, fechaEnvio.Day, "EnvioDTE", Envio.SetDTE.ID);
                        }
                        else if (tipoDoc == JobType.ConsumoFolios)
                        {
                            ConsumoFolios = DTETools.ConvertToConsumoFolios(XmlContent);
                            // Only the first DocumentoConsumoFolios and its first Caratula are
                            // read. An empty array throws, and the catch below logs the error.
                            ConsumoFoliosDocumentoConsumoFoliosCaratula caratula = ConsumoFolios.DocumentoConsumoFolios[0].Caratula[0];
                            DateTime fechaLibro = Convert.ToDateTime(caratula.FchInicio);
                            // Filed by the start date under an RCOF folder and the Correlativo
                            // value.
                            pathResult = string.Format("{0}{1}\\{2}\\{3}\\{4}\\{5}\\{6}", _Path, ProcessFolder, fechaLibro.Year, fechaLibro.Month, fechaLibro.Day, "RCOF", caratula.Correlativo);
                        }
                        else if (tipoDoc == JobType.lanmeVexRCOF)
                        {
                            RCOF = DTETools.ConvertToLanmeVexRCOF(XmlContent);
                            DateTime fechaLibro = Convert.ToDateTime(RCOF.FechaCierre);
                            // The internal RCOF is filed by its closing date under a CV folder and
                            // its NroCierre.
                            pathResult = string.Format("{0}{1}\\{2}\\{3}\\{4}\\{5}\\{6}", _Path, ProcessFolder, fechaLibro.Year, fechaLibro.Month, fechaLibro.Day, "CV", RCOF.NroCierre);
                        }
                        else if (tipoDoc == JobType.EnvioLibro)
                        {
                            LibroIECV = IECVTools.ConvertToLibroCompraVenta(XmlContent);
                            // PeriodoTributario is split on the hyphen, so a value shaped like
                            // year-month gives its year and month parts. A value without a hyphen
                            // makes index 1 throw.
                            string periodoAno = LibroIECV.EnvioLibro.Caratula.PeriodoTributario.Split("-".ToCharArray())[0];
                            string periodoMes = LibroIECV.EnvioLibro.Caratula.PeriodoTributario.Split("-".ToCharArray())[1];
                            // Books have no day level: the path is
                            // root\year\month\IECV\TipoOperacion\FolioNotificacion.
                            pathResult = string.Format("{0}{1}\\{2}\\{3}\\{4}\\{5}\\{6}", _Path, ProcessFolder, periodoAno, periodoMes, "IECV", LibroIECV.EnvioLibro.Caratula.TipoOperacion, LibroIECV.EnvioLibro.Caratula.FolioNotificacion);
                        }
                        else if (tipoDoc == JobType.LanmeVexDoc)
                        {
                            string encryption = "";
                            // Only the Boleta part of the internal document supplies the date,
                            // type and folio for this path.
                            fenleniaDoc = DTETools.ConvertToLanmeVexDocumento(XmlContent, out encryption);
                            fechaDoc = fenleniaDoc.Boleta.Encabezado.IdDoc.FchEmis;
                            pathResult = string.Format("{0}{1}\\{2}\\{3}\\{4}\\{5}\\{6}", _Path, ProcessFolder, fechaDoc.Year, fechaDoc.Month, fechaDoc.Day, (int)fenleniaDoc.Boleta.Encabezado.IdDoc.TipoDTE, fenleniaDoc.Boleta.Encabezado.IdDoc.Folio);
                        }

                        if (!Directory.Exists(pathResult))
                        {
                            // CreateDirectory builds every missing level of the dated path in one
                            // call.
                            Directory.CreateDirectory(pathResult);
                        }

                        // The copy keeps the source file name and replaces any file of that name
                        // already in the target folder.
                        File.WriteAllText(string.Format("{0}\\{1}", pathResult, Path.GetFileName(file)), XmlContent, encoding);

                        // Forcing a collection and waiting for finalizers gives objects that may
                        // still hold the source file a chance to release it before File.Delete
                        // runs.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        File.Delete(file);
                        Resultado = true;
                    }
                    else
                    {
                        Resultado = false;
                    }

                    return Resultado;
                }
                catch (Exception ex)
                {
                    // Any parse, path or I/O failure is logged by its message only, and the file
                    // stays in the input folder.
                    WriteLog(ex.Message, true);
                    Resultado = false;
                }
            }

            // Reached when PathFiles is empty or every path threw, so the result is false.
            return Resultado;
        }

        #endregion

        /// <summary>
        /// Works in two passes. The first pass reads and classifies every path: accepted content
        /// goes to ArchivoEnvio, its path goes at the same index in ArchivoEnvioDTE, and rejected
        /// paths go to ArchivoError. The second pass depends on Settings.Default.FirmaOnline and on
        /// jobTypeBatch. When nothing was accepted, the rejected files are moved to the error
        /// folder instead. Returns true after a completed second pass, false after an exception in
        /// the local-signing pass, and otherwise the last additionalCondition.
        /// </summary>
        private bool ProcesarBatchXML(string[] PathFiles, JobType jobTypeBatch)
        {
            DTE documentoDTE = null;
            DTE documento = null;
            DTE documentoSigned = null;
            Documento dto = null;
            TalsaTo.SII.Model.DTE.Exportaciones Exportaciones = null;
            TalsaTo.SII.Model.DTE.Exportaciones Exportacion = null;
            TalsaTo.SII.Model.DTE.Exportaciones ExportacionSigned = null;
            BOLETADefType Boleta = null;
            BOLETADefType BoletaTED = null;
            BOLETADefType BoletaSigned = null;
            ConsumoFolios ConsumoFolios = null;
            lanmeVex_RCOF RCOF = null;
            // Parsed CAF authorization; used only to decide whether a CAF file is accepted.
            AUTORIZACION aut = null;

            // Dated subfolder for today, built the same way as in SincronizarXML.
            string SubFolder = @"\" + DateTime.Now.Year.ToString() + @"\" + DateTime.Now.Month.ToString() + @"\" + DateTime.Now.Day.ToString() + "\\";
            string pathResult = string.Format("{0}{1}", _Path, ProcessFolder);
            string pathError = string.Format("{0}\\Error\\{1}", _Path, SubFolder);
            bool Resultado = false;
            bool additionalCondition = false;
            // Holds only the most recent validation or signing message, and that value is what the
            // error log receives for every rejected file.
            String Error = "";
            // ArchivoEnvio and ArchivoEnvioDTE are parallel lists: entry k of the first is the
            // content and entry k of the second is its source path.
            List<string> ArchivoEnvio = new List<string>();
            List<string> ArchivoEnvioDTE = new List<string>();
            // ArchivoEnvioBoleta collects the signed XML texts, and ArchivoEnvioO holds the source
            // path for each at the same index; the bulk send pass relies on that pairing.
            List<string> ArchivoEnvioBoleta = new List<string>();
            List<string> ArchivoEnvioO = new List<string>();
            List<string> ArchivoError = new List<string>();
            // Parsed internal documents from this batch, searched by type and folio before each
            // print.
            List<lanmeVex_Documento> fenleniaDocs = new List<lanmeVex_Documento>();
            var encoding = Encoding.GetEncoding("ISO-8859-1");

            foreach (string file in PathFiles)
            {
                Thread.Sleep(1500); // Espera para dejar tiempo de terminar de escribir   
                // The same one-and-a-half-second wait applies before each read in the batch.
                string XmlContent = readFile(file, 0);

                // Types that have no branch below, such as EnvioDTE or EnviaCorreo, land in
                // neither list and stay in the input folder untouched.
                JobType tipoDoc = DTETools.verificaXML(XmlContent);
                // The parsed internal document is kept in fenleniaDocs so it can later be matched by
                // type and folio before printing. Only the reshaped content goes on to
                // classification.
                if (tipoDoc == JobType.LanmeVexDoc)
                {
                    lanmeVex_Documento lanmeVexLanmeVex_Documento = null;
                    String cryptedString = "";
                    lanmeVexLanmeVex_Documento = DTETools.ConvertToLanmeVexDocumento(XmlContent, out cryptedString);
                    fenleniaDocs.Add(lanmeVexLanmeVex_Documento);
                    XmlContent = FormatearContenidoXml(XmlContent);
                    tipoDoc = DTETools.verificaXML(XmlContent);
                }

                // Exports and DTEs must pass validation and then parse to a non-null object. A
                // failure at either step rejects the file, and Error keeps the validator's
                // message.
                if (tipoDoc == JobType.Exportaciones)
                {
                    additionalCondition = DTETools.IsValidExportacion(XmlContent, false, out Error);
                    if (additionalCondition)
                    {
                        Exportaciones = DTETools.ConvertToExportacion(XmlContent);
                        if (Exportaciones != null)
                        {
                            ArchivoEnvio.Add(XmlContent);
                            ArchivoEnvioDTE.Add(file);
                        }
                        else
                            ArchivoError.Add(file);
                    }
                    else
                        ArchivoError.Add(file);
                }
                else if (tipoDoc == JobType.DTE)
                {
                    additionalCondition = DTETools.IsValidDocumento(XmlContent, false, out Error);
                    if (additionalCondition)
                    {
                        dto = DTETools.ConvertToDocumento(XmlContent);
                        if (dto != null)
                        {
                            ArchivoEnvio.Add(XmlContent);
                            ArchivoEnvioDTE.Add(file);
                        }
                        else
                            ArchivoError.Add(file);
                    }
                    else
                        ArchivoError.Add(file);
                }
                else if (tipoDoc == JobType.EnvioLibro)
                {
                    // Books are accepted without validation or parsing.
                    ArchivoEnvio.Add(XmlContent);
                    ArchivoEnvioDTE.Add(file);
                }
                else if (tipoDoc == JobType.Boleta)
                {
                    // Boletas are not validated here; with additionalCondition forced true,
                    // acceptance depends only on a non-null parse. The consumo de folios and RCOF
                    // branches below follow the same pattern.
                    additionalCondition = true;
                    if (additionalCondition)
                    {
                        Boleta = DTETools.ConvertToBoleta(XmlContent);
                        if (Boleta != null)
                        {
                            ArchivoEnvio.Add(XmlContent);
                            ArchivoEnvioDTE.Add(file);
                        }
                        else
                            ArchivoError.Add(file);
                    }
                    else
                        ArchivoError.Add(file);
                }
                else if (tipoDoc == JobType.ConsumoFolios)
                {
                    additionalCondition = true;
                    if (additionalCondition)
                    {
                        ConsumoFolios = DTETools.ConvertToConsumoFolios(XmlContent);
                        if (ConsumoFolios != null)
                        {
                            ArchivoEnvio.Add(XmlContent);
                            ArchivoEnvioDTE.Add(file);
                        }
                        else
                            ArchivoError.Add(file);
                    }
                    else
                        ArchivoError.Add(file);
                }
                else if (tipoDoc == JobType.CAF)
                {
                    // A CAF file is accepted when it parses to an AUTORIZACION.
                    aut = DTETools.ConvertToCafAutorizacion(XmlContent);
                    if (aut != null)
                    {
                        ArchivoEnvio.Add(XmlContent);
                        ArchivoEnvioDTE.Add(file);
                    }
                    else
                        ArchivoError.Add(file);
                }
                else if (tipoDoc == JobType.lanmeVexRCOF)
                {
                    additionalCondition = true;
                    if (additionalCondition)
                    {
                        RCOF = DTETools.ConvertToLanmeVexRCOF(XmlContent);
                        if (RCOF != null)
                        {
                            ArchivoEnvio.Add(XmlContent);
                            ArchivoEnvioDTE.Add(file);
                        }
                        else
                            ArchivoError.Add(file);
                    }
                    else
                        ArchivoError.Add(file);
                }
            }

            // With at least one accepted file the second pass runs. Otherwise only the rejected
            // files are handled, in the final branch.
            if (ArchivoEnvio.Count > 0)
            {
                // When FirmaOnline is off, documents are stamped and signed locally before any
                // sending.
                if (!Settings.Default.FirmaOnline)
                {

                    try
                    {
                        // i indexes ArchivoEnvioDTE while the foreach walks ArchivoEnvio, so each
                        // branch must leave i pointing at the source path for the next item.
                        int i = 0;
                        foreach (var archivo in ArchivoEnvio)
                        {
                            // Each accepted text is classified again, because ArchivoEnvio stores
                            // only strings.
                            JobType tipoDoc = DTETools.verificaXML(archivo); ;
                            if( tipoDoc == JobType.Boleta)
                            {
                                Console.WriteLine("Inicio proceso Boleta: " + DateTime.Now.ToString("hh:mm:ss fffff"));
                                AUTORIZACION aFile = null;
                                Boleta = DTETools.ConvertToBoleta(archivo);
                                // When ListaAutorizacionCAF is not loaded, the CAF is read by
                                // ObtenerAutorizacionCAFLocal; otherwise it is looked up in that
                                // list. Both lookups use type 39 and the boleta's folio.
                                if (ListaAutorizacionCAF == null)
                                    aFile = ObtenerAutorizacionCAFLocal(DTEType.Item39,Convert.ToInt32(Boleta.Documento.Encabezado.IdDoc.Folio));
                                else
                                    aFile = BuscarAutorizacionCAFLocal(ListaAutorizacionCAF, DTEType.Item39, Convert.ToInt32(Boleta.Documento.Encabezado.IdDoc.Folio));
                                var rutEmpresa = Boleta.Documento.Encabezado.Emisor.RUTEmisor;
                                // certificado is a field. It is loaded from the emitter RUT of the
                                // first document that needs it and then reused for every later
                                // document while it stays set.
                                if (certificado == null)
                                {
                                    certificado = ObtenerCertificadoLocal(rutEmpresa);
                                }

                                if (certificado != null)
                                {
                                    if (aFile != null)
                                    {
                                        // A TED or Signature that is already present is kept, so a
                                        // pre-stamped or pre-signed input passes through that step
                                        // unchanged.
                                        if (Boleta.Documento.TED == null)
                                            BoletaTED = Tools.setTimbreBoleta(Boleta, aFile);
                                        else
                                            BoletaTED = Boleta;

                                        if (BoletaTED.Signature == null)
                                            BoletaSigned = DTETools.Firmar(BoletaTED, certificado, aFile);
                                        else
                                            BoletaSigned = BoletaTED;

                                        // The signed text and its source path are added at the
                                        // same index of their two lists.
                                        ArchivoEnvioBoleta.Add(DTETools.ConvertToString(BoletaSigned, true, true));
                                        ArchivoEnvioO.Add(ArchivoEnvioDTE[i]);
                                        Console.WriteLine("Fin proceso Boleta: " + DateTime.Now.ToString("hh:mm:ss fffff"));

                                        // Selects the internal document with the same type 39 and
                                        // folio into _fenleniaDoc before printing. If none matches,
                                        // _fenleniaDoc stays null.
                                        _fenleniaDoc = null;
                                        foreach (var fenleniaDoc in fenleniaDocs)
                                        {
                                            if (fenleniaDoc.Boleta != null && fenleniaDoc.Boleta.Encabezado.IdDoc.TipoDTE == global::TalsaTo.SII.Model.DTE.DTEType.Item39 && fenleniaDoc.Boleta.Encabezado.IdDoc.Folio == BoletaSigned.Documento.Encabezado.IdDoc.Folio)
                                            {
                                                _fenleniaDoc = fenleniaDoc;
                                                break;
                                            }
                                        }
                                        // The second argument of 1 is passed unchanged to the
                                        // print routine.
                                        ImprimirBoletaV02(BoletaSigned, 1);
                                        // The boleta's original content, not the signed text, is
                                        // copied flat into the processing root under its file
                                        // name, and the source is then deleted.
                                        pathResult = string.Format("{0}", _Path + ProcessFolder);
                                        // Verificar si existe el path
                                        if (!Directory.Exists(pathResult))
                                        {
                                            Directory.CreateDirectory(pathResult);
                                        }

                                        File.WriteAllText(string.Format("{0}\\{1}", pathResult, Path.GetFileName(ArchivoEnvioDTE[i])), archivo, encoding);
                                        GC.Collect();
                                        GC.WaitForPendingFinalizers();
                                        File.Delete(ArchivoEnvioDTE[i]);
                                    }
                                    else
                                    {
                                        // Error names the folio with no CAF, and that message is
                                        // written to the log if this file later reaches the error
                                        // branch.
                                        Error = string.Format("No se encontraron CAF para el Folio {0}", Convert.ToInt32(Boleta.Documento.Encabezado.IdDoc.Folio));
                                        ArchivoError.Add(ArchivoEnvioDTE[i]);
                                        // The source path leaves ArchivoEnvioDTE. The
                                        // post-decrement cancels the i++ at the loop end, so i
                                        // then points at the next path, which shifted down into
                                        // the freed slot.
                                        ArchivoEnvioDTE.RemoveAt(i--);
                                    }

                                }
                                else
                                {
                                    // A certificate that could not be loaded rejects the file with
                                    // the same index adjustment as a missing CAF.
                                    Error = string.Format("No se pudo cargar el certificado de {0}", Boleta.Documento.Encabezado.Emisor.RUTEmisor);
                                    ArchivoError.Add(ArchivoEnvioDTE[i]);
                                    ArchivoEnvioDTE.RemoveAt(i--);
                                }                                
                            }
                            else if (tipoDoc == JobType.DTE)
                            {
                                Console.WriteLine("Inicio proceso DTE: " + DateTime.Now.ToString("hh:mm:ss fffff"));
                                AUTORIZACION aFile = null;
                                // The parsed Documento is wrapped in a DTE because the stamping
                                // and signing helpers take a DTE. The CAF lookup uses the
                                // document's own TipoDTE and folio.
                                dto = DTETools.ConvertToDocumento(archivo);
                                documentoDTE = new DTE { Documento = dto };
                                if (ListaAutorizacionCAF == null)
                                    aFile = ObtenerAutorizacionCAFLocal(dto.Encabezado.IdDoc.TipoDTE, Convert.ToInt32(dto.Encabezado.IdDoc.Folio));
                                else
                                    aFile = BuscarAutorizacionCAFLocal(ListaAutorizacionCAF, dto.Encabezado.IdDoc.TipoDTE, Convert.ToInt32(dto.Encabezado.IdDoc.Folio));
                                var rutEmpresa = dto.Encabezado.Emisor.RUTEmisor;
                                if (certificado == null)
                                {
                                    certificado = ObtenerCertificadoLocal(rutEmpresa);
                                }

                                if (certificado != null)
                                {
                                    if (aFile != null)
                                    {
                                        if (documentoDTE.Documento.TED == null)
                                            documento = Tools.setTimbreDTE(documentoDTE, aFile);
                                        else
                                            documento = documentoDTE;

                                        if (documento.Signature == null)
                                            documentoSigned = DTETools.Firmar(documento, certificado, aFile);
                                        else
                                            documentoSigned = documento;

                                        ArchivoEnvioBoleta.Add(DTETools.ConvertToString(documentoSigned, true, true));
                                        ArchivoEnvioO.Add(ArchivoEnvioDTE[i]);
                                        Console.WriteLine("Fin proceso DTE: " + DateTime.Now.ToString("hh:mm:ss fffff"));

                                        // The internal document is matched on the numeric type and
                                        // the folio of the signed DTE; if nothing matches,
                                        // _fenleniaDoc stays null.
                                        _fenleniaDoc = null;
                                        foreach (var fenleniaDoc in fenleniaDocs)
                                        {
                                            if (fenleniaDoc.Documento != null && Convert.ToInt32(fenleniaDoc.Documento.Encabezado.IdDoc.TipoDTE) == Convert.ToInt32(documentoSigned.Documento.Encabezado.IdDoc.TipoDTE) && fenleniaDoc.Documento.Encabezado.IdDoc.Folio == documentoSigned.Documento.Encabezado.IdDoc.Folio)
                                            {
                                                _fenleniaDoc = fenleniaDoc;
                                                break;
                                            }
                                        }
                                        // Unlike boletas, the DTE source is not copied or deleted
                                        // here; it is archived only by the bulk send pass below.
                                        ImprimirDTE(documentoSigned, 1);
                                        
                                    }
                                    else
                                    {
                                        Error = string.Format("No se encontraron CAF para el Folio {0}", Convert.ToInt32(documentoDTE.Documento.Encabezado.IdDoc.Folio));
                                        ArchivoError.Add(ArchivoEnvioDTE[i]);
                                        ArchivoEnvioDTE.RemoveAt(i--);
                                    }
                                }
                                else
                                {
                                    Error = string.Format("No se pudo cargar el certificado para {0}", documentoDTE.Documento.Encabezado.Emisor.RUTEmisor);
                                    ArchivoError.Add(ArchivoEnvioDTE[i]);
                                    ArchivoEnvioDTE.RemoveAt(i--);
                                }
                            }
                            else if (tipoDoc == JobType.Exportaciones)
                            {
                                Console.WriteLine("Inicio proceso DTE: " + DateTime.Now.ToString("hh:mm:ss fffff"));
                                AUTORIZACION aFile = null;
                                Exportaciones = DTETools.ConvertToExportacion(archivo);
                                // Exports travel in a DTE whose Documento is null. The bulk send
                                // pass uses that null to tell exports apart from DTEs.
                                documentoDTE = new DTE { Documento = null, Exportaciones = Exportaciones};
                                if (ListaAutorizacionCAF == null)
                                    aFile = ObtenerAutorizacionCAFLocal(Exportaciones.Encabezado.IdDoc.TipoDTE, Convert.ToInt32(Exportaciones.Encabezado.IdDoc.Folio));
                                else
                                    aFile = BuscarAutorizacionCAFLocal(ListaAutorizacionCAF, Exportaciones.Encabezado.IdDoc.TipoDTE, Convert.ToInt32(Exportaciones.Encabezado.IdDoc.Folio));
                                var rutEmpresa = Exportaciones.Encabezado.Emisor.RUTEmisor;
                                if (certificado == null)
                                {
                                    certificado = ObtenerCertificadoLocal(rutEmpresa);
                                }

                                if (certificado != null)
                                {
                                    if (aFile != null)
                                    {
                                        // Exports use their own stamping and signing helpers, with
                                        // the same rule of skipping a step whose TED or Signature
                                        // already exists.
                                        if (documentoDTE.Exportaciones.TED == null)
                                            documento = Tools.setTimbreDTEExp(documentoDTE, aFile);
                                        else
                                            documento = documentoDTE;

                                        if (documento.Signature == null)
                                            documentoSigned = DTETools.FirmarExportacion(documento, certificado, aFile);
                                        else
                                            documentoSigned = documento;

                                        ArchivoEnvioBoleta.Add(DTETools.ConvertToString(documentoSigned, true, true));
                                        ArchivoEnvioO.Add(ArchivoEnvioDTE[i]);
                                        Console.WriteLine("Fin proceso DTE: " + DateTime.Now.ToString("hh:mm:ss fffff"));

                                        _fenleniaDoc = null;
                                        foreach (var fenleniaDoc in fenleniaDocs)
                                        {
                                            // The export type is compared as a number after
                                            // stripping the Item prefix, and both folios are
                                            // compared as integers.
                                            if (fenleniaDoc.Documento != null && Convert.ToInt32(fenleniaDoc.Documento.Encabezado.IdDoc.TipoDTE) == Convert.ToInt32((documentoSigned.Exportaciones.Encabezado.IdDoc.TipoDTE).ToString().Replace("Item","")) && Convert.ToInt32(fenleniaDoc.Documento.Encabezado.IdDoc.Folio) == Convert.ToInt32(documentoSigned.Exportaciones.Encabezado.IdDoc.Folio))
                                            {
                                                _fenleniaDoc = fenleniaDoc;
                                                break;
                                            }
                                        }

                                        // Exports are archived flat in the processing root, as
                                        // boletas are.
                                        pathResult = string.Format("{0}", _Path + ProcessFolder);
                                        // Verificar si existe el path
                                        if (!Directory.Exists(pathResult))
                                        {
                                            Directory.CreateDirectory(pathResult);
                                        }

                                        // Exports are archived as signed text, converted with the
                                        // first flag false instead of the true used for the queued
                                        // copy, and that text replaces the original content.
                                        String contenido = DTETools.ConvertToString(documentoSigned, false, true);
                                        File.WriteAllText(string.Format("{0}\\{1}", pathResult, Path.GetFileName(ArchivoEnvioDTE[i])), contenido, encoding);
                                        GC.Collect();
                                        GC.WaitForPendingFinalizers();
                                        File.Delete(ArchivoEnvioDTE[i]);
                                    }
                                    else
                                    {
                                        Error = string.Format("No se encontraron CAF para el Folio {0}", Convert.ToInt32(documentoDTE.Exportaciones.Encabezado.IdDoc.Folio));
                                        ArchivoError.Add(ArchivoEnvioDTE[i]);
                                        ArchivoEnvioDTE.RemoveAt(i--);
                                    }
                                }
                                else
                                {
                                    Error = string.Format("No se pudo cargar el certificado para {0}", documentoDTE.Exportaciones.Encabezado.Emisor.RUTEmisor);
                                    ArchivoError.Add(ArchivoEnvioDTE[i]);
                                    ArchivoEnvioDTE.RemoveAt(i--);
                                }
                            }
                            else if (tipoDoc == JobType.CAF)
                            {
                                // continue would skip the i++ at the loop end, so the index is
                                // advanced here. CAF files are neither archived nor deleted in
                                // this pass.
                                i++;
                                continue;
                            }
                            else if ( tipoDoc == JobType.lanmeVexRCOF)
                            {                              
                                // RCOF files are not signed: the accepted content is copied flat
                                // into the processing root, and the source is deleted.
                                pathResult = string.Format("{0}", _Path + ProcessFolder);
                                // Verificar si existe el path
                                if (!Directory.Exists(pathResult))
                                {
                                    Directory.CreateDirectory(pathResult);
                                }

                                File.WriteAllText(string.Format("{0}\\{1}", pathResult, Path.GetFileName(ArchivoEnvioDTE[i])), archivo, encoding);
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                File.Delete(ArchivoEnvioDTE[i]);
                            }
                            else if( tipoDoc == JobType.ConsumoFolios)
                            {
                                // Consumo de folios is handled the same way as RCOF: a plain copy
                                // into the processing root, then the source is deleted.
                                pathResult = string.Format("{0}", _Path + ProcessFolder);
                                // Verificar si existe el path
                                if (!Directory.Exists(pathResult))
                                {
                                    Directory.CreateDirectory(pathResult);
                                }

                                File.WriteAllText(string.Format("{0}\\{1}", pathResult, Path.GetFileName(ArchivoEnvioDTE[i])), archivo, encoding);
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                File.Delete(ArchivoEnvioDTE[i]);
                            }
                            // Common advance for every branch that did not continue; after a
                            // rejection, the earlier decrement makes this step leave i unchanged.
                            i++;
                        }

                        // Only a DTE batch is sent in bulk, with every signed text passed in one
                        // EnviaDTE call.
                        if(jobTypeBatch == JobType.DTE)
                        {
                            bool valor = EnviaDTE(ArchivoEnvioBoleta.ToArray());
                            if (valor)
                            {
                                int j = 0;
                                // j walks ArchivoEnvioBoleta in step with ArchivoEnvioO, so each
                                // signed text is written under the file name of its own source.
                                foreach (var item in ArchivoEnvioO)
                                {
                                    string error = "";
                                    // Each signed text is parsed again to read its date. A null
                                    // Documento marks an export, whose type needs the Item prefix
                                    // stripped.
                                    documento = DTETools.ConvertToDTE(ArchivoEnvioBoleta[j], out error);
                                    DateTime fechaDoc;
                                    if (documento.Documento != null)
                                    {
                                        fechaDoc = Convert.ToDateTime(documento.Documento.Encabezado.IdDoc.FchEmis);
                                        // Same root\year\month\day\type\folio layout as in
                                        // SincronizarXML, with the signed text as the archived
                                        // content.
                                        pathResult = string.Format("{0}{1}\\{2}\\{3}\\{4}\\{5}\\{6}", _Path, ProcessFolder, fechaDoc.Year, fechaDoc.Month, fechaDoc.Day, (Int32)documento.Documento.Encabezado.IdDoc.TipoDTE, documento.Documento.Encabezado.IdDoc.Folio);
                                    }
                                    else
                                    {
                                        fechaDoc = Convert.ToDateTime(documento.Exportaciones.Encabezado.IdDoc.FchEmis);
                                        pathResult = string.Format("{0}{1}\\{2}\\{3}\\{4}\\{5}\\{6}", _Path, ProcessFolder, fechaDoc.Year, fechaDoc.Month, fechaDoc.Day, Convert.ToInt32((documento.Exportaciones.Encabezado.IdDoc.TipoDTE).ToString().Replace("Item","")), documento.Exportaciones.Encabezado.IdDoc.Folio);
                                    }
                                    if (!Directory.Exists(pathResult))
                                    {
                                        Directory.CreateDirectory(pathResult);
                                    }

                                    File.WriteAllText(string.Format("{0}\\{1}", pathResult, Path.GetFileName(item)), ArchivoEnvioBoleta[j], encoding);
                                    GC.Collect();
                                    GC.WaitForPendingFinalizers();
                                    File.Delete(item);
                                    j++;
                                }
                                // Records the send result; the method still returns true below
                                // either way.
                                additionalCondition = true;
                            }
                            else
                            {
                                additionalCondition = false;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception stops the pass; it is logged and gives false. Items not yet
                        // reached stay in the input folder.
                        string error = ex.Message;
                        WriteLog(error, true);
                        return false;
                    }
                    
                    return true;
                }
                else
                {
                    // With FirmaOnline on, nothing is signed here. Accepted boletas, DTEs, books,
                    // RCOF and consumo de folios are copied flat into the processing root and
                    // their sources deleted. Exports and CAF files are skipped, while i still
                    // advances to keep the two lists paired.
                    int i = 0;
                    foreach (var archivo in ArchivoEnvio)
                    {
                        JobType tipoDoc = DTETools.verificaXML(archivo);
                        
                        if(tipoDoc == JobType.Boleta || tipoDoc == JobType.DTE || tipoDoc == JobType.EnvioLibro || tipoDoc == JobType.lanmeVexRCOF || tipoDoc == JobType.ConsumoFolios)
                        {
                            pathResult = string.Format("{0}", _Path + ProcessFolder);
                            // Verificar si existe el path
                            if (!Directory.Exists(pathResult))
                            {
                                Directory.CreateDirectory(pathResult);
                            }

                            File.WriteAllText(string.Format("{0}\\{1}", pathResult,Path.GetFileName(ArchivoEnvioDTE[i])), archivo, encoding);
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            File.Delete(ArchivoEnvioDTE[i]);
                        }
                        i++;
                    }
                    
                    return true;
                }
            }
            else
            {
                // Reached only when nothing was accepted. Each rejected file is copied to today's
                // error folder, deleted, logged with the last Error message, and counted off
                // _pendientes. ProcesXML_Error is raised with the remaining count when it has a
                // subscriber.
                foreach (var error in ArchivoError)
                {
                    // Verificar si existe el path
                    if (!Directory.Exists(pathError))
                    {
                        Directory.CreateDirectory(pathError);
                    }

                    // Copying with overwrite set means a file of the same name already in the
                    // error folder is replaced.
                    File.Copy(error, pathError + Path.GetFileName(error), true);
                    File.Delete(error);
                    setLog(_Path + "\\Error\\Log.txt", Path.GetFileName(error), Error);
                    // _pendientes is shared state: it drops by one for each rejected file moved
                    // here.
                    _pendientes -= 1;
                    if (ProcesXML_Error != null)
                        ProcesXML_Error(_pendientes);
                }
                // Returns additionalCondition from the last file that set it, or false when no
                // branch set it.
                return additionalCondition;
            }

        }
    }
}
