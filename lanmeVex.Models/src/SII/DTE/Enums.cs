/*
 * Defines the enumerations that XmlSerializer uses for coded values in the Documento and
 * Exportaciones document models. Each member maps to exact XML text, set by XmlEnum or, when
 * XmlEnum is absent, by the member's own name. Reading is the reverse lookup, so text with no
 * matching member cannot be deserialized. Documento- and Exportaciones- variants often share codes
 * but are separate CLR types. Only DTEType and EXPType assign explicit numbers; the others number
 * members from zero, so a member's integer usually differs from its XML text.
 */
namespace TalsaTo.SII.Model.DTE
{
using System.Xml.Serialization;

/// <summary>
/// Line exemption indicator. XmlEnum makes each member serialize as its digit rather than its name,
/// so renaming a member keeps the XML the same, but changing a digit changes what is written.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoDetalleIndExe {
    
    /// <summary>
    /// Exento has integer value 0 but is written as "1", so each member's int is one less than its
    /// XML digit. For example, (DocumentoDetalleIndExe)1 is ProductoServicio and writes "2". A
    /// field left at its zero default is Exento and writes "1".
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Exento,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    ProductoServicio,
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    GarantiaDepositoPorEnvases,
    
    [System.Xml.Serialization.XmlEnumAttribute("4")]
    ItemNoVenta,
    
    [System.Xml.Serialization.XmlEnumAttribute("5")]
    ItemARebajar,

    /// <summary>
    /// Text such as "0" or "7" matches no member, so XmlSerializer.Deserialize throws
    /// InvalidOperationException when reading it. Matching is on the exact string, so "01" fails as
    /// well.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("6")]
    ProductoServicioNOFacturable,
}

/// <summary>
/// With a single member, R is both value 0 and the default. Any field of this type therefore writes
/// "R", and the enum value alone cannot express that the indicator is absent.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoDetalleRetenedorIndAgente {
    
    /// <summary>
    /// Members without XmlEnum serialize by their own name, so renaming R changes the XML text.
    /// </summary>
    R,
}

/// <summary>
/// Item1 and Item2 hold the values 0 and 1 but write "1" and "2". The numeral in each name follows
/// the XML text, not the integer.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoDscRcgGlobalIndExeDR {
    
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,
}

/// <summary>
/// D and R have no XmlEnum, so the single letters are the XML text and are matched case-sensitively
/// on read. D is value 0 and the default. ExportacionesDscRcgGlobalTpoMov lists D and R in the same
/// order, so an integer cast between the two enums keeps the letter.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoDscRcgGlobalTpoMov {
    
    D,
    
    R,
}

/// <summary>
/// These four codes, "1" to "4", sit on values 0 to 3. Enum.ToString returns "Item1" and so on, not
/// the XML digit, so XML text built by hand must not rely on ToString.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoEncabezadoEmisorGuiaExportCdgTraslado {
    
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    Item3,
    
    [System.Xml.Serialization.XmlEnumAttribute("4")]
    Item4,
}

/// <summary>
/// Contado is 0 and writes "1", Credito writes "2" and SinCosto writes "3".
/// ExportacionesEncabezadoIdDocFmaPago has the same order, so casting Credito by integer yields
/// Item2 and keeps the code "2".
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoEncabezadoIdDocFmaPago {
    
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Contado,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    Credito,
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    SinCosto,
}

/// <summary>
/// Only code "1" exists. The default value is that member, so every instance writes "1".
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoEncabezadoIdDocIndNoRebaja {
    
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
}

/// <summary>
/// Codes 1 to 5 sit on values 0 to 4. An integer cast to ExportacionesEncabezadoIdDocIndServicio
/// shifts the code. For example, FacturaDeServicios is 2 and writes "3", but
/// (ExportacionesEncabezadoIdDocIndServicio)2 is Item5, which writes "5".
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoEncabezadoIdDocIndServicio {
    
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    FacturaDeServiciosPeriodicosDomiciliarios,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    FacturaDeOtrosServiciosPeriodicos,
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    FacturaDeServicios,
    
    [System.Xml.Serialization.XmlEnumAttribute("4")]
    ServiciosDeHoteleria,
    
    [System.Xml.Serialization.XmlEnumAttribute("5")]
    ServicioDeTransporteTerrestreInternacional,
}

