/*
 * Models one row of the period totals' TotOtrosImp list. It pairs a code with an amount, an
 * optional decimal factor and a credit amount, all written as children of a repeated TotOtrosImp
 * element.
 */
namespace TalsaTo.SII.Model.IECV
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    public class LibroCompraVentaEnvioLibroTotalesPeriodoTotOtrosImp
    {
        private ImptoType codImpField;

        private string totMntImpField;

        /// <summary>
        /// FctImpAdic is a decimal, not a string like the other amounts. It is therefore written in
        /// XML's culture-independent number format, whatever the machine's locale.
        /// </summary>
        private decimal fctImpAdicField;

        /// <summary>
        /// This flag defaults to false, so a factor such as 0.5 is written only after
        /// FctImpAdicSpecified is also set to true. Without it, the element is left out, and a
        /// default value of 0 is never emitted by accident.
        /// </summary>
        private bool fctImpAdicFieldSpecified;

        /// <summary>
        /// Tagged nonNegativeInteger, so "0" fits but negative text does not. The amount above is
        /// tagged integer and admits negative values.
        /// </summary>
        private string totCredImpField;

        /// <remarks/>
        public ImptoType CodImp
        {
            get
            {
                return this.codImpField;
            }
            set
            {
                this.codImpField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotMntImp
        {
            get
            {
                return this.totMntImpField;
            }
            set
            {
                this.totMntImpField = value;
            }
        }

        /// <remarks/>
        public decimal FctImpAdic
        {
            get
            {
                return this.fctImpAdicField;
            }
            set
            {
                this.fctImpAdicField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FctImpAdicSpecified
        {
            get
            {
                return this.fctImpAdicFieldSpecified;
            }
            set
            {
                this.fctImpAdicFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string TotCredImp
        {
            get
            {
                return this.totCredImpField;
            }
            set
            {
                this.totCredImpField = value;
            }
        }
    }
}
