/*
 * Signs and checks SII documents by sending each typed object through XML. The object is
 * serialized, loaded with whitespace preserved, and signed with the certificate over the #ID
 * reference of one element; the signed text is then read back into a new object, which is
 * returned. For an AEC and an EnvioRecibos, the inner signatures (each DTECedido and Cesion, each
 * Recibo) are placed first so that the outer signature covers them. Each Firmar swallows
 * exceptions and returns null when signing or re-reading fails. Valida gets the issuer's
 * certificate through SGO_DTE, and crearRsaDesdePEM builds an RSA key from PKCS#1 PEM text.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.DTE;
using TalsaTo.SII.Model.EnvioBoletas;
using TalsaTo.SII.Model.EnvioFolios;

namespace TalsaTo.Tools
{
    public static partial class DTETools
    {
        #region Firmar

        /// <summary>
        /// Signs the document element whose ID the reference names, the signature going last in
        /// the root (as IECVTools.Firmar); returns the signed document re-read from the signed
        /// XML, or null if any step fails. The check of the new signature does not change the
        /// result.
        /// </summary>
        public async static Task<ConsumoFolios> Firmar(ConsumoFolios consumoFolios, X509Certificate2 certificado)
        {
            XmlDocument xml = new XmlDocument();
            ConsumoFolios consumoFoliosTemp = null;
            try
            {
                // PreserveWhitespace must be set before LoadXml, because whitespace dropped after
                // signing would change the canonical form and break the digest.
                xml.PreserveWhitespace = true;
                xml.LoadXml(ConvertToString(consumoFolios, false, true));
                // Only the first DocumentoConsumoFolios is referenced. An empty array throws here,
                // and the catch turns that into a null result.
                Tools.firmarDocumentoXml(ref xml, certificado, "#" + consumoFolios.DocumentoConsumoFolios[0].ID);
                // The result is read from the signed XML, so it carries the new Signature. If that
                // text fails to parse, the result is also null.
                consumoFoliosTemp = ConvertToConsumoFolios(xml.InnerXml);
                bool sResult = Tools.VerificaDocumentoXml(xml, certificado);
            }
            catch (Exception) { }
            return consumoFoliosTemp;
        }

        /// <summary>
        /// Signs each DTECedido and Cesion separately, then the whole AEC over the ID of
        /// DocumentoAEC. Returns the re-read AEC, or null if signing or re-reading throws.
        /// </summary>
        public async static Task<TalsaTo.SII.Model.AEC.AEC> Firmar(TalsaTo.SII.Model.AEC.AEC aec, X509Certificate2 certificado)
        {
            XmlDocument xml = new XmlDocument();
            TalsaTo.SII.Model.AEC.AEC aecTemp = null;
            try
            {
                xml.PreserveWhitespace = true;
                xml.LoadXml(ConvertToString(aec, false, true));
                // DTECedido and each Cesion carry their own signature, made (and checked by
                // Valida) on the element alone; the AEC's signature then covers them.
                var nodos = xml.GetElementsByTagName("DTECedido").OfType<XmlElement>().Concat(xml.GetElementsByTagName("Cesion").OfType<XmlElement>()).ToList();
                // The elements are copied into a list before the loop, so that ReplaceChild does
                // not disturb a live XmlNodeList from GetElementsByTagName while it is being
                // walked.
                foreach (XmlElement nodo in nodos)
                {
                    XmlDocument xmlNodo = new XmlDocument();
                    xmlNodo.PreserveWhitespace = true;
                    // Each element is loaded into a document of its own, so the signature is
                    // computed over that element alone and attached to it as the root.
                    xmlNodo.LoadXml(nodo.OuterXml);
                    // The reference is the ID of the element's first child element. For example, a
                    // Cesion whose first child has ID X is signed over #X.
                    Tools.firmarDocumentoXml(ref xmlNodo, certificado, "#" + ((XmlElement)xmlNodo.DocumentElement.SelectSingleNode("*")).GetAttribute("ID"));
                    // ImportNode brings the signed copy into the outer document before it replaces
                    // the unsigned original.
                    nodo.ParentNode.ReplaceChild(xml.ImportNode(xmlNodo.DocumentElement, true), nodo);
                }
                // The AEC is signed last, so that its digest includes the inner signatures just
                // put in place.
                Tools.firmarDocumentoXml(ref xml, certificado, "#" + aec.DocumentoAEC.ID);
                aecTemp = ConvertToAEC(xml.InnerXml);
                bool sResult = Tools.VerificaElementoXml(xml, certificado, "AEC");
            }
            catch (Exception) { }
            return aecTemp;
        }

        /// <summary>
        /// Signs over the ID of Resultado. A null Resultado throws inside the try, so the result is
        /// null.
        /// </summary>
        public async static Task<TalsaTo.SII.Model.RespuestaDTE.RespuestaDTE> Firmar(TalsaTo.SII.Model.RespuestaDTE.RespuestaDTE respuestaDTE, X509Certificate2 certificado)
        {
            XmlDocument xml = new XmlDocument();
            TalsaTo.SII.Model.RespuestaDTE.RespuestaDTE respuestaDTETemp = null;
            try
            {
                xml.PreserveWhitespace = true;
                xml.LoadXml(ConvertToString(respuestaDTE, false, true));
                Tools.firmarDocumentoXml(ref xml, certificado, "#" + respuestaDTE.Resultado.ID);
                respuestaDTETemp = ConvertToRespuestaDTE(xml.InnerXml);
                bool sResult = Tools.VerificaDocumentoXml(xml, certificado);
            }
            catch (Exception) { }
            return respuestaDTETemp;
        }

        public async static Task<TalsaTo.SII.Model.EnvioRecibos.EnvioRecibos> Firmar(TalsaTo.SII.Model.EnvioRecibos.EnvioRecibos envioRecibos, X509Certificate2 certificado)
        {
            XmlDocument xml = new XmlDocument();
            TalsaTo.SII.Model.EnvioRecibos.EnvioRecibos envioRecibosTemp = null;
            try
            {
                xml.PreserveWhitespace = true;
                xml.LoadXml(ConvertToString(envioRecibos, false, true));
                // Each Recibo is signed (over its DocumentoRecibo) inside the envelope, then the set.
                foreach (XmlElement recibo in xml.GetElementsByTagName("Recibo").OfType<XmlElement>().ToList())
                {
                    // The ID of the Recibo's first child element gives that receipt's reference.
                    string idRecibo = ((XmlElement)recibo.SelectSingleNode("*")).GetAttribute("ID");
                    // The returned signature node is imported into xml and appended as the
                    // Recibo's last child.
                    recibo.AppendChild(xml.ImportNode(LBETools.ObtenerfirmaDocumentoXml(ref xml, certificado, "#" + idRecibo), true));
                }
                // The set is signed after the loop, so its signature covers every Recibo
                // signature.
                Tools.firmarDocumentoXml(ref xml, certificado, "#" + envioRecibos.SetRecibos.ID);
                envioRecibosTemp = ConvertToEnvioRecibos(xml.InnerXml);
                bool sResult = Tools.VerificaElementoXml(xml, certificado, "EnvioRecibos");
            }
            catch (Exception) { }
            return envioRecibosTemp;
        }

        /// <summary>
        /// Signs a stamped boleta; the stamp and signature are then checked against the CAF and
        /// the certificate (Valida), which does not change the result.
        /// </summary>
        public static BOLETADefType Firmar(BOLETADefType boleta, X509Certificate2 certificado, AUTORIZACION autorizacion)
        {
            XmlDocument xml = new XmlDocument();
            BOLETADefType boletaTemp = null;
            try
            {
                xml.PreserveWhitespace = true;
                xml.LoadXml(ConvertToString(boleta, false, true));
                // The boleta is signed over the ID of Documento, and Valida then checks the stamp
                // against the authorization passed in.
                Tools.firmarDocumentoXml(ref xml, certificado, "#" + boleta.Documento.ID);
                boletaTemp = ConvertToBoleta(xml.InnerXml);
                bool sResult = Valida(boletaTemp, certificado, autorizacion);
            }
            catch (Exception) { }
            return boletaTemp;
        }

        /// <summary>
        /// A regular DTE references the ID of Documento.
        /// </summary>
        public static DTE Firmar(DTE dte, X509Certificate2 certificado, AUTORIZACION autorizacion)
        {
            return FirmarDTE(dte, certificado, autorizacion, "#" + dte.Documento.ID);
        }

        /// <summary>
        /// An export DTE references the ID of Exportaciones instead; both kinds go through
        /// FirmarDTE.
        /// </summary>
        public static DTE FirmarExportacion(DTE dte, X509Certificate2 certificado, AUTORIZACION autorizacion)
        {
            return FirmarDTE(dte, certificado, autorizacion, "#" + dte.Exportaciones.ID);
        }

        /// <summary>
        /// Shared body of Firmar and FirmarExportacion, where URLReference is the # plus ID of the
        /// element to sign. Returns the re-read DTE, or null if signing or re-reading throws.
        /// </summary>
        private static DTE FirmarDTE(DTE dte, X509Certificate2 certificado, AUTORIZACION autorizacion, string URLReference)
        {
            XmlDocument xml = new XmlDocument();
            DTE dteTemp = null;
            try
            {
                xml.PreserveWhitespace = true;
                xml.LoadXml(ConvertToString(dte, false, true));
                Tools.firmarDocumentoXml(ref xml, certificado, URLReference);
                string resultadoRevision;
                dteTemp = ConvertToDTE(xml.InnerXml, out resultadoRevision);
                // The stamp is taken from Documento when one is present, otherwise from
                // Exportaciones, and is checked against the RSASK key of the authorization.
                bool rTEDDD = dteTemp.Documento != null ? Valida_TimbreDD(dteTemp.Documento.TED, autorizacion.RSASK) : Valida_TimbreDD(dteTemp.Exportaciones.TED, autorizacion.RSASK);
                // Because of the &&, the signature is not checked when the stamp check fails.
                bool sResult = rTEDDD && Tools.VerificaDocumentoXml(xml, certificado);
            }
            catch (Exception) { }
            return dteTemp;
        }

        #endregion

        #region Validar

        /// <summary>
        /// Checks the signature of a DTE (a Documento or an Exportaciones) with the issuer's
        /// certificate.
        /// </summary>
        public async static Task<bool> Valida(DTE dte)
        {
            // Documento is used whenever it is set. A DTE with neither Documento nor Exportaciones
            // throws here, because this is outside any try.
            string rutEmisor = dte.Documento != null ? dte.Documento.Encabezado.Emisor.RUTEmisor : dte.Exportaciones.Encabezado.Emisor.RUTEmisor;
            // When no certificate can be found, it arrives as null rather than as an exception.
            var certificado = await SGO_DTE.getCertificado(rutEmisor.Replace("-", ""));

            XmlDocument xml = new XmlDocument();
            xml.PreserveWhitespace = true;
            xml.LoadXml(ConvertToString(dte, false, true));

            return Tools.VerificaDocumentoXml(xml, certificado);
        }

        /// <summary>
        /// Checks the envelope's own signature (over SetDTE) with the issuer's certificate.
        /// </summary>
        public async static Task<bool> Valida(EnvioDTE envioDTE)
        {
            // The RutEmisor in the SetDTE header selects whose certificate checks the envelope.
            var certificado = await SGO_DTE.getCertificado(envioDTE.SetDTE.Caratula.RutEmisor.Replace("-", ""));

            XmlDocument xml = new XmlDocument();
            xml.PreserveWhitespace = true;
            xml.LoadXml(ConvertToString(envioDTE, false, true));

            return Tools.VerificaElementoXml(xml, certificado, "EnvioDTE");
        }

        #endregion

        /// <summary>
        /// The RSA key of a PEM "RSA PRIVATE KEY" (PKCS#1 DER: version, n, e, d, p, q, dp, dq,
        /// qinv), as the CAF's RSASK carries it.
        /// </summary>
        public static RSACryptoServiceProvider crearRsaDesdePEM(string pem)
        {
            // Removes the dash-delimited BEGIN and END lines and all whitespace, leaving only the
            // base64 body to decode.
            byte[] der = Convert.FromBase64String(Regex.Replace(pem, "-----[^-]*-----|\\s", ""));
            using (BinaryReader lector = new BinaryReader(new MemoryStream(der)))
            {
                // Reads a DER length. A byte below 0x80 is the length itself; otherwise its low
                // seven bits count the big-endian bytes that follow, so 0x82 0x01 0x00 gives 256.
                Func<int> largo = () =>
                {
                    int b = lector.ReadByte();
                    if (b < 0x80) return b;
                    int n = 0;
                    for (int i = 0; i < (b & 0x7f); i++) n = (n << 8) | lector.ReadByte();
                    return n;
                };
                // Reads one INTEGER and strips its leading zero bytes, always keeping at least
                // one, so 00 C3 becomes C3. The zero that DER adds to keep a high bit positive
                // would otherwise make the modulus one byte longer.
                Func<byte[]> entero = () =>
                {
                    if (lector.ReadByte() != 0x02) throw new CryptographicException("PEM: se esperaba un INTEGER");
                    byte[] v = lector.ReadBytes(largo());
                    int j = 0;
                    while (j < v.Length - 1 && v[j] == 0) j++;
                    byte[] r = new byte[v.Length - j];
                    Array.Copy(v, j, r, 0, r.Length);
                    return r;
                };
                // The length of the outer SEQUENCE is read and ignored, and the first INTEGER, the
                // version, is discarded.
                if (lector.ReadByte() != 0x30) throw new CryptographicException("PEM: se esperaba una SEQUENCE");
                largo();
                entero();
                RSAParameters p = new RSAParameters();
                p.Modulus = entero(); p.Exponent = entero(); p.D = entero();
                p.P = entero(); p.Q = entero(); p.DP = entero(); p.DQ = entero(); p.InverseQ = entero();
                // k is the modulus length in bytes and m is half of it rounded up, so k=128 gives
                // m=64 and k=129 gives m=65.
                int k = p.Modulus.Length, m = (k + 1) / 2;
                // Pads on the left with zeros to n bytes, which keeps the big-endian value; arrays
                // already that long pass through unchanged.
                Func<byte[], int, byte[]> ajustar = (v, n) =>
                {
                    if (v.Length >= n) return v;
                    byte[] r = new byte[n];
                    Array.Copy(v, 0, r, n - v.Length, v.Length);
                    return r;
                };
                // D must match the modulus length and the CRT values half of it, because
                // ImportParameters can fail on shorter arrays once their leading zeros were
                // stripped. A 127-byte D, for example, is padded to 128.
                p.D = ajustar(p.D, k); p.P = ajustar(p.P, m); p.Q = ajustar(p.Q, m);
                p.DP = ajustar(p.DP, m); p.DQ = ajustar(p.DQ, m); p.InverseQ = ajustar(p.InverseQ, m);
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                rsa.ImportParameters(p);
                return rsa;
            }
        }
    }
}
