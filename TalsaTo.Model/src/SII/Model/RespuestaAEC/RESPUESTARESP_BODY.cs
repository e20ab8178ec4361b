/*
 * Maps the response body that holds a track id, a shipment state code and its description, for
 * XmlSerializer use.
 */
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.RespuestaAEC
{
/// web: http://websvc.sii.cl/documentos/esquemas/RESPUESTARESP_BODY_v10.xsd v20
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sii.cl/XMLSchema")]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public class RESPUESTARESP_BODY
{
    /// <summary>
    /// TRACKID is a uint, so a negative value or one above 4294967295 makes deserialization fail.
    /// </summary>
    private uint tRACKIDField;

    private string eSTADO_ENVIOField;

    private string dESC_ESTADOField;

    /// <summary>
    /// Namespace set to "" makes these child elements unqualified, even though their type sits in a
    /// schema namespace.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(Namespace="")]
    public uint TRACKID {
        get {
            return this.tRACKIDField;
        }
        set {
            this.tRACKIDField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Namespace="")]
    public string ESTADO_ENVIO {
        get {
            return this.eSTADO_ENVIOField;
        }
        set {
            this.eSTADO_ENVIOField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute(Namespace="")]
    public string DESC_ESTADO {
        get {
            return this.dESC_ESTADOField;
        }
        set {
            this.dESC_ESTADOField = value;
        }
    }
}
}
