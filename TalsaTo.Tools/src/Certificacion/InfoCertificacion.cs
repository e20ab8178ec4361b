/*
 * Plain holder for four integers named after certification test sets, plus a decimal
 * Proporcionalidad value.
 */
namespace TalsaTo.Tools.Certificacion
{
    public class InfoCertificacion
    {
        public int SetBasico { get; set; }
        public int SetLibroDeVentas { get; set; }
        public int SetLibroDeCompras { get; set; }
        public int SetBasicoCasoGeneralEmisionCompras { get; set; }

        public decimal Proporcionalidad { get; set; }
    }
}
