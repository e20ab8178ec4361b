/*
 * Groups three amounts written inside the segment totals' TotLiquidaciones element. The group is
 * written only when the parent's reference is set, and each null string leaves out its own
 * element.
 */
namespace TalsaTo.SII.Model.IECV
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    public class LibroCompraVentaEnvioLibroTotalesSegmentoTotLiquidaciones
    {
        /// <summary>
        /// Each value is text tagged integer, so negative amounts fit. The strings are stored
        /// unparsed, with no sum or check made here.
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
