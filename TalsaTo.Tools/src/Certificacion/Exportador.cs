/*
 * Data holders for two certification cases. The first is an export document case with global
 * discounts and charges, currency, payment and sale terms, transport, packaging and country
 * fields, plus its detail lines. The second is a purchase reception entry. Nothing is computed
 * except each line's Total.
 */
using TalsaTo.SII.Model.DTE;
using System;
using System.Collections.Generic;

namespace TalsaTo.Tools.Certificacion
{
    public class ExportacionModel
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
        /// <summary>
        /// CodRef uses the export schema's own reference-code enum, not the
        /// DocumentoReferenciaCodRef type used by the domestic models.
        /// </summary>
        public ExportacionesReferenciaCodRef CodRef { get; set; }
        public int RecargoGlobal_Afectos { get; set; }
        public int RecargoGlobal_Exentos { get; set; }
        public string MonedaOperacion { get; set; }
        public string FormaPagoExportacion { get; set; }
        public string ModalidadVenta { get; set; }
        public string ClausulaVentaExportacion { get; set; }
        public Double TotalClausulaVenta { get; set; }
        public string ViaTransporte { get; set; }
        public string PuertoEmbarque { get; set; }
        public string PuertoDesembarque { get; set; }
        public string UnidadMedidaTara { get; set; }
        public string UnidadPesoBruto { get; set; }
        public string UnidadPesoNeto { get; set; }
        public string TipoBulto { get; set; }
        public double TotalBultos { get; set; }
        public double Flete { get; set; }
        public double Seguro { get; set; }
        public string PaisReceptor { get; set; }
        public string PaisDestino { get; set; }
        public string Nacionalidad { get; set; }
        public List<ExportacionDetalleModel> Detalle { get; set; }
        /// <summary>
        /// Referencias is a list of plain strings kept alongside the single Referencia,
        /// ReferenciaRzn and FolioRef fields.
        /// </summary>
        public List<string> Referencias { get; set; }
    }

    public class ExportacionDetalleModel
    {
        public string Item { get; set; }
        public int IndExencion { get; set; }
        public double Cantidad { get; set; }
        public double PrecioUnitario { get; set; }
        public int DescuentoItem { get; set; }
        public int RecargoItem { get; set; }
        /// <summary>
        /// Total uses the same rule as the other line models: price times quantity, halves rounded
        /// to even, and 0 for non-positive input. Neither DescuentoItem nor RecargoItem is applied
        /// here.
        /// </summary>
        public int Total
        {
            get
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

namespace TalsaTo.Tools.Certificacion
{
    /// <summary>
    /// One received purchase document: the type and folio are held as text, and the exempt and
    /// taxed amounts as decimals.
    /// </summary>
    public class RecepcionComprasModel
    {
        public string TpoDoc { get; set; }
        public string Folio { get; set; }
        public string Observaciones { get; set; }
        public string ReferenciaFolio { get; set; }
        public decimal MntExento { get; set; }
        public decimal MntAfecto { get; set; }
    }
}