/// <summary>
/// Nine codes whose integer is the code minus one. For example, TrasladoParaExportacion is 7 and
/// writes "8". A zero default is OperacionConstituyeVenta, which writes "1".
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoEncabezadoIdDocIndTraslado {
    
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    OperacionConstituyeVenta,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    VentasPorEfectuar,
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    Consignaciones,
    
    [System.Xml.Serialization.XmlEnumAttribute("4")]
    EntregaGratuita,
    
    [System.Xml.Serialization.XmlEnumAttribute("5")]
    TrasladosInternos,
    
    [System.Xml.Serialization.XmlEnumAttribute("6")]
    OtrosTrasladosNoVenta,
    
    [System.Xml.Serialization.XmlEnumAttribute("7")]
    GuiaDeDevolucion,

    [System.Xml.Serialization.XmlEnumAttribute("8")]
    TrasladoParaExportacion,

    [System.Xml.Serialization.XmlEnumAttribute("9")]
    VentaPorExportacion,
}

/// <summary>
/// Only code "1" exists, and it is also the default value.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoEncabezadoIdDocMntBruto {
    
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
}

/// <summary>
/// The layout matches ExportacionesEncabezadoIdDocTipoDespacho, values 0 to 2 writing "1" to "3",
/// so a cast between the two enums keeps the code.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoEncabezadoIdDocTipoDespacho {

    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,

    [System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,

    [System.Xml.Serialization.XmlEnumAttribute("3")]
    Item3,
}

/// <summary>
/// The upper-case names are the XML text. Reading "Ahorro" would not match AHORRO.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoEncabezadoIdDocTpoCtaPago {
    
    AHORRO,
    
    CORRIENTE,
    
    VISTA,
}

/// <summary>
/// N and T are written as the bare letters, and N is the zero default.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoEncabezadoIdDocTpoImpresion {
    
    N,
    
    T,
}

/// <summary>
/// Values 0 to 2 write "1" to "3". ExportacionesReferenciaCodRef has the same order, so an integer
/// cast between them keeps the code.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoReferenciaCodRef {
    
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    AnulaDocumentoDeReferencia,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    CorrigeTextoDocumentoDeReferencia,
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    CorrigeMontos,
}

/// <summary>
/// Only code "1" exists, and it is also the default value.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoReferenciaIndGlobal {
    
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
}

/// <summary>
/// Member names are written verbatim, digits and casing included, so renaming either one changes
/// the output. ExportacionesTEDFRMTAlgoritmo lists the same names in the same order.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoTEDFRMTAlgoritmo {
    
    SHA1withRSA,
    
    SHA1withDSA,
}

/// <summary>
/// The numeric values mirror the XML codes, so a cast from an int such as 33 gives
/// Item33. Unlike the other enums, this one has no anonymous XmlType, so it keeps its
/// own type name in schemas.
/// </summary>
[System.SerializableAttribute()]
public enum DTEType {
    
    /// <summary>
    /// default(DTEType) is 0, which has no member. XmlSerializer throws InvalidOperationException
    /// when asked to write an undefined value, so a DTEType field must be set before serializing.
    /// Enum.IsDefined can check a value cast from an int.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("30")]
    Factura = 30,
    
