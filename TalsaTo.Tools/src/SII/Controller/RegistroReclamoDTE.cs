using System.Xml.Linq;
using System.Xml.Serialization;
using Proxy.DTE.SII.WS.Certificacion.RegistroReclamoDTE;

namespace TalsaTo.SII.Controller
{
    /// <summary>
    /// Client of the SII's claims registry (document/literal SOAP, token as the TOKEN cookie):
    /// reception date, event history and the receiver's acceptance or claim of a DTE. The emitter
    /// RUT may come with its check digit; the number goes apart from the digit.
    /// </summary>
    public static class RegistroReclamoDTE
    {
        /// <summary>
        /// ACD acepta el contenido, RCD reclama el contenido, ERM otorga el recibo de mercaderías,
        /// RFP reclama falta parcial y RFT falta total de mercaderías.
        /// </summary>
        public enum ReclamoDocEnumValues
        {
            ACD,
            RCD,
            ERM,
            RFP,
            RFT
        }

        static readonly XNamespace ns = "http://ws.registroreclamodte.diii.sdi.sii.cl";

        public static string consultarFechaRecepcionSii(string rutEmisor, string dvEmisor, string tipoDoc, string folio, string token)
        {
            return Llamar("consultarFechaRecepcionSii", token, rutEmisor, dvEmisor, tipoDoc, folio, null).Value;
        }

        public static respuestaTo listarEventosHistDoc(string rutEmisor, string dvEmisor, string tipoDoc, string folio, string token)
        {
            return Leer(Llamar("listarEventosHistDoc", token, rutEmisor, dvEmisor, tipoDoc, folio, null));
        }

        public static respuestaTo ingresarAceptacionReclamoDoc(string rutEmisor, string dvEmisor, string tipoDoc, string folio, ReclamoDocEnumValues accionDoc, string token)
        {
            return Leer(Llamar("ingresarAceptacionReclamoDoc", token, rutEmisor, dvEmisor, tipoDoc, folio, accionDoc.ToString()));
        }

        /// <summary>Calls the operation and returns its &lt;return&gt; element.</summary>
        static XElement Llamar(string operacion, string token, string rutEmisor, string dvEmisor, string tipoDoc, string folio, string accionDoc)
        {
            XElement op = new XElement(ns + operacion, new XAttribute(XNamespace.Xmlns + "ws", ns.NamespaceName),
                new XElement("rutEmisor", ServicioSII.Numero(rutEmisor)),
                new XElement("dvEmisor", dvEmisor),
                new XElement("tipoDoc", tipoDoc),
                new XElement("folio", folio));
            if (accionDoc != null)
                op.Add(new XElement("accionDoc", accionDoc));
            XElement respuesta = ServicioSII.LlamarSoap(ServicioSII.UrlRegistroReclamo + "/WSREGISTRORECLAMODTECERT/registroreclamodteservice", op, token);
            return respuesta.Element("return") ?? new XElement("return");
        }

        static readonly XmlSerializer serializer = new XmlSerializer(typeof(respuestaTo), new XmlRootAttribute("return") { Namespace = "" });

        static respuestaTo Leer(XElement retorno)
        {
            using (var reader = retorno.CreateReader())
                return (respuestaTo)serializer.Deserialize(reader);
        }
    }
}
