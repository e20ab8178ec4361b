/*
 * Client-side WCF contract for a remote upload service: it sends arrays of XML strings, uploads a
 * certificate with its password and company RUT, and asks for a document's status by id. Each
 * operation appears twice, as a blocking call and as a Task-returning one. Both carry the same
 * Action and ReplyAction, so they map to one SOAP operation and a caller can use either without
 * the service seeing a difference.
 */
namespace FenlaNix.TalsaTo.WCF.Upload {
    /// <summary>
    /// ConfigurationName must match the contract name on the client endpoint in the application's
    /// configuration, or building a channel from that endpoint fails because no matching endpoint
    /// is found.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TalsaTo.WCF.Upload.IUpload")]
    public interface IUpload {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/uploadXML", ReplyAction="http://tempuri.org/IUpload/uploadXMLResponse")]
        void uploadXML(string[] xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/uploadXML", ReplyAction="http://tempuri.org/IUpload/uploadXMLResponse")]
        System.Threading.Tasks.Task uploadXMLAsync(string[] xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/uploadXMLWithNames", ReplyAction="http://tempuri.org/IUpload/uploadXMLWithNamesResponse")]
        void uploadXMLWithNames(string[] xml, string[] xmlFilename);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/uploadXMLWithNames", ReplyAction="http://tempuri.org/IUpload/uploadXMLWithNamesResponse")]
        System.Threading.Tasks.Task uploadXMLWithNamesAsync(string[] xml, string[] xmlFilename);
        
        /// <summary>
        /// Unlike uploadXML, this returns a string reply from the service; its content is not
        /// interpreted here.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/uploadBoleta", ReplyAction="http://tempuri.org/IUpload/uploadBoletaResponse")]
        string uploadBoleta(string[] xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/uploadBoleta", ReplyAction="http://tempuri.org/IUpload/uploadBoletaResponse")]
        System.Threading.Tasks.Task<string> uploadBoletaAsync(string[] xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/uploadDTE", ReplyAction="http://tempuri.org/IUpload/uploadDTEResponse")]
        string uploadDTE(string[] xml);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/uploadDTE", ReplyAction="http://tempuri.org/IUpload/uploadDTEResponse")]
        System.Threading.Tasks.Task<string> uploadDTEAsync(string[] xml);
        
        /// <summary>
        /// The certificate travels as raw bytes, and its password and file extension go as plain
        /// string parameters.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/uploadCert", ReplyAction="http://tempuri.org/IUpload/uploadCertResponse")]
        void uploadCert(string rutEmpresa, byte[] cert, string password, string extencion);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/uploadCert", ReplyAction="http://tempuri.org/IUpload/uploadCertResponse")]
        System.Threading.Tasks.Task uploadCertAsync(string rutEmpresa, byte[] cert, string password, string extencion);
        
        /// <summary>
        /// The reply comes back as a raw XElement, so callers read the status by walking the XML
        /// themselves.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/statusDTE", ReplyAction="http://tempuri.org/IUpload/statusDTEResponse")]
        System.Xml.Linq.XElement statusDTE(string id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUpload/statusDTE", ReplyAction="http://tempuri.org/IUpload/statusDTEResponse")]
        System.Threading.Tasks.Task<System.Xml.Linq.XElement> statusDTEAsync(string id);
    }
}
