using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.LibroBoletas
{
    /// <summary>
    /// The xmldsig signature as LibroBoleta carries it; same content as TalsaTo.SII.Model.SignatureType.
    /// </summary>
    [Serializable]
    [XmlType("LibroBoletasSignatureType", Namespace = "http://www.w3.org/2000/09/xmldsig#")]
    public class SignatureType : TalsaTo.SII.Model.SignatureType
    {
    }
}
