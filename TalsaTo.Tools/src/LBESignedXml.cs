/*
 * Builds the XML for a computed XML-DSig signature, with the SII namespace in place of the
 * standard XML-DSig one. The base SignedXml does the signing. GetXml() then rebuilds each part of
 * the signature in a fresh document and moves every child into the SII namespace through
 * CambiarContextoElemento. ComputeSignature must run first, and GetXml must be called through an
 * LBESignedXml-typed reference, because it hides the base method rather than overriding it.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

namespace TalsaTo.Tools
{
    [XmlRootAttribute(Namespace = "http://www.sii.cl/SiiDte", IsNullable = false)]    
    public class LBESignedXml : SignedXml
    {
        XmlDocument documento;
        XmlElement elemento;

        /// <summary>
        /// Hides the base class's constant of the same name: unqualified uses here mean the SII
        /// namespace, while SignedXml.XmlDsigNamespaceUrl still names the standard XML-DSig one,
        /// which CambiarContextoElemento relies on.
        /// </summary>
        public const string XmlDsigNamespaceUrl = "http://www.sii.cl/SiiDte";

        /// <summary>
        /// Inicializa una nueva instancia de la clase TalsaTo.Tools.LBESignedXml con el documento XML especificado.
        /// </summary>
        /// <param name="document"></param>
        public LBESignedXml(XmlDocument document) : base (document)
        {
            this.documento = document;
        }
        /// <summary>
        /// Obtiene el elemento XML que contiene la firma XML de <see cref="T:System.Security.Cryptography.Xml.SignedXml"></see>.
        /// </summary>
        /// <returns>
        /// Devuelve un <see cref="T:System.Xml.XmlElement"></see> que representa el elemento XML de la clase <see cref="T:System.Security.Cryptography.Xml.SignedXml"></see>.
        /// </returns>
        public XmlElement GetXml()
        {
            // The result belongs to this new whitespace-preserving document, so it is unattached
            // and callers must import it into their own document.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.PreserveWhitespace = true;
            return GetXml(xmlDocument);
        }

        internal XmlElement GetXml(XmlDocument document)
        {
            XmlElement elemento = document.CreateElement("Signature", XmlDsigNamespaceUrl);
            if (!string.IsNullOrEmpty(Signature.Id))
                elemento.SetAttribute("Id", Signature.Id);
            if (SignedInfo == null)
                throw new CryptographicException("Cryptography_Xml_SignedInfoRequired");
            elemento.AppendChild(CambiarContextoElemento(SignedInfo.GetXml(), document));
            // SignatureValue is set by ComputeSignature, so calling GetXml before signing ends
            // here.
            if (SignatureValue == null)
                throw new CryptographicException("Cryptography_Xml_SignatureValueRequired");
            XmlElement xmlElement = document.CreateElement("SignatureValue", XmlDsigNamespaceUrl);
            xmlElement.AppendChild(document.CreateTextNode(Convert.ToBase64String(SignatureValue)));
            elemento.AppendChild(xmlElement);
            // KeyInfo is written only when it has clauses, and ObjectList entries that are not
            // DataObject are ignored.
            if (KeyInfo.Count > 0)
                elemento.AppendChild(CambiarContextoElemento(KeyInfo.GetXml(), document));
            foreach (object objectItem in Signature.ObjectList)
            {
                System.Security.Cryptography.Xml.DataObject dataObject = objectItem as System.Security.Cryptography.Xml.DataObject;
                if (dataObject != null)
                {
                    elemento.AppendChild(CambiarContextoElemento(dataObject.GetXml(), document));
                }
            }
            return elemento;
        }

        /// <summary>
        /// Cambias el xmlns Xml
        /// </summary>
        /// <param name="xmlElementoOrigen"></param>
        /// <param name="XmlDocumento"></param>
        /// <returns></returns>
        private XmlElement CambiarContextoElemento(XmlElement xmlElementoOrigen, XmlDocument XmlDocumento)
        {
            String comilla = '"'.ToString();
            // Only the name and inner XML are copied: the new element is unprefixed in the SII
            // namespace, and the source element's attributes are not carried over.
            XmlElement NodoTemp = XmlDocumento.CreateElement("", xmlElementoOrigen.Name, XmlDsigNamespaceUrl);
            // A plain text replace: every quoted occurrence of the standard namespace string in
            // the children, such as a child's xmlns declaration, becomes the quoted SII namespace
            // before the text is parsed again.
            NodoTemp.InnerXml = xmlElementoOrigen.InnerXml.Replace(comilla + SignedXml.XmlDsigNamespaceUrl + comilla, comilla + XmlDsigNamespaceUrl + comilla);
            return NodoTemp;
        }
    }
}
