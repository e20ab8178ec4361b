/*
 * Models one row of the segment totals' TotOtrosImp array, holding only a code and an
 * integer-tagged amount. It has none of the period row's factor or credit fields.
 */
namespace TalsaTo.SII.Model.IECV
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.Serializable]
    public class LibroCompraVentaEnvioLibroTotalesSegmentoTotOtrosImp
    {
        private ImptoType codImpField;

        private string totMntImpField;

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
    }
}
