using lanmeVex.Models.NoSII;
using TalsaTo.SII.Model.DTE;

namespace TalsaTo.noSII.Model.LanmeVex
{
    /// <summary>
    /// Esta clase debe ser utilizada por el cliente para la emisión de DTE
    /// </summary>
    public class LanmeVex_DTE
    {
        #region Constructors

        /// <summary>
        /// Kept so the client can build the wrapper empty and fill lanmeVex and dte afterwards
        /// through their setters.
        /// </summary>
        public LanmeVex_DTE()
        {
        }

        #endregion

        /// <summary>
        /// Propiedades que deben ser rellenados por el programador del cliente LanmeVex
        /// </summary>
        public lanmeVex_NoSII lanmeVex { get; set; }

        /// <summary>
        /// Desde esta propiededad se generara DTE Electronico que será enviada a LanmeVex
        /// </summary>
        public DTE dte { get; set; }
    }
}
