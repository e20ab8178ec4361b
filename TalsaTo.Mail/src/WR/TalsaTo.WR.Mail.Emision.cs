using TalsaTo.SII.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;

using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;

using Microsoft.Exchange.WebServices.Data;

using StorageAccountWrapper;

using TalsaTo.SII.Model.DTE;

using System.Xml;
using System.IO;
using System.Xml.Schema;

using System.Text;
using System.Linq;


using TalsaTo.SII.Model.RecepcionDTE;
using TalsaTo.SII.Model.EnvioRecibos;
using TalsaTo.SII.Model.RespuestaDTE;
using TalsaTo.SII.Model.EstadoUp;

using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;

using System.Globalization;

using TalsaTo.Model;

namespace TalsaTo.WR
{
namespace Mail
{
namespace Emision
{
    /// <summary>
    /// Holds one EWS connection plus the per-instance document context that the send methods read.
    /// Some senders also write the emailDestino and wrapper fields, so an instance carries state
    /// from one call to the next and is not meant to be shared across threads.
    /// </summary>
    public class ExchangeController
    {
        /// <summary>
        /// Null until Connect creates it, and rebuilt by Connect when its Url is null. Every
        /// EmailMessage, folder bind and search below is bound to this instance, so the send
        /// methods depend on Start having run first.
        /// </summary>
        private ExchangeService service = null;

        //Cuenta de correo para envios
        string username = StaticConfig.MailUsername;
        /// <summary>
        /// Both credentials are read from StaticConfig once, when the instance is constructed, and
        /// are used only when Connect builds the WebCredentials.
        /// </summary>
        string password = StaticConfig.MailPassword;

        //Correo destinatario para pruebas de modo Desarrollo
        string emailDestino = "pruebas@correo.example";

        //Correo que recibe la copia de cada correo informativo emitido en algun paso del proceso Envio DTE / OFC
        string emailDestinoInfoDTE = "";

        /// <summary>
        /// Set only by the RECEPCIONDTE constructor.
        /// </summary>
        RECEPCIONDTE recepcionDTE = null;

        /// <summary>
        /// Status response whose RESP_HDR TRACKID, ESTADO and GLOSA fill the header of the EnvioDTE
        /// mail. When it is null, the null-conditional reads yield null and TextoHtml prints them
        /// as empty text.
        /// </summary>
        private RESPUESTA respuestaEstadoDTE = null;
        /// <summary>
        /// Copied into PathBlobEnvioDTE of the log row written after an EnvioDTE mail; it stays
        /// empty unless the RESPUESTA constructor set it.
        /// </summary>
        string pathBlob = "";

        /// <summary>
        /// Source of the party names (RznSoc and RznSocRecep of the first DTE) shown in the
        /// response and receipt mails.
        /// </summary>
        private EnvioDTE envioDTE = null;

        /// <summary>
        /// Correlation key shared by all sends. Several methods parse it as a Guid, so there it
        /// must be Guid text or the call ends in its catch. It is also embedded in the extended
        /// property, and it locates the WCFMailEmision row to update.
        /// </summary>
        string RowKey = "";

        //Wrapper de acceso a Azure Storage Account (Azure Tables y Azure Blobs)
        string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
        /// <summary>
        /// Both connection strings point at the same storage account, each with a different key,
        /// and every StorageAccountWrapper built in this class receives both.
        /// </summary>
        string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
        /// <summary>
        /// Reassigned by Start and by the response and receipt senders, each time scoped to the
        /// table that call works on; the helper methods use their own local wrappers instead.
        /// </summary>
        StorageAccountWrapper.StorageAccountWrapper wrapper = null;

        /// <summary>
        /// Leaves RowKey empty. The senders that always build a Guid from it then stop in their
        /// catch, while SendMailEnvioDTE generates a fresh Guid.
        /// </summary>
        public ExchangeController()
        {

        }

        /// <summary>
        /// Context for the info mails, whose subjects carry RowKey as a Guid.
        /// </summary>
        public ExchangeController(string RowKey)
        {
            this.RowKey = RowKey;
        }

        /// <summary>
        /// Stores the reception envelope and the key used by later sends.
        /// </summary>
        public ExchangeController(RECEPCIONDTE RecepcionDTE, string RowKey)
        {

            this.recepcionDTE = RecepcionDTE;
            this.RowKey = RowKey;

        }

        /// <summary>
        /// This overload sets respuestaEstadoDTE and pathBlob but leaves envioDTE null.
        /// SendMailRespuestaDTE and SendMailEnvioReciboDTE read envioDTE, so on an instance built this
        /// way they mail without the party names.
        /// </summary>
        public ExchangeController(RESPUESTA respuesta, string PathBlob, string RowKey)
        {
            this.respuestaEstadoDTE = respuesta;
            this.pathBlob = PathBlob;

            this.RowKey = RowKey;
        }

        /// <summary>
        /// Without a RowKey, SendMailEnvioDTE logs under a newly generated Guid.
        /// </summary>
        public ExchangeController(EnvioDTE envioDTE)
        {
            this.envioDTE = envioDTE;
        }

        /// <summary>
        /// Lets a later response or receipt mail show the party names of this EnvioDTE and update
        /// the row stored under RowKey.
        /// </summary>
        public ExchangeController(EnvioDTE envioDTE, string RowKey)
        {
            this.envioDTE = envioDTE;
            this.RowKey = RowKey;
        }

        /// <summary>
        /// Connects first and throws if that fails, so the recipient table is never read without a
        /// service. A storage failure while loading recipients is caught and leaves
        /// emailDestinoInfoDTE as it was, which is empty on a new instance.
        /// </summary>
        public void Start()
        {
            if (!this.Connect())
            {
                System.Diagnostics.Trace.TraceInformation("Error: No fue posible conectarse.");
                throw new Exception("No fue posible conectarse.");
            }

            //Obtiene correos de la tabla InfoCorreo
            try
            {
                // This wrapper is scoped to the InfoCorreo table and stays in the wrapper field
                // until a sender replaces it.
                wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, null, StaticConfig.Tables.InfoCorreo.ToString());

                List<Table_InfoCorreo> listInfoCorreo = wrapper.GetEntitiesOfInfoCorreo("", StaticConfig.Tables.InfoCorreo.ToString());
                foreach (Table_InfoCorreo itemInfoCorreo in listInfoCorreo)
                {
                    // Only the exact, case-sensitive Accion value MailInfoDTE counts. Because the
                    // assignment overwrites, the last matching row read decides the info
                    // recipients when several rows match.
                    if (itemInfoCorreo.Accion == "MailInfoDTE")
                    {
                        emailDestinoInfoDTE = itemInfoCorreo.Destinatarios;
                    }
                }
            }
            catch (Exception exws) { string em = exws.Message; }

            System.Diagnostics.Trace.TraceInformation("Metodo Start ejecutado");
        }

        /// <summary>
        /// Creates the service only when none exists or its Url was never set, so repeated calls
        /// reuse the first connection and its credentials. It returns false only when building the
        /// service or its URI throws. No request is sent here, so wrong credentials show up on the
        /// first send or search.
        /// </summary>
        private bool Connect()
        {
            try
            {
                if (service == null || service.Url == null)
                {
                    System.Diagnostics.Trace.TraceInformation("Conectando...");

                    //Conectar via Exchange Version Exchange2013_SP1
                    service = new ExchangeService(ExchangeVersion.Exchange2013_SP1);

                    service.Credentials = new WebCredentials(username, password);

                    // The endpoint is fixed rather than found through autodiscover.
                    service.Url = new Uri("https://outlook.office365.com/EWS/Exchange.asmx");
                }

                System.Diagnostics.Trace.TraceInformation("Conectado.");
                return true;
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                return false;
            }
        }

        #region Procesa XML
        /// <summary>
        /// Sorts each XML string into a per-type list by the root kind reported by
        /// Utils.verificaNodoRaizXML, then sends every non-empty group. EnvioDTE mails go to
        /// emailReceptor, while response and receipt mails go to the emailDestino field. Roots of
        /// unknown kind are skipped without notice.
        /// </summary>
        public void procesaXML(string[] xml, string emailReceptor)
        {
            List<string> DTE = new List<string>();
            List<string> RecepcionDTE = new List<string>();
            List<string> RespuestaDTE = new List<string>();
            List<string> EnvioRecibos = new List<string>();

            foreach (string ItemXml in xml)
            {
                // Each string is classified on its own, so one input array can produce mails of
                // several kinds.
                StaticConfig.JobType resultType = Utils.verificaNodoRaizXML(ItemXml);

                switch (resultType)
                {
                    case StaticConfig.JobType.Unknow:
                        continue;
                    case StaticConfig.JobType.EnvioDTE:
                        DTE.Add(ItemXml);
                        break;
                    case StaticConfig.JobType.RespuestaDTE:
                        RespuestaDTE.Add(ItemXml);
                        break;
                    case StaticConfig.JobType.RecepcionDTE:
                        RecepcionDTE.Add(ItemXml);
                        break;
                    case StaticConfig.JobType.EnvioRecibos:
                        EnvioRecibos.Add(ItemXml);
                        break;
                    default:
                        continue;
                }
            }

            // Groups run in a fixed order: all EnvioDTE items, then RespuestaDTE, then
            // EnvioRecibos. Each send method catches its own errors, so a failing item does not
            // stop the ones after it.
            if (DTE.Count > 0)
            {
                ProcesaEnvioDTE(DTE.ToArray(), emailReceptor);
            }
            if (RespuestaDTE.Count > 0)
            {
                ProcesaRespuestaDTE(RespuestaDTE.ToArray());
            }
            if (EnvioRecibos.Count > 0)
            {
                ProcesaEnvioRecibos(EnvioRecibos.ToArray());
            }
        }

