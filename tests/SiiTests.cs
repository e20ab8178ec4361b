/*
 * Drives the tax-service clients and the storage-backed jobs against a local HTTP endpoint and the
 * Azure storage emulator. The static constructor points the clients at that endpoint, selects
 * development storage, and stores a new certificate for each of two random RUTs, so every test
 * works with companies created in this run. Tests build signed envelopes with EnvioFirmado, either
 * register them with the service through Recibido or seed blobs and table rows directly, and then
 * call the code under test. They check its replies, stored rows, signatures and the mail files it
 * leaves. Every storage write is repeated through Esperar until it reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using TalsaTo;
using TalsaTo.SII.Controller;
using TalsaTo.SII.Model;
using TalsaTo.Tools;
using TalsaTo.Tools.Certificacion;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SII clients and the jobs that use them, against the SII stand-in (.ci/services/sii.sh,
    /// 127.0.0.1:18180) and Azurite.
    /// </summary>
    public class SiiTests
    {
        const string Sii = "http://www.sii.cl/SiiDte";
        // Companies of this run (storage may hold other runs'): RUTs with their check digit, none ending in K.
        static readonly Random Azar = new Random();
        /// <summary>
        /// C# runs static field initialisers in textual order before the static constructor body.
        /// Azar is declared above, so it exists when Rut runs for these two fields.
        /// </summary>
        static readonly string Emisor = Rut(), Receptor = Rut();
        static readonly X509Certificate2 CertEmisor, CertReceptor;

        static SiiTests()
        {
            // The URLs and the storage setting must be in place before Guardar, because Guardar
            // uploads through a wrapper built from StaticConfig.
            ServicioSII.Url = ServicioSII.UrlRegistroReclamo = "http://127.0.0.1:18180";
            StaticConfig.UseStorageSetting("UseDevelopmentStorage=true");
            CertEmisor = Guardar(Emisor);
            CertReceptor = Guardar(Receptor);
        }

        static string Rut()
        {
            while (true)
            {
                // Next's upper bound is exclusive, so n always has eight digits. The check digit
                // is modulo 11: digits are taken from the right with factors 2 to 7, repeating.
                int n = Azar.Next(50000000, 99999999), suma = 0, factor = 2;
                // Worked example for n = 50000001: 1×2 gives 2, the zeros add nothing, and the 5
                // falls on factor 3 after the reset and adds 15. The sum is 17, 17 % 11 = 6, and
                // 11 − 6 = 5, so the result is "50000001-5".
                for (int r = n; r > 0; r /= 10, factor = factor == 7 ? 2 : factor + 1)
                    suma += r % 10 * factor;
                int dv = 11 - suma % 11;
                // A result of 10 would be written as K, so that number is discarded and another is
                // drawn. A result of 11 is written as 0.
                if (dv != 10)
                    return n + "-" + (dv == 11 ? 0 : dv);
            }
        }

        /// <summary>A self-signed certificate with its key, for the holder's RUT, in force from desde to hasta.</summary>
        internal static X509Certificate2 Certificado(string rut, DateTime desde, DateTime hasta)
        {
            // Exportable lets the private key be used for signing after loading. The password must
            // match the one Pfx sets on the PKCS12.
            return new X509Certificate2(Pfx(rut, desde, hasta), "clave", X509KeyStorageFlags.Exportable);
        }

        static byte[] Pfx(string rut, DateTime desde, DateTime hasta)
        {
            var rsa = ToolsTests.Llave();
            // The same RSA key is both the subject key and the signing key, and the issuer name
            // equals the subject name, so the certificate is self-signed. A GUID supplies a
            // 16-byte serial number, giving each certificate a different one.
            var b = new Mono.Security.X509.X509CertificateBuilder(3) { SerialNumber = Guid.NewGuid().ToByteArray(), NotBefore = desde, NotAfter = hasta, SubjectPublicKey = rsa, Hash = "SHA1" };
            // The RUT goes into SERIALNUMBER as well as the CN, as a holder attribute of the
            // subject name.
            b.IssuerName = b.SubjectName = "CN=Prueba " + rut + ", SERIALNUMBER=" + rut;
            var p12 = new Mono.Security.X509.PKCS12 { Password = "clave" };
            p12.AddCertificate(new Mono.Security.X509.X509Certificate(b.Sign(rsa)));
            p12.AddPkcs8ShroudedKeyBag(rsa);
            return p12.GetBytes();
        }

        // The company's certificate kept in Azurite as SGO_DTE.getCertificado reads it.
        static X509Certificate2 Guardar(string rut)
        {
            // Valid from yesterday until a year from now, so the certificate is in force for the
            // whole run.
            byte[] pfx = Pfx(rut, DateTime.Now.AddDays(-1), DateTime.Now.AddYears(1));
            // The RUT without its hyphen is used as the container name and as the table partition
            // key, since a hyphen would not fit the way the certificate is looked up.
            string clave = rut.Replace("-", "");
            var w = Wrapper(clave, "WCFCert");
            w.UploadBlob("cert/" + clave + ".pfx", pfx, clave).Wait();
            // The row points at the blob and stores the PFX password. It is uploaded again until
            // the wrapper's lookup by key finds it.
            Esperar("WCFCert " + clave, () => w.GetEntitieOfWCFCert_by_RowKey(clave) != null,
                () => w.UploadTable(new TalsaTo.Model.Table_WCFCertModel { PartitionKey = clave, RowKey = "1", BlobName = "cert/" + clave + ".pfx", Password = "clave" }, "WCFCert"));
            return new X509Certificate2(pfx, "clave", X509KeyStorageFlags.Exportable);
        }

        static void Esperar(string que, Func<bool> listo, Action subir)
        {
            // At most 50 checks, 200 ms apart, which is about 10 seconds. The write is repeated
            // before every pause, so subir has to tolerate running several times.
            for (int i = 0; i < 50 && !listo(); i++)
            {
                subir();
                Thread.Sleep(200);
            }
            // One last check after the loop. The label passed in names the failure in the test
            // output.
            Assert.True(listo(), que);
        }

        static StorageAccountWrapper.StorageAccountWrapper Wrapper(string contenedor, string tabla)
        {
            // The same connection string is given twice, once for each connection-string
            // parameter. contenedor may be null when only a table is needed.
            string cs = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            return new StorageAccountWrapper.StorageAccountWrapper(cs, cs, contenedor, null, tabla);
        }

        // The emitter as a company of the system (Actores), as the RCOF's cover and the AEC's assignor read it.
        static void Actor()
        {
            var actores = Wrapper(null, StaticConfig.Tables.Actores.ToString());
            // The row uses a fixed partition, and its resolution number and date match the
            // Caratula that EnvioFirmado writes.
            Esperar("actor", () => actores.GetEntitieOfActores_by_IDEmpresa(Emisor) != null, () => actores.UploadTable(new TalsaTo.Model.Table_ActoresModel { PartitionKey = "talsato-cl",
                RowKey = Emisor, IDEmpresa = Emisor, Nombre = "Emisora Ltda", Direccion = "Calle 1", IDRepresentanteLegal = "11111111-1", FechaResolucion = "2014-08-22", NumeroResolucion = 80 },
                StaticConfig.Tables.Actores.ToString()));
        }

        /// <summary>An EnvioDTE from the emitter to the receiver with one invoice (type 33 unless told), signed as DTETools writes and reads it.</summary>
        static string EnvioFirmado(string folio, int tipo = 33)
        {
            string resultado;
            // The issue date is today and the due date is 30 days later. ConvertToDTE's out text
            // is not checked. The amounts are a net of 1000 plus 19% VAT of 190, totalling 1190.
            var dte = DTETools.ConvertToDTE("<DTE version=\"1.0\" xmlns=\"" + Sii + "\"><Documento ID=\"T" + tipo + "F" + folio + "\"><Encabezado>"
                + "<IdDoc><TipoDTE>" + tipo + "</TipoDTE><Folio>" + folio + "</Folio><FchEmis>" + DateTime.Today.ToString("yyyy-MM-dd") + "</FchEmis><FchVenc>" + DateTime.Today.AddDays(30).ToString("yyyy-MM-dd") + "</FchVenc></IdDoc>"
                + "<Emisor><RUTEmisor>" + Emisor + "</RUTEmisor><RznSoc>Emisora Ltda</RznSoc><GiroEmis>Ventas</GiroEmis><Acteco>523930</Acteco><DirOrigen>Calle 1</DirOrigen><CmnaOrigen>Santiago</CmnaOrigen></Emisor>"
                + "<Receptor><RUTRecep>" + Receptor + "</RUTRecep><RznSocRecep>Receptora SpA</RznSocRecep><CorreoRecep>pagos@receptora.example</CorreoRecep></Receptor>"
                + "<Totales><MntNeto>1000</MntNeto><TasaIVA>19</TasaIVA><IVA>190</IVA><MntTotal>1190</MntTotal></Totales></Encabezado>"
                + "<Detalle><NroLinDet>1</NroLinDet><NmbItem>Tornillos</NmbItem><QtyItem>1</QtyItem><PrcItem>1000</PrcItem><MontoItem>1000</MontoItem></Detalle>"
                + "<TmstFirma>" + DateTime.Now.ToString("s") + "</TmstFirma></Documento></DTE>", out resultado);
            // The document is signed on its own first. The envelope is then signed separately, so
            // both signatures can be checked on reception.
            dte = DTETools.Firmar(dte, CertEmisor, null);
            var doc = Cargar(DTETools.ConvertToString(DTETools.ConvertToEnvioDTE("<EnvioDTE xmlns=\"" + Sii + "\" version=\"1.0\"><SetDTE ID=\"SetDoc\"><Caratula version=\"1.0\"><RutEmisor>" + Emisor + "</RutEmisor>"
                + "<RutEnvia>11111111-1</RutEnvia><RutReceptor>" + Receptor + "</RutReceptor><FchResol>2014-08-22</FchResol><NroResol>80</NroResol>"
                + "<TmstFirmaEnv>" + DateTime.Now.ToString("s") + "</TmstFirmaEnv><SubTotDTE><TpoDTE>" + tipo + "</TpoDTE><NroDTE>1</NroDTE></SubTotDTE></Caratula>"
                + DTETools.ConvertToString(dte, false, true).Replace("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>", "") + "</SetDTE></EnvioDTE>"), false, true));
            // The reference "#SetDoc" points at the SetDTE's ID attribute. The envelope signature
            // covers exactly that element.
            Tools.firmarDocumentoXml(ref doc, CertEmisor, "#SetDoc");
            return doc.OuterXml;
        }

        /// <summary>The emitter's upload of the EnvioDTE to the SII (DTEUpload), so that the SII knows its documents.</summary>
        static async Task<EnvioDTE> Recibido(string folio)
        {
            string xml = EnvioFirmado(folio);
            string token = await new Auth().getToken(Emisor);
            string b = "----" + Guid.NewGuid().ToString("N");
            // The multipart body is built by hand. Every part starts with "--" and the boundary,
            // and the whole body ends with the boundary followed by "--".
            Func<string, string, string> campo = (n, v) => "--" + b + "\r\nContent-Disposition: form-data; name=\"" + n + "\"\r\n\r\n" + v + "\r\n";
            // The RUTs are split at the hyphen into number and check digit, as the upload form
            // expects. For example, "50000001-5" becomes "50000001" and "5".
            string cuerpo = campo("rutSender", "11111111") + campo("dvSender", "1") + campo("rutCompany", Emisor.Split('-')[0]) + campo("dvCompany", Emisor.Split('-')[1])
                + "--" + b + "\r\nContent-Disposition: form-data; name=\"archivo\"; filename=\"envio.xml\"\r\n\r\n" + xml + "\r\n--" + b + "--\r\n";
            using (var web = new WebClient())
            {
                web.Headers.Add("Content-Type", "multipart/form-data; boundary=" + b);
                web.Headers.Add("Cookie", "TOKEN=" + token);
                // The body is encoded as ISO-8859-1, matching the declaration of the signed XML,
                // so its bytes, and with them the signature, reach the service unchanged.
                web.Encoding = Encoding.GetEncoding("ISO-8859-1");
                // A STATUS of 0 means the upload was accepted. Any other reply fails the test and
                // shows the response.
                Assert.Contains("<STATUS>0</STATUS>", web.UploadString(ServicioSII.Url + "/cgi_dte/UPL/DTEUpload", cuerpo));
            }
            // The envelope is parsed from the same text that was uploaded, so the queries that
            // follow describe exactly what the service received.
            return DTETools.ConvertToEnvioDTE(xml);
        }

        static string Folio()
        {
            // Ticks divided by 10000 gives milliseconds. Keeping the last eight digits yields a
            // folio that changes every millisecond and wraps after 100000 seconds, about 27.8
            // hours.
            return (DateTime.Now.Ticks / 10000 % 100000000).ToString();
        }

        [Fact]
        public async Task TokenForTheSeedSignedWithTheCertificate()
        {
            var auth = new Auth();
            string token = await auth.getToken(Certificado("11111111-1", DateTime.Now.AddDays(-1), DateTime.Now.AddYears(1)));
            // The token is 13 uppercase letters or digits.
            Assert.Matches("^[A-Z0-9]{13}$", token);
            // A certificate no longer in force signs correctly but gets no token.
            Assert.Null(await auth.getToken(Certificado("11111111-1", DateTime.Now.AddYears(-2), DateTime.Now.AddDays(-1))));
        }

        [Fact]
        public async Task ConsultarEstadoDTE()
        {
            string folio = Folio();
            EnvioDTE envio = await Recibido(folio);
            // The query is made under the receiver's RUT for the invoice just uploaded.
            string respuesta = await RespuestasDTE.ConsultarEstadoDTE(Receptor, envio, "33", folio);
            var estado = DTETools.ConvertToEstadoDTEAv(respuesta);
            // Assert.True is used with the raw response as the message, so a reply that fails to
            // parse is shown in full.
            Assert.True(estado != null, respuesta);
            Assert.Equal("DOK", estado.RESP_HDR.ESTADO);
        }

        [Fact]
        public async Task ConsultarFechaDTE()
        {
            string folio = Folio();
            EnvioDTE envio = await Recibido(folio);
            string fecha = await RespuestasDTE.ConsultarFechaDTE(envio, "33", folio);
            // The service reports the reception date in dd-MM-yyyy form. The upload happened
            // today, so the reported date has to start with today's date.
            Assert.StartsWith(DateTime.Today.ToString("dd-MM-yyyy"), fecha);
        }

        [Fact]
        public async Task AccionDTEenSIIThenConsultarEventosDTE()
        {
            string folio = Folio();
            EnvioDTE envio = await Recibido(folio);
            string accion = await RespuestasDTE.AccionDTEenSII(envio, "33", folio, RegistroReclamoDTE.ReclamoDocEnumValues.ERM);
            Assert.Contains("<codResp>0</codResp>", accion);
            string eventos = await RespuestasDTE.ConsultarEventosDTE(envio, "33", folio);
            Assert.Contains("<codEvento>ERM</codEvento>", eventos);
            // The event is recorded against the receiver, whose RUT appears here without its check
            // digit.
            Assert.Contains("<rutResponsable>" + Receptor.Split('-')[0] + "</rutResponsable>", eventos);
        }

        // An invoice (33) and an exempt one (34): the assignment names the invoice's type.
        [Theory]
        [InlineData(33)]
        [InlineData(34)]
        public async Task CesionDTEGenerarEnviarYEstadoAEC(int tipo)
        {
            string folio = Folio(), fila = "T" + tipo + "F" + folio;
            // The date path uses yyyy/M/d without zero padding. Together with type and folio it
            // locates Documento.xml, and the row key is "T" + type + "F" + folio, for example
            // "T33F4567".
            string blob = DateTime.Today.ToString("yyyy/M/d") + "/" + tipo + "/" + folio + "/Documento.xml";
            var w = Wrapper(Emisor, StaticConfig.Tables.DteEmitidos.ToString());
            // The envelope is stored beside the document's folder: the tail
            // "33/4567/Documento.xml" becomes "EnvioDTE/EnvioDTE.xml".
            await w.UploadBlob(blob.Replace(tipo + "/" + folio + "/Documento", "EnvioDTE/EnvioDTE"), EnvioFirmado(folio, tipo), Emisor, "text/xml");
            // UploadTable neither waits for the table it creates nor for the insert: written until read back.
            Esperar("DteEmitidos", () => w.ReadTableEntity<TalsaTo.Model.Table_DteEmitidos>(Emisor, fila, StaticConfig.Tables.DteEmitidos.ToString(), 1).Result != null,
                () => w.UploadTable(new TalsaTo.Model.Table_DteEmitidos("1", tipo, int.Parse(folio), DateTime.Today, Emisor, "Emisora Ltda", Receptor, "Receptora SpA", blob, 0, 1000, 190, 1190, "DOK", "", "", 0)
                    { PartitionKey = Emisor, RowKey = fila }, StaticConfig.Tables.DteEmitidos.ToString()));
            // The assignor's data comes from the Actores row, so that row must exist before
            // GenerarAEC runs.
            Actor();

            var aec = await CesionDTE.GenerarAEC(Emisor, tipo.ToString(), folio, "Contacto", "contacto@emisora.example", "221234567", "Representante", "96666666-6", "Factoring SA", "Calle 2", "cesion@factoring.example");
            Assert.True(aec != null, "GenerarAEC");
            Assert.NotNull(aec.Signature);
            // The type enum's members are named "Item" followed by the code, so a type-34 invoice
            // shows up as "Item34".
            Assert.Equal("Item" + tipo, aec.DocumentoAEC.Cesiones.Cesion[0].DocumentoCesion.IdDTE.TipoDTE.ToString());
            var respuesta = await CesionDTE.EnviarAEC(aec, "aec_" + folio + ".xml");
            Assert.Equal("EOK", respuesta.RESP_BODY.ESTADO_ENVIO);
            // The invoice's row takes the assignment's state (UpdateTable does not wait either).
            Esperar("EstadoCesion", () => w.ReadTableEntity<TalsaTo.Model.Table_DteEmitidos>(Emisor, fila, StaticConfig.Tables.DteEmitidos.ToString(), 1).Result.EstadoCesion == respuesta.RESP_BODY.DESC_ESTADO, () => { });
            // The state query takes the company's RUT and the TRACKID returned by the send.
            var estado = await CesionDTE.EstadoAEC(aec, new TalsaTo.SII.Model.RecepcionAEC.RECEPCIONAEC { RUTCOMPANY = Emisor, TRACKID = respuesta.RESP_BODY.TRACKID });
            Assert.Equal("EOK", estado.RESP_BODY.ESTADO_ENVIO);
        }
        /// <summary>
        /// What the receiver's intake does with an EnvioDTE that arrives: stores it, opens its reply
        /// and mail rows, checks the sender's signature and has the RecepcionEnvio answered (0/0, or
        /// 2 "Error de Firma" / 1 when the signature fails). Returns the reply as stored.
        /// </summary>
        static async Task<TalsaTo.SII.Model.RespuestaDTE.RespuestaDTE> Responder(string xml)
        {
            // A new GUID is used as the row key. The document ID joins the emitter's RUT without
            // its hyphen, "ENVIODTE" and the first 8 characters of the GUID, so every call gets
            // its own rows and blob.
            string rk = Guid.NewGuid().ToString(), doc = "R" + Emisor.Replace("-", "") + "ENVIODTE" + rk.Substring(0, 8), blob = "RECIBIDOS/" + rk + "/envio.xml";
            var w = await Recepcion(xml, rk, doc, blob);
            string mail = StaticConfig.Tables.WCFMailEmision.ToString();

            // This checks the sender's signature on the envelope. The result chooses between state
            // "0" with 0 and state "2" with 1 in the call below.
            bool firma = await DTETools.Valida(DTETools.ConvertToEnvioDTE(xml));
            await RespuestasDTE.GeneraRespuesta(firma ? "0" : "2", "", blob, doc, Receptor, rk, Receptor, firma ? 0 : 1, "");

            // GeneraRespuesta stores in the background: the mail row names the reply's blob once sent.
            TalsaTo.Model.Table_WCFMailEmisionModel fila = null;
            // fila is assigned inside the check, so the row that passed is the one read below.
            Esperar("RecepcionEnvio enviada", () => (fila = w.GetEntitieWCFMailEmision_by_PartitionKey_Rowkey("talsato-cl", rk, mail)).MailRecepcionEnvio, () => { });
            // The mail identifier is "T2+" followed by the row key. The same label is then
            // searched for in the dropped mail.
            Assert.Equal("T2+" + rk, fila.IDMailRecepcionEnvio);
            Enviado("T2+" + rk);
            string respuesta = await SetBasico.LeerArchivo(fila.PathBlobRecepcionEnvio, Receptor);
            // The stored reply has to verify against the receiver's certificate, which shows that
            // the reply is signed with the key Guardar stored.
            Assert.True(Tools.VerificaDocumentoXml(Cargar(respuesta), CertReceptor), "firma de la respuesta");
            return DTETools.ConvertToRespuestaDTE(respuesta);
        }

        // The received file in the receiver's container and its reply and mail rows.
        static async Task<StorageAccountWrapper.StorageAccountWrapper> Recepcion(string xml, string rk, string doc, string blob)
        {
            var w = Wrapper(Receptor, "WCFRespuestaDTE");
            // The blob goes in first. Then the reply row and the mail row are each written until
            // they read back, because GeneraRespuesta and the saving methods look them up.
            await w.UploadBlob(blob, xml, Receptor, "text/xml");
            Esperar("WCFRespuestaDTE", () => w.GetEntitieWCFRespuestaDTE_by_Rowkey(rk, doc, Receptor, "WCFRespuestaDTE") != null,
                () => w.UploadTable(new TalsaTo.Model.Table_WCFRespuestaDTEModel { PartitionKey = Receptor, RowKey = rk, IDEmpresa = Receptor, DocumentoID = doc }, "WCFRespuestaDTE"));
            string mail = StaticConfig.Tables.WCFMailEmision.ToString();
            // An early fixed date fills the three remaining date fields of the mail row.
            DateTime antes = new DateTime(1900, 1, 1);
            Esperar("WCFMailEmision", () => w.GetEntitieWCFMailEmision_by_PartitionKey_Rowkey("talsato-cl", rk, mail) != null,
                () => w.UploadTable(new TalsaTo.Model.Table_WCFMailEmisionModel("talsato-cl", rk, Emisor, Receptor, DateTime.Now, antes, antes, antes), mail));
            return w;
        }

        static void Enviado(string etiqueta)
        {
            // GetFiles throws if the maildrop folder does not exist. Otherwise the check passes if
            // any .eml file contains the label.
            Assert.True(System.IO.Directory.GetFiles(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "maildrop"), "*.eml").Any(f => System.IO.File.ReadAllText(f).Contains(etiqueta)), "correo " + etiqueta);
        }

        static XmlDocument Cargar(string xml)
        {
            // Whitespace is preserved because the signatures digest the exact text. Reformatting
            // the document would make verification fail.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(xml);
            return doc;
        }

        [Fact]
        public async Task GeneraRespuestaAcceptsAReceivedEnvioDTE()
        {
            // The reply's first item is cast to the reception result. Item0, both for the envelope
            // and for its single DTE, means accepted.
            var recepcion = (TalsaTo.SII.Model.RespuestaDTE.RespuestaDTEResultadoRecepcionEnvio)(await Responder(EnvioFirmado(Folio()))).Resultado.Items[0];
            Assert.Equal(TalsaTo.SII.Model.RespuestaDTE.RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv.Item0, recepcion.EstadoRecepEnv);
            Assert.Equal(Emisor, recepcion.RutEmisor);
            Assert.Equal(TalsaTo.SII.Model.RespuestaDTE.RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item0, recepcion.RecepcionDTE.Single().EstadoRecepDTE);
        }

        [Fact]
        public async Task GeneraRespuestaForAMissingBlobFails()
        {
            // No blob was uploaded under a random folder, so reading it throws
            // FileNotFoundException before any reply is generated.
            await Assert.ThrowsAsync<System.IO.FileNotFoundException>(() => RespuestasDTE.GeneraRespuesta("0", "", "RECIBIDOS/" + Guid.NewGuid() + "/envio.xml", "R1", Receptor, "1", Receptor, 0, ""));
        }

        [Fact]
        public async Task GeneraRespuestaRejectsAnEnvioDTEWhoseSignatureFails()
        {
            // Changing the total after signing changes the digested content, so the signature
            // check fails. That leads to envelope state Item2 with the "Error de Firma" text, and
            // DTE state Item1.
            string xml = EnvioFirmado(Folio()).Replace("<MntTotal>1190</MntTotal>", "<MntTotal>119</MntTotal>");
            var recepcion = (TalsaTo.SII.Model.RespuestaDTE.RespuestaDTEResultadoRecepcionEnvio)(await Responder(xml)).Resultado.Items[0];
            Assert.Equal(TalsaTo.SII.Model.RespuestaDTE.RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv.Item2, recepcion.EstadoRecepEnv);
            Assert.Equal("Envío Rechazado - Error de Firma", recepcion.RecepEnvGlosa);
            Assert.Equal(TalsaTo.SII.Model.RespuestaDTE.RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item1, recepcion.RecepcionDTE.Single().EstadoRecepDTE);
        }
        [Fact]
        public async Task SetBoletasConsumoFoliosOfTheDaysBoletas()
        {
            Actor();
            var w = Wrapper(Emisor, "WCFBoleta");
            // Taken modulo 1000000, so consecutive folios fit in the boleta's key and path. This
            // value wraps every 1000 seconds.
            int folio = int.Parse(Folio()) % 1000000;
            // Two receipts are issued today and one yesterday. The report for today should count
            // only the first two.
            foreach (var b in new[] { Tuple.Create(folio, DateTime.Today), Tuple.Create(folio + 1, DateTime.Today), Tuple.Create(folio + 2, DateTime.Today.AddDays(-1)) })
            {
                string blob = b.Item2.ToString("yyyy/M/d") + "/39/" + b.Item1 + "/Boleta.xml";
                await w.UploadBlob(blob, "<BOLETADefType version=\"1.0\" xmlns=\"" + Sii + "\"><Documento ID=\"B" + b.Item1 + "\"><Encabezado><IdDoc><TipoDTE>39</TipoDTE><Folio>" + b.Item1
                    + "</Folio><FchEmis>" + b.Item2.ToString("yyyy-MM-dd") + "</FchEmis><IndServicio>3</IndServicio></IdDoc><Emisor><RUTEmisor>" + Emisor + "</RUTEmisor><RznSocEmisor>Emisora Ltda</RznSocEmisor>"
                    + "<GiroEmisor>Ventas</GiroEmisor></Emisor><Receptor><RUTRecep>66666666-6</RUTRecep></Receptor><Totales><MntTotal>1190</MntTotal></Totales></Encabezado>"
                    + "<Detalle><NroLinDet>1</NroLinDet><NmbItem>Pan</NmbItem><QtyItem>1</QtyItem><PrcItem>1190</PrcItem><MontoItem>1190</MontoItem></Detalle></Documento></BOLETADefType>", Emisor, "text/xml");
                // The row key is "39F" followed by the folio, and the blob path is stored with the
                // emitter's container as prefix.
                Esperar("WCFBoleta", () => (w.GetEntitiesOfWCFBoleta_by_FechaEmision(Emisor, "Folio", "39F" + b.Item1, null, "WCFBoleta") ?? new List<TalsaTo.Model.Table_WCFBoletaModel>()).Count > 0,
                    () => w.UploadTable(new TalsaTo.Model.Table_WCFBoletaModel(StaticConfig.TipoTx.BE, Guid.NewGuid().ToString(), Emisor, "39F" + b.Item1, "1", Emisor + "/" + blob, b.Item2, 1190, b.Item1) { TipoTx = "Boleta" }, "WCFBoleta"));
            }
            string rcof = await SetBoletas.ObtenerBoletasPorFecha(Emisor, DateTime.Today, DateTime.Today, null, true);
            var resumen = DTETools.ConvertToConsumoFolios(rcof).DocumentoConsumoFolios[0].Resumen.Single(r => r.TipoDocumento == "39");
            // Two receipts of 1190 each give a total of 2380. The range used runs from folio to
            // folio + 1, and yesterday's receipt falls outside it.
            Assert.Equal("2", resumen.FoliosEmitidos);
            Assert.Equal("2380", resumen.MntTotal);
            Assert.Equal(folio.ToString(), resumen.RangoUtilizados.Single().Inicial);
            Assert.Equal((folio + 1).ToString(), resumen.RangoUtilizados.Single().Final);
            Assert.Equal(19m, resumen.TasaIVA);
            string salida;
            // The report has to pass schema validation, with any errors in salida shown, and its
            // signature has to verify with the emitter's certificate.
            Assert.True(DTETools.IsValidConsumoFolios(rcof, false, out salida), salida);
            Assert.True(Tools.VerificaDocumentoXml(Cargar(rcof), CertEmisor), "firma del RCOF");
        }
        // The credit notes' summary carries their own amounts (net line prices), not the receipts'.
        [Fact]
        public async Task SetBoletasConsumoFoliosSumsTheCreditNotes()
        {
            Actor();
            var boleta = DTETools.ConvertToBoleta("<BOLETADefType version=\"1.0\" xmlns=\"" + Sii + "\"><Documento ID=\"B7\"><Encabezado><IdDoc><TipoDTE>39</TipoDTE><Folio>7</Folio></IdDoc></Encabezado>"
                + "<Detalle><NroLinDet>1</NroLinDet><NmbItem>Pan</NmbItem><QtyItem>1</QtyItem><PrcItem>2380</PrcItem><MontoItem>2380</MontoItem></Detalle></Documento></BOLETADefType>");
            // A credit note with folio 5 and one line of 1 × 1000.
            var nota = new EmisionVentasModel { FolioDoc = 5, Detalle = new List<EmisionVentasDetalleModel> { new EmisionVentasDetalleModel { Cantidad = 1, PrecioUnitario = 1000 } } };
            var rcof = await SetBoletas.GenerarConsumoFolios(Emisor, DateTime.Today, 1, new List<TalsaTo.SII.Model.EnvioBoletas.BOLETADefType> { boleta }, null, new List<EmisionVentasModel> { nota });
            var resumen = rcof.DocumentoConsumoFolios[0].Resumen.Single(r => r.TipoDocumento == "61");
            // Net 1000 plus 19% VAT of 190 gives 1190 for type 61. The receipt's 2380 stays in the
            // type-39 summary.
            Assert.Equal(new[] { "1000", "190", "1190" }, new[] { resumen.MntNeto, resumen.MntIva, resumen.MntTotal });
            Assert.Equal("2380", rcof.DocumentoConsumoFolios[0].Resumen.Single(r => r.TipoDocumento == "39").MntTotal);
        }
        [Fact]
        public async Task ResultadoDTEAndEnvioRecibosForAReceivedEnvioDTE()
        {
            string xml = EnvioFirmado(Folio()), rk = Guid.NewGuid().ToString();
            var w = await Recepcion(xml, rk, "R" + rk, "RECIBIDOS/" + rk + "/envio.xml");
            EnvioDTE envio = DTETools.ConvertToEnvioDTE(xml);

            // The document results and the goods receipts are generated and saved in this order.
            // The saves write the mail row's blob paths, which are read below.
            var resultado = await RespuestasDTE.GenerarRespuestaDocumentos(envio, Receptor, 1, "1");
            Assert.True(await RespuestasDTE.GrabarRespuestaDocumentos(resultado, envio, Receptor, rk, true));
            var recibos = await RespuestasDTE.GenerarEnvioRecibos(envio, Receptor, "Bodega Sur");
            Assert.True(await RespuestasDTE.GrabarEnvioRecibos(recibos, envio, Receptor, rk, true));

            var fila = w.GetEntitieWCFMailEmision_by_PartitionKey_Rowkey("talsato-cl", rk, StaticConfig.Tables.WCFMailEmision.ToString());
            // Both stored documents have to verify against the receiver's certificate.
            foreach (string blob in new[] { fila.PathBlobRespuestaEnvio, fila.PathBlobEnvioRecibos })
                Assert.True(Tools.VerificaDocumentoXml(Cargar(await SetBasico.LeerArchivo(blob, Receptor)), CertReceptor), "firma de " + blob);
            // The labels "T3+" and "T4+" with the row key show that each document was mailed.
            Enviado("T3+" + rk);
            Enviado("T4+" + rk);
            Assert.True(w.GetEntitieWCFRespuestaDTE_by_PartitionKey_Rowkey(Receptor, rk, "WCFRespuestaDTE").EstadoProcesoDTE);
        }
    }
}
