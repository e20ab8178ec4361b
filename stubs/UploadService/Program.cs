// Stand-in for the upload web service (svcUpload.svc) that FenlaNix's UploadClient calls. The real
// service is not part of this code base. This one hosts the IUpload contract on WCF (BasicHttpBinding)
// at the address given as the first argument (default: StaticConfig's Localhost address), keeps every
// document it receives as a blob in Azure Storage (Azurite; connection from App.config
// "StorageConnectionString"), and answers from what it stored.
using System;
using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Xml.Linq;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;

namespace UploadService
{
    [ServiceContract(Name = "IUpload", Namespace = "http://tempuri.org/")]
    public interface IUpload
    {
        [OperationContract] void uploadXML(string[] xml);
        [OperationContract] void uploadXMLWithNames(string[] xml, string[] xmlFilename);
        [OperationContract] string uploadBoleta(string[] xml);
        [OperationContract] string uploadDTE(string[] xml);
        [OperationContract] void uploadCert(string rutEmpresa, byte[] cert, string password, string extencion);
        [OperationContract] XElement statusDTE(string id);
    }

    public class Upload : IUpload
    {
        static CloudBlobContainer Container(string name)
        {
            var account = CloudStorageAccount.Parse(ConfigurationManager.AppSettings["StorageConnectionString"] ?? "UseDevelopmentStorage=true");
            var container = account.CreateCloudBlobClient().GetContainerReference(name);
            container.CreateIfNotExists();
            return container;
        }

        // The name of a document's blob: RUT of the issuer, type and folio read from the XML
        // (the first of each found), else a new id.
        static string Identity(string xml)
        {
            XDocument doc = XDocument.Parse(xml);
            Func<string, string> first = n => doc.Descendants().FirstOrDefault(e => e.Name.LocalName == n)?.Value;
            string rut = first("RUTEmisor") ?? first("RutEmisor"), tipo = first("TipoDTE"), folio = first("Folio");
            if (rut == null || tipo == null || folio == null)
                return Guid.NewGuid().ToString("N");
            return string.Format("{0}_T{1}F{2}", rut, tipo, folio);
        }

        static string Store(string containerName, string[] xml, string[] names)
        {
            var container = Container(containerName);
            var stored = new XElement("Recibidos");
            for (int i = 0; i < xml.Length; i++)
            {
                string name = names != null && i < names.Length ? names[i] : Identity(xml[i]) + ".xml";
                container.GetBlockBlobReference(name).UploadText(xml[i], Encoding.UTF8);
                stored.Add(new XElement("Documento", name));
            }
            return stored.ToString(SaveOptions.DisableFormatting);
        }

        public void uploadXML(string[] xml) { Store("upload", xml, null); }
        public void uploadXMLWithNames(string[] xml, string[] xmlFilename) { Store("upload", xml, xmlFilename); }
        public string uploadBoleta(string[] xml) { return Store("upload", xml, null); }
        public string uploadDTE(string[] xml) { return Store("upload", xml, null); }

        public void uploadCert(string rutEmpresa, byte[] cert, string password, string extencion)
        {
            var blob = Container("cert").GetBlockBlobReference(rutEmpresa + "." + extencion.TrimStart('.'));
            blob.Metadata["password"] = password;
            blob.UploadFromByteArray(cert, 0, cert.Length);
        }

        public XElement statusDTE(string id)
        {
            var blob = Container("upload").GetBlockBlobReference(id.EndsWith(".xml") ? id : id + ".xml");
            bool exists = blob.Exists();
            return new XElement("Estado", new XAttribute("id", id), exists ? "RECIBIDO" : "NO_ENCONTRADO");
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "http://localhost:29997/svcUpload.svc";
            using (var host = new ServiceHost(typeof(Upload), new Uri(address)))
            {
                host.AddServiceEndpoint(typeof(IUpload), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, "");
                host.Open();
                Console.WriteLine("UploadService listening on " + address);
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
        }
    }
}
