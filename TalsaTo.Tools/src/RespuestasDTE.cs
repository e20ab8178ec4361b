using TalsaTo.SII.Controller;
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.DTE;
using TalsaTo.SII.Model.RespuestaDTE;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using TalsaTo.SII.Model.EnvioRecibos;
using TalsaTo.Tools.XMLTools;
using TalsaTo.Model;
using TalsaTo.WCF.Mail.Emision;
using System.Xml;
using System.Xml.Linq;
using StorageAccountWrapper;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Microsoft.WindowsAzure.Storage.Blob;

namespace TalsaTo.Tools
{
    /// <summary>
    /// Only TerminoProcesoRespuestaDTE needs an instance; every other method is static, and each
    /// method that touches storage builds its own StorageAccountWrapper rather than reusing one.
    /// </summary>
    public class RespuestasDTE
    {

        #region " Varibales Internas "
        StorageAccountWrapper.StorageAccountWrapperCustom wrapperEU;
        #endregion

        #region " Delegados "
        /// <summary>
        /// Every exception, and a missing blob, reaches the caller through the returned task, with
        /// no reply stored or sent.
        /// </summary>
        public static async Task GeneraRespuesta(string IDOperacionAcuse, string DescripcionOtro, string BlobName, string DocumentID, string PartitionKey, string Rowkey, string idEmpresa, int resultado, string Otro)
        {
            try
            {
                string id = idEmpresa;

                // The wrapper targets the WCFProcesoDTE table; the existence check and the read
                // below both use idEmpresa as the blob container name and BlobName as the path
                // inside it.
                StorageAccountWrapper.StorageAccountWrapper wrapper = ObtenerConexionAzure(StaticConfig.Tables.WCFProcesoDTE);
                // The check runs first so that a missing blob is reported as FileNotFoundException
                // instead of surfacing later as an empty read.
                bool ExisteBlob = await wrapper.ExistsBlob(BlobName, id);

                if (ExisteBlob)
                {
                    #region " Lectura de Blob y Preparacion de Envio "

                    #region " Preparacion de DTE "

                    string rutaArchivo = BlobName;

                    // LeerBlob opens its own wrapper and returns an empty string on any failure,
                    // in which case the XElement.Parse below throws and the exception reaches the
                    // caller.
                    string contenidoXml = await LeerBlob(id, rutaArchivo);
                    EnvioDTE envioDTE = null;
                    DTE dte = null;
                    TalsaTo.SII.Model.DTE.Documento documento = null;

                    // This tree is parsed from the text as stored, before ProcesarTextoDTE
                    // rewrites it, and is used only for its first and last child nodes, so the
                    // signature digest is read from the received text rather than from the
                    // namespace-patched copy.
                    XElement xmldoc = XElement.Parse(contenidoXml); 

                    // ProcesarTextoDTE adds the SiiDte namespace to a bare DTE root and strips
                    // zeros from IndServicio; it returns null if the text cannot be parsed, and
                    // that null then goes to verificaNodoRaizXML.
                    contenidoXml = await ProcesarTextoDTE(contenidoXml);

                    // The root type decides how an EnvioDTE is obtained; a root that is neither
                    // DTE nor EnvioDTE leaves envioDTE null.
                    StaticConfig.JobType tipoTx = DTETools.verificaNodoRaizXML(contenidoXml);

                    if (tipoTx == StaticConfig.JobType.DTE)
                    {
                        string result = "";
                        dte = DTETools.ConvertToDTE(contenidoXml, out result);
                        // A lone DTE is wrapped in a one-item EnvioDTE whose carátula copies the
                        // issuer and receiver RUTs from the DTE header. SetDTE.ID stays null, so
                        // GenerarRespuestaEnvio builds EnvioDTEID from the file name, e.g. a blob
                        // 'x/F100.xml' gives 'EnvDte-F100'.
                        envioDTE = new EnvioDTE();
                        envioDTE.SetDTE = new SetDTE();
                        envioDTE.SetDTE.Caratula = new EnvioDTESetDTECaratula();
                        envioDTE.SetDTE.Caratula.RutEmisor = dte.Documento.Encabezado.Emisor.RUTEmisor;
                        envioDTE.SetDTE.Caratula.RutReceptor = dte.Documento.Encabezado.Receptor.RUTRecep;
                        envioDTE.SetDTE.DTE = new List<DTE>();
                        envioDTE.SetDTE.DTE.Add(dte);
                    }
                    else if (tipoTx == StaticConfig.JobType.EnvioDTE)
                    {
                        envioDTE = DTETools.ConvertToEnvioDTE(contenidoXml);
                    }

                    // Only the last path segment names the reply: 'a/b/F100.xml' gives 'F100.xml',
                    // and the Replace below then gives code 'F100'.
                    string sNombreEnvio = Path.GetFileName(BlobName); 

                    XElement nodoSetDTE = (XElement)xmldoc.FirstNode;
                    // Both casts expect the root's first and last child nodes to be elements, with
                    // the last one taken as the Signature; a comment or text node in either
                    // position raises InvalidCastException, which reaches the caller.
                    XElement nodoSignature = (XElement)xmldoc.LastNode;

                    // The reply id is the current time in whole seconds since 1970 UTC; two
                    // replies created in the same second get the same id and, with it, the same
                    // blob path in GrabarRespuestaEnvio.
                    long IdRespuesta = ToUnixTime(DateTime.Now);
                    // Replace drops every '.xml' in the name, not only a trailing one, e.g.
                    // 'a.xml.xml' gives 'a'.
                    string sCodigoEnvio = sNombreEnvio.Replace(".xml", "");

                    nodoSetDTE = (XElement)xmldoc.FirstNode;
                    nodoSignature = (XElement)xmldoc.LastNode;

                    // Walks Signature, its first child, that child's last child and that one's
                    // last child, and takes the text. In the XML-DSig layout this is SignedInfo,
                    // its last Reference and that Reference's DigestValue, a Base64 string that
                    // GenerarRespuestaEnvio decodes into the reply's Digest.
                    string sDigestValue = ((XElement)((XElement)((XElement)nodoSignature.FirstNode).LastNode).LastNode).Value;

                    // Returns a reply whose Items[0] is a RecepcionEnvio with one RecepcionDTE
                    // entry per DTE; the code below overwrites its envelope state and glosa and
                    // every entry's state, so the RUT checks made while building it do not
                    // survive.
                    RespuestaDTE respuestaEnvio = await GenerarRespuestaEnvio(Rowkey, envioDTE, id, IdRespuesta, sNombreEnvio, sCodigoEnvio, sDigestValue);

                    // IDOperacionAcuse has to hold an integer, or Convert throws to the caller
                    // and no reply is made. Codes outside 0, 1, 2, 3, 90, 91 and 99 leave the
                    // glosa empty and the state at Item0.
                    int NroDetalle = Convert.ToInt32(IDOperacionAcuse);
                    // Detalle is reused: first for the envelope glosa, then, inside the loop
                    // below, for each document glosa.
                    string Detalle = "";
                    RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv envioEstadoRecepEnv = RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv.Item0;
                    // Example: IDOperacionAcuse '99' with DescripcionOtro 'sin folio' gives the
                    // glosa 'Envío Rechazado - sin folio' and state Item99.
                    switch (NroDetalle)
                    {
                        case 0:
                            Detalle = "Envío Recibido Conforme";
                            envioEstadoRecepEnv = RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv.Item0;
                            break;
                        case 1:
                            Detalle = "Envío Rechazado - Error de Schema";
                            envioEstadoRecepEnv = RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv.Item1;
                            break;
                        case 2:
                            Detalle = "Envío Rechazado - Error de Firma";
                            envioEstadoRecepEnv = RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv.Item2;
                            break;
                        case 3:
                            Detalle = "Envío Rechazado - RUT Receptor No Corresponde";
                            envioEstadoRecepEnv = RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv.Item3;
                            break;
                        case 90:
                            Detalle = "Envío Rechazado - Archivo Repetido";
                            envioEstadoRecepEnv = RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv.Item90;
                            break;
                        case 91:
                            Detalle = "Envío Rechazado - Archivo Ilegible";
                            envioEstadoRecepEnv = RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv.Item91;
                            break;
                        case 99:
                            Detalle = "Envío Rechazado - " + DescripcionOtro;
                            envioEstadoRecepEnv = RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv.Item99;
                            break;
                    }

                    RespuestaDTEResultadoRecepcionEnvio recepcionEnvio = null;
                    RespuestaDTEResultadoResultadoDTE resultadoDTE = null;
                    // GenerarRespuestaEnvio always places a RecepcionEnvio at Items[0], so for
                    // replies built above the first branch is the one taken.
                    if (respuestaEnvio.Resultado.Items[0] is RespuestaDTEResultadoRecepcionEnvio)
                    {
                        recepcionEnvio = (RespuestaDTEResultadoRecepcionEnvio)respuestaEnvio.Resultado.Items[0];
                    }
                    else if (respuestaEnvio.Resultado.Items[0] is RespuestaDTEResultadoResultadoDTE)
                    {
                        resultadoDTE = (RespuestaDTEResultadoResultadoDTE)respuestaEnvio.Resultado.Items[0];
                    }

                    // These assignments replace the 'ENVIO RECIBIDO CONFORME' glosa and Item0
                    // state set when the reply was built.
                    recepcionEnvio.RecepEnvGlosa = Detalle;
                    recepcionEnvio.EstadoRecepEnv = envioEstadoRecepEnv;

                    // Detalle de recepción
                    RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE recepcionDTEEstadoRecepDTE = RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item0;
                    // Every document entry gets the same state and glosa, chosen by resultado. A
                    // resultado outside 0–4 and 99 matches no case, so each entry keeps state
                    // Item0 and takes the envelope glosa still held in Detalle; e.g. resultado 7
                    // with IDOperacionAcuse '0' gives 'Envío Recibido Conforme'. Code 99 maps to
                    // Item5 and appends Otro to its glosa.
                    for (int i = 0; i < recepcionEnvio.RecepcionDTE.Count(); i++)
                    {

                        switch (resultado)
                        {
                            case 0:
                                Detalle = "DTE Recibido OK";
                                recepcionDTEEstadoRecepDTE = RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item0;
                                break;
                            case 1:
                                Detalle = "DTE No Recibido - Error de Firma";
                                recepcionDTEEstadoRecepDTE = RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item1;
                                break;
                            case 2:
                                Detalle = "DTE No Recibido - Error en RUT Emisor";
                                recepcionDTEEstadoRecepDTE = RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item2;
                                break;
                            case 3:
                                Detalle = "DTE No Recibido - Error en RUT Receptor";
                                recepcionDTEEstadoRecepDTE = RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item3;
                                break;
                            case 4:
                                Detalle = "DTE No Recibido - DTE Repetido";
                                recepcionDTEEstadoRecepDTE = RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item4;
                                break;
                            case 99:
                                Detalle = "DTE No Recibido - " + Otro;
                                recepcionDTEEstadoRecepDTE = RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item5;
                                break;
                        }

                        // Overwrites the Item0 or Item3 state that GenerarRespuestaEnvio chose
                        // from the receiver RUT comparison.
                        recepcionEnvio.RecepcionDTE[i].EstadoRecepDTE = recepcionDTEEstadoRecepDTE;
                        recepcionEnvio.RecepcionDTE[i].RecepDTEGlosa = Detalle;
                    }

                    // Signing, storing, flagging the table rows and mailing happen in
                    // GrabarRespuestaEnvio, called with enviarCorreo true and keyed by DocumentID
                    // and Rowkey.
                    await Task.Factory.StartNew(() => { GrabarRespuestaEnvio(respuestaEnvio, envioDTE, DocumentID, Rowkey, true); });

                    // Waits one second before the call completes.
                    await Task.Delay(1000);

                    #endregion
                    #endregion
                }
                else
                {
                    // A missing blob ends the call here, before anything is built or stored.
                    throw new FileNotFoundException("No existe el blob " + BlobName, BlobName);
                }

            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so every failure above reaches the
                // caller unchanged.
                throw;
            }
        }

