using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model
{
    /// <summary>
    /// SII signature over the CAF's DA element: the algorithm attribute and the base64 text as read.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [Serializable]
    public class AUTORIZACIONCAFFRMA
    {
        [XmlAttribute]
        public string algoritmo { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    /// <summary>
    /// RSA public key of the CAF: modulus and exponent kept as the base64 text of the file.
    /// </summary>
    [XmlType(AnonymousType = true)]
    [Serializable]
    public class AUTORIZACIONCAFDARSAPK
    {
        public string M { get; set; }

        public string E { get; set; }
    }

    /// <summary>
    /// EnvioDTE envelope: the signed set of DTE and its signature.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = "http://www.sii.cl/SiiDte")]
    [XmlRoot(Namespace = "http://www.sii.cl/SiiDte", IsNullable = false)]
    [Serializable]
    public class EnvioDTE
    {
        public SetDTE SetDTE { get; set; }

        [XmlElement(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }

        [XmlAttribute]
        public decimal version { get; set; } = 1.0m;
    }
}
