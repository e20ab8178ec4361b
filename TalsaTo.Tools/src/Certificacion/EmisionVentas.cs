/*
 * Sales-issuance test case and its detail lines, kept as plain data with the same shape as the
 * receipt model except for three differences: CodRef is not nullable, there is no Observacion, and
 * the unit price is a double.
 */
using TalsaTo.SII.Model.DTE;
using System;
using System.Collections.Generic;

namespace TalsaTo.Tools.Certificacion
{
    public class EmisionVentasModel
    {
        public string RutEmisor { get; set; }
        public string Caso { get; set; }
        public int FolioDoc { get; set; }
        public DTEType TipoDTE { get; set; } 
        public int DescuentoGlobal_Afectos { get; set; }
        public int DescuentoGlobal_Exentos { get; set; }
        public string Referencia { get; set; }
        public string ReferenciaRzn { get; set; }
        public DTEType ReferenciaTipoDTE { get; set; }
        public string ReferenciaNombreDTE { get; set; }
        public int FolioRef { get; set; }
        public DateTime FchRef { get; set; }
        public DocumentoReferenciaCodRef CodRef { get; set; }
        public List<EmisionVentasDetalleModel> Detalle { get; set; }
    }

    public class EmisionVentasDetalleModel
    {
        public string Item { get; set; }
        public int IndExencion { get; set; }
        public double Cantidad { get; set; }
        public double PrecioUnitario { get; set; }
        public int DescuentoItem { get; set; }
        /// <summary>
        /// Total multiplies the double price by the quantity and rounds halves to even, so 10.5 × 1
        /// gives 10 and 11.5 × 1 gives 12. Any non-positive factor gives 0.
        /// </summary>
        public int Total { get
            {
                if (PrecioUnitario > 0 && Cantidad > 0)
                    return Convert.ToInt32(PrecioUnitario * Cantidad);
                else
                    return 0;
            }
            }
        public Boolean LineaCorrigeTexto { get; set; }
        public string UnidadMedida { get; set; }
    }
}
