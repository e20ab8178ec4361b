// SII schema DTE_v10 (with SiiTypes_v10), generated once with Mono xsd from ../shared/sii-xsd/DTE_v10.xsd; enums are lanmeVex.Models'.
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.DTE
{
    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot("DTE", Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class DTE
    {
        /// <summary>
        /// Documento and Exportaciones are sibling elements of DTE, and each is optional to the
        /// serializer: a null reference writes no element, and a missing element leaves the
        /// property null on read, so code using a DTE has to check both before going into either.
        /// </summary>
        [XmlElement("Documento")]
        public Documento Documento { get; set; }
        [XmlElement("Exportaciones")]
        public Exportaciones Exportaciones { get; set; }
        /// <summary>
        /// Signature carries its own namespace override, so it is written and read as an xmldsig
        /// element while the rest of DTE sits in the SII namespace; without the override a
        /// Signature element in the xmldsig namespace would be skipped on read and the property
        /// left null.
        /// </summary>
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        /// <summary>
        /// version is a decimal attribute with no Specified flag, so it is always written; the
        /// initializer's 1.0m keeps its scale and comes out as version="1.0", and reading replaces
        /// it with the value in the file.
        /// </summary>
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(AnonymousType=true)]
    public partial class Documento
    {
        /// <summary>
        /// The serializer writes these members in declaration order, and that order is the element
        /// order a reader or schema validator sees, so moving or inserting a property changes where
        /// its element lands in the output.
        /// </summary>
        public DocumentoEncabezado Encabezado { get; set; }
        /// <summary>
        /// Each array mapped with XmlElement becomes repeated sibling elements with no wrapper
        /// element, so three Detalle items give three Detalle elements in a row; a null array
        /// writes nothing.
        /// </summary>
        [XmlElement("Detalle")]
        public DocumentoDetalle[] Detalle { get; set; }
        [XmlElement("SubTotInfo")]
        public DocumentoSubTotInfo[] SubTotInfo { get; set; }
        [XmlElement("DscRcgGlobal")]
        public DocumentoDscRcgGlobal[] DscRcgGlobal { get; set; }
        /// <summary>
        /// Referencia is a List rather than an array, unlike its siblings, so references can be
        /// appended in place; it still serializes as repeated Referencia elements, and a null list
        /// writes none.
        /// </summary>
        [XmlElement("Referencia")]
        public System.Collections.Generic.List<DocumentoReferencia> Referencia { get; set; }
        [XmlElement("Comisiones")]
        public DocumentoComisiones[] Comisiones { get; set; }
        public DocumentoTED TED { get; set; }
        /// <summary>
        /// TmstFirma is plain text in Documento, so its format is whatever the caller stores and it
        /// is written unchanged; null omits the element.
        /// </summary>
        public string TmstFirma { get; set; }
        /// <summary>
        /// NoSII is a lanmeVex element placed inside the SII Documento, and as the last element
        /// property it is written after TED and TmstFirma; ID below is an attribute and does not
        /// affect element order.
        /// </summary>
        public lanmeVex.Models.NoSII.DOCUMENTONoSII NoSII { get; set; }
        /// <summary>
        /// ID is typed as an XML Schema ID, whose value has to be a valid XML name (no leading
        /// digit, no spaces) and unique within the document.
        /// </summary>
        [XmlAttribute(DataType="ID")]
        public string ID { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class Exportaciones
    {
        /// <summary>
        /// Exportaciones follows the Documento layout with its own Encabezado, Detalle and TED
        /// types, and has no Comisiones or NoSII member.
        /// </summary>
        public ExportacionesEncabezado Encabezado { get; set; }
        [XmlElement("Detalle")]
        public ExportacionesDetalle[] Detalle { get; set; }
        [XmlElement("SubTotInfo")]
        public ExportacionesSubTotInfo[] SubTotInfo { get; set; }
        [XmlElement("DscRcgGlobal")]
        public ExportacionesDscRcgGlobal[] DscRcgGlobal { get; set; }
        [XmlElement("Referencia")]
        public ExportacionesReferencia[] Referencia { get; set; }
        public ExportacionesTED TED { get; set; }
        /// <summary>
        /// TmstFirma here is a DateTime with no Specified flag, so it is always written; if never
        /// set it goes out as DateTime.MinValue, 0001-01-01T00:00:00.
        /// </summary>
        public DateTime TmstFirma { get; set; }
        [XmlAttribute(DataType="ID")]
        public string ID { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoComisiones
    {
        /// <summary>
        /// NroLinCom and the three ValCom amounts are strings under integer schema types, so the
        /// digits are written exactly as stored and no .NET numeric range limits them; a null
        /// string omits its element.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string NroLinCom { get; set; }
        /// <summary>
        /// TipoMovim is an enum with no Specified flag, so it is always written, as the enum's
        /// first member when never set.
        /// </summary>
        public DocumentoComisionesTipoMovim TipoMovim { get; set; }
        public string Glosa { get; set; }
        /// <summary>
        /// TasaComision pairs with TasaComisionSpecified: the element is written only while the
        /// flag is true, and reading the element sets the flag to true, so assigning the rate
        /// without the flag leaves it out of the XML.
        /// </summary>
        public decimal TasaComision { get; set; }
        [XmlIgnore]
        public bool TasaComisionSpecified { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string ValComNeto { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string ValComExe { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string ValComIVA { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoDetalle
    {
        /// <summary>
        /// In this detail line, strings and arrays are optional by being null, while a decimal,
        /// date or enum member that is optional has a matching XmlIgnore Specified flag that must
        /// be true for its value to appear.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string NroLinDet { get; set; }
        [XmlElement("CdgItem")]
        public DocumentoDetalleCdgItem[] CdgItem { get; set; }
        /// <summary>
        /// IndExe is written only with IndExeSpecified true; left false, no IndExe element appears
        /// whatever enum value is stored.
        /// </summary>
        public DocumentoDetalleIndExe IndExe { get; set; }
        [XmlIgnore]
        public bool IndExeSpecified { get; set; }
        /// <summary>
        /// Retenedor is a nested element; a null reference writes no Retenedor at all.
        /// </summary>
        public DocumentoDetalleRetenedor Retenedor { get; set; }
        public string NmbItem { get; set; }
        public string DscItem { get; set; }
        /// <summary>
        /// With QtyRef = 2.5m and QtyRefSpecified false no QtyRef is written; setting the flag to
        /// true writes &lt;QtyRef&gt;2.5&lt;/QtyRef&gt;.
        /// </summary>
        public decimal QtyRef { get; set; }
        [XmlIgnore]
        public bool QtyRefSpecified { get; set; }
        public string UnmdRef { get; set; }
        public decimal PrcRef { get; set; }
        [XmlIgnore]
        public bool PrcRefSpecified { get; set; }
        public decimal QtyItem { get; set; }
        [XmlIgnore]
        public bool QtyItemSpecified { get; set; }
        [XmlElement("Subcantidad")]
        public DocumentoDetalleSubcantidad[] Subcantidad { get; set; }
        /// <summary>
        /// FchElabor and FchVencim use the date data type, so only the yyyy-MM-dd part is written
        /// and any time of day is dropped; on read the time part is midnight.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime FchElabor { get; set; }
        [XmlIgnore]
        public bool FchElaborSpecified { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchVencim { get; set; }
        [XmlIgnore]
        public bool FchVencimSpecified { get; set; }
        public string UnmdItem { get; set; }
        public decimal PrcItem { get; set; }
        [XmlIgnore]
        public bool PrcItemSpecified { get; set; }
        public DocumentoDetalleOtrMnda OtrMnda { get; set; }
        public decimal DescuentoPct { get; set; }
        [XmlIgnore]
        public bool DescuentoPctSpecified { get; set; }
        /// <summary>
        /// DescuentoMonto is a positiveInteger string while DescuentoPct is a flagged decimal; the
        /// serializer writes each one independently, the string when non-null and the decimal when
        /// its flag is true.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string DescuentoMonto { get; set; }
        [XmlElement("SubDscto")]
        public DocumentoDetalleSubDscto[] SubDscto { get; set; }
        public decimal RecargoPct { get; set; }
        [XmlIgnore]
        public bool RecargoPctSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string RecargoMonto { get; set; }
        [XmlElement("SubRecargo")]
        public DocumentoDetalleSubRecargo[] SubRecargo { get; set; }
        /// <summary>
        /// CodImpAdic writes one CodImpAdic element per array item, each of the shared
        /// ImpAdicDTEType.
        /// </summary>
        [XmlElement("CodImpAdic")]
        public ImpAdicDTEType[] CodImpAdic { get; set; }
        /// <summary>
        /// MontoItem is a string here, so null omits it; the Exportaciones detail's MontoItem is a
        /// decimal without a flag and is always written.
        /// </summary>
        [XmlElement(DataType="nonNegativeInteger")]
        public string MontoItem { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoDscRcgGlobal
    {
        /// <summary>
        /// NroLinDR is a positiveInteger string; TpoMov and TpoValor are enums without flags, so
        /// both are always written, their first member when never set.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string NroLinDR { get; set; }
        public DocumentoDscRcgGlobalTpoMov TpoMov { get; set; }
        public string GlosaDR { get; set; }
        /// <summary>
        /// TpoValor uses the shared DineroPorcentajeType, whereas the Exportaciones global line has
        /// its own enum for the same element.
        /// </summary>
        public DineroPorcentajeType TpoValor { get; set; }
        /// <summary>
        /// ValorDR has no flag and is always written, 0 when unset; ValorDROtrMnda appears only
        /// with ValorDROtrMndaSpecified true.
        /// </summary>
        public decimal ValorDR { get; set; }
        public decimal ValorDROtrMnda { get; set; }
        [XmlIgnore]
        public bool ValorDROtrMndaSpecified { get; set; }
        public DocumentoDscRcgGlobalIndExeDR IndExeDR { get; set; }
        [XmlIgnore]
        public bool IndExeDRSpecified { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezado
    {
        /// <summary>
        /// Every part of Encabezado is a reference type, so each one is optional by being null and
        /// written in this declared order.
        /// </summary>
        public DocumentoEncabezadoIdDoc IdDoc { get; set; }
        public DocumentoEncabezadoEmisor Emisor { get; set; }
        /// <summary>
        /// RUTMandante and RUTSolicita are plain strings placed between the nested parts, so their
        /// position in this list fixes where they sit among Emisor, Receptor and Transporte.
        /// </summary>
        public string RUTMandante { get; set; }
        public DocumentoEncabezadoReceptor Receptor { get; set; }
        public string RUTSolicita { get; set; }
        public DocumentoEncabezadoTransporte Transporte { get; set; }
        public DocumentoEncabezadoTotales Totales { get; set; }
        public DocumentoEncabezadoOtraMoneda OtraMoneda { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoReferencia
    {
        [XmlElement(DataType="positiveInteger")]
        public string NroLinRef { get; set; }
        /// <summary>
        /// TpoDocRef is text rather than the DTEType enum, so any code is accepted on read; an enum
        /// member would make the serializer throw on a value it has no member for.
        /// </summary>
        public string TpoDocRef { get; set; }
        public DocumentoReferenciaIndGlobal IndGlobal { get; set; }
        [XmlIgnore]
        public bool IndGlobalSpecified { get; set; }
        /// <summary>
        /// FolioRef is a plain string, unlike IdDoc's positiveInteger Folio, so it is written as
        /// stored and null omits it.
        /// </summary>
        public string FolioRef { get; set; }
        public string RUTOtr { get; set; }
        /// <summary>
        /// FchRef is date-typed with no Specified flag, so every Referencia writes one, 0001-01-01
        /// if never set.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime FchRef { get; set; }
        public DocumentoReferenciaCodRef CodRef { get; set; }
        [XmlIgnore]
        public bool CodRefSpecified { get; set; }
        public string RazonRef { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoSubTotInfo
    {
        /// <summary>
        /// NroSTI and OrdenSTI are positiveInteger strings, and each subtotal amount below is a
        /// decimal with its own Specified flag.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string NroSTI { get; set; }
        public string GlosaSTI { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string OrdenSTI { get; set; }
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
        /// Each item of LineasDeta becomes its own LineasDeta element holding positiveInteger text;
        /// an array of "1" and "3" writes two elements in that order.
        /// </summary>
        [XmlElement("LineasDeta", DataType="positiveInteger")]
        public string[] LineasDeta { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoTED
    {
        /// <summary>
        /// DD and FRMT are nested elements; a null reference omits that element.
        /// </summary>
        public DocumentoTEDDD DD { get; set; }
        public DocumentoTEDFRMT FRMT { get; set; }
        /// <summary>
        /// version starts as "1.0" from the initializer and, as a non-null string attribute, is
        /// written whenever the TED is; setting it to null drops the attribute.
        /// </summary>
        [XmlAttribute]
        public string version { get; set; } = "1.0";
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesDetalle
    {
        /// <summary>
        /// ExportacionesDetalle follows the Documento detail layout without Retenedor or
        /// CodImpAdic.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string NroLinDet { get; set; }
        [XmlElement("CdgItem")]
        public ExportacionesDetalleCdgItem[] CdgItem { get; set; }
        public ExportacionesDetalleIndExe IndExe { get; set; }
        [XmlIgnore]
        public bool IndExeSpecified { get; set; }
        public string NmbItem { get; set; }
        public string DscItem { get; set; }
        public decimal QtyRef { get; set; }
        [XmlIgnore]
        public bool QtyRefSpecified { get; set; }
        public string UnmdRef { get; set; }
        public decimal PrcRef { get; set; }
        [XmlIgnore]
        public bool PrcRefSpecified { get; set; }
        public decimal QtyItem { get; set; }
        [XmlIgnore]
        public bool QtyItemSpecified { get; set; }
        [XmlElement("Subcantidad")]
        public ExportacionesDetalleSubcantidad[] Subcantidad { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchElabor { get; set; }
        [XmlIgnore]
        public bool FchElaborSpecified { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchVencim { get; set; }
        [XmlIgnore]
        public bool FchVencimSpecified { get; set; }
        public string UnmdItem { get; set; }
        public decimal PrcItem { get; set; }
        [XmlIgnore]
        public bool PrcItemSpecified { get; set; }
        public ExportacionesDetalleOtrMnda OtrMnda { get; set; }
        public decimal DescuentoPct { get; set; }
        [XmlIgnore]
        public bool DescuentoPctSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string DescuentoMonto { get; set; }
        [XmlElement("SubDscto")]
        public ExportacionesDetalleSubDscto[] SubDscto { get; set; }
        public decimal RecargoPct { get; set; }
        [XmlIgnore]
        public bool RecargoPctSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string RecargoMonto { get; set; }
        [XmlElement("SubRecargo")]
        public ExportacionesDetalleSubRecargo[] SubRecargo { get; set; }
        /// <summary>
        /// MontoItem here is a decimal with no Specified flag, so it is always written, 0 when
        /// unset.
        /// </summary>
        public decimal MontoItem { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesDscRcgGlobal
    {
        [XmlElement(DataType="positiveInteger")]
        public string NroLinDR { get; set; }
        public ExportacionesDscRcgGlobalTpoMov TpoMov { get; set; }
        public string GlosaDR { get; set; }
        /// <summary>
        /// TpoValor uses an enum local to Exportaciones instead of the shared DineroPorcentajeType.
        /// </summary>
        public ExportacionesDscRcgGlobalTpoValor TpoValor { get; set; }
        public decimal ValorDR { get; set; }
        public decimal ValorDROtrMnda { get; set; }
        [XmlIgnore]
        public bool ValorDROtrMndaSpecified { get; set; }
        public ExportacionesDscRcgGlobalIndExeDR IndExeDR { get; set; }
        [XmlIgnore]
        public bool IndExeDRSpecified { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezado
    {
        /// <summary>
        /// The export header has no RUTMandante or RUTSolicita between its nested parts.
        /// </summary>
        public ExportacionesEncabezadoIdDoc IdDoc { get; set; }
        public ExportacionesEncabezadoEmisor Emisor { get; set; }
        public ExportacionesEncabezadoReceptor Receptor { get; set; }
        public ExportacionesEncabezadoTransporte Transporte { get; set; }
        public ExportacionesEncabezadoTotales Totales { get; set; }
        public ExportacionesEncabezadoOtraMoneda OtraMoneda { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesReferencia
    {
        [XmlElement(DataType="positiveInteger")]
        public string NroLinRef { get; set; }
        public string TpoDocRef { get; set; }
        public ExportacionesReferenciaIndGlobal IndGlobal { get; set; }
        [XmlIgnore]
        public bool IndGlobalSpecified { get; set; }
        public string FolioRef { get; set; }
        public string RUTOtr { get; set; }
        /// <summary>
        /// IdAdicOtr sits between RUTOtr and FchRef in the output, is plain text and is omitted
        /// when null.
        /// </summary>
        public string IdAdicOtr { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchRef { get; set; }
        public ExportacionesReferenciaCodRef CodRef { get; set; }
        [XmlIgnore]
        public bool CodRefSpecified { get; set; }
        public string RazonRef { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesSubTotInfo
    {
        [XmlElement(DataType="positiveInteger")]
        public string NroSTI { get; set; }
        public string GlosaSTI { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string OrdenSTI { get; set; }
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
        [XmlElement("LineasDeta", DataType="positiveInteger")]
        public string[] LineasDeta { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesTED
    {
        public ExportacionesTEDDD DD { get; set; }
        public ExportacionesTEDFRMT FRMT { get; set; }
        /// <summary>
        /// version defaults to "1.0" and is written with the TED unless set to null.
        /// </summary>
        [XmlAttribute]
        public string version { get; set; } = "1.0";
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoDetalleCdgItem
    {
        /// <summary>
        /// TpoCodigo and VlrCodigo are plain text; a null value omits its element.
        /// </summary>
        public string TpoCodigo { get; set; }
        public string VlrCodigo { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoDetalleOtrMnda
    {
        /// <summary>
        /// PrcOtrMon has no flag and is always written; Moneda is omitted when null, and the three
        /// amounts after it need their Specified flags set to appear.
        /// </summary>
        public decimal PrcOtrMon { get; set; }
        public string Moneda { get; set; }
        public decimal FctConv { get; set; }
        [XmlIgnore]
        public bool FctConvSpecified { get; set; }
        public decimal DctoOtrMnda { get; set; }
        [XmlIgnore]
        public bool DctoOtrMndaSpecified { get; set; }
        public decimal RecargoOtrMnda { get; set; }
        [XmlIgnore]
        public bool RecargoOtrMndaSpecified { get; set; }
        public decimal MontoItemOtrMnda { get; set; }
        [XmlIgnore]
        public bool MontoItemOtrMndaSpecified { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoDetalleRetenedor
    {
        /// <summary>
        /// IndAgente has no Specified flag, so it is always written, as the enum's first member
        /// when not set; the three amounts after it are nonNegativeInteger strings, omitted when
        /// null.
        /// </summary>
        public DocumentoDetalleRetenedorIndAgente IndAgente { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntBaseFaena { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntMargComer { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string PrcConsFinal { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoDetalleSubDscto
    {
        /// <summary>
        /// TipoDscto uses the shared DineroPorcentajeType; neither member has a flag, so both are
        /// always written.
        /// </summary>
        public DineroPorcentajeType TipoDscto { get; set; }
        public decimal ValorDscto { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoDetalleSubRecargo
    {
        public DineroPorcentajeType TipoRecargo { get; set; }
        public decimal ValorRecargo { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoDetalleSubcantidad
    {
        /// <summary>
        /// SubQty has no flag and is always written, 0 when unset; SubCod is omitted when null.
        /// </summary>
        public decimal SubQty { get; set; }
        public string SubCod { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoEmisor
    {
        /// <summary>
        /// Emisor holds plain strings, repeated Telefono and Acteco elements and an optional nested
        /// GuiaExport.
        /// </summary>
        public string RUTEmisor { get; set; }
        public string RznSoc { get; set; }
        public string GiroEmis { get; set; }
        [XmlElement("Telefono")]
        public string[] Telefono { get; set; }
        public string CorreoEmisor { get; set; }
        /// <summary>
        /// Each Acteco item is written as its own Acteco element of positiveInteger text.
        /// </summary>
        [XmlElement("Acteco", DataType="positiveInteger")]
        public string[] Acteco { get; set; }
        public DocumentoEncabezadoEmisorGuiaExport GuiaExport { get; set; }
        public string Sucursal { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CdgSIISucur { get; set; }
        public string DirOrigen { get; set; }
        public string CmnaOrigen { get; set; }
        public string CiudadOrigen { get; set; }
        public string CdgVendedor { get; set; }
        public string IdAdicEmisor { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoIdDoc
    {
        /// <summary>
        /// TipoDTE is an enum with no Specified flag, so it is always written, and input holding a
        /// value DTEType has no member for makes deserialization throw.
        /// </summary>
        public DTEType TipoDTE { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string Folio { get; set; }
        /// <summary>
        /// FchEmis is a plain string here while the export IdDoc's FchEmis is a date-typed
        /// DateTime, so this one writes whatever text is stored.
        /// </summary>
        public string FchEmis { get; set; }
        /// <summary>
        /// The enum and date members from IndNoRebaja down to FchVenc each pair with a Specified
        /// flag; with the flag false nothing is written whatever value is stored.
        /// </summary>
        public DocumentoEncabezadoIdDocIndNoRebaja IndNoRebaja { get; set; }
        [XmlIgnore]
        public bool IndNoRebajaSpecified { get; set; }
        public DocumentoEncabezadoIdDocTipoDespacho TipoDespacho { get; set; }
        [XmlIgnore]
        public bool TipoDespachoSpecified { get; set; }
        public DocumentoEncabezadoIdDocIndTraslado IndTraslado { get; set; }
        [XmlIgnore]
        public bool IndTrasladoSpecified { get; set; }
        public DocumentoEncabezadoIdDocTpoImpresion TpoImpresion { get; set; }
        [XmlIgnore]
        public bool TpoImpresionSpecified { get; set; }
        public DocumentoEncabezadoIdDocIndServicio IndServicio { get; set; }
        [XmlIgnore]
        public bool IndServicioSpecified { get; set; }
        public DocumentoEncabezadoIdDocMntBruto MntBruto { get; set; }
        [XmlIgnore]
        public bool MntBrutoSpecified { get; set; }
        /// <summary>
        /// TpoTranCompra uses TipoTransCOMPRA, whose members map to the text "1" to "7"; Item3 with
        /// TpoTranCompraSpecified true writes &lt;TpoTranCompra&gt;3&lt;/TpoTranCompra&gt;.
        /// </summary>
        public TipoTransCOMPRA TpoTranCompra { get; set; }
        [XmlIgnore]
        public bool TpoTranCompraSpecified { get; set; }
        /// <summary>
        /// TpoTranVenta maps Item1 to Item4 onto "1" to "4" and needs TpoTranVentaSpecified true to
        /// be written.
        /// </summary>
        public TipoTransVENTA TpoTranVenta { get; set; }
        [XmlIgnore]
        public bool TpoTranVentaSpecified { get; set; }
        public DocumentoEncabezadoIdDocFmaPago FmaPago { get; set; }
        [XmlIgnore]
        public bool FmaPagoSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string FmaPagExp { get; set; }
        /// <summary>
        /// FchCancel is date-typed, so the time of day is dropped, and it is written only with
        /// FchCancelSpecified true.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime FchCancel { get; set; }
        [XmlIgnore]
        public bool FchCancelSpecified { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntCancel { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string SaldoInsol { get; set; }
        /// <summary>
        /// MntPagos writes one MntPagos element per array item; a null array writes none.
        /// </summary>
        [XmlElement("MntPagos")]
        public DocumentoEncabezadoIdDocMntPagos[] MntPagos { get; set; }
        [XmlElement(DataType="date")]
        public DateTime PeriodoDesde { get; set; }
        [XmlIgnore]
        public bool PeriodoDesdeSpecified { get; set; }
        [XmlElement(DataType="date")]
        public DateTime PeriodoHasta { get; set; }
        [XmlIgnore]
        public bool PeriodoHastaSpecified { get; set; }
        /// <summary>
        /// MedioPago uses the shared MedioPagoType and needs its flag to appear.
        /// </summary>
        public MedioPagoType MedioPago { get; set; }
        [XmlIgnore]
        public bool MedioPagoSpecified { get; set; }
        public DocumentoEncabezadoIdDocTpoCtaPago TpoCtaPago { get; set; }
        [XmlIgnore]
        public bool TpoCtaPagoSpecified { get; set; }
        public string NumCtaPago { get; set; }
        public string BcoPago { get; set; }
        public string TermPagoCdg { get; set; }
        public string TermPagoGlosa { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string TermPagoDias { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchVenc { get; set; }
        [XmlIgnore]
        public bool FchVencSpecified { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoOtraMoneda
    {
        /// <summary>
        /// TpoMoneda and MntTotOtrMnda have no flag and are always written; the amounts between
        /// them are written only with their Specified flags set.
        /// </summary>
        public TipMonType TpoMoneda { get; set; }
        public decimal TpoCambio { get; set; }
        [XmlIgnore]
        public bool TpoCambioSpecified { get; set; }
        public decimal MntNetoOtrMnda { get; set; }
        [XmlIgnore]
        public bool MntNetoOtrMndaSpecified { get; set; }
        public decimal MntExeOtrMnda { get; set; }
        [XmlIgnore]
        public bool MntExeOtrMndaSpecified { get; set; }
        public decimal MntFaeCarneOtrMnda { get; set; }
        [XmlIgnore]
        public bool MntFaeCarneOtrMndaSpecified { get; set; }
        public decimal MntMargComOtrMnda { get; set; }
        [XmlIgnore]
        public bool MntMargComOtrMndaSpecified { get; set; }
        public decimal IVAOtrMnda { get; set; }
        [XmlIgnore]
        public bool IVAOtrMndaSpecified { get; set; }
        [XmlElement("ImpRetOtrMnda")]
        public DocumentoEncabezadoOtraMonedaImpRetOtrMnda[] ImpRetOtrMnda { get; set; }
        public decimal IVANoRetOtrMnda { get; set; }
        [XmlIgnore]
        public bool IVANoRetOtrMndaSpecified { get; set; }
        /// <summary>
        /// MntTotOtrMnda is always written, 0 when unset.
        /// </summary>
        public decimal MntTotOtrMnda { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoReceptor
    {
        public string RUTRecep { get; set; }
        public string CdgIntRecep { get; set; }
        public string RznSocRecep { get; set; }
        /// <summary>
        /// Extranjero is a nested element among the Receptor strings and is omitted when null.
        /// </summary>
        public DocumentoEncabezadoReceptorExtranjero Extranjero { get; set; }
        public string GiroRecep { get; set; }
        public string Contacto { get; set; }
        public string CorreoRecep { get; set; }
        public string DirRecep { get; set; }
        public string CmnaRecep { get; set; }
        public string CiudadRecep { get; set; }
        public string DirPostal { get; set; }
        public string CmnaPostal { get; set; }
        public string CiudadPostal { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoTotales
    {
        /// <summary>
        /// Most totals are nonNegativeInteger strings, written as stored and omitted when null;
        /// TasaIVA is a decimal that needs TasaIVASpecified.
        /// </summary>
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntNeto { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntExe { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntBase { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntMargenCom { get; set; }
        public decimal TasaIVA { get; set; }
        [XmlIgnore]
        public bool TasaIVASpecified { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string IVA { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string IVAProp { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string IVATerc { get; set; }
        [XmlElement("ImptoReten")]
        public DocumentoEncabezadoTotalesImptoReten[] ImptoReten { get; set; }
        /// <summary>
        /// IVANoRet is typed positiveInteger, which excludes 0, while the amounts around it are
        /// nonNegativeInteger and allow 0.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string IVANoRet { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string CredEC { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string GrntDep { get; set; }
        public DocumentoEncabezadoTotalesComisiones Comisiones { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntTotal { get; set; }
        /// <summary>
        /// MontoNF, MontoPeriodo, SaldoAnterior and VlrPagar use the integer type, so unlike the
        /// amounts above they may hold a negative value such as "-500".
        /// </summary>
        [XmlElement(DataType="integer")]
        public string MontoNF { get; set; }
        [XmlElement(DataType="integer")]
        public string MontoPeriodo { get; set; }
        [XmlElement(DataType="integer")]
        public string SaldoAnterior { get; set; }
        [XmlElement(DataType="integer")]
        public string VlrPagar { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoTransporte
    {
        /// <summary>
        /// Transporte holds plain strings plus the nested Chofer and Aduana, each omitted when
        /// null.
        /// </summary>
        public string Patente { get; set; }
        public string RUTTrans { get; set; }
        public DocumentoEncabezadoTransporteChofer Chofer { get; set; }
        public string DirDest { get; set; }
        public string CmnaDest { get; set; }
        public string CiudadDest { get; set; }
        public DocumentoEncabezadoTransporteAduana Aduana { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoTEDDD
    {
        /// <summary>
        /// DD members have no Specified flags, so each value-type member is always written; strings
        /// and the nested CAF are omitted when null.
        /// </summary>
        public string RE { get; set; }
        /// <summary>
        /// TD uses DTEType, so input with a code outside that enum makes deserialization throw.
        /// </summary>
        public DTEType TD { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string F { get; set; }
        /// <summary>
        /// FE is date-typed, so only the date is written.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime FE { get; set; }
        public string RR { get; set; }
        public string RSR { get; set; }
        /// <summary>
        /// MNT is a ulong here, written as a whole number; the export TED's MNT is a decimal.
        /// </summary>
        public ulong MNT { get; set; }
        public string IT1 { get; set; }
        public DocumentoTEDDDCAF CAF { get; set; }
        /// <summary>
        /// TSTED has no date DataType, so it is written as a full date-time with its time of day.
        /// </summary>
        public DateTime TSTED { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoTEDFRMT
    {
        /// <summary>
        /// algoritmo is an enum attribute with no initializer, so a new FRMT writes the enum's
        /// first member until set; Value is the element's text content, kept as a string.
        /// </summary>
        [XmlAttribute]
        public DocumentoTEDFRMTAlgoritmo algoritmo { get; set; }
        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesDetalleCdgItem
    {
        public string TpoCodigo { get; set; }
        public string VlrCodigo { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesDetalleOtrMnda
    {
        public decimal PrcOtrMon { get; set; }
        public string Moneda { get; set; }
        public decimal FctConv { get; set; }
        [XmlIgnore]
        public bool FctConvSpecified { get; set; }
        public decimal DctoOtrMnda { get; set; }
        [XmlIgnore]
        public bool DctoOtrMndaSpecified { get; set; }
        public decimal RecargoOtrMnda { get; set; }
        [XmlIgnore]
        public bool RecargoOtrMndaSpecified { get; set; }
        public decimal MontoItemOtrMnda { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesDetalleSubDscto
    {
        /// <summary>
        /// TipoDscto uses an enum local to Exportaciones rather than the shared
        /// DineroPorcentajeType.
        /// </summary>
        public ExportacionesDetalleSubDsctoTipoDscto TipoDscto { get; set; }
        public decimal ValorDscto { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesDetalleSubRecargo
    {
        public ExportacionesDetalleSubRecargoTipoRecargo TipoRecargo { get; set; }
        public decimal ValorRecargo { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesDetalleSubcantidad
    {
        /// <summary>
        /// This Subcantidad adds TipCodSubQty after SubCod, omitted when null.
        /// </summary>
        public decimal SubQty { get; set; }
        public string SubCod { get; set; }
        public string TipCodSubQty { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezadoEmisor
    {
        public string RUTEmisor { get; set; }
        public string RznSoc { get; set; }
        public string GiroEmis { get; set; }
        [XmlElement("Telefono")]
        public string[] Telefono { get; set; }
        public string CorreoEmisor { get; set; }
        [XmlElement("Acteco", DataType="positiveInteger")]
        public string[] Acteco { get; set; }
        public string Sucursal { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CdgSIISucur { get; set; }
        /// <summary>
        /// CodAdicSucur follows CdgSIISucur; the export Emisor has no GuiaExport.
        /// </summary>
        public string CodAdicSucur { get; set; }
        public string DirOrigen { get; set; }
        public string CmnaOrigen { get; set; }
        public string CiudadOrigen { get; set; }
        public string CdgVendedor { get; set; }
        public string IdAdicEmisor { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezadoIdDoc
    {
        /// <summary>
        /// TipoDTE uses EXPType instead of DTEType, so on read only values that enum maps are
        /// accepted.
        /// </summary>
        public EXPType TipoDTE { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string Folio { get; set; }
        /// <summary>
        /// FchEmis is a date-typed DateTime with no flag, so it is always written, time of day
        /// dropped, 0001-01-01 when unset.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime FchEmis { get; set; }
        public ExportacionesEncabezadoIdDocTipoDespacho TipoDespacho { get; set; }
        [XmlIgnore]
        public bool TipoDespachoSpecified { get; set; }
        public ExportacionesEncabezadoIdDocIndServicio IndServicio { get; set; }
        [XmlIgnore]
        public bool IndServicioSpecified { get; set; }
        public ExportacionesEncabezadoIdDocFmaPago FmaPago { get; set; }
        [XmlIgnore]
        public bool FmaPagoSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string FmaPagExp { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchCancel { get; set; }
        [XmlIgnore]
        public bool FchCancelSpecified { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntCancel { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string SaldoInsol { get; set; }
        [XmlElement("MntPagos")]
        public ExportacionesEncabezadoIdDocMntPagos[] MntPagos { get; set; }
        [XmlElement(DataType="date")]
        public DateTime PeriodoDesde { get; set; }
        [XmlIgnore]
        public bool PeriodoDesdeSpecified { get; set; }
        [XmlElement(DataType="date")]
        public DateTime PeriodoHasta { get; set; }
        [XmlIgnore]
        public bool PeriodoHastaSpecified { get; set; }
        public MedioPagoType MedioPago { get; set; }
        [XmlIgnore]
        public bool MedioPagoSpecified { get; set; }
        public ExportacionesEncabezadoIdDocTpoCtaPago TpoCtaPago { get; set; }
        [XmlIgnore]
        public bool TpoCtaPagoSpecified { get; set; }
        public string NumCtaPago { get; set; }
        public string BcoPago { get; set; }
        public string TermPagoCdg { get; set; }
        public string TermPagoGlosa { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string TermPagoDias { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchVenc { get; set; }
        [XmlIgnore]
        public bool FchVencSpecified { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezadoOtraMoneda
    {
        /// <summary>
        /// The export OtraMoneda keeps only TpoMoneda, a flagged TpoCambio and MntExeOtrMnda, and
        /// MntTotOtrMnda, which is always written.
        /// </summary>
        public TipMonType TpoMoneda { get; set; }
        public decimal TpoCambio { get; set; }
        [XmlIgnore]
        public bool TpoCambioSpecified { get; set; }
        public decimal MntExeOtrMnda { get; set; }
        [XmlIgnore]
        public bool MntExeOtrMndaSpecified { get; set; }
        public decimal MntTotOtrMnda { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezadoReceptor
    {
        public string RUTRecep { get; set; }
        public string CdgIntRecep { get; set; }
        public string RznSocRecep { get; set; }
        public ExportacionesEncabezadoReceptorExtranjero Extranjero { get; set; }
        public string GiroRecep { get; set; }
        public string Contacto { get; set; }
        public string CorreoRecep { get; set; }
        public string DirRecep { get; set; }
        public string CmnaRecep { get; set; }
        public string CiudadRecep { get; set; }
        public string DirPostal { get; set; }
        public string CmnaPostal { get; set; }
        public string CiudadPostal { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezadoTotales
    {
        /// <summary>
        /// TpoMoneda, MntExe and MntTotal have no flags, so all three are always written; the
        /// amounts are decimals here, not integer strings as in Documento totals.
        /// </summary>
        public TipMonType TpoMoneda { get; set; }
        public decimal MntExe { get; set; }
        public decimal MntTotal { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezadoTransporte
    {
        public string Patente { get; set; }
        public string RUTTrans { get; set; }
        public ExportacionesEncabezadoTransporteChofer Chofer { get; set; }
        public string DirDest { get; set; }
        public string CmnaDest { get; set; }
        public string CiudadDest { get; set; }
        public ExportacionesEncabezadoTransporteAduana Aduana { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesTEDDD
    {
        public string RE { get; set; }
        public EXPType TD { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string F { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FE { get; set; }
        public string RR { get; set; }
        public string RSR { get; set; }
        /// <summary>
        /// MNT is a decimal here, unlike the ulong in the Documento TED.
        /// </summary>
        public decimal MNT { get; set; }
        public string IT1 { get; set; }
        public ExportacionesTEDDDCAF CAF { get; set; }
        public DateTime TSTED { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesTEDFRMT
    {
        [XmlAttribute]
        public ExportacionesTEDFRMTAlgoritmo algoritmo { get; set; }
        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoEmisorGuiaExport
    {
        /// <summary>
        /// CdgTraslado and FchAut need their Specified flags; FolioAut is a nonNegativeInteger
        /// string, omitted when null.
        /// </summary>
        public DocumentoEncabezadoEmisorGuiaExportCdgTraslado CdgTraslado { get; set; }
        [XmlIgnore]
        public bool CdgTrasladoSpecified { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string FolioAut { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchAut { get; set; }
        [XmlIgnore]
        public bool FchAutSpecified { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoIdDocMntPagos
    {
        /// <summary>
        /// FchPago is date-typed with no flag, so every payment writes one; MntPago is a string and
        /// GlosaPagos plain text.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime FchPago { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntPago { get; set; }
        public string GlosaPagos { get; set; }
    }

    /// <summary>
    /// XmlEnum maps each member to its digit text, so the wire carries "1" to "7" and the C# names
    /// never appear; an unset value is Item1 and writes "1", and input text outside "1" to "7"
    /// makes deserialization throw.
    /// </summary>
    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    public enum TipoTransCOMPRA
    {
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
        [XmlEnum("3")]
        Item3,
        [XmlEnum("4")]
        Item4,
        [XmlEnum("5")]
        Item5,
        [XmlEnum("6")]
        Item6,
        [XmlEnum("7")]
        Item7,
    }

    /// <summary>
    /// Only "1" to "4" map to members, so input such as "5" makes deserialization throw.
    /// </summary>
    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    public enum TipoTransVENTA
    {
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
        [XmlEnum("3")]
        Item3,
        [XmlEnum("4")]
        Item4,
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoOtraMonedaImpRetOtrMnda
    {
        /// <summary>
        /// TipoImpOtrMnda and VlrImpOtrMnda have no flags and are always written; TasaImpOtrMnda
        /// needs its flag.
        /// </summary>
        public ImpAdicDTEType TipoImpOtrMnda { get; set; }
        public decimal TasaImpOtrMnda { get; set; }
        [XmlIgnore]
        public bool TasaImpOtrMndaSpecified { get; set; }
        public decimal VlrImpOtrMnda { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoReceptorExtranjero
    {
        public string NumId { get; set; }
        public string Nacionalidad { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoTotalesComisiones
    {
        /// <summary>
        /// These totals use the same three names as DocumentoComisiones but carry no line number,
        /// movement type or rate.
        /// </summary>
        [XmlElement(DataType="nonNegativeInteger")]
        public string ValComNeto { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string ValComExe { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string ValComIVA { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoTotalesImptoReten
    {
        /// <summary>
        /// TipoImp is always written; TasaImp needs TasaImpSpecified; MontoImp is a positiveInteger
        /// string, omitted when null.
        /// </summary>
        public ImpAdicDTEType TipoImp { get; set; }
        public decimal TasaImp { get; set; }
        [XmlIgnore]
        public bool TasaImpSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string MontoImp { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoTransporteAduana
    {
        /// <summary>
        /// Codes in Aduana are positiveInteger strings, omitted when null; TotClauVenta, the
        /// weights and the freight and insurance amounts are decimals written only with their
        /// flags.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string CodModVenta { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodClauVenta { get; set; }
        public decimal TotClauVenta { get; set; }
        [XmlIgnore]
        public bool TotClauVentaSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodViaTransp { get; set; }
        public string NombreTransp { get; set; }
        public string RUTCiaTransp { get; set; }
        public string NomCiaTransp { get; set; }
        public string IdAdicTransp { get; set; }
        public string Booking { get; set; }
        public string Operador { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodPtoEmbarque { get; set; }
        public string IdAdicPtoEmb { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodPtoDesemb { get; set; }
        public string IdAdicPtoDesemb { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string Tara { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodUnidMedTara { get; set; }
        public decimal PesoBruto { get; set; }
        [XmlIgnore]
        public bool PesoBrutoSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodUnidPesoBruto { get; set; }
        public decimal PesoNeto { get; set; }
        [XmlIgnore]
        public bool PesoNetoSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodUnidPesoNeto { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string TotItems { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string TotBultos { get; set; }
        /// <summary>
        /// TipoBultos writes one TipoBultos element per array item.
        /// </summary>
        [XmlElement("TipoBultos")]
        public DocumentoEncabezadoTransporteAduanaTipoBultos[] TipoBultos { get; set; }
        public decimal MntFlete { get; set; }
        [XmlIgnore]
        public bool MntFleteSpecified { get; set; }
        public decimal MntSeguro { get; set; }
        [XmlIgnore]
        public bool MntSeguroSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodPaisRecep { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodPaisDestin { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoTransporteChofer
    {
        public string RUTChofer { get; set; }
        public string NombreChofer { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoTEDDDCAF
    {
        /// <summary>
        /// DA and FRMA are nested elements omitted when null; version defaults to "1.0" and is
        /// written unless set to null.
        /// </summary>
        public DocumentoTEDDDCAFDA DA { get; set; }
        public DocumentoTEDDDCAFFRMA FRMA { get; set; }
        [XmlAttribute]
        public string version { get; set; } = "1.0";
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezadoIdDocMntPagos
    {
        [XmlElement(DataType="date")]
        public DateTime FchPago { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntPago { get; set; }
        public string GlosaPagos { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezadoReceptorExtranjero
    {
        public string NumId { get; set; }
        public string Nacionalidad { get; set; }
        /// <summary>
        /// IdAdicRecep is the one member the export Extranjero adds over the Documento one.
        /// </summary>
        public string IdAdicRecep { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezadoTransporteAduana
    {
        /// <summary>
        /// The export Aduana has the same members, order and flags as the Documento Aduana.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string CodModVenta { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodClauVenta { get; set; }
        public decimal TotClauVenta { get; set; }
        [XmlIgnore]
        public bool TotClauVentaSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodViaTransp { get; set; }
        public string NombreTransp { get; set; }
        public string RUTCiaTransp { get; set; }
        public string NomCiaTransp { get; set; }
        public string IdAdicTransp { get; set; }
        public string Booking { get; set; }
        public string Operador { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodPtoEmbarque { get; set; }
        public string IdAdicPtoEmb { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodPtoDesemb { get; set; }
        public string IdAdicPtoDesemb { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string Tara { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodUnidMedTara { get; set; }
        public decimal PesoBruto { get; set; }
        [XmlIgnore]
        public bool PesoBrutoSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodUnidPesoBruto { get; set; }
        public decimal PesoNeto { get; set; }
        [XmlIgnore]
        public bool PesoNetoSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodUnidPesoNeto { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string TotItems { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string TotBultos { get; set; }
        [XmlElement("TipoBultos")]
        public ExportacionesEncabezadoTransporteAduanaTipoBultos[] TipoBultos { get; set; }
        public decimal MntFlete { get; set; }
        [XmlIgnore]
        public bool MntFleteSpecified { get; set; }
        public decimal MntSeguro { get; set; }
        [XmlIgnore]
        public bool MntSeguroSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodPaisRecep { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CodPaisDestin { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezadoTransporteChofer
    {
        public string RUTChofer { get; set; }
        public string NombreChofer { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesTEDDDCAF
    {
        public ExportacionesTEDDDCAFDA DA { get; set; }
        public ExportacionesTEDDDCAFFRMA FRMA { get; set; }
        [XmlAttribute]
        public string version { get; set; } = "1.0";
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoEncabezadoTransporteAduanaTipoBultos
    {
        /// <summary>
        /// CodTpoBultos and CantBultos are positiveInteger strings; the other members are plain
        /// text, and each is omitted when null.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string CodTpoBultos { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CantBultos { get; set; }
        public string Marcas { get; set; }
        public string IdContainer { get; set; }
        public string Sello { get; set; }
        public string EmisorSello { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoTEDDDCAFDA
    {
        /// <summary>
        /// TD is an enum with no flag, so it is always written; RNG, DSAPK and RSAPK are nested
        /// elements omitted when null.
        /// </summary>
        public string RE { get; set; }
        public string RS { get; set; }
        public DTEType TD { get; set; }
        public DocumentoTEDDDCAFDARNG RNG { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FA { get; set; }
        /// <summary>
        /// DSAPK and RSAPK are separate optional elements, and each non-null one is written, DSAPK
        /// first.
        /// </summary>
        public DocumentoTEDDDCAFDADSAPK DSAPK { get; set; }
        public DocumentoTEDDDCAFDARSAPK RSAPK { get; set; }
        /// <summary>
        /// IDK is a long with no flag, so it is always written, 0 when unset.
        /// </summary>
        public long IDK { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoTEDDDCAFFRMA
    {
        /// <summary>
        /// algoritmo starts as "SHA1withRSA" and is written unless changed or set to null; Value
        /// keeps the signature text as a string, unlike the byte arrays of DSAPK.
        /// </summary>
        [XmlAttribute]
        public string algoritmo { get; set; } = "SHA1withRSA";
        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesEncabezadoTransporteAduanaTipoBultos
    {
        [XmlElement(DataType="positiveInteger")]
        public string CodTpoBultos { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CantBultos { get; set; }
        public string Marcas { get; set; }
        public string IdContainer { get; set; }
        public string Sello { get; set; }
        public string EmisorSello { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesTEDDDCAFDA
    {
        /// <summary>
        /// The export CAF data has the same layout as the Documento one except that TD uses
        /// EXPType.
        /// </summary>
        public string RE { get; set; }
        public string RS { get; set; }
        public EXPType TD { get; set; }
        public ExportacionesTEDDDCAFDARNG RNG { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FA { get; set; }
        public ExportacionesTEDDDCAFDADSAPK DSAPK { get; set; }
        public ExportacionesTEDDDCAFDARSAPK RSAPK { get; set; }
        public long IDK { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesTEDDDCAFFRMA
    {
        /// <summary>
        /// algoritmo defaults to "SHA1withRSA", as in the Documento CAF signature.
        /// </summary>
        [XmlAttribute]
        public string algoritmo { get; set; } = "SHA1withRSA";
        [XmlText]
        public string Value { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoTEDDDCAFDADSAPK
    {
        /// <summary>
        /// P, Q, G and Y are byte arrays typed base64Binary, so the serializer decodes the text on
        /// read and encodes the bytes on write; malformed base64 makes deserialization throw, and
        /// the text written back is the serializer's own encoding, not the original characters.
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
    public partial class DocumentoTEDDDCAFDARNG
    {
        /// <summary>
        /// D and H are positiveInteger strings, written exactly as stored and omitted when null.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string D { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string H { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class DocumentoTEDDDCAFDARSAPK
    {
        /// <summary>
        /// M and E stay as strings, so their base64 text is kept and written back unchanged rather
        /// than decoded.
        /// </summary>
        public string M { get; set; }
        public string E { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesTEDDDCAFDADSAPK
    {
        /// <summary>
        /// As in the Documento DSAPK, these base64Binary byte arrays are decoded on read and
        /// re-encoded on write.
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
    public partial class ExportacionesTEDDDCAFDARNG
    {
        [XmlElement(DataType="positiveInteger")]
        public string D { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string H { get; set; }
    }

    [XmlType(AnonymousType=true)]
    public partial class ExportacionesTEDDDCAFDARSAPK
    {
        /// <summary>
        /// M and E are kept as the text read, with no base64 decoding.
        /// </summary>
        public string M { get; set; }
        public string E { get; set; }
    }
}
