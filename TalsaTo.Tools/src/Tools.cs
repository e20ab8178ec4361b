using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Threading.Tasks;
using System.Xml;
using TalsaTo.SII.Model;

namespace TalsaTo.Tools
{
    /// <summary>
    /// Signing, checking, stamping (TED) and the CAF/certificate look-ups shared by DTETools,
    /// IECVTools and the desktop program.
    /// </summary>
    public static partial class Tools
    {
        /// <summary>
        /// Last step reached by downloadCert, shown by the desktop program while it downloads.
        /// </summary>
        public static string ProcesoDescarga { get; set; } = "";

        public static void firmarDocumentoXml(ref XmlDocument xmldocument, X509Certificate2 certificado, string referenciaUri)
        {
            LBETools.firmarDocumentoXml(ref xmldocument, certificado, referenciaUri);
        }

        public static bool VerificaDocumentoXml(XmlDocument xmlDocument, X509Certificate2 certificado)
        {
            return LBETools.VerificaDocumentoXml(xmlDocument, certificado);
        }

        /// <summary>
        /// Checks the Signature that is a direct child of the first element named nombreElemento
        /// (the envelope's own signature, not those of the documents it carries).
        /// </summary>
        public static bool VerificaElementoXml(XmlDocument xmlDocument, X509Certificate2 certificado, string nombreElemento)
        {
            try
            {
                XmlElement elemento = (XmlElement)xmlDocument.GetElementsByTagName(nombreElemento)[0];
                XmlElement firma = elemento.ChildNodes.OfType<XmlElement>().Last(n => n.LocalName == "Signature");
                SignedXml signedXml = new SignedXml(xmlDocument);
                signedXml.LoadXml(firma);
                return signedXml.CheckSignature(certificado, true);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The CAF of the issuer that covers the folio for the document type (DTETools.ObtenerCafBlob).
        /// </summary>
        public static Task<AUTORIZACION> getCafAutorizacion(string rutEmisor, object folio, object tipoDTE)
        {
            return DTETools.ObtenerCafBlob(rutEmisor, (TalsaTo.SII.Model.DTE.DTEType)Convert.ToInt32(tipoDTE), Convert.ToInt32(folio));
        }

        /// <summary>
        /// The certificate blob of the company as stored (the serialized byte[]: callers drop its
        /// 27-byte header and 1-byte trailer) and its password, from the WCFCert table.
        /// </summary>
        public static async Task<Dictionary<byte[], string>> downloadCert(string rut)
        {
            var certificados = new Dictionary<byte[], string>();
            ProcesoDescarga = "Buscando certificado de " + rut;
            var wrapper = SGO_DTE.ObtenerWrapperCert(rut);
            var fila = wrapper.GetEntitieOfWCFCert_by_RowKey(SGO_DTE.ClaveRut(rut));
            if (fila == null)
            {
                ProcesoDescarga = "No hay certificado registrado para " + rut;
                return certificados;
            }
            ProcesoDescarga = "Descargando " + fila.BlobName;
            var blob = await wrapper.GetBlob(fila.BlobName, SGO_DTE.ClaveRut(rut));
            certificados.Add(await wrapper.DownloadBlobToByteArray(blob), fila.Password);
            ProcesoDescarga = "Certificado descargado: " + fila.BlobName;
            return certificados;
        }
    }
}
