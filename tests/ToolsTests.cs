using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Xml;
using TalsaTo;
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.DTE;
using TalsaTo.Tools;
using Xunit;

namespace Tests
{
    public class ToolsTests
    {
        // The company of every document, one per run (the certificate is looked up by it in a shared Azurite).
        internal static readonly string Rut = new Random().Next(10000000, 99999999) + "-0", Clave = Rut.Replace("-", "");
        const string Sii = "xmlns=\"http://www.sii.cl/SiiDte\"";

        // The company's certificate (self-signed, made here) kept in Azurite as SGO_DTE.getCertificado reads it.
        internal static readonly X509Certificate2 Cert = CrearCertificado();

        // A key none of whose numbers starts with a zero byte: Mono.Security writes such a number into
        // the PFX with that zero, and Mono's import then drops the key (the certificate comes without it).
        internal static RSACryptoServiceProvider Llave()
        {
            var rsa = new RSACryptoServiceProvider(1024);
            var p = rsa.ExportParameters(true);
            return new[] { p.D, p.DP, p.DQ, p.InverseQ }.Any(v => v[0] == 0) ? Llave() : rsa;
        }

        static X509Certificate2 CrearCertificado()
        {
            var rsa = Llave();
            var b = new Mono.Security.X509.X509CertificateBuilder(3) { SerialNumber = new byte[] { 1 }, IssuerName = "CN=Test", SubjectName = "CN=Test", NotBefore = DateTime.Now.AddDays(-1), NotAfter = DateTime.Now.AddYears(1), SubjectPublicKey = rsa, Hash = "SHA1" };
            var p12 = new Mono.Security.X509.PKCS12 { Password = "clave" };
            p12.AddCertificate(new Mono.Security.X509.X509Certificate(b.Sign(rsa)));
            p12.AddPkcs8ShroudedKeyBag(rsa);
            byte[] pfx = p12.GetBytes();
            StaticConfig.UseStorageSetting("UseDevelopmentStorage=true");
            var wrapper = new StorageAccountWrapper.StorageAccountWrapper(StaticConfig._connStringFormat, StaticConfig._connStringFormat, Clave, null, "WCFCert");
            wrapper.UploadBlob("cert/" + Clave + ".pfx", pfx, Clave).Wait();
            wrapper.UploadTable(new TalsaTo.Model.Table_WCFCertModel { PartitionKey = Clave, RowKey = "1", BlobName = "cert/" + Clave + ".pfx", Password = "clave" }, "WCFCert");
            for (int i = 0; i < 50 && wrapper.GetEntitieOfWCFCert_by_RowKey(Clave) == null; i++) System.Threading.Thread.Sleep(100);
            return new X509Certificate2(pfx, "clave", X509KeyStorageFlags.Exportable);
        }

        // A CAF for folios 1-100 of a type, built from an RSA key (RSASK: its PKCS#1 PEM).
        internal static AUTORIZACION Caf(int tipo)
        {
            var p = new RSACryptoServiceProvider(1024).ExportParameters(true);
            Func<byte[], byte[]> entero = v => Der(2, v[0] >= 0x80 ? new byte[] { 0 }.Concat(v).ToArray() : v);
            byte[] der = Der(0x30, new[] { new byte[] { 2, 1, 0 }, entero(p.Modulus), entero(p.Exponent), entero(p.D), entero(p.P), entero(p.Q), entero(p.DP), entero(p.DQ), entero(p.InverseQ) }.SelectMany(x => x).ToArray());
            string pem = "-----BEGIN RSA PRIVATE KEY-----\n" + Convert.ToBase64String(der) + "\n-----END RSA PRIVATE KEY-----";
            return DTETools.ConvertToCafAutorizacion("<AUTORIZACION><CAF version=\"1.0\"><DA><RE>" + Rut + "</RE><RS>PRUEBA</RS><TD>" + tipo + "</TD><RNG><D>1</D><H>100</H></RNG><FA>2026-01-02</FA><RSAPK><M>" + Convert.ToBase64String(p.Modulus) + "</M><E>" + Convert.ToBase64String(p.Exponent) + "</E></RSAPK><IDK>100</IDK></DA><FRMA algoritmo=\"SHA1withRSA\">AAAA</FRMA></CAF><RSASK>" + pem + "</RSASK><RSAPUBK>-</RSAPUBK></AUTORIZACION>");
        }

