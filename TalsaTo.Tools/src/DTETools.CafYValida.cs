/*
 * Finds the stored CAF authorization that covers a given folio, and verifies the signatures and
 * stamps of signed tax XML messages. The CAF lookup lists a company's CAF records for one document
 * type through the storage wrapper, downloads each blob in turn and returns the first whose range
 * holds the folio. Each Valida overload fetches the signer's certificate by RUT, serializes the
 * object back to compact XML and reloads it with whitespace preserved. It then hands that document
 * to a shared signature verifier. The AEC and boleta overloads chain several such checks and stop
 * at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.XPath;

using StorageAccountWrapper;

using TalsaTo.SII.Model;
using TalsaTo.SII.Model.EnvioBoletas;
using TalsaTo.SII.Model.RespuestaDTE;
using Model = TalsaTo.Model;

namespace TalsaTo.Tools
{
    public static partial class DTETools
    {

        #region Metodos CAF

        /// <summary>
        /// Returns the first CAF whose document type matches TpoDoc and whose range D..H contains
        /// Folio, inclusive at both ends. It returns null when none matches, when the record list
        /// is null or empty, or when any step throws, since every exception is caught. Records are
        /// tried in the order the wrapper returns them. Each blob is downloaded and parsed before
        /// its range is known, so a company with many CAFs costs one download per record until a
        /// hit.
        /// </summary>
        public async static Task<AUTORIZACION> ObtenerCafBlob(string RutOwner, TalsaTo.SII.Model.DTE.DTEType TpoDoc, int Folio)
        {            
            AUTORIZACION autorizacion;

            try
            {
                // Two connection strings are built for the same account, one per key, and both are
                // handed to the wrapper.
                string connString = String.Format(
                    StaticConfig._connStringFormat,
                    StaticConfig._accountName,
                    StaticConfig._accountKey1
                );

                string connString2 = String.Format(
                                StaticConfig._connStringFormat,
                                StaticConfig._accountName,
                                StaticConfig._accountKey2
                );

                var idTalsaTo = Guid.NewGuid().ToString();

                StorageAccountWrapper.StorageAccountWrapper storageAccountWrapper = null;

                string[] aBlobName = null;

                // Normalizes the RUT to digits plus check digit with a single hyphen:
                // "12.345.678-9" becomes "123456789" and then "12345678-9". An empty RUT makes
                // Insert receive index -1 and throw, which the catch turns into a null result.
                RutOwner = RutOwner.Replace(".", "").Replace("-", "");

                RutOwner = RutOwner.Insert(RutOwner.Length - 1, "-");

                // The wrapper is bound to the normalized RUT and the WCFCaf table name, and the
                // same RUT is used for every blob call below.
                if (storageAccountWrapper == null) storageAccountWrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, RutOwner, null, StaticConfig.Tables.WCFCaf.ToString());

                // TpoDoc is passed as its integer enum value.
                List<Model.Table_WCFCafModel> entitiesCafCaf = storageAccountWrapper.GetEntitieOfWCFCaf_by_IDEmpresa_TipoDTE_Estado(RutOwner, Convert.ToInt32(TpoDoc), true);

                // Se itera cada registro de caf de la cloud para encontrar el que se quiere.
                if (entitiesCafCaf != null)
                {
                    foreach (Model.Table_WCFCafModel ItemTabla in entitiesCafCaf)
                    {
                        var blobName = ItemTabla.BlobName;
                        var separador = new char[] { '/' };

                        aBlobName = blobName.Split(separador);

                        var ExisteBlob = await storageAccountWrapper.ExistsBlob(blobName, RutOwner);
                        var blobDocumento = await storageAccountWrapper.GetBlob(blobName, RutOwner);
                        var ContenidoXml = (string)await storageAccountWrapper.DownloadBlob(blobDocumento);

                        // Parsing happens before the type and range test. A blob that fails to
                        // parse throws and ends the whole search with null rather than moving on
                        // to the next record.
                        autorizacion = ConvertToCafAutorizacion(ContenidoXml);

                        // With D = 1 and H = 100, folios 1 and 100 match and 101 does not. The
                        // document type is checked again here against the CAF content itself, not
                        // only against the table row.
                        if (autorizacion.CAF.DA.TD == TpoDoc
                        && Convert.ToInt32(autorizacion.CAF.DA.RNG.D) <= Folio &&
                        Convert.ToInt32(autorizacion.CAF.DA.RNG.H) >= Folio)
                        {
                            return autorizacion;
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Failures are not rethrown, so callers see the same null as for a folio that no
                // CAF covers.
                var Mensaje = ex.Message;
            }

            return null;
        }
        #endregion

        #region Método de Validación

        /// <summary>
        /// Verifies a response message's signature with the certificate of its responding RUT. The
        /// hyphen is removed and the text lowercased, so a check digit K is looked up as k.
        /// </summary>
        public async static Task<bool> Valida(RespuestaDTE respuestaDTE)
        {
            var certificado = await SGO_DTE.getCertificado(respuestaDTE.Resultado.Caratula.RutResponde.Replace("-", "").ToLower());

            XmlDocument xml = new XmlDocument();
            string sEnvioDTETEmp = ConvertToString(respuestaDTE, false, true);

            // Whitespace nodes must survive loading so the verifier sees the same text that was
            // signed. Dropping them would change the canonical form, and the digest would no
            // longer match.
            xml.PreserveWhitespace = true;
            xml.LoadXml(sEnvioDTETEmp);

            bool rFirma = Tools.VerificaDocumentoXml(xml, certificado);

            return rFirma;
        }

        /// <summary>
        /// Same steps as the response overload, keyed by the receipt set's responding RUT, also
        /// lowercased.
        /// </summary>
        public async static Task<bool> Valida(TalsaTo.SII.Model.EnvioRecibos.EnvioRecibos envioRecibosDTE)
        {
            var certificado = await SGO_DTE.getCertificado(envioRecibosDTE.SetRecibos.Caratula.RutResponde.Replace("-", "").ToLower());

            XmlDocument xml = new XmlDocument();
            string sEnvioDTETEmp = ConvertToString(envioRecibosDTE, false, true);

            xml.PreserveWhitespace = true;
            xml.LoadXml(sEnvioDTETEmp);

            bool rFirma = Tools.VerificaDocumentoXml(xml, certificado);

            return rFirma;
        }

        /// <summary>
        /// Validates an assignment in four ordered stages, returning the first false at once. The
        /// stages are the signature on the AEC element, the embedded DTE through its own Valida
        /// overload, then the DTECedido and Cesion signatures. The AEC, DTECedido and Cesion checks
        /// use the assignor's certificate. The assignor RUT loses its hyphen but keeps its case.
        /// </summary>
        public async static Task<bool> Valida(TalsaTo.SII.Model.AEC.AEC aec)
        {
            // Validación del AEC
            var certificado = await SGO_DTE.getCertificado(aec.DocumentoAEC.Caratula.RutCedente.Replace("-", ""));

            XmlDocument xml = new XmlDocument();
            string sAECTEmp = ConvertToString(aec, false, true);

            xml.PreserveWhitespace = true;
            xml.LoadXml(sAECTEmp);

            bool Validacion = Tools.VerificaElementoXml(xml, certificado, "AEC");

            if (!Validacion)
            {
                return Validacion;
            }

            // Only the first DTE element is taken. If there is none, the indexer yields null and
            // reading OuterXml throws, which this method does not catch.
            System.Xml.XmlElement nodoDTE = (System.Xml.XmlElement)xml.GetElementsByTagName("DTE")[0];

            string sMensaje = "";
            var dte = ConvertToDTE(nodoDTE.OuterXml, out sMensaje);

            Validacion = await Valida(dte);

            if (!Validacion)
            {
                return Validacion;
            }

            XmlElement nodoDTECedido = (XmlElement)xml.GetElementsByTagName("DTECedido")[0];
            var dteCedido = ConvertToDTECedidoDefType(nodoDTECedido.OuterXml);

            // The DTECedido node is copied into a document of its own, whitespace kept, so its
            // signature is checked as a standalone document rather than inside the AEC.
            XmlDocument xmlNodo = new XmlDocument();
            xmlNodo.PreserveWhitespace = true;
            xmlNodo.LoadXml(nodoDTECedido.OuterXml);

            Validacion = Tools.VerificaDocumentoXml(xmlNodo, certificado);

            if (!Validacion)
            {
                return Validacion;
            }

            XmlElement nodoCesion = (XmlElement)xml.GetElementsByTagName("Cesion")[0];
            var cesion = ConvertToCesionDefType(nodoCesion.OuterXml);

            // Cesion gets the same standalone treatment and is checked with the same certificate
            // as DTECedido.
            xmlNodo = new XmlDocument();
            xmlNodo.PreserveWhitespace = true;
            xmlNodo.LoadXml(nodoCesion.OuterXml);

            Validacion = Tools.VerificaDocumentoXml(xmlNodo, certificado);

            if (!Validacion)
            {
                return Validacion;
            }

            return Validacion;
        }

        /// <summary>
        /// Checks the signature on the element named EnvioBOLETA using the issuer's certificate;
        /// the RUT keeps its case here.
        /// </summary>
        public async static Task<bool> Valida(EnvioBOLETA envioBoletasDTE)
        {
            var certificado = await SGO_DTE.getCertificado(envioBoletasDTE.SetDTE.Caratula.RutEmisor.Replace("-", ""));

            XmlDocument xml = new XmlDocument();
            string sEnvioDTETEmp = ConvertToString(envioBoletasDTE, false, true);

            xml.PreserveWhitespace = true;
            xml.LoadXml(sEnvioDTETEmp);

            bool rFirma = Tools.VerificaElementoXml(xml, certificado, "EnvioBOLETA");

            return rFirma;
        }

        /// <summary>
        /// Verifies the whole book of boletas with the certificate of the book's issuer RUT.
        /// </summary>
        public async static Task<bool> Valida(TalsaTo.SII.Model.LibroBoletas.LibroBoleta libroBoletas)
        {
            var certificado = await SGO_DTE.getCertificado(libroBoletas.EnvioLibro.Caratula.RutEmisorLibro.Replace("-", ""));

            XmlDocument xml = new XmlDocument();
            string sLibroBoletasTemp = ConvertToString(libroBoletas, false, true);

            xml.PreserveWhitespace = true;
            xml.LoadXml(sLibroBoletasTemp);

            bool rFirma = Tools.VerificaDocumentoXml(xml, certificado);

            return rFirma;
        }

        /// <summary>
        /// Only the first consumption document and its first cover are read for the RUT. An empty
        /// array throws IndexOutOfRangeException, which is not caught here.
        /// </summary>
        public async static Task<bool> Valida(TalsaTo.SII.Model.EnvioFolios.ConsumoFolios consumoFolios)
        {
            var certificado = await SGO_DTE.getCertificado(consumoFolios.DocumentoConsumoFolios[0].Caratula[0].RutEmisor.Replace("-", ""));

            XmlDocument xml = new XmlDocument();
            string sEnvioConsumoFoliosTEmp = ConvertToString(consumoFolios, false, true);

            xml.PreserveWhitespace = true;
            xml.LoadXml(sEnvioConsumoFoliosTEmp);

            bool rFirma = Tools.VerificaDocumentoXml(xml, certificado);

            return rFirma;
        }

        /// <summary>
        /// Validates a boleta in two stages: the TED stamp against the RSASK of the CAF found for
        /// issuer, folio and type, then the document signature. A failed stamp returns false
        /// without checking the signature. Both the certificate and the CAF are fetched on every
        /// call.
        /// </summary>
        public async static Task<bool> Valida(BOLETADefType Boleta)
        {
            var encabezadoBoleta = Boleta.Documento.Encabezado;

            // Se optiene el certificado y el caf.
            var certificado = await SGO_DTE.getCertificado(encabezadoBoleta.Emisor.RUTEmisor.Replace("-", ""));
            var Autorizacion = await Tools.getCafAutorizacion(encabezadoBoleta.Emisor.RUTEmisor.Replace("-", ""), encabezadoBoleta.IdDoc.Folio, encabezadoBoleta.IdDoc.TipoDTE);

            // Se valida el timbre
            bool rTEDDD = Valida_TimbreDD(Boleta.Documento.TED, Autorizacion.RSASK);

            if (!rTEDDD) return false;

            XmlDocument xml = new XmlDocument();
            string sBoletaTemp = ConvertToString(Boleta, false, true);

            xml.PreserveWhitespace = true;
            xml.LoadXml(sBoletaTemp);

            bool rFirma = Tools.VerificaDocumentoXml(xml, certificado);

            return rFirma;
        }

        /// <summary>
        /// Same two stages as the async overload, but the caller supplies the certificate and CAF,
        /// so no lookup is made. Autorizacion must not be null, because its RSASK is read first.
        /// </summary>
        public static bool Valida(BOLETADefType Boleta, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado, AUTORIZACION Autorizacion)
        {
            var encabezadoBoleta = Boleta.Documento.Encabezado;

            // Se valida el timbre
            bool rTEDDD = Valida_TimbreDD(Boleta.Documento.TED, Autorizacion.RSASK);

            if (!rTEDDD) return false;

            XmlDocument xml = new XmlDocument();
            string sBoletaTemp = ConvertToString(Boleta, false, true);

            xml.PreserveWhitespace = true;
            xml.LoadXml(sBoletaTemp);

            bool rFirma = Tools.VerificaDocumentoXml(xml, certificado);

            return rFirma;
        }

        /// <summary>
        /// Re-encodes text through UTF-8 into ISO-8859-1 so that only Latin-1 characters survive.
        /// "año" comes back unchanged, while "€", absent from ISO-8859-1, becomes the encoder's
        /// fallback "?". The result is still a .NET string; only its characters change. Null input
        /// throws inside the try and yields null, as does any other failure.
        /// </summary>
        public static string ConvertToISO8859_1(string xml)
        {
            string outTxt = null;
            try
            {
                var isoEncoding = Encoding.GetEncoding("ISO-8859-1");
                var utf8 = Encoding.UTF8;

                byte[] utfBytes = utf8.GetBytes(xml);
                byte[] isoBytes = Encoding.Convert(utf8, isoEncoding, utfBytes);

                outTxt = isoEncoding.GetString(isoBytes);
            }
            catch (Exception) { }

            return outTxt;
        }

        #endregion
    }
}
