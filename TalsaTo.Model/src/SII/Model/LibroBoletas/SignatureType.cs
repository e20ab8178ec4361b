/*
 * Classes that hold a boleta book's signature in the SiiDte namespace rather than the xmldsig one.
 * SignatureType holds SignedInfo, SignatureValue and KeyInfo, and each nested class maps one
 * element below them. Unlike the xmldsig classes in TalsaTo.SII.Model, the digest, signature
 * value, key parts and certificate are strings rather than byte arrays, so they are written as
 * given, with no base64 conversion by the serializer. Each XmlType carries a LibroBoletas prefix,
 * which keeps these XML type names apart from other classes with the same simple name.
 */
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.LibroBoletas
{
    /// <summary>
    /// The signature as LibroBOLETA_v10 declares it (SiiDte:SignatureType): the xmldsig elements in the
    /// SII's namespace, as LBETools signs a book (LBEXmlDocument, LBESignedXml).
    /// </summary>
    [Serializable]
    [XmlType("LibroBoletasSignatureType", Namespace = "http://www.sii.cl/SiiDte")]
    public class SignatureType
    {
        public SignatureTypeSignedInfo SignedInfo { get; set; }
        public string SignatureValue { get; set; }
        public SignatureTypeKeyInfo KeyInfo { get; set; }
    }

    [XmlType("LibroBoletasSignedInfo", Namespace = "http://www.sii.cl/SiiDte")]
    public class SignatureTypeSignedInfo
    {
        public SignatureTypeAlgoritmo CanonicalizationMethod { get; set; }
        public SignatureTypeAlgoritmo SignatureMethod { get; set; }
        public SignatureTypeSignedInfoReference Reference { get; set; }
    }

    [XmlType("LibroBoletasAlgoritmo", Namespace = "http://www.sii.cl/SiiDte")]
    public class SignatureTypeAlgoritmo
    {
        /// <summary>
        /// Algorithm is an attribute and the class has no other member, so CanonicalizationMethod,
        /// SignatureMethod, each Transform and DigestMethod are written as empty elements that
        /// carry only this attribute.
        /// </summary>
        [XmlAttribute(DataType = "anyURI")]
        public string Algorithm { get; set; }
    }

    [XmlType("LibroBoletasReference", Namespace = "http://www.sii.cl/SiiDte")]
    public class SignatureTypeSignedInfoReference
    {
        /// <summary>
        /// Without XmlElement the array gets a Transforms wrapper element, holding one Transform
        /// per entry; a null array writes no wrapper.
        /// </summary>
        [XmlArrayItem("Transform")]
        public SignatureTypeAlgoritmo[] Transforms { get; set; }
        public SignatureTypeAlgoritmo DigestMethod { get; set; }
        public string DigestValue { get; set; }
        [XmlAttribute(DataType = "anyURI")]
        public string URI { get; set; }
    }

    [XmlType("LibroBoletasKeyInfo", Namespace = "http://www.sii.cl/SiiDte")]
    public class SignatureTypeKeyInfo
    {
        /// <summary>
        /// KeyValue and X509Data are set independently, and either one is left out of the XML while
        /// it is null.
        /// </summary>
        public SignatureTypeKeyInfoKeyValue KeyValue { get; set; }
        public SignatureTypeKeyInfoX509Data X509Data { get; set; }
    }

    [XmlType("LibroBoletasKeyValue", Namespace = "http://www.sii.cl/SiiDte")]
    public class SignatureTypeKeyInfoKeyValue
    {
        public SignatureTypeKeyInfoKeyValueRSAKeyValue RSAKeyValue { get; set; }
    }

    [XmlType("LibroBoletasRSAKeyValue", Namespace = "http://www.sii.cl/SiiDte")]
    public class SignatureTypeKeyInfoKeyValueRSAKeyValue
    {
        public string Modulus { get; set; }
        public string Exponent { get; set; }
    }

    [XmlType("LibroBoletasX509Data", Namespace = "http://www.sii.cl/SiiDte")]
    public class SignatureTypeKeyInfoX509Data
    {
        public string X509Certificate { get; set; }
    }
}
