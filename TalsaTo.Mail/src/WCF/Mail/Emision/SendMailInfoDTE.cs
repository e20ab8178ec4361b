/*
 * Three constructors fill different fields, and which ones are filled decides what each send
 * method carries. SendText sends the stored body under the row key. SendBodyHTML sends only the
 * HTML given to it, with no key. uploadXML sends the stored body plus one XML string under the
 * key.
 */
using TalsaTo.WR.Mail.Emision;

namespace TalsaTo.WCF.Mail.Emision 
{
    public class SendMailInfoDTE 
    {
        private SII.Model.RecepcionDTE.RECEPCIONDTE recepcionDTE = null;
        private SvcSendMail svcSendMail = null;
        private string pathBlob = "";
        private string rowKey = "";
        private string cuerpoMensaje = "";

        public SendMailInfoDTE(string CuerpoMensaje, string RowKey)
        {
            svcSendMail = new SvcSendMail();
            rowKey = RowKey;
            cuerpoMensaje = CuerpoMensaje;
        }
        
        /// <summary>
        /// This constructor leaves cuerpoMensaje as "", so SendText and uploadXML send an empty
        /// body.
        /// </summary>
        public SendMailInfoDTE(SII.Model.RecepcionDTE.RECEPCIONDTE RecepcionDTE, string PathBlob, string RowKey)
        {
            svcSendMail = new SvcSendMail();
            recepcionDTE = RecepcionDTE;
            pathBlob = PathBlob;
            rowKey = RowKey;
        }

        /// <summary>
        /// rowKey stays "" here, so SendText and uploadXML pass an empty key to SvcSendMail.
        /// </summary>
        public SendMailInfoDTE(string Asunto)
        {
            svcSendMail = new SvcSendMail();
            cuerpoMensaje = Asunto;
        }
        
        public void SendText()
        {
            svcSendMail.procesaInfo(cuerpoMensaje, rowKey);
        }

        public void SendBodyHTML(string cuerpoMensajeHTML)
        {
            // Ignores the stored body and row key; only the argument is sent.
            svcSendMail.procesaInfo(cuerpoMensajeHTML);
        }

        public void uploadXML(string xml)
        {
            svcSendMail.procesaInfo(cuerpoMensaje, xml, rowKey);
        }
    }
}
