/*
 * Checks the mail service end to end. An EnvioDTE goes through the hosted service over a basic
 * HTTP WCF channel, while response and receipt XML are passed straight to SendMailRespuestaEnvio
 * and SendMailEnvioRecibo. Each test then uses Wait to poll for the .eml file in a mail-drop
 * folder, picked by its X-MailEmisionRowKey header, and for the WCFMailEmision row whose flag for
 * that stage is set. NewEmisionRow seeds the row the direct senders update. The last test counts
 * drop files to show that unknown or non-XML input sends nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using MimeKit;
using TalsaTo;
using TalsaTo.Model;
using TalsaTo.WCF.Mail.Emision;
using TalsaTo.WR.Mail.Emision;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The mail service (TalsaTo.Mail): its mails land as .eml files in the Exchange stand-in's mail-drop folder and
    /// its WCFMailEmision rows in Azurite (started by .ci/services/azurite.sh).
    /// </summary>
    public class MailTests
    {
        /// <summary>
        /// SII namespace shared by every sample document below; the service receives them as plain
        /// XML strings.
        /// </summary>
        const string Sii = "http://www.sii.cl/SiiDte";
        // Where the mails sent in this process go: the stand-in's default, as the tests' config names none.
        static readonly string Drop = Path.Combine(Path.GetTempPath(), "maildrop");

        /// <summary>
        /// Points the service's storage code at development storage before any test runs.
        /// </summary>
        static MailTests() { StaticConfig.UseStorageSetting("UseDevelopmentStorage=true"); }

        /// <summary>
        /// One-line EnvioDTE of type 33 whose Documento ID and Folio both take folio: folio 120
        /// gives ID F120T33, which the hosted test expects back as attachment
        /// envio_dte_T33F120.xml. The totals are 1000 net plus 190 tax, 1190 in all, and the
        /// receiver RUT carries a leading zero.
        /// </summary>
        static string EnvioDTE(string folio)
        {
            return "<EnvioDTE xmlns=\"" + Sii + "\" version=\"1.0\"><SetDTE ID=\"SetDoc\"><Caratula version=\"1.0\">"
                + "<RutEmisor>76123456-7</RutEmisor><RutEnvia>11111111-1</RutEnvia><RutReceptor>077654321-0</RutReceptor>"
                + "<FchResol>2014-08-22</FchResol><NroResol>80</NroResol><TmstFirmaEnv>2026-12-14T09:00:00</TmstFirmaEnv>"
                + "<SubTotDTE><TpoDTE>33</TpoDTE><NroDTE>1</NroDTE></SubTotDTE></Caratula>"
                + "<DTE version=\"1.0\"><Documento ID=\"F" + folio + "T33\"><Encabezado>"
                + "<IdDoc><TipoDTE>33</TipoDTE><Folio>" + folio + "</Folio><FchEmis>2026-12-14</FchEmis></IdDoc>"
                + "<Emisor><RUTEmisor>76123456-7</RUTEmisor><RznSoc>Emisora Ltda</RznSoc><GiroEmis>Ventas</GiroEmis><Acteco>523930</Acteco></Emisor>"
                + "<Receptor><RUTRecep>077654321-0</RUTRecep><RznSocRecep>Receptora SpA</RznSocRecep></Receptor>"
                + "<Totales><MntNeto>1000</MntNeto><TasaIVA>19</TasaIVA><IVA>190</IVA><MntTotal>1190</MntTotal></Totales></Encabezado>"
                + "<Detalle><NroLinDet>1</NroLinDet><NmbItem>Tornillos</NmbItem><QtyItem>1</QtyItem><PrcItem>1000</PrcItem><MontoItem>1000</MontoItem></Detalle>"
                + "<TmstFirma>2026-12-14T09:00:00</TmstFirma></Documento></DTE></SetDTE></EnvioDTE>";
        }

        /// <summary>
        /// Response to folio 7 with EstadoDTE 2 and a glosa; the test expects the mail to call it
        /// RECHAZADO.
        /// </summary>
        const string RespuestaDTE = "<RespuestaDTE xmlns=\"" + Sii + "\" version=\"1.0\"><Resultado ID=\"R1\"><Caratula version=\"1.0\">"
            + "<RutResponde>77654321-0</RutResponde><RutRecibe>76123456-7</RutRecibe><IdRespuesta>41</IdRespuesta><NroDetalles>1</NroDetalles>"
            + "<TmstFirmaResp>2026-12-14T10:00:00</TmstFirmaResp></Caratula><ResultadoDTE><TipoDTE>33</TipoDTE><Folio>7</Folio>"
            + "<FchEmis>2026-12-14</FchEmis><RUTEmisor>76123456-7</RUTEmisor><RUTRecep>77654321-0</RUTRecep><MntTotal>1190</MntTotal>"
            + "<CodEnvio>1</CodEnvio><EstadoDTE>2</EstadoDTE><EstadoDTEGlosa>Precio errado</EstadoDTEGlosa></ResultadoDTE></Resultado></RespuestaDTE>";

        /// <summary>
        /// Receipt for folio 7 whose Recinto text the receipt mail is expected to show.
        /// </summary>
        const string EnvioRecibos = "<EnvioRecibos xmlns=\"" + Sii + "\" version=\"1.0\"><SetRecibos ID=\"S1\"><Caratula version=\"1.0\">"
            + "<RutResponde>77654321-0</RutResponde><RutRecibe>76123456-7</RutRecibe><TmstFirmaEnv>2026-12-14T10:00:00</TmstFirmaEnv></Caratula>"
            + "<Recibo version=\"1.0\"><DocumentoRecibo ID=\"D1\"><TipoDoc>33</TipoDoc><Folio>7</Folio><FchEmis>2026-12-14</FchEmis>"
            + "<RUTEmisor>76123456-7</RUTEmisor><RUTRecep>77654321-0</RUTRecep><MntTotal>1190</MntTotal><Recinto>Bodega Sur</Recinto>"
            + "<RutFirma>11111111-1</RutFirma><TmstFirmaRecibo>2026-12-14T10:00:00</TmstFirmaRecibo></DocumentoRecibo></Recibo></SetRecibos></EnvioRecibos>";

        static StorageAccountWrapper.StorageAccountWrapper Wrapper()
        {
            // The same connection string fills both of the wrapper's connection arguments; a new
            // wrapper is built on every poll.
            string cs = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            return new StorageAccountWrapper.StorageAccountWrapper(cs, cs, null, null, StaticConfig.Tables.WCFMailEmision.ToString());
        }

        /// <summary>
        /// Polls up to 100 times, 200 ms apart, about 20 s in all. Null means not yet, hence the
        /// class constraint, and running out throws with the name of what was awaited.
        /// </summary>
        static T Wait<T>(Func<T> get, string what) where T : class
        {
            for (int i = 0; i < 100; i++)
            {
                T found = get();
                if (found != null) return found;
                Thread.Sleep(200);
            }
            throw new Xunit.Sdk.XunitException("Not seen in 20 s: " + what);
        }

        static Table_WCFMailEmisionModel Row(string rowKey, Func<Table_WCFMailEmisionModel, bool> done)
        {
            return Wait(() =>
            {
                // Looks the row up by the fixed partition talsato-cl and rowKey; a row that exists
                // but fails done counts as not yet, so the wait also covers a flag set after the
                // mail is written.
                var row = Wrapper().GetEntitieWCFMailEmision_by_PartitionKey_Rowkey("talsato-cl", rowKey, StaticConfig.Tables.WCFMailEmision.ToString());
                return row != null && done(row) ? row : null;
            }, "WCFMailEmision row " + rowKey);
        }

        static MimeMessage Mail(string folder, string rowKeyTag)
        {
            // The folder may appear only with the first mail; every .eml is reloaded on each poll,
            // and a null tag takes the first mail found, which suits a folder used by one test
            // only.
            return Wait(() => Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*.eml").Select(f => MimeMessage.Load(f)).FirstOrDefault(m => m.Headers["X-MailEmisionRowKey"] == rowKeyTag || rowKeyTag == null)
                : null, "mail " + rowKeyTag + " in " + folder);
        }

        static void AssertAttachment(MimeMessage mail, string name, string xml)
        {
            // Single fails unless there is exactly one attachment; its content is decoded from the
            // transfer encoding and compared as UTF-8 text with the XML that was sent.
            MimePart part = (MimePart)mail.Attachments.Single();
            Assert.Equal(name, part.FileName);
            using (var content = new MemoryStream())
            {
                part.Content.DecodeTo(content);
                Assert.Equal(xml, Encoding.UTF8.GetString(content.ToArray()));
            }
        }

        // A row as SendMailEnvioDTE leaves it: the later stages dated 1900-01-01, not sent.
        static string NewEmisionRow()
        {
            string rowKey = Guid.NewGuid().ToString();
            DateTime notYet = new DateTime(1900, 1, 1);
            // Written before any send, so the direct senders find the row they update; the Row
            // call then waits until the row can be read back.
            Wrapper().UploadTable(new Table_WCFMailEmisionModel("talsato-cl", rowKey, "76123456-7", "77654321-0", DateTime.Now, notYet, notYet, notYet),
                StaticConfig.Tables.WCFMailEmision.ToString());
            Row(rowKey, r => true);
            return rowKey;
        }

        [Fact]
        public void UploadXmlThroughTheHostedServiceMailsTheEnvioDTEAndLogsIt()
        {
            string work = Path.Combine(Path.GetTempPath(), "mailhost-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(work);
            // Runs the service host under mono in its own empty working folder, so the mail-drop
            // folder beneath it holds only this test's mail and Mail can take the first one with a
            // null tag.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TalsaTo.Mail.Host.exe") + "\"")
            { WorkingDirectory = work, UseShellExecute = false, RedirectStandardOutput = true };
            using (Process host = Process.Start(start))
            {
                try
                {
                    // The host's first output line announces its address; everything after " on "
                    // is used as the endpoint.
                    string line = host.StandardOutput.ReadLine();
                    Assert.True(line != null && line.Contains(" listening on "), "host start: " + line);
                    string address = line.Substring(line.IndexOf(" on ") + 4).Trim();
                    var factory = new ChannelFactory<ISendMail>(new BasicHttpBinding(), address);
                    string xml = EnvioDTE("120");
                    factory.CreateChannel().uploadXML(new[] { xml });
                    factory.Close();

                    MimeMessage mail = Mail(Path.Combine(work, "maildrop"), null);
                    AssertAttachment(mail, "envio_dte_T33F120.xml", xml);
                    Assert.Equal("pruebas@correo.example", mail.To.Mailboxes.Single().Address);
                    // MntTotal 1190 is expected in the body as 1.190, with a dot as the thousands
                    // separator.
                    Assert.Contains("1.190", mail.HtmlBody);
                    string rowKey = mail.Headers["X-MailEmisionRowKey"];
                    // Waits for the MailEnvioDTE flag, since the row may exist before it is
                    // marked.
                    var row = Row(rowKey, r => r.MailEnvioDTE);
                    Assert.Equal("T1+" + rowKey, row.IDMailEnvioDTE);
                    Assert.Equal("76123456-7", row.IDEmpresa);
                    // The row is expected to hold the receiver RUT without the leading zero that
                    // the caratula carries.
                    Assert.Equal("77654321-0", row.IDReceptor);
                }
                finally { host.Kill(); }
            }
        }

        [Fact]
        public void SendMailRespuestaEnvioMailsTheResponseAndMarksTheRow()
        {
            string rowKey = NewEmisionRow();
            // The sender gets the EnvioDTE it answers, parsed back into the model, and the key of
            // the row it must update.
            var send = new SendMailRespuestaEnvio { EnvioDTE = Utils.ConvertToEnvioDTE(EnvioDTE("7")), RowKey = rowKey };
            send.uploadXML(new[] { RespuestaDTE }, "");

            // The shared drop folder holds mails from every test in the process, so the T3+ tag
            // with this row key picks out this one.
            MimeMessage mail = Mail(Drop, "T3+" + rowKey);
            AssertAttachment(mail, "respuesta_enviodte.xml", RespuestaDTE);
            Assert.Equal("Respuesta Envio DTE", mail.Subject);
            Assert.Contains("Receptora SpA", mail.HtmlBody);
            Assert.Contains("RECHAZADO", mail.HtmlBody);
            var row = Row(rowKey, r => r.MailRespuestaEnvio);
            Assert.Equal("T3+" + rowKey, row.IDMailRespuestaEnvio);
            // Only this stage's flag may change; the receipt flag stays as NewEmisionRow left it.
            Assert.False(row.MailEnvioRecibos);
        }

        [Fact]
        public void SendMailEnvioReciboMailsTheReceiptAndMarksTheRow()
        {
            string rowKey = NewEmisionRow();
            var send = new SendMailEnvioRecibo { EnvioDTE = Utils.ConvertToEnvioDTE(EnvioDTE("7")), RowKey = rowKey };
            send.uploadXML(new[] { EnvioRecibos }, "");

            // Tagged T4+ with the row key and matched in the shared drop folder.
            MimeMessage mail = Mail(Drop, "T4+" + rowKey);
            AssertAttachment(mail, "envio_recibos.xml", EnvioRecibos);
            Assert.Contains("Bodega Sur", mail.HtmlBody);
            var row = Row(rowKey, r => r.MailEnvioRecibos);
            Assert.Equal("T4+" + rowKey, row.IDMailEnvioRecibos);
            // The response stage stays unmarked on this row.
            Assert.False(row.MailRespuestaEnvio);
        }

        [Fact]
        public void UploadXmlOfNoKnownKindSendsNothing()
        {
            // Counts mails across the whole drop tree; a missing folder counts as zero.
            Func<int> mails = () => Directory.Exists(Drop) ? Directory.GetFiles(Drop, "*.eml", SearchOption.AllDirectories).Length : 0;
            int before = mails();
            // A valid SII document of a kind with no sender and a string that is not XML; the
            // count must be the same right after the call returns.
            new SvcSendMail().uploadXML(new[] { "<LibroGuia xmlns=\"" + Sii + "\" version=\"1.0\"/>", "no es XML" });
            Assert.Equal(before, mails());
        }
    }
}
