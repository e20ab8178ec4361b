// SII schema EnvioBOLETA_v11, generated once with Mono xsd from ../shared/sii-xsd/EnvioBOLETA_v11.xsd; enums are lanmeVex.Models'.
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.EnvioBoletas
{
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot(Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class EnvioBOLETA
    {
        /// <summary>
        /// Each null reference property, such as SetDTE, is left out of the output. Signature is
        /// placed in the W3C XML-DSig namespace by its XmlElement attribute, not in the SiiDte
        /// namespace set on the type.
        /// </summary>
        public EnvioBOLETASetDTE SetDTE { get; set; }
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        /// <summary>
        /// This is written as an attribute. The default 1.0m keeps its decimal scale, so it
        /// serializes as version="1.0" and not as "1".
        /// </summary>
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(AnonymousType=true)]
    public partial class EnvioBOLETASetDTE
    {
        public EnvioBOLETASetDTECaratula Caratula { get; set; }
        /// <summary>
        /// With XmlElement("DTE") on an array, each item becomes a sibling DTE element directly
        /// inside SetDTE, with no wrapping element. A null array writes none.
        /// </summary>
        [XmlElement("DTE")]
        public BOLETADefType[] DTE { get; set; }
        /// <summary>
        /// DataType ID types the attribute as xs:ID, but the caller still supplies the string.
        /// </summary>
        [XmlAttribute(DataType="ID")]
        public string ID { get; set; }
    }

    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot("BOLETADefType", Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class BOLETADefType
    {
        /// <summary>
        /// Because this type has its own XmlRoot, it can also be serialized or read as a standalone
        /// root element, not only as a DTE item inside SetDTE.
        /// </summary>
        public BOLETADefTypeDocumento Documento { get; set; }
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        /// <summary>
        /// This has the same decimal default as the envelope, so it is emitted as version="1.0"
        /// unless it is changed.
        /// </summary>
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(AnonymousType=true)]
    public partial class EnvioBOLETASetDTECaratula
    {
        public string RutEmisor { get; set; }
        public string RutEnvia { get; set; }
        public string RutReceptor { get; set; }
        /// <summary>
        /// DataType date writes only the calendar date and drops the time. TmstFirmaEnv below has
        /// no DataType, so it is written as a full xs:dateTime.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime FchResol { get; set; }
        /// <summary>
        /// Integer-typed schema values are held as strings here. The caller supplies the digit
        /// text, and a null string leaves the element out.
        /// </summary>
        [XmlElement(DataType="nonNegativeInteger")]
        public string NroResol { get; set; }
        /// <summary>
        /// DateTime is a value type with no Specified flag, so this element is always written. Left
        /// unset, it carries DateTime.MinValue.
        /// </summary>
        public DateTime TmstFirmaEnv { get; set; }
        /// <summary>
        /// Each SubTotDTE item becomes its own repeated SubTotDTE element inside Caratula.
        /// </summary>
        [XmlElement("SubTotDTE")]
        public EnvioBOLETASetDTECaratulaSubTotDTE[] SubTotDTE { get; set; }
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumento
    {
        /// <summary>
        /// The header is a reference type, so a null Encabezado omits the whole element instead of
        /// writing an empty one.
        /// </summary>
        public BOLETADefTypeDocumentoEncabezado Encabezado { get; set; }
        /// <summary>
        /// Detalle, SubTotInfo, DscRcgGlobal and Referencia each serialize as runs of repeated
        /// elements. Leaving the array null writes none of that kind.
        /// </summary>
        [XmlElement("Detalle")]
        public BOLETADefTypeDocumentoDetalle[] Detalle { get; set; }
        [XmlElement("SubTotInfo")]
        public BOLETADefTypeDocumentoSubTotInfo[] SubTotInfo { get; set; }
        [XmlElement("DscRcgGlobal")]
        public BOLETADefTypeDocumentoDscRcgGlobal[] DscRcgGlobal { get; set; }
        [XmlElement("Referencia")]
        public BOLETADefTypeDocumentoReferencia[] Referencia { get; set; }
        public BOLETADefTypeDocumentoTED TED { get; set; }
        /// <summary>
        /// This is always written, like TmstFirmaEnv, because no Specified flag guards it.
        /// </summary>
        public DateTime TmstFirma { get; set; }
        [XmlAttribute(DataType="ID")]
        public string ID { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class EnvioBOLETASetDTECaratulaSubTotDTE
    {
        /// <summary>
        /// TpoDTE is a value type, so it is always written, even when left at that enum's default
        /// value.
        /// </summary>
        public TalsaTo.SII.Model.DTE.DTEType TpoDTE { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string NroDTE { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoDetalle
    {
        [XmlElement(DataType="positiveInteger")]
        public string NroLinDet { get; set; }
        [XmlElement("CdgItem")]
        public BOLETADefTypeDocumentoDetalleCdgItem[] CdgItem { get; set; }
        /// <summary>
        /// IndExe is a value type, so the serializer writes it only when IndExeSpecified is true.
        /// On reading, the serializer sets that flag when the element is present.
        /// </summary>
        public BOLETADefTypeDocumentoDetalleIndExe IndExe { get; set; }
        [XmlIgnore]
        public bool IndExeSpecified { get; set; }
        public BOLETADefTypeDocumentoDetalleItemEspectaculo ItemEspectaculo { get; set; }
        [XmlIgnore]
        public bool ItemEspectaculoSpecified { get; set; }
        public string RUTMandante { get; set; }
        public string NmbItem { get; set; }
        public BOLETADefTypeDocumentoDetalleInfoTicket InfoTicket { get; set; }
        public string DscItem { get; set; }
        /// <summary>
        /// For example, QtyItem = 2 with QtyItemSpecified left false produces no QtyItem element.
        /// Set the flag to true to emit it.
        /// </summary>
        public decimal QtyItem { get; set; }
        [XmlIgnore]
        public bool QtyItemSpecified { get; set; }
        public string UnmdItem { get; set; }
        public decimal PrcItem { get; set; }
        [XmlIgnore]
        public bool PrcItemSpecified { get; set; }
        public decimal DescuentoPct { get; set; }
        [XmlIgnore]
        public bool DescuentoPctSpecified { get; set; }
        /// <summary>
        /// DescuentoMonto is a string and not a decimal, so null alone omits it and no Specified
        /// flag is needed. The same holds for RecargoMonto and MontoItem.
        /// </summary>
        [XmlElement(DataType="nonNegativeInteger")]
        public string DescuentoMonto { get; set; }
        public decimal RecargoPct { get; set; }
        [XmlIgnore]
        public bool RecargoPctSpecified { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string RecargoMonto { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MontoItem { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoDscRcgGlobal
    {
        [XmlElement(DataType="positiveInteger")]
        public string NroLinDR { get; set; }
        /// <summary>
        /// TpoMov and TpoValor have no Specified flag, so they are always written, using their enum
        /// default when unset.
        /// </summary>
        public BOLETADefTypeDocumentoDscRcgGlobalTpoMov TpoMov { get; set; }
        public string GlosaDR { get; set; }
        public BOLETADefTypeDocumentoDscRcgGlobalTpoValor TpoValor { get; set; }
        /// <summary>
        /// ValorDR is always written and becomes 0 when never assigned.
        /// </summary>
        public decimal ValorDR { get; set; }
        public BOLETADefTypeDocumentoDscRcgGlobalIndExeDR IndExeDR { get; set; }
        [XmlIgnore]
        public bool IndExeDRSpecified { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoEncabezado
    {
        public BOLETADefTypeDocumentoEncabezadoIdDoc IdDoc { get; set; }
        public BOLETADefTypeDocumentoEncabezadoEmisor Emisor { get; set; }
        public BOLETADefTypeDocumentoEncabezadoReceptor Receptor { get; set; }
        public BOLETADefTypeDocumentoEncabezadoTotales Totales { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoReferencia
    {
        /// <summary>
        /// Every member of a reference line is a string, so any one left null is simply skipped.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string NroLinRef { get; set; }
        public string TpoDocRef { get; set; }
        public string FolioRef { get; set; }
        public string CodRef { get; set; }
        public string RazonRef { get; set; }
        public string CodVndor { get; set; }
        public string CodCaja { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoSubTotInfo
    {
        [XmlElement(DataType="positiveInteger")]
        public string NroSTI { get; set; }
        public string GlosaSTI { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string OrdenSTI { get; set; }
        /// <summary>
        /// Each of the five subtotal decimals is paired with its own Specified flag. A subtotal of
        /// 0 appears only if its flag is set.
        /// </summary>
        public decimal SubTotNetoSTI { get; set; }
        [XmlIgnore]
        public bool SubTotNetoSTISpecified { get; set; }
        public decimal SubTotIVASTI { get; set; }
        [XmlIgnore]
        public bool SubTotIVASTISpecified { get; set; }
        public decimal SubTotAdicSTI { get; set; }
        [XmlIgnore]
        public bool SubTotAdicSTISpecified { get; set; }
        public decimal SubTotExeSTI { get; set; }
        [XmlIgnore]
        public bool SubTotExeSTISpecified { get; set; }
        public decimal ValSubtotSTI { get; set; }
        [XmlIgnore]
        public bool ValSubtotSTISpecified { get; set; }
        /// <summary>
        /// Each string in LineasDeta becomes its own LineasDeta element.
        /// </summary>
        [XmlElement("LineasDeta", DataType="positiveInteger")]
        public string[] LineasDeta { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoTED
    {
        public BOLETADefTypeDocumentoTEDDD DD { get; set; }
        public BOLETADefTypeDocumentoTEDFRMT FRMT { get; set; }
        /// <summary>
        /// This is a string attribute, not a decimal like the other version members, so it is
        /// written exactly as the text "1.0".
        /// </summary>
        [XmlAttribute]
        public string version { get; set; } = "1.0";
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoDetalleCdgItem
    {
        public string TpoCodigo { get; set; }
        public string VlrCodigo { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoDetalleInfoTicket
    {
        [XmlElement(DataType="positiveInteger")]
        public string FolioTicket { get; set; }
        public DateTime FchGenera { get; set; }
        public string NmbEvento { get; set; }
        public string TpoTicket { get; set; }
        public string CdgEvento { get; set; }
        public DateTime FchEvento { get; set; }
        public string LugarEvento { get; set; }
        public string UbicEvento { get; set; }
        public string FilaUbicEvento { get; set; }
        public string AsntoUbicEvento { get; set; }
    }

    /// <summary>
    /// The XmlEnum attributes on the members decide the text written for this enum, not the member
    /// names.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum BOLETADefTypeDocumentoDetalleItemEspectaculo
    {
        /// <summary>
        /// Item01 is written as "01", and "02" is read back as Item02. Any other text in the
        /// element makes deserialization fail.
        /// </summary>
        [XmlEnum("01")]
        Item01,
        [XmlEnum("02")]
        Item02,
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoEncabezadoEmisor
    {
        public string RUTEmisor { get; set; }
        public string RznSocEmisor { get; set; }
        public string GiroEmisor { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CdgSIISucur { get; set; }
        public string DirOrigen { get; set; }
        public string CmnaOrigen { get; set; }
        public string CiudadOrigen { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoEncabezadoIdDoc
    {
        public TalsaTo.SII.Model.DTE.DTEType TipoDTE { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string Folio { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchEmis { get; set; }
        /// <summary>
        /// IndServicio has no Specified flag, so it is always written. IndMntNeto is written only
        /// when IndMntNetoSpecified is true.
        /// </summary>
        public BOLETADefTypeDocumentoEncabezadoIdDocIndServicio IndServicio { get; set; }
        public BOLETADefTypeDocumentoEncabezadoIdDocIndMntNeto IndMntNeto { get; set; }
        [XmlIgnore]
        public bool IndMntNetoSpecified { get; set; }
        /// <summary>
        /// Each of the three optional dates needs both a value and its Specified flag set to true.
        /// Only the date part is written.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime PeriodoDesde { get; set; }
        [XmlIgnore]
        public bool PeriodoDesdeSpecified { get; set; }
        [XmlElement(DataType="date")]
        public DateTime PeriodoHasta { get; set; }
        [XmlIgnore]
        public bool PeriodoHastaSpecified { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchVenc { get; set; }
        [XmlIgnore]
        public bool FchVencSpecified { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoEncabezadoReceptor
    {
        public string RUTRecep { get; set; }
        public string CdgIntRecep { get; set; }
        public string RznSocRecep { get; set; }
        public string Contacto { get; set; }
        public string DirRecep { get; set; }
        public string CmnaRecep { get; set; }
        public string CiudadRecep { get; set; }
        public string DirPostal { get; set; }
        public string CmnaPostal { get; set; }
        public string CiudadPostal { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoEncabezadoTotales
    {
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntNeto { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntExe { get; set; }
        /// <summary>
        /// IVA is the only total typed positiveInteger; the other totals are nonNegativeInteger or
        /// integer.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string IVA { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntTotal { get; set; }
        /// <summary>
        /// MontoNF, SaldoAnterior and VlrPagar use the plain integer type, which unlike the others
        /// allows negative values.
        /// </summary>
        [XmlElement(DataType="integer")]
        public string MontoNF { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotalPeriodo { get; set; }
        [XmlElement(DataType="integer")]
        public string SaldoAnterior { get; set; }
        [XmlElement(DataType="integer")]
        public string VlrPagar { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoTEDDD
    {
        /// <summary>
        /// The string members here are omitted when null. TD, FE, MNT and TSTED are value types, so
        /// they are written even when unset.
        /// </summary>
        public string RE { get; set; }
        public TalsaTo.SII.Model.DTE.DTEType TD { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string F { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FE { get; set; }
        public string RR { get; set; }
        public string RSR { get; set; }
        /// <summary>
        /// MNT is a ulong, so it is always written as an unsigned number, 0 when never set.
        /// </summary>
        public ulong MNT { get; set; }
        public string IT1 { get; set; }
        public BOLETADefTypeDocumentoTEDDDCAF CAF { get; set; }
        public DateTime TSTED { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoTEDFRMT
    {
        /// <summary>
        /// The enum value is written as an attribute, and Value below becomes the element's text
        /// content.
        /// </summary>
        [XmlAttribute]
        public BOLETADefTypeDocumentoTEDFRMTAlgoritmo algoritmo { get; set; }
        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoTEDDDCAF
    {
        public BOLETADefTypeDocumentoTEDDDCAFDA DA { get; set; }
        public BOLETADefTypeDocumentoTEDDDCAFFRMA FRMA { get; set; }
        /// <summary>
        /// Like the version on TED, this is a string attribute that defaults to "1.0".
        /// </summary>
        [XmlAttribute]
        public string version { get; set; } = "1.0";
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoTEDDDCAFDA
    {
        public string RE { get; set; }
        public string RS { get; set; }
        public TalsaTo.SII.Model.DTE.DTEType TD { get; set; }
        public BOLETADefTypeDocumentoTEDDDCAFDARNG RNG { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FA { get; set; }
        public BOLETADefTypeDocumentoTEDDDCAFDADSAPK DSAPK { get; set; }
        public BOLETADefTypeDocumentoTEDDDCAFDARSAPK RSAPK { get; set; }
        /// <summary>
        /// IDK is a long with no flag, so it is always written, as 0 if never assigned.
        /// </summary>
        public long IDK { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoTEDDDCAFFRMA
    {
        /// <summary>
        /// This defaults to "SHA1withRSA" when not assigned, and Value below is the element's text
        /// content.
        /// </summary>
        [XmlAttribute]
        public string algoritmo { get; set; } = "SHA1withRSA";
        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoTEDDDCAFDADSAPK
    {
        /// <summary>
        /// With base64Binary, the serializer writes each byte array as base64 text and decodes it
        /// back on reading. A null array omits the element.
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

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoTEDDDCAFDARNG
    {
        /// <summary>
        /// D and H are positiveInteger strings, so the caller provides their digit text directly.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string D { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string H { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class BOLETADefTypeDocumentoTEDDDCAFDARSAPK
    {
        /// <summary>
        /// M and E are plain strings, written exactly as assigned, with no base64 conversion,
        /// unlike the byte arrays above.
        /// </summary>
        public string M { get; set; }
        public string E { get; set; }
    }
}