        /// <summary>
        /// Declared async but has no await, so it runs synchronously and returns only after every
        /// mail has been attempted. A non-empty emailReceptor is used for every item, and an empty
        /// one falls back to the emailDestino field. A null emailReceptor throws on Length at the
        /// first item, and the catch ends the loop.
        /// </summary>
        private async void ProcesaEnvioDTE(string[] aContenidoXml, string emailReceptor)
        {
            try
            {
                foreach (string ItemXml in aContenidoXml)
                {
                    if (emailReceptor.Length > 0)
                        SendMailEnvioDTE(StaticConfig.JobType.EnvioDTE, ItemXml, emailReceptor);
                    else
                        SendMailEnvioDTE(StaticConfig.JobType.EnvioDTE, ItemXml, emailDestino);
                }
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
            }
        }

        /// <summary>
        /// Runs synchronously like ProcesaEnvioDTE, since there is no await; each item becomes one
        /// reception or review mail.
        /// </summary>
        private async void ProcesaRespuestaDTE(string[] aContenidoXml)
        {
            try
            {
                foreach (string ItemXml in aContenidoXml)
                {
                    // Passes the current emailDestino field. SendMailRespuestaDTE may overwrite
                    // that field in Desarrollo, so later items can see an address set by earlier
                    // ones.
                    SendMailRespuestaDTE(StaticConfig.JobType.RespuestaDTE, ItemXml, emailDestino);
                }
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
            }
        }

        /// <summary>
        /// Runs synchronously for the same reason; each EnvioRecibos XML becomes one
        /// acknowledgement mail.
        /// </summary>
        private async void ProcesaEnvioRecibos(string[] aContenidoXml)
        {
            try
            {
                foreach (string ItemXml in aContenidoXml)
                {
                    SendMailEnvioReciboDTE(StaticConfig.JobType.EnvioRecibos, ItemXml, emailDestino);
                }
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
            }
        }
        #endregion

        #region Control de Email enviados BOLETA / DTE
        /// <summary>
        /// Sends a plain-text notice whose subject carries RowKey as a Guid. A RowKey that is not
        /// Guid text throws before the message exists, and the catch ends the call with nothing
        /// sent. A recipient string with addresses separated by ';' adds one To entry per piece, so
        /// two addresses give two entries.
        /// </summary>
        public void SendMailInfoBoleta(string CuerpoMensaje, string emailDestinoInfoBoleta)
        {
            try
            {
                Guid rowkeyGuid = new Guid(RowKey);

                EmailMessage EMMessage = new EmailMessage(service);

                EMMessage.Subject = "Envio DTE - " + rowkeyGuid.ToString();
                // The implicit string-to-MessageBody conversion creates the body object; its text
                // is replaced below by the caller's message.
                EMMessage.Body = "archivo DTE";

                EMMessage.Body.BodyType = BodyType.Text;

                string MailHTMLBody = CuerpoMensaje;

                EMMessage.Body.Text = MailHTMLBody;

                if (emailDestinoInfoBoleta.Contains(";"))
                {
                    foreach (string ItemEmail in emailDestinoInfoBoleta.Split(";".ToCharArray()))
                    {
                        EMMessage.ToRecipients.Add(ItemEmail);
                    }
                }
                else
                {
                    EMMessage.ToRecipients.Add(emailDestinoInfoBoleta);
                }

                EMMessage.SendAndSaveCopy();

            }
            catch (Exception ex)
            {
                string mensajeEx = ex.Message;
            }
        }

        /// <summary>
        /// Like SendMailInfoBoleta, but the recipients come from emailDestinoInfoDTE, which only
        /// Start fills. The mail is sent only when at least one recipient was added, so on an
        /// instance whose Start found no MailInfoDTE row nothing goes out.
        /// </summary>
        public void SendMailInfoDTE(string CuerpoMensaje)
        {
            try
            {
                Guid rowkeyGuid = new Guid(RowKey);

                EmailMessage EMMessage = new EmailMessage(service);

                EMMessage.Subject = "Envio DTE - " + rowkeyGuid.ToString();
                EMMessage.Body = "archivo DTE";

                EMMessage.Body.BodyType = BodyType.Text;

                string MailHTMLBody = CuerpoMensaje;

                EMMessage.Body.Text = MailHTMLBody;

                if (emailDestinoInfoDTE.Contains(";"))
                {
                    foreach (string ItemEmail in emailDestinoInfoDTE.Split(";".ToCharArray()))
                    {
                        EMMessage.ToRecipients.Add(ItemEmail);
                    }
                }
                else
                {
                    // An empty list adds no recipient here, and the check before sending then
                    // skips the send.
                    if (emailDestinoInfoDTE.Length > 0)
                        EMMessage.ToRecipients.Add(emailDestinoInfoDTE);
                }

                if (EMMessage.ToRecipients.Count > 0)
                    EMMessage.SendAndSaveCopy();

            }
            catch (Exception ex)
            {
                string mensajeEx = ex.Message;
            }
        }

        /// <summary>
        /// Sends caller-built HTML to the info recipients under a fixed subject. It does not read
        /// RowKey, so it works on an instance without a Guid key. Unlike the plain-text variant,
        /// the address string is added without a length check.
        /// </summary>
        public void SendMailInfoHTMLBody(string CuerpoMensajeHTML)
        {
            try
            {
                EmailMessage msg = new EmailMessage(service);
                msg.Subject = "Info RCOF ";

                EmailMessage EMMessage = msg;

                // A new MessageBody is created explicitly and typed as HTML before the real
                // content is assigned.
                EMMessage.Body = new MessageBody();
                EMMessage.Body.Text = "";
                EMMessage.Body.BodyType = BodyType.HTML;

                string MailHTMLBody = CuerpoMensajeHTML;

                EMMessage.Body.Text = MailHTMLBody;

                if (emailDestinoInfoDTE.Contains(";"))
                {
                    foreach (string ItemEmail in emailDestinoInfoDTE.Split(";".ToCharArray()))
                    {
                        EMMessage.ToRecipients.Add(ItemEmail);
                    }
                }
                else
                {
                    EMMessage.ToRecipients.Add(emailDestinoInfoDTE);
                }

                EMMessage.SendAndSaveCopy();

            }
            catch (Exception ex)
            {
                string mensajeEx = ex.Message;
            }
        }

        
        public async void ReEnviarEmail(string rowKeyDocumento, string emailDestino)
        {
        }
        #endregion

        #region Correo Envio DTE a cliente que emite DTE
        /// <summary>
        /// Parses the XML as EnvioDTE only to name the attachment after the first DTE. For example,
        /// a TipoDTE whose integer value is 33 with Folio 1500 gives envio_dte_T33F1500.xml. The
        /// attached bytes are the incoming XML text encoded as UTF-8, unchanged, and the mail goes
        /// to the info recipients.
        /// </summary>
        public void SendMailInfoDTE(string CuerpoMensaje, string ContenidoXml)
        {
            try
            {
                EnvioDTE dte = Utils.ConvertToEnvioDTE(ContenidoXml);
                // Only the first DTE of the set is used; an empty set throws here and nothing is
                // sent.
                TalsaTo.SII.Model.DTE.DTE documento = dte.SetDTE.DTE[0];

                Guid rowkeyGuid = new Guid(RowKey);

                EmailMessage EMMessage = new EmailMessage(service);

                EMMessage.Subject = "Envio DTE - " + rowkeyGuid.ToString();
                EMMessage.Body = "archivo DTE";

                EMMessage.Body.BodyType = BodyType.Text;

                string MailHTMLBody = CuerpoMensaje;

                EMMessage.Body.Text = MailHTMLBody;

                //------------------------
                //ADJUNTAR ARCHIVO
                //------------------------
                string AttachmentName = "envio_dte_T" + Convert.ToInt32(documento.Documento.Encabezado.IdDoc.TipoDTE).ToString() + "F" + documento.Documento.Encabezado.IdDoc.Folio + ".xml";
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(ContenidoXml);

                if (emailDestinoInfoDTE.Contains(";"))
                {
                    foreach (string ItemEmail in emailDestinoInfoDTE.Split(";".ToCharArray()))
                    {
                        EMMessage.ToRecipients.Add(ItemEmail);
                    }
                }
                else
                {
                    EMMessage.ToRecipients.Add(emailDestinoInfoDTE);
                }

                EMMessage.Attachments.AddFileAttachment(AttachmentName, byteArray);

                EMMessage.SendAndSaveCopy();

            }
            catch (Exception ex)
            {
                string mensajeEx = ex.Message;
            }
        }

