/*
 * EnvioDTE and RowKey are set through properties, and uploadXML sends them with the XML documents
 * and recipient to SvcSendMail. If EnvioDTE is not set, only the XML is processed. If RowKey is
 * not set, it stays "" and the keyed overload is skipped.
 */
using TalsaTo.WR.Mail.Emision;

namespace TalsaTo.WCF.Mail.Emision 
    {
    public class SendMailRespuestaEnvio 
    {
        SvcSendMail svcSendMail = null;
        private SII.Model.EnvioDTE envioDTE = null;
        private string rowKey = "";

        public SII.Model.EnvioDTE EnvioDTE
        {
            get { return envioDTE; }
            set { envioDTE = value; }
        }

        public string RowKey
        {
            get { return rowKey; }
            set { rowKey = value; }
        }

        public SendMailRespuestaEnvio()
        {
            svcSendMail = new SvcSendMail();
        }

        public void uploadXML(string[] xml, string emailReceptor)
        {
            svcSendMail.uploadXML(xml, envioDTE, rowKey, emailReceptor);
        }
    }
}
