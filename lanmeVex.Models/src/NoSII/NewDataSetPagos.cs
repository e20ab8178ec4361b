/*
 * Holds one payment record: a payment method reference and name, an amount and tip, account and
 * transaction strings, two DateTime stamps, a bool and an int order value. The properties store
 * and return values unchanged, and no member is derived from another.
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
public class NewDataSetPagos {
    
    private string iDVentaField;
    
    private string iDMedioPagoField;
    
    private string nombreField;
    
    /// <summary>
    /// Monto and Propina are separate values; nothing here adds them together or checks them
    /// against the Propina of a sale or document.
    /// </summary>
    private decimal montoField;
    
    private string entidadField;
    
    private string numero_CuentaField;
    
    /// <summary>
    /// Unlike the string dates in the other classes, these are DateTime. XmlSerializer writes them
    /// as xs:dateTime text, an unset one is written as DateTime.MinValue, and text in any other
    /// format makes Deserialize throw.
    /// </summary>
    private System.DateTime fecha_DocumentoField;
    
    private System.DateTime fecha_PagoField;
    
    private string iDTxField;
    
    private string txResultField;

    /// <summary>
    /// As a bool this is always written, and it reads as false when the source leaves it out.
    /// </summary>
    private bool emite_BoletaField;
    
    /// <summary>
    /// This defaults to 0 when absent, and nothing here compares it with other payments, so two
    /// payments can hold the same value.
    /// </summary>
    private int orden_ImpresoraFiscalField;

    private decimal propinaField;
    
    public string IDVenta {
        get {
            return this.iDVentaField;
        }
        set {
            this.iDVentaField = value;
        }
    }
    
    public string IDMedioPago {
        get {
            return this.iDMedioPagoField;
        }
        set {
            this.iDMedioPagoField = value;
        }
    }
    
    public string Nombre {
        get {
            return this.nombreField;
        }
        set {
            this.nombreField = value;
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
    
    public string Entidad {
        get {
            return this.entidadField;
        }
        set {
            this.entidadField = value;
        }
    }
    
    public string Numero_Cuenta {
        get {
            return this.numero_CuentaField;
        }
        set {
            this.numero_CuentaField = value;
        }
    }
    
    public System.DateTime Fecha_Documento {
        get {
            return this.fecha_DocumentoField;
        }
        set {
            this.fecha_DocumentoField = value;
        }
    }
    
    public System.DateTime Fecha_Pago {
        get {
            return this.fecha_PagoField;
        }
        set {
            this.fecha_PagoField = value;
        }
    }
    
    public string IDTx {
        get {
            return this.iDTxField;
        }
        set {
            this.iDTxField = value;
        }
    }
    
    public string TxResult {
        get {
            return this.txResultField;
        }
        set {
            this.txResultField = value;
        }
    }
    
    public bool Emite_Boleta {
        get {
            return this.emite_BoletaField;
        }
        set {
            this.emite_BoletaField = value;
        }
    }
    
    public int Orden_ImpresoraFiscal {
        get {
            return this.orden_ImpresoraFiscalField;
        }
        set {
            this.orden_ImpresoraFiscalField = value;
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
}
}
