/*
 * Signs a LibroBoleta and checks XML-DSig signatures on XML documents. Firmar serializes the book,
 * loads it into an LBEXmlDocument, signs it through LBESignedXml and parses the signed XML back
 * into a LibroBoleta. The signing methods build the same signature: one reference by URI with a
 * C14N transform, SHA-1 digest, RSA-SHA1, and a KeyInfo holding the RSA key value and the
 * certificate. They differ in the SignedXml class used and in whether the element is returned or
 * appended to the root.
 */
using TalsaTo.SII;
using TalsaTo.SII.Model.LibroBoletas;
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using CustomSignature = System.Security.Cryptography.Xml;


namespace TalsaTo.Tools
{
    public static class LBETools
    {
        /// <summary>
        /// Firma un Libro de Boletas
        /// </summary>
        /// <param name="libroBoletas"></param>
        /// <param name="certificado"></param>
        /// <returns></returns>
        public async static System.Threading.Tasks.Task<LibroBoleta> Firmar(LibroBoleta libroBoletas, X509Certificate2 certificado)
        {
            // Declared as LBEXmlDocument so the ref argument below binds to the LBEXmlDocument
            // overload; a ref parameter needs the exact type, so the XmlDocument overload cannot
            // take it.
            LBEXmlDocument xml = new LBEXmlDocument();
            LibroBoleta libroBoletasTemp = null;
            string sLibroBoletasTemp = DTETools.ConvertToString(libroBoletas, false, true);

            try
            {
                // SignedXml resolves this fragment to the element whose Id, id or ID attribute is
                // EnvioLibro, and ComputeSignature throws if none matches.
                string URLReference = "#EnvioLibro";
                // Set before LoadXml so whitespace text is kept in the content that gets digested.
                xml.PreserveWhitespace = true;
                xml.LoadXml(sLibroBoletasTemp);
                firmarDocumentoXml(ref xml, certificado, URLReference);
                // Read after signing, so the returned object is parsed from XML with the Signature
                // element appended to its root.
                libroBoletasTemp = DTETools.ConvertToLibroBoletas(xml.InnerXml);
                Boolean sResult = await DTETools.Valida(libroBoletasTemp);

            }
            catch (Exception)
            {

            }

            // Null if loading, signing or converting the XML back to a LibroBoleta throws.
            return libroBoletasTemp;
        }

