/*
 * Holds an SII status response, blob path and row key from construction; uploadXML forwards them
 * with the XML documents and recipient to SvcSendMail. When the response is null, SvcSendMail
 * drops the path and key and processes only the XML.
 */
using TalsaTo.WR.Mail.Emision;

namespace TalsaTo.WCF.Mail.Emision 
{
    public class SendMailEnvioDTE 
    {
        private SII.Model.EstadoUp.RESPUESTA respuestaEstadoDTE = null;
        private SvcSendMail svcSendMail = null;
        private string pathBlob = "";
        private string rowKey = "";
        
        public SendMailEnvioDTE(SII.Model.EstadoUp.RESPUESTA RespuestaEstadoDTE, string PathBlob, string RowKey)
        {
            svcSendMail = new SvcSendMail();
            respuestaEstadoDTE = RespuestaEstadoDTE;
            pathBlob = PathBlob;
            rowKey = RowKey;
        }


        public void uploadXML(string[] xml, string emailReceptor)
        {
            svcSendMail.uploadXML(xml, respuestaEstadoDTE, pathBlob, rowKey, emailReceptor);
        }
    }
}
