/*
 * End-to-end tests of FileMonitor. Each run builds a fresh temporary working folder holding the
 * certificate, its encrypted password file and the type 33, 39 and 110 CAFs, writes one XML into a
 * watched folder, and runs Iniciar then Detener. The test then checks the result in Timbrados, in
 * Error, or in the watched folder itself. Doc builds the document text, Procesar sets up and runs
 * the monitor, Timbrado reads the filed output, and Firmado checks its signature and stamp.
 * Settings.Default is shared process state, so Procesar overwrites the values it needs before each
 * run.
 */
using System;
using System.IO;
using System.Text;
using FenlaNix;
using FenlaNix.Controller;
using FenlaNix.Properties;
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.DTE;
using TalsaTo.Tools;
using Xunit;

// FenlaNix.Properties.Settings.Default is one per process: the tests that set it run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // FenlaNix's folder monitor as frmPrincipal wires it (FileMonitor on Settings.Default.RutaTrabajo,
    // its events subscribed, Iniciar, Detener), signing offline with the certificate and the CAFs the
    // offline download leaves in the working folder. Iniciar processes what already waits in the
    // watched folders. Certificate and CAFs: ToolsTests'.
    public class FileMonitorTests
    {
        /// <summary>
        /// The leading space lets it be pasted straight after a root element name, as in
        /// "&lt;BOLETADefType" + Sii + "&gt;".
        /// </summary>
        const string Sii = " xmlns=\"http://www.sii.cl/SiiDte\"";
        /// <summary>
        /// Inputs are written and outputs read with this one encoding, so Assert.Equal can compare
        /// the filed text with the original string.
        /// </summary>
        static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");
        /// <summary>
        /// Procesar writes each of these into Config/CAF/T{type} of every working folder, so any
        /// test can sign types 33, 39 or 110.
        /// </summary>
        static readonly AUTORIZACION Caf33 = ToolsTests.Caf(33), Caf39 = ToolsTests.Caf(39), Caf110 = ToolsTests.Caf(110);

        // The document's content (Encabezado and Detalle), under the root the input kind names.
        static string Doc(string raiz, int tipo, int folio, string rut = null)
        {
            // raiz is a format string whose {0} receives the Encabezado and Detalle. Only type 39
            // gets IndServicio 3. rut replaces the issuer, which DocumentoRechazadoVaAError uses
            // with "761234560" to get a document that does not validate. MntTotal and MontoItem
            // are both 1190.
            return string.Format(raiz, "<Encabezado><IdDoc><TipoDTE>" + tipo + "</TipoDTE><Folio>" + folio + "</Folio><FchEmis>2026-12-01</FchEmis>" + (tipo == 39 ? "<IndServicio>3</IndServicio>" : "") + "</IdDoc><Emisor><RUTEmisor>" + (rut ?? ToolsTests.Rut) +
                "</RUTEmisor><RznSoc>Emisor</RznSoc></Emisor><Receptor><RUTRecep>66666666-6</RUTRecep><RznSocRecep>Cliente</RznSocRecep></Receptor><Totales><MntTotal>1190</MntTotal></Totales></Encabezado>" +
                "<Detalle><NroLinDet>1</NroLinDet><NmbItem>Servicio</NmbItem><MontoItem>1190</MontoItem></Detalle>");
        }

        // Leaves the file in a watched folder of a new working folder and runs the monitor (or drops it once
        // the monitor runs); returns the working folder. An "anterior" file waits in Emitidos, read before Boletas;
        // a "previo" one in the same folder, written before it.
        static string Procesar(string carpeta, string nombre, string xml, bool firmaOnline = false, bool vigilando = false, string anterior = null, string previo = null)
        {
            // A new GUID-named folder per call keeps runs from seeing each other's files.
            string dir = Path.Combine(Path.GetTempPath(), "fenlanix-monitor-" + Guid.NewGuid().ToString("N"));
            string cdsig = Path.Combine(dir, "Config", "CDSIG");
            Directory.CreateDirectory(cdsig);
            // The certificate is exported as PKCS#12 under the password "clave", which CDCP below
            // is written from together with the RUT.
            File.WriteAllBytes(Path.Combine(cdsig, "CDC"), ToolsTests.Cert.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Pkcs12, "clave"));
            new Encriptacion().EncryptStringToFile(Path.Combine(cdsig, "CDCP"), ToolsTests.Rut, "clave");
            foreach (var caf in new[] { Caf33, Caf39, Caf110 })
            {
                // The folder name comes from the CAF's own type, so Caf110 lands in
                // Config/CAF/T110/caf.xml.
                string t = Path.Combine(dir, "Config", "CAF", "T" + (int)caf.CAF.DA.TD);
                Directory.CreateDirectory(t);
                File.WriteAllText(Path.Combine(t, "caf.xml"), DTETools.ConvertToString(caf), Latin1);
            }
            Directory.CreateDirectory(Path.Combine(dir, carpeta));
            string archivo = Path.Combine(dir, carpeta, nombre);
            // previo goes into the same watched folder, written before the file under test.
            if (previo != null) File.WriteAllText(Path.Combine(dir, carpeta, "previo.xml"), previo, Latin1);
            // With vigilando the file is written only after Iniciar, so the folder watcher, not
            // the startup scan, has to pick it up.
            if (!vigilando) File.WriteAllText(archivo, xml, Latin1);
            // anterior waits in Emitidos, which Procesar's header says is read before Boletas.
            if (anterior != null) File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "Emitidos")).FullName, "anterior.xml"), anterior, Latin1);
            // These values must be set before the FileMonitor is constructed from RutaTrabajo.
            // SubirDteOnline is false so processing uploads nothing.
            Settings.Default.RutaTrabajo = dir;
            Settings.Default.RutEmisor = ToolsTests.Rut;
            Settings.Default.FirmaOnline = firmaOnline;
            Settings.Default.SubirDteOnline = false;

            // As FenlaNix.exe.config's connectionManagement: under Mono the storage client's unawaited calls keep their connections.
            System.Net.ServicePointManager.FindServicePoint(new Uri("http://127.0.0.1:10002")).ConnectionLimit = 100;
            var monitor = new FileMonitor(Settings.Default.RutaTrabajo);
            // Log text goes to the console, with a newline first when linea is true.
            // DocumentoTrasUnoDelPOSNoTomaSuImpresora redirects Console.Out to read it.
            monitor.WriteLogEvent += (log, linea) => Console.Write((linea ? Environment.NewLine : "") + log);
            // These handlers are attached before Iniciar, as the class header says frmPrincipal
            // wires them.
            monitor.Status_Change += estado => { };
            monitor.ProcesXML_Upload += n => { };
            monitor.ProcesXML_Pendiente += n => { };
            monitor.ProcesXML_Procesado += n => { };
            monitor.ProcesXML_Error += n => { };
            monitor.Iniciar();
            // Or dropped while the monitor runs, after a collection: its folder watcher takes it.
            GC.Collect();
            // The collection runs before the drop, so the watcher must still be alive afterwards
            // to take the file.
            GC.WaitForPendingFinalizers();
            if (vigilando) File.WriteAllText(archivo, xml, Latin1);
            // Polls every 200 ms for at most 100 rounds (20 s) until the file leaves the folder.
            // If it never leaves, Detener still runs and the assertions decide.
            for (int i = 0; vigilando && i < 100 && File.Exists(archivo); i++) System.Threading.Thread.Sleep(200);
            monitor.Detener();
            return dir;
        }

        static string Timbrado(string dir, string nombre)
        {
            // Filed output keeps the input's file name under Timbrados.
            return File.ReadAllText(Path.Combine(dir, "Timbrados", nombre), Latin1);
        }

        // The file's signature checks as written, with the certificate, and its stamp with the CAF's key.
        static void Firmado(string dir, string carpeta, string nombre, AUTORIZACION caf)
        {
            string texto = Timbrado(dir, nombre), r;
            // PreserveWhitespace keeps the text exactly as written, which the signature check
            // below depends on.
            var xml = new System.Xml.XmlDocument { PreserveWhitespace = true };
            xml.LoadXml(texto);
            Assert.True(TalsaTo.Tools.Tools.VerificaDocumentoXml(xml, ToolsTests.Cert));
            // A file from Boletas is parsed as a boleta (dte stays null). Otherwise it is a DTE
            // whose TED sits in Documento or, for exports, in Exportaciones.
            DTE dte = carpeta == "Boletas" ? null : DTETools.ConvertToDTE(texto, out r);
            Assert.True(dte == null ? DTETools.Valida_TimbreDD(DTETools.ConvertToBoleta(texto).Documento.TED, caf.RSASK) :
                dte.Documento != null ? DTETools.Valida_TimbreDD(dte.Documento.TED, caf.RSASK) : DTETools.Valida_TimbreDD(dte.Exportaciones.TED, caf.RSASK));
            // Once signed, the input must no longer wait in its watched folder.
            Assert.False(File.Exists(Path.Combine(dir, carpeta, nombre)));
        }

        [Fact]
        public void DocumentoSeTimbraYFirma()
        {
            // The issuer's resolution, which the printed documents carry, comes from its Actores row.
            var actores = Microsoft.WindowsAzure.Storage.CloudStorageAccount.DevelopmentStorageAccount.CreateCloudTableClient().GetTableReference(TalsaTo.StaticConfig.Tables.Actores.ToString());
            actores.CreateIfNotExists();
            actores.Execute(Microsoft.WindowsAzure.Storage.Table.TableOperation.InsertOrReplace(new TalsaTo.Model.Table_ActoresModel { PartitionKey = "talsato-cl", RowKey = ToolsTests.Rut, IDEmpresa = ToolsTests.Rut, FechaResolucion = "2020-01-01", NumeroResolucion = 80, NombreSucursalSII = "Centro" }));
            // This is the one test that drops the file while the monitor runs.
            string dir = Procesar("Emitidos", "f33.xml", Doc("<Documento ID=\"T33F7\">{0}</Documento>", 33, 7), vigilando: true);
            Firmado(dir, "Emitidos", "f33.xml", Caf33);
            Assert.Equal("80", Settings.Default.NroResolucion);
        }

        [Fact]
        public void ExportacionSeTimbraYFirma()
        {
            string dir = Procesar("Emitidos", "f110.xml", Doc("<Exportaciones ID=\"T110F7\">{0}</Exportaciones>", 110, 7));
            Firmado(dir, "Emitidos", "f110.xml", Caf110);
        }

        [Fact]
        public void DocumentoDelPOSSeTimbraYFirma()
        {
            // The POS form wraps the Documento in lanmeVex_Documento next to a lanmeVex block with
            // IDVenta.
            string dir = Procesar("Emitidos", "pos.xml", "<lanmeVex_Documento><lanmeVex><IDVenta>1</IDVenta></lanmeVex>" + Doc("<Documento ID=\"T33F8\">{0}</Documento>", 33, 8) + "</lanmeVex_Documento>");
            Firmado(dir, "Emitidos", "pos.xml", Caf33);
        }

        // The POS document's printer is its own: a bare factura read after it prints (Carta) on the default printer.
        [Fact]
        public void DocumentoTrasUnoDelPOSNoTomaSuImpresora()
        {
            PrintTests.Carpeta("Carta");
            var consola = Console.Out;
            var log = new StringWriter();
            // Console output is captured to read the printer lines.
            Console.SetOut(log);
            try
            {
                // The POS document with ImpresoraNombre Comandera is read first from Emitidos,
                // then the bare factura from Boletas.
                Procesar("Boletas", "f33.xml", Doc("<Documento ID=\"T33F9\">{0}</Documento>", 33, 9),
                    anterior: "<lanmeVex_Documento><lanmeVex><IDVenta>1</IDVenta><ImpresoraNombre>Comandera</ImpresoraNombre></lanmeVex>" + Doc("<Documento ID=\"T33F8\">{0}</Documento>", 33, 8) + "</lanmeVex_Documento>");
            }
            finally
            {
                Console.SetOut(consola);
                // Reload discards the values Procesar set in Settings.Default, so later tests
                // don't inherit them.
                Settings.Default.Reload();
            }
            // F8 must go to Comandera and F9 to the default printer, proving the POS printer did
            // not stick.
            Assert.Matches(@"T33F8\.pdf\s+PDF enviado a la impresora Comandera", log.ToString());
            Assert.Matches(@"T33F9\.pdf\s+PDF enviado a la impresora predeterminada", log.ToString());
        }

        [Fact]
        public void BoletaSeTimbraYFirma()
        {
            string dir = Procesar("Boletas", "b39.xml", Doc("<BOLETADefType" + Sii + "><Documento ID=\"B39F7\">{0}</Documento></BOLETADefType>", 39, 7));
            Firmado(dir, "Boletas", "b39.xml", Caf39);
        }

        [Fact]
        public void ConsumoFoliosYCierreDeVentasSeArchivanComoLlegan()
        {
            string rcof = "<ConsumoFolios" + Sii + " version=\"1.0\"><DocumentoConsumoFolios ID=\"RCOF1\"><Caratula version=\"1.0\"><RutEmisor>" + ToolsTests.Rut + "</RutEmisor><FchInicio>2026-12-01</FchInicio><FchFinal>2026-12-01</FchFinal><SecEnvio>1</SecEnvio></Caratula>" +
                "<Resumen><TipoDocumento>39</TipoDocumento><MntTotal>1190</MntTotal><FoliosEmitidos>1</FoliosEmitidos><FoliosAnulados>0</FoliosAnulados><FoliosUtilizados>1</FoliosUtilizados><RangoUtilizados><Inicial>7</Inicial><Final>7</Final></RangoUtilizados></Resumen></DocumentoConsumoFolios></ConsumoFolios>";
            string dir = Procesar("ConsumoFolios", "rcof.xml", rcof);
            // The consumption report is filed unchanged, byte for byte.
            Assert.Equal(rcof, Timbrado(dir, "rcof.xml"));
            string cierre = "<lanmeVex_RCOF><IDEmpresa>" + ToolsTests.Rut + "</IDEmpresa><FechaCierre>2026-12-01T00:00:00</FechaCierre><NroCierre>3</NroCierre></lanmeVex_RCOF>";
            dir = Procesar("ConsumoFolios", "cierre.xml", cierre);
            Assert.Equal(cierre, Timbrado(dir, "cierre.xml"));
        }

        // An issuer's signed envelope (as ToolsTests makes it) is filed with its signature.
        [Fact]
        public void EnvioDTESeArchivaFirmado()
        {
            // The envelope starts with an empty SetDTE whose ID SetDoc is the reference signed
            // below.
            var envio = DTETools.ConvertToEnvioDTE("<EnvioDTE version=\"1.0\"" + Sii + "><SetDTE ID=\"SetDoc\"><Caratula version=\"1.0\"><RutEmisor>" + ToolsTests.Rut + "</RutEmisor><RutEnvia>11111111-1</RutEnvia><RutReceptor>60803000-K</RutReceptor><FchResol>2026-01-01</FchResol><NroResol>0</NroResol><TmstFirmaEnv>2026-12-01T10:00:00</TmstFirmaEnv><SubTotDTE><TpoDTE>33</TpoDTE><NroDTE>1</NroDTE></SubTotDTE></Caratula></SetDTE></EnvioDTE>");
            // The DTE is stamped with Caf33 and signed before it is added, as an issuer's envelope
            // would carry it.
            envio.SetDTE.DTE.Add(DTETools.Firmar(TalsaTo.Tools.Tools.setTimbreDTE(ToolsTests.Dte(), Caf33), ToolsTests.Cert, Caf33));
            var xml = new System.Xml.XmlDocument { PreserveWhitespace = true };
            xml.LoadXml(DTETools.ConvertToString(envio, false, true));
            TalsaTo.Tools.Tools.firmarDocumentoXml(ref xml, ToolsTests.Cert, "#SetDoc");
            string dir = Procesar("Emitidos", "envio.xml", xml.InnerXml);
            xml.LoadXml(Timbrado(dir, "envio.xml"));
            // The outer signature over EnvioDTE must still verify after filing.
            Assert.True(TalsaTo.Tools.Tools.VerificaElementoXml(xml, ToolsTests.Cert, "EnvioDTE"));
            Assert.False(File.Exists(Path.Combine(dir, "Emitidos", "envio.xml")));
        }

        [Fact]
        public void CafQuedaEnLaCarpeta()
        {
            string caf = DTETools.ConvertToString(Caf33);
            // A CAF dropped into Emitidos is neither processed nor rejected.
            string dir = Procesar("Emitidos", "caf.xml", caf);
            Assert.True(File.Exists(Path.Combine(dir, "Emitidos", "caf.xml")));
            Assert.False(Directory.Exists(Path.Combine(dir, "Error")) && Directory.GetFiles(Path.Combine(dir, "Error"), "*.xml", SearchOption.AllDirectories).Length > 0);
        }

        [Fact]
        public void LibroDelLoteSeArchivaConFirmaOnline()
        {
            string libro = "<LibroCompraVenta" + Sii + " version=\"1.0\"><EnvioLibro ID=\"L1\"><Caratula><RutEmisorLibro>" + ToolsTests.Rut + "</RutEmisorLibro><PeriodoTributario>2026-11</PeriodoTributario><TipoOperacion>VENTA</TipoOperacion></Caratula></EnvioLibro></LibroCompraVenta>";
            // The fourth argument turns firmaOnline on, and the book is filed as received.
            string dir = Procesar("Batch", "libro.xml", libro, true);
            Assert.Equal(libro, Timbrado(dir, "libro.xml"));
        }

        // Signed here, a batch whose CAF file comes first: the boleta after it is filed.
        [Fact]
        public void LoteConCafPrimeroArchivaLaBoleta()
        {
            // previo is a CAF, so the batch folder holds the CAF before the boleta.
            string dir = Procesar("Batch", "b39.xml", Doc("<BOLETADefType" + Sii + "><Documento ID=\"B39F8\">{0}</Documento></BOLETADefType>", 39, 8), previo: DTETools.ConvertToString(Caf33));
            Assert.True(File.Exists(Path.Combine(dir, "Timbrados", "b39.xml")));
            Assert.False(File.Exists(Path.Combine(dir, "Batch", "b39.xml")));
        }

        // Rejected when read (a document that doesn't validate) or when signed (a boleta whose folio no CAF holds).
        [Theory]
        [InlineData("Emitidos", "<Documento ID=\"T33F9\">{0}</Documento>", 33, 9, "761234560")]
        [InlineData("Boletas", "<BOLETADefType" + Sii + "><Documento ID=\"B39F101\">{0}</Documento></BOLETADefType>", 39, 101, null)]
        public void DocumentoRechazadoVaAError(string carpeta, string raiz, int tipo, int folio, string rut)
        {
            string dir = Procesar(carpeta, "malo.xml", Doc(raiz, tipo, folio, rut));
            DateTime hoy = DateTime.Now;
            // Error subfolders are the unpadded date, so 2026-12-01 gives
            // Error/2026/12/1/malo.xml.
            Assert.True(File.Exists(Path.Combine(dir, "Error", hoy.Year.ToString(), hoy.Month.ToString(), hoy.Day.ToString(), "malo.xml")));
            Assert.False(File.Exists(Path.Combine(dir, carpeta, "malo.xml")));
            // Error/Log.txt names the rejected file in brackets.
            Assert.Contains("[malo.xml]", File.ReadAllText(Path.Combine(dir, "Error", "Log.txt")));
        }
    }
}
