/*
 * Computes modulus-11 check digits and stores and reads blobs (text, XML, PNG images and
 * authorization XML documents) and table rows in Azure Storage. Each storage method builds two
 * connection strings from one format and account name, using the first and then the second account
 * key, and gives both to a new StorageAccountWrapper. No field holds state between calls.
 * GrabarCAF uploads each authorization XML to a container chosen by its issuer and writes a WCFCaf
 * row through LogWCFCAF. DescargarCafBlob later queries those rows and reads the blobs they name
 * to rebuild folio ranges. Every storage method catches exceptions and returns a default value.
 */
using TalsaTo.Model;
using TalsaTo.Tools.Certificacion;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.RetryPolicies;
using Microsoft.WindowsAzure.Storage.Table;
using StorageAccountWrapper;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;

namespace TalsaTo.Tools.Certificacion
{
    public class SetBasico
    {
        /// <summary>
        /// Digits of numero are read right to left and multiplied by weights taken backwards from
        /// the end of seriesecuencia (2, 3, 4, 5, 6, 7, 2, 3), then 11 minus the sum's remainder by
        /// 11 is mapped to one character. Example: 12345678 gives 8·2+7·3+6·4+5·5+4·6+3·7+2·2+1·3 =
        /// 138; 138 % 11 = 6; 11 − 6 = 5, so the result is "5".
        /// </summary>
        public static string CalcularDigitoVerificador(int numero)
        {
            string snumero = numero.ToString();
            int suma = 0;
            int[] seriesecuencia = { 3, 2, 7, 6, 5, 4, 3, 2 };
            int seriesecuenciacount = seriesecuencia.Length - 1;
            for (int i = snumero.Length - 1; i >= 0; i--)
            {
                suma += seriesecuencia[seriesecuenciacount] * int.Parse(snumero.Substring(i, 1));
                seriesecuenciacount--;
            }
            int resutado = 11 - (suma % 11);
            string Verificador;
            // A sum divisible by 11 yields 11, written as "0". A remainder of 1 yields 10, written
            // as "K". Any other remainder gives a digit from 1 to 9.
            if (resutado == 11)
            {
                Verificador = "0";
            }
            else if (resutado == 10)
            {
                Verificador = "K";
            }
            else
            {
                Verificador = resutado.ToString();
            }
            return Verificador;
        }
        public static async Task<bool> ExisteArchivo(string BlobName, string Container)
        {
            bool lResultado = false;
            // Both strings share the format and account name but use the two different account
            // keys. The wrapper receives both.
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
            try
            {
                // The container name is lower-cased. This wrapper is also given the lower-cased
                // Evolblob table name, while the upload methods pass null there.
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, Container.ToLower(), null, StaticConfig.Tables.Evolblob.ToString().ToLower());
                lResultado = await wrapper.ExistsBlob(BlobName, Container.ToLower());
            }
            catch (Exception ex)
            {
                // Any exception leaves lResultado false, so a caller cannot tell a missing blob
                // from a storage error. The message is kept only in this local.
                string Mensaje = ex.Message;
            }
            return lResultado;
        }
        /// <summary>
        /// The default content type declares XML in ISO-8859-1. True means UploadBlob completed
        /// without throwing. The returned blob is not inspected.
        /// </summary>
        public static async Task<bool> GrabarArchivo(string BlobName, string FileContent, string Container, string contentType = "text/xml; encoding='ISO-8859-1'")
        {
            bool lResultado = false;
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
            try
            {
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, Container.ToLower(), null, null);
                var blob = await wrapper.UploadBlob(BlobName, FileContent, Container.ToLower(), contentType);
                lResultado = true;
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
            }
            return lResultado;
        }
        /// <summary>
        /// This is the same upload path as GrabarArchivo, except that the caller must always supply
        /// the content type.
        /// </summary>
        public static async Task<bool> GrabarArchivoTexto(string BlobName, string FileContent, string Container, string contentType)
        {
            bool lResultado = false;
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
            try
            {
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, Container.ToLower(), null, null);
                var blob = await wrapper.UploadBlob(BlobName, FileContent, Container.ToLower(), contentType);
                lResultado = true;
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
            }
            return lResultado;
        }
        public static async Task<bool> GrabarImagen(string BlobName, byte[] FileContent, string Container)
        {
            bool lResultado = false;
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);

            // The content type is image/png whatever the bytes contain. The bytes go through
            // UploadBlob_Imagen rather than the string upload.
            string contentFile = "image/png";
            try
            {
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, Container.ToLower(), null, null);
                var blob = await wrapper.UploadBlob_Imagen(BlobName, FileContent, Container.ToLower(), contentFile);
                lResultado = true;
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
            }
            return lResultado;
        }
        /// <summary>
        /// Takes a batch of authorization XML strings. Each one is validated, converted, uploaded
        /// under a generated name and logged to WCFCaf. One idTalsaTo is shared by every row the
        /// call writes.
        /// </summary>
        public static async Task<bool> GrabarCAF(string[] xml)
        { 
            bool lResultado = false;
            try
            {
                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
                string idTalsaTo = Guid.NewGuid().ToString();
                StorageAccountWrapper.StorageAccountWrapper wrapper = null;
                string contenedorWrapper = null;
                foreach (string txtXml in xml)
                {
                    string OutString;
                    // Documents that fail IsValidCAF are skipped and do not change the result. The
                    // text returned through OutString is not read.
                    var result = DTETools.IsValidCAF(txtXml, false, out OutString);
                    if (result)
                    {
                        var caf = DTETools.ConvertToCafAutorizacion(txtXml);
                        // A document that validates but does not convert ends the whole batch at
                        // once. The result is true if an earlier document was already stored.
                        if (caf == null)
                        {
                            return lResultado;
                        }
                        // Blobs are grouped under a CAF folder named by TD converted to an
                        // integer.
                        string pathBlob = string.Format(@"CAF/{0}/", Convert.ToInt32(caf.CAF.DA.TD));
                        // The name joins RE without hyphens, TD, RNG.D, the year, month and day of
                        // FA, and the local hour, minute and second. There are no separators or
                        // zero padding, so month 1 with day 12 and month 11 with day 2 both give
                        // "112". Two documents with the same data stored in the same second get
                        // the same name.
                        string nombreArchivo = string.Format(@"FoliosSII{0}{1}{2}{3}{4}{5}{6}{7}{8}.xml"
                                                                             , caf.CAF.DA.RE.Replace("-", "")
                                                                             , Convert.ToInt32(caf.CAF.DA.TD)
                                                                             , caf.CAF.DA.RNG.D
                                                                             , Convert.ToDateTime(caf.CAF.DA.FA).Year
                                                                             , Convert.ToDateTime(caf.CAF.DA.FA).Month
                                                                             , Convert.ToDateTime(caf.CAF.DA.FA).Day
                                                                             , DateTime.Now.Hour
                                                                             , DateTime.Now.Minute
                                                                             , DateTime.Now.Second);
                        string blobName = string.Format("{0}{1}", pathBlob, nombreArchivo);
                        // The container is chosen from each stored entry's issuer with dots
                        // removed and lower-cased.
                        string contenedorCAF = caf.CAF.DA.RE.Replace(".", "").ToLower();
                        // The wrapper is reused while consecutive documents share a container and
                        // is rebuilt when the container changes. Input grouped by issuer therefore
                        // creates fewer wrappers.
                        if (wrapper == null || contenedorWrapper != contenedorCAF)
                        {
                            wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, contenedorCAF, null, null);
                            contenedorWrapper = contenedorCAF;
                        }
                        var blob = await wrapper.UploadBlob(blobName, txtXml);
                        // Each row gets a fresh GUID as PartitionKey and the batch-wide idTalsaTo
                        // as RowKey. All rows from one call therefore share a RowKey and differ by
                        // partition.
                        LogWCFCAF(Guid.NewGuid().ToString(), idTalsaTo, caf.CAF, blobName);
                        // Once any document is stored, the result stays true. True means at least
                        // one document was stored, not all of them.
                        lResultado = true;
                    }
                    OutString = null;
                }
            }
            catch (Exception ex)
            {
                // An exception midway returns the current result. Documents uploaded before the
                // exception remain stored and logged.
                return lResultado;
            }
            return lResultado;
        }
        /// <summary>
        /// Writes one WCFCaf row describing an uploaded authorization. Any exception is discarded,
        /// so a failed row neither undoes nor reports the blob upload.
        /// </summary>
        public static void LogWCFCAF(string PartitionKey, string idTalsaTo, TalsaTo.SII.Model.AUTORIZACIONCAF caf, string blobName)
        {
            try
            {
                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
                int DiasVencimientoCAF = 180;
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, null, StaticConfig.Tables.WCFCaf.ToString());
                Table_WCFCafModel table = new Table_WCFCafModel();
                table.PartitionKey = PartitionKey;
                table.RowKey = idTalsaTo;
                table.IDEmpresa = caf.DA.RE;
                table.TipoDTE = Convert.ToInt32(caf.DA.TD);
                table.FolioInicial = Convert.ToInt64(caf.DA.RNG.D);
                table.FolioFinal = Convert.ToInt64(caf.DA.RNG.H);
                table.BlobName = blobName;
                table.FechaAutorizacion = Convert.ToDateTime(caf.DA.FA);
                // FechaVencimiento is FechaAutorizacion plus DiasVencimientoCAF, which is 180
                // days.
                table.FechaVencimiento = table.FechaAutorizacion.AddDays(DiasVencimientoCAF);
                // DescargarCafBlob selects only rows whose Estado is true, so this row becomes
                // visible to it right away.
                table.Estado = true;
                wrapper.UploadTable(table, StaticConfig.Tables.WCFCaf.ToString());
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// Gets a blob reference, checks that the blob exists, then downloads it as a string.
        /// Returns "" when the blob is absent or any step throws.
        /// </summary>
        public static async Task<string> LeerArchivo(string sRutaContenedorBlob, string ContainerName, bool XmlfileType = false)
        {
            string ContenidoXml = "";
            bool ExisteArchivo = false;
            try
            {
                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, ContainerName.ToLower(), null, null);
                CloudBlockBlob blobDocumento = await wrapper.GetBlob(sRutaContenedorBlob, ContainerName);

                ExisteArchivo = await wrapper.ExistsBlob(sRutaContenedorBlob, ContainerName);
                if (ExisteArchivo)
                {
                    ContenidoXml = (string)await wrapper.DownloadBlob(blobDocumento);
                    // If the first download returns an empty string, a second read through
                    // DownloadBlobString is tried, with XmlfileType passed on.
                    if (ContenidoXml.Length == 0)
                        ContenidoXml = wrapper.DownloadBlobString(blobDocumento, null, XmlfileType);
                }
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
            }
            return ContenidoXml;
        }
        /// <summary>
        /// Behaves like LeerArchivo but without the second read, so an empty first download is
        /// returned as "".
        /// </summary>
        public static async Task<string> LeerArchivo_ISO(string sRutaContenedorBlob, string ContainerName, bool XmlfileType = false)
        {
            string ContenidoXml = "";
            bool ExisteArchivo = false;
            try
            {
                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, ContainerName.ToLower(), null, null);
                CloudBlockBlob blobDocumento = await wrapper.GetBlob(sRutaContenedorBlob, ContainerName);

                ExisteArchivo = await wrapper.ExistsBlob(sRutaContenedorBlob, ContainerName);
                if (ExisteArchivo)
                {
                    ContenidoXml = (string)await wrapper.DownloadBlob(blobDocumento);
                }
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
            }
            return ContenidoXml;
        }
        /// <summary>
        /// Downloads the blob's bytes without checking that it exists first. Returns null when any
        /// step throws.
        /// </summary>
        public static async Task<byte[]> LeerImagen(string sRutaContenedorBlob, string ContainerName)
        {
            byte[] aContenido = null;
            try
            {
                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);

                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, ContainerName.ToLower(), null, null);
                CloudBlockBlob blobDocumento = await wrapper.GetBlob(sRutaContenedorBlob, ContainerName);
                aContenido = await wrapper.DownloadBlobToByteArray(blobDocumento);
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
            }
            return aContenido;
        }

        /// <summary>
        /// Queries the Actores table through GetEntitieOfActores_by_IDEmpresa with RowKey and
        /// containerName. Returns null if the lookup throws.
        /// </summary>
        public static async Task<Table_ActoresModel> LeerActor(string PartitionKey, string RowKey, string containerName = null)
        {
            Table_ActoresModel entidad = null;
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
            try
            {
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, null, null, StaticConfig.Tables.Actores.ToString());
                entidad = wrapper.GetEntitieOfActores_by_IDEmpresa(RowKey, containerName);
            }
            catch (Exception ex)
            {
                string Mensaje = ex.Message;
            }
            return entidad;
        }
        /// <summary>
        /// Rebuilds the folio ranges of one owner and document type from the active WCFCaf rows and
        /// the authorization XML each row points to.
        /// </summary>
        public static async Task<List<RangoDocumentosCAF>> DescargarCafBlob(string RutOwner, TalsaTo.SII.Model.DTE.DTEType TpoDoc)
        {
            List<RangoDocumentosCAF> ListaCAF = new List<RangoDocumentosCAF>();
            try
            {
                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
                string idTalsaTo = Guid.NewGuid().ToString();
                StorageAccountWrapper.StorageAccountWrapper wrapper = null;
                string[] aBlobName = null;

                // The identifier is normalized by stripping dots and hyphens, then putting one
                // hyphen before the last character. For example, "76.123.456-7" becomes
                // "761234567" and then "76123456-7". An empty RutOwner makes Insert throw, and the
                // empty list is returned.
                RutOwner = RutOwner.Replace(".", "").Replace("-", "");
                RutOwner = RutOwner.Insert(RutOwner.Length - 1, "-");

                if (wrapper == null)
                    wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, RutOwner.ToLower(), null, StaticConfig.Tables.WCFCaf.ToString());

                // Only rows for this IDEmpresa and document type with Estado true are loaded. They
                // are sorted by FolioInicial, so ranges are listed in ascending order.
                List<Table_WCFCafModel> tableWCFCaf = wrapper.GetEntitieOfWCFCaf_by_IDEmpresa_TipoDTE_Estado(RutOwner, Convert.ToInt32(TpoDoc), true, "WCFCaf");
                tableWCFCaf = tableWCFCaf.OrderBy(x => x.FolioInicial).ToList();
                RangoDocumentosCAF rangoCAF = null;
                TalsaTo.SII.Model.AUTORIZACION autorizacion;

                if (tableWCFCaf != null)
                {
                    foreach (Table_WCFCafModel ItemTabla in tableWCFCaf)
                    {
                        string blobName = ItemTabla.BlobName;
                        aBlobName = blobName.Split('/');

                        // Blobs are read from the container named by the normalized, lower-cased
                        // identifier. This matches the container GrabarCAF used when RE has a
                        // hyphen before its last character.
                        CloudBlockBlob blobDocumento = await wrapper.GetBlob(blobName, RutOwner.ToLower());
                        string ContenidoXml = (string)await wrapper.DownloadBlob(blobDocumento);
                        autorizacion = DTETools.ConvertToCafAutorizacion(ContenidoXml);
                        rangoCAF = new RangoDocumentosCAF();
                        rangoCAF.CodigoDocumento = Convert.ToInt32(autorizacion.CAF.DA.TD);
                        rangoCAF.Desde = Convert.ToInt32(autorizacion.CAF.DA.RNG.D);
                        rangoCAF.Hasta = Convert.ToInt32(autorizacion.CAF.DA.RNG.H);
                        // Emitidos starts at the range's first folio, the same value as Desde.
                        rangoCAF.Emitidos = Convert.ToInt32(autorizacion.CAF.DA.RNG.D);
                        ListaCAF.Add(rangoCAF);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception, the list built so far is returned, which may be empty.
                string Mensaje = ex.Message;
            }
            return ListaCAF;
        }
    }
    
}
