/*
 * Models the electronic purchase/sales book sent as an EnvioLibro XML document, for XmlSerializer
 * to read or write. LibroCompraVentaEnvioLibro is the root: it holds the Caratula header, optional
 * totals per segment and per period, the repeated Detalle rows, a choice-typed Item, a signature
 * timestamp and an ID attribute. LibroCompraVentaEnvioLibroCaratula carries the header values that
 * name the issuer, sender, tax period and the kind of book and shipment. Each property simply
 * reads or writes its backing field, so all checking of values is left to the serializer and to
 * the callers that fill the object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.IECV
{
    /// Clase EnvioLibro producto del archivo auto generado por herramienta xsd.exe
    // DocDef: http://www.sii.cl/factura_electronica/formato_libro_compraventa_electronico.pdf
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute("EnvioLibro")]
    public class 
        LibroCompraVentaEnvioLibro
    {
        /// <summary>
        /// Header block; a null value leaves the Caratula element out of the output, because
        /// XmlSerializer skips null reference properties.
        /// </summary>
        private LibroCompraVentaEnvioLibroCaratula caratulaField;

        /// <summary>
        /// Kept as a fixed array, so callers must build a new array to add segment totals, unlike
        /// the List-based summaries and details below.
        /// </summary>
        private LibroCompraVentaEnvioLibroTotalesSegmento[] resumenSegmentoField;

        /// <summary>
        /// Lists start out null; callers must create them before adding items, or the getter hands
        /// back null.
        /// </summary>
        private List<LibroCompraVentaEnvioLibroTotalesPeriodo> resumenPeriodoField;

        private List<LibroCompraVentaEnvioLibroDetalle> detalleField;

        /// <summary>
        /// Holds either a LceCal or a LceCoCertif instance; the attributes on Item decide which
        /// element name is written.
        /// </summary>
        private object itemField;

        private string tmstFirmaField;

        private string idField;

        public LibroCompraVentaEnvioLibroCaratula Caratula
        {
            get
            {
                return this.caratulaField;
            }
            set
            {
                this.caratulaField = value;
            }
        }

        /// <summary>
        /// Written as a ResumenSegmento wrapper element with one TotalesSegmento child per array
        /// entry; the wrapper is left out while the array is null.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("TotalesSegmento", IsNullable = false)]
        public LibroCompraVentaEnvioLibroTotalesSegmento[] ResumenSegmento
        {
            get
            {
                return this.resumenSegmentoField;
            }
            set
            {
                this.resumenSegmentoField = value;
            }
        }

        /// <summary>
        /// Same wrapper layout as ResumenSegmento: a ResumenPeriodo element holding TotalesPeriodo
        /// children.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("TotalesPeriodo", IsNullable = false)]
        public List<LibroCompraVentaEnvioLibroTotalesPeriodo> ResumenPeriodo
        {
            get
            {
                return this.resumenPeriodoField;
            }
            set
            {
                this.resumenPeriodoField = value;
            }
        }

        /// <summary>
        /// XmlElement on a list gives Detalle elements repeated directly under the root, with no
        /// wrapper, one per list entry in list order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Detalle")]
        public List<LibroCompraVentaEnvioLibroDetalle> Detalle
        {
            get
            {
                return this.detalleField;
            }
            set
            {
                this.detalleField = value;
            }
        }

        /// <summary>
        /// The element name comes from the runtime type of the value, and both names belong to a
        /// namespace other than the root's. Assigning any other type makes XmlSerializer throw
        /// InvalidOperationException when it serializes.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("LceCal", typeof(LceCal), Namespace = "http://www.sii.cl/SiiLce")]
        [System.Xml.Serialization.XmlElementAttribute("LceCoCertif", typeof(LceCoCertif), Namespace = "http://www.sii.cl/SiiLce")]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        /// <summary>
        /// Kept as plain text, so the serializer does not check or reformat the timestamp; callers
        /// supply its exact textual form.
        /// </summary>
        public string TmstFirma
        {
            get
            {
                return this.tmstFirmaField;
            }
            set
            {
                this.tmstFirmaField = value;
            }
        }

        /// <summary>
        /// Written as an ID attribute of the EnvioLibro element, not as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "ID")]
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
    }

    /// <summary>
    /// Header of the book; XmlSerializer writes its elements in the order the properties are
    /// declared, so moving properties changes the output order.
    /// </summary>
    [System.SerializableAttribute()]
    public class LibroCompraVentaEnvioLibroCaratula
    {
        private string rutEmisorLibroField;

        private string rutEnviaField;

        private string periodoTributarioField;

        private string fchResolField;

        private string nroResolField;

        /// <summary>
        /// The three enum fields are value types with no matching Specified flag, so they are
        /// always written, and hold the enum's zero value when never set.
        /// </summary>
        private LibroCompraVentaEnvioLibroCaratulaTipoOperacion tipoOperacionField;

        private LibroCompraVentaEnvioLibroCaratulaTipoLibro tipoLibroField;

        private LibroCompraVentaEnvioLibroCaratulaTipoEnvio tipoEnvioField;

        private string nroSegmentoField;

        private string folioNotificacionField;

        private string codAutRecField;

        public string RutEmisorLibro
        {
            get
            {
                return this.rutEmisorLibroField;
            }
            set
            {
                this.rutEmisorLibroField = value;
            }
        }

        public string RutEnvia
        {
            get
            {
                return this.rutEnviaField;
            }
            set
            {
                this.rutEnviaField = value;
            }
        }

        /// <summary>
        /// The gYearMonth type marks a year-month value such as YYYY-MM, kept as a string so no
        /// date conversion takes place.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "gYearMonth")]
        public string PeriodoTributario
        {
            get
            {
                return this.periodoTributarioField;
            }
            set
            {
                this.periodoTributarioField = value;
            }
        }

        public string FchResol
        {
            get
            {
                return this.fchResolField;
            }
            set
            {
                this.fchResolField = value;
            }
        }

        /// <summary>
        /// The integer schema types on NroResol, NroSegmento and FolioNotificacion are stored as
        /// strings, so callers must supply a valid numeric text.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string NroResol
        {
            get
            {
                return this.nroResolField;
            }
            set
            {
                this.nroResolField = value;
            }
        }

        public LibroCompraVentaEnvioLibroCaratulaTipoOperacion TipoOperacion
        {
            get
            {
                return this.tipoOperacionField;
            }
            set
            {
                this.tipoOperacionField = value;
            }
        }

        public LibroCompraVentaEnvioLibroCaratulaTipoLibro TipoLibro
        {
            get
            {
                return this.tipoLibroField;
            }
            set
            {
                this.tipoLibroField = value;
            }
        }

        public LibroCompraVentaEnvioLibroCaratulaTipoEnvio TipoEnvio
        {
            get
            {
                return this.tipoEnvioField;
            }
            set
            {
                this.tipoEnvioField = value;
            }
        }

        /// <summary>
        /// NroSegmento is a reference property, so leaving it null omits the element, and the same
        /// holds for FolioNotificacion and CodAutRec.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
        public string NroSegmento
        {
            get
            {
                return this.nroSegmentoField;
            }
            set
            {
                this.nroSegmentoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
        public string FolioNotificacion
        {
            get
            {
                return this.folioNotificacionField;
            }
            set
            {
                this.folioNotificacionField = value;
            }
        }

        public string CodAutRec
        {
            get
            {
                return this.codAutRecField;
            }
            set
            {
                this.codAutRecField = value;
            }
        }
    }

}
