using System.Xml.Serialization;

namespace Proxy.DTE.SII.WS.Certificacion.RegistroReclamoDTE
{
    /// <summary>
    /// Reply of the SII's claims registry (registroreclamodteservice): a code, its text and, for
    /// listarEventosHistDoc, the document's events. The elements are unqualified.
    /// </summary>
    [XmlType(Namespace = "http://ws.registroreclamodte.diii.sdi.sii.cl")]
    public class respuestaTo
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int codResp { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string descResp { get; set; }

        [XmlElement("listaEventosDoc", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DteEventoDocTo[] listaEventosDoc { get; set; }
    }

    /// <summary>One event of a document: code (ACD, RCD, ERM, RFP, RFT...), text, who and when.</summary>
    [XmlType(Namespace = "http://ws.registroreclamodte.diii.sdi.sii.cl")]
    public class DteEventoDocTo
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string codEvento { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string descEvento { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string rutResponsable { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string dvResponsable { get; set; }

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string fechaEvento { get; set; }
    }
}
