// SII schema LibroBOLETA_v10, generated once with Mono xsd from ../shared/sii-xsd/LibroBOLETA_v10.xsd; the rest is in this folder.
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.LibroBoletas
{
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class LibroBoletaEnvioLibroDetalle
    {
        /// <summary>
        /// TpoDoc has no Specified flag, so it is always written; a new detail defaults to Item39,
        /// the enum's first member.
        /// </summary>
        public DoctoType TpoDoc { get; set; }
        /// <summary>
        /// The folio is kept as text carrying the positiveInteger schema type, and a null string
        /// leaves the element out.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string FolioDoc { get; set; }
        /// <summary>
        /// Anulado is written only while AnuladoSpecified is true, and then always as A, its single
        /// value; when reading, the serializer sets the flag if the element is present.
        /// </summary>
        public LibroBoletaEnvioLibroDetalleAnulado Anulado { get; set; }
        [XmlIgnore]
        public bool AnuladoSpecified { get; set; }
        /// <summary>
        /// TpoServ follows the same rule and goes out only while TpoServSpecified is set.
        /// </summary>
        public LibroBoletaEnvioLibroDetalleTpoServ TpoServ { get; set; }
        [XmlIgnore]
        public bool TpoServSpecified { get; set; }
        /// <summary>
        /// The date schema type writes only the date part of the DateTime. Setting FchEmiDoc
        /// without FchEmiDocSpecified emits nothing.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime FchEmiDoc { get; set; }
        [XmlIgnore]
        public bool FchEmiDocSpecified { get; set; }
        [XmlElement(DataType="date")]
        public DateTime FchVencDoc { get; set; }
        [XmlIgnore]
        public bool FchVencDocSpecified { get; set; }
        /// <summary>
        /// PeriodoDesde and PeriodoHasta each have their own flag, so setting only one flag writes
        /// only one end of the period.
        /// </summary>
        [XmlElement(DataType="date")]
        public DateTime PeriodoDesde { get; set; }
        [XmlIgnore]
        public bool PeriodoDesdeSpecified { get; set; }
        [XmlElement(DataType="date")]
        public DateTime PeriodoHasta { get; set; }
        [XmlIgnore]
        public bool PeriodoHastaSpecified { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string CdgSIISucur { get; set; }
        /// <summary>
        /// RUTCliente and CodIntCli are plain strings with no schema type, and a null value omits
        /// either one.
        /// </summary>
        public string RUTCliente { get; set; }
        public string CodIntCli { get; set; }
        /// <summary>
        /// From here down the amounts are strings. MntExe, MntTotal and TotTicketBoleta carry
        /// nonNegativeInteger, while MntNoFact, MntPeriodo, SaldoAnt and VlrPagar carry integer,
        /// which allows a negative value such as -500.
        /// </summary>
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntExe { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string MntTotal { get; set; }
        [XmlElement(DataType="integer")]
        public string MntNoFact { get; set; }
        [XmlElement(DataType="integer")]
        public string MntPeriodo { get; set; }
        [XmlElement(DataType="integer")]
        public string SaldoAnt { get; set; }
        [XmlElement(DataType="integer")]
        public string VlrPagar { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotTicketBoleta { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class LibroBoletaEnvioLibroTotalesPeriodo
    {
        public DoctoType TpoDoc { get; set; }
        /// <summary>
        /// TotAnulado is a positiveInteger here, but the segment totals declare it as integer. The
        /// two totals classes are separate types and must be filled separately.
        /// </summary>
        [XmlElement(DataType="positiveInteger")]
        public string TotAnulado { get; set; }
        /// <summary>
        /// The array has no wrapper element: each entry becomes a sibling TotalesServicio element,
        /// and a null or empty array writes none.
        /// </summary>
        [XmlElement("TotalesServicio")]
        public LibroBoletaEnvioLibroTotalesPeriodoTotalesServicio[] TotalesServicio { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class LibroBoletaEnvioLibroTotalesSegmento
    {
        public DoctoType TpoDoc { get; set; }
        [XmlElement(DataType="integer")]
        public string TotAnulado { get; set; }
        /// <summary>
        /// This uses the same no-wrapper layout as the period totals, but with the segment's own
        /// TotalesServicio class.
        /// </summary>
        [XmlElement("TotalesServicio")]
        public LibroBoletaEnvioLibroTotalesSegmentoTotalesServicio[] TotalesServicio { get; set; }
    }

    /// <summary>
    /// These members have no XmlEnum, so the member name itself is the XML text. Renaming PARCIAL,
    /// for example, changes what is written.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroBoletaEnvioLibroCaratulaTipoEnvio
    {
        PARCIAL,
        FINAL,
        TOTAL,
        AJUSTE,
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroBoletaEnvioLibroCaratulaTipoLibro
    {
        ESPECIAL,
    }

    /// <summary>
    /// Unlike the anonymous types here, DoctoType is named, so the detail and both totals classes
    /// share it. XmlEnum writes Item39 as 39 and Item41 as 41.
    /// </summary>
    [XmlType(Namespace="http://www.sii.cl/SiiDte")]
    public enum DoctoType
    {
        [XmlEnum("39")]
        Item39,
        [XmlEnum("41")]
        Item41,
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroBoletaEnvioLibroDetalleAnulado
    {
        A,
    }

    /// <summary>
    /// The three TpoServ enums declare Item1 to Item4 in the same order, as ordinals 0 to 3. A cast
    /// between them therefore keeps the written value; Item3, for example, stays 3.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroBoletaEnvioLibroDetalleTpoServ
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

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class LibroBoletaEnvioLibroTotalesPeriodoTotalesServicio
    {
        public LibroBoletaEnvioLibroTotalesPeriodoTotalesServicioTpoServ TpoServ { get; set; }
        /// <summary>
        /// The element name comes from the property. It is PeriodoDevengado here and PeriodoDevengo
        /// in the segment totals, so renaming either property changes the XML.
        /// </summary>
        [XmlElement(DataType="gYearMonth")]
        public string PeriodoDevengado { get; set; }
        [XmlElement(DataType="positiveInteger")]
        public string TotDoc { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotMntExe { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotMntNeto { get; set; }
        /// <summary>
        /// TasaIVA is written only while TasaIVASpecified is set. The segment totals have no
        /// TasaIVA, TotMntNeto or TotMntIVA.
        /// </summary>
        public decimal TasaIVA { get; set; }
        [XmlIgnore]
        public bool TasaIVASpecified { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotMntIVA { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotMntTotal { get; set; }
        [XmlElement(DataType="integer")]
        public string TotMntNoFact { get; set; }
        [XmlElement(DataType="integer")]
        public string TotMntPeriodo { get; set; }
        /// <summary>
        /// TotSaldoAnt and TotVlrPagar are nonNegativeInteger here, but the segment totals declare
        /// them as integer.
        /// </summary>
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotSaldoAnt { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotVlrPagar { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotTicket { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class LibroBoletaEnvioLibroTotalesSegmentoTotalesServicio
    {
        public LibroBoletaEnvioLibroTotalesSegmentoTotalesServicioTpoServ TpoServ { get; set; }
        [XmlElement(DataType="gYearMonth")]
        public string PeriodoDevengo { get; set; }
        /// <summary>
        /// TotDoc is an integer here, while the period totals require a positiveInteger.
        /// </summary>
        [XmlElement(DataType="integer")]
        public string TotDoc { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotMntExe { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotMntTotal { get; set; }
        [XmlElement(DataType="integer")]
        public string TotMntNoFact { get; set; }
        [XmlElement(DataType="integer")]
        public string TotMntPeriodo { get; set; }
        [XmlElement(DataType="integer")]
        public string TotSaldoAnt { get; set; }
        [XmlElement(DataType="integer")]
        public string TotVlrPagar { get; set; }
        [XmlElement(DataType="nonNegativeInteger")]
        public string TotTicket { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroBoletaEnvioLibroTotalesPeriodoTotalesServicioTpoServ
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

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum LibroBoletaEnvioLibroTotalesSegmentoTotalesServicioTpoServ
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
}
