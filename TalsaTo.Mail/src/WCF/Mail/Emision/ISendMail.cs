/*
 * Declares a WCF service contract whose single operation receives an array of XML strings.
 */
using System.ServiceModel;

namespace TalsaTo.WCF.Mail.Emision
{
    [ServiceContract]
    public interface ISendMail
    {

        #region ISendMail metodos
        [OperationContract]
        void uploadXML(string[] xml);
        #endregion


    }
}