    /// <summary>
    /// Enum.Parse(typeof(DTEType), "33") gives Item33 because numeric strings parse as values,
    /// while Enum.Parse of "INT1100" fails because it is neither a name nor a number. ToString of
    /// Item33 gives "Item33", not "33".
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("33")]
    Item33 = 33,

    [System.Xml.Serialization.XmlEnumAttribute("34")]
    FacturaNoAfectaOExentaElectronica = 34,

    [System.Xml.Serialization.XmlEnumAttribute("39")]
    Item39 = 39,

    [System.Xml.Serialization.XmlEnumAttribute("41")]
    BoletaExenta = 41,
    
    [System.Xml.Serialization.XmlEnumAttribute("43")]
    Liquidacion_FacturaElectronica = 43,
    
    [System.Xml.Serialization.XmlEnumAttribute("45")]
    FacturaDeCompra = 45,
    
    [System.Xml.Serialization.XmlEnumAttribute("46")]
    Item46 = 46,
    
    [System.Xml.Serialization.XmlEnumAttribute("52")]
    Item52 = 52,
    
    [System.Xml.Serialization.XmlEnumAttribute("56")]
    Item56 = 56,
    
    [System.Xml.Serialization.XmlEnumAttribute("60")]
    NotaDeCredito = 60,
    
    [System.Xml.Serialization.XmlEnumAttribute("61")]
    Item61 = 61,
    
    /// <summary>
    /// These three codes share their numbers with EXPType, so an integer cast between the two enums
    /// keeps the XML text.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("110")]
    FacturaExportacion = 110,
    
    [System.Xml.Serialization.XmlEnumAttribute("111")]
    NotaDebitoExportacion = 111,
    
    [System.Xml.Serialization.XmlEnumAttribute("112")]
    NotaCreditoExportacion = 112,
    
    /// <summary>
    /// From here to 815 the numeric value and the XML text still agree, so a cast from the int 801
    /// gives OrdenDeCompra.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("801")]
    OrdenDeCompra = 801,
    
    [System.Xml.Serialization.XmlEnumAttribute("802")]
    NotaDePedido = 802,
    
    [System.Xml.Serialization.XmlEnumAttribute("803")]
    Contrato = 803,
    
    [System.Xml.Serialization.XmlEnumAttribute("804")]
    Resolucion = 804,
    
    [System.Xml.Serialization.XmlEnumAttribute("805")]
    ProcesoChileCompra = 805,

    [System.Xml.Serialization.XmlEnumAttribute("806")]
    FichaChileCompra = 806,

    [System.Xml.Serialization.XmlEnumAttribute("807")]
    DUS = 807,

    [System.Xml.Serialization.XmlEnumAttribute("808")]
    BL = 808,

    [System.Xml.Serialization.XmlEnumAttribute("809")]
    AWB = 809,

    [System.Xml.Serialization.XmlEnumAttribute("810")]
    MICDTA = 810,

    [System.Xml.Serialization.XmlEnumAttribute("811")]
    CargaDePorte = 811,

    [System.Xml.Serialization.XmlEnumAttribute("812")]
    ResolucionDelSNADondeCalificaServiciosDeExportacion = 812,

    [System.Xml.Serialization.XmlEnumAttribute("813")]
    Pasaporte = 813,

    [System.Xml.Serialization.XmlEnumAttribute("814")]
    CertificadoDepositoBolsaProdChile = 814,

    [System.Xml.Serialization.XmlEnumAttribute("815")]
    ValePrendaBolsaProdChile = 815,
    
    /// <summary>
    /// Codes from 1100 up are written with an INT prefix, for example Cotizacion is 1100 as a
    /// number but "INT1100" in XML, so the number and the XML text no longer match from here on.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("INT1100")]
    Cotizacion = 1100,
    
    /// <summary>
    /// Reading the unprefixed text "1110" finds no member and fails. Only "INT1110" maps to
    /// SolicitudDeVenta, while casting the int 1110 still works.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("INT1110")]
    SolicitudDeVenta = 1110,
    
    [System.Xml.Serialization.XmlEnumAttribute("INT1120")]
    InventarioMaqueta = 1120,
    
    [System.Xml.Serialization.XmlEnumAttribute("INT1121")]
    InventarioConteo = 1121,
    
    [System.Xml.Serialization.XmlEnumAttribute("INT1122")]
    InventarioLogico = 1122,
    
    [System.Xml.Serialization.XmlEnumAttribute("INT1123")]
    InventarioAjuste = 1123,
    
    [System.Xml.Serialization.XmlEnumAttribute("INT1130")]
    OrdenFabricacion = 1130,

    [System.Xml.Serialization.XmlEnumAttribute("INT1131")]
    MovimientoInterno = 1131,

    [System.Xml.Serialization.XmlEnumAttribute("INT1132")]
    AltaProduccion = 1132,

    [System.Xml.Serialization.XmlEnumAttribute("INT1133")]
    Merma = 1133,

    /// <summary>
    /// BoletaManual is 9035, and numbers from 9033 to 9801 are written as INT followed by the
    /// number. They are not listed in numeric order, so any code that relies on ordering must sort
    /// by value.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("INT9035")]
    BoletaManual = 9035,
    
    [System.Xml.Serialization.XmlEnumAttribute("INT9033")]
    RectificacionFacturaElectronica = 9033,
    
    [System.Xml.Serialization.XmlEnumAttribute("INT9052")]
    RectificacionGuiaDeDespacho = 9052,
    
    [System.Xml.Serialization.XmlEnumAttribute("INT9801")]
    RectificacionOrdenDeCompra = 9801,
}

/// <summary>
/// Percentage or fixed amount, written as "%" or "$".
/// </summary>
[System.SerializableAttribute()]
public enum DineroPorcentajeType {
    
    /// <summary>
    /// Item is value 0, so an unset field of this type writes "%". This type also keeps its own
    /// name in schemas because it has no anonymous XmlType.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("%")]
    Item,
    
    [System.Xml.Serialization.XmlEnumAttribute("$")]
    Monto,
}