        /// <summary>
        /// Builds the envelope reception reply for envioDTE. sRutEmpresa only seeds RutResponde,
        /// which the carátula RUT rule below replaces. Per-document entries start as Item0 or Item3
        /// depending on whether each DTE's receiver matches the responder RUT. The method has no
        /// await, so it runs synchronously and hands back a finished task.
        /// </summary>
        public static async Task<RespuestaDTE> GenerarRespuestaEnvio(string idResultado, EnvioDTE envioDTE, string sRutEmpresa, long IdRespuesta, string sNombreArchivoRecibido, string sCodigoEnvio, string sDigestValue)
        {
            // Creación del objeto Respuesta Envío
            RespuestaDTE respuestaEnvio = new RespuestaDTE();
            respuestaEnvio.Resultado = new RespuestaDTEResultado();
            respuestaEnvio.Resultado.ID = "RespuestaEnvioDTE";

            respuestaEnvio.Resultado.Caratula = new RespuestaDTEResultadoCaratula();
            respuestaEnvio.Resultado.Caratula.RutResponde = sRutEmpresa;
            respuestaEnvio.Resultado.Caratula.IdRespuesta = IdRespuesta.ToString();

            // Initial count; both NroDetalles and NroDTE are reset at the end to the number of
            // RecepcionDTE entries.
            respuestaEnvio.Resultado.Caratula.NroDetalles = "0";
            // FchRecep below reuses this timestamp, so the reception date and the carátula signing
            // time are the same local moment.
            respuestaEnvio.Resultado.Caratula.TmstFirmaResp = DateTime.Now;

            RespuestaDTEResultadoRecepcionEnvio respuestaDTEResultadoRecepcion = new RespuestaDTEResultadoRecepcionEnvio();
            object[] MatrizItemsRespuesta = new object[1];
            MatrizItemsRespuesta[0] = respuestaDTEResultadoRecepcion;
            respuestaEnvio.Resultado.Items = MatrizItemsRespuesta;

            respuestaDTEResultadoRecepcion.NmbEnvio = sNombreArchivoRecibido;

            respuestaDTEResultadoRecepcion.FchRecep = respuestaEnvio.Resultado.Caratula.TmstFirmaResp;
            // CodEnvio is the same string as IdRespuesta, the seconds value the caller passed.
            respuestaDTEResultadoRecepcion.CodEnvio = respuestaEnvio.Resultado.Caratula.IdRespuesta;

            // A missing ID or the generic 'SetDoc' is replaced by a name built from the received
            // file, e.g. code 'F100' gives 'EnvDte-F100'; any other ID from the sender is echoed
            // back.
            if (envioDTE.SetDTE.ID == null || envioDTE.SetDTE.ID == "SetDoc")
            {
                respuestaDTEResultadoRecepcion.EnvioDTEID = "EnvDte-" + sCodigoEnvio;
            }
            else
            {
                respuestaDTEResultadoRecepcion.EnvioDTEID = envioDTE.SetDTE.ID;
            }

            // Envío OK
            respuestaDTEResultadoRecepcion.EstadoRecepEnv = RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv.Item0;
            // Default envelope glosa; GeneraRespuesta overwrites it with the text chosen by
            // IDOperacionAcuse.
            respuestaDTEResultadoRecepcion.RecepEnvGlosa = "ENVIO RECIBIDO CONFORME";
            respuestaDTEResultadoRecepcion.NroDTE = "1";

            List<RespuestaDTEResultadoRecepcionEnvioRecepcionDTE> ListaRespuestaEnvioDTE = new List<RespuestaDTEResultadoRecepcionEnvioRecepcionDTE>();

            // Compared with the carátula receptor below to decide where the responder RUT comes
            // from.
            string RutSII = "60803000-K";

            RespuestaDTEResultadoRecepcionEnvioRecepcionDTE ItemRespuestaEnvioDTE;
            try
            {

                byte[] MatrizDigest = null;

                // A null digest leaves Digest unset; text that is not valid Base64 throws
                // FormatException into the catch below before any document entry is built.
                if (sDigestValue != null)
                {
                    MatrizDigest = Convert.FromBase64String(sDigestValue);
                    respuestaDTEResultadoRecepcion.Digest = MatrizDigest;
                }

                // The reply is addressed back to the issuer of the received set.
                respuestaEnvio.Resultado.Caratula.RutRecibe = envioDTE.SetDTE.Caratula.RutEmisor;
                respuestaDTEResultadoRecepcion.RutEmisor = envioDTE.SetDTE.Caratula.RutEmisor;

                // When the carátula receptor equals RutSII, the responder is taken from the first
                // DTE's receiver instead; otherwise the carátula receptor answers. The same RUT is
                // written to the carátula and the reception block.
                if (envioDTE.SetDTE.Caratula.RutReceptor == RutSII)
                {
                    respuestaEnvio.Resultado.Caratula.RutResponde = envioDTE.SetDTE.DTE[0].Documento.Encabezado.Receptor.RUTRecep;
                    respuestaDTEResultadoRecepcion.RutReceptor = envioDTE.SetDTE.DTE[0].Documento.Encabezado.Receptor.RUTRecep;
                }
                else
                {
                    respuestaEnvio.Resultado.Caratula.RutResponde = envioDTE.SetDTE.Caratula.RutReceptor;
                    respuestaDTEResultadoRecepcion.RutReceptor = envioDTE.SetDTE.Caratula.RutReceptor;
                }

                // Validar cada uno de los DTE que vienen en el envío
                foreach (TalsaTo.SII.Model.DTE.DTE ItemDTE in envioDTE.SetDTE.DTE)
                {
                    ItemRespuestaEnvioDTE = new RespuestaDTEResultadoRecepcionEnvioRecepcionDTE();

                    ItemRespuestaEnvioDTE.TipoDTE = (TalsaTo.SII.Model.DTE.DTEType)Convert.ToInt32(ItemDTE.Documento.Encabezado.IdDoc.TipoDTE);
                    ItemRespuestaEnvioDTE.Folio = ItemDTE.Documento.Encabezado.IdDoc.Folio;
                    ItemRespuestaEnvioDTE.FchEmis = ItemRespuestaEnvioDTE.FchEmis = Convert.ToDateTime(ItemDTE.Documento.Encabezado.IdDoc.FchEmis);
                    ItemRespuestaEnvioDTE.RUTEmisor = ItemDTE.Documento.Encabezado.Emisor.RUTEmisor;
                    ItemRespuestaEnvioDTE.RUTRecep = ItemDTE.Documento.Encabezado.Receptor.RUTRecep;
                    ItemRespuestaEnvioDTE.MntTotal = ItemDTE.Documento.Encabezado.Totales.MntTotal;

                    // Plain string equality, so the receiver RUT must match the responder RUT
                    // character for character, including dash and check-digit case; a match gives
                    // Item0, anything else Item3 with the RUT error glosa.
                    if (ItemRespuestaEnvioDTE.RUTRecep == respuestaEnvio.Resultado.Caratula.RutResponde) // Si RUT Receptor es igual al de la carátula
                    {
                        ItemRespuestaEnvioDTE.EstadoRecepDTE = RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item0;
                        ItemRespuestaEnvioDTE.RecepDTEGlosa = "El DTE se ha recepcionado correctamente.";
                    }
                    else
                    {
                        ItemRespuestaEnvioDTE.EstadoRecepDTE = RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item3;
                        ItemRespuestaEnvioDTE.RecepDTEGlosa = "DTE No Recibido - Error en RUT Receptor";
                    }
                    ListaRespuestaEnvioDTE.Add(ItemRespuestaEnvioDTE);
                }

                // Entries keep the order of the DTEs in the set.
                respuestaDTEResultadoRecepcion.RecepcionDTE = ListaRespuestaEnvioDTE.ToArray();

            }
            catch (Exception ex)
            {
                // The exception's message is kept only in this local and is not rethrown.
                string sMensaje = ex.Message;
            }

            // Both counts follow the entries actually built, e.g. a set of three DTEs gives '3'
            // for NroDetalles and NroDTE.
            respuestaEnvio.Resultado.Caratula.NroDetalles = respuestaDTEResultadoRecepcion.RecepcionDTE.Count().ToString();
            respuestaDTEResultadoRecepcion.NroDTE = respuestaDTEResultadoRecepcion.RecepcionDTE.Count().ToString();

            return respuestaEnvio;

        }

