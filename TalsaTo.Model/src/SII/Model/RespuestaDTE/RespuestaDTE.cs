using System.Xml.Serialization;

using TalsaTo.SII.Model.DTE;

namespace TalsaTo.SII.Model.RespuestaDTE
{
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
public class RespuestaDTEResultadoRecepcionEnvio {
    
    private string nmbEnvioField;
    
    private System.DateTime fchRecepField;
    
    private string codEnvioField;
    
    private string envioDTEIDField;
    
    private byte[] digestField;
    
    private string rutEmisorField;
    
    private string rutReceptorField;
    
    private RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv estadoRecepEnvField;
    
    private string recepEnvGlosaField;
    
    private string nroDTEField;
    
    private RespuestaDTEResultadoRecepcionEnvioRecepcionDTE[] recepcionDTEField;

    public string NmbEnvio {
        get {
            return this.nmbEnvioField;
        }
        set {
            this.nmbEnvioField = value;
        }
    }

    public System.DateTime FchRecep {
        get {
            return this.fchRecepField;
        }
        set {
            this.fchRecepField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
    public string CodEnvio {
        get {
            return this.codEnvioField;
        }
        set {
            this.codEnvioField = value;
        }
    }

    public string EnvioDTEID {
        get {
            return this.envioDTEIDField;
        }
        set {
            this.envioDTEIDField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
    public byte[] Digest {
        get {
            return this.digestField;
        }
        set {
            this.digestField = value;
        }
    }

    public string RutEmisor {
        get {
            return this.rutEmisorField;
        }
        set {
            this.rutEmisorField = value;
        }
    }

    public string RutReceptor {
        get {
            return this.rutReceptorField;
        }
        set {
            this.rutReceptorField = value;
        }
    }

    public RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv EstadoRecepEnv {
        get {
            return this.estadoRecepEnvField;
        }
        set {
            this.estadoRecepEnvField = value;
        }
    }

    public string RecepEnvGlosa {
        get {
            return this.recepEnvGlosaField;
        }
        set {
            this.recepEnvGlosaField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
    public string NroDTE {
        get {
            return this.nroDTEField;
        }
        set {
            this.nroDTEField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("RecepcionDTE")]
    public RespuestaDTEResultadoRecepcionEnvioRecepcionDTE[] RecepcionDTE {
        get {
            return this.recepcionDTEField;
        }
        set {
            this.recepcionDTEField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
public class RespuestaDTEResultadoRecepcionEnvioRecepcionDTE {
    
    private DTEType tipoDTEField;
    
    private string folioField;
    
    private System.DateTime fchEmisField;
    
    private string rUTEmisorField;
    
    private string rUTRecepField;
    
    private string mntTotalField;
    
    private RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE estadoRecepDTEField;
    
    private string recepDTEGlosaField;

    public DTEType TipoDTE {
        get {
            return this.tipoDTEField;
        }
        set {
            this.tipoDTEField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
    public string Folio {
        get {
            return this.folioField;
        }
        set {
            this.folioField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime FchEmis {
        get {
            return this.fchEmisField;
        }
        set {
            this.fchEmisField = value;
        }
    }

    public string RUTEmisor {
        get {
            return this.rUTEmisorField;
        }
        set {
            this.rUTEmisorField = value;
        }
    }

    public string RUTRecep {
        get {
            return this.rUTRecepField;
        }
        set {
            this.rUTRecepField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
    public string MntTotal {
        get {
            return this.mntTotalField;
        }
        set {
            this.mntTotalField = value;
        }
    }


    public RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE EstadoRecepDTE {
        get {
            return this.estadoRecepDTEField;
        }
        set {
            this.estadoRecepDTEField = value;
        }
    }

    public string RecepDTEGlosa {
        get {
            return this.recepDTEGlosaField;
        }
        set {
            this.recepDTEGlosaField = value;
        }
    }
}


[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
public class RespuestaDTEResultadoResultadoDTE {
    
    private DTEType tipoDTEField;
    
    private string folioField;
    
    private System.DateTime fchEmisField;
    
    private string rUTEmisorField;
    
    private string rUTRecepField;
    
    private string mntTotalField;
    
    private string codEnvioField;
    
    private RespuestaDTEResultadoResultadoDTEEstadoDTE estadoDTEField;
    
    private string estadoDTEGlosaField;
    
    private string codRchDscField;

    public DTEType TipoDTE {
        get {
            return this.tipoDTEField;
        }
        set {
            this.tipoDTEField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
    public string Folio {
        get {
            return this.folioField;
        }
        set {
            this.folioField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
    public System.DateTime FchEmis {
        get {
            return this.fchEmisField;
        }
        set {
            this.fchEmisField = value;
        }
    }

    public string RUTEmisor {
        get {
            return this.rUTEmisorField;
        }
        set {
            this.rUTEmisorField = value;
        }
    }

    public string RUTRecep {
        get {
            return this.rUTRecepField;
        }
        set {
            this.rUTRecepField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
    public string MntTotal {
        get {
            return this.mntTotalField;
        }
        set {
            this.mntTotalField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
    public string CodEnvio {
        get {
            return this.codEnvioField;
        }
        set {
            this.codEnvioField = value;
        }
    }

    public RespuestaDTEResultadoResultadoDTEEstadoDTE EstadoDTE {
        get {
            return this.estadoDTEField;
        }
        set {
            this.estadoDTEField = value;
        }
    }

    public string EstadoDTEGlosa {
        get {
            return this.estadoDTEGlosaField;
        }
        set {
            this.estadoDTEGlosaField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(DataType="negativeInteger")]
    public string CodRchDsc {
        get {
            return this.codRchDscField;
        }
        set {
            this.codRchDscField = value;
        }
    }
}
}
