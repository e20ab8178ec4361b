/*
 * Holds one record of totals with the same element names as the period totals, but with different
 * member types, which matters when mapping between the two. TpoDoc is a DoctoType. Three counts
 * are plain int values that are always written. The repeated groups are arrays rather than lists.
 * Every numeric string is tagged with plain integer. The class has no FctProp, TotCredIVAUsoComun
 * or TotImpVehiculo members, so code that copies from the period class must drop those values.
 */
namespace TalsaTo.SII.Model.IECV
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    public class LibroCompraVentaEnvioLibroTotalesSegmento
    {
        /// <summary>
        /// Unlike the period class's string TpoDoc, this is typed DoctoType, so assigning one to
        /// the other does not compile without a conversion.
        /// </summary>
        private DoctoType tpoDocField;

        private LibroCompraVentaEnvioLibroTotalesSegmentoTpoImp tpoImpField;

        /// <summary>
        /// This flag defaults to false, so TpoImp is left out of the XML until the flag is set to
        /// true. XmlSerializer sets it when TpoImp is present in XML it reads.
        /// </summary>
        private bool tpoImpFieldSpecified;

        /// <summary>
        /// TotDoc, TotAnulado and TotOpExe are int values with no Specified flag, so they are
        /// always written. An instance whose counts were never set still outputs, for example,
        /// "&lt;TotAnulado&gt;0&lt;/TotAnulado&gt;". Each count is limited to the int range, which
        /// tops out at 2,147,483,647.
        /// </summary>
        private int totDocField;

        private int totAnuladoField;

        private int totOpExeField;

        /// <summary>
        /// The remaining totals are strings. A null value omits its element, and the text is stored
        /// without parsing.
        /// </summary>
        private string totMntExeField;

        private string totMntNetoField;

        private string totOpIVARecField;

        private string totMntIVAField;

        private string totOpActivoFijoField;

        private string totMntActivoFijoField;

        private string totMntIVAActivoFijoField;

        /// <summary>
        /// This array is null by default and writes nothing while null. Because arrays have a fixed
        /// length, adding a row means assigning a new, longer array. Each element is written as a
        /// TotIVANoRec element directly under this record.
        /// </summary>
        private LibroCompraVentaEnvioLibroTotalesSegmentoTotIVANoRec[] totIVANoRecField;

        private string totOpIVAUsoComunField;

        private string totIVAUsoComunField;

        private string totIVAFueraPlazoField;

        private string totIVAPropioField;

        private string totIVATercerosField;

        private string totLey18211Field;

        /// <summary>
        /// Items of this array carry only a code and an amount. The period version's factor and
        /// credit fields have no place here, so those values are lost when converting.
        /// </summary>
        private LibroCompraVentaEnvioLibroTotalesSegmentoTotOtrosImp[] totOtrosImpField;

        private string totImpSinCreditoField;

        private string totOpIVARetTotalField;

        private string totIVARetTotalField;

        private string totOpIVARetParcialField;

        private string totIVARetParcialField;

        private string totCredECField;

        private string totDepEnvaseField;

        /// <summary>
        /// A null reference omits the TotLiquidaciones group. A non-null one writes its three
        /// amounts nested inside that element.
        /// </summary>
        private LibroCompraVentaEnvioLibroTotalesSegmentoTotLiquidaciones totLiquidacionesField;

        private string totMntTotalField;

        private string totOpIVANoRetenidoField;

        private string totIVANoRetenidoField;

        private string totMntNoFactField;

        private string totMntPeriodoField;

        private string totPsjNacField;

        private string totPsjIntField;

        private string totTabPurosField;

        private string totTabCigarrillosField;

        private string totTabElaboradoField;

        /// <remarks/>
        public DoctoType TpoDoc
        {
            get
            {
                return this.tpoDocField;
            }
            set
            {
                this.tpoDocField = value;
            }
        }

        /// <remarks/>
        public LibroCompraVentaEnvioLibroTotalesSegmentoTpoImp TpoImp
        {
            get
            {
                return this.tpoImpField;
            }
            set
            {
                this.tpoImpField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TpoImpSpecified
        {
            // XmlIgnore hides the flag from the XML. XmlSerializer links it to TpoImp by the "name
            // + Specified" convention, so both names must change together.
            get
            {
                return this.tpoImpFieldSpecified;
            }
            set
            {
                this.tpoImpFieldSpecified = value;
            }
        }

        /// <remarks/>
        public int TotDoc
        {
            // The property has no attribute and is an int, so it is written as its default decimal
            // text. There is no way to omit it short of changing its type.
            get
            {
                return this.totDocField;
            }
            set
            {
                this.totDocField = value;
            }
        }

        /// <remarks/>
        public int TotAnulado
        {
            get
            {
                return this.totAnuladoField;
            }
            set
            {
                this.totAnuladoField = value;
            }
        }

        /// <remarks/>
        public int TotOpExe
        {
            get
            {
                return this.totOpExeField;
            }
            set
            {
                this.totOpExeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotMntExe
        {
            get
            {
                return this.totMntExeField;
            }
            set
            {
                this.totMntExeField = value;
            }
        }

        /// <remarks/>
        public string TotMntNeto
        {
            get
            {
                return this.totMntNetoField;
            }
            set
            {
                this.totMntNetoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotOpIVARec
        {
            get
            {
                return this.totOpIVARecField;
            }
            set
            {
                this.totOpIVARecField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotMntIVA
        {
            get
            {
                return this.totMntIVAField;
            }
            set
            {
                this.totMntIVAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotOpActivoFijo
        {
            get
            {
                return this.totOpActivoFijoField;
            }
            set
            {
                this.totOpActivoFijoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotMntActivoFijo
        {
            get
            {
                return this.totMntActivoFijoField;
            }
            set
            {
                this.totMntActivoFijoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotMntIVAActivoFijo
        {
            get
            {
                return this.totMntIVAActivoFijoField;
            }
            set
            {
                this.totMntIVAActivoFijoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TotIVANoRec")]
        public LibroCompraVentaEnvioLibroTotalesSegmentoTotIVANoRec[] TotIVANoRec
        {
            // The getter returns the array itself, so writes to its elements are visible here.
            // Replacing the array requires the setter.
            get
            {
                return this.totIVANoRecField;
            }
            set
            {
                this.totIVANoRecField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotOpIVAUsoComun
        {
            get
            {
                return this.totOpIVAUsoComunField;
            }
            set
            {
                this.totOpIVAUsoComunField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotIVAUsoComun
        {
            get
            {
                return this.totIVAUsoComunField;
            }
            set
            {
                this.totIVAUsoComunField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotIVAFueraPlazo
        {
            get
            {
                return this.totIVAFueraPlazoField;
            }
            set
            {
                this.totIVAFueraPlazoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotIVAPropio
        {
            get
            {
                return this.totIVAPropioField;
            }
            set
            {
                this.totIVAPropioField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotIVATerceros
        {
            get
            {
                return this.totIVATercerosField;
            }
            set
            {
                this.totIVATercerosField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotLey18211
        {
            get
            {
                return this.totLey18211Field;
            }
            set
            {
                this.totLey18211Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("TotOtrosImp")]
        public LibroCompraVentaEnvioLibroTotalesSegmentoTotOtrosImp[] TotOtrosImp
        {
            get
            {
                return this.totOtrosImpField;
            }
            set
            {
                this.totOtrosImpField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotImpSinCredito
        {
            // Tagged integer, the same as every other numeric string in this class. This accepts
            // negative text such as "-300", where the period class declares some of the same names
            // as non-negative or positive.
            get
            {
                return this.totImpSinCreditoField;
            }
            set
            {
                this.totImpSinCreditoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotOpIVARetTotal
        {
            get
            {
                return this.totOpIVARetTotalField;
            }
            set
            {
                this.totOpIVARetTotalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotIVARetTotal
        {
            get
            {
                return this.totIVARetTotalField;
            }
            set
            {
                this.totIVARetTotalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotOpIVARetParcial
        {
            get
            {
                return this.totOpIVARetParcialField;
            }
            set
            {
                this.totOpIVARetParcialField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotIVARetParcial
        {
            get
            {
                return this.totIVARetParcialField;
            }
            set
            {
                this.totIVARetParcialField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotCredEC
        {
            get
            {
                return this.totCredECField;
            }
            set
            {
                this.totCredECField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotDepEnvase
        {
            get
            {
                return this.totDepEnvaseField;
            }
            set
            {
                this.totDepEnvaseField = value;
            }
        }

        /// <remarks/>
        public LibroCompraVentaEnvioLibroTotalesSegmentoTotLiquidaciones TotLiquidaciones
        {
            get
            {
                return this.totLiquidacionesField;
            }
            set
            {
                this.totLiquidacionesField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotMntTotal
        {
            get
            {
                return this.totMntTotalField;
            }
            set
            {
                this.totMntTotalField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotOpIVANoRetenido
        {
            get
            {
                return this.totOpIVANoRetenidoField;
            }
            set
            {
                this.totOpIVANoRetenidoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotIVANoRetenido
        {
            get
            {
                return this.totIVANoRetenidoField;
            }
            set
            {
                this.totIVANoRetenidoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotMntNoFact
        {
            get
            {
                return this.totMntNoFactField;
            }
            set
            {
                this.totMntNoFactField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotMntPeriodo
        {
            get
            {
                return this.totMntPeriodoField;
            }
            set
            {
                this.totMntPeriodoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotPsjNac
        {
            get
            {
                return this.totPsjNacField;
            }
            set
            {
                this.totPsjNacField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotPsjInt
        {
            get
            {
                return this.totPsjIntField;
            }
            set
            {
                this.totPsjIntField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotTabPuros
        {
            get
            {
                return this.totTabPurosField;
            }
            set
            {
                this.totTabPurosField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotTabCigarrillos
        {
            get
            {
                return this.totTabCigarrillosField;
            }
            set
            {
                this.totTabCigarrillosField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotTabElaborado
        {
            get
            {
                return this.totTabElaboradoField;
            }
            set
            {
                this.totTabElaboradoField = value;
            }
        }
    }
}
