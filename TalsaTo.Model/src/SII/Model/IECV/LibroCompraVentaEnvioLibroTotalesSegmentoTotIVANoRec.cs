/*
 * Models one row of the segment totals' TotIVANoRec array: a code, an operation count and an
 * amount, each written as a child of a repeated TotIVANoRec element.
 */
namespace TalsaTo.SII.Model.IECV
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    public class LibroCompraVentaEnvioLibroTotalesSegmentoTotIVANoRec
    {
        private LibroCompraVentaEnvioLibroTotalesSegmentoTotIVANoRecCodIVANoRec codIVANoRecField;

        /// <summary>
        /// Both the count and the amount are tagged integer. This is wider than the period row,
        /// where the count must be positive and the amount non-negative, so "0" or "-5" fits here.
        /// </summary>
        private string totOpIVANoRecField;

        private string totMntIVANoRecField;

        /// <remarks/>
        public LibroCompraVentaEnvioLibroTotalesSegmentoTotIVANoRecCodIVANoRec CodIVANoRec
        {
            get
            {
                return this.codIVANoRecField;
            }
            set
            {
                this.codIVANoRecField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotOpIVANoRec
        {
            get
            {
                return this.totOpIVANoRecField;
            }
            set
            {
                this.totOpIVANoRecField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
        public string TotMntIVANoRec
        {
            get
            {
                return this.totMntIVANoRecField;
            }
            set
            {
                this.totMntIVANoRecField = value;
            }
        }
    }
}
