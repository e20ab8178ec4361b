namespace FenlaNix.TalsaTo.WCF.Upload {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UploadClient : System.ServiceModel.ClientBase<FenlaNix.TalsaTo.WCF.Upload.IUpload>, FenlaNix.TalsaTo.WCF.Upload.IUpload {
        
        public UploadClient() {
        }
        
        public UploadClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public UploadClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public UploadClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public UploadClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void uploadXML(string[] xml) {
            base.Channel.uploadXML(xml);
        }
        
        public System.Threading.Tasks.Task uploadXMLAsync(string[] xml) {
            return base.Channel.uploadXMLAsync(xml);
        }
        
        public void uploadXMLWithNames(string[] xml, string[] xmlFilename) {
            base.Channel.uploadXMLWithNames(xml, xmlFilename);
        }
        
        public System.Threading.Tasks.Task uploadXMLWithNamesAsync(string[] xml, string[] xmlFilename) {
            return base.Channel.uploadXMLWithNamesAsync(xml, xmlFilename);
        }
        
        public string uploadBoleta(string[] xml) {
            return base.Channel.uploadBoleta(xml);
        }
        
        public System.Threading.Tasks.Task<string> uploadBoletaAsync(string[] xml) {
            return base.Channel.uploadBoletaAsync(xml);
        }
        
        public string uploadDTE(string[] xml) {
            return base.Channel.uploadDTE(xml);
        }
        
        public System.Threading.Tasks.Task<string> uploadDTEAsync(string[] xml) {
            return base.Channel.uploadDTEAsync(xml);
        }
        
        public void uploadCert(string rutEmpresa, byte[] cert, string password, string extencion) {
            base.Channel.uploadCert(rutEmpresa, cert, password, extencion);
        }
        
        public System.Threading.Tasks.Task uploadCertAsync(string rutEmpresa, byte[] cert, string password, string extencion) {
            return base.Channel.uploadCertAsync(rutEmpresa, cert, password, extencion);
        }
        
        public System.Xml.Linq.XElement statusDTE(string id) {
            return base.Channel.statusDTE(id);
        }
        
        public System.Threading.Tasks.Task<System.Xml.Linq.XElement> statusDTEAsync(string id) {
            return base.Channel.statusDTEAsync(id);
        }
    }
}