        /// <summary>
        /// Numbers the four mail kinds. Each value is written as T, the number, '+' and a key, both
        /// into the extended property and into the log IDs; for example, RespuestaEnvio with key K
        /// gives T3+K.
        /// </summary>
        public enum TipoEnvioMail
        {
            EnvioDTE = 1,
            RecepcionEnvio = 2,
            RespuestaEnvio = 3,
            EnvioRecibos = 4
        }

        /// <summary>
        /// Sends the issuing client the summary of one EnvioDTE. It reads header fields from either
        /// the regular Documento or the Exportaciones branch, renders a one-row HTML table,
        /// attaches the XML and tags the message with a Guid. It then picks the recipient from the
        /// receptor's taxpayer row, sends the mail, and writes a new WCFMailEmision row under that
        /// same Guid.
        /// </summary>
        public void SendMailEnvioDTE(StaticConfig.JobType Tipo, string ContenidoXml, string EmailDestino)
        {
            try
            {
                EnvioDTE dte = Utils.ConvertToEnvioDTE(ContenidoXml);
                EnvioDTESetDTECaratula caratula = dte.SetDTE.Caratula;
                TalsaTo.SII.Model.DTE.DTE documento = dte.SetDTE.DTE[0];

                EmailMessage EMMessage = new EmailMessage(service);

                EMMessage.Subject = "Envio DTE";
                EMMessage.Body = "archivo DTE";

                EMMessage.Body.BodyType = BodyType.HTML;

                string prSpace = "&nbsp;";

                //------------------------
                //CREAR BODY DE CORREO
                //------------------------
                string emisorNombre = "";
                string emisorRut = "";
                string receptorRut = "";
                string fechaEnvio = "";
                string aTipoDTE = "";
                string aFolio = "";
                string aFecha = "";
                string aMontoTotal = "";

                // Regular documents carry Detalle under Documento. When that is null, the export
                // branch reads Exportaciones instead. When the export detail is empty, all summary
                // strings stay empty and the mail still goes out with blank cells.
                if (documento.Documento.Detalle != null)
                {
                    emisorNombre = documento.Documento.Encabezado.Emisor.RznSoc;
                    emisorRut = documento.Documento.Encabezado.Emisor.RUTEmisor;
                    receptorRut = documento.Documento.Encabezado.Receptor.RUTRecep;
                    // A single leading zero is dropped from the receptor RUT, so 012345678-9
                    // becomes 12345678-9. The trimmed value is both the taxpayer lookup key and
                    // the logged IDReceptor. An empty RUT makes Substring throw, which ends the
                    // send in the catch.
                    if (receptorRut.Substring(0, 1).ToString() == "0") receptorRut = receptorRut.Substring(1);

                    // The T between date and time is replaced by a space before Convert.ToDateTime
                    // parses it with the current culture; only the day-month-year part is shown.
                    fechaEnvio = Convert.ToDateTime(documento.Documento.TmstFirma.Replace("T", " ")).ToString("dd-MM-yyyy");

                    aTipoDTE = Convert.ToInt32(documento.Documento.Encabezado.IdDoc.TipoDTE).ToString();
                    aFolio = documento.Documento.Encabezado.IdDoc.Folio;
                    aFecha = Convert.ToDateTime(documento.Documento.Encabezado.IdDoc.FchEmis).ToString("dd-MM-yyyy");
                    // The amount is converted to Int32 and formatted with Chilean group
                    // separators, so 1234567 prints as 1.234.567; a total beyond the Int32 range
                    // throws and aborts the mail.
                    aMontoTotal = Convert.ToInt32(documento.Documento.Encabezado.Totales.MntTotal).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
                }
                else if (documento.Documento.Detalle == null && documento.Exportaciones.Detalle.Length > 0)
                {
                    emisorNombre = documento.Exportaciones.Encabezado.Emisor.RznSoc;
                    emisorRut = documento.Exportaciones.Encabezado.Emisor.RUTEmisor;
                    receptorRut = documento.Exportaciones.Encabezado.Receptor.RUTRecep;
                    if (receptorRut.Substring(0, 1).ToString() == "0") receptorRut = receptorRut.Substring(1);

                    fechaEnvio = Convert.ToDateTime(documento.Exportaciones.TmstFirma).ToString("dd-MM-yyyy");

                    aTipoDTE = Convert.ToInt32(documento.Exportaciones.Encabezado.IdDoc.TipoDTE).ToString();
                    aFolio = documento.Exportaciones.Encabezado.IdDoc.Folio;
                    // In the export branch FchEmis is already a date value and is formatted
                    // directly, without parsing.
                    aFecha = documento.Exportaciones.Encabezado.IdDoc.FchEmis.ToString("dd-MM-yyyy");
                    aMontoTotal = Convert.ToInt32(documento.Exportaciones.Encabezado.Totales.MntTotal).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL"));
                }

                // The body is plain string concatenation. Values taken from the XML or from the
                // status response go through TextoHtml so markup characters are encoded, while the
                // formatted dates, type number and amount are inserted as they are.
                string htmlBODY = "<html><table width='100%' border='0' cellspacing='0' cellpadding='0'>";
                htmlBODY += "<tr><td colspan='2'>" + StaticConfig.DeployMode.ToString() + " · SII · Envio de DTEs</td></tr>";
                htmlBODY += "<tr><td colspan='2'><hr></td></tr>";
                htmlBODY += "<tr><td style='width:50%'><strong>Emisor</strong></td><td><strong></strong></td></tr>";
                htmlBODY += "<tr><td>" + TextoHtml(emisorNombre) + "</td><td><strong>TrackId: </strong>" + TextoHtml(respuestaEstadoDTE?.RESP_HDR?.TRACKID) + "</td></tr>";
                htmlBODY += "<tr><td>RUT " + TextoHtml(emisorRut) + "</td>";
                htmlBODY += "<td><strong> Fecha Entrega: </strong>" + fechaEnvio + "</td></tr>";
                htmlBODY += "<tr><td></td><td><strong>Estado: </strong>" + TextoHtml(respuestaEstadoDTE?.RESP_HDR?.ESTADO) + " " + TextoHtml(respuestaEstadoDTE?.RESP_HDR?.GLOSA) + "</tr>";
                htmlBODY += "<tr><td colspan='2'>Detalle</td></tr>";
                htmlBODY += "<tr><td colspan='2'></td></tr>";
                htmlBODY += "<tr><td colspan='2'><hr></td></tr>";
                htmlBODY += "<tr><td colspan='2'>";
                htmlBODY += "<table width='100%' border='0' cellspacing='0' cellpadding='0'>";
                htmlBODY += "<tr>";
                htmlBODY += "<tr style='font-weight:bold'>";
                htmlBODY += "<td> Emisor </td><td> Tipo </td><td> Folio </td><td> Fecha </td><td> Monto </td><td> Estado </td><td> Detalle </td>";
                htmlBODY += "</tr>";
                htmlBODY += "<tr>";
                htmlBODY += "<td>" + TextoHtml(emisorRut) + "</td>";
                htmlBODY += "<td>" + aTipoDTE + "</td>";
                htmlBODY += "<td>" + TextoHtml(aFolio) + "</td>";
                htmlBODY += "<td>" + aFecha + "</td>";
                htmlBODY += "<td>" + aMontoTotal + "</td>";
                // The state column is the fixed text ACEPTADO for every mail, whatever the status
                // response says.
                htmlBODY += "<td>ACEPTADO</td>";
                htmlBODY += "<td>-</td>";
                htmlBODY += "</tr>";
                htmlBODY += "</table></td><tr>";
                htmlBODY += "<tr><td colspan='2'><hr></td></tr>";
                htmlBODY += "<tr>";
                htmlBODY += "<td colspan='2'>Este correo informa el resultado del proceso de revisión y validación de Documentos Tributarios Electrónicos (DTE) entregados al Servicio de Impuestos Internos de Chile.";
                htmlBODY += "</td></tr>";
                htmlBODY += "<tr><td colspan='2'>" + prSpace + "</td></tr>";
                htmlBODY += "<tr><td colspan='2' style='text-align:center;'>Servicios de Facturación Electrónica TalsaTo</td></tr>";

                htmlBODY += "</table></html>";

                EMMessage.Body.Text = htmlBODY;

                //------------------------
                //ADJUNTAR ARCHIVO
                //------------------------
                string AttachmentName = "envio_dte_T" + aTipoDTE + "F" + aFolio + ".xml";
                // The attachment name reuses aTipoDTE and aFolio from the summary, so it becomes
                // envio_dte_TF.xml when neither branch filled them.
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(ContenidoXml);

                // Next, the message gets the MailEmisionRowKey property in the PropiedadSetId set,
                // holding RowKey as a Guid or a new Guid when RowKey is empty. The property holds
                // the bare Guid, while the logged IDMailEnvioDTE adds the T1+ prefix. The same
                // Guid becomes the log row key.
                EMMessage.Attachments.AddFileAttachment(AttachmentName, byteArray);

                //----- Seteando Propiedades Transporte de Correo -------

                Guid ConvRowKeyGuid = string.IsNullOrEmpty(RowKey) ? Guid.NewGuid() : new Guid(RowKey);

                // Create an extended property definition.
                ExtendedPropertyDefinition extPropDef = new ExtendedPropertyDefinition(PropiedadSetId,
                                                                                        "MailEmisionRowKey",
                                                                                        MapiPropertyType.String);

                // Set the string to the MailEmisionRowKey.
                // Indica que el Documento es tipo Envio y le pasa el RowKey TalsaTo
                EMMessage.SetExtendedProperty(extPropDef, ConvRowKeyGuid.ToString());

                // Looks up the receptor's taxpayer row in Contribuyentes under the fixed partition
                // key, keyed by the trimmed RUT. The result is null both when the row is absent
                // and when the lookup fails.
                Table_ContribuyentesModel entity = ObtenerContribuyente("talsato-cl",
                                                                            receptorRut,
                                                                            StaticConfig.Tables.Contribuyentes.ToString());

                // In Desarrollo (the test-mail mode), a mail for an unknown receptor is only saved as a
                // draft and nothing is logged. A known receptor gets its exchange address.
                if (StaticConfig.DeployMode == StaticConfig.ModeTypeEnum.Desarrollo)
                {
                    if (entity == null)
                    {
                        EMMessage.Save();
                        return;
                    }
                    else
                    {
                        emailDestino = entity.Mail_Intercambio;
                    }
                }

                // An unknown receptor takes the caller's address. Outside Desarrollo, a known
                // receptor keeps whatever the emailDestino field already holds. Because the field
                // is written here, the value carries into later calls on this instance.
                if (entity == null)
                    emailDestino = EmailDestino;

                EMMessage.ToRecipients.Add(emailDestino);
                // The send comes before logging. A storage failure while logging is absorbed
                // inside LogWCFMailEmision, so it does not undo or report the mail already sent.
                EMMessage.SendAndSaveCopy();

                // This fixed early date fills the three later-step dates of the new row. The
                // reception, review and receipt senders overwrite those dates on the row they find
                // by RowKey.
                DateTime dt = Convert.ToDateTime("1900-01-01");
                LogWCFMailEmision(PartitionKey: "talsato-cl", RowKey: ConvRowKeyGuid.ToString(),
                                    IDEmpresa: caratula.RutEmisor,
                                    IDReceptor: receptorRut,
                                    FechaMailEnvioDTE: DateTime.Now,
                                    FechaMailRecepcionEnvio: dt,
                                    FechaMailRespuestaEnvio: dt,
                                    FechaMailEnvioRecibos: dt,
                                    emailEnvioDTE: emailDestino, MailEnvioDTE: true,
                                    IDMailEnvioDTE: "T" + Convert.ToInt32(TipoEnvioMail.EnvioDTE).ToString() +
                                    "+" + ConvRowKeyGuid.ToString(),
                                    PathBlobEnvioDTE: pathBlob);

            }
            catch (Exception ex)
            {
                string mensajeEx = ex.Message;
            }
        }
        #endregion

