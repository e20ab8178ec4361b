/*
 * Wraps one Azure Storage account behind blob, queue and table helpers, keeping a second
 * connection string for failover. The constructor parses the primary connection string into blob,
 * queue and table clients and can bind a default container, queue and table. Many methods use
 * those defaults unless given a name, and passing a name rebinds the shared default for later
 * calls too. On a StorageException several methods swap the two connection strings, rebuild the
 * clients from the new primary and call themselves again with a raised attempt counter bounded by
 * _maxIntentos. Blobs are written with BinaryFormatter or as raw bytes and read back as objects,
 * strings or byte arrays.
 */
using TalsaTo.Model;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Queue;
using Microsoft.WindowsAzure.Storage.RetryPolicies;
using Microsoft.WindowsAzure.Storage.Table;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;

namespace StorageAccountWrapper
{
    public partial class StorageAccountWrapper
    {
        #region StorageVaribles
        #region cuentaStorage
        /// <summary>
        /// Parsed from PrimaryConnection in GetStorageAccount and replaced each time the connection
        /// strings are swapped.
        /// </summary>
        private CloudStorageAccount StorageAccount { get; set; }
        private CloudBlobClient BlobClient { get; set; }
        /// <summary>
        /// Default blob container shared by every blob method that gets no container name. Any
        /// method given a name replaces it through GetBlobContainer.
        /// </summary>
        private CloudBlobContainer BlobContainer { get; set; }
        private CloudQueueClient QueueClient { get; set; }
        /// <summary>
        /// Default queue, assigned by GetQueueContainer. It still points at the queue client it
        /// came from until GetQueueContainer runs again after a failover.
        /// </summary>
        private CloudQueue QueueContainer { get; set; }
        private CloudTableClient TableClient { get; set; }
        /// <summary>
        /// Default table. ReadTableEntity, UploadTable and UpdateTable only use its Name and build
        /// a fresh reference from TableClient.
        /// </summary>
        private CloudTable TableContainer { get; set; }
        #endregion

        #region coneccionStorage
        private string PrimaryConnection { get; set; }
        /// <summary>
        /// Failover target. ChangeStorageAccount exchanges it with PrimaryConnection, so repeated
        /// failures alternate between the two accounts.
        /// </summary>
        private string SecondaryConnection { get; set; }
        /// <summary>
        /// Shared retry bound, but counters start differently. The Get*Container methods count from
        /// 0 and stop at 3, giving up to four attempts. Methods counting from 1 stop before 3,
        /// giving three attempts.
        /// </summary>
        private int _maxIntentos = 3; //Intentos totales: 3
        #endregion
        #endregion

        #region PrivateVariables
        private Table_InfoCorreo correo = null;
        #endregion

        #region Constructors
        /// <summary>
        /// .ctor 'Constructor' que inicializa la cuenta de storage y los contenedores indicados
        /// </summary>
        /// <param name="connString">Cadena de conexion principal</param>
        /// <param name="connString2">Cadena de conexion secundaria</param>
        /// <param name="blobContainerName">Nombre del contenedor del cual se devolvera el objeto</param>
        /// <param name="queueContainerName">Nobre de la cola</param>
        /// <param name="tableContainerName">Nobre de la tabla</param>
        public StorageAccountWrapper(string connString, string connString2, string blobContainerName = null, string queueContainerName = null, string tableContainerName = null)
        {
            // Both strings must be set before GetStorageAccount, which parses PrimaryConnection
            // and swaps to the secondary on a StorageException.
            PrimaryConnection = connString;
            SecondaryConnection = connString2;

            // Clients must exist before the container calls below, since each Get*Container
            // dereferences its client.
            GetStorageAccount();

            // A null name leaves that default unbound. Later calls must then pass a container
            // name.
            if (blobContainerName != null) GetBlobContainer(blobContainerName);
            if (queueContainerName != null) GetQueueContainer(queueContainerName);
            if (tableContainerName != null) GetTableContainer(tableContainerName);
        }
        #endregion

        #region Storage Methods
        /// <summary>
        /// Cambia entre el storage primario y secundario, se usa cuando el storage primario tiene algun problema
        /// </summary>
        private void ChangeStorageAccount()
        {
            // Swaps the two strings but rebuilds nothing. Callers follow it with GetStorageAccount
            // so the clients actually point at the new primary.
            try
            {
                string conexionPrincipal = PrimaryConnection;

                PrimaryConnection = SecondaryConnection;
                SecondaryConnection = conexionPrincipal;
            }
            catch (StorageException sEx)
            {
                sEx.WriteToEventLog();
            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
            }
        }

