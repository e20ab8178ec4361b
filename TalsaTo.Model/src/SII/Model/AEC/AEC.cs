// SII schema AEC_v10 (with Cesion_v10, DTECedido_v10), generated once with Mono xsd from ../shared/sii-xsd/AEC_v10.xsd; the DTE inside is TalsaTo.SII.Model.DTE.
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.AEC
{
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot(Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class AEC
    {
        public AECDocumentoAEC DocumentoAEC { get; set; }
        /// <summary>
        /// The namespace here overrides the class's SII namespace, so Signature is written after
        /// DocumentoAEC as an xmldsig element; a Signature in the SII namespace would be skipped on
        /// read and leave this null.
        /// </summary>
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        /// <summary>
        /// String-typed, so the attribute is written as stored; the initializer makes a new object
        /// write version="1.0" and keeps that value when a read finds no attribute.
        /// </summary>
        [XmlAttribute]
        public string version { get; set; } = "1.0";
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class AECDocumentoAEC
    {
        public AECDocumentoAECCaratula Caratula { get; set; }
        public AECDocumentoAECCesiones Cesiones { get; set; }
        [XmlAttribute(DataType="ID")]
        public string ID { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class AECDocumentoAECCaratula
    {
        /// <summary>
        /// RUTs and contact data are plain strings; nothing here checks their format, and a null
        /// one is left out.
        /// </summary>
        public string RutCedente { get; set; }
        public string RutCesionario { get; set; }
        public string NmbContacto { get; set; }
        public string FonoContacto { get; set; }
        public string MailContacto { get; set; }
        /// <summary>
        /// Written as a full xs:dateTime whose offset follows the DateTimeKind: a Utc value ends in
        /// Z, an Unspecified one has no offset.
        /// </summary>
        public DateTime TmstFirmaEnvio { get; set; }
        /// <summary>
        /// Decimal rather than string: 1.0m keeps its scale and is written as "1.0", while 1m would
        /// be written as "1".
        /// </summary>
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class AECDocumentoAECCesiones
    {
        public DTECedidoDefType DTECedido { get; set; }
        /// <summary>
        /// XmlElement on an array drops the wrapper, so each entry is a Cesion sibling after
        /// DTECedido; a null or empty array writes none.
        /// </summary>
        [XmlElement("Cesion")]
        public CesionDefType[] Cesion { get; set; }
    }

    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot("Cesion", Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class CesionDefType
    {
        public CesionDefTypeDocumentoCesion DocumentoCesion { get; set; }
        [XmlElement("Signature", Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType[] Signature { get; set; }
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot("DTECedido", Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class DTECedidoDefType
    {
        public DTECedidoDefTypeDocumentoDTECedido DocumentoDTECedido { get; set; }
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        [XmlAttribute]
        public string version { get; set; } = "1.0";
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class CesionDefTypeDocumentoCesion
    {
        /// <summary>
        /// Integer schema types are held as text, so no numeric conversion or overflow happens when
        /// reading or writing them.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string SeqCesion { get; set; }
        public CesionDefTypeDocumentoCesionIdDTE IdDTE { get; set; }
        public CesionDefTypeDocumentoCesionCedente Cedente { get; set; }
        public CesionDefTypeDocumentoCesionCesionario Cesionario { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MontoCesion { get; set; }
        /// <summary>
        /// DataType date writes only the calendar part and drops any time of day, unlike
        /// TmstCesion, which keeps it.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime UltimoVencimiento { get; set; }
        public string OtrasCondiciones { get; set; }
        public string eMailDeudor { get; set; }
        public DateTime TmstCesion { get; set; }
        [XmlAttribute(DataType="ID")]
        public string ID { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class DTECedidoDefTypeDocumentoDTECedido
    {
        public DTEDefType DTE { get; set; }
        /// <summary>
        /// Written as base64 text and decoded back to bytes on read; null leaves the element out.
        /// </summary>
        [XmlElement(DataType="base64Binary")]
        public byte[] ImagenDTE { get; set; }
        [XmlElement("Recibo")]
        public ReciboDefType[] Recibo { get; set; }
        [XmlElement(DataType="base64Binary")]
        public byte[] ImagenAR { get; set; }
        public DateTime TmstFirma { get; set; }
        [XmlAttribute(DataType="ID")]
        public string ID { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class CesionDefTypeDocumentoCesionCedente
    {
        public string RUT { get; set; }
        public string RazonSocial { get; set; }
        public string Direccion { get; set; }
        public string eMail { get; set; }
        [XmlElement("RUTAutorizado")]
        public CesionDefTypeDocumentoCesionCedenteRUTAutorizado[] RUTAutorizado { get; set; }
        public string DeclaracionJurada { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class CesionDefTypeDocumentoCesionCesionario
    {
        public object RUT { get; set; }
        public string RazonSocial { get; set; }
        public string Direccion { get; set; }
        public string eMail { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class CesionDefTypeDocumentoCesionIdDTE
    {
        /// <summary>
        /// Only the four codes listed in DTEFacturasType are accepted here; other text makes
        /// deserialization throw.
        /// </summary>
        public DTEFacturasType TipoDTE { get; set; }
        public string RUTEmisor { get; set; }
        public string RUTReceptor { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string Folio { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchEmis { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntTotal { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class CesionDefTypeDocumentoCesionCedenteRUTAutorizado
    {
        public string RUT { get; set; }
        public string Nombre { get; set; }
    }

    /// <summary>
    /// Members carry an Item prefix because C# names cannot start with a digit, and XmlEnum maps
    /// each to its digits. The C# value follows declaration order, not the code:
    /// (int)DTEFacturasType.Item43 is 3, so a cast from a code number gives the wrong member or an
    /// undefined one.
    /// </summary>
    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    public enum DTEFacturasType
    {
        [XmlEnum("33")]
        Item33,
        [XmlEnum("34")]
        Item34,
        [XmlEnum("46")]
        Item46,
        [XmlEnum("43")]
        Item43,
    }

    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot("DTE", Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class DTEDefType
    {
        /// <summary>
        /// Two XmlElement attributes make a choice: on write the runtime type picks the name,
        /// Documento for DTEDefTypeDocumento and Exportaciones for DTEDefTypeExportaciones, and on
        /// read the name picks the type. Any other type here, the base Documento included, makes
        /// serialization throw.
        /// </summary>
        [XmlElement("Documento", typeof(DTEDefTypeDocumento))]
        [XmlElement("Exportaciones", typeof(DTEDefTypeExportaciones))]
        public object Item { get; set; }
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(AnonymousType=true)]
    public partial class DTEDefTypeDocumento : TalsaTo.SII.Model.DTE.Documento
    {
    }

    [XmlType(AnonymousType=true)]
    public partial class DTEDefTypeExportaciones : TalsaTo.SII.Model.DTE.Exportaciones
    {
    }

    [XmlType("AECReciboDefType", Namespace="http://www.sii.cl/SiiDte")]
    public partial class ReciboDefType : TalsaTo.SII.Model.EnvioRecibos.ReciboDefType
    {
    }
}