        #region Correo Respuesta DTE a cliente que emite DTE
        /// <summary>
        /// Parses a RespuestaDTE and takes its kind from the first Resultado item: a RecepcionEnvio
        /// gives a reception mail (type 1), a ResultadoDTE gives a commercial-review mail (type 2),
        /// and anything else throws, so nothing is sent. Both kinds share one HTML frame with
        /// different labels and rows. The method then attaches the XML, tags the message T2+ or T3+
        /// with RowKey, sends it and marks that step on the matching WCFMailEmision row.
        /// </summary>
        public void SendMailRespuestaDTE(StaticConfig.JobType Tipo, string ContenidoXml, string EmailDestino)
        {
            try
            {
                TalsaTo.SII.Model.RespuestaDTE.RespuestaDTE RespuestaDTE = Utils.ConvertToRespuestaDTE(ContenidoXml);

                //verificar que tipo de Respuesta es
                int tipoRespuesta = 0;
                RespuestaDTEResultadoRecepcionEnvio rRecepEnvio = null;
                RespuestaDTEResultadoResultadoDTE rResultDTE = null;

                string prSpace = "&nbsp;";

                // Only envioDTE itself is null-checked; when it is set, its DTE list must hold at
                // least one entry or the whole mail is abandoned.
                string emisorNombre = envioDTE?.SetDTE.DTE[0].Documento.Encabezado.Emisor.RznSoc;
                string receptorNombre = envioDTE?.SetDTE.DTE[0].Documento.Encabezado.Receptor.RznSocRecep;

                if (RespuestaDTE.Resultado.Items[0] is RespuestaDTEResultadoRecepcionEnvio)
                {
                    rRecepEnvio = (RespuestaDTEResultadoRecepcionEnvio)RespuestaDTE.Resultado.Items[0];
                    tipoRespuesta = 1;
                }
                else if (RespuestaDTE.Resultado.Items[0] is RespuestaDTEResultadoResultadoDTE)
                {
                    rResultDTE = (RespuestaDTEResultadoResultadoDTE)RespuestaDTE.Resultado.Items[0];
                    tipoRespuesta = 2;
                }
                else
                {
                    throw new ArgumentException();
                }

                EmailMessage EMMessage = new EmailMessage(service);

                if (tipoRespuesta == 1)
                {
                    EMMessage.Subject = "Recepción Envio DTE";
                    EMMessage.Body = "archivo recepción DTE";
                }
                else
                {
                    EMMessage.Subject = "Respuesta Envio DTE";
                    EMMessage.Body = "archivo respuesta DTE";
                }

                EMMessage.Body.BodyType = BodyType.HTML;

                //------------------------
                //CREAR BODY DE CORREO
                //------------------------
                string MailHTML = "<html><table width='100%' border='0' cellspacing='0' cellpadding='0'>";
                if (tipoRespuesta == 1)
                {
                    MailHTML = MailHTML + "<tr><td colspan='2'>" + StaticConfig.DeployMode.ToString() + " · SII · Recepción de DTEs</td></tr>";
                }
                else
                {
                    MailHTML = MailHTML + "<tr><td colspan='2'>" + StaticConfig.DeployMode.ToString() + " · SII · Revisión de DTEs</td></tr>";
                }

                MailHTML = MailHTML + "<tr><td colspan='2'><hr></td></tr>";

                if (tipoRespuesta == 1)
                {
                    MailHTML = MailHTML + "<tr><td style='width:50%'><strong>Emisor</strong></td><td><strong>Receptor</strong></td></tr>";
                    MailHTML = MailHTML + "<tr><td>" + TextoHtml(emisorNombre) + "</td><td>" + TextoHtml(receptorNombre) + "</td></tr>";
                }
                else
                {
                    MailHTML = MailHTML + "<tr><td style='width:50%'><strong>Emite</strong></td><td><strong>Recibe</strong></td></tr>";
                    // In review mails the columns read Emite and Recibe and the names swap places,
                    // so the receptor of the original DTE appears as the one who emits the
                    // response.
                    MailHTML = MailHTML + "<tr><td>" + TextoHtml(receptorNombre) + "</td><td>" + TextoHtml(emisorNombre) + "</td></tr>";
                }

                if (tipoRespuesta == 1)
                {
                    MailHTML = MailHTML + "<tr><td>RUT " + TextoHtml(rRecepEnvio.RutEmisor) + "</td><td>RUT " + TextoHtml(rRecepEnvio.RutReceptor) + "</td></tr>";
                }
                else
                {
                    // The RUTs swap the same way, keeping each RUT under the matching name.
                    MailHTML = MailHTML + "<tr><td>RUT " + TextoHtml(rResultDTE.RUTRecep) + "</td><td>RUT " + TextoHtml(rResultDTE.RUTEmisor) + "</td></tr>";
                }

                MailHTML = MailHTML + "<tr><td colspan='2'><strong>Detalle</strong></td></tr>";

                MailHTML = MailHTML + "<tr><td colspan='2'></td></tr>";

                if (tipoRespuesta == 1)
                {
                    MailHTML = MailHTML + "<tr><td><strong> Código Envio: </strong>" + TextoHtml(RespuestaDTE.Resultado.Caratula.IdRespuesta) + "</td><td><strong>Estado: </strong>RECIBIDO</td></tr>";
                    // The reception date is printed with ToShortDateString, so its format follows
                    // the current culture rather than the dd-MM-yyyy used in the table.
                    MailHTML = MailHTML + "<tr><td><strong> Fecha Recepción: </strong>" + rRecepEnvio.FchRecep.ToShortDateString() + "</td><td><strong>Glosa: </strong>" + TextoHtml(rRecepEnvio.RecepEnvGlosa) + "</td></tr>";
                }
                else
                {
                    MailHTML = MailHTML + "<tr><td><strong> Código Envio: </strong>" + TextoHtml(RespuestaDTE.Resultado.Caratula.IdRespuesta) + "</td><td><strong>Estado: </strong>REVISADO</td></tr>";
                    // Review mails show the current date at send time rather than a date taken
                    // from the XML.
                    MailHTML = MailHTML + "<tr><td><strong> Fecha Emisión: </strong>" + DateTime.Now.ToShortDateString() + "</td><td><strong>Glosa: </strong>" + TextoHtml(rResultDTE.EstadoDTEGlosa) + "</td></tr>";
                }

                MailHTML = MailHTML + "<tr><td colspan='2'><hr></td></tr>";
                MailHTML = MailHTML + "<tr><td colspan='2'>";
                MailHTML = MailHTML + "<table width='100%' border='0' cellspacing='0' cellpadding='0'>";
                MailHTML = MailHTML + "<tr><tr style='font-weight:bold'>";
                MailHTML = MailHTML + "<td> Emisor </td><td> Tipo </td><td> Folio </td><td> Fecha </td><td> Monto </td><td> Estado </td><td> Detalle </td></tr>";

                if (tipoRespuesta == 1)
                {
                    // Reception mails list one row per RecepcionDTE entry of the first Resultado
                    // item only.
                    foreach (RespuestaDTEResultadoRecepcionEnvioRecepcionDTE itemRecepDTE in rRecepEnvio.RecepcionDTE)
                    {
                        MailHTML = MailHTML + "<tr>";
                        MailHTML = MailHTML + "<td>" + TextoHtml(itemRecepDTE.RUTEmisor) + "</td>";
                        // Dropping the Item prefix from the enum name leaves the code, so a name
                        // of Item33 prints 33.
                        MailHTML = MailHTML + "<td>" + itemRecepDTE.TipoDTE.ToString().Replace("Item", "") + "</td>";
                        MailHTML = MailHTML + "<td>" + TextoHtml(itemRecepDTE.Folio) + "</td>";
                        MailHTML = MailHTML + "<td>" + Convert.ToDateTime(itemRecepDTE.FchEmis).ToString("dd-MM-yyyy") + "</td>";
                        MailHTML = MailHTML + "<td style='text-align:right;padding-right:1%'>" + Convert.ToInt32(itemRecepDTE.MntTotal).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")) + "</td>";

                        // Only Item0 counts as received; every other state prints NO RECIBIDO.
                        if (itemRecepDTE.EstadoRecepDTE == RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE.Item0)
                        {
                            MailHTML = MailHTML + "<td>RECIBIDO</td>";
                            MailHTML = MailHTML + "<td>DTE Recibido</td>";
                        }
                        else
                        {
                            MailHTML = MailHTML + "<td>NO RECIBIDO</td>";
                            MailHTML = MailHTML + "<td>DTE NO Recibido</td>";
                        }
                        MailHTML = MailHTML + "</tr>";
                    }
                }
                else
                {
                    // Every Resultado item is cast to ResultadoDTE by the foreach. A list that
                    // mixes in another item type throws on the cast and aborts the send.
                    foreach (RespuestaDTEResultadoResultadoDTE itemResultDTE in RespuestaDTE.Resultado.Items)
                    {
                        MailHTML = MailHTML + "<tr>";
                        MailHTML = MailHTML + "<td>" + TextoHtml(itemResultDTE.RUTEmisor) + "</td>";
                        MailHTML = MailHTML + "<td>" + itemResultDTE.TipoDTE.ToString().Replace("Item", "") + "</td>";
                        MailHTML = MailHTML + "<td>" + TextoHtml(itemResultDTE.Folio) + "</td>";
                        MailHTML = MailHTML + "<td>" + Convert.ToDateTime(itemResultDTE.FchEmis).ToString("dd-MM-yyyy") + "</td>";
                        MailHTML = MailHTML + "<td style='text-align:right;padding-right:1%'>" + Convert.ToInt32(itemResultDTE.MntTotal).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")) + "</td>";

                        // Item0, Item1 and Item2 map to accepted, accepted with discrepancy and
                        // rejected. Any other state leaves the row without its last two cells.
                        if (itemResultDTE.EstadoDTE == RespuestaDTEResultadoResultadoDTEEstadoDTE.Item0)
                        {
                            MailHTML = MailHTML + "<td>ACEPTADO</td>";
                            MailHTML = MailHTML + "<td>DTE Aceptado OK</td>";
                        }
                        else if (itemResultDTE.EstadoDTE == RespuestaDTEResultadoResultadoDTEEstadoDTE.Item1)
                        {
                            MailHTML = MailHTML + "<td>ACEPTADO CON DISC</td>";
                            MailHTML = MailHTML + "<td>DTE Aceptado con Discrepancia</td>";
                        }
                        else if (itemResultDTE.EstadoDTE == RespuestaDTEResultadoResultadoDTEEstadoDTE.Item2)
                        {
                            MailHTML = MailHTML + "<td>RECHAZADO</td>";
                            MailHTML = MailHTML + "<td>DTE Rechazado</td>";
                        }

                        MailHTML = MailHTML + "</tr>";
                    }
                }

                MailHTML = MailHTML + "</table></td><tr>";

                MailHTML = MailHTML + "<tr><td colspan='2'><hr></td></tr>";

                MailHTML = MailHTML + "<tr>";
                if (tipoRespuesta == 1)
                {
                    MailHTML = MailHTML + "<td colspan='2'>Este correo informa la recepción de un Documento Tributario Electrónico (DTE) enviado por un emisor electrónico autorizado.";
                }
                else
                {
                    MailHTML = MailHTML + "<td colspan='2'>Este correo informa el resultado de la revisión comercial de un Documento Tributario Electrónico (DTE) enviado por intercambio a un receptor electrónico autorizado.";
                }
                MailHTML = MailHTML + "</td></tr>";

                MailHTML = MailHTML + "<tr><td colspan='2'>" + prSpace + "</td></tr>";
                MailHTML = MailHTML + "<tr><td colspan='2' style='text-align:center;'>Servicios de Facturación Electrónica TalsaTo</td></tr>";

                MailHTML = MailHTML + "</table></html>";

                EMMessage.Body.Text = MailHTML;

                //------------------------
                //ADJUNTAR ARCHIVO
                //------------------------
                string AttachmentName = "";
                // Attachment names are fixed per kind and do not include a folio or key.
                if (tipoRespuesta == 1)
                {
                    AttachmentName = "recepcion_enviodte.xml";
                }
                else
                {
                    AttachmentName = "respuesta_enviodte.xml";
                }

                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(ContenidoXml);

                // The lookup key is the RUT that receives the response. Only Desarrollo uses the result
                // to redirect the mail.
                Table_ContribuyentesModel entity = ObtenerContribuyente("talsato-cl",
                                                                            RespuestaDTE.Resultado.Caratula.RutRecibe,
                                                                            StaticConfig.Tables.Contribuyentes.ToString());
                if (StaticConfig.DeployMode == StaticConfig.ModeTypeEnum.Desarrollo)
                {
                    if (entity != null)
                    {
                        emailDestino = entity.Mail_Intercambio;
                    }
                }

                // The recipient is the emailDestino field, possibly just replaced by the
                // Desarrollo branch above.
                EMMessage.ToRecipients.Add(emailDestino);
                Console.WriteLine("Enviando RespuestaEnvio: " + emailDestino);

                Console.WriteLine(PropiedadSetId.ToString());

                //----- Seteando Propiedades Transporte de Correo -------

                // Create an extended property definition.
                ExtendedPropertyDefinition extPropDef = new ExtendedPropertyDefinition(PropiedadSetId,
                                                                                        "MailEmisionRowKey",
                                                                                        MapiPropertyType.String);

                // Set the string to the MailEmisionRowKey.
                // Indica que el Documento es tipo Recepcion Envio o Respuesta Envio y le pasa el RowKey TalsaTo
                if (tipoRespuesta == 1)
                {
                    // With RowKey K, the tag reads T2+K for a reception or T3+K for a review; the
                    // same text is stored in the row's IDMail field below.
                    EMMessage.SetExtendedProperty(extPropDef, "T" +
                                                    Convert.ToInt32(TipoEnvioMail.RecepcionEnvio).ToString() + "+" + RowKey);
                }
                else
                {
                    EMMessage.SetExtendedProperty(extPropDef, "T" +
                                                    Convert.ToInt32(TipoEnvioMail.RespuestaEnvio).ToString() + "+" + RowKey);
                }
                EMMessage.Attachments.AddFileAttachment(AttachmentName, byteArray);

                EMMessage.SendAndSaveCopy();

                // The row is looked up by the fixed partition key and RowKey, so it matches only
                // when RowKey equals the Guid text logged by SendMailEnvioDTE for the original
                // send. When no row matches, the mail still counts as sent and nothing is
                // recorded.
                wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, null, StaticConfig.Tables.WCFMailEmision.ToString());

                Table_WCFMailEmisionModel _WCFMailEmisionModel =
                        wrapper.GetEntitieWCFMailEmision_by_PartitionKey_Rowkey("talsato-cl",
                                                                                    RowKey,
                                                                                    null, 1);

                if (_WCFMailEmisionModel != null)
                {
                    if (tipoRespuesta == 1)
                    {
                        _WCFMailEmisionModel.MailRecepcionEnvio = true;
                        _WCFMailEmisionModel.IDMailRecepcionEnvio = "T" + Convert.ToInt32(TipoEnvioMail.RecepcionEnvio).ToString() + "+" + RowKey;
                        _WCFMailEmisionModel.FechaMailRecepcionEnvio = DateTime.Now;
                        _WCFMailEmisionModel.emailRecepcionEnvio = emailDestino;
                    }
                    else
                    {
                        _WCFMailEmisionModel.MailRespuestaEnvio = true;
                        _WCFMailEmisionModel.IDMailRespuestaEnvio = "T" + Convert.ToInt32(TipoEnvioMail.RespuestaEnvio).ToString() + "+" + RowKey;
                        _WCFMailEmisionModel.FechaMailRespuestaEnvio = DateTime.Now;
                        _WCFMailEmisionModel.emailRespuestaEnvio = emailDestino;
                    }

                    // Only the fields of the step just mailed are changed before the entity is
                    // written back.
                    wrapper.UpdateTable(_WCFMailEmisionModel, StaticConfig.Tables.WCFMailEmision.ToString(), 1);
                }
            }
            catch (Exception ex)
            {
                string mensajeEx = ex.Message;
            }
        }
        #endregion