        /// <summary>
        /// Obtiene la estructura general del storage
        /// </summary>
        private void GetStorageAccount()
        {
            try
            {
                // Only reads PrimaryConnection, so after a swap this builds clients for the other
                // account. Existing container, queue and table references keep the old clients
                // until their Get* method runs again.
                StorageAccount = CloudStorageAccount.Parse(PrimaryConnection);
                BlobClient = StorageAccount.CreateCloudBlobClient();
                QueueClient = StorageAccount.CreateCloudQueueClient();
                TableClient = StorageAccount.CreateCloudTableClient();
            }
            catch (StorageException sEx)
            {
                Console.WriteLine(sEx.Message);
                sEx.WriteToEventLog();
                // Swaps to the other connection string and rebuilds. No attempt counter is passed
                // here, unlike the container methods.
                ChangeStorageAccount();
                GetStorageAccount();

            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
            }
        }

        /// <summary>
        /// Obtiene el containero especificado
        /// </summary>
        /// <param name="containerName">Nombre del contenedor</param>
        private void GetBlobContainer(string containerName, int reIntentos = 0)
        {
            try
            {
                // Replaces the shared BlobContainer before any server call, so it is set even if
                // creation below fails.
                BlobContainer = BlobClient.GetContainerReference(containerName);

                // Exponential retry with a 5 second base and 3 attempts inside the SDK, on top of
                // the manual retries in the catch block.
                BlobRequestOptions blobRequestOptions = new BlobRequestOptions
                {
                    RetryPolicy = new ExponentialRetry(TimeSpan.FromSeconds(5), 3),
                    MaximumExecutionTime = TimeSpan.FromMinutes(10),
                    ServerTimeout = TimeSpan.FromMinutes(10)    //10 Minutos
                };

                // DefaultRequestOptions belongs to the blob client, so these options apply to
                // every container created from BlobClient, not just this one.
                BlobContainer.ServiceClient.DefaultRequestOptions = blobRequestOptions;

                // Makes a missing container exist before uploads and listings use it.
                BlobContainer.CreateIfNotExists();

                // Blob-level public access: anonymous readers can fetch a blob by URL but cannot
                // list the container.
                BlobContainer.SetPermissions(
                    new BlobContainerPermissions
                    {
                        PublicAccess = BlobContainerPublicAccessType.Blob
                    });

            }
            catch (StorageException sEx)
            {
                // reIntentos starts at 0 and rises by one per retry. Calls run with 0, 1, 2 and 3,
                // and the fourth failure returns here, leaving BlobContainer as the last reference
                // made.
                if (reIntentos >= _maxIntentos) return;

                if (sEx.InnerException is System.TimeoutException)
                {
                    String ExMsg = sEx.InnerException.Message;
                }

                Console.WriteLine(sEx.Message);

                sEx.WriteToEventLog();
                // Each failed attempt alternates accounts, so with three retries the attempts go
                // primary, secondary, primary, secondary.
                ChangeStorageAccount();
                GetStorageAccount();

                reIntentos++;

                GetBlobContainer(containerName, reIntentos);
            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
            }
        }

        /// <summary>
        /// Obtiene el containero especificado
        /// </summary>
        /// <param name="queueContainerName">"Nombre del contenedor"</param>
        private async void GetQueueContainer(string queueContainerName, int reIntentos = 0)
        {
            try
            {
                // QueueContainer is assigned before the first await, so it is set when this async
                // void method returns to its caller, even though creation may still be running.
                QueueContainer = QueueClient.GetQueueReference(queueContainerName);

                QueueRequestOptions queueRequestOptions = new QueueRequestOptions
                {
                    RetryPolicy = new ExponentialRetry(TimeSpan.FromSeconds(10), 3),
                    MaximumExecutionTime = TimeSpan.FromMinutes(10),
                    ServerTimeout = TimeSpan.FromMinutes(10)    //10 Minutos
                };

                // As with blobs, these request options go on the shared queue client and use a 10
                // second retry base.
                QueueContainer.ServiceClient.DefaultRequestOptions = queueRequestOptions;
                await QueueContainer.CreateIfNotExistsAsync();

            }
            catch (StorageException ex)
            {
                // Counts from 0 like GetBlobContainer, allowing up to four attempts. The recursive
                // call is not awaited because this method is async void.
                if (reIntentos >= _maxIntentos) return;
                Console.WriteLine(ex.Message);
                ex.WriteToEventLog();
                ChangeStorageAccount();
                GetStorageAccount();
                GetQueueContainer(queueContainerName, reIntentos + 1);
            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
            }
        }

