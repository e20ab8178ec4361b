/*
 * Sends one receipt email. The constructor keeps the row key and recipient address, and each
 * SendText call passes a caller-supplied body with them to SvcSendMail.procesaBoleta.
 */
using TalsaTo.WR.Mail.Emision;

namespace TalsaTo.WCF.Mail.Emision 
{
    public class SendMailBoleta 
    {
        private SvcSendMail svcSendMail = null;
        private string pathBlob = "";
        private string rowKey = "";
        private string emailReceptor = "";

        public SendMailBoleta( string PathBlob, string RowKey, string RutEmisor, string Folio, string EmailReceptor)
        {
            svcSendMail = new SvcSendMail();
            pathBlob = PathBlob;
            rowKey = RowKey;
            emailReceptor = EmailReceptor;
        }


        public void SendText(string cuerpoMensaje)
        {
            // The body is given per call, so one instance can send several messages to the same
            // recipient under the same row key.
            svcSendMail.procesaBoleta(cuerpoMensaje, rowKey, emailReceptor);
        }
    }
}
