/*
 * Bundles sale, centre, warehouse and POS references, printer settings and a receiver email with a
 * list of PagoModel payments and many free-text shipping fields. Every member is an auto-property
 * with no logic between them.
 */
namespace lanmeVex.Models.NoSII
{
    using System;
    using System.Xml.Serialization;
    using System.Collections.Generic;

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [Serializable]
    public class lanmeVex_NoSII
    {
        public string IDVenta { get; set; }
        public string IDCentro { get; set; }
        public string IDAlmacen { get; set; }
        public string IDPOS { get; set; }
        public string POSNombre { get; set; }
        /// <summary>
        /// XmlElement flattens the list, so each payment is written directly inside the parent as
        /// its own Pagos element with no wrapping container. Two payments therefore produce two
        /// sibling Pagos elements.
        /// </summary>
        [XmlElement]
        public List<PagoModel> Pagos { get; set; }

        public string ImpresoraNombre { get; set; }
        /// <summary>
        /// As an int this is always written, as 0 when unset.
        /// </summary>
        public int ImpresoraCopias { get; set; }
        public string ReceptorEmail { get; set; }

         /* campos Para FCE Exportación */

        public string Observaciones { get; set; }
        public string CondicionVenta { get; set; }
        public string OrdenDeCompra { get; set; }
        public string FechaEmbarque { get; set; }
        public string FechaDesembarque { get; set; }
        public string GUIA_O_REF { get; set; }
        public string TermDesc { get; set; }
        public string Pais { get; set; }
        public string PuertoEmbarqueNombre { get; set; }
        public string PuertoDesembarqueNombre { get; set; }

        /// <summary>
        /// TotalKilos, TotalCajas and Tara are strings, so no numeric check or number format is
        /// applied to them.
        /// </summary>
        public string TotalKilos { get; set; }
        public string EmbarcarEn { get; set; }
        public string Patente { get; set; }
        public string Destino { get; set; }
        public string NroDUS { get; set; }
        public string TotalCajas { get; set; }
        public string Tara { get; set; }
        public string Cliente { get; set; }
        public string Reserva { get; set; }
        public string CodAgAduana { get; set; }
        public string MonedaTipo { get; set; }
        public string TipoTraslado { get; set; }
    }
}
