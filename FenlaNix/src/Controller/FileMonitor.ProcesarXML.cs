/*
 * Takes a batch of XML file paths, classifies each one with the TalsaTo tools, writes accepted
 * files into the process folder and copies rejected ones to a dated error folder, deleting each
 * source it moves. Wrapper documents are formatted and classified again, so they are handled as
 * the document they contain. The parsed wrappers are kept so that signed items can be matched back
 * to them by type and folio. With offline signing, boletas, DTEs and export invoices are stamped
 * with a CAF authorization, signed with a certificate held in a shared field, printed and then
 * written. With online signing the validated text is written unchanged. Rejected files are logged
 * and reported through ProcesXML_Error with the shrinking _pendientes count.
 */
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.DTE;
using FenlaNix.Properties;
using lanmeVex.Models.NoSII;
using lanmeVex.Models.SII;
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace FenlaNix.Controller
{
    using TalsaTo = global::TalsaTo;
    public partial class FileMonitor
    {
        /// <summary>
        /// Processes one batch in two passes. The first pass reads each path, classifies it and
        /// validates it, and records the raw XML and its path in the parallel lists itemsValidados
        /// and itemsValidadosPath. The second pass either stamps, signs, prints and moves each item
        /// (offline signing) or just moves it (online signing). Then it moves the rejected files to
        /// the dated error folder. It returns true whenever at least one item validated; otherwise
        /// VerificadoCaratula, which nothing in this method sets to true.
        /// </summary>
        private bool ProcesarXML(String[] PathFiles)
        {
            // dte, dteFirmado and dteSigned hold the stages of one DTE or export invoice in the
            // second pass: the unstamped document, then the stamped one, then the signed one. Each
            // item overwrites them, so no value is carried from one item to the next.
            DTE dte = null;
            DTE dteFirmado = null;
            DTE dteSigned = null;
            Documento documento = null;
            Exportaciones exportacion = null;
            // The three boleta variables follow the same stages for boletas: parsed, stamped,
            // signed.
            TalsaTo.SII.Model.EnvioBoletas.BOLETADefType boleta = null;
            TalsaTo.SII.Model.EnvioBoletas.BOLETADefType boletaTimbrada = null;
            TalsaTo.SII.Model.EnvioBoletas.BOLETADefType boletaFirmada = null;
            TalsaTo.SII.Model.EnvioFolios.ConsumoFolios consumoFolios = null;
            EnvioDTE envioDTE = null;
            // Set and null-checked only in the first pass, to decide whether a sales-closing file
            // is accepted.
            lanmeVex_RCOF lanmeVexRCOF;
            // Receives the parsed authorization of a CAF file in the first pass. The second pass
            // gets its authorizations from ListaAutorizacionCAF or the local lookup instead, not
            // from this variable.
            AUTORIZACION CAF = null;
            // Builds a folder fragment of the form \year\month\day\ without zero padding, so the
            // third month gives \3\ and not \03\. It begins and ends with a backslash.
            String Fecha = "\\" + DateTime.Now.Year.ToString() + "\\" + DateTime.Now.Month.ToString() + "\\" + DateTime.Now.Day.ToString() + "\\";
            // Every branch that writes recomputes this from _Path and ProcessFolder, which gives
            // the same value each time, and creates the folder on first use.
            String pathConProceso = _Path + ProcessFolder;
            // The date folder sits under Error. Because Fecha ends with a backslash, the error
            // loop can append a bare file name to it. Files rejected on the same day share one
            // folder.
            String pathConError = _Path + "\\Error\\" + Fecha;
            // Overwritten by each validation call, and read only by the branch that has just set
            // it.
            Boolean Verificado = false;
            Boolean VerificadoCaratula = false;

            // Error holds the message of the latest failure and is never reset between items. The
            // error loop passes its final value to setLog for every rejected file, so a batch with
            // several rejections logs the same last message for all of them.
            String Error = "";
            // Entry i of itemsValidados is the text of the file at entry i of itemsValidadosPath.
            // The second pass depends on this alignment when it removes rejected paths by index.
            List<String> itemsValidados = new List<string>();
            List<String> itemsValidadosPath = new List<string>();
            // The offline pass adds each signed or serialized text and its source path to these
            // two lists.
            List<String> itemsValidadosFirmados = new List<string>();
            List<String> itemsValidadosFirmadosPath = new List<string>();
            // Paths listed here stay in the input folder until the final loop copies and deletes
            // them.
            List<String> itemsError = new List<String>();
            // Holds every wrapper parsed in the first pass, including wrappers whose inner
            // document later fails validation, so the second pass can search it by type and folio.
            List<lanmeVex_Documento> fenleniaDocumento = new List<lanmeVex_Documento>();

            // ISO-8859-1 is a single-byte encoding and every file this method writes uses it, so a
            // character outside Latin-1 cannot be kept and the encoder replaces it with '?'.
            Encoding CodificacionESP = Encoding.GetEncoding("ISO-8859-1");

            WriteLog("#### PROCESANDO XML #######", true);
            // The first pass only reads, classifies and validates. It moves no files, so a
            // rejected path stays where it is until the error loop runs.
            foreach (String item in PathFiles)
            {
                WriteLog(String.Format("Procesando >>> {0}", item), true);
                // Waits 1.5 seconds before reading each file, so a batch of 10 files spends at
                // least 15 seconds in this loop.
                Thread.Sleep(1500);
                String xml_raw = readFile(item, 0);
                // This keeps the text as it was read. The DTE branch stores this copy and not the
                // formatted one, so the second pass sees it as LanmeVexDoc again and reformats it
                // at line 264.
                String xml_raw2 = xml_raw;
                // The job type decides which of the if blocks below handles the file. They are not
                // chained with else, but tipo holds one value when they run, so at most one of
                // them accepts or rejects the item. A type that none of them matches is neither
                // validated nor rejected, and its file stays in the input folder.
                TalsaTo.StaticConfig.JobType tipo = TalsaTo.Tools.DTETools.verificaXML(xml_raw);
                WriteLog(String.Format("Tipo: {0}", tipo.ToString()), true);

                // A wrapper is converted into its lanmeVex_Documento form, then formatted and
                // classified again, so the blocks below treat it as whatever document it holds.
                if (tipo == TalsaTo.StaticConfig.JobType.LanmeVexDoc)
                {
                    lanmeVex_Documento eDoc = null;
                    string strTalsaTo = "";
                    eDoc = TalsaTo.Tools.DTETools.ConvertToLanmeVexDocumento(xml_raw, out strTalsaTo);
                    // These wrappers are matched later by document type and folio to choose
                    // _fenleniaDoc for each signed item. The list keeps every wrapper from the batch,
                    // in file order.
                    fenleniaDocumento.Add(eDoc);
                    // From here xml_raw holds the formatted text, while xml_raw2 still holds the
                    // wrapper text as read.
                    xml_raw = FormatearContenidoXml(xml_raw);
                    tipo = TalsaTo.Tools.DTETools.verificaXML(xml_raw);
                }

                // For a bare DTE, xml_raw and xml_raw2 are the same string. Validation and parsing
                // use xml_raw in both cases.
                if (tipo == TalsaTo.StaticConfig.JobType.DTE)
                {
                    WriteLog("Validando Factura Electronica", true);
                    // IsValidDocumento fills Error on failure, and that message is appended to the
                    // log line below.
                    Verificado = TalsaTo.Tools.DTETools.IsValidDocumento(xml_raw, false, out Error);
                    if (Verificado)
                    {
                        documento = TalsaTo.Tools.DTETools.ConvertToDocumento(xml_raw);
                        if (documento != null)
                        {
                            // In online mode this stored text is what gets written to the process
                            // folder. A DTE is therefore saved exactly as read from disk, while a
                            // wrapped item of any other type is saved in its formatted form.
                            itemsValidados.Add(xml_raw2);
                            itemsValidadosPath.Add(item);
                            WriteLog(" - Correcta", false);
                        }
                        else
                        {
                            itemsError.Add(item);
                            WriteLog(" - No Valida", false);
                        }
                    }
                    else
                    {
                        WriteLog(" - No Valida (" + Error + ")", false);
                        itemsError.Add(item);
                    }
                }

                // An export invoice must pass IsValidExportacion and also parse to a non-null
                // object. A failed validation rejects the file without writing the reason to the
                // log, although Error still holds it.
                if (tipo == TalsaTo.StaticConfig.JobType.Exportaciones)
                {
                    WriteLog("Validando Factura Exportacion", true);
                    Verificado = TalsaTo.Tools.DTETools.IsValidExportacion(xml_raw, false, out Error);
                    if (Verificado)
                    {
                        exportacion = TalsaTo.Tools.DTETools.ConvertToExportacion(xml_raw);
                        if (exportacion != null)
                        {
                            // Export invoices store the formatted text, so the second pass
                            // classifies them as Exportaciones directly.
                            itemsValidados.Add(xml_raw);
                            itemsValidadosPath.Add(item);
                            WriteLog(" - Correcta", false);
                        }
                        else
                        {
                            itemsError.Add(item);
                            WriteLog(" - No Valida", false);
                        }
                    }
                    else
                    {
                        itemsError.Add(item);
                    }

                }

                // Token files are accepted with no check at all. The offline pass has no branch
                // for them, so in that mode they stay in the input folder; the online pass moves
                // them.
                if (tipo == TalsaTo.StaticConfig.JobType.Token)
                {
                    itemsValidados.Add(xml_raw);
                    itemsValidadosPath.Add(item);
                }
                if (tipo == TalsaTo.StaticConfig.JobType.Boleta)
                {
                    WriteLog("Validando Boleta", true);
                    // Boletas get no schema check. Verificado is forced to true, so acceptance
                    // depends only on ConvertToBoleta returning a non-null object.
                    Verificado = true;
                    if (Verificado)
                    {
                        boleta = TalsaTo.Tools.DTETools.ConvertToBoleta(xml_raw);
                        if (boleta != null)
                        {
                            itemsValidados.Add(xml_raw);
                            itemsValidadosPath.Add(item);
                            WriteLog(" - Correcta", false);
                        }
                        else
                        {
                            itemsError.Add(item);
                            WriteLog(" - No Valida", false);
                        }
                    }
                    else
                    {
                        itemsError.Add(item);
                        WriteLog(" - No Valida", false);
                    }
                }
                if (tipo == TalsaTo.StaticConfig.JobType.ConsumoFolios)
                {
                    WriteLog("Validando Consumo de Folio", true);
                    // As with boletas, acceptance here depends only on the conversion result.
                    Verificado = true;
                    if (Verificado)
                    {
                        consumoFolios = TalsaTo.Tools.DTETools.ConvertToConsumoFolios(xml_raw);
                        if (consumoFolios != null)
                        {
                            itemsValidados.Add(xml_raw);
                            itemsValidadosPath.Add(item);
                            WriteLog(" - Correcta", false);
                        }
                        else
                        {
                            itemsError.Add(item);
                            WriteLog(" - No Valida", false);
                        }
                    }
                    else
                    {
                        itemsError.Add(item);
                        WriteLog(" - No Valida", false);
                    }
                }
                // A CAF file is accepted when it parses as an authorization. The offline pass
                // skips it, and the online pass's type list leaves it out, so in both modes the
                // file remains in the input folder.
                if (tipo == TalsaTo.StaticConfig.JobType.CAF)
                {
                    WriteLog("Validando CAF", true);
                    CAF = TalsaTo.Tools.DTETools.ConvertToCafAutorizacion(xml_raw);
                    if (CAF != null)
                    {
                        itemsValidados.Add(xml_raw);
                        itemsValidadosPath.Add(item);
                        WriteLog(" - Correcta", false);
                    }
                    else
                    {
                        itemsError.Add(item);
                        WriteLog(" - No Valida", false);
                    }
                }

                if (tipo == TalsaTo.StaticConfig.JobType.lanmeVexRCOF)
                {
                    WriteLog("Validando Cierre de Ventas", true);
                    // Sales-closing files are likewise accepted on a non-null conversion alone.
                    Verificado = true;
                    if (Verificado)
                    {
                        lanmeVexRCOF = TalsaTo.Tools.DTETools.ConvertToLanmeVexRCOF(xml_raw);
                        if (lanmeVexRCOF != null)
                        {
                            itemsValidados.Add(xml_raw);
                            itemsValidadosPath.Add(item);
                            WriteLog(" - Correcta", false);
                        }
                        else
                        {
                            itemsError.Add(item);
                        }
                    }
                    else
                    {

                        itemsError.Add(item);
                    }
                }

                if (tipo == TalsaTo.StaticConfig.JobType.EnvioDTE)
                {
                    WriteLog("Validando Factura Electronica", true);
                    // An envelope of DTEs is checked with IsValidEnvioDTE, under the same log
                    // label as a single DTE.
                    Verificado = TalsaTo.Tools.DTETools.IsValidEnvioDTE(xml_raw, false, out Error);
                    if (Verificado)
                    {
                        envioDTE = TalsaTo.Tools.DTETools.ConvertToEnvioDTE(xml_raw);
                        if (envioDTE != null)
                        {
                            itemsValidados.Add(xml_raw);
                            itemsValidadosPath.Add(item);
                            WriteLog(" - Correcta", false);
                        }
                        else
                        {
                            itemsError.Add(item);
                            WriteLog(" - No Valida", false);
                        }
                    }
                    else
                    {
                        WriteLog(" - No Valida (" + Error + ")", false);
                        itemsError.Add(item);
                    }
                }
            }

            // Rejected files, by either pass, are moved to the error folder after the validated
            // ones are handled.
            if (itemsValidados.Count > 0)
            {
                // Offline mode stamps and signs here. An exception from any conversion, lookup,
                // print or file call leaves the loop at once. The items after it are neither moved
                // nor added to itemsError, so they stay in the input folder.
                if (!Settings.Default.FirmaOnline)
                {
                    try
                    {
                        int id = 0;
                        // id follows the position in itemsValidados and is used to index
                        // itemsValidadosPath. A rejected item's path is removed and id steps back,
                        // so the list stays aligned with itemsValidados. Every branch must end at
                        // the id++ below or increment id itself, as the CAF branch does.
                        foreach (string siVal in itemsValidados)
                        {
                            String siValFormateado = siVal;
                            // Only strings were kept from the first pass, so each item is
                            // classified again from its stored text.
                            TalsaTo.StaticConfig.JobType toduin = TalsaTo.Tools.DTETools.verificaXML(siVal);

                            if (toduin == TalsaTo.StaticConfig.JobType.LanmeVexDoc)
                            {
                                siValFormateado = FormatearContenidoXml(siVal);
                                toduin = TalsaTo.Tools.DTETools.verificaXML(siValFormateado);
                            }

                            // The CAF lookup for a boleta always uses type Item39, whatever
                            // TipoDTE the boleta carries.
                            if (toduin == TalsaTo.StaticConfig.JobType.Boleta)
                            {
                                WriteLog("Procesando Boleta", true);
                                System.Console.WriteLine("Inicio proceso Boleta: " + DateTime.Now.ToString("hh:mm:ss fffff"));
                                AUTORIZACION autorizacionCaf = null;
                                boleta = TalsaTo.Tools.DTETools.ConvertToBoleta(siValFormateado);
                                // When ListaAutorizacionCAF is null, the authorization comes from
                                // the local loader for this type and folio; otherwise it is
                                // searched in that list. The folio goes through Convert.ToInt32,
                                // so a folio that cannot convert to an int throws and ends the
                                // whole pass through the catch below.
                                if (ListaAutorizacionCAF == null)
                                {
                                    autorizacionCaf = ObtenerAutorizacionCAFLocal(TalsaTo.SII.Model.DTE.DTEType.Item39, Convert.ToInt32(boleta.Documento.Encabezado.IdDoc.Folio));
                                }
                                else
                                {
                                    autorizacionCaf = BuscarAutorizacionCAFLocal(ListaAutorizacionCAF, TalsaTo.SII.Model.DTE.DTEType.Item39, Convert.ToInt32(boleta.Documento.Encabezado.IdDoc.Folio));
                                }
                                string RutEmisorSinDV = boleta.Documento.Encabezado.Emisor.RUTEmisor;
                                // certificado is a field, loaded once from the RUT of the first
                                // item that needs it. Later items, even from another issuer, reuse
                                // it without reloading.
                                if (certificado == null)
                                {
                                    certificado = ObtenerCertificadoLocal(RutEmisorSinDV);
                                    WriteLog("Obteniendo Certificado", true);
                                }
                                if (certificado != null)
                                {
                                    if (autorizacionCaf != null)
                                    {
                                        WriteLog("Timbrando Boleta", true);
                                        // A boleta that already carries a TED is not stamped
                                        // again, and one that already has a Signature is not
                                        // signed again. A file that was processed before therefore
                                        // passes through with those parts unchanged.
                                        if (boleta.Documento.TED == null)
                                        {
                                            boletaTimbrada = TalsaTo.Tools.Tools.setTimbreBoleta(boleta, autorizacionCaf);
                                            WriteLog(" - Boleta Timbrada OK", false);
                                        }
                                        else
                                        {
                                            boletaTimbrada = boleta;
                                            WriteLog(" - Boleta Ya se encuentra Timbrada", false);
                                        }
                                        WriteLog("Firmando Boleta", true);
                                        if (boletaTimbrada.Signature == null) {
                                            boletaFirmada = TalsaTo.Tools.DTETools.Firmar(boletaTimbrada, certificado, autorizacionCaf);
                                            WriteLog("- Boleta Firmada OK", false);
                                        } else {
                                            WriteLog("- Boleta Ya se Ecuentra Firmada", false);
                                            boletaFirmada = boletaTimbrada;
                                        }

                                        itemsValidadosFirmados.Add(TalsaTo.Tools.DTETools.ConvertToString(boletaFirmada, true, true));
                                        itemsValidadosFirmadosPath.Add(itemsValidadosPath[id]);
                                        System.Console.WriteLine("Fin proceso Boleta: " + DateTime.Now.ToString("hh:mm:ss fffff"));
                                        WriteLog("Proceso Boleta Finalizada", true);
                                        // Picks the wrapper whose boleta type and folio match the
                                        // signed boleta. If none matches, _fenleniaDoc stays null.
                                        _fenleniaDoc = null;
                                        foreach (lanmeVex_Documento eDoc in fenleniaDocumento)
                                        {
                                            if (eDoc.Boleta != null && eDoc.Boleta.Encabezado.IdDoc.TipoDTE == global::TalsaTo.SII.Model.DTE.DTEType.Item39 &&
                                                eDoc.Boleta.Encabezado.IdDoc.Folio == boletaFirmada.Documento.Encabezado.IdDoc.Folio)
                                            {
                                                _fenleniaDoc = eDoc;
                                                break;
                                            }
                                        }
                                        // Printing happens before the processed file is written.
                                        // If the print call throws, the source stays in place and
                                        // the rest of the batch stops.
                                        ImprimirBoletaV02(boletaFirmada, Settings.Default.ImprimirNCopias);
                                        pathConProceso = String.Format("{0}", _Path + ProcessFolder);
                                        if (!Directory.Exists(pathConProceso))
                                        {
                                            Directory.CreateDirectory(pathConProceso);
                                        }
                                        // The processed file for a boleta that came in a wrapper
                                        // of this call is that _fenleniaDoc wrapper; for a bare
                                        // boleta, the signed boleta built above.
                                        string xmlPostProceso = fenleniaDocumento.Contains(_fenleniaDoc) ? TalsaTo.Tools.DTETools.ConvertToString<lanmeVex_Documento>(_fenleniaDoc, true, true) : TalsaTo.Tools.DTETools.ConvertToString(boletaFirmada, false, true);
                                        // The processed file keeps the input's name inside the
                                        // process folder, and File.WriteAllText replaces any file
                                        // of that name. Writing here and deleting the source below
                                        // acts as a move whose content is the new XML.
                                        File.WriteAllText(pathConProceso + "\\" + Path.GetFileName(itemsValidadosPath[id]), xmlPostProceso, CodificacionESP);
                                        // A full collection and a wait for pending finalizers run
                                        // before the source is deleted, so every object then
                                        // awaiting finalization has been finalized by the time
                                        // File.Delete runs.
                                        GC.Collect();
                                        GC.WaitForPendingFinalizers();
                                        File.Delete(itemsValidadosPath[id]);
                                    }
                                    else
                                    {
                                        Error = String.Format("No se encontraron CAF para el Folio {0}", Convert.ToInt32(boleta.Documento.Encabezado.IdDoc.Folio));
                                        // The path moves to itemsError, whose files go to the
                                        // error folder once the batch is handled.
                                        itemsError.Add(itemsValidadosPath[id]);
                                        // RemoveAt receives the current id, and only then does id
                                        // drop by one; the id++ at the loop end brings it back.
                                        // With paths p0, p1, p2 and a failure at id 0, the list
                                        // becomes p1, p2 and id goes to -1 and then to 0, so the
                                        // next item reads p1 at index 0.
                                        itemsValidadosPath.RemoveAt(id--);
                                        WriteLog(Error, true);
                                    }
                                }
                                else
                                {
                                    Error = string.Format("No se pudo cargar el certificado de {0}", boleta.Documento.Encabezado.Emisor.RUTEmisor);
                                    itemsError.Add(itemsValidadosPath[id]);
                                    itemsValidadosPath.RemoveAt(id--);
                                    WriteLog(Error, true);
                                }

                            }
                            else if (toduin == TalsaTo.StaticConfig.JobType.DTE)
                            {
                                System.Console.WriteLine("Inicio proceso DTE: " + DateTime.Now.ToString("hh:mm:ss fffff"));
                                AUTORIZACION autorizacionCaf = null;
                                WriteLog("Procesando Documento", true);
                                // The DTE is rebuilt from the stored text as a new DTE object
                                // whose Documento is the parsed content.
                                documento = TalsaTo.Tools.DTETools.ConvertToDocumento(siValFormateado);
                                dte = new DTE();
                                dte.Documento = documento;
                                if (ListaAutorizacionCAF == null)
                                {
                                    // Unlike boletas, the CAF lookup for a DTE uses the document's
                                    // own TipoDTE together with its folio.
                                    autorizacionCaf = ObtenerAutorizacionCAFLocal(documento.Encabezado.IdDoc.TipoDTE, Convert.ToInt32(documento.Encabezado.IdDoc.Folio));
                                    WriteLog("Obteniendo Autorización de CAF", true);
                                }
                                else
                                {
                                    WriteLog("Buscando Autorización de CAF", true);
                                    autorizacionCaf = BuscarAutorizacionCAFLocal(ListaAutorizacionCAF, documento.Encabezado.IdDoc.TipoDTE, Convert.ToInt32(documento.Encabezado.IdDoc.Folio));
                                }
                                string RutEmisorSinDV = documento.Encabezado.Emisor.RUTEmisor;
                                if (certificado == null)
                                {
                                    certificado = ObtenerCertificadoLocal(RutEmisorSinDV);
                                    WriteLog("Obteniendo Certificado", true);
                                }
                                if (certificado != null)
                                {
                                    if (autorizacionCaf != null)
                                    {
                                        WriteLog("Timbrando Documento", true);
                                        if (dte.Documento.TED == null)
                                        {
                                            dteFirmado = TalsaTo.Tools.Tools.setTimbreDTE(dte, autorizacionCaf);
                                            WriteLog("- Timbrado OK", false);
                                        }
                                        else
                                        {
                                            dteFirmado = dte;
                                            WriteLog("- Viene Timbrado", false);
                                        }
                                        WriteLog("Firmando Documento", true);
                                        if (dteFirmado.Signature == null)
                                        {
                                            dteSigned = TalsaTo.Tools.DTETools.Firmar(dteFirmado, certificado, autorizacionCaf);
                                            WriteLog("- Firmado OK", false);
                                        }
                                        else
                                        {
                                            dteSigned = dteFirmado;
                                            WriteLog("- Viene Firmado", true);
                                        }
                                        itemsValidadosFirmados.Add(TalsaTo.Tools.DTETools.ConvertToString(dteSigned, true, true));
                                        itemsValidadosFirmadosPath.Add(itemsValidadosPath[id]);
                                        System.Console.WriteLine("Fin proceso DTE: " + DateTime.Now.ToString("hh:mm:ss fffff"));
                                        WriteLog("Proceso Documento Finalizado", true);

                                        string xml = "";
                                        _fenleniaDoc = null;
                                        // TipoDTE is compared as integers and folios directly, and
                                        // the first match wins. If two wrappers in one batch share
                                        // a type and folio, both signed items resolve to the
                                        // earlier wrapper.
                                        foreach (lanmeVex_Documento eDoc in fenleniaDocumento)
                                        {
                                            if (eDoc.Documento != null && Convert.ToInt32(eDoc.Documento.Encabezado.IdDoc.TipoDTE) == Convert.ToInt32(dteSigned.Documento.Encabezado.IdDoc.TipoDTE) &&
                                                eDoc.Documento.Encabezado.IdDoc.Folio == dteSigned.Documento.Encabezado.IdDoc.Folio)
                                            {
                                                _fenleniaDoc = eDoc;
                                                xml = TalsaTo.Tools.DTETools.ConvertToString(_fenleniaDoc.lanmeVex, false, true);
                                                xml = xml.Replace("lanmeVex_NoSII", "lanmeVex");
                                                break;
                                            }
                                        }

                                        ImprimirDTE(dteSigned, Settings.Default.ImprimirNCopias);
                                        pathConProceso = String.Format("{0}", _Path + ProcessFolder);
                                        if (!Directory.Exists(pathConProceso))
                                        {
                                            Directory.CreateDirectory(pathConProceso);
                                        }

                                        // Unlike boletas, the processed DTE file is always the
                                        // signed DTE, even when a matching wrapper was found.
                                        String xmlPostProceso = TalsaTo.Tools.DTETools.ConvertToString(dteSigned, false, true);

                                        File.WriteAllText(pathConProceso + "\\" + Path.GetFileName(itemsValidadosPath[id]), xmlPostProceso, CodificacionESP);
                                        GC.Collect();
                                        GC.WaitForPendingFinalizers();
                                        File.Delete(itemsValidadosPath[id]);
                                    }
                                    else
                                    {
                                        Error = string.Format("No se encontraron CAF para el Folio {0}", Convert.ToInt32(dte.Documento.Encabezado.IdDoc.Folio));
                                        itemsError.Add(itemsValidadosPath[id]);
                                        itemsValidadosPath.RemoveAt(id--);
                                        WriteLog(Error, true);
                                    }
                                }
                                else
                                {
                                    // Nothing is logged on this path. The message reaches the log
                                    // file only if no later failure in the batch replaces Error
                                    // before the error loop runs.
                                    Error = string.Format("No se pudo cargar el certificado para {0}", dte.Documento.Encabezado.Emisor.RUTEmisor);
                                    itemsError.Add(itemsValidadosPath[id]);
                                    itemsValidadosPath.RemoveAt(id--);
                                }
                            }
                            else if (toduin == TalsaTo.StaticConfig.JobType.EnvioDTE) {
                                System.Console.WriteLine("Inicio proceso EnvioDTE: " + DateTime.Now.ToString("hh:mm:ss fffff"));
                                WriteLog("Procesando EnvioDTE", true);
                                // Each envelope is parsed again from its own text; rutEmisor is
                                // not used.
                                envioDTE = TalsaTo.Tools.DTETools.ConvertToEnvioDTE(siValFormateado);
                                string rutEmisor = envioDTE.SetDTE.Caratula.RutEmisor;
                                    
                                // The envelope is neither stamped nor signed. It is serialized as
                                // parsed, and every DTE inside it is printed.
                                itemsValidadosFirmados.Add(TalsaTo.Tools.DTETools.ConvertToString(envioDTE, true, true));
                                itemsValidadosFirmadosPath.Add(itemsValidadosPath[id]);
                                System.Console.WriteLine("Fin proceso DTE: " + DateTime.Now.ToString("hh:mm:ss fffff"));
                                WriteLog("Proceso Documento Finalizado", true);
                                foreach (TalsaTo.SII.Model.DTE.DTE dt in envioDTE.SetDTE.DTE) {
                                    ImprimirDTE(dt, Settings.Default.ImprimirNCopias);
                                }

                                pathConProceso = String.Format("{0}", _Path + ProcessFolder);
                                if (!Directory.Exists(pathConProceso)) {
                                    Directory.CreateDirectory(pathConProceso);
                                }
                                // The processed envelope is the reserialized object, not the
                                // original text.
                                string xmlPostProceso = TalsaTo.Tools.DTETools.ConvertToString(envioDTE, false, true);
                                File.WriteAllText(pathConProceso + "\\" + Path.GetFileName(itemsValidadosPath[id]), xmlPostProceso, CodificacionESP);
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                File.Delete(itemsValidadosPath[id]);
                            }
                            else if (toduin == TalsaTo.StaticConfig.JobType.Exportaciones)
                            {
                                System.Console.WriteLine("Inicio proceso DTE: " + DateTime.Now.ToString("hh:mm:ss fffff"));
                                AUTORIZACION autorizacionCaf = null;
                                exportacion = TalsaTo.Tools.DTETools.ConvertToExportacion(siValFormateado);
                                dte = new DTE();
                                dte.Documento = null;
                                // An export invoice goes into a DTE whose Documento is null and
                                // whose Exportaciones is set, and setTimbreDTEExp and
                                // FirmarExportacion receive it in that shape.
                                dte.Exportaciones = exportacion;
                                if (ListaAutorizacionCAF == null)
                                {
                                    autorizacionCaf = ObtenerAutorizacionCAFLocal(exportacion.Encabezado.IdDoc.TipoDTE, Convert.ToInt32(exportacion.Encabezado.IdDoc.Folio));
                                }
                                else
                                {
                                    autorizacionCaf = BuscarAutorizacionCAFLocal(ListaAutorizacionCAF, exportacion.Encabezado.IdDoc.TipoDTE, Convert.ToInt32(exportacion.Encabezado.IdDoc.Folio));
                                }
                                string RutEmisorSinDV = exportacion.Encabezado.Emisor.RUTEmisor;
                                if (certificado == null)
                                {
                                    certificado = ObtenerCertificadoLocal(RutEmisorSinDV);
                                }
                                if (certificado != null)
                                {
                                    if (autorizacionCaf != null)
                                    {

                                        // As for the other types, stamping and signing are skipped
                                        // when a TED or Signature already exists, but this branch
                                        // writes no log lines for either step.
                                        if (dte.Exportaciones.TED == null)
                                        {
                                            dteFirmado = TalsaTo.Tools.Tools.setTimbreDTEExp(dte, autorizacionCaf);
                                        }
                                        else
                                        {
                                            dteFirmado = dte;
                                        }
                                        if (dteFirmado.Signature == null)
                                        {
                                            dteSigned = TalsaTo.Tools.DTETools.FirmarExportacion(dteFirmado, certificado, autorizacionCaf);
                                        }
                                        else
                                        {
                                            dteSigned = dteFirmado;
                                        }
                                        itemsValidadosFirmados.Add(TalsaTo.Tools.DTETools.ConvertToString(dteSigned, true, true));
                                        itemsValidadosFirmadosPath.Add(itemsValidadosPath[id]);
                                        System.Console.WriteLine("Fin proceso DTE: " + DateTime.Now.ToString("hh:mm:ss fffff"));
                                        // A wrapper is matched for export invoices as well, before
                                        // printing, but the processed file is still the signed
                                        // DTE.
                                        _fenleniaDoc = null;
                                        foreach (lanmeVex_Documento eDoc in fenleniaDocumento)
                                        {
                                            if (eDoc.Exportaciones != null && Convert.ToInt32(eDoc.Exportaciones.Encabezado.IdDoc.TipoDTE) == Convert.ToInt32(dteSigned.Exportaciones.Encabezado.IdDoc.TipoDTE) &&
                                                eDoc.Exportaciones.Encabezado.IdDoc.Folio == dteSigned.Exportaciones.Encabezado.IdDoc.Folio)
                                            {
                                                _fenleniaDoc = eDoc;
                                                break;
                                            }
                                        }
                                        ImprimirDTE(dteSigned, Settings.Default.ImprimirNCopias);
                                        pathConProceso = String.Format("{0}", _Path + ProcessFolder);
                                        if (!Directory.Exists(pathConProceso))
                                        {
                                            Directory.CreateDirectory(pathConProceso);
                                        }
                                        String xmlPostProceso = TalsaTo.Tools.DTETools.ConvertToString(dteSigned, false, true);
                                        File.WriteAllText(pathConProceso + "\\" + Path.GetFileName(itemsValidadosPath[id]), xmlPostProceso, CodificacionESP);
                                        GC.Collect();
                                        GC.WaitForPendingFinalizers();
                                        File.Delete(itemsValidadosPath[id]);

                                    }
                                    else
                                    {
                                        // This failure goes to the console rather than to the log.
                                        Error = String.Format("No se encontraron CAF para el Folio {0}", Convert.ToInt32(dte.Exportaciones.Encabezado.IdDoc.Folio));
                                        System.Console.WriteLine(Error);
                                        itemsError.Add(itemsValidadosPath[id]);
                                        itemsValidadosPath.RemoveAt(id--);
                                    }
                                }
                                else
                                {
                                    Error = string.Format("No se pudo cargar el certificado para {0}", dte.Exportaciones.Encabezado.Emisor.RUTEmisor);
                                    itemsError.Add(itemsValidadosPath[id]);
                                    itemsValidadosPath.RemoveAt(id--);
                                }

                            }
                            else if (toduin == TalsaTo.StaticConfig.JobType.CAF)
                            {
                                id++;
                                continue;
                            }
                            else if (toduin == TalsaTo.StaticConfig.JobType.lanmeVexRCOF)
                            {
                                // A sales-closing file is neither stamped nor signed. Its stored
                                // text is written to the process folder and the source is deleted.
                                pathConProceso = String.Format("{0}", _Path + ProcessFolder);
                                itemsValidadosFirmadosPath.Add(itemsValidadosPath[id]);
                                if (!Directory.Exists(pathConProceso))
                                {
                                    Directory.CreateDirectory(pathConProceso);
                                }
                                File.WriteAllText(pathConProceso + "\\" + Path.GetFileName(itemsValidadosPath[id]), siValFormateado, CodificacionESP);
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                File.Delete(itemsValidadosPath[id]);
                            }
                            else if (toduin == TalsaTo.StaticConfig.JobType.ConsumoFolios)
                            {
                                pathConProceso = String.Format("{0}", _Path + ProcessFolder);
                                if (!Directory.Exists(pathConProceso))
                                {
                                    Directory.CreateDirectory(pathConProceso);
                                }
                                // Consumo de folios is also copied as is.
                                File.WriteAllText(pathConProceso + "\\" + Path.GetFileName(itemsValidadosPath[id]), siValFormateado, CodificacionESP);
                                GC.Collect();
                                GC.WaitForPendingFinalizers();
                                File.Delete(itemsValidadosPath[id]);
                            }
                            // This shared increment runs after every branch except CAF. It also
                            // covers failed items, whose id was decremented, and types with no
                            // branch in this pass, such as Token.
                            id++;
                        }

                    }
                    catch (Exception ev)
                    {
                        // After logging, the method continues to the error loop, so files rejected
                        // before the exception are still moved.
                        string m = ev.Message;
                        WriteLog(ev.Message, true);
                    }
                }
                else
                {
                    // Online mode does no signing. Nothing is removed from itemsValidadosPath
                    // here, so id2 always equals the position in itemsValidados.
                    int id2 = 0;
                    foreach (string siFirmado in itemsValidados)
                    {
                        // Classification here is on the stored text. DTE entries were stored
                        // unformatted, so they arrive as LanmeVexDoc, which is why that type is
                        // listed.
                        TalsaTo.StaticConfig.JobType toduin = TalsaTo.Tools.DTETools.verificaXML(siFirmado);
                        // Types outside this list, such as Exportaciones, EnvioDTE and CAF, are
                        // left in the input folder in online mode.
                        if (toduin == TalsaTo.StaticConfig.JobType.DTE || toduin == TalsaTo.StaticConfig.JobType.Boleta ||
                            toduin == TalsaTo.StaticConfig.JobType.Token ||
                            toduin == TalsaTo.StaticConfig.JobType.lanmeVexRCOF || toduin == TalsaTo.StaticConfig.JobType.ConsumoFolios ||
                            toduin == TalsaTo.StaticConfig.JobType.LanmeVexDoc)
                        {
                            pathConProceso = String.Format("{0}", _Path + ProcessFolder);
                            if (!Directory.Exists(pathConProceso))
                            {
                                Directory.CreateDirectory(pathConProceso);
                            }
                            // The stored text is written unchanged, and the source is then
                            // deleted.
                            File.WriteAllText(pathConProceso + "\\" + Path.GetFileName(itemsValidadosPath[id2]), siFirmado, CodificacionESP);
                            GC.Collect();
                            GC.WaitForPendingFinalizers();
                            File.Delete(itemsValidadosPath[id2]);
                        }
                        // Runs for every item, matched or not, so id2 stays aligned with
                        // itemsValidadosPath.
                        id2++;
                    }
                }
            }
            // Then the rejected files, whether or not any item validated.
            {
                // Each rejected file is copied into the dated error folder, overwriting any file
                // of the same name, and then its source is deleted. The folder check runs for each
                // file but creates the folder only once.
                foreach (var file in itemsError)
                {
                    if (!Directory.Exists(pathConError))
                    {
                        Directory.CreateDirectory(pathConError);
                    }
                    File.Copy(file, pathConError + Path.GetFileName(file), true);
                    File.Delete(file);
                    // setLog records the file name with the current Error text in a log under the
                    // top-level Error folder, not under the dated one.
                    setLog(_Path + "\\Error\\Log.txt", Path.GetFileName(file), Error);
                    // _pendientes drops by one for each rejected file, and an attached
                    // ProcesXML_Error handler receives the new count. Starting from 10 with three
                    // rejected files, the handler is called with 9, 8 and 7.
                    _pendientes = _pendientes - 1;
                    if (ProcesXML_Error != null)
                    {
                        ProcesXML_Error(_pendientes);
                    }
                }
                // The result counts items that passed the first pass, not the second. A batch in
                // which every item failed signing still returns true, and a batch with nothing
                // validated returns false, because VerificadoCaratula stays false.
                return itemsValidados.Count > 0 || VerificadoCaratula;
            }
        }
    }
}
