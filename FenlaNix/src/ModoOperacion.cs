/*
 * Prepares the working folder for offline use by clearing the local signing certificate and CAF
 * files, then downloading fresh copies for the issuer RUT from blob storage. Modo_Offline drives
 * the fixed sequence: the certificate, then CAF files for each document type, then the logo and,
 * only when a logo is returned, the design files. Every step reports progress through the static
 * ProccesMessageEvent, which is invoked directly, so a handler must be subscribed before any
 * method here is called. All local paths hang off Settings.Default.RutaTrabajo and use backslash
 * separators.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using StorageAccountWrapper;
using TalsaTo.Tools;
using TalsaTo.Tools.Certificacion;
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.DTE;
using System.Security.Cryptography.X509Certificates;
using FenlaNix.Properties;

namespace FenlaNix
{
    public class ModoOperacion
    {
        /// <summary>
        /// Progress text is passed as a single string, and all methods here share one static event.
        /// </summary>
        public delegate void ProccesMessageHandler(string mensaje);
        public static event ProccesMessageHandler ProccesMessageEvent;

        /// <summary>
        /// Returns only whether the certificate step wrote its file; the CAF, logo and design
        /// results do not change the return value. Any exception ends the run silently and returns
        /// the value reached so far, so a failure before the certificate download returns false.
        /// </summary>
        public static async Task<bool> Modo_Offline()
        {
            bool certificadoGrabado = false;
            
            try
            {
                ProccesMessageEvent("#### COMIENZA DESCARGA DE ARCHIVOS OFFLINE ####");
                string rutaTrabajo = Settings.Default.RutaTrabajo;
                bool archivoGrabado = false;
                bool logoGrabado = false;

                string rutEmisor = Settings.Default.RutEmisor.Trim();
                // The "CDC*" pattern matches both the certificate file CDC and the password file
                // CDCP, so a failed download cannot leave an older pair behind. A missing CDSIG
                // folder throws here and ends the run with false.
                string[] fileEntriesCertificado = Directory.GetFiles(rutaTrabajo + "\\Config\\CDSIG", "CDC*").Select(p => p).ToArray();
                foreach (string FileName in fileEntriesCertificado)
                    File.Delete(FileName);

                // Removes every XML file in all subfolders, including the per-type T folders that
                // DescargarCafBlob writes into.
                string[] fileEntriesCAF = (from p in new DirectoryInfo(rutaTrabajo + "\\Config\\CAF").GetFiles("*.xml", SearchOption.AllDirectories) select p.FullName).ToArray();
                foreach (string FileName in fileEntriesCAF)
                    File.Delete(FileName);


                certificadoGrabado = await DescargarCertificadosBlob(rutEmisor);
                ProccesMessageEvent("Certificado");

                // Obtener CAF 
                archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.Item39);
                // DescargarCafBlob catches its own exceptions, so a type that fails does not stop
                // the types after it.
                ProccesMessageEvent(DTEType.Item39.ToString());
                archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.Item33);
                ProccesMessageEvent(DTEType.Item33.ToString());
                archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.Item61);
                ProccesMessageEvent(DTEType.Item61.ToString());
                archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.Item56);
                ProccesMessageEvent(DTEType.Item56.ToString());
                archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.Item52);
                ProccesMessageEvent(DTEType.Item52.ToString());
                archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.FacturaExportacion);
                ProccesMessageEvent(DTEType.FacturaExportacion.ToString());
                archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.NotaCreditoExportacion);
                ProccesMessageEvent(DTEType.NotaCreditoExportacion.ToString());
                archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.NotaDebitoExportacion);
                ProccesMessageEvent(DTEType.NotaDebitoExportacion.ToString());

                // Obtener Logo FE
                var aLogo = await SetBasico.LeerImagen("logo-boleta.png", rutEmisor);
                // Design files are fetched only when the logo read returns data.
                if (aLogo != null)
                {
                    // WriteAllBytes does not create folders, so IMP\Boletas must already exist or
                    // the run stops here.
                    File.WriteAllBytes(rutaTrabajo + "\\Config\\IMP\\Boletas\\logo-boleta.png", aLogo);

                    // Design
                    archivoGrabado = await DescargarFormatos(rutEmisor, "DesignDEV");
                }
            }
            catch (Exception)
            {
            }

            return certificadoGrabado;
        }

        /// <summary>
        /// Returns true when the CDC file exists after the attempt, so a CDC left by an earlier run
        /// also yields true when this is called without Modo_Offline's cleanup.
        /// </summary>
        public static async Task<bool> DescargarCertificadosBlob(string RUTEmpresa)
        {
            ProccesMessageEvent("Comienza Descarga Certificado de :" + RUTEmpresa);
                        
            string rutaTrabajo = Settings.Default.RutaTrabajo;
            string password = "";
            X509Certificate2 certificado = null;
            byte[] tmpSource = null;
            byte[] destination = null;

            try
            {
                // Hyphens are removed from the RUT, and only the first entry of the result is
                // used: its key holds the raw bytes and its value the password.
                var CertificadoDescargado = await Tools.downloadCert(RUTEmpresa.Replace("-",""));
                ProccesMessageEvent(Tools.ProcesoDescarga);
                ProccesMessageEvent(" Certificado Descargado OK");
                tmpSource = CertificadoDescargado.ElementAt(0).Key;
                password = CertificadoDescargado.ElementAt(0).Value;
                // Drops the first 27 bytes and the last byte, e.g. a 1000-byte download gives 972
                // bytes, taken from indexes 27 to 998.
                int sourceStartIndex = 27;
                int destinationLength = tmpSource.Length - 28;
                int destinationStartIndex = 0;
                destination = new byte[destinationLength];
                Array.Copy(tmpSource, sourceStartIndex, destination, destinationStartIndex, destinationLength);

                // Building the certificate checks the bytes against the password; if it throws,
                // certificado stays null and nothing is written to disk.
                certificado = new X509Certificate2(destination, password, X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                ProccesMessageEvent(" Certificado Validado OK");
            }
            catch (NullReferenceException e)
            {
                // The NullReferenceException branch also reports the download progress text, which
                // the general branch does not.
                ProccesMessageEvent(Tools.ProcesoDescarga);
                ProccesMessageEvent(" El Certificado no se pudo Descargar :" + e.Message);
                Console.WriteLine("File must be a .cer file. Program does not have access to that type of file.");
            }
            catch (Exception ex)
            {
                ProccesMessageEvent(" El Certificado no se pudo Descargar :" + ex.Message);
            }

            // The files are written only after a successful load, and CDCP is written after CDC.
            if (certificado != null)
            {
                File.WriteAllBytes(rutaTrabajo + "\\Config\\CDSIG\\CDC", destination);

                Encriptacion Codex = new Encriptacion(); 
                string passwordEnc = RUTEmpresa;  
                
                // The company RUT, as passed in, is the key used to encrypt the password into the
                // password file CDCP beside it.
                Codex.EncryptStringToFile(rutaTrabajo + "\\Config\\CDSIG\\CDCP",    passwordEnc,     password);
            }

            return File.Exists(rutaTrabajo + "\\Config\\CDSIG\\CDC");
        }

        /// <summary>
        /// Returns true when at least one CAF file for the given type was written.
        /// </summary>
        public static async Task<bool> DescargarCafBlob(string RutOwner, DTEType TpoDoc)
        {
            ProccesMessageEvent(" Comienza Descarga CAF :" + TpoDoc.ToString() + RutOwner);

            string rutaTrabajo = Settings.Default.RutaTrabajo;
            int CantidadArchivosGrabados = 0;
            AUTORIZACION autorizacion;
            try
            {
                // Both connection strings share the format and account name and differ only in the
                // account key.
                string connString = string.Format(global::TalsaTo.StaticConfig._connStringFormat, global::TalsaTo.StaticConfig._accountName, global::TalsaTo.StaticConfig._accountKey1);
                string connString2 = String.Format(global::TalsaTo.StaticConfig._connStringFormat, global::TalsaTo.StaticConfig._accountName, global::TalsaTo.StaticConfig._accountKey2);
                string idTalsaTo = Guid.NewGuid().ToString();
                StorageAccountWrapper.StorageAccountWrapper wrapper = null;
                string[] aBlobName = null;
                // Normalizes the RUT, e.g. "12.345.678-9" becomes "123456789" and then
                // "12345678-9"; lower case is used for the container name.
                RutOwner = RutOwner.Replace(".", "").Replace("-", "");
                RutOwner = RutOwner.Insert(RutOwner.Length - 1, "-");
                if (wrapper == null)
                    wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, RutOwner.ToLower(), null, global::TalsaTo.StaticConfig.Tables.WCFCaf.ToString());

                // Looks up table entries for this RUT, the numeric value of the type and an estado
                // of true.
                var tableWCFCaf = wrapper.GetEntitieOfWCFCaf_by_IDEmpresa_TipoDTE_Estado(RutOwner, Convert.ToInt32(TpoDoc), true, "WCFCaf");
                if (tableWCFCaf != null)
                {
                    foreach (var ItemTabla in tableWCFCaf)
                    {
                        string blobName = ItemTabla.BlobName;
                        ProccesMessageEvent(" Descargando CAF de :" + blobName);

                        char[] separador = { '/' };
                        // The third segment of the blob name becomes the local file name, e.g.
                        // "a/b/c.xml" gives "c.xml"; a name with fewer than three segments throws,
                        // and the catch skips the remaining entries.
                        aBlobName = blobName.Split(separador);

                        var blobDocumento = await wrapper.GetBlob(blobName, RutOwner.ToLower());                        
                        string ContenidoXml = wrapper.DownloadBlobString(blobDocumento);
                        // If parsing the XML as a CAF authorization throws, the file is not
                        // written and the rest of the list is skipped.
                        autorizacion = DTETools.ConvertToCafAutorizacion(ContenidoXml);                        
                        // Files go into a subfolder named T followed by the numeric value of the
                        // document type.
                        File.WriteAllText(rutaTrabajo + "\\Config\\CAF\\T" + Convert.ToInt32(TpoDoc).ToString() + "\\" + aBlobName[2], ContenidoXml);
                        // Adds 1 when the file is present after writing and 0 when it is not.
                        CantidadArchivosGrabados += Convert.ToInt32(File.Exists(rutaTrabajo + "\\Config\\CAF\\T" + Convert.ToInt32(TpoDoc).ToString() + "\\" + aBlobName[2]));
                    }

                }

            }
            catch (Exception ex)
            {
                ProccesMessageEvent(" Archivo CAF " + TpoDoc.ToString() + " No se pudo Descargar:" + ex.Message);

            }
            return Convert.ToBoolean(CantidadArchivosGrabados);
        }

        public static async Task<bool> DescargarFormatos(string RutOwner, string pathName)
        {
            string connString = String.Format(global::TalsaTo.StaticConfig._connStringFormat, global::TalsaTo.StaticConfig._accountName, global::TalsaTo.StaticConfig._accountKey1);
            string connString2 = String.Format(global::TalsaTo.StaticConfig._connStringFormat, global::TalsaTo.StaticConfig._accountName, global::TalsaTo.StaticConfig._accountKey2);

            string rutaTrabajo = Settings.Default.RutaTrabajo;
            // The RUT names the container, and container names are lower case.
            RutOwner = RutOwner.ToLower();
            StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, RutOwner, null, null);

            // This listing sits outside the try, so an error here reaches the caller; Modo_Offline
            // catches it.
            var listaBlobs = await wrapper.GetBlobItemList(RutOwner, pathName + "/", global::TalsaTo.StaticConfig._accountName, global::TalsaTo.StaticConfig._accountKey1);

            string Contenido = "";
            try
            {
                foreach (var blob in listaBlobs)
                {
                    try
                    {
                        // Takes the name after the container, for example "/<RutOwner>/DesignDEV/a.xml"
                        // (or "/<account>/<RutOwner>/DesignDEV/a.xml") becomes "DesignDEV/a.xml".
                        string blobNameDTE = blob.Uri.AbsolutePath.Substring(blob.Uri.AbsolutePath.IndexOf("/" + RutOwner + "/") + RutOwner.Length + 2);
                        var blobArchivo = await wrapper.GetBlob(blobNameDTE, RutOwner);
                        Contenido = wrapper.DownloadBlobString(blobArchivo);
                        // Only the last path segment is kept, so blobs in nested folders land
                        // together in Design, and files with the same name overwrite each other.
                        string path = rutaTrabajo + "\\Config\\IMP\\Design\\" + blobArchivo.Name.Substring(blobArchivo.Name.LastIndexOf("/") + 1);
                        
                        if (!Directory.Exists(Path.GetDirectoryName(path)))
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                        // Any name containing "png" is downloaded again as bytes; the text
                        // download above runs for every blob.
                        if(blobNameDTE.Contains("png"))
                        {
                            byte[] imagen = await wrapper.DownloadBlobToByteArray(blobArchivo);
                            File.WriteAllBytes(path, imagen);
                        }
                        else
                            File.WriteAllText(path, Contenido); 


                    }
                    catch (Exception ex)
                    {
                        string Mensaje = ex.Message;

                    }
                }
                // Returns true once the loop finishes, even if individual blobs failed; false only
                // when enumerating the list throws.
                return true;
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
                return false;
            }
        }

    }
}
