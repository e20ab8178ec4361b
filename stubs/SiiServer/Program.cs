// STAND-IN, not the SII: a small local replacement for the SII's web services, which can't be had
// here. It answers, on http://127.0.0.1:PORT/ (PORT = first argument, default 18180), the calls the
// TalsaTo.SII.Controller clients make, in the SII's reply formats (SOAP envelopes whose return is
// the SII's XML as text; RECEPCIONAEC/RECEPCIONDTE for uploads), computed from each request:
//   /DTEWS/CrSeed.jws getSeed                  a fresh seed
//   /DTEWS/GetTokenFromSeed.jws getToken       a token for a seed it issued, signed (RSA-SHA1,
//                                              enveloped) with a certificate in force
//   /cgi_rtc/RTC/RTCAnotEnvio.cgi              AEC upload: a track id; the AEC is then checked
//   /DTEWS/services/wsRPETCConsulta getEstEnvio status of that upload (EOK, RFR, RCT)
//   /cgi_dte/UPL/DTEUpload                     EnvioDTE upload (what an emitter does): records its DTEs
//   /DTEWS/QueryEstDteAv.jws getEstDteAv       DOK / DNK / FAU against the recorded DTEs
//   /WSREGISTRORECLAMODTECERT/registroreclamodteservice  reception date, events, acceptance/claims
// State lives in memory for the life of the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace SiiServer
{
    class Documento
    {
        public string RutReceptor, FchEmis, Monto, Firma;
        public DateTime Recepcion;
        public List<string[]> Eventos = new List<string[]>(); // codEvento, descEvento, rut, dv, fecha
    }

    class Envio
    {
        public string Estado, Descripcion;
    }

    static class Program
    {
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace Ds = "http://www.w3.org/2000/09/xmldsig#";
        static readonly XNamespace SiiDte = "http://www.sii.cl/SiiDte";
        static readonly XNamespace Reclamo = "http://ws.registroreclamodte.diii.sdi.sii.cl";
        static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");
        static readonly Random Azar = new Random();
        static readonly object Cerrojo = new object();

        static readonly HashSet<string> Semillas = new HashSet<string>();
        static readonly Dictionary<string, string> Tokens = new Dictionary<string, string>(); // token -> RUT of the certificate
        static readonly Dictionary<long, Envio> Envios = new Dictionary<long, Envio>();
        static readonly Dictionary<string, Documento> Documentos = new Dictionary<string, Documento>(); // "rut-tipo-folio"
        static long UltimoTrackId = 1000;

        static readonly Dictionary<string, string> Acciones = new Dictionary<string, string>
        {
            { "ACD", "Acepta Contenido del Documento" }, { "RCD", "Reclamo al Contenido del Documento" },
            { "ERM", "Otorga Recibo de Mercaderías o Servicios" }, { "RFP", "Reclamo por Falta Parcial de Mercaderías" },
            { "RFT", "Reclamo por Falta Total de Mercaderías" }
        };

        static void Main(string[] args)
        {
            string puerto = args.Length > 0 ? args[0] : "18180";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + puerto + "/");
            listener.Start();
            Console.WriteLine("SII stand-in on http://127.0.0.1:" + puerto + "/");
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                try
                {
                    Atender(ctx);
                }
                catch (Exception ex)
                {
                    Responder(ctx, 500, "text/plain", ex.Message, Encoding.UTF8);
                }
            }
        }

        static void Atender(HttpListenerContext ctx)
        {
            byte[] cuerpo;
            using (MemoryStream ms = new MemoryStream())
            {
                ctx.Request.InputStream.CopyTo(ms);
                cuerpo = ms.ToArray();
            }
            Cookie cookie = ctx.Request.Cookies["TOKEN"];
            string token = cookie == null ? null : cookie.Value;
            string ruta = ctx.Request.Url.AbsolutePath;
            lock (Cerrojo)
            {
                if (ruta.StartsWith("/cgi_"))
                {
                    Dictionary<string, string> campos = LeerFormulario(ctx.Request.ContentType, cuerpo);
                    string xml = ruta.EndsWith("RTCAnotEnvio.cgi") ? RecibirAEC(campos, token) : RecibirEnvioDTE(campos, token);
                    Responder(ctx, 200, "text/xml; charset=ISO-8859-1", xml, Latin1);
                    return;
                }
                XElement operacion = XDocument.Parse(Encoding.UTF8.GetString(cuerpo)).Root.Element(Soap + "Body").Elements().First();
                Func<string, string> p = n => (string)operacion.Elements().FirstOrDefault(e => e.Name.LocalName == n);
                string nombre = operacion.Name.LocalName;
                if (ruta.StartsWith("/WSREGISTRORECLAMODTECERT/"))
                {
                    if (token == null || !Tokens.ContainsKey(token))
                    {
                        Responder(ctx, 500, "text/xml; charset=utf-8", Sobre(new XElement(Soap + "Fault",
                            new XElement("faultcode", "soapenv:Client"), new XElement("faultstring", "Token no valido"))), Encoding.UTF8);
                        return;
                    }
                    Responder(ctx, 200, "text/xml; charset=utf-8", Sobre(new XElement(Reclamo + (nombre + "Response"),
                        new XAttribute(XNamespace.Xmlns + "ns2", Reclamo.NamespaceName),
                        RegistroReclamo(nombre, p("rutEmisor"), p("dvEmisor"), p("tipoDoc"), p("folio"), p("accionDoc"), Tokens[token]))), Encoding.UTF8);
                    return;
                }
                string retorno;
                if (nombre == "getSeed")
                    retorno = Semilla();
                else if (nombre == "getToken")
                    retorno = Token(p("pszXml"));
                else if (nombre == "getEstEnvio")
                    retorno = EstadoEnvio(p("Token"), p("TrackId"));
                else if (nombre == "getEstDteAv")
                    retorno = EstadoDteAv(p("Token"), p("RutEmpresa") + "-" + p("DvEmpresa"), p("TipoDte"), p("FolioDte"), p("RutReceptor") + "-" + p("DvReceptor"), p("FechaEmisionDte"), p("MontoDte"), p("FirmaDte"));
                else
                    throw new Exception("Operacion desconocida: " + nombre);
                XNamespace ns1 = "http://DefaultNamespace";
                Responder(ctx, 200, "text/xml; charset=utf-8", Sobre(new XElement(ns1 + (nombre + "Response"),
                    new XAttribute(XNamespace.Xmlns + "ns1", ns1.NamespaceName),
                    new XAttribute(Soap + "encodingStyle", "http://schemas.xmlsoap.org/soap/encoding/"),
                    new XElement(nombre + "Return", retorno))), Encoding.UTF8);
            }
        }

        // ---- Authentication ----

        static string Semilla()
        {
            string semilla = Azar.Next(100000, 999999).ToString() + Azar.Next(100000, 999999).ToString();
            Semillas.Add(semilla);
            return Respuesta(new XElement("SEMILLA", semilla), new XElement("ESTADO", "00"));
        }

        static string Token(string pszXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml(pszXml);
            XmlNode nodoSemilla = doc.SelectSingleNode("/getToken/item/Semilla");
            if (nodoSemilla == null || !Semillas.Contains(nodoSemilla.InnerText))
                return Respuesta(null, new XElement("ESTADO", "-07"), new XElement("GLOSA", "Error : Semilla no valida"));
            XmlElement firma = doc.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "Signature" && e.NamespaceURI == Ds.NamespaceName);
            if (firma == null)
                return Respuesta(null, new XElement("ESTADO", "11"), new XElement("GLOSA", "Error : Falta la firma"));
            SignedXml signedXml = new SignedXml(doc);
            signedXml.LoadXml(firma);
            X509Certificate2 certificado = signedXml.KeyInfo.OfType<KeyInfoX509Data>().SelectMany(d => d.Certificates.Cast<X509Certificate>()).Select(c => new X509Certificate2(c)).FirstOrDefault();
            Reference referencia = signedXml.SignedInfo.References.Count == 1 ? (Reference)signedXml.SignedInfo.References[0] : null;
            bool valida = certificado != null && referencia != null && referencia.Uri == ""
                && signedXml.SignedInfo.SignatureMethod == SignedXml.XmlDsigRSASHA1Url && referencia.DigestMethod == SignedXml.XmlDsigSHA1Url
                && signedXml.CheckSignature(certificado, true);
            if (!valida)
                return Respuesta(null, new XElement("ESTADO", "08"), new XElement("GLOSA", "Error : Firma no valida"));
            if (certificado.NotAfter < DateTime.Now || certificado.NotBefore > DateTime.Now)
                return Respuesta(null, new XElement("ESTADO", "09"), new XElement("GLOSA", "Error : Certificado no vigente"));
            Semillas.Remove(nodoSemilla.InnerText);
            const string letras = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            string token = new string(Enumerable.Range(0, 13).Select(i => letras[Azar.Next(letras.Length)]).ToArray());
            // The holder's RUT, when the subject carries it as SERIALNUMBER.
            string rut = certificado.Subject.Split(',').Select(s => s.Trim()).Where(s => s.StartsWith("SERIALNUMBER=") || s.StartsWith("OID.2.5.4.5=")).Select(s => s.Substring(s.IndexOf('=') + 1)).FirstOrDefault() ?? "";
            Tokens[token] = rut;
            return Respuesta(new XElement("TOKEN", token), new XElement("ESTADO", "00"), new XElement("GLOSA", "Token Creado"));
        }

        // ---- Uploads ----

        static string RecibirAEC(Dictionary<string, string> campos, string token)
        {
            string rutCompany = Campo(campos, "rutCompany") + "-" + Campo(campos, "dvCompany");
            XElement recepcion = new XElement("RECEPCIONAEC",
                new XElement("RUTSENDER", Campo(campos, "rutSender") + "-" + Campo(campos, "dvSender")),
                new XElement("RUTCOMPANY", rutCompany),
                new XElement("FILE", Campo(campos, "archivo.filename")),
                new XElement("TIMESTAMP", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            if (token == null || !Tokens.ContainsKey(token))
                return Declaracion(recepcion, new XElement("STATUS", "5"));
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            try
            {
                doc.LoadXml(Campo(campos, "archivo"));
            }
            catch (XmlException)
            {
                return Declaracion(recepcion, new XElement("STATUS", "7"));
            }
            if (doc.DocumentElement.LocalName != "AEC" || doc.DocumentElement.NamespaceURI != SiiDte.NamespaceName)
                return Declaracion(recepcion, new XElement("STATUS", "7"));
            // The status is set here and never changes, so the first getEstEnvio already gives
            // EOK, RFR or RCT, while the SII processes an upload after receiving it.
            long trackId = ++UltimoTrackId;
            Envio envio = new Envio { Estado = "EOK", Descripcion = "Envio Procesado" };
            XDocument aec = XDocument.Parse(doc.OuterXml);
            if (!FirmaValida(doc, doc.DocumentElement))
                envio = new Envio { Estado = "RFR", Descripcion = "Rechazado por Error en Firma" };
            else if ((string)aec.Descendants(SiiDte + "RutCedente").FirstOrDefault() != rutCompany)
                envio = new Envio { Estado = "RCT", Descripcion = "Rechazado por Error en Carátula" };
            else
            {
                // The ceded DTE gets a "CED" event in its history.
                XElement dte = aec.Descendants(SiiDte + "DTECedido").Descendants(SiiDte + "Encabezado").FirstOrDefault();
                Documento documento = dte == null ? null : Buscar((string)dte.Descendants(SiiDte + "RUTEmisor").First(), (string)dte.Descendants(SiiDte + "TipoDTE").First(), (string)dte.Descendants(SiiDte + "Folio").First());
                if (documento != null)
                    documento.Eventos.Add(new[] { "CED", "DTE Cedido", Campo(campos, "rutSender"), Campo(campos, "dvSender"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            }
            Envios[trackId] = envio;
            return Declaracion(recepcion, new XElement("STATUS", "0"), new XElement("TRACKID", trackId));
        }

        static string RecibirEnvioDTE(Dictionary<string, string> campos, string token)
        {
            XElement recepcion = new XElement("RECEPCIONDTE",
                new XElement("RUTSENDER", Campo(campos, "rutSender") + "-" + Campo(campos, "dvSender")),
                new XElement("RUTCOMPANY", Campo(campos, "rutCompany") + "-" + Campo(campos, "dvCompany")),
                new XElement("FILE", Campo(campos, "archivo.filename")),
                new XElement("TIMESTAMP", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
            if (token == null || !Tokens.ContainsKey(token))
                return Declaracion(recepcion, new XElement("STATUS", "5"));
            XDocument envio;
            try
            {
                envio = XDocument.Parse(Campo(campos, "archivo"));
            }
            catch (XmlException)
            {
                return Declaracion(recepcion, new XElement("STATUS", "7"));
            }
            // Each DTE is recorded as it comes, with no check of the envelope's signatures, its
            // DTEs' signatures or its schema, while the SII checks these before it accepts the
            // documents.
            foreach (XElement dte in envio.Descendants(SiiDte + "DTE"))
            {
                XElement enc = dte.Descendants(SiiDte + "Encabezado").First();
                Func<string, string> v = n => (string)enc.Descendants(SiiDte + n).FirstOrDefault();
                Documentos[Clave(v("RUTEmisor"), v("TipoDTE"), v("Folio"))] = new Documento
                {
                    RutReceptor = v("RUTRecep"), FchEmis = v("FchEmis"), Monto = v("MntTotal"), Recepcion = DateTime.Now,
                    Firma = ((string)dte.Element(Ds + "Signature")?.Element(Ds + "SignatureValue") ?? "").Replace("\n", "").Replace("\r", "")
                };
            }
            return Declaracion(recepcion, new XElement("STATUS", "0"), new XElement("TRACKID", ++UltimoTrackId));
        }

        // ---- Status queries ----

        static string EstadoEnvio(string token, string trackId)
        {
            long id;
            if (token == null || !Tokens.ContainsKey(token))
                return Respuesta(null, new XElement("ESTADO", "001"), new XElement("GLOSA", "Token no existe"));
            if (!long.TryParse(trackId, out id) || !Envios.ContainsKey(id))
                return Respuesta(null, new XElement("ESTADO", "002"), new XElement("GLOSA", "Envio no existe"));
            return Respuesta(new object[] { new XElement("TRACKID", id), new XElement("ESTADO_ENVIO", Envios[id].Estado), new XElement("DESC_ESTADO", Envios[id].Descripcion) },
                new XElement("ESTADO", "0"), new XElement("GLOSA", "Consulta OK"));
        }

        // Reply as the SII writes it for QueryEstDteAv: all in RESP_HDR (ESTADO DOK/DNK/FAU, GLOSA_ESTADO,
        // ERR_CODE, GLOSA_ERR naming the fields that differ, NUM_ATENCION).
        static string EstadoDteAv(string token, string rutEmisor, string tipo, string folio, string rutReceptor, string fecha, string monto, string firma)
        {
            if (token == null || !Tokens.ContainsKey(token))
                return Respuesta(null, new XElement("ESTADO", "001"), new XElement("GLOSA_ESTADO", "Token no existe"));
            Documento d = Buscar(rutEmisor, tipo, folio);
            List<string> distintos = new List<string>();
            if (d != null)
            {
                if (d.RutReceptor != rutReceptor) distintos.Add("RUT Receptor");
                if (DateTime.Parse(d.FchEmis).ToString("ddMMyyyy") != fecha) distintos.Add("Fecha Emision");
                if (d.Monto != monto) distintos.Add("Monto");
                if (d.Firma != (firma ?? "").Replace("\r", "")) distintos.Add("Firma");
            }
            string estado = d == null ? "FAU" : distintos.Count > 0 ? "DNK" : "DOK";
            string glosa = d == null ? "Documento No Recibido por el SII"
                : distintos.Count > 0 ? "Documento Recibido por el SII pero Datos NO Coinciden con los registrados"
                : "Documento Recibido por el SII. Datos Coinciden con los Registrados";
            return Respuesta(null, new XElement("ESTADO", estado), new XElement("GLOSA_ESTADO", glosa),
                new XElement("ERR_CODE", distintos.Count), new XElement("GLOSA_ERR", string.Join(", ", distintos)),
                new XElement("NUM_ATENCION", UltimoTrackId + " (" + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + ")"));
        }

        // ---- Claims registry ----

        static object RegistroReclamo(string operacion, string rutEmisor, string dvEmisor, string tipo, string folio, string accion, string rutResponsable)
        {
            Documento d = Buscar(rutEmisor + "-" + dvEmisor, tipo, folio);
            if (operacion == "consultarFechaRecepcionSii")
                return new XElement("return", d == null ? "" : d.Recepcion.ToString("dd-MM-yyyy HH:mm:ss"));
            if (d == null)
                return RespuestaTo(3, "Documento no ha sido recibido por el SII");
            if (operacion == "listarEventosHistDoc")
            {
                if (d.Eventos.Count == 0)
                    return RespuestaTo(16, "Documento no tiene eventos registrados");
                XElement r = RespuestaTo(15, "Listado de eventos del documento");
                foreach (string[] e in d.Eventos)
                    r.Add(new XElement("listaEventosDoc", new XElement("codEvento", e[0]), new XElement("descEvento", e[1]),
                        new XElement("rutResponsable", e[2]), new XElement("dvResponsable", e[3]), new XElement("fechaEvento", e[4])));
                return r;
            }
            if (operacion != "ingresarAceptacionReclamoDoc")
                throw new Exception("Operacion desconocida: " + operacion);
            if (accion == null || !Acciones.ContainsKey(accion))
                return RespuestaTo(1, "Error en Parámetros: accionDoc");
            if (d.Eventos.Any(e => e[0] == accion))
                return RespuestaTo(7, "Evento registrado previamente");
            if (DateTime.Now - d.Recepcion > TimeSpan.FromDays(8))
                return RespuestaTo(8, "Pasados 8 días después de la recepción no es posible registrar reclamos o eventos");
            string[] rut = rutResponsable.Split('-');
            d.Eventos.Add(new[] { accion, Acciones[accion], rut[0], rut.Length > 1 ? rut[1] : "", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") });
            return RespuestaTo(0, "Acción Completada OK");
        }

        static XElement RespuestaTo(int codigo, string descripcion)
        {
            return new XElement("return", new XElement("codResp", codigo), new XElement("descResp", descripcion));
        }

        // ---- Helpers ----

        static string Clave(string rut, string tipo, string folio)
        {
            return rut.ToUpper() + "/" + int.Parse(tipo) + "/" + long.Parse(folio);
        }

        static Documento Buscar(string rut, string tipo, string folio)
        {
            Documento d;
            Documentos.TryGetValue(Clave(rut, tipo, folio), out d);
            return d;
        }

        // The signature that is a direct child of the element, checked with the key it carries.
        static bool FirmaValida(XmlDocument doc, XmlElement elemento)
        {
            XmlElement firma = elemento.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "Signature" && e.NamespaceURI == Ds.NamespaceName);
            if (firma == null)
                return false;
            try
            {
                SignedXml signedXml = new SignedXml(doc);
                signedXml.LoadXml(firma);
                return signedXml.CheckSignature();
            }
            catch (Exception)
            {
                return false;
            }
        }

        // <SII:RESPUESTA> with RESP_BODY (when given) and RESP_HDR, as the SII writes them.
        static string Respuesta(object cuerpo, params XElement[] cabecera)
        {
            XNamespace sii = "http://www.sii.cl/XMLSchema";
            XElement r = new XElement(sii + "RESPUESTA", new XAttribute(XNamespace.Xmlns + "SII", sii.NamespaceName));
            if (cuerpo != null)
                r.Add(new XElement(sii + "RESP_BODY", cuerpo));
            r.Add(new XElement(sii + "RESP_HDR", cabecera));
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + r.ToString(SaveOptions.DisableFormatting);
        }

        static string Declaracion(XElement raiz, params XElement[] resto)
        {
            raiz.Add(resto);
            return "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\n" + raiz.ToString();
        }

        static string Sobre(XElement contenido)
        {
            return new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap.NamespaceName),
                new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance"),
                new XElement(Soap + "Body", contenido)).ToString(SaveOptions.DisableFormatting);
        }

        static string Campo(Dictionary<string, string> campos, string nombre)
        {
            string v;
            return campos.TryGetValue(nombre, out v) ? v : "";
        }

        // multipart/form-data, read as ISO-8859-1 (byte for byte); a file part also gives "name.filename".
        static Dictionary<string, string> LeerFormulario(string contentType, byte[] cuerpo)
        {
            Dictionary<string, string> campos = new Dictionary<string, string>();
            string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
            foreach (string parte in Latin1.GetString(cuerpo).Split(new[] { boundary }, StringSplitOptions.None))
            {
                int fin = parte.IndexOf("\r\n\r\n");
                if (fin < 0)
                    continue;
                string cabecera = parte.Substring(0, fin);
                string valor = parte.Substring(fin + 4);
                if (valor.EndsWith("\r\n"))
                    valor = valor.Substring(0, valor.Length - 2);
                string nombre = Atributo(cabecera, "name");
                if (nombre == null)
                    continue;
                campos[nombre] = valor;
                string archivo = Atributo(cabecera, "filename");
                if (archivo != null)
                    campos[nombre + ".filename"] = archivo;
            }
            return campos;
        }

        static string Atributo(string cabecera, string nombre)
        {
            int i = cabecera.IndexOf(" " + nombre + "=\"");
            if (i < 0)
                i = cabecera.IndexOf(";" + nombre + "=\"");
            if (i < 0)
                return null;
            i += nombre.Length + 3;
            return cabecera.Substring(i, cabecera.IndexOf('"', i) - i);
        }

        static void Responder(HttpListenerContext ctx, int codigo, string tipo, string texto, Encoding encoding)
        {
            byte[] b = encoding.GetBytes(texto);
            ctx.Response.StatusCode = codigo;
            ctx.Response.ContentType = tipo;
            ctx.Response.ContentLength64 = b.Length;
            ctx.Response.OutputStream.Write(b, 0, b.Length);
            ctx.Response.OutputStream.Close();
        }
    }
}
