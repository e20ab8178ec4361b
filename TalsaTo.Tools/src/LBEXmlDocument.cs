/*
 * XmlDocument whose CreateElement moves any element requested in the standard XML-DSig namespace
 * into the SII namespace, keeping prefix and local name; other namespaces pass through unchanged.
 */
using System.Xml;

namespace TalsaTo.Tools
{
    public class LBEXmlDocument : XmlDocument
    {
        public string XmlDsigNamespaceURI { get; set; }
        public override XmlElement CreateElement(string prefix, string localName, string namespaceURI)
        {
            if (namespaceURI == "http://www.w3.org/2000/09/xmldsig#")
            {
                // The property is set only as a side effect of such a request.
                XmlDsigNamespaceURI = "http://www.sii.cl/SiiDte";
                return base.CreateElement(prefix, localName, this.XmlDsigNamespaceURI);
            }
            else
            {
                return base.CreateElement(prefix, localName, namespaceURI);
            }
        }
    }
}
