// xmldsig Signature of the SII documents, generated once with Mono xsd from ../shared/sii-xsd/xmldsignature_v10.xsd.
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model
{
    [XmlType(Namespace="http://www.w3.org/2000/09/xmldsig#")]
    [XmlRoot("Signature", Namespace="http://www.w3.org/2000/09/xmldsig#", IsNullable=false)]
    public partial class SignatureType
    {
        /// <summary>
        /// XmlRoot lets this class be serialized on its own as a Signature element in the xmldsig
        /// namespace.
        /// </summary>
        public SignatureTypeSignedInfo SignedInfo { get; set; }
        public string SignatureValue { get; set; }
        public SignatureTypeKeyInfo KeyInfo { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public partial class SignatureTypeKeyInfo
    {
        public SignatureTypeKeyInfoKeyValue KeyValue { get; set; }
        public SignatureTypeKeyInfoX509Data X509Data { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public partial class SignatureTypeKeyInfoX509Data
    {
        /// <summary>
        /// The base64Binary type turns the bytes into base64 text when writing and back into raw
        /// bytes when reading.
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] X509Certificate { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public partial class SignatureTypeSignedInfoCanonicalizationMethod
    {
        /// <summary>
        /// Each new instance starts with the c14n URI, so only a different algorithm needs to be
        /// set.
        /// </summary>
        [XmlAttribute(DataType="anyURI")]
        public string Algorithm { get; set; } = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";
    }

    [XmlType(AnonymousType=true, Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public partial class SignatureTypeSignedInfoReference
    {
        public SignatureTypeSignedInfoReferenceTransforms Transforms { get; set; }
        public SignatureTypeSignedInfoReferenceDigestMethod DigestMethod { get; set; }
        /// <summary>
        /// DigestValue is held as raw bytes and written as base64.
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] DigestValue { get; set; }
        /// <summary>
        /// URI is written as an attribute of Reference, in the # plus ID form that the signing code
        /// passes.
        /// </summary>
        [XmlAttribute(DataType="anyURI")]
        public string URI { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public partial class SignatureTypeSignedInfoSignatureMethod
    {
        /// <summary>
        /// The attribute's type is the enum from the EnvioBoletas model namespace, so the attribute
        /// text is that enum's XML mapping.
        /// </summary>
        [XmlAttribute]
        public EnvioBoletas.SignatureTypeSignedInfoSignatureMethodAlgorithm Algorithm { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public partial class SignatureTypeKeyInfoKeyValueDSAKeyValue
    {
        /// <summary>
        /// The DSA key parts are each held as raw bytes and written as base64 text.
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] P { get; set; }
        [XmlElement(DataType="base64Binary")]
        public byte[] Q { get; set; }
        [XmlElement(DataType="base64Binary")]
        public byte[] G { get; set; }
        [XmlElement(DataType="base64Binary")]
        public byte[] Y { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public partial class SignatureTypeKeyInfoKeyValueRSAKeyValue
    {
        /// <summary>
        /// The RSA modulus and exponent are held as raw bytes and written as base64, in the same
        /// form as RSAParameters.Modulus and Exponent.
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] Modulus { get; set; }
        [XmlElement(DataType="base64Binary")]
        public byte[] Exponent { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public partial class SignatureTypeSignedInfoReferenceDigestMethod
    {
        /// <summary>
        /// Each new instance starts with the SHA-1 digest URI.
        /// </summary>
        [XmlAttribute(DataType="anyURI")]
        public string Algorithm { get; set; } = "http://www.w3.org/2000/09/xmldsig#sha1";
    }

    [XmlType(AnonymousType=true, Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public partial class SignatureTypeSignedInfoReferenceTransforms
    {
        /// <summary>
        /// Transforms holds a single Transform, not an array, so it can carry only one transform.
        /// </summary>
        public SignatureTypeSignedInfoReferenceTransformsTransform Transform { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.w3.org/2000/09/xmldsig#")]
    public partial class SignatureTypeSignedInfoReferenceTransformsTransform
    {
        /// <summary>
        /// Algorithm has no default. It stays null, and the attribute is left out, until it is set.
        /// </summary>
        [XmlAttribute(DataType="anyURI")]
        public string Algorithm { get; set; }
    }
}
