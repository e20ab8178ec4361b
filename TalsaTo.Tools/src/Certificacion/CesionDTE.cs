/*
 * Builds, sends and tracks the cession of an issued tax document to a factoring party. GenerarAEC
 * loads the issuer's actor record and the stored document row, then reloads the envelope blob the
 * document was sent in and picks the matching document. It checks that document's signature and
 * wraps it in an AEC whose cession, cedente and cesionario blocks come from the parameters,
 * signing the AEC when a certificate exists. EnviarAEC sends that AEC, stores the reception and
 * AEC XML as blobs, and queries the send status; EstadoAEC repeats only the status query for a
 * known reception. Both of those write the status description into the stored row only when the
 * status is EOK, and each method builds its own storage wrapper from two connection strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.AEC;
using TalsaTo.SII.Model.RespuestaAEC;
using System.Xml.Serialization;

namespace TalsaTo.Tools.Certificacion
{
    public class CesionDTE
    {
        /// <summary>
        /// Returns the built AEC, or null when any step throws. The catch swallows every exception,
        /// including the ArgumentExceptions raised here for an unregistered RUT, a missing folio or
        /// a bad source signature. If no certificate is found, the AEC is returned unsigned.
        /// </summary>
        public static async Task<AEC> GenerarAEC(string RutEmisor, string TipoDTE, string FolioDTE, string NombreContacto, string MailContacto, string TelefonoContacto, string NombreRepLegal, string RutFactoring, string NombreFactoring, string DireccionFactoring, string MailFactoring)
        {
            string sAEC = "";
            // The two connection strings differ only in the account key, and both go to the
            // wrapper.
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
            string NombreEmpresa = "";

            try
            {
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2);

                // The issuer must exist as an actor; its name, address, legal representative RUT
                // and company ID are reused below for the cedente block and the sworn statement.
                TalsaTo.Model.Table_ActoresModel actor = await SetBasico.LeerActor("talsato-cl", RutEmisor);
                if (actor != null)
                {
                    NombreEmpresa = actor.Nombre;
                } else
                {
                    throw new System.ArgumentException("Rut no registrado en TalsaTo");
                }

                // The row key is T + type + F + folio, so TipoDTE "33" and FolioDTE "120" give
                // "T33F120"; the partition key is the RUT lowercased.
                TalsaTo.Model.Table_DteEmitidos dteEmitido = await wrapper.ReadTableEntity<TalsaTo.Model.Table_DteEmitidos>(RutEmisor.ToLower(), "T" + TipoDTE + "F" + FolioDTE, StaticConfig.Tables.DteEmitidos.ToString(), 1);
                if (dteEmitido == null)
                {
                    throw new System.ArgumentException("Folio no encontrado");
                }
                // The envelope blob name comes from the document's blob name by swapping the
                // "type/folio/Documento" segment for "EnvioDTE/EnvioDTE"; if that segment is
                // absent, the name is left unchanged.
                string blobEnvioDTE = dteEmitido.BlobName.Replace(TipoDTE + "/" + FolioDTE + "/Documento", "EnvioDTE/EnvioDTE");
                string ContenidoXml = await SetBasico.LeerArchivo(blobEnvioDTE, RutEmisor, false);
                EnvioDTE envioDTE = DTETools.ConvertToEnvioDTE(ContenidoXml);
                TalsaTo.SII.Model.DTE.DTE dte = null;
                // The document's type is turned into an integer and back into text, so it must
                // equal TipoDTE exactly, e.g. "33" matches but "033" does not. The folio is
                // compared as a string; if nothing matches, dte stays null when it reaches Valida.
                foreach (TalsaTo.SII.Model.DTE.DTE ItemDte in envioDTE.SetDTE.DTE)
                {
                    if (Convert.ToInt32(ItemDte.Documento.Encabezado.IdDoc.TipoDTE).ToString() == TipoDTE && ItemDte.Documento.Encabezado.IdDoc.Folio == FolioDTE)
                    {
                        dte = ItemDte;
                        break;
                    }
                }

                Boolean ValidacionDTE = await DTETools.Valida(dte);
                if (!ValidacionDTE)
                {
                    throw new System.ArgumentException("La firma del DTE origen es incorrecta");
                }

                // The chosen document is serialized again and parsed into the AEC schema's DTE
                // type so the cession can embed it as a typed node. The cast below expects its
                // Item to hold a Documento.
                string ContenidoDTE = DTETools.ConvertToString(dte, false, true);
                DTEDefType aecDte = DTETools.ConvertToAECDTEDefType(ContenidoDTE);
                TalsaTo.SII.Model.AEC.DTEDefTypeDocumento aecDocDte = (DTEDefTypeDocumento) aecDte.Item;

                // One epoch-based tag suffixes all three IDs (DAEC, CD, DDC) so they match within
                // a call. The timestamp text is parsed back so that all three timestamps are equal
                // and carry whole seconds only.
                string IdTag = TalsaTo.SII.Model.Extensions.ToEpoch(DateTime.Now).ToString();
                string FechaHoraActual = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                AEC aec = new AEC();

                aec.DocumentoAEC = new AECDocumentoAEC();
                aec.DocumentoAEC.ID = "DAEC" + IdTag;
                aec.DocumentoAEC.Caratula = new AECDocumentoAECCaratula();
                aec.DocumentoAEC.Caratula.RutCedente = RutEmisor;
                aec.DocumentoAEC.Caratula.RutCesionario = RutFactoring;
                aec.DocumentoAEC.Caratula.NmbContacto = NombreContacto;
                aec.DocumentoAEC.Caratula.MailContacto = MailContacto;
                aec.DocumentoAEC.Caratula.FonoContacto = TelefonoContacto;
                aec.DocumentoAEC.Caratula.TmstFirmaEnvio = Convert.ToDateTime(FechaHoraActual);

                List<CesionDefType> ListaCesiones = new List<CesionDefType>();

                CesionDefType cesion = new CesionDefType();
                CesionDefTypeDocumentoCesion cesionDoc = new CesionDefTypeDocumentoCesion();
                DTECedidoDefType dteCedido = new DTECedidoDefType();
                DTECedidoDefTypeDocumentoDTECedido docDteCedido = new DTECedidoDefTypeDocumentoDTECedido();
                List<ReciboDefType> ListaRecibos = new List<ReciboDefType>();

                List<CesionDefTypeDocumentoCesionCedenteRUTAutorizado> ListaRutAutorizado = new List<CesionDefTypeDocumentoCesionCedenteRUTAutorizado>();

                cesionDoc.ID = "CD" + IdTag;
                // Only one cession is built, so its sequence is fixed at "1" and the amount ceded
                // is the document's full total.
                cesionDoc.SeqCesion = "1";
                cesionDoc.MontoCesion = aecDocDte.Encabezado.Totales.MntTotal;
                cesionDoc.UltimoVencimiento = Convert.ToDateTime(aecDocDte.Encabezado.IdDoc.FchVenc);
                cesionDoc.OtrasCondiciones = "Otras condiciones";
                cesionDoc.eMailDeudor = aecDocDte.Encabezado.Receptor.CorreoRecep;
                cesionDoc.TmstCesion = Convert.ToDateTime(FechaHoraActual);

                cesionDoc.IdDTE = new CesionDefTypeDocumentoCesionIdDTE();
                // The issue and due dates, amounts and RUTs all come from the embedded document,
                // not from the stored row.
                cesionDoc.IdDTE.FchEmis = Convert.ToDateTime(aecDocDte.Encabezado.IdDoc.FchEmis);
                cesionDoc.IdDTE.Folio = aecDocDte.Encabezado.IdDoc.Folio;
                cesionDoc.IdDTE.MntTotal = aecDocDte.Encabezado.Totales.MntTotal;
                cesionDoc.IdDTE.RUTEmisor = aecDocDte.Encabezado.Emisor.RUTEmisor;
                cesionDoc.IdDTE.RUTReceptor = aecDocDte.Encabezado.Receptor.RUTRecep;
                // The document type is the one passed in, which the invoice found above carries.
                cesionDoc.IdDTE.TipoDTE = (DTEFacturasType)Enum.Parse(typeof(DTEFacturasType), "Item" + TipoDTE);

                cesionDoc.Cedente = new CesionDefTypeDocumentoCesionCedente();
                cesionDoc.Cedente.RUT = RutEmisor;
                cesionDoc.Cedente.RazonSocial = aecDocDte.Encabezado.Emisor.RznSoc;
                cesionDoc.Cedente.Direccion = actor.Direccion;
                cesionDoc.Cedente.eMail = MailContacto;
                // The representative's name comes from the parameter, while the RUT, company name
                // and company ID come from the actor record. The debtor's name and RUT come from
                // the document's receiver.
                cesionDoc.Cedente.DeclaracionJurada = string.Format("Yo {0}, Rut N° {1},en representacion de {2}, RUT {3} declaro bajo juramento que he puesto a disposicion del cesionario {4}, RUT {5}, el (los) documento(s) donde constan los recibos de la recepcion de las mercaderias entregadas o servicios prestados, entregados por parte del deudor de la factura {6}, Rut {7}, de acuerdo a lo establecido en la Ley N° 19.983",
                        NombreRepLegal, actor.IDRepresentanteLegal, actor.Nombre, actor.IDEmpresa, NombreFactoring, RutFactoring, aecDocDte.Encabezado.Receptor.RznSocRecep, aecDocDte.Encabezado.Receptor.RUTRecep);

                // Exactly one authorized RUT is listed for the cedente: the actor's legal
                // representative, named by the NombreRepLegal parameter.
                CesionDefTypeDocumentoCesionCedenteRUTAutorizado rutAutorizadoItem = new CesionDefTypeDocumentoCesionCedenteRUTAutorizado();
                rutAutorizadoItem.RUT = actor.IDRepresentanteLegal;
                rutAutorizadoItem.Nombre = NombreRepLegal;
                ListaRutAutorizado.Add(rutAutorizadoItem);
                cesionDoc.Cedente.RUTAutorizado = ListaRutAutorizado.ToArray();

                cesionDoc.Cesionario = new CesionDefTypeDocumentoCesionCesionario();
                cesionDoc.Cesionario.RUT = RutFactoring;
                cesionDoc.Cesionario.RazonSocial = NombreFactoring;
                cesionDoc.Cesionario.Direccion = DireccionFactoring;
                cesionDoc.Cesionario.eMail = MailFactoring;

                cesion.DocumentoCesion = cesionDoc;
                ListaCesiones.Add(cesion);
                aec.DocumentoAEC.Cesiones = new AECDocumentoAECCesiones();
                aec.DocumentoAEC.Cesiones.Cesion = ListaCesiones.ToArray();

                // The ceded-document block shares the tag and timestamp used for the cession and
                // the cover.
                docDteCedido.ID = "DDC" + IdTag;
                docDteCedido.DTE = aecDte;
                docDteCedido.TmstFirma = Convert.ToDateTime(FechaHoraActual);
                dteCedido.DocumentoDTECedido = docDteCedido;

                aec.DocumentoAEC.Cesiones.DTECedido = dteCedido;

                // Firma SII
                var certificado = await SGO_DTE.getCertificado(RutEmisor);

                // With a certificate, the AEC is signed and then validated. The signed object is
                // returned whatever the validation result; only the local string depends on it.
                if (certificado != null)
                {
                    aec = await DTETools.Firmar(aec, certificado);
                    Boolean ValidacionAEC = await DTETools.Valida(aec);
                    if (ValidacionAEC)
                    {
                        sAEC = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + DTETools.ConvertToString(aec, false, true);
                    } else
                    {
                        sAEC = "";
                    }
                }
                return aec;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends a built AEC under NombreArchivo and returns the parsed status response. It returns
        /// null when the reception or the status text can't be parsed. The stored row is read
        /// before sending because its issue date, type and folio build the blob path.
        /// </summary>
        public static  async Task<RESPUESTA> EnviarAEC(AEC aec, string NombreArchivo)
        {
            RESPUESTA respuestaAEC = null;
            TalsaTo.Model.Table_DteEmitidos dteEmitido = null;
            string ContenidoXml = "";
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2); 
            StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2);

            if (aec != null)
            {
                // An ISO-8859-1 XML declaration is prepended by hand; this same string is both
                // sent and stored as the AEC blob.
                ContenidoXml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + DTETools.ConvertToString(aec, false, true);
                TalsaTo.SII.Model.AEC.DTEDefTypeDocumento aecDocDte = (DTEDefTypeDocumento)aec.DocumentoAEC.Cesiones.DTECedido.DocumentoDTECedido.DTE.Item;
                // The row key is rebuilt from the numeric type code, for example 33, and the
                // partition key is the issuer's RUT lowercased, as GenerarAEC reads it.
                dteEmitido = await wrapper.ReadTableEntity<TalsaTo.Model.Table_DteEmitidos>(aecDocDte.Encabezado.Emisor.RUTEmisor.ToLower(), "T" + Convert.ToInt32(aecDocDte.Encabezado.IdDoc.TipoDTE) + "F" + aecDocDte.Encabezado.IdDoc.Folio, StaticConfig.Tables.DteEmitidos.ToString(), 1);
            }
 
            SII.Controller.Auth auth = new SII.Controller.Auth();
            // The send token is for the cedente's RUT; the status query below uses a token for the
            // RUTCOMPANY returned in the reception.
            var token = await auth.getToken(aec.DocumentoAEC.Caratula.RutCedente);

            var recepcion = SII.Controller.EnvioAEC.Send(aec.DocumentoAEC.Caratula.RutCedente, "envios@cesion.example", NombreArchivo, ContenidoXml, token);
            SII.Model.RecepcionAEC.RECEPCIONAEC recepcionAEC = DTETools.ConvertToRecepcionAEC(recepcion);

            if (recepcionAEC != null)
            {
                // The blob path is year/month/day/type/folio/ from the stored row's issue date,
                // without zero padding, so month 3 and day 5 give ".../3/5/...".
                DateTime fechaEmisionDTE = Convert.ToDateTime(dteEmitido.FechaEmision);
                // A new GUID serves as the WRDocumento row key and as the suffix of the
                // RecepcionAEC, AEC and RespuestaAEC blob names, tying the three blobs to one row.
                string RowKey = Guid.NewGuid().ToString();
                string pathBlob = string.Format("{0}/{1}/{2}/{3}/{4}/", fechaEmisionDTE.Year, fechaEmisionDTE.Month, fechaEmisionDTE.Day, dteEmitido.TipoDTE, dteEmitido.Folio);
                string blobName = string.Format("{0}{1}_{2}.xml", pathBlob, "RecepcionAEC", RowKey);
                var blob = await wrapper.UploadBlob(blobName, recepcion, aec.DocumentoAEC.Caratula.RutCedente, "text/xml; encoding='ISO-8859-1'");
                string blobNameAEC = string.Format("{0}{1}_{2}.xml", pathBlob, "AEC", RowKey);
                blob = await wrapper.UploadBlob(blobNameAEC, ContenidoXml, aec.DocumentoAEC.Caratula.RutCedente, "text/xml; encoding='ISO-8859-1'");
                // The WRDocumento row links the reception's track ID and company RUT to the stored
                // AEC blob name.
                TalsaTo.Model.Table_WRDocumento wrDoc = new TalsaTo.Model.Table_WRDocumento(StaticConfig.TipoTx.AEC, RowKey, recepcionAEC.TRACKID.ToString(), recepcionAEC.RUTCOMPANY, blobNameAEC);
                wrapper.UploadTable((Microsoft.WindowsAzure.Storage.Table.TableEntity)wrDoc, StaticConfig.Tables.WRDocumento.ToString(), 1);

                token = await auth.getToken(recepcionAEC.RUTCOMPANY);
                // The status is queried once, right after sending.
                var respuesta = SII.Controller.RPETCConsulta.getEstEnvio(token, recepcionAEC.TRACKID.ToString());

                respuestaAEC = DTETools.ConvertToRespuestaAEC(respuesta);
                if(respuestaAEC != null)
                {
                    blobName = string.Format("{0}{1}_{2}.xml", pathBlob, "RespuestaAEC", RowKey);
                    blob = await wrapper.UploadBlob(blobName, respuesta, aec.DocumentoAEC.Caratula.RutCedente, "text/xml; encoding='ISO-8859-1'");
                    // The response blob is saved whatever the status, but only EOK copies
                    // DESC_ESTADO into the stored row's EstadoCesion.
                    if (respuestaAEC.RESP_BODY.ESTADO_ENVIO == "EOK")
                    {
                        if (dteEmitido != null)
                        {
                            dteEmitido.EstadoCesion = respuestaAEC.RESP_BODY.DESC_ESTADO;
                            wrapper.UpdateTable((Microsoft.WindowsAzure.Storage.Table.TableEntity)dteEmitido, StaticConfig.Tables.DteEmitidos.ToString(), 1);
                        }
                    }    
                }
            }
            return respuestaAEC;
        }

        /// <summary>
        /// Rechecks the status of an AEC that was already sent, using its reception's track ID and
        /// company RUT. A null aec or recepcionAEC throws before any storage or network work.
        /// Nothing is saved as a blob here; only the stored row is updated on EOK.
        /// </summary>
        public static async Task<RESPUESTA> EstadoAEC(AEC aec, TalsaTo.SII.Model.RecepcionAEC.RECEPCIONAEC recepcionAEC)
        {
            RESPUESTA respuestaAEC = null;
            if (aec == null)
            {
                throw new System.ArgumentNullException("aec debe ser un objeto");
            }

            if (recepcionAEC == null)
            {
                throw new System.ArgumentNullException("recepcionAEC debe ser un objeto");
            }

            if (recepcionAEC != null)
            {
                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2);

                SII.Controller.Auth auth = new SII.Controller.Auth();
                
                string token = await auth.getToken(recepcionAEC.RUTCOMPANY);

                string Resultado = SII.Controller.RPETCConsulta.getEstEnvio(token, recepcionAEC.TRACKID.ToString());
                respuestaAEC = DTETools.ConvertToRespuestaAEC(Resultado);
                if (respuestaAEC != null)
                {
                    if (respuestaAEC.RESP_BODY.ESTADO_ENVIO == "EOK")
                    {
                        // The stored row is found from the embedded document with the same
                        // partition and row keys that GenerarAEC uses.
                        TalsaTo.SII.Model.AEC.DTEDefTypeDocumento aecDocDte = (DTEDefTypeDocumento)aec.DocumentoAEC.Cesiones.DTECedido.DocumentoDTECedido.DTE.Item;
                        TalsaTo.Model.Table_DteEmitidos dteEmitido = await wrapper.ReadTableEntity<TalsaTo.Model.Table_DteEmitidos>(aecDocDte.Encabezado.Emisor.RUTEmisor.ToLower(), "T" + Convert.ToInt32(aecDocDte.Encabezado.IdDoc.TipoDTE) + "F" + aecDocDte.Encabezado.IdDoc.Folio, StaticConfig.Tables.DteEmitidos.ToString(), 1);
                        if (dteEmitido != null)
                        {
                            dteEmitido.EstadoCesion = respuestaAEC.RESP_BODY.DESC_ESTADO;
                            wrapper.UpdateTable((Microsoft.WindowsAzure.Storage.Table.TableEntity)dteEmitido, StaticConfig.Tables.DteEmitidos.ToString(), 1);
                        }
                    }
                }
            }
            return respuestaAEC;
        }
    }
}
