using lanmeVex.Models.NoSII;
using lanmeVex.Models.SII.EnvioBoletas;

namespace LanmeVex.Models.noSII
{
    /// <summary>
    /// Esta clase debe ser utilizada por el cliente para la emisión de Boleta Electronica
    /// </summary>
    public class LanmeVex_Boleta
    {
        #region Constructors

        /// <summary>
        /// Kept so the client can build the wrapper empty and fill lanmeVex and Boleta afterwards
        /// through their setters.
        /// </summary>
        public LanmeVex_Boleta()
        {
        }

        #endregion

        /// <summary>
        /// Propiedades que deben ser rellenados por el programador del cliente LanmeVex
        /// </summary>
        public lanmeVex_NoSII lanmeVex { get; set; }

        /// <summary>
        /// Desde esta propiededad se generara la Boleta Electronica que será enviada a LanmeVex
        /// </summary>
        public BOLETADefType Boleta { get; set; }
    }
}
