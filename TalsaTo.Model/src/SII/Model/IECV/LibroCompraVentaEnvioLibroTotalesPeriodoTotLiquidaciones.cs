/*
 * Groups three amounts that are written inside the period totals' TotLiquidaciones element. The
 * group appears only when the parent's reference is non-null, and within it each null string
 * leaves out its own element.
 */
namespace TalsaTo.SII.Model.IECV
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    public class LibroCompraVentaEnvioLibroTotalesPeriodoTotLiquidaciones
    {
        /// <summary>
        /// All three amounts are tagged integer, so negative text such as "-1200" fits. No
        /// arithmetic or validation happens in this class.
        /// </summary>
        private string totValComNetoField;

        private string totValComExeField;

        private string totValComIVAField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotValComNeto
        {
            get
            {
                return this.totValComNetoField;
            }
            set
            {
                this.totValComNetoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotValComExe
        {
            get
            {
                return this.totValComExeField;
            }
            set
            {
                this.totValComExeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotValComIVA
        {
            get
            {
                return this.totValComIVAField;
            }
            set
            {
                this.totValComIVAField = value;
            }
        }
    }
}