/// <summary>
/// C and O are written as the bare letters, and C is the zero default.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum DocumentoComisionesTipoMovim {
    
    C,
    
    O,
}

/// <summary>
/// These are the same six codes as DocumentoDetalleIndExe in the same order, so an integer cast
/// between the two enums keeps the XML digit. For example, ProductoServicio (1) becomes Item2,
/// which writes "2".
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesDetalleIndExe {
    
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    Item3,
    
    [System.Xml.Serialization.XmlEnumAttribute("4")]
    Item4,
    
    [System.Xml.Serialization.XmlEnumAttribute("5")]
    Item5,
    
    [System.Xml.Serialization.XmlEnumAttribute("6")]
    Item6,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesDetalleSubDsctoTipoDscto {
    
    /// <summary>
    /// Here "$" is Item and "%" is Item1, the reverse of DineroPorcentajeType, so the members of
    /// the two enums must not be swapped by position.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("$")]
    Item,
    
    [System.Xml.Serialization.XmlEnumAttribute("%")]
    Item1,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesDetalleSubRecargoTipoRecargo {
    
    /// <summary>
    /// This order matches ExportacionesDetalleSubDsctoTipoDscto, with Item writing "$" and being
    /// the default.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("$")]
    Item,
    
    [System.Xml.Serialization.XmlEnumAttribute("%")]
    Item1,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesDscRcgGlobalIndExeDR {
    
    /// <summary>
    /// The layout matches DocumentoDscRcgGlobalIndExeDR, so a cast between the two enums keeps the
    /// code.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesDscRcgGlobalTpoMov {
    
    D,
    
    R,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesDscRcgGlobalTpoValor {
    
    /// <summary>
    /// In this enum "%" is Item and "$" is Item1, the reverse of the detail discount and surcharge
    /// enums just above, so members cannot be mapped across these enums by name.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("%")]
    Item,
    
    [System.Xml.Serialization.XmlEnumAttribute("$")]
    Item1,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesEncabezadoIdDocFmaPago {
    
    /// <summary>
    /// Item1 is value 0 but writes "1". The layout matches DocumentoEncabezadoIdDocFmaPago.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    Item3,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesEncabezadoIdDocIndServicio {
    
    /// <summary>
    /// Only service codes 3 to 5 are allowed for export documents. A value of 1 or 2 has no member
    /// here, so it cannot be read back from XML.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    Item3,
    
    [System.Xml.Serialization.XmlEnumAttribute("4")]
    Item4,
    
    [System.Xml.Serialization.XmlEnumAttribute("5")]
    Item5,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesEncabezadoIdDocTipoDespacho {
    
    /// <summary>
    /// Values 0 to 2 write "1" to "3", the same as the Documento variant.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    Item3,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesEncabezadoIdDocTpoCtaPago {
    
    /// <summary>
    /// These names are the XML text, in the same order as DocumentoEncabezadoIdDocTpoCtaPago, so a
    /// cast between the two enums keeps the word.
    /// </summary>
    AHORRO,
    
    CORRIENTE,
    
    VISTA,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesReferenciaCodRef {
    
    /// <summary>
    /// Values 0 to 2 write "1" to "3". Item1 is the default and writes "1".
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
    
    [System.Xml.Serialization.XmlEnumAttribute("2")]
    Item2,
    
    [System.Xml.Serialization.XmlEnumAttribute("3")]
    Item3,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesReferenciaIndGlobal {
    
    /// <summary>
    /// Only code "1" exists, and it is also the default value.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("1")]
    Item1,
}

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public enum ExportacionesTEDFRMTAlgoritmo {
    
    /// <summary>
    /// The names are written verbatim, in the same order as DocumentoTEDFRMTAlgoritmo.
    /// </summary>
    SHA1withRSA,
    
    SHA1withDSA,
}

/// <summary>
/// Export document types with the same codes as the 110 to 112 entries of DTEType. Casting by
/// number converts between the two enums.
/// </summary>
[System.SerializableAttribute()]
public enum EXPType {

    /// <summary>
    /// default(EXPType) is 0, which has no member, so an unset field makes XmlSerializer throw when
    /// writing. Reading text other than "110", "111" or "112" also fails.
    /// </summary>
    [System.Xml.Serialization.XmlEnumAttribute("110")]
    Item110 = 110,

    [System.Xml.Serialization.XmlEnumAttribute("111")]
    Item111 = 111,

    [System.Xml.Serialization.XmlEnumAttribute("112")]
    Item112 = 112,
}
}