        /// <summary>
        /// Obtiene el containero especificado
        /// </summary>
        /// <param name="ContainerName">"Nombre del contenedor"</param>
        private void GetTableContainer(string ContainerName, int reIntentos = 0)
        {
            try
            {
                // The reference is assigned first, so TableContainer.Name is usable even when
                // CreateIfNotExists fails.
                TableContainer = TableClient.GetTableReference(ContainerName);
                TableRequestOptions tableRequestOptions = new TableRequestOptions
                {
                    RetryPolicy = new ExponentialRetry(TimeSpan.FromSeconds(5), 3),
                    MaximumExecutionTime = TimeSpan.FromMinutes(10),
                    ServerTimeout = TimeSpan.FromMinutes(10)    //10 Minutos
                };

                TableContainer.ServiceClient.DefaultRequestOptions = tableRequestOptions;

                TableContainer.CreateIfNotExists();
            }
            catch (StorageException sEx)
            {
                // Same bound as the other container methods: attempts with reIntentos 0 to 3, then
                // give up silently.
                if (reIntentos >= _maxIntentos) return;
                Console.WriteLine(sEx.Message);
                sEx.WriteToEventLog();
                ChangeStorageAccount();
                GetStorageAccount();
                GetTableContainer(ContainerName, reIntentos + 1);
            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
            }
        }
        #endregion

        #region Blob
        /// <summary>
        /// Sube la entidad seleccionada a el storage en el blob (file)
        /// </summary>
        /// <param name="blobName">Nombre del blob (file)</param>
        /// <param name="blob">Entidad a subir</param>
        /// <returns>Task (null si hay error) que retorna CloudBlockBlob(blob)</returns>
        public async Task<CloudBlockBlob> UploadBlob(string blobName, object blob, string containerName = null, string contentType = "text/xml; encoding='ISO-8859-1'", int retryTimes = 0)
        {
            try
            {
                // retryTimes starts at 0, so attempts run with 0, 1, 2 and 3. A fifth call with 4
                // returns null.
                if (retryTimes > 3)
                {
                    return null;
                }

                // Without a name, the current default container is used and its name stored. Given
                // a name, GetBlobContainer rebinds the shared BlobContainer and creates the
                // container if needed.
                if (containerName == null && BlobContainer != null) containerName = BlobContainer.Name; else GetBlobContainer(containerName);

                CloudBlockBlob cloudBlockBlob = BlobContainer.GetBlockBlobReference(blobName);
                cloudBlockBlob.Properties.ContentType = contentType;

                // BinaryFormatter needs the object graph to be serializable. A failure here lands
                // in the general catch and yields null.
                IFormatter formatter = new BinaryFormatter();
                using (MemoryStream stream = new MemoryStream())
                {
                    formatter.Serialize(stream, blob);
                    // Rewinds the stream after serializing so the upload reads from the first
                    // byte.
                    stream.Position = 0;

                    cloudBlockBlob.UploadFromStream(stream);
                }

                // The reference carries the blob's URI for callers.
                return cloudBlockBlob; //Retorna el blob para luego ser usada su URL
            }
            catch (StorageException sEx)
            {
                sEx.WriteToEventLog();
                // Only this exact HResult is retried. Any other StorageException is logged and
                // ends in null.
                if (sEx.HResult == -2146233088)
                {
                    if (sEx.InnerException is System.TimeoutException)
                    {
                        var retDouble = retryTimes;
                        retryTimes = retDouble + 1;

                        // Retries the whole upload with the same arguments. containerName was
                        // filled at the container-selection step, so the retry goes through
                        // GetBlobContainer again.
                        var returnBlob = await UploadBlob(blobName, blob, containerName, contentType, retryTimes);
                        Console.WriteLine("OK:" + blobName);

                        return returnBlob;

                    }
                    else
                    {
                        if (sEx.InnerException is System.Net.WebException)
                        {
                            var WebEx = (System.Net.WebException)sEx.InnerException;
                            var WebResp = (System.Net.HttpWebResponse)WebEx.Response;
                            // Matched by the exact status text. The retry's GetBlobContainer call
                            // runs CreateIfNotExists, which is how a deleted container gets
                            // recreated before the second upload.
                            if (WebResp.StatusDescription == "The specified container does not exist.")
                            {
                                var TargetPath = WebResp.ResponseUri.AbsolutePath;
                                var retDouble = retryTimes;
                                retryTimes = retDouble + 1;

                                var returnBlob = await UploadBlob(blobName, blob, containerName, contentType, retryTimes);
                                Console.WriteLine("OK:" + TargetPath);

                                return returnBlob;
                            }
                            else
                            {
                                return null;
                            }
                        }
                        else
                        {
                            return null;
                        }

                    }

                }
                else
                {
                    return null;
                }

            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
                return null;
            }
        }