        static byte[] Der(byte tag, byte[] v)
        {
            byte[] largo = v.Length < 128 ? new[] { (byte)v.Length } : v.Length < 256 ? new byte[] { 0x81, (byte)v.Length } : new byte[] { 0x82, (byte)(v.Length >> 8), (byte)v.Length };
            return new[] { tag }.Concat(largo).Concat(v).ToArray();
        }

        static readonly string Encabezado = "<Encabezado><IdDoc><TipoDTE>{0}</TipoDTE><Folio>7</Folio><FchEmis>2026-12-01</FchEmis></IdDoc><Emisor><RUTEmisor>" + Rut + "</RUTEmisor>{1}</Emisor><Receptor><RUTRecep>66666666-6</RUTRecep><RznSocRecep>Cliente</RznSocRecep></Receptor><Totales><MntTotal>1190</MntTotal></Totales></Encabezado><Detalle><NroLinDet>1</NroLinDet><NmbItem>Servicio</NmbItem><MontoItem>1190</MontoItem></Detalle>";

        internal static DTE Dte()
        {
            string resultado;
            return DTETools.ConvertToDTE("<DTE version=\"1.0\" " + Sii + "><Documento ID=\"T33F7\">" + string.Format(Encabezado, 33, "<RznSoc>Emisor</RznSoc><GiroEmis>Giro</GiroEmis><Acteco>1</Acteco><DirOrigen>Calle</DirOrigen><CmnaOrigen>Comuna</CmnaOrigen>") + "</Documento></DTE>", out resultado);
        }

        [Theory]
        [InlineData("<LibroCompraVenta><EnvioLibro/></LibroCompraVenta>", StaticConfig.JobType.EnvioLibro)]
        [InlineData("<lanmeVex_RCOF/>", StaticConfig.JobType.lanmeVexRCOF)]
        [InlineData("<ConsumoFolios/>", StaticConfig.JobType.ConsumoFolios)]
        [InlineData("<BOLETADefType><Documento/></BOLETADefType>", StaticConfig.JobType.Boleta)]
        [InlineData("<lanmeVex_Documento><Documento/></lanmeVex_Documento>", StaticConfig.JobType.LanmeVexDoc)]
        [InlineData("<DTE><Exportaciones/></DTE>", StaticConfig.JobType.Exportaciones)]
        [InlineData("<AUTORIZACION><CAF/></AUTORIZACION>", StaticConfig.JobType.CAF)]
        [InlineData("<EnvioDTE><SetDTE><DTE><Documento/></DTE></SetDTE></EnvioDTE>", StaticConfig.JobType.EnvioDTE)]
        [InlineData("<DTE xmlns=\"http://www.sii.cl/SiiDte\"><Documento/></DTE>", StaticConfig.JobType.DTE)]
        [InlineData("<Documento ID=\"x\"><Encabezado/></Documento>", StaticConfig.JobType.DTE)]
        [InlineData("<Otro/>", StaticConfig.JobType.Unknow)]
        [InlineData("no es xml", StaticConfig.JobType.Unknow)]
        public void VerificaXmlClasificaCadaDocumento(string xml, StaticConfig.JobType tipo)
        {
            Assert.Equal(tipo, DTETools.verificaXML(xml));
        }

        // The bare Documento intake file, as DTETools writes it, against its two schemas (Properties.Resources).
        [Fact]
        public void IsValidDocumentoConLosEsquemasDelArchivoDeEntrada()
        {
            string salida, documento = DTETools.ConvertToString(Dte().Documento, false, true);
            Assert.True(DTETools.IsValidDocumento(documento, false, out salida), salida);
            Assert.False(DTETools.IsValidDocumento(documento.Replace("<RUTEmisor>" + Rut, "<RUTEmisor>76123456"), false, out salida));
        }

        [Fact]
        public void TimbreDDSeVerificaConElCafYNoSiCambia()
        {
            var caf = Caf(33);
            var dte = Tools.setTimbreDTE(Dte(), caf);
            Assert.True(DTETools.Valida_TimbreDD(dte.Documento.TED, caf.RSASK));
            Assert.True(DTETools.VerificarTEDDDPublicKey(dte.Documento));
            dte.Documento.TED.DD.MNT = 1;
            Assert.False(DTETools.Valida_TimbreDD(dte.Documento.TED, caf.RSASK));
        }