        #region Correo Envio Recibos a cliente que emite DTE
        /// <summary>
        /// Builds the goods-receipt acknowledgement mail from an EnvioRecibos set. Each Recibo
        /// becomes one table row with issuer, type, folio, date, amount, signer and premises. The
        /// XML is attached as envio_recibos.xml, the message is tagged T4+RowKey and sent, and the
        /// receipt step is then marked on the WCFMailEmision row.
        /// </summary>
        public void SendMailEnvioReciboDTE(StaticConfig.JobType Tipo, string ContenidoXml, string EmailDestino)
        {
            try
            {
                EnvioRecibos EnvioRecibos = Utils.ConvertToEnvioRecibos(ContenidoXml);
                EnvioRecibosSetRecibosCaratula caratula = EnvioRecibos.SetRecibos.Caratula;

                EmailMessage EMMessage = new EmailMessage(service);

                EMMessage.Subject = "Envio Recibos DTE";
                EMMessage.Body = "archivo Envio Recibos DTE";

                EMMessage.Body.BodyType = BodyType.HTML;

                string prSpace = "&nbsp;";

                string emisorNombre = envioDTE?.SetDTE.DTE[0].Documento.Encabezado.Emisor.RznSoc;
                string receptorNombre = envioDTE?.SetDTE.DTE[0].Documento.Encabezado.Receptor.RznSocRecep;

                string MailHTML = "<html><table width='100%' border='0' cellspacing='0' cellpadding='0'>";
                MailHTML = MailHTML + "<tr><td colspan='2'>" + StaticConfig.DeployMode.ToString() + " · Intercambio · Acuse de Recibo de Mercaderías</td></tr>";


                MailHTML = MailHTML + "<tr><td colspan='2'><hr></td></tr>";

                MailHTML = MailHTML + "<tr><td style='width:50%'><strong>Emisor</strong></td><td><strong>Receptor</strong></td></tr>";
                // The names swap as in review mails: the receptor of the original DTE is shown
                // under Emisor, matching RutResponde in the next row.
                MailHTML = MailHTML + "<tr><td>" + TextoHtml(receptorNombre) + "</td><td>" + TextoHtml(emisorNombre) + "</td></tr>";

                MailHTML = MailHTML + "<tr><td>RUT " + TextoHtml(EnvioRecibos.SetRecibos.Caratula.RutResponde) + "</td><td>RUT " + TextoHtml(EnvioRecibos.SetRecibos.Caratula.RutRecibe) + "</td></tr>";
                MailHTML = MailHTML + "<tr><td colspan='2'>" + prSpace + "</td></tr>";
                MailHTML = MailHTML + "<tr><td colspan='2'>Detalle</td></tr>";

                MailHTML = MailHTML + "<tr><td colspan='2'>" + prSpace + "</td></tr>";
                // TmstFirmaEnv is already a date value and is formatted directly.
                MailHTML = MailHTML + "<tr><td><strong> Fecha Recepción: </strong>" + EnvioRecibos.SetRecibos.Caratula.TmstFirmaEnv.ToString("dd-MM-yyyy") + "</td></tr>";

                MailHTML = MailHTML + "<tr><td colspan='2'><hr></td></tr>";
                MailHTML = MailHTML + "<tr><td colspan='2'>";
                MailHTML = MailHTML + "<table width='100%' border='0' cellspacing='0' cellpadding='0'>";
                MailHTML = MailHTML + "<tr style='font-weight:bold'>";
                MailHTML = MailHTML + "<td> Emisor </td><td> Tipo </td><td> Folio </td><td> Fecha </td><td> Monto </td><td> Firmante </td><td> Recinto </td></tr>";

                foreach (ReciboDefType itemRecibo in EnvioRecibos.SetRecibos.Recibo)
                {
                    MailHTML = MailHTML + "<tr>";
                    MailHTML = MailHTML + "<td>" + TextoHtml(itemRecibo.DocumentoRecibo.RUTEmisor) + "</td>";
                    MailHTML = MailHTML + "<td>" + itemRecibo.DocumentoRecibo.TipoDoc.ToString().Replace("Item", "") + "</td>";
                    MailHTML = MailHTML + "<td>" + TextoHtml(itemRecibo.DocumentoRecibo.Folio) + "</td>";
                    MailHTML = MailHTML + "<td>" + Convert.ToDateTime(itemRecibo.DocumentoRecibo.FchEmis).ToString("dd-MM-yyyy") + "</td>";
                    MailHTML = MailHTML + "<td style='text-align:right;padding-right:1%'>" + Convert.ToInt32(itemRecibo.DocumentoRecibo.MntTotal).ToString("N0", CultureInfo.CreateSpecificCulture("es-CL")) + "</td>";
                    MailHTML = MailHTML + "<td>" + TextoHtml(itemRecibo.DocumentoRecibo.RutFirma) + "</td>";
                    MailHTML = MailHTML + "<td>" + TextoHtml(itemRecibo.DocumentoRecibo.Recinto) + "</td>";
                    MailHTML = MailHTML + "</tr>";
                }
                MailHTML = MailHTML + "</table></td><tr>";

                MailHTML = MailHTML + "<tr><td colspan='2'><hr></td></tr>";
                MailHTML = MailHTML + "<tr><td colspan='2'>Este correo informa el acuse de recibo de mercaderías enviadas a un receptor electrónico autorizado.";
                MailHTML = MailHTML + "</td></tr>";

                MailHTML = MailHTML + "<tr><td colspan='2'>" + prSpace + "</td></tr>";
                MailHTML = MailHTML + "<tr><td colspan='2' style='text-align:center;'>Servicios de Facturación Electrónica TalsaTo</td></tr>";

                MailHTML = MailHTML + "</table></html>";

                EMMessage.Body.Text = MailHTML;

                //------------------------
                //ADJUNTAR ARCHIVO
                //------------------------
                string AttachmentName = "envio_recibos.xml";
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(ContenidoXml);

                Table_ContribuyentesModel entity = ObtenerContribuyente("talsato-cl",
                                                                            caratula.RutRecibe,
                                                                            StaticConfig.Tables.Contribuyentes.ToString());
                // Only Desarrollo redirects to the taxpayer's exchange address. Otherwise the current
                // emailDestino field is used.
                if (StaticConfig.DeployMode == StaticConfig.ModeTypeEnum.Desarrollo && entity != null)
                {
                    emailDestino = entity.Mail_Intercambio;
                }

                // The recipient is the emailDestino field, which this call or an earlier one may
                // have replaced.
                EMMessage.ToRecipients.Add(emailDestino);

                EMMessage.Attachments.AddFileAttachment(AttachmentName, byteArray);

                //----- Seteando Propiedades Transporte de Correo -------

                // Create an extended property definition.
                ExtendedPropertyDefinition extPropDef = new ExtendedPropertyDefinition(PropiedadSetId,
                                                                                        "MailEmisionRowKey",
                                                                                        MapiPropertyType.String);

                // Set the string to the MailEmisionRowKey.
                // Indica que el Documento es tipo Envio Recibos y le pasa el RowKey TalsaTo
                EMMessage.SetExtendedProperty(extPropDef, "T" +
                                                Convert.ToInt32(TipoEnvioMail.EnvioRecibos).ToString() + "+" + RowKey);

                //------------------------

                EMMessage.SendAndSaveCopy();

                // Same row lookup as the response mail: the fixed partition key and RowKey, with
                // no change when the row is missing.
                wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, null, StaticConfig.Tables.WCFMailEmision.ToString());

                Table_WCFMailEmisionModel _WCFMailEmisionModel =
                        wrapper.GetEntitieWCFMailEmision_by_PartitionKey_Rowkey("talsato-cl",
                                                                                    RowKey,
                                                                                    null, 1);

                if (_WCFMailEmisionModel != null)
                {
                    _WCFMailEmisionModel.MailEnvioRecibos = true;
                    _WCFMailEmisionModel.IDMailEnvioRecibos = "T" + Convert.ToInt32(TipoEnvioMail.EnvioRecibos).ToString() + "+" + RowKey;
                    _WCFMailEmisionModel.FechaMailEnvioRecibos = DateTime.Now;
                    _WCFMailEmisionModel.emailEnvioRecibos = emailDestino;

                    wrapper.UpdateTable(_WCFMailEmisionModel, StaticConfig.Tables.WCFMailEmision.ToString(), 1);
                }
            }
            catch (Exception ex)
            {
                string mensajeEx = ex.Message;
            }
        }
        #endregion
        #region Utilidades

