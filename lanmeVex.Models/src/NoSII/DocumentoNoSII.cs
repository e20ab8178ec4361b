/*
 * Holds one document record as a flat set of string identifiers, two decimal amounts and an
 * optional nested DOCUMENTONoSIITalsaTo for its status and dates. Every property is a plain
 * get/set over a private field, with no validation, conversion or defaults, so whatever a caller
 * or deserializer stores comes back unchanged. XmlSerializer writes each public property as an
 * element named after the property, while binary serialization works on the private fields.
 * Renaming either a property or a field therefore changes the serialized shape and stops older
 * data from being read back into it.
 */
namespace lanmeVex.Models.NoSII
{
using System.Xml.Serialization;

/// <summary>
/// AnonymousType=true keeps this type from being exported as a named complex type in a generated
/// schema; Serializable lets binary formatters save it by its private field names.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class DOCUMENTONoSII {
    
    /// <summary>
    /// A null TalsaTo is left out of the XML by XmlSerializer, so code that reads this nested
    /// status must allow for it being absent.
    /// </summary>
    private DOCUMENTONoSIITalsaTo TalsaToField;

    /// <summary>
    /// Each identifier is stored as given. A null string is left out of XML output, while an empty
    /// string is written as an empty element, so the two come back differently after a round trip.
    /// </summary>
    private string idDireccionField;

    private string idCentroField;

    private string idAlmacenField;

    private string tipoDocumentoField;

    private string idTipoDocumentoField;

    /// <summary>
    /// EstadoDT is a separate string from TalsaTo.Estado; setting either one leaves the other as it
    /// was.
    /// </summary>
    private string estadoDTField;

    private string idReceptorField;

    private string idReferenciaField; 

    private string idPeriodoField; 

    private string idDescuentoField; 

    private string idImpuestoField;

    private string idVentaField; 

    private string idCuentaField; 

    private string idCIIUField; 

    private string idTransporteField; 

    private string receptorEmailField; 

    private string receptorSolicitaRutPersonaField;

    private string receptorIdEmpresaCIIUField;

    private string receptorIdAlmacenField; 

    private string receptorIdDireccionField; 

    private string idUsuarioField;

    private string idPOSField; 

    private string idDocumentoField; 

    /// <summary>
    /// XmlSerializer uses the property name unchanged, so this element is named IdDocumento_Ref
    /// with the underscore included; nothing here ties its value to IdDocumento.
    /// </summary>
    private string idDocumento_RefField;

    /// <summary>
    /// Both decimals are value types, so they are always written, as 0 when never set, and a reader
    /// cannot tell an unset amount from a real zero. XmlSerializer formats them without regard to
    /// culture, so 1234.5 is written as 1234.5 even under a culture that uses a decimal comma.
    /// </summary>
    private decimal propinaField;

    private decimal subTotalField;

    /// <summary>
    /// The setter stores the reference itself, so the caller and this document share one TalsaTo
    /// object, and later changes made through either reference show up in both.
    /// </summary>
    public DOCUMENTONoSIITalsaTo TalsaTo {
        get {
            return this.TalsaToField;
        }
        set {
            this.TalsaToField = value;
        }
    }
    
    public string IdDireccion {
        get {
            return this.idDireccionField;
        }
        set {
            this.idDireccionField = value;
        }
    }
    
    public string IdCentro {
        get {
            return this.idCentroField;
        }
        set {
            this.idCentroField = value;
        }
    }
    
    public string IdAlmacen {
        get {
            return this.idAlmacenField;
        }
        set {
            this.idAlmacenField = value;
        }
    }
    
    /// <summary>
    /// Both TipoDocumento and IdTipoDocumento are kept, and the nested TalsaTo has a
    /// TipoDocumento too, so nothing here stops the three from disagreeing.
    /// </summary>
    public string TipoDocumento {
        get {
            return this.tipoDocumentoField;
        }
        set {
            this.tipoDocumentoField = value;
        }
    }
    
    public string IdTipoDocumento {
        get {
            return this.idTipoDocumentoField;
        }
        set {
            this.idTipoDocumentoField = value;
        }
    }
    
    public string EstadoDT {
        get {
            return this.estadoDTField;
        }
        set {
            this.estadoDTField = value;
        }
    }
    
    public string IdReceptor {
        get {
            return this.idReceptorField;
        }
        set {
            this.idReceptorField = value;
        }
    }
    
    public string IdReferencia {
        get {
            return this.idReferenciaField;
        }
        set {
            this.idReferenciaField = value;
        }
    }
    
    public string IdPeriodo {
        get {
            return this.idPeriodoField;
        }
        set {
            this.idPeriodoField = value;
        }
    }
    
    public string IdDescuento {
        get {
            return this.idDescuentoField;
        }
        set {
            this.idDescuentoField = value;
        }
    }
    
    public string IdImpuesto {
        get {
            return this.idImpuestoField;
        }
        set {
            this.idImpuestoField = value;
        }
    }
    
    public string IdVenta {
        get {
            return this.idVentaField;
        }
        set {
            this.idVentaField = value;
        }
    }
    
    public string IdCuenta {
        get {
            return this.idCuentaField;
        }
        set {
            this.idCuentaField = value;
        }
    }
    
    public string IdCIIU {
        get {
            return this.idCIIUField;
        }
        set {
            this.idCIIUField = value;
        }
    }
    
    public string IdTransporte {
        get {
            return this.idTransporteField;
        }
        set {
            this.idTransporteField = value;
        }
    }
    
    /// <summary>
    /// Stored as given, with no format check on the text.
    /// </summary>
    public string ReceptorEmail {
        get {
            return this.receptorEmailField;
        }
        set {
            this.receptorEmailField = value;
        }
    }
    
    public string ReceptorSolicitaRutPersona {
        get {
            return this.receptorSolicitaRutPersonaField;
        }
        set {
            this.receptorSolicitaRutPersonaField = value;
        }
    }
    
    public string ReceptorIdEmpresaCIIU {
        get {
            return this.receptorIdEmpresaCIIUField;
        }
        set {
            this.receptorIdEmpresaCIIUField = value;
        }
    }
    
    public string ReceptorIdAlmacen {
        get {
            return this.receptorIdAlmacenField;
        }
        set {
            this.receptorIdAlmacenField = value;
        }
    }
    
    public string ReceptorIdDireccion {
        get {
            return this.receptorIdDireccionField;
        }
        set {
            this.receptorIdDireccionField = value;
        }
    }
    
    public string IdUsuario {
        get {
            return this.idUsuarioField;
        }
        set {
            this.idUsuarioField = value;
        }
    }
    
    public string IdPOS {
        get {
            return this.idPOSField;
        }
        set {
            this.idPOSField = value;
        }
    }
    
    public string IdDocumento {
        get {
            return this.idDocumentoField;
        }
        set {
            this.idDocumentoField = value;
        }
    }
    
    public string IdDocumento_Ref {
        get {
            return this.idDocumento_RefField;
        }
        set {
            this.idDocumento_RefField = value;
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
    
    /// <summary>
    /// SubTotal is never derived here: with SubTotal 10000, setting Propina to 1000 leaves SubTotal
    /// at 10000 and computes no total.
    /// </summary>
    public decimal SubTotal {
        get {
            return this.subTotalField;
        }
        set {
            this.subTotalField = value;
        }
    }
}
}
