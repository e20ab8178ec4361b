// SII schema EnvioRecibos_v10 (with Recibos_v10), generated once with Mono xsd from ../shared/sii-xsd/EnvioRecibos_v10.xsd.
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.EnvioRecibos
{
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot(Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class EnvioRecibos
    {
        /// <summary>
        /// SetRecibos is written before Signature, and Signature goes in the xmldsig namespace
        /// rather than the SII one.
        /// </summary>
        public EnvioRecibosSetRecibos SetRecibos { get; set; }
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class EnvioRecibosSetRecibos
    {
        public EnvioRecibosSetRecibosCaratula Caratula { get; set; }
        /// <summary>
        /// No wrapper: each receipt is a Recibo sibling after Caratula; a null array writes none.
        /// </summary>
        [XmlElement("Recibo")]
        public ReciboDefType[] Recibo { get; set; }
        [XmlAttribute(DataType="ID")]
        public string ID { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class EnvioRecibosSetRecibosCaratula
    {
        public string RutResponde { get; set; }
        public string RutRecibe { get; set; }
        public string NmbContacto { get; set; }
        public string FonoContacto { get; set; }
        public string MailContacto { get; set; }
        /// <summary>
        /// Full xs:dateTime; the offset written depends on the DateTimeKind of the value.
        /// </summary>
        public DateTime TmstFirmaEnv { get; set; }
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot("Recibo", Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class ReciboDefType
    {
        /// <summary>
        /// Each receipt carries its own Signature next to DocumentoRecibo, apart from the
        /// envelope's Signature.
        /// </summary>
        public ReciboDefTypeDocumentoRecibo DocumentoRecibo { get; set; }
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class ReciboDefTypeDocumentoRecibo
    {
        /// <summary>
        /// Only the six codes of DocType are accepted on read; other text makes deserialization
        /// throw.
        /// </summary>
        public DocType TipoDoc { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string Folio { get; set; }
        /// <summary>
        /// Date only: any time of day is dropped on write.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime FchEmis { get; set; }
        public string RUTEmisor { get; set; }
        public string RUTRecep { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntTotal { get; set; }
        public string Recinto { get; set; }
        public string RutFirma { get; set; }
        public string Declaracion { get; set; }
        /// <summary>
        /// Full timestamp, unlike FchEmis.
        /// </summary>
        public DateTime TmstFirmaRecibo { get; set; }
        [XmlAttribute(DataType="ID")]
        public string ID { get; set; }
    }

    /// <summary>
    /// XmlEnum maps each member to its code digits; the C# value follows declaration order, so
    /// (int)DocType.Item52 is 3, and casting a code number such as 52 gives an undefined value that
    /// makes serialization throw.
    /// </summary>
    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    public enum DocType
    {
        [XmlEnum("33")]
        Item33,
        [XmlEnum("34")]
        Item34,
        [XmlEnum("46")]
        Item46,
        [XmlEnum("52")]
        Item52,
        [XmlEnum("56")]
        Item56,
        [XmlEnum("61")]
        Item61,
    }
}