        /// <summary>
        /// Builds the per-document result reply: Items holds one ResultadoDTE per DTE instead of a
        /// RecepcionEnvio. It uses the same 'RespuestaEnvioDTE' ID and RutSII rule as
        /// GenerarRespuestaEnvio, but acceptance is decided against sRutEmpresa, not against the
        /// RutResponde chosen here. No await, so it completes synchronously.
        /// </summary>
        public static async Task<RespuestaDTE> GenerarRespuestaDocumentos(EnvioDTE envioDTE, string sRutEmpresa, long IdRespuesta, string sCodigoEnvio)
        {

            // Creación del objeto Respuesta Envío
            RespuestaDTE respuestaDocumentos = new RespuestaDTE();
            respuestaDocumentos.Resultado = new RespuestaDTEResultado();
            respuestaDocumentos.Resultado.ID = "RespuestaEnvioDTE";

            respuestaDocumentos.Resultado.Caratula = new RespuestaDTEResultadoCaratula();
            respuestaDocumentos.Resultado.Caratula.RutResponde = sRutEmpresa;
            respuestaDocumentos.Resultado.Caratula.IdRespuesta = IdRespuesta.ToString();

            // Initial value; replaced by the DTE count once all items are built.
            respuestaDocumentos.Resultado.Caratula.NroDetalles = "1";
            respuestaDocumentos.Resultado.Caratula.TmstFirmaResp = DateTime.Now;

            List<RespuestaDTEResultadoResultadoDTE> ListaRespuestaDocumentosDTE = new List<RespuestaDTEResultadoResultadoDTE>();

            string RutSII = "60803000-K";

            RespuestaDTEResultadoResultadoDTE ItemRespuestaDocumentoDTE;
            try
            {

                respuestaDocumentos.Resultado.Caratula.RutRecibe = envioDTE.SetDTE.Caratula.RutEmisor;

                if (envioDTE.SetDTE.Caratula.RutReceptor == RutSII)
                {
                    respuestaDocumentos.Resultado.Caratula.RutResponde = envioDTE.SetDTE.DTE[0].Documento.Encabezado.Receptor.RUTRecep;
                }
                else
                {
                    respuestaDocumentos.Resultado.Caratula.RutResponde = envioDTE.SetDTE.Caratula.RutReceptor;
                }

                // Validar cada uno de los DTE que vienen en el envío
                foreach (TalsaTo.SII.Model.DTE.DTE ItemDTE in envioDTE.SetDTE.DTE)
                {
                    ItemRespuestaDocumentoDTE = new RespuestaDTEResultadoResultadoDTE();

                    // Only types Item33, Item61 and Item56 are copied; any other type leaves
                    // TipoDTE as a new ResultadoDTE holds it.
                    if (ItemDTE.Documento.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.DTEType.Item33)
                    {
                        ItemRespuestaDocumentoDTE.TipoDTE = TalsaTo.SII.Model.DTE.DTEType.Item33;
                    }
                    else if (ItemDTE.Documento.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.DTEType.Item61)
                    {
                        ItemRespuestaDocumentoDTE.TipoDTE = TalsaTo.SII.Model.DTE.DTEType.Item61;
                    }
                    else if (ItemDTE.Documento.Encabezado.IdDoc.TipoDTE == TalsaTo.SII.Model.DTE.DTEType.Item56)
                    {
                        ItemRespuestaDocumentoDTE.TipoDTE = TalsaTo.SII.Model.DTE.DTEType.Item56;
                    }

                    ItemRespuestaDocumentoDTE.Folio = ItemDTE.Documento.Encabezado.IdDoc.Folio;
                    ItemRespuestaDocumentoDTE.FchEmis = Convert.ToDateTime(ItemDTE.Documento.Encabezado.IdDoc.FchEmis);
                    ItemRespuestaDocumentoDTE.RUTEmisor = ItemDTE.Documento.Encabezado.Emisor.RUTEmisor;
                    ItemRespuestaDocumentoDTE.RUTRecep = ItemDTE.Documento.Encabezado.Receptor.RUTRecep;
                    ItemRespuestaDocumentoDTE.MntTotal = ItemDTE.Documento.Encabezado.Totales.MntTotal;
                    // Each result points back to this reply through its IdRespuesta string.
                    ItemRespuestaDocumentoDTE.CodEnvio = respuestaDocumentos.Resultado.Caratula.IdRespuesta;

                    // Accepted with Item0, 'ACEPTADO OK' and CodRchDsc '-1' only when the receiver
                    // RUT equals sRutEmpresa exactly; otherwise rejected with Item2, 'RECHAZADO'
                    // and '-2'. The comparison uses the parameter, not the carátula value.
                    if (ItemRespuestaDocumentoDTE.RUTRecep == sRutEmpresa) // Si RUT Receptor es igual al de la carátula
                    {
                        ItemRespuestaDocumentoDTE.EstadoDTE = RespuestaDTEResultadoResultadoDTEEstadoDTE.Item0;
                        ItemRespuestaDocumentoDTE.EstadoDTEGlosa = "ACEPTADO OK";
                        ItemRespuestaDocumentoDTE.CodRchDsc = "-1";
                    }
                    else
                    {
                        ItemRespuestaDocumentoDTE.EstadoDTE = RespuestaDTEResultadoResultadoDTEEstadoDTE.Item2;
                        ItemRespuestaDocumentoDTE.EstadoDTEGlosa = "RECHAZADO";
                        ItemRespuestaDocumentoDTE.CodRchDsc = "-2";
                    }

                    ListaRespuestaDocumentosDTE.Add(ItemRespuestaDocumentoDTE);
                }

                respuestaDocumentos.Resultado.Items = ListaRespuestaDocumentosDTE.ToArray();
                // Equals the item count when the loop finishes; if it fails part-way, Items stays
                // unset and the count stays '1'.
                respuestaDocumentos.Resultado.Caratula.NroDetalles = envioDTE.SetDTE.DTE.Count().ToString();
            }
            catch (Exception ex)
            {
                // The message is kept only in this local; the partly built reply is returned.
                string sMensaje = ex.Message;
            }

            return respuestaDocumentos;
        }

