/*
 * Pieces of an XML-DSig signature in the W3C signature namespace. SignedInfo holds the
 * canonicalization method, the signature method and the reference, and KeyValue holds either a DSA
 * or an RSA key value.
 */
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model
{
    /// <summary>
    /// Comentario para la clase SignatureTypeSignedInfo
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public class SignatureTypeSignedInfo
    {

        public SignatureTypeSignedInfoCanonicalizationMethod CanonicalizationMethod { get; set; }

        public SignatureTypeSignedInfoSignatureMethod SignatureMethod { get; set; }

        public SignatureTypeSignedInfoReference Reference { get; set; }
    }

    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public class SignatureTypeKeyInfoKeyValue
    {
        private object itemField;
        /// <summary>
        /// On writing, the serializer picks DSAKeyValue or RSAKeyValue from Item's runtime type,
        /// and on reading it picks the type from the element name. Any other object type makes
        /// serialization fail.
        /// </summary>
        [XmlElement("DSAKeyValue", typeof(SignatureTypeKeyInfoKeyValueDSAKeyValue))]
        [XmlElement("RSAKeyValue", typeof(SignatureTypeKeyInfoKeyValueRSAKeyValue))]
        public object Item { get => itemField; set => itemField = value; }
    }
}