        /// <summary>
        /// Sube el archivo PNG al storage
        /// </summary>
        /// <param name="blobName">Nombre del blob (file)</param>
        /// <param name="blob">Entidad a subir</param>
        /// <returns>Task (null si hay error) que retorna CloudBlockBlob(blob)</returns>
        public async Task<CloudBlockBlob> UploadBlob_Imagen(string blobName, object blob, string containerName = null, string contentType = "image/png")
        {
            try
            {
                // Same container selection as UploadBlob, so a given name rebinds the shared
                // default.
                if (containerName == null && BlobContainer != null) containerName = BlobContainer.Name; else GetBlobContainer(containerName);

                CloudBlockBlob cloudBlockBlob = BlobContainer.GetBlockBlobReference(blobName);
                cloudBlockBlob.Properties.ContentType = contentType;

                // blob must be a byte[]. Any other type throws InvalidCastException, which the
                // general catch turns into null. The stream is read-only over the caller's array.
                using (MemoryStream stream = new MemoryStream((byte[])blob, false))
                {
                    await cloudBlockBlob.UploadFromStreamAsync(stream);
                }

                // Writes the locally set properties, including ContentType, back to the blob after
                // the upload.
                cloudBlockBlob.SetProperties();

                return cloudBlockBlob; //Retorna el blob para luego ser usada su URL
            }
            catch (StorageException sEx)
            {
                sEx.WriteToEventLog();
                return null;
            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
                return null;
            }
        }

        /// <summary>
        /// Sube el archivo PDF al storage
        /// </summary>
        /// <param name="blobName">Nombre del blob (file)</param>
        /// <param name="blob">Entidad a subir</param>
        /// <returns>Task (null si hay error) que retorna CloudBlockBlob(blob)</returns>
        public async Task<CloudBlockBlob> UploadBlob_PDF(string blobName, object blob, string containerName = null, string contentType = "application/pdf")
        {
            try
            {
                // The PDF variant differs from UploadBlob_Imagen only in its default content type.
                if (containerName == null && BlobContainer != null) containerName = BlobContainer.Name; else GetBlobContainer(containerName);

                CloudBlockBlob cloudBlockBlob = BlobContainer.GetBlockBlobReference(blobName);
                cloudBlockBlob.Properties.ContentType = contentType;

                using (MemoryStream stream = new MemoryStream((byte[])blob, false))
                {
                    await cloudBlockBlob.UploadFromStreamAsync(stream);
                }

                cloudBlockBlob.SetProperties();

                return cloudBlockBlob; //Retorna el blob para luego ser usada su URL
            }
            catch (StorageException sEx)
            {
                sEx.WriteToEventLog();
                return null;
            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
                return null;
            }
        }
        #endregion Blob

        #region Download

