using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace TalsaTo.SII.Controller
{
    /// <summary>
    /// Addresses of the SII's web services and the plain HTTP/SOAP transport the clients share.
    /// Url serves DTEWS (seed, token, status queries) and the AEC upload; UrlRegistroReclamo the
    /// claims registry. Both come from the appSettings "SII.Url" and "SII.UrlRegistroReclamo"
    /// when present, else the SII's certification hosts; they can also be set in code.
    /// </summary>
    public static class ServicioSII
    {
        public static string Url = ConfigurationManager.AppSettings["SII.Url"] ?? "https://maullin.sii.cl";
        public static string UrlRegistroReclamo = ConfigurationManager.AppSettings["SII.UrlRegistroReclamo"] ?? "https://ws2.sii.cl";

        internal static readonly XNamespace SoapEnv = "http://schemas.xmlsoap.org/soap/envelope/";
        internal static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        /// <summary>
        /// Calls one operation of an Axis (rpc) service of DTEWS, e.g. "/DTEWS/CrSeed.jws", and
        /// returns the text of its return element: the SII answers with its XML as a string.
        /// </summary>
        internal static string LlamarRpc(string ruta, string operacion, string token, params string[] parametros)
        {
            XNamespace ns = "http://DefaultNamespace";
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            XElement op = new XElement(ns + operacion, new XAttribute(XNamespace.Xmlns + "ns1", ns.NamespaceName));
            for (int i = 0; i + 1 < parametros.Length; i += 2)
                op.Add(new XElement(parametros[i], new XAttribute(xsi + "type", "xsd:string"), parametros[i + 1]));
            XElement respuesta = LlamarSoap(Url + ruta, op, token);
            XElement retorno = respuesta.Elements().FirstOrDefault();
            return retorno == null ? null : retorno.Value;
        }

        /// <summary>
        /// Posts a SOAP 1.1 envelope holding the given body element and returns the first element
        /// of the reply's Body. A SOAP fault becomes an exception with its faultstring.
        /// </summary>
        internal static XElement LlamarSoap(string url, XElement cuerpo, string token)
        {
            XElement sobre = new XElement(SoapEnv + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soapenv", SoapEnv.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "xsd", "http://www.w3.org/2001/XMLSchema"),
                new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance"),
                new XElement(SoapEnv + "Body", cuerpo));
            byte[] datos = Encoding.UTF8.GetBytes(sobre.ToString(SaveOptions.DisableFormatting));
            string texto = Post(url, "text/xml; charset=utf-8", datos, token, "\"\"");
            XElement body = XDocument.Parse(texto).Root.Element(SoapEnv + "Body");
            XElement primero = body == null ? null : body.Elements().FirstOrDefault();
            if (primero == null)
                throw new Exception("Respuesta SOAP sin cuerpo");
            if (primero.Name == SoapEnv + "Fault")
                throw new Exception((string)primero.Element("faultstring") ?? "SOAP Fault");
            return primero;
        }

        /// <summary>
        /// Posts the body with the token as the TOKEN cookie (as the SII expects) and returns the
        /// reply as text. A reply with an error status still returns its body (SOAP faults come as 500).
        /// </summary>
        internal static string Post(string url, string contentType, byte[] datos, string token, string soapAction)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = contentType;
            request.UserAgent = "Mozilla/4.0 (compatible; PROG 1.0; Windows NT)";
            if (soapAction != null)
                request.Headers.Add("SOAPAction", soapAction);
            if (!string.IsNullOrEmpty(token))
                request.Headers.Add(HttpRequestHeader.Cookie, "TOKEN=" + token);
            request.ContentLength = datos.Length;
            using (Stream s = request.GetRequestStream())
                s.Write(datos, 0, datos.Length);
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                response = (HttpWebResponse)ex.Response;
            }
            using (response)
            using (MemoryStream ms = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(ms);
                Encoding enc = Latin1;
                if (response.CharacterSet != null && response.CharacterSet.ToLower().Contains("utf"))
                    enc = Encoding.UTF8;
                return enc.GetString(ms.ToArray());
            }
        }

        /// <summary>"76086428-5" gives "76086428"; a RUT without hyphen is taken as the number alone.</summary>
        internal static string Numero(string rut)
        {
            rut = rut.Replace(".", "").Trim();
            int guion = rut.IndexOf('-');
            return guion < 0 ? rut : rut.Substring(0, guion);
        }

        /// <summary>"76086428-5" and "760864285" give { "76086428", "5" }.</summary>
        internal static string[] NumeroYDigito(string rut)
        {
            rut = rut.Replace(".", "").Trim();
            int guion = rut.IndexOf('-');
            if (guion < 0)
                return new string[] { rut.Substring(0, rut.Length - 1), rut.Substring(rut.Length - 1) };
            return new string[] { rut.Substring(0, guion), rut.Substring(guion + 1) };
        }
    }
}
