// SII schema ConsumoFolio_v10, generated once with Mono xsd from ../shared/sii-xsd/ConsumoFolio_v10.xsd.
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.EnvioFolios
{
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot(Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class ConsumoFolios
    {
        /// <summary>
        /// Each array entry becomes its own DocumentoConsumoFolios element directly under
        /// ConsumoFolios, with no wrapper element.
        /// </summary>
        [XmlElement("DocumentoConsumoFolios")]
        public ConsumoFoliosDocumentoConsumoFolios[] DocumentoConsumoFolios { get; set; }
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class ConsumoFoliosDocumentoConsumoFolios
    {
        /// <summary>
        /// Both arrays are flattened and members are written in declaration order, so every
        /// Caratula entry is written before every Resumen entry, whatever order the data was built
        /// in.
        /// </summary>
        [XmlElement("Caratula")]
        public ConsumoFoliosDocumentoConsumoFoliosCaratula[] Caratula { get; set; }
        [XmlElement("Resumen")]
        public ConsumoFoliosDocumentoConsumoFoliosResumen[] Resumen { get; set; }
        [XmlAttribute(DataType="ID")]
        public string ID { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class ConsumoFoliosDocumentoConsumoFoliosCaratula
    {
        public string RutEmisor { get; set; }
        public string RutEnvia { get; set; }
        /// <summary>
        /// Date-only fields: FchResol, FchInicio and FchFinal lose any time of day when written.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime FchResol { get; set; }
        /// <summary>
        /// Integer schema types are held as strings, so numbers pass through as text without
        /// conversion; a null string is left out.
        /// </summary>
        [XmlElement(DataType="nonNegativeInteger")]
        public string NroResol { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchInicio { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchFinal { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string Correlativo { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string SecEnvio { get; set; }
        public DateTime TmstFirmaEnv { get; set; }
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class ConsumoFoliosDocumentoConsumoFoliosResumen
    {
        public string TipoDocumento { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntNeto { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntIva { get; set; }
        /// <summary>
        /// Paired with TasaIVASpecified: a decimal can't be null, so XmlSerializer writes TasaIVA
        /// only when TasaIVASpecified is true and sets that flag on read when the element is
        /// present. Assigning TasaIVA alone leaves it out of the output.
        /// </summary>
        public decimal TasaIVA { get; set; }
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML; it only steers whether TasaIVA is
        /// written.
        /// </summary>
        [XmlIgnore]
        public bool TasaIVASpecified { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntExento { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntTotal { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string FoliosEmitidos { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string FoliosAnulados { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string FoliosUtilizados { get; set; }
        /// <summary>
        /// Flattened arrays of Inicial/Final pairs; all RangoUtilizados entries are written before
        /// any RangoAnulados entry.
        /// </summary>
        [XmlElement("RangoUtilizados")]
        public ConsumoFoliosDocumentoConsumoFoliosResumenRangoUtilizados[] RangoUtilizados { get; set; }
        [XmlElement("RangoAnulados")]
        public ConsumoFoliosDocumentoConsumoFoliosResumenRangoAnulados[] RangoAnulados { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class ConsumoFoliosDocumentoConsumoFoliosResumenRangoAnulados
    {
        /// <summary>
        /// Inicial and Final bound a range; both are kept as text, so nothing here checks that
        /// Inicial is not above Final.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string Inicial { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string Final { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class ConsumoFoliosDocumentoConsumoFoliosResumenRangoUtilizados
    {
        [XmlElement(DataType="positiveInteger")]
        public string Inicial { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string Final { get; set; }
    }
}
