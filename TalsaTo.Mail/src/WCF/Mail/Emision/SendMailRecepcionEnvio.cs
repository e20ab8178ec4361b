/*
 * Holds an EnvioDTE and row key assigned through properties, and uploadXML hands them with the XML
 * array and recipient to SvcSendMail. A null EnvioDTE makes the key irrelevant, and a key left at
 * "" picks the overload that omits it.
 */
using TalsaTo.WR.Mail.Emision;

namespace TalsaTo.WCF.Mail.Emision 
{
    public class SendMailRecepcionEnvio 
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

        public SendMailRecepcionEnvio()
        {
            svcSendMail = new SvcSendMail();
        }

        public void uploadXML(string[] xml, string emailReceptor)
        {
            svcSendMail.uploadXML(xml, envioDTE, rowKey, emailReceptor);
        }
    }
}