        /// <summary>
        /// Builds a receipt set with one ReciboDefType per DTE, all carrying the responder RUT
        /// chosen here as signer, the same Recinto and the fixed declaration text. Type mapping and
        /// the RutSII rule match GenerarRespuestaDocumentos. No await, so it completes
        /// synchronously.
        /// </summary>
        public static async Task<TalsaTo.SII.Model.EnvioRecibos.EnvioRecibos> GenerarEnvioRecibos(EnvioDTE envioDTE, string sRutEmpresa, string Recinto)
        {

            // Creación del objeto Envío de Recibos
            TalsaTo.SII.Model.EnvioRecibos.EnvioRecibos envioRecibos = new TalsaTo.SII.Model.EnvioRecibos.EnvioRecibos();
            envioRecibos.SetRecibos = new TalsaTo.SII.Model.EnvioRecibos.EnvioRecibosSetRecibos();
            envioRecibos.SetRecibos.ID = "SetRecibos";
            envioRecibos.SetRecibos.Caratula = new TalsaTo.SII.Model.EnvioRecibos.EnvioRecibosSetRecibosCaratula();
            envioRecibos.SetRecibos.Caratula.RutResponde = sRutEmpresa;

            // Kind Unspecified makes XmlSerializer write the time with no zone offset or 'Z';
            // GrabarEnvioRecibos also keys the blob path on this value.
            envioRecibos.SetRecibos.Caratula.TmstFirmaEnv = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

            TalsaTo.SII.Model.EnvioRecibos.ReciboDefType ItemRecibo = new ReciboDefType();
            List<ReciboDefType> ListaRecibos = new List<ReciboDefType>();

            string RutSII = "60803000-K";

            try
            {

                envioRecibos.SetRecibos.Caratula.RutRecibe = envioDTE.SetDTE.Caratula.RutEmisor;

                if (envioDTE.SetDTE.Caratula.RutReceptor == RutSII)
                {
                    envioRecibos.SetRecibos.Caratula.RutResponde = envioDTE.SetDTE.DTE[0].Documento.Encabezado.Receptor.RUTRecep;
                }
                else
                {
                    envioRecibos.SetRecibos.Caratula.RutResponde = envioDTE.SetDTE.Caratula.RutReceptor;
                }

                // Validar cada uno de los DTE que vienen en el envío
                foreach (TalsaTo.SII.Model.DTE.DTE ItemDTE in envioDTE.SetDTE.DTE)
                {
                    ItemRecibo = new ReciboDefType();
                    ItemRecibo.DocumentoRecibo = new ReciboDefTypeDocumentoRecibo();

                    // Same three-type mapping as GenerarRespuestaDocumentos, but into the
                    // EnvioRecibos DocType enum; other types leave TipoDoc unset.
                    if (ItemDTE.Documento.Encabezado.IdDoc.TipoDTE.Equals(TalsaTo.SII.Model.DTE.DTEType.Item33))
                    {
                        ItemRecibo.DocumentoRecibo.TipoDoc = TalsaTo.SII.Model.EnvioRecibos.DocType.Item33;
                    }
                    else if (ItemDTE.Documento.Encabezado.IdDoc.TipoDTE.Equals(TalsaTo.SII.Model.DTE.DTEType.Item61))
                    {
                        ItemRecibo.DocumentoRecibo.TipoDoc = TalsaTo.SII.Model.EnvioRecibos.DocType.Item61;
                    }
                    else if (ItemDTE.Documento.Encabezado.IdDoc.TipoDTE.Equals(TalsaTo.SII.Model.DTE.DTEType.Item56))
                    {
                        ItemRecibo.DocumentoRecibo.TipoDoc = TalsaTo.SII.Model.EnvioRecibos.DocType.Item56;
                    }

                    ItemRecibo.DocumentoRecibo.Folio = ItemDTE.Documento.Encabezado.IdDoc.Folio;
                    ItemRecibo.DocumentoRecibo.FchEmis = Convert.ToDateTime(ItemDTE.Documento.Encabezado.IdDoc.FchEmis);
                    ItemRecibo.DocumentoRecibo.RUTEmisor = ItemDTE.Documento.Encabezado.Emisor.RUTEmisor;
                    ItemRecibo.DocumentoRecibo.RUTRecep = ItemDTE.Documento.Encabezado.Receptor.RUTRecep;
                    ItemRecibo.DocumentoRecibo.MntTotal = ItemDTE.Documento.Encabezado.Totales.MntTotal;
                    // Receipt ID is 'DR-' plus the folio, e.g. folio '125' gives 'DR-125'.
                    ItemRecibo.DocumentoRecibo.ID = "DR-" + ItemRecibo.DocumentoRecibo.Folio;
                    // RutResponde was settled above the loop, so every receipt names the same
                    // signer RUT.
                    ItemRecibo.DocumentoRecibo.RutFirma = envioRecibos.SetRecibos.Caratula.RutResponde;
                    ItemRecibo.DocumentoRecibo.TmstFirmaRecibo = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
                    // A substring from 0 over the full length returns the whole Recinto text.
                    ItemRecibo.DocumentoRecibo.Recinto = Recinto.Substring(0, Recinto.Length);
                    ItemRecibo.DocumentoRecibo.Declaracion = "El acuse de recibo que se declara en este acto, de acuerdo a lo dispuesto en la letra b) del Art. 4, y la letra c) del Art. 5 de la Ley 19.983, acredita que la entrega de mercaderias o servicio(s) prestado(s) ha(n) sido recibido(s).";

                    ListaRecibos.Add(ItemRecibo);

                }

                envioRecibos.SetRecibos.Recibo = ListaRecibos.ToArray();

            }
            catch (Exception ex)
            {
                // The message is kept only in this local and the partly built set is returned.
                string sMensaje = ex.Message;
            }

            return envioRecibos;
        }

        /// <summary>
        /// Looks up the X509 certificate registered for RutEmpresa and signs the reply with
        /// DTETools.Firmar. Returns the signed object only on success, and null when no certificate
        /// is found or when lookup or signing throws.
        /// </summary>
        public static async Task<RespuestaDTE> FirmarRespuestaEnvio(RespuestaDTE respuestaEnvio, string RutEmpresa)
        {
            try
            {
                X509Certificate2 certificado = await SGO_DTE.getCertificado(RutEmpresa);

                if (certificado != null)
                {
                    respuestaEnvio = await DTETools.Firmar(respuestaEnvio, certificado);
                    return respuestaEnvio;
                }

            }
            catch (Exception ex)
            {
                string sMensaje = ex.Message;
            }

            return null;
        }

        /// <summary>
        /// Same steps as FirmarRespuestaEnvio for the per-document reply: null when no certificate
        /// is found or on any exception.
        /// </summary>
        public static async Task<RespuestaDTE> FirmarRespuestaDocumentos(RespuestaDTE respuestaDocumentos, string RutEmpresa)
        {
            try
            {
                X509Certificate2 certificado = await SGO_DTE.getCertificado(RutEmpresa);

                if (certificado != null)
                {
                    respuestaDocumentos = await DTETools.Firmar(respuestaDocumentos, certificado);
                    return respuestaDocumentos;
                }

            }
            catch (Exception ex)
            {
                string sMensaje = ex.Message;
            }

            return null;
        }

        /// <summary>
        /// Same steps for a receipt set, signed with the certificate of RutEmpresa; null when no
        /// certificate is found or on any exception.
        /// </summary>
        public static async Task<TalsaTo.SII.Model.EnvioRecibos.EnvioRecibos> FirmarEnvioRecibos(TalsaTo.SII.Model.EnvioRecibos.EnvioRecibos envioRecibos, string RutEmpresa)
        {
            try
            {
                X509Certificate2 certificado = await SGO_DTE.getCertificado(RutEmpresa);

                if (certificado != null)
                {
                    envioRecibos = await DTETools.Firmar(envioRecibos, certificado);
                    return envioRecibos;
                }

            }
            catch (Exception ex)
            {
                string sMensaje = ex.Message;
            }

            return null;
        }

        public static async Task<bool> CrearEsquemaWCFMailEmision()
        {
            // Two connection strings are built for the same account, one with each key, and both
            // go to the wrapper.
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);

            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);