        [Fact]
        public async Task FirmarYValidarDTE()
        {
            var caf = Caf(33);
            var dte = DTETools.Firmar(Tools.setTimbreDTE(Dte(), caf), Cert, caf);
            Assert.NotNull(dte.Signature);
            Assert.True(await DTETools.Valida(dte));
            dte.Documento.Encabezado.Totales.MntTotal = "1";
            Assert.False(await DTETools.Valida(dte));
        }

        // IsValidDTE: a signed DTE passes only when the schema holds too (no GiroEmis: false, with the schema's message).
        [Fact]
        public void IsValidDTEPideEsquemaYFirma()
        {
            var caf = Caf(33);
            var dte = Dte();
            string salida, ruta = System.IO.Path.GetTempFileName();
            DTETools.Serializar(DTETools.Firmar(Tools.setTimbreDTE(dte, caf), Cert, caf), ruta);
            Assert.True(DTETools.IsValidDTE(ruta, out salida), salida);
            dte.Documento.Encabezado.Emisor.GiroEmis = null;
            DTETools.Serializar(DTETools.Firmar(Tools.setTimbreDTE(dte, caf), Cert, caf), ruta);
            Assert.False(DTETools.IsValidDTE(ruta, out salida));
            Assert.Contains("GiroEmis", salida);
        }

        // The stamped and signed DTE in a signed EnvioDTE: Valida and the SII's schemas (IsValidEnvioDTE) accept it.
        [Fact]
        public async Task EnvioDTEConUnDTEFirmadoEsValido()
        {
            var caf = Caf(33);
            var envio = DTETools.ConvertToEnvioDTE("<EnvioDTE version=\"1.0\" " + Sii + "><SetDTE ID=\"SetDoc\"><Caratula version=\"1.0\"><RutEmisor>" + Rut + "</RutEmisor><RutEnvia>11111111-1</RutEnvia><RutReceptor>60803000-K</RutReceptor><FchResol>2026-01-01</FchResol><NroResol>0</NroResol><TmstFirmaEnv>2026-12-01T10:00:00</TmstFirmaEnv><SubTotDTE><TpoDTE>33</TpoDTE><NroDTE>1</NroDTE></SubTotDTE></Caratula></SetDTE></EnvioDTE>");
            envio.SetDTE.DTE.Add(DTETools.Firmar(Tools.setTimbreDTE(Dte(), caf), Cert, caf));
            var xml = new XmlDocument { PreserveWhitespace = true };
            xml.LoadXml(DTETools.ConvertToString(envio, false, true));
            Tools.firmarDocumentoXml(ref xml, Cert, "#SetDoc");
            envio = DTETools.ConvertToEnvioDTE(xml.InnerXml);
            Assert.True(await DTETools.Valida(envio));
            string salida, texto = DTETools.ConvertToString(envio, false, true);
            Assert.True(DTETools.IsValidEnvioDTE(texto, false, out salida), salida);
            Assert.False(DTETools.IsValidEnvioDTE(texto.Replace("<RutEnvia>11111111-1", "<RutEnvia>1"), false, out salida));
            string ruta = System.IO.Path.GetTempFileName();
            DTETools.Serializar(envio, ruta);
            Assert.True(DTETools.IsValidEnvioDTE(ruta, out salida), salida);
        }

        [Fact]
        public async Task FirmarYValidarEnvioBoleta()
        {
            var caf = Caf(39);
            var boleta = Tools.setTimbreBoleta(DTETools.ConvertToBoleta("<BOLETADefType version=\"1.0\" " + Sii + "><Documento ID=\"B7\">" + string.Format(Encabezado, 39, "<RznSocEmisor>Emisor</RznSocEmisor><GiroEmisor>Giro</GiroEmisor>").Replace("</FchEmis>", "</FchEmis><IndServicio>3</IndServicio>") + "</Documento></BOLETADefType>"), caf);
            boleta = DTETools.Firmar(boleta, Cert, caf);
            Assert.True(DTETools.Valida(boleta, Cert, caf));
            var envio = DTETools.ConvertToEnvioBoletas("<EnvioBOLETA version=\"1.0\" " + Sii + "><SetDTE ID=\"SetDoc\"><Caratula version=\"1.0\"><RutEmisor>" + Rut + "</RutEmisor><RutEnvia>11111111-1</RutEnvia><RutReceptor>60803000-K</RutReceptor><FchResol>2026-01-01</FchResol><NroResol>0</NroResol><TmstFirmaEnv>2026-12-01T10:00:00</TmstFirmaEnv><SubTotDTE><TpoDTE>39</TpoDTE><NroDTE>1</NroDTE></SubTotDTE></Caratula></SetDTE></EnvioBOLETA>");
            envio.SetDTE.DTE = new[] { boleta };
            var xml = new XmlDocument { PreserveWhitespace = true };
            xml.LoadXml(DTETools.ConvertToString(envio, false, true));
            Tools.firmarDocumentoXml(ref xml, Cert, "#SetDoc");
            envio = DTETools.ConvertToEnvioBoletas(xml.InnerXml);
            Assert.True(await DTETools.Valida(envio));
            envio.SetDTE.Caratula.NroResol = "80";
            Assert.False(await DTETools.Valida(envio));
        }

