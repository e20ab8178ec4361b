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
        internal const string Rut = "76123456-0", Sii = "xmlns=\"http://www.sii.cl/SiiDte\"";

        // The company's certificate (self-signed, made here) kept in Azurite as SGO_DTE.getCertificado reads it.
        internal static readonly X509Certificate2 Cert = CrearCertificado();

        static X509Certificate2 CrearCertificado()
        {
            var rsa = new RSACryptoServiceProvider(1024);
            var b = new Mono.Security.X509.X509CertificateBuilder(3) { SerialNumber = new byte[] { 1 }, IssuerName = "CN=Test", SubjectName = "CN=Test", NotBefore = DateTime.Now.AddDays(-1), NotAfter = DateTime.Now.AddYears(1), SubjectPublicKey = rsa, Hash = "SHA1" };
            var p12 = new Mono.Security.X509.PKCS12 { Password = "clave" };
            p12.AddCertificate(new Mono.Security.X509.X509Certificate(b.Sign(rsa)));
            p12.AddPkcs8ShroudedKeyBag(rsa);
            byte[] pfx = p12.GetBytes();
            StaticConfig.UseStorageSetting("UseDevelopmentStorage=true");
            var wrapper = new StorageAccountWrapper.StorageAccountWrapper(StaticConfig._connStringFormat, StaticConfig._connStringFormat, "761234560", null, "WCFCert");
            wrapper.UploadBlob("cert/761234560.pfx", pfx, "761234560").Wait();
            wrapper.UploadTable(new TalsaTo.Model.Table_WCFCertModel { PartitionKey = "761234560", RowKey = "1", BlobName = "cert/761234560.pfx", Password = "clave" }, "WCFCert");
            for (int i = 0; i < 50 && wrapper.GetEntitieOfWCFCert_by_RowKey("761234560") == null; i++) System.Threading.Thread.Sleep(100);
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

        const string Encabezado = "<Encabezado><IdDoc><TipoDTE>{0}</TipoDTE><Folio>7</Folio><FchEmis>2026-12-01</FchEmis></IdDoc><Emisor><RUTEmisor>" + Rut + "</RUTEmisor>{1}</Emisor><Receptor><RUTRecep>66666666-6</RUTRecep><RznSocRecep>Cliente</RznSocRecep></Receptor><Totales><MntTotal>1190</MntTotal></Totales></Encabezado><Detalle><NroLinDet>1</NroLinDet><NmbItem>Servicio</NmbItem><MontoItem>1190</MontoItem></Detalle>";

        static DTE Dte()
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
    }
}
