/*
 * Carries the status and date values that sit under a DOCUMENTONoSII's TalsaTo property, each kept
 * as an unparsed string.
 */
namespace lanmeVex.Models.NoSII
{
using System.Xml.Serialization;

[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class DOCUMENTONoSIITalsaTo {
    
    /// <summary>
    /// Visto is a string rather than a bool, so XmlSerializer accepts any text here without the
    /// true/false check it applies to a bool.
    /// </summary>
    private string vistoField;

    private string estadoField;
    
    /// <summary>
    /// The four Fecha values are strings, so any date text round-trips exactly as written, and
    /// nothing parses them or checks that FechaVisto comes after FechaCreacion.
    /// </summary>
    private string fechaCreacionField;
    
    private string fechaVistoField;
    
    private string fechaAceptadoField;
    
    private string fechaRechazadoField;

    private string tipoDocumentoField;

    public string Visto {
        get {
            return this.vistoField;
        }
        set {
            this.vistoField = value;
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
    
    public string FechaCreacion {
        get {
            return this.fechaCreacionField;
        }
        set {
            this.fechaCreacionField = value;
        }
    }
    
    public string FechaVisto {
        get {
            return this.fechaVistoField;
        }
        set {
            this.fechaVistoField = value;
        }
    }
    
    public string FechaAceptado {
        get {
            return this.fechaAceptadoField;
        }
        set {
            this.fechaAceptadoField = value;
        }
    }
    
    public string FechaRechazado {
        get {
            return this.fechaRechazadoField;
        }
        set {
            this.fechaRechazadoField = value;
        }
    }

    /// <summary>
    /// When unset, this value is null and is left out of the XML, so code reading TalsaTo must
    /// allow for it being missing.
    /// </summary>
    public string TipoDocumento {
        get {
            return this.tipoDocumentoField;
        }
        set {
            this.tipoDocumentoField = value;
        }
    }
}
}