        // ConsumoFolios: Firmar, Valida, and the schema check of the signed text (IsValidConsumoFolios).
        [Fact]
        public async Task FirmarYValidarConsumoFolios()
        {
            var cf = await DTETools.Firmar(DTETools.ConvertToConsumoFolios("<ConsumoFolios version=\"1.0\" " + Sii + "><DocumentoConsumoFolios ID=\"CF1\"><Caratula version=\"1.0\"><RutEmisor>" + Rut + "</RutEmisor><RutEnvia>11111111-1</RutEnvia><FchResol>2026-01-01</FchResol><NroResol>0</NroResol><FchInicio>2026-12-01</FchInicio><FchFinal>2026-12-01</FchFinal><SecEnvio>1</SecEnvio><TmstFirmaEnv>2026-12-01T10:00:00</TmstFirmaEnv></Caratula><Resumen><TipoDocumento>39</TipoDocumento><MntTotal>1190</MntTotal><FoliosEmitidos>1</FoliosEmitidos><FoliosAnulados>0</FoliosAnulados><FoliosUtilizados>1</FoliosUtilizados><RangoUtilizados><Inicial>7</Inicial><Final>7</Final></RangoUtilizados></Resumen></DocumentoConsumoFolios></ConsumoFolios>"), Cert);
            Assert.True(await DTETools.Valida(cf));
            string salida, texto = DTETools.ConvertToString(cf, false, true);
            Assert.True(DTETools.IsValidConsumoFolios(texto, false, out salida), salida);
            Assert.False(DTETools.IsValidConsumoFolios(texto.Replace("<RutEnvia>11111111-1", "<RutEnvia>11111111"), false, out salida));
            cf.DocumentoConsumoFolios[0].Resumen[0].MntTotal = "1";
            Assert.False(await DTETools.Valida(cf));
        }

        [Fact]
        public async Task FirmarYValidarRespuestaDTE()
        {
            var respuesta = await DTETools.Firmar(DTETools.ConvertToRespuestaDTE("<RespuestaDTE version=\"1.0\" " + Sii + "><Resultado ID=\"R1\"><Caratula version=\"1.0\"><RutResponde>" + Rut + "</RutResponde><RutRecibe>66666666-6</RutRecibe><IdRespuesta>1</IdRespuesta><NroDetalles>1</NroDetalles><TmstFirmaResp>2026-12-01T10:00:00</TmstFirmaResp></Caratula><ResultadoDTE><TipoDTE>33</TipoDTE><Folio>7</Folio><FchEmis>2026-12-01</FchEmis><RUTEmisor>66666666-6</RUTEmisor><RUTRecep>" + Rut + "</RUTRecep><MntTotal>1190</MntTotal><CodEnvio>1</CodEnvio><EstadoDTE>0</EstadoDTE><EstadoDTEGlosa>DTE Aceptado OK</EstadoDTEGlosa></ResultadoDTE></Resultado></RespuestaDTE>"), Cert);
            Assert.True(await DTETools.Valida(respuesta));
            respuesta.Resultado.Caratula.IdRespuesta = "2";
            Assert.False(await DTETools.Valida(respuesta));
        }

