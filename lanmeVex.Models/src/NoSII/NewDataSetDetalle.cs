/*
 * Holds one detail record made of string identifiers and text, the decimals Precio, Cantidad,
 * Total and UD, a bool Oculto and an int indExencion. Every property passes its value straight to
 * and from a private field, and no member is computed from another. The class carries three
 * serialization markers: Serializable for binary formatters, XmlType for XmlSerializer and
 * DataContract for DataContractSerializer. Each serializer selects the members it writes by its
 * own rules.
 */
namespace lanmeVex.Models.NoSII
{
    using System;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    /// <summary>
    /// DataContractSerializer writes only members marked DataMember, so a member added here reaches
    /// its output only if it carries that attribute, whereas XmlSerializer writes every public
    /// read/write property. DesignerCategory("code") makes the class open in the code editor rather
    /// than in a designer view.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [DataContract()]
    public class NewDataSetDetalle
    {

        /// <summary>
        /// The property is the lower-case id, and XML element names are case-sensitive, so it is
        /// written and read as element id; NewDataSetVenta uses Id, and the two names do not match
        /// each other.
        /// </summary>
        private string idField;

        private string iDVentaField;

        private string barcodeField;

        private string productoField;

        /// <summary>
        /// Total is stored, not computed: with Precio 2.5 and Cantidad 4 it stays 0 until a caller
        /// sets it to 10. Because Cantidad is a decimal, a fractional quantity such as 0.75 is kept
        /// exactly.
        /// </summary>
        private decimal precioField;

        private decimal cantidadField;

        private decimal totalField;

        private string sucursalField;

        /// <summary>
        /// Kept as text, unlike the DateTime dates in NewDataSetPagos, so no date format is
        /// enforced on read or write.
        /// </summary>
        private string fechaTransaccionField;

        private string iDClienteField;

        private string iDEspecialField;

        /// <summary>
        /// On reading, XmlSerializer accepts true, false, 1 or 0 here; any other text makes
        /// Deserialize throw an InvalidOperationException.
        /// </summary>
        private bool ocultoField;

        private string iDCorrelativoField;

        private string iDPrecioField;

        /// <summary>
        /// UM is free text while UD is a decimal, and nothing here checks one against the other.
        /// </summary>
        private string umField;

        private decimal udField;

        private string iDPromoField;

        /// <summary>
        /// This must be whole-number text in the XML, so a value such as 1.0 fails to deserialize.
        /// When unset, it is written as 0.
        /// </summary>
        private int indExencionField;

        public string id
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

        public string IDVenta
        {
            get
            {
                return this.iDVentaField;
            }
            set
            {
                this.iDVentaField = value;
            }
        }

        public string Barcode
        {
            get
            {
                return this.barcodeField;
            }
            set
            {
                this.barcodeField = value;
            }
        }

        public string Producto
        {
            get
            {
                return this.productoField;
            }
            set
            {
                this.productoField = value;
            }
        }

        public decimal Precio
        {
            get
            {
                return this.precioField;
            }
            set
            {
                this.precioField = value;
            }
        }

        public decimal Cantidad
        {
            get
            {
                return this.cantidadField;
            }
            set
            {
                this.cantidadField = value;
            }
        }

        public decimal Total
        {
            get
            {
                return this.totalField;
            }
            set
            {
                this.totalField = value;
            }
        }

        public string Sucursal
        {
            get
            {
                return this.sucursalField;
            }
            set
            {
                this.sucursalField = value;
            }
        }

        public string FechaTransaccion
        {
            get
            {
                return this.fechaTransaccionField;
            }
            set
            {
                this.fechaTransaccionField = value;
            }
        }

        public string IDCliente
        {
            get
            {
                return this.iDClienteField;
            }
            set
            {
                this.iDClienteField = value;
            }
        }

        public string IDEspecial
        {
            get
            {
                return this.iDEspecialField;
            }
            set
            {
                this.iDEspecialField = value;
            }
        }

        public bool Oculto
        {
            get
            {
                return this.ocultoField;
            }
            set
            {
                this.ocultoField = value;
            }
        }

        public string IDCorrelativo
        {
            get
            {
                return this.iDCorrelativoField;
            }
            set
            {
                this.iDCorrelativoField = value;
            }
        }

        public string IDPrecio
        {
            get
            {
                return this.iDPrecioField;
            }
            set
            {
                this.iDPrecioField = value;
            }
        }

        public string UM
        {
            get
            {
                return this.umField;
            }
            set
            {
                this.umField = value;
            }
        }

        public decimal UD
        {
            get
            {
                return this.udField;
            }
            set
            {
                this.udField = value;
            }
        }

        public string IDPromo
        {
            get
            {
                return this.iDPromoField;
            }
            set
            {
                this.iDPromoField = value;
            }
        }

        public int indExencion
        {
            get
            {
                return this.indExencionField;
            }
            set
            {
                this.indExencionField = value;
            }
        }
    }
}
