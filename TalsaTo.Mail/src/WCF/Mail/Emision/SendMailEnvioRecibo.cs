/*
 * Carries an EnvioDTE and row key that callers set through properties before calling uploadXML,
 * which passes both with the XML array and recipient to SvcSendMail. If EnvioDTE stays null the
 * key is ignored, and an unset key stays "", which selects the keyless overload.
 */
using TalsaTo.WR.Mail.Emision;

namespace TalsaTo.WCF.Mail.Emision 
{
    public class SendMailEnvioRecibo 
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

        public SendMailEnvioRecibo()
        {
            svcSendMail = new SvcSendMail();
        }

        public void uploadXML(string[] xml, string emailReceptor)
        {
            svcSendMail.uploadXML(xml, envioDTE, rowKey, emailReceptor);
        }
    }
}