        /// <summary>
        /// Searches the first folder whose display name contains DTE for items whose subject or
        /// body contains the given text. Each found item that carries an XML attachment, directly
        /// or inside an attached message, is moved to the Inbox. Returns true once any item was
        /// moved; any failure ends the search and returns the value reached so far.
        /// </summary>
        public bool SearchMail(string subject)
        {
            bool found = false;
            try
            {
                // Connects on demand. Start throws when it cannot connect, and the outer catch
                // turns that into false.
                if (service == null)
                    Start();

                //Titulo
                List<SearchFilter> searchFilterCollection = new List<SearchFilter>();
                searchFilterCollection.Add(new SearchFilter.ContainsSubstring(ItemSchema.Subject, subject));

                //Cuerpo
                searchFilterCollection.Add(new SearchFilter.ContainsSubstring(ItemSchema.Body, subject));

                // Either condition is enough, so the text may appear in the subject or in the
                // body.
                SearchFilter searchFilter = new SearchFilter.SearchFilterCollection(LogicalOperator.Or, searchFilterCollection.ToArray());

                // At most 50 items, newest first, are examined; older matches are not looked at.
                ItemView view = new ItemView(50);
                view.PropertySet = new PropertySet(BasePropertySet.IdOnly, ItemSchema.Subject,
                                                                           ItemSchema.DateTimeReceived);

                // Order by DateTimeReceived to place the last added items at the first.
                view.OrderBy.Add(ItemSchema.DateTimeReceived, SortDirection.Descending);
                // Shallow traversal covers only the folder's own items, not its subfolders.
                view.Traversal = ItemTraversal.Shallow;

                FindItemsResults<Item> findResults = null;
                try
                {
                    // The folder is resolved by name on every call through getFolderID.
                    findResults = service.FindItems(getFolderID("DTE"), searchFilter, view);
                }
                catch (System.Exception ex)
                { }

                if (findResults.Items.Count == 0)
                {

                    return false;
                }

                foreach (Item itemFind in findResults.Items)
                {
                    // Load fetches the full item so its Attachments collection is filled; the
                    // search view requested only the Id, Subject and DateTimeReceived.
                    itemFind.Load();

                    foreach (Attachment attach in itemFind.Attachments)
                    {
                        // Attachments match by file-name extension only, case-insensitively
                        // through ToLower; their content is not inspected.
                        if (attach.Name.ToLower().EndsWith(".xml"))
                        {
                            itemFind.Move(WellKnownFolderName.Inbox);

                            found = true;
                            break;
                        }
                        else if (attach.ContentType == "message/rfc822")
                        {
                            // A message/rfc822 attachment is an attached mail. Loading it exposes
                            // the embedded item, whose own attachments are checked one level deep.
                            attach.Load();

                            //Tiene adjunto un correo y busca en sus adjuntos
                            //Attachments of Exchange item embedded to mail message

                            EmailMessage email = (EmailMessage)((ItemAttachment)attach).Item;

                            foreach (Attachment currentAttachment in email.Attachments)
                            {
                                // Embedded attachments can have a null Name; those are passed
                                // over.
                                if (currentAttachment.Name != null)
                                    if (currentAttachment.Name.ToLower().EndsWith(".xml"))
                                    {
                                        itemFind.Move(WellKnownFolderName.Inbox);

                                        found = true;
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return found;
        }

        /// <summary>
        /// Builds its own wrapper on the table named by containerName and fetches one row by
        /// partition and row key. The locals shadow the connection and wrapper fields, so the
        /// wrapper field is left untouched. Any storage error yields null, so a missing taxpayer
        /// and a failed lookup look the same to callers.
        /// </summary>
        public Table_ContribuyentesModel ObtenerContribuyente(string PartitionKey, string RowKey, string containerName = null)
        {
            Table_ContribuyentesModel _ContribuyentesModel = null;

            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
            StorageAccountWrapper.StorageAccountWrapper wrapper = null;
            try
            {
                wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, null, containerName);

                _ContribuyentesModel = wrapper.GetEntitieOfContribuyentes_by_PartitionKey_And_RowKey(PartitionKey, RowKey, containerName);
            }
            catch (Exception exws) { string es = exws.Message; }

            return _ContribuyentesModel;
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string, and HtmlEncode escapes markup
        /// characters, so a name such as A&amp;B prints as A&amp;amp;B in the mail.
        /// </summary>
        private static string TextoHtml(object valor)
        {
            return WebUtility.HtmlEncode(Convert.ToString(valor));
        }

        /// <summary>
        /// Returns palabra repeated Repeticiones times, so ab with 3 gives ababab. A count of 1 or
        /// less returns palabra once without entering the loop.
        /// </summary>
        public string Repetir(string palabra, int Repeticiones)
        {
            string tmp = palabra;
            for (int i = 1; i < Repeticiones; i++) tmp += new string(palabra.ToCharArray(), 0, palabra.Length);

            return tmp;
        }

        /// <summary>
        /// Accepts a redirection only when the URL equals the one fixed string exactly, using
        /// ordinal, case-sensitive Equals; every other URL is rejected.
        /// </summary>
        static bool RedirectionUrlValidationCallback(string redirectionUrl)
        {
            bool result = false;

            if (redirectionUrl.Equals("https://autodiscover-s.outlook.com/autodiscover/autodiscover.xml"))
                result = true;

            return result;
        }

        /// <summary>
        /// Looks only at the direct subfolders of the mailbox root, since FolderView traversal is
        /// shallow by default, for a display name containing FolderName. Returns the first of up to
        /// ten matches, or null when none matches.
        /// </summary>
        private FolderId getFolderID( string FolderName)
        {
            Folder folder = Folder.Bind( service, WellKnownFolderName.MsgFolderRoot);
            FolderId entryFid = null;

            FindFoldersResults findFolderResults = folder.FindFolders( new SearchFilter.ContainsSubstring( FolderSchema.DisplayName, FolderName), new FolderView( 10));

            if(findFolderResults.Count() > 0)
            {
                entryFid = findFolderResults.ToList()[0].Id; ;
            }

            return entryFid;
        }

        /// <summary>
        /// Cuts off any text after the closing tag of the first recognised root and removes every
        /// non-breaking space (character 160). The roots are checked in the order DTE,
        /// RespuestaDTE, EnvioRecibos, LibroCompraVenta, and only the first one found is handled.
        /// Text that contains none of them comes back unchanged.
        /// </summary>
        public string FormatearXml(string ContenidoXml)
        {
            //Formatea XML
            string tContenidoXml = ContenidoXml;

            // A one-character string holding a double quote, used to spell attribute values in the
            // replacement below.
            string comilla = '"'.ToString();
            string Guid = System.Guid.NewGuid().ToString();

            if (tContenidoXml.Contains("<DTE "))
            {
                // The added 6 is the length of the closing tag </DTE>, so the tag itself is kept.
                // If that tag is absent, IndexOf returns -1 and only the first 5 characters
                // remain.
                tContenidoXml = tContenidoXml.Substring(0, tContenidoXml.IndexOf("</DTE>") + 6);
                //Debido a posible espacio en blanco invalido
                tContenidoXml = tContenidoXml.Replace(((char)160).ToString(), "");
                // A bare opening DTE tag with version 1.0 and no namespace gets the SII DTE
                // namespace declaration inserted before the version; tags with other attributes or
                // spacing are left as they are.
                tContenidoXml = tContenidoXml.Replace("<DTE version=" + comilla + "1.0" + comilla + ">", "<DTE xmlns=" + comilla + "http://www.sii.cl/SiiDte" + comilla + " version=" + comilla + "1.0" + comilla + ">");
            }
            else if (tContenidoXml.Contains("<RespuestaDTE "))
            {
                // The added 15 is the length of the closing RespuestaDTE tag; the same rule sets
                // 15 for EnvioRecibos and 19 for LibroCompraVenta below.
                tContenidoXml = tContenidoXml.Substring(0, tContenidoXml.IndexOf("</RespuestaDTE>") + 15);
                tContenidoXml = tContenidoXml.Replace(((char)160).ToString(), "");
            }
            else if (tContenidoXml.Contains("<EnvioRecibos "))
            {
                tContenidoXml = tContenidoXml.Substring(0, tContenidoXml.IndexOf("</EnvioRecibos>") + 15);
                tContenidoXml = tContenidoXml.Replace(((char)160).ToString(), "");
            }
            else if (tContenidoXml.Contains("<LibroCompraVenta "))
            {
                tContenidoXml = tContenidoXml.Substring(0, tContenidoXml.IndexOf("</LibroCompraVenta>") + 19);
                tContenidoXml = tContenidoXml.Replace(((char)160).ToString(), "");
            }

            return tContenidoXml;
        }

        /// <summary>
        /// Loads the XML with namespace processing off, so elements can be selected by plain name.
        /// Returns the OuterXml of the first Documento element found anywhere in the tree.
        /// </summary>
        private string Preparar_XML(string xml)
        {
            string datos = "";
            try
            {
                // carga el xml en un documento XML                
                XmlDocument documento = new XmlDocument();
                StringReader lector = new StringReader(xml);

                // configura el lector del xml para que no incluya el namespace
                XmlTextReader reader = new XmlTextReader(lector);
                // With namespaces off, prefixed or default-namespace elements are matched by their
                // literal names in the XPath below.
                reader.Namespaces = false;
                // A null resolver means external DTDs and entities are not fetched while loading.
                reader.XmlResolver = null;

                // carga el documento sin el namespace
                documento.Load(reader);

                // obtiene el nodo inicial
                XmlNode nodo = documento.SelectSingleNode("//Documento");

                // retorna el xml resultante
                datos = nodo.OuterXml;
            }
            catch (System.Xml.XmlException ex)
            {
                // Text with several top-level elements is not well-formed XML, so it is retried
                // once inside a <TalsaTo> root. The StartsWith check stops the recursion after
                // one wrap.
                if (!xml.StartsWith("<TalsaTo>"))
                    datos = Preparar_XML("<TalsaTo>" + xml + "</TalsaTo>");
            }
            catch (Exception ex)
            {
                // Any other failure, including a text with no Documento element where nodo is
                // null, returns an empty string.
                datos = "";
            }
            return datos;
        }

        /// <summary>
        /// Inserts one new WCFMailEmision row with a flag, ID, address, date and blob path for each
        /// of the four mail steps. SendMailEnvioDTE fills the EnvioDTE step and passes placeholders
        /// for the rest. Storage errors are absorbed here, so a failed log never affects the send
        /// that came before it.
        /// </summary>
        private void LogWCFMailEmision(string PartitionKey, string RowKey, string IDEmpresa,
                                            string IDReceptor,
                                            DateTime FechaMailEnvioDTE,
                                            DateTime FechaMailRecepcionEnvio,
                                            DateTime FechaMailRespuestaEnvio,
                                            DateTime FechaMailEnvioRecibos,
                                            bool EstadoRespuestas = false,
                                            string emailEnvioDTE = null, bool MailEnvioDTE = false,
                                            string IDMailEnvioDTE = null, string PathBlobEnvioDTE = null,

                                            string emailRecepcionEnvio = null, bool MailRecepcionEnvio = false,
                                            string IDMailRecepcionEnvio = null, string PathBlobRecepcionEnvio = null,

                                            string emailRespuestaEnvio = null, bool MailRespuestaEnvio = false,
                                            string IDMailRespuestaEnvio = null, string PathBlobRespuestaEnvio = null,

                                            string emailEnvioRecibos = null, bool MailEnvioRecibos = false,
                                            string IDMailEnvioRecibos = null, string PathBlobEnvioRecibos = null)
        {
            try
            {
                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
                // A local wrapper, so the wrapper field that other methods use is not replaced.
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, null, StaticConfig.Tables.WCFMailEmision.ToString());

                Table_WCFMailEmisionModel newEntity = null;

                newEntity = new Table_WCFMailEmisionModel();

                newEntity.PartitionKey = PartitionKey;
                newEntity.RowKey = RowKey;
                newEntity.IDEmpresa = IDEmpresa;
                newEntity.IDReceptor = IDReceptor;
                newEntity.EstadoRespuestas = EstadoRespuestas;

                newEntity.emailEnvioDTE = emailEnvioDTE;
                newEntity.MailEnvioDTE = MailEnvioDTE;
                newEntity.IDMailEnvioDTE = IDMailEnvioDTE;
                newEntity.FechaMailEnvioDTE = FechaMailEnvioDTE;
                newEntity.PathBlobEnvioDTE = PathBlobEnvioDTE;

                newEntity.emailRecepcionEnvio = emailRecepcionEnvio;
                newEntity.MailRecepcionEnvio = MailRecepcionEnvio;
                newEntity.IDMailRecepcionEnvio = IDMailRecepcionEnvio;
                newEntity.FechaMailRecepcionEnvio = FechaMailRecepcionEnvio;
                newEntity.PathBlobRecepcionEnvio = PathBlobRecepcionEnvio;

                newEntity.emailRespuestaEnvio = emailRespuestaEnvio;
                newEntity.MailRespuestaEnvio = MailRespuestaEnvio;
                newEntity.IDMailRespuestaEnvio = IDMailRespuestaEnvio;
                newEntity.FechaMailRespuestaEnvio = FechaMailRespuestaEnvio;
                newEntity.PathBlobRespuestaEnvio = PathBlobRespuestaEnvio;

                newEntity.emailEnvioRecibos = emailEnvioRecibos;
                newEntity.MailEnvioRecibos = MailEnvioRecibos;
                newEntity.IDMailEnvioRecibos = IDMailEnvioRecibos;
                newEntity.FechaMailEnvioRecibos = FechaMailEnvioRecibos;
                newEntity.PathBlobEnvioRecibos = PathBlobEnvioRecibos;

                // UploadTable receives a freshly built entity, so each call carries only the
                // values passed in and defaults for the rest.
                wrapper.UploadTable(newEntity, StaticConfig.Tables.WCFMailEmision.ToString(), 1);
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Inserts one WCFRespuestaDTE row keyed by PartitionKey and idTalsaTo, storing the line
        /// number as text and the job type as its enum name; storage errors are absorbed.
        /// </summary>
        private void LogWCFRespuestaDTE(string PartitionKey, string idTalsaTo, int nroLinea, string blobName, string documentoID,
                                            StaticConfig.JobType tipoTx, string IDEmpresa, DateTime FechaEmision, int MontoTotal)
        {
            try
            {
                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, null, StaticConfig.Tables.WCFRespuestaDTE.ToString());

                Table_WCFRespuestaDTEModel newEntity = null;

                newEntity = new Table_WCFRespuestaDTEModel();
                newEntity.PartitionKey = PartitionKey;
                newEntity.RowKey = idTalsaTo;
                newEntity.TipoTx = tipoTx.ToString();
                newEntity.IDEmpresa = IDEmpresa;
                newEntity.DocumentoID = documentoID;
                newEntity.NroLinea = nroLinea.ToString();
                newEntity.BlobName = blobName;

                newEntity.FechaEmision = FechaEmision;
                newEntity.MontoTotal = MontoTotal;

                wrapper.UploadTable(newEntity, StaticConfig.Tables.WCFRespuestaDTE.ToString(), 1);
            }
            catch (Exception ex)
            {
            }
        }

        #endregion
        //-------------------------------
        // Extended Properties Email
        //-------------------------------
        public static readonly System.Guid PropiedadSetId = new System.Guid("2d9143c6-44db-462f-929f-8313f1df5640");
    }
}
}
}