        // Each Recibo is signed as well as the set: both signatures must survive the round trip.
        [Fact]
        public async Task FirmarEnvioRecibosFirmaCadaReciboYElSet()
        {
            var envio = await DTETools.Firmar(DTETools.ConvertToEnvioRecibos("<EnvioRecibos version=\"1.0\" " + Sii + "><SetRecibos ID=\"SR1\"><Caratula version=\"1.0\"><RutResponde>" + Rut + "</RutResponde><RutRecibe>66666666-6</RutRecibe><TmstFirmaEnv>2026-12-01T10:00:00</TmstFirmaEnv></Caratula><Recibo version=\"1.0\"><DocumentoRecibo ID=\"RC1\"><TipoDoc>33</TipoDoc><Folio>7</Folio><FchEmis>2026-12-01</FchEmis><RUTEmisor>66666666-6</RUTEmisor><RUTRecep>" + Rut + "</RUTRecep><MntTotal>1190</MntTotal><Recinto>Bodega</Recinto><RutFirma>11111111-1</RutFirma><Declaracion>-</Declaracion><TmstFirmaRecibo>2026-12-01T10:00:00</TmstFirmaRecibo></DocumentoRecibo></Recibo></SetRecibos></EnvioRecibos>"), Cert);
            var xml = new XmlDocument { PreserveWhitespace = true };
            xml.LoadXml(DTETools.ConvertToString(envio, false, true));
            Assert.True(await DTETools.Valida(envio));
            Assert.True(Tools.VerificaElementoXml(xml, Cert, "Recibo") && Tools.VerificaElementoXml(xml, Cert, "EnvioRecibos"));
        }

        [Fact]
        public async Task IECVyLBEFirmanUnLibroQueSeVerifica()
        {
            string caratula = "<RutEmisorLibro>" + Rut + "</RutEmisorLibro><RutEnvia>11111111-1</RutEnvia><PeriodoTributario>2026-12</PeriodoTributario><FchResol>2026-01-01</FchResol><NroResol>0</NroResol>";
            var libro = IECVTools.ConvertToLibroCompraVenta("<LibroCompraVenta version=\"1.0\" " + Sii + "><EnvioLibro ID=\"EnvioLibroID\"><Caratula>" + caratula + "<TipoOperacion>VENTA</TipoOperacion><TipoLibro>MENSUAL</TipoLibro><TipoEnvio>TOTAL</TipoEnvio></Caratula><ResumenPeriodo><TotalesPeriodo><TpoDoc>33</TpoDoc><TotDoc>1</TotDoc><TotMntExe>0</TotMntExe><TotMntNeto>1000</TotMntNeto><TotMntIVA>190</TotMntIVA><TotMntTotal>1190</TotMntTotal></TotalesPeriodo></ResumenPeriodo><Detalle><TpoDoc>33</TpoDoc><NroDoc>7</NroDoc></Detalle><TmstFirma>2026-12-01T10:00:00</TmstFirma></EnvioLibro></LibroCompraVenta>");
            var iecv = await IECVTools.Firmar(libro, Cert);
            Assert.NotNull(iecv.Signature);
            Assert.True(await IECVTools.Valida(iecv));
            // The bare EnvioLibro is signed as its LibroCompraVenta; the file passes the schemas and the signature check.
            string salida, ruta = System.IO.Path.GetTempFileName(), texto = IECVTools.ConvertToString(await IECVTools.Firmar(libro.EnvioLibro, Cert), false, true);
            System.IO.File.WriteAllText(ruta, texto);
            Assert.True(IECVTools.IsValidLibroCompraVenta(ruta, out salida), salida);
            System.IO.File.WriteAllText(ruta, texto.Replace("<NroDoc>7</NroDoc>", ""));
            Assert.False(IECVTools.IsValidLibroCompraVenta(ruta, out salida));
            Assert.Contains("NroDoc", salida);
            // The book's file names its Latin-1 encoding, so a reader keeps its accents.
            libro.EnvioLibro.Detalle[0].RznSoc = "Comercial Ñuñoa";
            IECVTools.Serializar(libro.EnvioLibro, ruta);
            var leido = new System.Xml.XmlDocument();
            leido.Load(ruta);
            Assert.Contains("Comercial Ñuñoa", leido.InnerXml);
            var lbe = await LBETools.Firmar(DTETools.ConvertToLibroBoletas("<LibroBoleta version=\"1.0\" " + Sii + "><EnvioLibro ID=\"EnvioLibro\"><Caratula>" + caratula + "<TipoLibro>ESPECIAL</TipoLibro><TipoEnvio>TOTAL</TipoEnvio><FolioNotificacion>1</FolioNotificacion></Caratula><TmstFirma>2026-12-01T10:00:00</TmstFirma></EnvioLibro></LibroBoleta>"), Cert);
            Assert.NotNull(lbe.Signature);
            Assert.True(await DTETools.Valida(lbe));
        }
    }
}
