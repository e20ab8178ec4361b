/*
 * Holds one flat record of totals as an object that XmlSerializer writes to XML and reads back.
 * Each public property becomes a child element, in the order the properties are declared. Counts
 * and amounts are strings tagged with XSD integer types, and this class stores them exactly as
 * given, with no parsing or checking. Repeatable groups are kept in two lists of row objects
 * defined in the sibling files, and one group is kept in a single nested object. TpoImp is the one
 * member paired with a Specified flag, and that flag decides whether TpoImp is written at all.
 */
namespace TalsaTo.SII.Model.IECV
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    public class LibroCompraVentaEnvioLibroTotalesPeriodo
    {
        /// <summary>
        /// TpoDoc is a plain string with no XSD type. Any text is accepted and written unchanged,
        /// and a null value leaves the TpoDoc element out. The segment class uses DoctoType for the
        /// same member, so code that copies between the two needs a conversion.
        /// </summary>
        private string tpoDocField;

        /// <summary>
        /// The value held here reaches the XML only while tpoImpFieldSpecified is true. Otherwise
        /// the TpoImp element is left out, whatever the field holds.
        /// </summary>
        private LibroCompraVentaEnvioLibroTotalesPeriodoTpoImp tpoImpField;

        /// <summary>
        /// This defaults to false, so assigning TpoImp by itself writes nothing: for example,
        /// setting TpoImp and serializing produces no TpoImp element until TpoImpSpecified is also
        /// set to true. When reading XML, XmlSerializer sets the flag to true if the element is
        /// present.
        /// </summary>
        private bool tpoImpFieldSpecified;

        /// <summary>
        /// From here on, most totals are strings. A null string omits its element, so the output
        /// carries only the totals the caller has filled in.
        /// </summary>
        private string totDocField;

        /// <summary>
        /// Per the positiveInteger type declared on its property, this value must be at least 1, so
        /// a count of "0" does not fit. Leaving the field null omits the element instead.
        /// </summary>
        private string totAnuladoField;

        private string totOpExeField;

        /// <summary>
        /// Amount fields tagged integer, such as this one, admit negative text like "-2500". Fields
        /// tagged nonNegativeInteger, such as the fixed-asset amounts, do not.
        /// </summary>
        private string totMntExeField;

        private string totMntNetoField;

        private string totOpIVARecField;

        private string totMntIVAField;

        private string totOpActivoFijoField;

        private string totMntActivoFijoField;

        private string totMntIVAActivoFijoField;

        /// <summary>
        /// This list is null until assigned, and a null list writes nothing. Each item is written
        /// as its own TotIVANoRec element directly inside this one, with no wrapper element around
        /// the group.
        /// </summary>
        private List<LibroCompraVentaEnvioLibroTotalesPeriodoTotIVANoRec> totIVANoRecField;

        private string totOpIVAUsoComunField;

        private string totIVAUsoComunField;

        /// <summary>
        /// FctProp is a plain string with no XSD type. Whatever text the caller stores, including
        /// its choice of decimal separator, is written unchanged.
        /// </summary>
        private string fctPropField;

        private string totCredIVAUsoComunField;

        private string totIVAFueraPlazoField;

        private string totIVAPropioField;

        private string totIVATercerosField;

        private string totLey18211Field;

        /// <summary>
        /// This list is null by default. Each item becomes a separate TotOtrosImp element directly
        /// under this record, with no wrapper around the group.
        /// </summary>
        private List<LibroCompraVentaEnvioLibroTotalesPeriodoTotOtrosImp> totOtrosImpField;

        private string totImpSinCreditoField;

        private string totOpIVARetTotalField;

        private string totIVARetTotalField;

        private string totOpIVARetParcialField;

        private string totIVARetParcialField;

        private string totCredECField;

        private string totDepEnvaseField;

        /// <summary>
        /// When this is null, the whole TotLiquidaciones group is left out. When it is set, its
        /// three amounts are written nested inside a single TotLiquidaciones element.
        /// </summary>
        private LibroCompraVentaEnvioLibroTotalesPeriodoTotLiquidaciones totLiquidacionesField;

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

        /// <summary>
        /// This is the last member declared, so its element is written last. The segment class has
        /// no counterpart for it, and neither does it have FctProp or TotCredIVAUsoComun.
        /// </summary>
        private string totImpVehiculoField;

        /// <remarks/>
        public string TpoDoc
        {
            // The element name TpoDoc comes from the property name, because no attribute renames
            // it. Renaming this property therefore changes the XML that is produced.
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
        public LibroCompraVentaEnvioLibroTotalesPeriodoTpoImp TpoImp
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
            // XmlIgnore keeps the flag itself out of the XML. XmlSerializer finds the flag by the
            // naming convention "member name + Specified", so renaming TpoImp or this property
            // without the other breaks the link, and TpoImp is then always written.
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string TotDoc
        {
            // The attribute supplies only the XSD type, so the element name follows the property
            // name. TotDoc is nonNegativeInteger, which means "0" fits here, unlike TotAnulado.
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
        public string TotAnulado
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
        public string TotOpExe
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        public List<LibroCompraVentaEnvioLibroTotalesPeriodoTotIVANoRec> TotIVANoRec
        {
            // The getter returns the stored list itself, not a copy. Items a caller adds through
            // it are serialized with this object.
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute("FctProp")]
        public string FctProp
        {
            // The element name is fixed by the attribute, so renaming this property keeps the XML
            // name FctProp.
            get
            {
                return this.fctPropField;
            }
            set
            {
                this.fctPropField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string TotCredIVAUsoComun
        {
            get
            {
                return this.totCredIVAUsoComunField;
            }
            set
            {
                this.totCredIVAUsoComunField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        public List<LibroCompraVentaEnvioLibroTotalesPeriodoTotOtrosImp> TotOtrosImp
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string TotImpSinCredito
        {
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        public LibroCompraVentaEnvioLibroTotalesPeriodoTotLiquidaciones TotLiquidaciones
        {
            // This property has no attribute and no Specified flag. Its presence in the XML
            // depends only on whether the reference is null.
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
            // Element order follows declaration order. Moving this property or its neighbours
            // changes where the element appears, which an order-sensitive schema may reject.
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string TotImpVehiculo
        {
            get
            {
                return this.totImpVehiculoField;
            }
            set
            {
                this.totImpVehiculoField = value;
            }
        }
    }
}
