// SII schema LibroCV_v10 (with LceCoCertif, LceCal, LceSiiTypes), generated once with Mono xsd from ../shared/sii-xsd/LibroCV_v10.xsd; the rest is in this folder.
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.IECV
{
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot(Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class LibroCompraVenta
    {
        /// <summary>
        /// EnvioLibro comes first in the output and Signature, in the xmldsig namespace, after it.
        /// </summary>
        public LibroCompraVentaEnvioLibro EnvioLibro { get; set; }
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        /// <summary>
        /// 1.0m keeps one decimal place, so the attribute is written as "1.0".
        /// </summary>
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    /// <summary>
    /// Unlike the other types here, the three LceCal enums belong to the SiiLce namespace. Each
    /// member maps through XmlEnum to its digit; its C# value is one lower, so (int)Item1 is 0.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiLce")]
    public enum LceCalDocumentoCalClase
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

    /// <summary>
    /// No XmlEnum here, so the member names themselves are the XML text: renaming C or P changes
    /// what is written and read.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiLce")]
    public enum LceCalDocumentoCalTipoCertificado
    {
        C,
        P,
    }

    /// <summary>
    /// Six codes, 1 to 6, with C# values 0 to 5.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiLce")]
    public enum LceCalDocumentoCalTipoLCE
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
    }

    /// <summary>
    /// Member names are the XML text and matching is exact, so "Final" instead of FINAL makes
    /// deserialization throw.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroCaratulaTipoEnvio
    {
        PARCIAL,
        FINAL,
        TOTAL,
        AJUSTE,
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroCaratulaTipoLibro
    {
        MENSUAL,
        ESPECIAL,
        RECTIFICA,
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroCaratulaTipoOperacion
    {
        COMPRA,
        VENTA,
    }

    /// <summary>
    /// The C# value of each member is its position, not its code: Item29 is 0, and Item500,
    /// declared after Item924, is 51. Sorting by enum value therefore puts 500 and 501 last, and a
    /// cast from a code number picks the wrong member or an undefined one.
    /// </summary>
    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    public enum DoctoType
    {
        [XmlEnum("29")]
        Item29,
        [XmlEnum("30")]
        Item30,
        [XmlEnum("32")]
        Item32,
        [XmlEnum("33")]
        Item33,
        [XmlEnum("34")]
        Item34,
        [XmlEnum("35")]
        Item35,
        [XmlEnum("38")]
        Item38,
        [XmlEnum("39")]
        Item39,
        [XmlEnum("40")]
        Item40,
        [XmlEnum("41")]
        Item41,
        [XmlEnum("43")]
        Item43,
        [XmlEnum("45")]
        Item45,
        [XmlEnum("46")]
        Item46,
        [XmlEnum("48")]
        Item48,
        [XmlEnum("53")]
        Item53,
        [XmlEnum("55")]
        Item55,
        [XmlEnum("56")]
        Item56,
        [XmlEnum("60")]
        Item60,
        [XmlEnum("61")]
        Item61,
        [XmlEnum("101")]
        Item101,
        [XmlEnum("102")]
        Item102,
        [XmlEnum("103")]
        Item103,
        [XmlEnum("104")]
        Item104,
        [XmlEnum("105")]
        Item105,
        [XmlEnum("106")]
        Item106,
        [XmlEnum("108")]
        Item108,
        [XmlEnum("109")]
        Item109,
        [XmlEnum("110")]
        Item110,
        [XmlEnum("111")]
        Item111,
        [XmlEnum("112")]
        Item112,
        [XmlEnum("175")]
        Item175,
        [XmlEnum("180")]
        Item180,
        [XmlEnum("185")]
        Item185,
        [XmlEnum("900")]
        Item900,
        [XmlEnum("901")]
        Item901,
        [XmlEnum("902")]
        Item902,
        [XmlEnum("903")]
        Item903,
        [XmlEnum("904")]
        Item904,
        [XmlEnum("905")]
        Item905,
        [XmlEnum("906")]
        Item906,
        [XmlEnum("907")]
        Item907,
        [XmlEnum("909")]
        Item909,
        [XmlEnum("910")]
        Item910,
        [XmlEnum("911")]
        Item911,
        [XmlEnum("914")]
        Item914,
        [XmlEnum("918")]
        Item918,
        [XmlEnum("919")]
        Item919,
        [XmlEnum("920")]
        Item920,
        [XmlEnum("921")]
        Item921,
        [XmlEnum("922")]
        Item922,
        [XmlEnum("924")]
        Item924,
        [XmlEnum("500")]
        Item500,
        [XmlEnum("501")]
        Item501,
    }

    /// <summary>
    /// With one member, A is also the default value, so a field of this type that is never set
    /// still holds A.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroDetalleAnulado
    {
        A,
    }

    /// <summary>
    /// Single-member enums like this one hold Item1 by default, and any text other than "1" makes
    /// deserialization throw.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroDetalleEmisor
    {
        [XmlEnum("1")]
        Item1,
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroDetalleIndFactCompra
    {
        [XmlEnum("1")]
        Item1,
    }

    /// <summary>
    /// Codes 1 to 3 map to C# values 0 to 2.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroDetalleIndServicio
    {
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
        [XmlEnum("3")]
        Item3,
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroDetalleIndSinCosto
    {
        [XmlEnum("1")]
        Item1,
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroDetalleOperacion
    {
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
    }

    /// <summary>
    /// Codes 1 and 2 map to values 0 and 1, so an unset field holds Item1.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroDetalleTpoImp
    {
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
    }

    /// <summary>
    /// TotalesPeriodo and TotalesSegmento each get their own copy of the two codes, so values need
    /// an explicit cast between them; the cast keeps the meaning because both declare Item1 and
    /// Item2 in the same order.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroTotalesPeriodoTpoImp
    {
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroTotalesSegmentoTpoImp
    {
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
    }

    /// <summary>
    /// The codes skip from 4 to 9, so Item9 has the C# value 4; casting 9 yields an undefined
    /// value, which XmlSerializer rejects with an exception when writing.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroDetalleIVANoRecCodIVANoRec
    {
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
        [XmlEnum("3")]
        Item3,
        [XmlEnum("4")]
        Item4,
        [XmlEnum("9")]
        Item9,
    }

    /// <summary>
    /// Forty-four codes whose C# values run 0 to 43 in declaration order: Item14 is 0 and thus the
    /// default, and Item481 is 43.
    /// </summary>
    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    public enum ImptoType
    {
        [XmlEnum("14")]
        Item14,
        [XmlEnum("15")]
        Item15,
        [XmlEnum("16")]
        Item16,
        [XmlEnum("17")]
        Item17,
        [XmlEnum("18")]
        Item18,
        [XmlEnum("19")]
        Item19,
        [XmlEnum("23")]
        Item23,
        [XmlEnum("24")]
        Item24,
        [XmlEnum("25")]
        Item25,
        [XmlEnum("26")]
        Item26,
        [XmlEnum("27")]
        Item27,
        [XmlEnum("28")]
        Item28,
        [XmlEnum("29")]
        Item29,
        [XmlEnum("30")]
        Item30,
        [XmlEnum("31")]
        Item31,
        [XmlEnum("32")]
        Item32,
        [XmlEnum("33")]
        Item33,
        [XmlEnum("34")]
        Item34,
        [XmlEnum("35")]
        Item35,
        [XmlEnum("36")]
        Item36,
        [XmlEnum("37")]
        Item37,
        [XmlEnum("38")]
        Item38,
        [XmlEnum("39")]
        Item39,
        [XmlEnum("40")]
        Item40,
        [XmlEnum("41")]
        Item41,
        [XmlEnum("44")]
        Item44,
        [XmlEnum("45")]
        Item45,
        [XmlEnum("46")]
        Item46,
        [XmlEnum("47")]
        Item47,
        [XmlEnum("48")]
        Item48,
        [XmlEnum("49")]
        Item49,
        [XmlEnum("50")]
        Item50,
        [XmlEnum("51")]
        Item51,
        [XmlEnum("52")]
        Item52,
        [XmlEnum("53")]
        Item53,
        [XmlEnum("60")]
        Item60,
        [XmlEnum("271")]
        Item271,
        [XmlEnum("301")]
        Item301,
        [XmlEnum("321")]
        Item321,
        [XmlEnum("331")]
        Item331,
        [XmlEnum("341")]
        Item341,
        [XmlEnum("361")]
        Item361,
        [XmlEnum("371")]
        Item371,
        [XmlEnum("481")]
        Item481,
    }

    /// <summary>
    /// Same five codes and order as LibroCompraVentaEnvioLibroDetalleIVANoRecCodIVANoRec, but a
    /// distinct type; a cast between them maps member to member because the positions match.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroTotalesPeriodoTotIVANoRecCodIVANoRec
    {
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
        [XmlEnum("3")]
        Item3,
        [XmlEnum("4")]
        Item4,
        [XmlEnum("9")]
        Item9,
    }

    /// <summary>
    /// A third copy of the same codes, for segment totals; the same positional cast applies.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroCompraVentaEnvioLibroTotalesSegmentoTotIVANoRecCodIVANoRec
    {
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
        [XmlEnum("3")]
        Item3,
        [XmlEnum("4")]
        Item4,
        [XmlEnum("9")]
        Item9,
    }
}