            // Points at the WCFMailEmision table with no blob container.
            StorageAccountWrapper.StorageAccountWrapper wrpRespuestasDTE = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, null, StaticConfig.Tables.WCFMailEmision.ToString());

            // Both keys are fresh GUIDs, so each call adds a new row; every other argument is a
            // fixed value.
            Table_WCFMailEmisionModel EntidadEmision = new Table_WCFMailEmisionModel(
                                    Guid.NewGuid().ToString(), Guid.NewGuid().ToString(),
                                    "11111111-1", "11111111-1", DateTime.Now, DateTime.Now, DateTime.Now, DateTime.Now,
                                    true, "-", true, "-", "-", "-",
                                    true, "-", "-", "-", true, "-", "-", "-", true, "-", "-");
            // Returns true once UploadTable returns; an exception from it reaches the caller.
            wrpRespuestasDTE.UploadTable(EntidadEmision, StaticConfig.Tables.WCFMailEmision.ToString());
            return true;
        }

        /// <summary>
        /// Signs, validates, stores and optionally mails a reception reply, and flags the matching
        /// WCFRespuestaDTE row. Returns false when the signed XML fails the schema check or no
        /// reply row is found, and true once the blob, reply row and mail row are updated. A reply
        /// row already flagged EstadoRecepcionEnvio turns mailing off, so a repeated call does not
        /// send the reply twice.
        /// </summary>
        public static async Task<bool> GrabarRespuestaEnvio(RespuestaDTE respuestaEnvio, EnvioDTE envioDTE, string documentID, string RowKey, bool enviarCorreo)
        {

            bool lResultado = false;

            #region " Variables de Bloque "

            bool Validacion = false;
            string Salida = "";

            #endregion

            // Firmar respuesta de envío
            respuestaEnvio.Signature = null;
            // The carátula's responder RUT selects the signing certificate.
            respuestaEnvio = await FirmarRespuestaEnvio(respuestaEnvio, respuestaEnvio.Resultado.Caratula.RutResponde);

            string ContenidoXml = DTETools.ConvertToString(respuestaEnvio, false);

            // A failing schema check skips all storage and mail, and the method returns false.
            Validacion = DTETools.IsValidRespuestaDTE(ContenidoXml, false, out Salida);

            if (Validacion)
            {

                // Passed as the table name to the reply-row lookups and update.
                string containerName = "WCFRespuestaDTE";

                #region " Grabación en Datos del Blob "

                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);

                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);

                // The blob container is the responder RUT in lower case, since Azure container
                // names must be lower-case.
                StorageAccountWrapper.StorageAccountWrapper wrpRespuestasDTE = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, respuestaEnvio.Resultado.Caratula.RutResponde.ToLower(), null, StaticConfig.Tables.WCFProcesoDTE.ToString());

                DateTime fechaEmision = DateTime.Now;

                // Path is ENVIADOS/year/month/day/RECEPENVIO/id/ with unpadded month and day, e.g.
                // id 1700 on day 5 of month 3 ends in '/3/5/RECEPENVIO/1700/RECEPENVIO_1700.xml'.
                string pathBlob = string.Format("{0}/{1}/{2}/{3}/{4}/{5}/", "ENVIADOS", fechaEmision.Year.ToString(), fechaEmision.Month.ToString(), fechaEmision.Day.ToString(), "RECEPENVIO", respuestaEnvio.Resultado.Caratula.IdRespuesta);
                string blobName = string.Format("{0}RECEPENVIO_{1}.xml", pathBlob, respuestaEnvio.Resultado.Caratula.IdRespuesta);

                var blob = await wrpRespuestasDTE.UploadBlob(blobName, ContenidoXml, respuestaEnvio.Resultado.Caratula.RutResponde.ToLower(), "text/xml; encoding='ISO-8859-1'");

                // Actualizar Tabla
                Table_WCFRespuestaDTEModel EntidadRespuesta = wrpRespuestasDTE.GetEntitieWCFRespuestaDTE_by_Rowkey(RowKey, documentID, respuestaEnvio.Resultado.Caratula.RutResponde, containerName);

                // Three lookups in order: by RowKey and documentID; then by RowKey with the
                // 'E'+issuer-RUT text in documentID swapped for 'R'+issuer-RUT; then by documentID
                // alone. E.g. issuer '12345678-9' turns 'E123456789ENVIODTE7' into
                // 'R123456789ENVIODTE7'. Replace swaps every occurrence.
                if (EntidadRespuesta == null)
                {
                    string id = documentID.Replace("E" + respuestaEnvio.Resultado.Caratula.RutRecibe.Replace("-", ""), "R" + respuestaEnvio.Resultado.Caratula.RutRecibe.Replace("-", ""));
                    EntidadRespuesta = wrpRespuestasDTE.GetEntitieWCFRespuestaDTE_by_Rowkey(RowKey, id, respuestaEnvio.Resultado.Caratula.RutResponde, containerName);
                    if (EntidadRespuesta == null)
                    {
                        EntidadRespuesta = wrpRespuestasDTE.GetEntitieWCFRespuestaDTE_by_DocumentID(documentID, respuestaEnvio.Resultado.Caratula.RutResponde, containerName);
                    }
                }

                // A found row with EstadoRecepcionEnvio unset is flagged and saved; an already-set
                // flag leaves the row and turns mailing off. No row returns false, with the blob
                // already uploaded.
                if (EntidadRespuesta != null)
                    if (EntidadRespuesta.EstadoRecepcionEnvio == false)
                    {
                        EntidadRespuesta.EstadoRecepcionEnvio = true;
                        wrpRespuestasDTE.UpdateEntitieWCFRespuestaDTE(EntidadRespuesta, containerName);
                    }
                    else
                        enviarCorreo = false;
                  else
                    return false;

                // The mail row sits in the fixed partition "talsato-cl". If it is not found under
                // the given RowKey, the RowKey of the reply row is tried instead.
                Table_WCFMailEmisionModel EntidadEmision = wrpRespuestasDTE.GetEntitieWCFMailEmision_by_PartitionKey_Rowkey("talsato-cl", RowKey, StaticConfig.Tables.WCFMailEmision.ToString());

                if (EntidadEmision == null)
                    EntidadEmision = wrpRespuestasDTE.GetEntitieWCFMailEmision_by_PartitionKey_Rowkey("talsato-cl", EntidadRespuesta.RowKey, StaticConfig.Tables.WCFMailEmision.ToString());

                // Records on the mail row where the reception reply was stored.
                EntidadEmision.PathBlobRecepcionEnvio = blobName;
                wrpRespuestasDTE.UpdateTable(EntidadEmision, StaticConfig.Tables.WCFMailEmision.ToString());

                // The result is settled here, before mailing; an exception from the mail step
                // reaches the caller instead of changing it.
                lResultado = true;

                #endregion

                if (enviarCorreo)
                {
                    #region " Envío por Correo "

                    // The mail component gets the received set and, when RowKey is non-empty, the
                    // row key; the signed XML is passed as a one-element array with an empty
                    // second argument.
                    SendMailRecepcionEnvio sendMailRecepcionEnvioDTE = new SendMailRecepcionEnvio();
                    sendMailRecepcionEnvioDTE.EnvioDTE = envioDTE;

                    if (RowKey != "") sendMailRecepcionEnvioDTE.RowKey = RowKey;

                    string[] aRespuestaEnvio = { ContenidoXml };
                    sendMailRecepcionEnvioDTE.uploadXML(aRespuestaEnvio, "");

                    Trace.TraceInformation("###### Respuesta Enviada por Email ######");

                    #endregion
                }
                else
                {
                    // Logged when the reply row was already flagged, or when the caller passed
                    // enviarCorreo false.
                    Trace.TraceInformation("###### Respuesta \"NO\" enviada por Email ######");
                }

            }
            else
            {
            }

            return lResultado;
        }

        /// <summary>
        /// Same sign, validate, store and mail sequence for the per-document reply, under a
        /// RESPDOCENVIO path. The reply row is read directly by PartitionKey and RowKey and marked
        /// EstadoRespuestaEnvio; the mail row is found by RowKey in the fixed partition with no
        /// fallback. Mailing depends only on enviarCorreo.
        /// </summary>
        public static async Task<bool> GrabarRespuestaDocumentos(RespuestaDTE respuestaDocumentos, EnvioDTE envioDTE, string PartitionKey, string RowKey, bool enviarCorreo)
        {
            bool lResultado = false;

            #region " Variables de Bloque "

            bool Validacion = false;
            string Salida = "";

            #endregion

            // Firmar respuesta de documentos
            respuestaDocumentos.Signature = null;
            // The responder RUT of the reply selects the signing certificate.
            respuestaDocumentos = await FirmarRespuestaDocumentos(respuestaDocumentos, respuestaDocumentos.Resultado.Caratula.RutResponde);

            string ContenidoXml = DTETools.ConvertToString(respuestaDocumentos, false);

            // Only a reply that passes the schema check is stored or mailed; otherwise false is
            // returned.
            Validacion = DTETools.IsValidRespuestaDTE(ContenidoXml, false, out Salida);

            if (Validacion)
            {
                #region " Grabación en Datos del Blob "

                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);

                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);

                string containerName = "WCFRespuestaDTE";
                StorageAccountWrapper.StorageAccountWrapper wrpRespuestasDTE = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, respuestaDocumentos.Resultado.Caratula.RutResponde.ToLower(), null, StaticConfig.Tables.WCFProcesoDTE.ToString());

                DateTime fechaEmision = DateTime.Now;

                // Same dated layout as the reception reply, with RESPDOCENVIO in place of
                // RECEPENVIO.
                string pathBlob = string.Format("{0}/{1}/{2}/{3}/{4}/{5}/", "ENVIADOS", fechaEmision.Year.ToString(), fechaEmision.Month.ToString(), fechaEmision.Day.ToString(), "RESPDOCENVIO", respuestaDocumentos.Resultado.Caratula.IdRespuesta);
                string blobName = string.Format("{0}RESPDOCENVIO_{1}.xml", pathBlob, respuestaDocumentos.Resultado.Caratula.IdRespuesta);

                var blob = await wrpRespuestasDTE.UploadBlob(blobName, ContenidoXml, respuestaDocumentos.Resultado.Caratula.RutResponde.ToLower(), "text/xml; encoding='ISO-8859-1'");

                // Actualizar Tabla
                Table_WCFRespuestaDTEModel EntidadRespuesta = wrpRespuestasDTE.GetEntitieWCFRespuestaDTE_by_PartitionKey_Rowkey(PartitionKey, RowKey, containerName);

                // Flags the per-document reply as done on the row named by PartitionKey and
                // RowKey.
                EntidadRespuesta.EstadoRespuestaEnvio = true;
                wrpRespuestasDTE.UpdateEntitieWCFRespuestaDTE(EntidadRespuesta, containerName);

                Table_WCFMailEmisionModel EntidadEmision = wrpRespuestasDTE.GetEntitieWCFMailEmision_by_PartitionKey_Rowkey("talsato-cl", RowKey, StaticConfig.Tables.WCFMailEmision.ToString());

                // Records the per-document reply path on the mail row.
                EntidadEmision.PathBlobRespuestaEnvio = blobName;
                wrpRespuestasDTE.UpdateTable(EntidadEmision, StaticConfig.Tables.WCFMailEmision.ToString());

                lResultado = true;

                #endregion

                if (enviarCorreo)
                {
                    #region " Envío por Correo "

                    SendMailRespuestaEnvio sendMailRespuestaEnvioDTE = new SendMailRespuestaEnvio();
                    sendMailRespuestaEnvioDTE.EnvioDTE = envioDTE;

                    if (RowKey != "")
                        sendMailRespuestaEnvioDTE.RowKey = RowKey;

                    string[] arespuestaDocumentos = { ContenidoXml };
                    sendMailRespuestaEnvioDTE.uploadXML(arespuestaDocumentos, "");

                    #endregion
                }
            }

            return lResultado;
        }

        /// <summary>
        /// Same sequence for the receipt set, checked with IsValidEnvioRecibos and stored under an
        /// ENVIORECIBOS path. It sets both EstadoEnvioRecibos and EstadoProcesoDTE, so after a
        /// successful run the reply row shows the whole process as finished.
        /// </summary>
        public static async Task<bool> GrabarEnvioRecibos(TalsaTo.SII.Model.EnvioRecibos.EnvioRecibos envioRecibos, EnvioDTE envioDTE, string PartitionKey, string RowKey, bool enviarCorreo)
        {
            bool lResultado = false;

            #region " Variables de Bloque "

            bool Validacion = false;
            string Salida = "";

            #endregion

            // Firmar envío de recibos
            envioRecibos.Signature = null;
            // The set's responder RUT selects the signing certificate.
            envioRecibos = await FirmarEnvioRecibos(envioRecibos, envioRecibos.SetRecibos.Caratula.RutResponde);

            string ContenidoXml = DTETools.ConvertToString(envioRecibos, false);

            Validacion = DTETools.IsValidEnvioRecibos(ContenidoXml, false, out Salida);

            if (Validacion)
            {
                #region " Grabación en Datos del Blob "

                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);

                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);

                string containerName = "WCFRespuestaDTE";
                StorageAccountWrapper.StorageAccountWrapper wrpRespuestasDTE = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, envioRecibos.SetRecibos.Caratula.RutResponde.ToLower(), null, StaticConfig.Tables.WCFProcesoDTE.ToString());

                DateTime fechaEmision = DateTime.Now;

                // Path and file name are keyed by TmstFirmaEnv through ToEpoch instead of a reply
                // id, so both come from the signing timestamp set in GenerarEnvioRecibos.
                string pathBlob = string.Format("{0}/{1}/{2}/{3}/{4}/{5}/", "ENVIADOS", fechaEmision.Year.ToString(), fechaEmision.Month.ToString(), fechaEmision.Day.ToString(), "ENVIORECIBOS", envioRecibos.SetRecibos.Caratula.TmstFirmaEnv.ToEpoch());
                string blobName = string.Format("{0}ENVIORECIBOS_{1}.xml", pathBlob, envioRecibos.SetRecibos.Caratula.TmstFirmaEnv.ToEpoch());

                var blob = await wrpRespuestasDTE.UploadBlob(blobName, ContenidoXml, envioRecibos.SetRecibos.Caratula.RutResponde.ToLower(), "text/xml; encoding='ISO-8859-1'");

                // Actualizar Tabla
                Table_WCFRespuestaDTEModel EntidadRespuesta = wrpRespuestasDTE.GetEntitieWCFRespuestaDTE_by_PartitionKey_Rowkey(PartitionKey, RowKey, containerName);
                // Marks the receipts as sent and the whole process as complete in one update.
                EntidadRespuesta.EstadoEnvioRecibos = true;
                EntidadRespuesta.EstadoProcesoDTE = true;

                wrpRespuestasDTE.UpdateEntitieWCFRespuestaDTE(EntidadRespuesta, containerName);

                Table_WCFMailEmisionModel EntidadEmision = wrpRespuestasDTE.GetEntitieWCFMailEmision_by_PartitionKey_Rowkey("talsato-cl", RowKey, StaticConfig.Tables.WCFMailEmision.ToString());

                // Records the receipt set path on the mail row.
                EntidadEmision.PathBlobEnvioRecibos = blobName;
                wrpRespuestasDTE.UpdateTable(EntidadEmision, StaticConfig.Tables.WCFMailEmision.ToString());


                lResultado = true;

                #endregion

                // Mailing depends only on enviarCorreo; the signed set goes to the mail component
                // as a one-element array.
                if (enviarCorreo)
                {
                    #region " Envío por Correo "

                    SendMailEnvioRecibo sendMailEnvioRecibosDTE = new SendMailEnvioRecibo();
                    sendMailEnvioRecibosDTE.EnvioDTE = envioDTE;

                    if (RowKey != "") sendMailEnvioRecibosDTE.RowKey = RowKey;

                    string[] aEnvioRecibos = { ContenidoXml };
                    sendMailEnvioRecibosDTE.uploadXML(aEnvioRecibos, "");

                    #endregion
                }

            }

            return lResultado;
        }

        /// <summary>
        /// Marks EstadoProcesoDTE on the reply row found by PartitionKey and RowKey. Any failure,
        /// including a missing row, gives false instead of an exception.
        /// </summary>
        public async Task<bool> TerminoProcesoRespuestaDTE(string PartitionKey, string RowKey)
        {
            bool Resultado = false;

            string containerName = "WCFRespuestaDTE";

            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);

            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);

            try
            {
                StorageAccountWrapper.StorageAccountWrapper wrpRespuestasDTE = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, null, StaticConfig.Tables.WCFProcesoDTE.ToString());

                Table_WCFRespuestaDTEModel EntidadRespuesta = wrpRespuestasDTE.GetEntitieWCFRespuestaDTE_by_PartitionKey_Rowkey(PartitionKey, RowKey, containerName);
                EntidadRespuesta.EstadoProcesoDTE = true;

                wrpRespuestasDTE.UpdateEntitieWCFRespuestaDTE(EntidadRespuesta, containerName);

                Resultado = true;
            }
            catch (Exception ex)
            {
                Resultado = false;
            }

            return Resultado;
        }       

        /// <summary>
        /// Maps exact upper-case labels without accents to document types. Matching is
        /// case-sensitive, and any other text, e.g. 'Factura Electronica', falls back to Item33,
        /// the same result as the invoice label.
        /// </summary>
        public static TalsaTo.SII.Model.DTE.DTEType ConvertToDTE(string tipoDTE)
        {
            if (tipoDTE == "FACTURA ELECTRONICA")
                return TalsaTo.SII.Model.DTE.DTEType.Item33;
            else if (tipoDTE == "NOTA DE CREDITO ELECTRONICA")
                return TalsaTo.SII.Model.DTE.DTEType.Item61;
            else if (tipoDTE == "NOTA DE DEBITO ELECTRONICA")
                return TalsaTo.SII.Model.DTE.DTEType.Item56;
            else if (tipoDTE == "FACTURA DE COMPRA ELECTRONICA")
                return TalsaTo.SII.Model.DTE.DTEType.Item46;
            else
                return TalsaTo.SII.Model.DTE.DTEType.Item33;
        }

        #endregion

        #region " Metodos Públicos "

        /// <summary>
        /// ToUniversalTime treats Local and Unspecified values as local time, so DateTime.Now
        /// becomes UTC first. Convert.ToInt64 rounds fractional seconds to the nearest whole
        /// number, halves to the even neighbour: 10.5 s gives 10 and 11.5 s gives 12.
        /// </summary>
        public static long ToUnixTime(DateTime date)
        {
            DateTime unixStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            return Convert.ToInt64((date.ToUniversalTime() - unixStart).TotalSeconds);
        }

        /// <summary>
        /// Returns the UTC wall-clock time for the given seconds with Kind Unspecified, e.g. 3600
        /// gives 01:00 on the epoch day.
        /// </summary>
        public static DateTime FromUnixTime(long unixTime)
        {
            var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);
            return epoch.AddSeconds(unixTime);
        }

        /// <summary>
        /// Normalizes a received DTE's text before conversion: gives a DTE root the SiiDte default
        /// namespace when its opening tag lacks it, and deletes every '0' from IndServicio values
        /// under Documento, Encabezado and IdDoc. Returns compact XML with no declaration, or null
        /// on any failure. No await, so it runs synchronously.
        /// </summary>
        public static async Task<string> ProcesarTextoDTE (string contenidoXml)
        {
            try
            {
                String newContenido = contenidoXml;
                string comillasDobles = '"'.ToString();
                // When the text lacks the opening DTE tag with version first and the namespace
                // right after it, each '<DTE version="1.0"' is rewritten to put the namespace
                // first, which puts every unprefixed descendant in that namespace.
                if (!newContenido.Contains("<DTE version=" + comillasDobles + "1.0" + comillasDobles + " xmlns=" + comillasDobles + "http://www.sii.cl/SiiDte" + comillasDobles + ">"))
                    if (!newContenido.Contains("<DTE version=" + comillasDobles + "1.0" + comillasDobles + " xmlns=" + comillasDobles + "http://www.sii.cl/SiiDte" + comillasDobles + ""))
                            newContenido = newContenido.Replace("<DTE version=" + comillasDobles + "1.0" + comillasDobles + "", "<DTE xmlns=" + comillasDobles + "http://www.sii.cl/SiiDte" + comillasDobles + " version= " + comillasDobles + "1.0" + comillasDobles + "");

                // Only direct Documento children of the root are visited, so a root whose direct
                // children have other names is returned unchanged. Every child node is cast to
                // XElement, so a comment or text node among them throws and the method returns
                // null.
                XElement xmlDteElemento = XElement.Parse(newContenido);

                IEnumerator<XNode> IEnumNodosDocElemento = xmlDteElemento.Nodes().GetEnumerator();
                while (IEnumNodosDocElemento.MoveNext())
                {
                    XElement ElementoActual = (XElement)IEnumNodosDocElemento.Current;

                    if (ElementoActual.Name.LocalName == "Documento")
                    {
                        XElement NodoDocumento = (XElement)ElementoActual;
                        IEnumerator<XNode> IEnumSubNodosDocElemento = NodoDocumento.Nodes().GetEnumerator();
                        while (IEnumSubNodosDocElemento.MoveNext())
                        {
                            XElement subElementoActual = (XElement)IEnumSubNodosDocElemento.Current;
                            if (subElementoActual.Name.LocalName == "Encabezado")
                            {
                                XNode NodoEncabezado = IEnumSubNodosDocElemento.Current;
                                IEnumerator<XNode> IEnumSubSubNodosDocElemento = ((XElement)NodoEncabezado).Nodes().GetEnumerator();

                                while (IEnumSubSubNodosDocElemento.MoveNext())
                                {
                                    XElement subSubElementoActual = (XElement)IEnumSubSubNodosDocElemento.Current;
                                    if (subSubElementoActual.Name.LocalName == "IdDoc")
                                    {
                                        XNode NodoIdDoc = IEnumSubSubNodosDocElemento.Current;
                                        IEnumerator<XNode> IEnumNodosIdDoc = ((XElement)NodoIdDoc).Nodes().GetEnumerator();
                                        while (IEnumNodosIdDoc.MoveNext())
                                        {
                                            XElement subSubSubElementoActual = (XElement)IEnumNodosIdDoc.Current;
                                            // Removes every zero, not only leading ones: '30'
                                            // becomes '3' and '0' becomes empty.
                                            if (subSubSubElementoActual.Name.LocalName == "IndServicio")
                                            {
                                                if (subSubSubElementoActual.Value.Contains("0"))
                                                {
                                                    subSubSubElementoActual.Value = subSubSubElementoActual.Value.Replace("0", "");
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

                // Loading into XmlDocument drops the indentation XElement.ToString adds, so
                // InnerXml is one compact string.
                var docDTE = new XmlDocument();
                docDTE.LoadXml(xmlDteElemento.ToString());

                return docDTE.InnerXml;

            }
            catch (Exception)
            {
                // Any parse or cast failure gives null rather than an exception.
                return null;
            }
           
        }

        #endregion

        #region " Metodos Privados "

        /// <summary>
        /// Finds the first DTE in envioDTE whose type, as its underlying integer in text, and folio
        /// match TipoDoc and Folio, and asks EstadoDTEAv.getEstDteAv for its state with a token for
        /// RutEmpresa. Returns the service's answer, an empty string when envioDTE is null or
        /// nothing matches, or, after a one-second wait, the exception message, so callers get text
        /// in every case.
        /// </summary>
        public static async Task<string> ConsultarEstadoDTE(string RutEmpresa, EnvioDTE envioDTE, string TipoDoc, string Folio)
        {
            try
            {
                #region " Lectura de Configuracion de Usuario "
                string estadoDteAv = "";

                if (envioDTE != null)
                {
                    foreach (TalsaTo.SII.Model.DTE.DTE ItemDTE in envioDTE.SetDTE.DTE)
                    {
                        if (Convert.ToInt32(ItemDTE.Documento.Encabezado.IdDoc.TipoDTE).ToString() == TipoDoc && ItemDTE.Documento.Encabezado.IdDoc.Folio == Folio)
                        {
                            TalsaTo.SII.Model.DTE.DocumentoEncabezado encabezadoDoc = ItemDTE.Documento.Encabezado;

                            Auth siiAuth = new Auth();

                            // The token is requested for the company RUT without its dash, e.g.
                            // '12345678-9' becomes '123456789'.
                            string token = await siiAuth.getToken(RutEmpresa.Replace("-", ""));
                            if (token == null)
                                throw new Exception("token == null");

                            // Splitting on the dash gives the check digit at index 1, e.g.
                            // '12345678-9' gives '9'; a RUT without a dash throws
                            // IndexOutOfRangeException into the catch.
                            char[] guion = "-".ToCharArray();

                            string backslash = "\n";
                            // Newline characters are stripped from the stored signature value
                            // before it is sent.
                            string SignatureValue = ItemDTE.Signature.SignatureValue.Replace(backslash, "");

                            estadoDteAv = EstadoDTEAv.getEstDteAv(encabezadoDoc.Emisor.RUTEmisor, encabezadoDoc.Emisor.RUTEmisor.Split(guion)[1], encabezadoDoc.Receptor.RUTRecep, encabezadoDoc.Receptor.RUTRecep.Split(guion)[1], Convert.ToInt32(encabezadoDoc.IdDoc.TipoDTE).ToString(), encabezadoDoc.IdDoc.Folio, encabezadoDoc.IdDoc.FchEmis, encabezadoDoc.Totales.MntTotal, SignatureValue, token);
                            break;
                        }
                    }
                }

                return estadoDteAv;

                #endregion

            }
            catch (Exception ex)
            {
                #region " Log de Actividad "
                await Task.Delay(1000);
                return ex.Message;

                #endregion
            }
        }

        /// <summary>
        /// Same matching and error handling as ConsultarEstadoDTE, but the token is requested for
        /// the matched document's receiver RUT, and the answer is the text of
        /// consultarFechaRecepcionSii for the issuer, type and folio.
        /// </summary>
        public static async Task<string> ConsultarFechaDTE(EnvioDTE envioDTE, string TipoDoc, string Folio)
        {
            try
            {
                #region " Lectura de Configuracion de Usuario "
                string sRespuestaFechaDTE = "";

                if (envioDTE != null)
                {
                    foreach (TalsaTo.SII.Model.DTE.DTE ItemDTE in envioDTE.SetDTE.DTE)
                    {
                        if (Convert.ToInt32(ItemDTE.Documento.Encabezado.IdDoc.TipoDTE).ToString() == TipoDoc && ItemDTE.Documento.Encabezado.IdDoc.Folio == Folio)
                        {
                            TalsaTo.SII.Model.DTE.DocumentoEncabezado encabezadoDoc = ItemDTE.Documento.Encabezado;

                            Auth siiAuth = new Auth();

                           // Unlike ConsultarEstadoDTE, the token belongs to the document's
                           // receiver, not to a caller-given company RUT.
                           string token = await siiAuth.getToken(encabezadoDoc.Receptor.RUTRecep.Replace("-", ""));
                            if (token == null)
                                throw new Exception("token == null");

                            char[] guion = "-".ToCharArray();

                            string backslash = "\n";
                            string SignatureValue = ItemDTE.Signature.SignatureValue.Replace(backslash, "");

                            sRespuestaFechaDTE = RegistroReclamoDTE.consultarFechaRecepcionSii(encabezadoDoc.Emisor.RUTEmisor, encabezadoDoc.Emisor.RUTEmisor.Split(guion)[1], Convert.ToInt32(encabezadoDoc.IdDoc.TipoDTE).ToString(), encabezadoDoc.IdDoc.Folio, token);
                            break;
                        }
                    }
                }

                return sRespuestaFechaDTE;

                #endregion

            }
            catch (Exception ex)
            {
                #region " Log de Actividad "
                await Task.Delay(1000);
                return ex.Message;

                #endregion
            }
        }

        /// <summary>
        /// Same matching as ConsultarFechaDTE; the history from listarEventosHistDoc is serialized
        /// to XML text, giving an empty string when no document matched or the service returned
        /// null, and the exception message on failure.
        /// </summary>
        public static async Task<string> ConsultarEventosDTE(EnvioDTE envioDTE, string TipoDoc, string Folio)
        {
            try
            {

                #region " Lectura de Configuracion de Usuario "
                Proxy.DTE.SII.WS.Certificacion.RegistroReclamoDTE.respuestaTo respuestaEventosDTE = null;
                string sRespuestaEventosDTE = "";

                if (envioDTE != null)
                {
                    foreach (TalsaTo.SII.Model.DTE.DTE ItemDTE in envioDTE.SetDTE.DTE)
                    {
                        if (Convert.ToInt32(ItemDTE.Documento.Encabezado.IdDoc.TipoDTE).ToString() == TipoDoc && ItemDTE.Documento.Encabezado.IdDoc.Folio == Folio)
                        {
                            TalsaTo.SII.Model.DTE.DocumentoEncabezado encabezadoDoc = ItemDTE.Documento.Encabezado;

                            Auth siiAuth = new Auth();

                            string token = await siiAuth.getToken(encabezadoDoc.Receptor.RUTRecep.Replace("-", ""));
                            if (token == null)
                                    throw new Exception("token == null");

                            char[] guion = "-".ToCharArray();

                            string backslash = "\n";
                            string SignatureValue = ItemDTE.Signature.SignatureValue.Replace(backslash, "");

                            respuestaEventosDTE = RegistroReclamoDTE.listarEventosHistDoc(encabezadoDoc.Emisor.RUTEmisor, encabezadoDoc.Emisor.RUTEmisor.Split(guion)[1], Convert.ToInt32(encabezadoDoc.IdDoc.TipoDTE).ToString(), encabezadoDoc.IdDoc.Folio, token);
                            break;
                        }
                    }
                }

                if (respuestaEventosDTE != null)
                {
                    // The second argument is passed as true to SerializeToString.
                    sRespuestaEventosDTE = SerializacionXml.SerializeToString(respuestaEventosDTE, true);
                }

                return sRespuestaEventosDTE;

                #endregion

            }
            catch (Exception ex)
            {
                #region " Log de Actividad "
                await Task.Delay(1000);
                return ex.Message;

                #endregion
            }
        }

        /// <summary>
        /// Sends accionDTE for the matched document through ingresarAceptacionReclamoDoc, with a
        /// token for its receiver RUT. The serialized answer is returned; on failure the caller
        /// gets the exception message followed by a line showing the token.
        /// </summary>
        public static async Task<string> AccionDTEenSII(EnvioDTE envioDTE, string TipoDoc, string Folio, RegistroReclamoDTE.ReclamoDocEnumValues accionDTE)
        {
            string token = "";
            try
            { 

                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig.StorageAccountConfig.AccountName, StaticConfig.StorageAccountConfig.AccountKey1);

                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig.StorageAccountConfig.AccountName, StaticConfig.StorageAccountConfig.AccountKey2);


                #region " Lectura de Configuracion de Usuario "
                Proxy.DTE.SII.WS.Certificacion.RegistroReclamoDTE.respuestaTo respuestaAccionDTE = null;

                if (envioDTE != null)
                {
                    foreach (TalsaTo.SII.Model.DTE.DTE ItemDTE in envioDTE.SetDTE.DTE)
                    {
                        if (Convert.ToInt32(ItemDTE.Documento.Encabezado.IdDoc.TipoDTE).ToString() == TipoDoc && ItemDTE.Documento.Encabezado.IdDoc.Folio == Folio)
                        {
                            TalsaTo.SII.Model.DTE.DocumentoEncabezado encabezadoDoc = ItemDTE.Documento.Encabezado;

                            Auth siiAuth = new Auth();

                            token = await siiAuth.getToken(encabezadoDoc.Receptor.RUTRecep.Replace("-", ""));
                            if (token == null)
                            {
                                throw new Exception("token == null");
                            }
                            // A token containing 'SEED' is rejected the same way as a null one,
                            // before the service is called.
                            if(token.Contains("SEED"))
                            {
                                throw new Exception("token == SEED");
                            }
                            char[] guion = "-".ToCharArray();

                            string backslash = "\n";
                            string SignatureValue = ItemDTE.Signature.SignatureValue.Replace(backslash, "");

                            respuestaAccionDTE = RegistroReclamoDTE.ingresarAceptacionReclamoDoc(encabezadoDoc.Emisor.RUTEmisor, encabezadoDoc.Emisor.RUTEmisor.Split(guion)[1], Convert.ToInt32(encabezadoDoc.IdDoc.TipoDTE).ToString(), encabezadoDoc.IdDoc.Folio, accionDTE, token);
                            break;
                        }
                    }
                }

                if (respuestaAccionDTE != null)
                {
                    // The service's answer is returned as XML text.
                    string sRespuestaAccionDTE = SerializacionXml.SerializeToString(respuestaAccionDTE, true);

                    return sRespuestaAccionDTE;                    
                }
                return respuestaAccionDTE.descResp;
                

                #endregion

            }
            catch (Exception ex)
            {
                #region " Log de Actividad "
                await Task.Delay(1000);
                // token starts as an empty string, so this branch runs only when getToken itself
                // returned null; a failure before any token request gives a line reading 'token='.
                if(token == null)
                {
                    return ex.Message + Environment.NewLine + "token=null";
                }
                return ex.Message+Environment.NewLine+"token="+token;

                #endregion
            }
        }

        /// <summary>
        /// Stores the XML answer of an action in the container named by the set's receiver RUT in
        /// lower case, under RECIBIDOS/year/month/day/action/folio/folio_action.xml. Both the
        /// folio, from TmstFirmaEnv through ToEpoch, and the date parts come from the set's signing
        /// time, not from the time of the action. Returns true once the upload completes; an upload
        /// exception reaches the caller.
        /// </summary>
        public static async Task<bool> GrabarAccionDTE(EnvioDTE envioDTE, string ContenidoXml, RegistroReclamoDTE.ReclamoDocEnumValues accionDTE)
        {
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig.StorageAccountConfig.AccountName, StaticConfig.StorageAccountConfig.AccountKey1);

            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig.StorageAccountConfig.AccountName, StaticConfig.StorageAccountConfig.AccountKey2);

            // Unlike the reply writers, this wrapper gets no table name and receives the
            // lower-cased RespuestaDTE job type as its fourth argument.
            StorageAccountWrapper.StorageAccountWrapper wrpRespuestasDTE = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, StaticConfig.JobType.RespuestaDTE.ToString().ToLower(), null);

            EnvioDTESetDTECaratula caratulaEnvioDTE = envioDTE.SetDTE.Caratula;

            string FolioEnvioDTE = Convert.ToDateTime(caratulaEnvioDTE.TmstFirmaEnv).ToEpoch().ToString();
            string DocumentoID = "R" + caratulaEnvioDTE.RutEmisor.Replace("-", "") + "ENVIODTE" + FolioEnvioDTE;

            #region " Grabación en Datos del Blob "

            DateTime fechaEmision = Convert.ToDateTime(caratulaEnvioDTE.TmstFirmaEnv);

            string pathBlob = string.Format("{0}/{1}/{2}/{3}/{4}/{5}/", "RECIBIDOS", fechaEmision.Year.ToString(), fechaEmision.Month.ToString(), fechaEmision.Day.ToString(), accionDTE.ToString(), FolioEnvioDTE);
            // E.g. folio 1700 and action X give '.../X/1700/1700_X.xml'.
            string blobName = string.Format("{0}{1}_{2}.xml", pathBlob, FolioEnvioDTE, accionDTE.ToString());

            var blob = await wrpRespuestasDTE.UploadBlob(blobName, ContenidoXml, caratulaEnvioDTE.RutReceptor.ToLower(), "text/xml; encoding='ISO-8859-1'");

            #endregion

            return true;
        }

        /// <summary>
        /// Same layout as GrabarAccionDTE with the fixed segment EVENTOS in place of the action
        /// name, e.g. '.../EVENTOS/1700/1700_EVENTOS.xml'.
        /// </summary>
        public static async Task<bool> GrabarEventosDTE(EnvioDTE envioDTE, string ContenidoXml)
        {
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig.StorageAccountConfig.AccountName, StaticConfig.StorageAccountConfig.AccountKey1);

            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig.StorageAccountConfig.AccountName, StaticConfig.StorageAccountConfig.AccountKey2);

            StorageAccountWrapper.StorageAccountWrapper wrpRespuestasDTE = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, StaticConfig.JobType.RespuestaDTE.ToString().ToLower(), null);

            EnvioDTESetDTECaratula caratulaEnvioDTE = envioDTE.SetDTE.Caratula;

            // The folio comes from the set's signing timestamp, so a second call for the same set
            // writes to the same blob name.
            string FolioEnvioDTE = Convert.ToDateTime(caratulaEnvioDTE.TmstFirmaEnv).ToEpoch().ToString();
            string DocumentoID = "R" + caratulaEnvioDTE.RutEmisor.Replace("-", "") + "ENVIODTE" + FolioEnvioDTE;

            #region " Grabación en Datos del Blob "

            var fechaEmision = Convert.ToDateTime(caratulaEnvioDTE.TmstFirmaEnv);
            var pathBlob = string.Format("{0}/{1}/{2}/{3}/{4}/{5}/", "RECIBIDOS", fechaEmision.Year.ToString(), fechaEmision.Month.ToString(), fechaEmision.Day.ToString(), "EVENTOS", FolioEnvioDTE);
            string blobName = string.Format("{0}{1}_{2}.xml", pathBlob, FolioEnvioDTE, "EVENTOS");

            var blob = await wrpRespuestasDTE.UploadBlob(blobName, ContenidoXml, caratulaEnvioDTE.RutReceptor.ToLower(), "text/xml; encoding='ISO-8859-1'");

            #endregion

            return true;
        }

        /// <summary>
        /// Builds a wrapper for the given table from the configured account and both keys, with no
        /// container. A failure is rethrown as a plain Exception carrying only the original
        /// message, so the original type and stack trace are not kept.
        /// </summary>
        public static StorageAccountWrapper.StorageAccountWrapper ObtenerConexionAzure(StaticConfig.Tables tabla)
        {

            try
            {
                string connString = "";
                string connString2 = "";

                connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);

                connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, null, tabla.ToString());
                
                return wrapper;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Reads the blob at sRutaContenedorBlob inside the container named id as a string, through
        /// a wrapper on the WCFBlobAuditoria table. Any failure waits one second and returns an
        /// empty string, so callers cannot tell an error from an empty file.
        /// </summary>
        public static async Task<string> LeerBlob(string id, string sRutaContenedorBlob)
        {
            try
            {
                string sNombreContenedorBlob = string.Empty;

                sNombreContenedorBlob = id;

                StorageAccountWrapper.StorageAccountWrapper wrapper = ObtenerConexionAzure(StaticConfig.Tables.WCFBlobAuditoria);
                CloudBlockBlob blobDocumento = await wrapper.GetBlob(sRutaContenedorBlob, sNombreContenedorBlob);
                string ContenidoXml = wrapper.DownloadBlobString(blobDocumento);
                return ContenidoXml;
            }
            catch (Exception ex)
            {
                await Task.Delay(1000);
                return "";
            }
        }

        #endregion

    }

}