        /// <summary>
        /// Builds the same signature as the XmlDocument overload of firmarDocumentoXml but returns
        /// the Signature element, unattached and in the standard XML-DSig namespace, instead of
        /// appending it; any exception gives null.
        /// </summary>
        public static XmlElement ObtenerfirmaDocumentoXml(ref XmlDocument xmldocument, X509Certificate2 certificado, string referenciaUri)
        {
            try
            {
                SignedXml signedXml = new SignedXml(xmldocument);
                RSA rsaKey = null;
                signedXml.SigningKey = rsaKey;
                signedXml.SigningKey = certificado.PrivateKey;
                Signature XMLSignature = signedXml.Signature;
                Reference Reference = new Reference();
                Reference.Uri = referenciaUri;
                Reference.AddTransform(new XmlDsigC14NTransform());
                // The SII's schema fixes RSA-SHA1 and SHA-1 (newer runtimes default to SHA-256).
                Reference.DigestMethod = SignedXml.XmlDsigSHA1Url;
                XMLSignature.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
                XMLSignature.SignedInfo.AddReference(Reference);
                KeyInfo keyInfo = new KeyInfo();
                // RSAKeyValue writes only the public modulus and exponent, and KeyInfoX509Data
                // writes the certificate, so a verifier can take the key from the Signature
                // itself.
                keyInfo.AddClause(new RSAKeyValue((RSA)certificado.PrivateKey));
                keyInfo.AddClause(new KeyInfoX509Data(certificado));
                XMLSignature.KeyInfo = keyInfo;
                signedXml.ComputeSignature();
                XmlElement xmldigitalSignature = signedXml.GetXml();
                return xmldigitalSignature;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Firma un Documento XML
        /// </summary>
        /// <param name="xmldocument"></param>
        /// <param name="certificado"></param>
        /// <param name="referenciaUri"></param>
        public static void firmarDocumentoXml(ref XmlDocument xmldocument, X509Certificate2 certificado, string referenciaUri)
        {
            try
            {
                // The CustomSignature alias names System.Security.Cryptography.Xml itself, so this
                // is the standard SignedXml and the Signature element stays in the XML-DSig
                // namespace.
                CustomSignature.SignedXml signedXml = new CustomSignature.SignedXml(xmldocument);
                RSA rsaKey = null;
                signedXml.SigningKey = rsaKey;
                // Without an RSA private key the cast below throws, and the exception goes to the
                // caller.
                signedXml.SigningKey = certificado.PrivateKey;
                CustomSignature.Signature XMLSignature = signedXml.Signature;
                CustomSignature.Reference Reference = new CustomSignature.Reference();
                Reference.Uri = referenciaUri;
                Reference.AddTransform(new CustomSignature.XmlDsigC14NTransform());
                // The SII's schema fixes RSA-SHA1 and SHA-1 (newer runtimes default to SHA-256).
                Reference.DigestMethod = CustomSignature.SignedXml.XmlDsigSHA1Url;
                XMLSignature.SignedInfo.SignatureMethod = CustomSignature.SignedXml.XmlDsigRSASHA1Url;
                XMLSignature.SignedInfo.AddReference(Reference);
                CustomSignature.KeyInfo keyInfo = new CustomSignature.KeyInfo();
                keyInfo.AddClause(new CustomSignature.RSAKeyValue((RSA)certificado.PrivateKey));
                keyInfo.AddClause(new CustomSignature.KeyInfoX509Data(certificado));
                XMLSignature.KeyInfo = keyInfo;
                signedXml.ComputeSignature();
                XmlElement xmldigitalSignature = signedXml.GetXml();
                // GetXml returns an element owned by another document, so it is imported first and
                // then appended as the last child of the root element.
                xmldocument.DocumentElement.AppendChild(xmldocument.ImportNode(xmldigitalSignature, true));
            }
            catch (Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true only when the first Signature element verifies against the given
        /// certificate; a missing Signature element or any exception gives false.
        /// </summary>
        public static bool VerificaDocumentoXml(XmlDocument xmlDocument, X509Certificate2 certificado)
        {
            try
            {
                CustomSignature.SignedXml signedXml = new CustomSignature.SignedXml(xmlDocument);
                // Matched by qualified name, so only an unprefixed Signature element is found,
                // whatever its namespace; with none, nodeList[0] is null and LoadXml throws into a
                // catch. Passing true to CheckSignature verifies with the certificate's public key
                // without validating the certificate.
                XmlNodeList nodeList = xmlDocument.GetElementsByTagName("Signature");
                //le entrego a signed xml el elemento firma
                signedXml.LoadXml((XmlElement)nodeList[0]);
                //entrego la firma XmlElement y el certificado X509Certificate2
                return signedXml.CheckSignature(certificado, true);
            }
            catch (CryptographicException cryptEx)
            {
                return false;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Overload used by Firmar: it signs through LBESignedXml, so the appended Signature
        /// element and its children are in the SII namespace rather than the XML-DSig one.
        /// </summary>
        public static void firmarDocumentoXml(ref LBEXmlDocument xmldocument, X509Certificate2 certificado, string referenciaUri)
        {
            try
            {
                LBESignedXml signedXml = new LBESignedXml(xmldocument);
                RSA rsaKey = null;
                signedXml.SigningKey = rsaKey;
                signedXml.SigningKey = certificado.PrivateKey;
                Signature XMLSignature = signedXml.Signature;
                Reference Reference = new Reference();
                Reference.Uri = referenciaUri;
                Reference.AddTransform(new XmlDsigC14NTransform());
                Reference.DigestMethod = SignedXml.XmlDsigSHA1Url;
                XMLSignature.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
                XMLSignature.SignedInfo.AddReference(Reference);
                KeyInfo keyInfo = new KeyInfo();
                keyInfo.AddClause(new RSAKeyValue((RSA)certificado.PrivateKey));
                keyInfo.AddClause(new KeyInfoX509Data(certificado));
                XMLSignature.KeyInfo = keyInfo;
                signedXml.ComputeSignature();
                // signedXml is typed LBESignedXml, so this calls its GetXml; through a SignedXml
                // reference the base method would run and keep the standard namespace.
                XmlElement xmldigitalSignature = signedXml.GetXml();
                xmldocument.DocumentElement.AppendChild(xmldocument.ImportNode(xmldigitalSignature, true));
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Copiar los Nodos recursivamente desde un documento a otro
        /// </summary>
        /// <param name="ListaNodos"></param>
        /// <param name="NodoDestino"></param>
        private static void CopiarNodos(XmlNodeList ListaNodos, ref XmlNode NodoDestino, XmlDocument XmlDocumento)
        {

            foreach (XmlNode Nodo in ListaNodos)
            {
                XmlNode NodoTemp = null;

                // Each copy is an unprefixed element with the source node's name in the SII
                // namespace, its content taken from the source's inner XML.
                NodoTemp = XmlDocumento.CreateElement("", Nodo.Name, "http://www.sii.cl/SiiDte");
                NodoTemp.InnerXml = Nodo.InnerXml;

                NodoDestino.AppendChild(NodoTemp);

                CopiarNodos(Nodo.ChildNodes, ref NodoTemp, XmlDocumento);
            }
        }

        /// <summary>
        /// Asignar el prefijo SiiDte a los nodos de la firma
        /// </summary>
        /// <param name="prefix"></param>
        /// <param name="node"></param>
        private static void AsignarPrefijo(string prefix, XmlNode node)
        {
            // Sets the prefix on the node and then depth-first on each child node; attributes are
            // not in ChildNodes and keep their prefixes.
            node.Prefix = prefix;

            foreach (XmlNode child in node.ChildNodes)
            {
                AsignarPrefijo(prefix, child);
            }
        }

        /// <summary>
        /// Reemplaza la firma un EnvioDTE ya firmadoy ternominado
        /// </summary>
        /// <param name="signature"></param>
        /// <param name="newValue"></param>
        private static void ReemplazarFirma(XmlElement signature, string newValue)
        {
            if (signature == null)
                throw new ArgumentNullException("signature");

            if (signature.OwnerDocument == null)
                throw new ArgumentException("No owner document", "signature");

            XmlNamespaceManager nsm = new XmlNamespaceManager(signature.OwnerDocument.NameTable);
            nsm.AddNamespace("ds", "http://www.w3.org/2000/09/xmldsig#");

            // SignatureValue is sought as a direct child in the XML-DSig namespace through the ds
            // prefix registered above; a Signature in the SII namespace does not match and reaches
            // the throw below.
            XmlNode node = signature.SelectSingleNode("ds:SignatureValue", nsm);

            if (node == null)
                throw new Exception("Signature does not contain 'ds:SignatureValue'");

            // newValue is parsed as XML content, so a plain Base64 string becomes the element's
            // text.
            node.InnerXml = newValue;

        }
    }
}
