/*
 * Models one row of the period totals' TotIVANoRec list: a code, an operation count and an amount,
 * each written as a child of a repeated TotIVANoRec element.
 */
namespace TalsaTo.SII.Model.IECV
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    public class LibroCompraVentaEnvioLibroTotalesPeriodoTotIVANoRec
    {
        private LibroCompraVentaEnvioLibroTotalesPeriodoTotIVANoRecCodIVANoRec codIVANoRecField;

        /// <summary>
        /// The count is tagged positiveInteger, so it must be 1 or more. The amount below is
        /// nonNegativeInteger and does accept "0".
        /// </summary>
        private string totOpIVANoRecField;

        private string totMntIVANoRecField;

        /// <remarks/>
        public LibroCompraVentaEnvioLibroTotalesPeriodoTotIVANoRecCodIVANoRec CodIVANoRec
        {
            // The getter returns the stored code as is. Whether the code appears in the XML
            // depends on how its own type serializes, since no Specified flag guards it.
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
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
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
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