        /// <summary>
        /// Obtiene la entidad deseada como una clase
        /// </summary>
        /// <param name="blobName">Nombre del blob (file)</param>
        /// <returns>CloudBlockBlob (entidad deseada)</returns>
        public async Task<CloudBlockBlob> GetBlob(string blobName, string containerName = null, int intentos = 1)
        {
            // Runs outside the try block. GetBlobContainer handles its own errors, so a failed
            // rebind leaves the previous or partial BlobContainer in place.
            if (containerName == null && BlobContainer != null) containerName = BlobContainer.Name; else GetBlobContainer(containerName);
            try
            {
                CloudBlockBlob blob = BlobContainer.GetBlockBlobReference(blobName);
                // Makes a server call, so a missing blob surfaces here as BlobNotFound. On success
                // the returned reference holds current properties and metadata.
                await blob.FetchAttributesAsync();
                return blob;
            }
            catch (StorageException sEx)
            {
                // A missing blob is an expected outcome and returns null without failover. Other
                // storage errors go to the retry branch.
                if (sEx?.RequestInformation.ErrorCode == "BlobNotFound")
                {
                    return null;
                }
                else
                {
                    // intentos starts at 1, so attempts run with 1, 2 and 3, and the third failure
                    // returns null. The retry blocks on the recursive task's Result.
                    if (intentos < _maxIntentos)
                    {
                        Console.WriteLine(sEx.Message);
                        ChangeStorageAccount();
                        GetStorageAccount();
                        return GetBlob(blobName, containerName, intentos + 1).Result;
                    }
                    else return null;
                }

            }
            catch (Exception ex)
            {
                // Non-storage errors also yield null, so null from this method can mean missing,
                // failed or exhausted retries.
                Console.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Consulta la entidad deseada y devuele true si existe
        /// </summary>
        /// <param name="blobName">Nombre del blob (file)</param>
        /// <returns>True si existe, False si no existe</returns>
        public async Task<bool> ExistsBlob(string blobName, string containerName)
        {
            try
            {
                // Builds references from the client directly, so the shared BlobContainer is
                // neither read nor changed.
                var blobClient = this.BlobClient;
                var container = blobClient.GetContainerReference(containerName);
                var blockBlob = container.GetBlockBlobReference(blobName);

                return await blockBlob.ExistsAsync();
            }
            catch (Exception ex)
            {
                // Any failure reports false, so false does not distinguish a missing blob from an
                // unreachable account.
                return false;
            }

        }

        /// <summary>
        /// Obtiene todos los blobs del contenedor con estado "Nuevo"
        /// </summary>
        /// <returns>Retorna una lista con la colleccion de blobs de estado "Nuevo"</returns>
        public async Task<List<CloudBlockBlob>> GetAllBlobs(string containerName = null)
        {
            if (containerName == null && BlobContainer != null) containerName = BlobContainer.Name; else GetBlobContainer(containerName);
            List<CloudBlockBlob> lcbb = new List<CloudBlockBlob>();

            Console.WriteLine("** Obteniendo Blobs...");

            // Flat listing with metadata included, so blobs under virtual folders are returned and
            // the "estado" metadata can be checked without fetching each blob.
            var listBlobs = BlobContainer.ListBlobs(useFlatBlobListing: true, blobListingDetails: BlobListingDetails.Metadata);
            foreach (var item in listBlobs)
            {
                CloudBlockBlob cbb = item as CloudBlockBlob;

                if (cbb.Metadata.ContainsKey("estado"))
                {
                    // Keeps only blobs whose "estado" metadata equals the name of Estados.Nuevo.
                    // Blobs without that key are skipped.
                    if ((cbb.Metadata["estado"] == Estados.Nuevo.ToString()))
                    {
                        lcbb.Add(cbb);
                    }
                }
            }

            Console.WriteLine("** OK");

            return lcbb;
        }

        /// <summary>
        /// Obtiene los blobs bajo la ruta dada en el contenedor de la cuenta indicada
        /// </summary>
        /// <returns>Retorna la colleccion de blobs encontrados</returns>
        public async Task<IEnumerable<IListBlobItem>> GetBlobItemList(string containerName, string pathName, string accountName, string accountKey1)
        {
            // Builds a separate account from a format string filled with the account name and key.
            // It does not use or change the wrapper's clients, and it gets no failover.
            CloudStorageAccount backupStorageAccount = CloudStorageAccount.Parse(string.Format(TalsaTo.StaticConfig._connStringFormat, accountName, accountKey1));

            CloudBlobClient backupBlobClient = backupStorageAccount.CreateCloudBlobClient();
            CloudBlobContainer backupContainer = backupBlobClient.GetContainerReference(containerName);

            // pathName acts as a name prefix. With a flat listing, blobs in nested virtual folders
            // below it are included.
            var listaBlobs = backupContainer.ListBlobs(prefix: pathName, useFlatBlobListing: true, blobListingDetails: BlobListingDetails.None);

            return listaBlobs;
        }

        /// <summary>
        /// Obtiene y retorna un object del cloudblob, el cual debe ser serialicado para obtener la entidad deseada
        /// </summary>
        /// <param name="blob">CloudBlockBlob</param>
        /// <returns>Retorna el blob serializado como object</returns>
        public Task<object> DownloadBlob(CloudBlockBlob blob)
        {
            // Public entry point that starts the attempt counter at 1.
            return DownloadBlob(blob, 1);
        }

        private async Task<object> DownloadBlob(CloudBlockBlob blob, int intentos)
        {
            try
            {
                object blobObject;
                // Deserializes with a custom binder attached to the formatter.
                IFormatter formatter = new BinaryFormatter { Binder = new BinderTextoYBytes() };
                using (MemoryStream stream = new MemoryStream())
                {
                    await blob.DownloadToStreamAsync(stream);
                    // Rewinds the stream after the download so Deserialize reads from the start.
                    stream.Position = 0;
                    blobObject = formatter.Deserialize(stream);
                }

                return blobObject;
            }
            catch (StorageException sEx)
            {
                Console.WriteLine(sEx.Message);
                // Attempts run with 1, 2 and 3. The third storage failure is rethrown instead of
                // swallowed.
                if (intentos >= _maxIntentos) throw;
                ChangeStorageAccount();
                GetStorageAccount();
                return await DownloadBlob(blob, intentos + 1);
            }
            catch (Exception) //BinaryFormatter no funciona
            {
                // Any non-storage failure, such as content that BinaryFormatter cannot read,
                // downloads the blob again and returns its text as a string. This fallback has no
                // try, so its own errors propagate.
                using (MemoryStream stream = new MemoryStream())
                {
                    await blob.DownloadToStreamAsync(stream);
                    stream.Seek(0, SeekOrigin.Begin);
                    StreamReader reader = new StreamReader(stream);
                    object blobObject = reader.ReadToEnd();

                    return blobObject;
                }


            }
        }

        public string DownloadBlobString(CloudBlockBlob blob, Encoding encoding = null, bool XmlfileType = false)
        {
            // Public entry point that starts the attempt counter at 1.
            return DownloadBlobString(blob, encoding, XmlfileType, 1);
        }

        private string DownloadBlobString(CloudBlockBlob blob, Encoding encoding, bool XmlfileType, int intentos)
        {
            try
            {
                string Content = "";

                int index1 = 0, index2 = 0, x = 0, numero = 0, numero_anterior = 0;
                bool dentro = false, condicion = false;
                int iffin = 9;

                Content = blob.DownloadText(encoding);
                if (XmlfileType == true)
                {
                    // XML mode keeps the text from the first '<' through the last '>', dropping
                    // any bytes before or after the document.
                    Content = Content.Substring(Content.IndexOf("<"));
                    Content = Content.Substring(0, Content.LastIndexOf(">") + 1);

                }
                else
                {
                    // A '\0' at index 0 does not count, and with no later null index1 stays 0 and
                    // the scan starts at the text's beginning.
                    if (Content.LastIndexOf('\0') > 0)
                    {
                        // The text follows its 7-bit encoded length: 1 to 3 bytes, all but the last over 0x7F.
                        index1 = Content.LastIndexOf('\0') + 1;
                        while (Content[index1] > '\u007F') index1++;
                        index1++;
                    }

                    foreach (char caracter in Content)
                    {
                        numero = Convert.ToInt32(caracter);
                        numero_anterior = numero;
                        // Scanning starts after index1. x records the last position before the
                        // first character whose code is below 9 or equal to 11, and once condicion
                        // is set it stops moving. Tab, newline and carriage return (9, 10, 13) are
                        // kept.
                        if (index2 > index1)
                        {
                            if (condicion == false)
                            {
                                if (numero < iffin || numero == 11) // 11: the closing MessageEnd record
                                {
                                    condicion = true;
                                }
                                else
                                {
                                    x = index2;
                                }
                            }

                        }
                        index2++;
                    }

                    Content = Content.Substring(index1, x - index1 + 1);

                }
                return Content;

            }
            catch (StorageException sEx)
            {
                Console.WriteLine(sEx.Message);
                // Same bound as DownloadBlob: three attempts, then the StorageException is
                // rethrown. Only storage errors are caught, so others reach the caller.
                if (intentos >= _maxIntentos) throw;
                ChangeStorageAccount();
                GetStorageAccount();
                return DownloadBlobString(blob, encoding, XmlfileType, intentos + 1);
            }
        }

        /// <summary>
        /// Obtiene y retorna un byte[] de el cloudblob
        /// </summary>
        /// <param name="blob">Entidad CloudBlockBlob</param>
        /// <returns>Retorna el blob como byte[]</returns>
        public Task<byte[]> DownloadBlobToByteArray(CloudBlockBlob blob)
        {
            // Public entry point that starts the attempt counter at 1.
            return DownloadBlobToByteArray(blob, 1);
        }

        private async Task<byte[]> DownloadBlobToByteArray(CloudBlockBlob blob, int intentos)
        {
            try
            {
                // Loads the blob's current length so the array can be sized exactly before the
                // download.
                blob.FetchAttributes();
                long fileByteLength = blob.Properties.Length;

                byte[] myByteArray = new byte[fileByteLength];

                IFormatter formatter = new BinaryFormatter();

                // Fills the array from offset 0. The array length equals the fetched size, so the
                // whole blob fits.
                await blob.DownloadToByteArrayAsync(myByteArray, 0);
                return myByteArray;
            }
            catch (StorageException sEx)
            {
                Console.WriteLine(sEx.Message);
                // Three attempts in total, then the storage error is rethrown to the awaiting
                // caller.
                if (intentos >= _maxIntentos) throw;
                ChangeStorageAccount();
                GetStorageAccount();
                return await DownloadBlobToByteArray(blob, intentos + 1);
            }
        }

        #endregion Download

        #region Delete

        /// <summary>
        /// Elimina del blob la entidad dada
        /// </summary>
        /// <param name="blobName">Nombre del blob (file)</param>
        public async void DeleteBlob(string blobName, string containerName)
        {
            // Same container selection as the upload methods, run before the try.
            if (containerName == null && BlobContainer != null) containerName = BlobContainer.Name; else GetBlobContainer(containerName);

            try
            {
                CloudBlockBlob blob = BlobContainer.GetBlockBlobReference(blobName);
                // The existence check means a missing blob is simply skipped. Because the method
                // is async void, callers cannot await it, and every error is swallowed.
                if (await blob.ExistsAsync())
                {
                    await blob.DeleteAsync();
                }
            }
            catch (StorageException sEx)
            {
                return;
            }
            catch (Exception ex)
            {
                return;
            }

        }

        #endregion Delete

        #region Queue

        /// <summary>
        /// Sube una cola a Queue
        /// </summary>
        /// <param name="message">Mensaje que se enviara en la cola</param>
        public async void UploadQueue(string message, string containerName = null)
        {
            // Fire-and-forget wrapper: callers cannot await the send or learn whether it failed.
            await UploadQueue(message, containerName, 1);
        }

        private async Task UploadQueue(string message, string containerName, int intentos)
        {
            try
            {
                // Rebinding with a name calls async void GetQueueContainer. The reference is set
                // immediately, but queue creation may not have finished before the send below.
                if (containerName == null && QueueContainer != null) containerName = QueueContainer.Name; else GetQueueContainer(containerName);

                try
                {
                    CloudQueueMessage queue = new CloudQueueMessage(message);
                    await QueueContainer.AddMessageAsync(queue);
                }
                catch (StorageException sEx)
                {
                    Console.WriteLine(sEx.Message);
                    sEx.WriteToEventLog();
                    // Retries the send up to three attempts in total. Unlike most retry paths, it
                    // does not swap storage accounts first.
                    if (intentos < _maxIntentos) await UploadQueue(message, containerName, intentos + 1);
                }
                catch (Exception ex)
                {
                    ex.WriteToEventLog();
                }
            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
            }
        }

        /// <summary>
        /// Obtiene la cola que este almancenada en el 'queueContainerName'
        /// </summary>
        /// <returns>Retorn el contenido del mensaje de la cola como string</returns>
        public async Task<string> GetQueue(string containerName = null, bool deleteQueue = true)
        {
            if (containerName == null && QueueContainer != null) containerName = QueueContainer.Name; else GetQueueContainer(containerName);
            try
            {
                // Receiving a message hides it from other readers for the visibility timeout. It
                // is not removed until DeleteMessageAsync runs.
                CloudQueueMessage queue = await QueueContainer.GetMessageAsync();

                if (queue != null)
                {
                    string msg = queue.AsString;

                    // When deleteQueue is false, the message stays in the queue and becomes
                    // visible again once its timeout ends.
                    if (deleteQueue) await QueueContainer.DeleteMessageAsync(queue);

                    return queue.AsString;
                }
                else return null;

            }
            catch (StorageException sEx)
            {
                Console.WriteLine(sEx.Message);
                return null;
            }
        }

        public async Task<CloudQueueMessage> GetQueueFull(string containerName = null)
        {
            if (containerName == null && QueueContainer != null) containerName = QueueContainer.Name; else GetQueueContainer(containerName);
            try
            {
                // Returns the whole message so the caller can later pass it to DeleteQueue, which
                // needs its id and pop receipt.
                return await QueueContainer.GetMessageAsync();

            }
            catch (StorageException sEx)
            {
                Console.WriteLine(sEx.Message);
                return null;
            }
        }

        /// <summary>
        /// Elimina la cola dada de querueContainer
        /// </summary>
        /// <param name="queue">Objero de tipo CloudQueueMessage, que representa la Cola</param>
        public async void DeleteQueue(CloudQueueMessage queue, string containerName = null)
        {
            // Deletes one message, not the queue. The message must come from a receive on this
            // queue, and a null message is ignored.
            if (containerName == null && QueueContainer != null) containerName = QueueContainer.Name; else GetQueueContainer(containerName);
            try
            {
                if (queue != null)
                {
                    await QueueContainer.DeleteMessageAsync(queue);
                }

            }
            catch (StorageException sEx)
            {
                Console.WriteLine(sEx.Message);
            }
        }

        /// <summary>
        /// Obtiene la cantidad de item's de la cola.
        /// </summary>
        public Task<int> GetQueueLength(string containerName = null)
        {
            return GetQueueLength(containerName, 1);
        }

        private async Task<int> GetQueueLength(string containerName, int intentos)
        {
            if (containerName == null && QueueContainer != null) containerName = QueueContainer.Name; else GetQueueContainer(containerName);

            try
            {
                int? appMessageCount = 0;

                // Stays null only if no queue was ever bound. In that case the length is reported
                // as 0.
                if (QueueContainer != null)
                {
                    // ApproximateMessageCount is filled only by FetchAttributesAsync and is
                    // approximate by design.
                    await QueueContainer.FetchAttributesAsync();
                    appMessageCount = QueueContainer.ApproximateMessageCount;

                    if (appMessageCount == null)
                        return 0;
                    else return (int)appMessageCount;
                }
                else
                    return 0;
            }
            catch (StorageException sEx)
            {
                Console.WriteLine(sEx.Message);
                // Three attempts in total, then the storage error is rethrown.
                if (intentos >= _maxIntentos) throw;
                ChangeStorageAccount();
                GetStorageAccount();
                return await GetQueueLength(containerName, intentos + 1);
            }

        }

        #endregion Queue

        #region Table

        /// <summary>
        /// Retorna la entidad dada para la tabla tableName
        /// </summary>
        /// <typeparam name="T">Tipo de dato de la entidad que se desea retornar de la tabla</typeparam>
        /// <param name="PartitionKey">LLave de particion</param>
        /// <param name="RowKey">Numero de fila de la entidad</param>
        /// <returns>Entidad T de la tabla dada</returns>
        public async Task<T> ReadTableEntity<T>(string PartitionKey, string RowKey, string containerName = null, int intentos = 1)
        {
            T entidad = default(T);
            // Only the table name is used below. GetTableContainer here ensures that the table
            // exists and rebinds the shared default.
            if (containerName == null && TableContainer != null) containerName = TableContainer.Name; else GetTableContainer(containerName);

            try
            {
                var table = TableClient.GetTableReference(containerName);

                // Untyped retrieve returns a DynamicTableEntity, or a null Result when no row has
                // this key pair.
                var retrieveOp = TableOperation.Retrieve(PartitionKey, RowKey);
                var TablaResultado = await table.ExecuteAsync(retrieveOp);

                if (TablaResultado.Result != null)
                {
                    // T needs a public parameterless constructor for Activator.
                    entidad = Activator.CreateInstance<T>();
                    var entidadDinamica = (DynamicTableEntity) TablaResultado.Result;
                    // Copies stored properties onto T by matching property names.
                    TableEntity.ReadUserObject(entidad, entidadDinamica.Properties,new OperationContext());
                    // The key, timestamp and ETag are not part of Properties, so they are set by
                    // reflection. T must expose public settable properties with these four names.
                    entidad.GetType().GetProperty("PartitionKey").SetValue(entidad, PartitionKey);
                    entidad.GetType().GetProperty("RowKey").SetValue(entidad, RowKey);
                    entidad.GetType().GetProperty("Timestamp").SetValue(entidad, entidadDinamica.Timestamp);
                    // Keeps the ETag, which a later Replace through UpdateTable needs.
                    entidad.GetType().GetProperty("ETag").SetValue(entidad, entidadDinamica.ETag);
                }
            }
            catch (StorageException sEx)
            {
                // After three failed attempts, default(T) is returned, the same value as a missing
                // row.
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(sEx.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    entidad = this.ReadTableEntity<T>(PartitionKey, RowKey, containerName, intentos + 1).Result;
                }


            }
            return entidad;
        }

        /// <summary>
        /// UPLOAD TABLE - Sube un item TableEntity a la tabla
        /// </summary>
        /// <param name="entity">Item de tipo TableEntity que sera subido a la tabla</param>
        public async void UploadTable(TableEntity entity, string containerName = null, int intentos = 1)
        {
            if (containerName == null && TableContainer != null) containerName = TableContainer.Name; else GetTableContainer(containerName);

            try
            {
                CloudTable table = TableClient.GetTableReference(containerName);
                // Insert never overwrites. An existing key fails with EntityAlreadyExists, which
                // is reported and not retried.
                TableOperation operation = TableOperation.Insert(entity);
                await table.ExecuteAsync(operation);
            }
            catch (StorageException sEx)
            {
                if (sEx?.RequestInformation?.ExtendedErrorInformation?.ErrorMessage != null)
                {
                    if (sEx.RequestInformation.ExtendedErrorInformation.ErrorCode == "EntityAlreadyExists")
                    {
                        Console.Write(sEx.RequestInformation.ExtendedErrorInformation.ErrorMessage);
                        return;
                    }
                    Console.Write(sEx.RequestInformation.ExtendedErrorInformation.ErrorMessage);
                }
                else
                    Console.WriteLine(sEx.Message);

                // Other errors swap accounts and retry up to three attempts. The recursive call is
                // not awaited because this method is async void.
                if (intentos < _maxIntentos)
                {
                    ChangeStorageAccount();
                    GetStorageAccount();

                    UploadTable(entity, containerName, intentos + 1);
                }


            }
        }

        /// <summary>
        /// Actualiza por reemplazo una entidad en la tabla.
        /// </summary>
        public async void UpdateTable(TableEntity entity, string containerName = null, int intentos = 1)
        {
            // The counter is raised before any work, so the default of 1 becomes 2 on the first
            // attempt.
            intentos++;
            // Calls arriving with a counter above 3 after the increment stop immediately.
            if (intentos > 1) if (intentos > _maxIntentos) return;

            if (containerName == null && TableContainer != null) containerName = TableContainer.Name; else GetTableContainer(containerName);

            try
            {
                CloudTable table = TableClient.GetTableReference(containerName);
                // Replace overwrites the whole stored entity and needs the entity's ETag from a
                // prior read.
                TableOperation operation = TableOperation.Replace(entity);
                await table.ExecuteAsync(operation);
            }
            catch (StorageException sEx)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(sEx.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    // Postfix increment passes the current value. The first attempt runs with 2
                    // and the retry raises it to 3, which fails the next check, so a default call
                    // makes at most two attempts.
                    UpdateTable(entity, containerName, intentos++);
                }
            }
        }
        #endregion Table
    }
}
