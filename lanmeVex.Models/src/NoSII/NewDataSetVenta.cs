/*
 * Holds one sale header made of string fields such as Tienda, Sucursal and Terminal, decimal
 * amounts, date and time text, a long Boleta and a bool Delivery. Each property is a plain
 * pass-through to its field. Nothing here links a header to NewDataSetDetalle or NewDataSetPagos
 * objects except matching IDVenta strings, and callers must keep those consistent themselves.
 */
namespace lanmeVex.Models.NoSII
{
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;

[Serializable]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[DataContract()]
public class NewDataSetVenta {
    
    /// <summary>
    /// Id and IDVenta are separate strings, and neither is filled from the other.
    /// </summary>
    private string idField;
    
    private string iDVentaField;
    
    private string tiendaField;
    
    private string sucursalField;
    
    private string terminalField;
    
    /// <summary>
    /// Monto, Pagado, Vuelto and Propina are stored independently: with Pagado 10000 and Monto
    /// 8500, Vuelto stays 0 until a caller sets it to 1500.
    /// </summary>
    private decimal montoField;
    
    private string cajeroField;
    
    private string vendedorField;
    
    private string estadoField;
    
    /// <summary>
    /// TipoPago is a single string on the header, and nothing checks it against the IDMedioPago
    /// values of the related payments.
    /// </summary>
    private string tipoPagoField;
    
    private decimal pagadoField;
    
    private decimal vueltoField;
    
    private decimal propinaField;
    
    /// <summary>
    /// Date and time arrive as two strings and are never combined or parsed here, so any text
    /// passes through unchanged.
    /// </summary>
    private string fechaTransaccionField;
    
    private string horaTransaccionField;
    
    private string iDTarjetaField;
    
    private string iDClienteField;
    
    /// <summary>
    /// Boleta is a long, so the XML must hold whole-number text within the long range. Leading
    /// zeros are not kept: 00123 is read as 123 and written back as 123.
    /// </summary>
    private long boletaField;
    
    /// <summary>
    /// TpoDoc is free text with no check against any document type held elsewhere.
    /// </summary>
    private string tpoDocField;
    
    private string iDCentroField;
    
    private string iDAlmacenField;
    
    private string iDPOSField;

    /// <summary>
    /// As a bool this is always written, and it reads as false when the source leaves it out.
    /// </summary>
    private bool deliveryField;

    public string Id {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
    
    public string IDVenta {
        get {
            return this.iDVentaField;
        }
        set {
            this.iDVentaField = value;
        }
    }
    
    public string Tienda {
        get {
            return this.tiendaField;
        }
        set {
            this.tiendaField = value;
        }
    }
    
    public string Sucursal {
        get {
            return this.sucursalField;
        }
        set {
            this.sucursalField = value;
        }
    }
    
    public string Terminal {
        get {
            return this.terminalField;
        }
        set {
            this.terminalField = value;
        }
    }
    
    public decimal Monto {
        get {
            return this.montoField;
        }
        set {
            this.montoField = value;
        }
    }
    
    public string Cajero {
        get {
            return this.cajeroField;
        }
        set {
            this.cajeroField = value;
        }
    }
    
    public string Vendedor {
        get {
            return this.vendedorField;
        }
        set {
            this.vendedorField = value;
        }
    }
    
    public string Estado {
        get {
            return this.estadoField;
        }
        set {
            this.estadoField = value;
        }
    }
    
    public string TipoPago {
        get {
            return this.tipoPagoField;
        }
        set {
            this.tipoPagoField = value;
        }
    }
    
    public decimal Pagado {
        get {
            return this.pagadoField;
        }
        set {
            this.pagadoField = value;
        }
    }
    
    public decimal Vuelto {
        get {
            return this.vueltoField;
        }
        set {
            this.vueltoField = value;
        }
    }
    
    public decimal Propina {
        get {
            return this.propinaField;
        }
        set {
            this.propinaField = value;
        }
    }
    
    public string FechaTransaccion {
        get {
            return this.fechaTransaccionField;
        }
        set {
            this.fechaTransaccionField = value;
        }
    }
    
    public string HoraTransaccion {
        get {
            return this.horaTransaccionField;
        }
        set {
            this.horaTransaccionField = value;
        }
    }
    
    public string IDTarjeta {
        get {
            return this.iDTarjetaField;
        }
        set {
            this.iDTarjetaField = value;
        }
    }
    
    public string IDCliente {
        get {
            return this.iDClienteField;
        }
        set {
            this.iDClienteField = value;
        }
    }
    
    public long Boleta {
        get {
            return this.boletaField;
        }
        set {
            this.boletaField = value;
        }
    }
    
    public string TpoDoc {
        get {
            return this.tpoDocField;
        }
        set {
            this.tpoDocField = value;
        }
    }
    
    public string IDCentro {
        get {
            return this.iDCentroField;
        }
        set {
            this.iDCentroField = value;
        }
    }
    
    public string IDAlmacen {
        get {
            return this.iDAlmacenField;
        }
        set {
            this.iDAlmacenField = value;
        }
    }
    
    public string IDPOS {
        get {
            return this.iDPOSField;
        }
        set {
            this.iDPOSField = value;
        }
    }

    public bool Delivery {
        get {
            return this.deliveryField;
        }
        set {
            this.deliveryField = value;
        }
    }
}
}
