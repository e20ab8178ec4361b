/*
 * Wraps one Azure storage account's blob, queue and table services behind a class that keeps a
 * current blob container, queue and table, plus two connection strings that can be swapped. The
 * constructor parses the primary connection string into service clients. It can then resolve
 * initial containers, and each public method either re-resolves the container it is given or uses
 * the current one. On most storage failures the code swaps the primary and secondary connection
 * strings and rebuilds the clients, so later calls run against the other account. Blobs hold
 * objects serialized with BinaryFormatter, queues carry strings, and table reads map entities onto
 * model classes.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Queue;
using Microsoft.WindowsAzure.Storage.Table;
using Microsoft.WindowsAzure.Storage.RetryPolicies;
using System;
using System.Collections.Generic;
using System.IO;

using System.Runtime.Serialization.Formatters.Binary;
using TalsaTo.Model;
using System.Linq;

namespace StorageAccountWrapper
{
    /// <summary>
    /// Storage Account Manager
    /// </summary>
    public class StorageAccountWrapperCustom
    {
       
        /// <summary>
        /// Propiedades
        /// </summary>
        CloudStorageAccount StorageAccount { get; set; }
        /// <summary>
        /// Service clients are rebuilt by GetStorageAccount each time the connection strings are
        /// swapped; the container properties below are the current targets that methods fall back
        /// to when no container name is passed.
        /// </summary>
        CloudBlobClient BlobClient { get; set; }
        CloudBlobContainer BlobContainer { get; set; }
        CloudQueueClient QueueClient { get; set; }
        CloudQueue QueueContainer { get; set; }
        CloudTableClient TableClient { get; set; }
        CloudTable TableContainer { get; set; }
        /// <summary>
        /// Only PrimaryConnection is ever parsed; SecondaryConnection just waits to be swapped in
        /// by ChangeStorageAccount.
        /// </summary>
        string PrimaryConnection { get; set; }
        string SecondaryConnection { get; set; }
        /// <summary>
        /// Attempt counters start at 1, so with 3 a failing operation is tried on the primary, then
        /// the secondary, then the primary again before giving up.
        /// </summary>
        private int _maxIntentos = 3; //Intentos totales: 3


        /// <summary>
        /// Constructor
        /// </summary>
        public StorageAccountWrapperCustom(string connString, string connString2, string blobContainerName = null, string queueContainerName = null, string tableContainerName = null)
        {
            // Both connection strings must be set before GetStorageAccount, which parses
            // PrimaryConnection, and the clients it creates must exist before any container lookup
            // below.
            PrimaryConnection = connString;
            SecondaryConnection = connString2;
            GetStorageAccount();

            //Si el contenedor se pasó como parámetro obtenemos el contenedor
            if (blobContainerName != null) this.GetBlobContainer(blobContainerName);

            // Queue and table lookups can retry against the swapped account, so a failure here may
            // leave the object pointing at the secondary connection after construction.
            if (queueContainerName != null) this.GetQueueContainer(queueContainerName);

            if (tableContainerName != null) this.GetTableContainer(tableContainerName);
        }
        /// <summary>
        /// Swaps the two connection strings in place; each call alternates between them, so two
        /// failures in a row land back on the original primary.
        /// </summary>
        void ChangeStorageAccount()
        {
            try
            {
                // The old primary is held in a local because the first assignment overwrites it.
                var conPri = PrimaryConnection;
                PrimaryConnection = SecondaryConnection;
                SecondaryConnection = conPri;
            }
            catch (StorageException ex)
            {
                ex.WriteToEventLog();
            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
            }
        }
        /// <summary>
        /// Builds the account and all three service clients from whatever PrimaryConnection holds
        /// at the moment, replacing earlier clients.
        /// </summary>
        void GetStorageAccount()
        {
            try
            {
                StorageAccount = CloudStorageAccount.Parse(PrimaryConnection);
                BlobClient = StorageAccount.CreateCloudBlobClient();
                QueueClient = StorageAccount.CreateCloudQueueClient();
                TableClient = StorageAccount.CreateCloudTableClient();
            }
            catch (StorageException se)
            {
                Console.WriteLine(se.Message);
                se.WriteToEventLog();
                // A StorageException swaps the connection strings and tries again with the other
                // one; there is no attempt counter on this path.
                ChangeStorageAccount();
                GetStorageAccount();
            }
            catch (Exception ex2)
            {
                // Any other exception is only logged, so the client properties keep their previous
                // values.
                ex2.WriteToEventLog();
            }
        }
        /// <summary>
        /// Resolves the named container, installs default request options on its client and creates
        /// the container if absent; it makes this container the current BlobContainer for later
        /// calls.
        /// </summary>
        async void GetBlobContainer(string containerName)
        {
            try
            {
                BlobContainer = BlobClient.GetContainerReference(containerName);
                // Exponential retry starting at 5 seconds with 3 attempts, and a 10-minute limit
                // per operation and per server call.
                BlobRequestOptions defaultRequestOptions = new BlobRequestOptions
                {
                    RetryPolicy = new ExponentialRetry(TimeSpan.FromSeconds(5), 3),
                    MaximumExecutionTime = TimeSpan.FromMinutes(10),
                    ServerTimeout = TimeSpan.FromMinutes(10)
                };
                BlobContainer.ServiceClient.DefaultRequestOptions = defaultRequestOptions;
                BlobContainer.CreateIfNotExists();
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ex.WriteToEventLog();
                ChangeStorageAccount();
                // After one swap the container is fetched again from the new client without
                // setting the request options; a second failure is only logged.
                GetStorageAccount();
                try
                {
                    BlobContainer = BlobClient.GetContainerReference(containerName);
                    BlobContainer.CreateIfNotExists();
                }
                catch (Exception ex3)
                {
                    ex3.WriteToEventLog();
                }
            }
            catch (Exception ex2)
            {
                ex2.WriteToEventLog();
            }
        }
        /// <summary>
        /// Same pattern as the blob version, but the storage-failure path recurses with an attempt
        /// counter so it swaps accounts at most twice.
        /// </summary>
        async void GetQueueContainer(string queueContainerName, int intentos = 1)
        {
            try
            {
                QueueContainer = QueueClient.GetQueueReference(queueContainerName);
                QueueRequestOptions defaultRequestOptions = new QueueRequestOptions
                {
                    RetryPolicy = new ExponentialRetry(TimeSpan.FromSeconds(10), 3),
                    MaximumExecutionTime = TimeSpan.FromMinutes(10),
                    ServerTimeout = TimeSpan.FromMinutes(10)
                };
                this.QueueContainer.ServiceClient.DefaultRequestOptions = defaultRequestOptions;
                await this.QueueContainer.CreateIfNotExistsAsync();
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ex.WriteToEventLog();
                // Stops once the attempt number reaches _maxIntentos; with the default 3, attempts
                // 1 and 2 swap and retry, attempt 3 returns after logging.
                if (intentos >= _maxIntentos) return;
                ChangeStorageAccount();
                GetStorageAccount();
                this.GetQueueContainer(queueContainerName, intentos + 1);
            }
            catch (Exception ex2)
            {
                ex2.WriteToEventLog();
            }
        }
        /// <summary>
        /// Table counterpart of GetQueueContainer: resolves the table, sets default options,
        /// creates it if missing, and retries on another account up to _maxIntentos attempts.
        /// </summary>
        async void GetTableContainer(string tableContainerName, int intentos = 1)
        {
            try
            {
                TableContainer = TableClient.GetTableReference(tableContainerName);
                TableRequestOptions defaultRequestOptions = new TableRequestOptions
                {
                    RetryPolicy = new ExponentialRetry(TimeSpan.FromSeconds(5), 3),
                    MaximumExecutionTime = TimeSpan.FromMinutes(10),
                    ServerTimeout = TimeSpan.FromMinutes(10)
                };
                this.TableContainer.ServiceClient.DefaultRequestOptions = defaultRequestOptions;
                await this.TableContainer.CreateIfNotExistsAsync();
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ex.WriteToEventLog();
                if (intentos >= _maxIntentos) return;
                ChangeStorageAccount();
                GetStorageAccount();
                this.GetTableContainer(tableContainerName, intentos + 1);
            }
            catch (Exception ex2)
            {
                ex2.WriteToEventLog();
            }
        }
        /// <summary>
        /// Serializes any object with BinaryFormatter and uploads the bytes as a block blob,
        /// returning the blob reference, or null on any exception after logging it.
        /// </summary>
        public async System.Threading.Tasks.Task<CloudBlockBlob> UploadBlob(string blobName, Object blob, string containerName = null, string contentType = "text/xml; encoding='ISO-8859-1'")
        {
            try
            {
                // A given name replaces the current container; with no name the current container
                // is reused.
                if (containerName != null)
                {
                    this.GetBlobContainer(containerName);
                }
                else if (this.BlobContainer != null)
                {
                    containerName = this.BlobContainer.Name;
                }
                else
                {
                    this.GetBlobContainer(containerName);
                }
                CloudBlockBlob blockBlob = BlobContainer.GetBlockBlobReference(blobName);
                // Content type is only metadata on the blob; the body is always BinaryFormatter
                // output whatever type is declared.
                blockBlob.Properties.ContentType = contentType;
                BinaryFormatter formatter = new BinaryFormatter();
                using (var stream = new MemoryStream())
                {
                    formatter.Serialize(stream, blob);
                    // The stream is rewound after writing so the upload reads from byte 0 instead
                    // of from the end.
                    stream.Position = 0;
                    await blockBlob.UploadFromStreamAsync(stream);
                }
                return blockBlob;
            }
            catch (StorageException ex)
            {
                ex.WriteToEventLog();
                return null;
            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
                return null;
            }
        }
        /// <summary>
        /// Returns a reference to an existing blob with its properties and metadata loaded, or null
        /// when fetching them fails.
        /// </summary>
        public async System.Threading.Tasks.Task<CloudBlockBlob> GetBlob(string blobName, String containerName = null)
        {
            if (containerName != null)
            {
                this.GetBlobContainer(containerName);
            }
            else if (this.BlobContainer != null)
            {
                containerName = this.BlobContainer.Name;
            }
            else
            {
                this.GetBlobContainer(containerName);
            }
            try
            {
                CloudBlockBlob blob = this.BlobContainer.GetBlockBlobReference(blobName);
                // FetchAttributesAsync is what fails for a missing blob, so a null result covers
                // both a missing blob and a storage error.
                await blob.FetchAttributesAsync();
                return blob;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                // A read failure swaps to the other account for later calls but does not retry
                // this one.
                ChangeStorageAccount();
                GetStorageAccount();
                return null;
            }

        }
        /// <summary>
        /// Lists every blob in the container, flattened across virtual folders, and keeps only
        /// block blobs whose "estado" metadata equals the string form of Estados.Nuevo.
        /// </summary>
        public async System.Threading.Tasks.Task<List<CloudBlockBlob>> GetAllBlobs(String containerName = null)
        {
            if (containerName != null)
            {
                this.GetBlobContainer(containerName);
            }
            else if (this.BlobContainer != null)
            {
                containerName = this.BlobContainer.Name;
            }
            else
            {
                this.GetBlobContainer(containerName);
            }
            List<CloudBlockBlob> lcbb = new List<CloudBlockBlob>();
            Console.WriteLine("** Obteniendo Blobs...");
            // Requesting Metadata in the listing fills cbb.Metadata for each item, so no per-blob
            // fetch is needed before the check below.
            var blobs = this.BlobContainer.ListBlobs(null, true, BlobListingDetails.Metadata);
            foreach (var item in blobs)
            {
                // The as-cast drops page blobs, append blobs and directory entries, which come
                // back as other types.
                CloudBlockBlob cbb = item as CloudBlockBlob;
                if (cbb != null && cbb.Metadata.ContainsKey("estado"))
                {
                    if (cbb.Metadata["estado"] == Estados.Nuevo.ToString())
                    {
                        lcbb.Add(cbb);
                    }
                }


            }
            Console.WriteLine("** OK");
            return lcbb;
        }
        /// <summary>
        /// Downloads a whole blob into memory and deserializes it with BinaryFormatter through the
        /// BinderTextoYBytes binder, the reverse of UploadBlob.
        /// </summary>
        public async System.Threading.Tasks.Task<Object> DownloadBlob(CloudBlockBlob blob)
        {

            try
            {
                BinaryFormatter formatter = new BinaryFormatter { Binder = new BinderTextoYBytes() };
                Object blobObject;
                using (var stream = new MemoryStream())
                {
                    await blob.DownloadToStreamAsync(stream);
                    // Deserialization must start at the beginning of the stream that the download
                    // just filled.
                    stream.Position = 0;
                    blobObject = formatter.Deserialize(stream);
                }

                return blobObject;
            }
            catch (StorageException ex)
            {
                // Only storage errors are turned into null; a deserialization error propagates to
                // the caller.
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return null;
            }
        }
        /// <summary>
        /// Returns the raw blob bytes in an array sized from the blob's Length property.
        /// </summary>
        public async System.Threading.Tasks.Task<byte[]> DownloadBlobToByteArray(CloudBlockBlob blob)
        {
            try
            {
                // FetchAttributes fills Properties.Length; without it the length would be 0 and
                // the download target would be empty. A zero-length blob yields an empty array.
                blob.FetchAttributes();
                long fileByteLength = blob.Properties.Length;
                byte[] myByteArray = new byte[fileByteLength];

                await blob.DownloadToByteArrayAsync(myByteArray, 0);
                return myByteArray;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return null;
            }
        }
        /// <summary>
        /// Deletes the blob only if it exists; every exception is swallowed, so callers get no
        /// signal of failure and, as an async void method, cannot await completion.
        /// </summary>
        public async void DeleteBlob(string blobName, string containerName)
        {
            if (containerName != null)
            {
                this.GetBlobContainer(containerName);
            }
            else if (this.BlobContainer != null)
            {
                containerName = this.BlobContainer.Name;
            }
            else
            {
                this.GetBlobContainer(containerName);
            }
            try
            {
                CloudBlockBlob blob = BlobContainer.GetBlockBlobReference(blobName);
                var get = await blob.ExistsAsync();
                if (get)
                {
                    await blob.DeleteAsync();
                }
            }
            catch (StorageException)
            {
            }
            catch (Exception)
            {
            }


        }
        /// <summary>
        /// Posts a string message to the given or current queue; a storage failure on the async
        /// send is followed by one synchronous resend to the same queue.
        /// </summary>
        public async void UploadQueue(string message, string containerName = null)
        {
            try
            {
                if (containerName != null)
                {
                    this.GetQueueContainer(containerName);
                }
                else if (this.QueueContainer != null)
                {
                    containerName = this.QueueContainer.Name;
                }
                else
                {
                    this.GetQueueContainer(containerName);
                }
                try
                {
                    CloudQueueMessage queue = new CloudQueueMessage(message);
                    await this.QueueContainer.AddMessageAsync(queue);

                }
                catch (StorageException ex)
                {
                    Console.WriteLine(ex.Message);
                    ex.WriteToEventLog();
                    // If this resend throws, the exception leaves the inner try and is logged by
                    // the outer catch.
                    this.QueueContainer.AddMessage(new CloudQueueMessage(message));
                }
                catch (Exception ex2)
                {
                    ex2.WriteToEventLog();
                }
            }
            catch (Exception ex)
            {
                ex.WriteToEventLog();
            }
        }
        /// <summary>
        /// Dequeues one message and returns its text, or null when the queue is empty or the call
        /// fails.
        /// </summary>
        public async System.Threading.Tasks.Task<string> GetQueue(string containerName = null, bool deleteQueue = true)
        {
            if (containerName != null)
            {
                this.GetQueueContainer(containerName);
            }
            else if (this.QueueContainer != null)
            {
                containerName = this.QueueContainer.Name;
            }
            else
            {
                this.GetQueueContainer(containerName);
            }
            try
            {
                // A received message becomes invisible for the visibility timeout and reappears
                // afterwards unless it is deleted.
                CloudQueueMessage queue = await this.QueueContainer.GetMessageAsync();
                if (queue != null)
                {
                    // With deleteQueue false the message is read but left to reappear later, so it
                    // can be received again.
                    if (deleteQueue) await this.QueueContainer.DeleteMessageAsync(queue);
                    return queue.AsString;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Returns the whole message object so the caller can delete it later through DeleteQueue,
        /// which needs its pop receipt.
        /// </summary>
        public async System.Threading.Tasks.Task<CloudQueueMessage> GetQueueFull(string containerName = null)
        {
            if (containerName != null)
            {
                this.GetQueueContainer(containerName);
            }
            else if (this.QueueContainer != null)
            {
                containerName = this.QueueContainer.Name;
            }
            else
            {
                this.GetQueueContainer(containerName);
            }
            try
            {
                return await this.QueueContainer.GetMessageAsync();
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                return null;
            }
        }
        /// <summary>
        /// Deletes a message previously obtained from GetQueueFull; a null message is ignored, and
        /// storage errors are only printed.
        /// </summary>
        public async void DeleteQueue(CloudQueueMessage queue, string containerName = null)
        {
            if (containerName != null)
            {
                this.GetQueueContainer(containerName);
            }
            else if (this.QueueContainer != null)
            {
                containerName = this.QueueContainer.Name;
            }
            else
            {
                this.GetQueueContainer(containerName);
            }
            try
            {
                if (queue != null)
                {
                    await this.QueueContainer.DeleteMessageAsync(queue);
                }
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
            }


        }
        /// <summary>
        /// Returns the service's approximate message count, or 0 when there is no queue, the count
        /// is absent, or the call fails.
        /// </summary>
        public async System.Threading.Tasks.Task<int> GetQueueLength(string containerName = null)
        {
            if (containerName != null)
            {
                this.GetQueueContainer(containerName);
            }
            else if (this.QueueContainer != null)
            {
                containerName = this.QueueContainer.Name;
            }
            else
            {
                this.GetQueueContainer(containerName);
            }
            try
            {
                int? appMessageCount = 0;
                if (this.QueueContainer != null)
                {
                    // ApproximateMessageCount is only filled after FetchAttributesAsync; before
                    // that it is null.
                    await this.QueueContainer.FetchAttributesAsync();
                    appMessageCount = this.QueueContainer.ApproximateMessageCount;
                    if (appMessageCount == null)
                    {
                        return 0;
                    }
                    else
                    {
                        return (int)appMessageCount;
                    }
                }
                else
                {
                    return 0;
                }
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return 0;
            }



        }
        /// <summary>
        /// Inserts one entity into the named or current table, retrying on the swapped account up
        /// to _maxIntentos attempts.
        /// </summary>
        public async void UploadTable(TableEntity entity, string containerName = null, int intentos = 1)
        {
            if (containerName != null)
            {
                this.GetTableContainer(containerName);
            }
            else if (this.TableContainer != null)
            {
                containerName = TableContainer.Name;
            }
            else
            {
                this.GetTableContainer(containerName);
            }
            try
            {
                // The operation runs against a fresh reference from the current TableClient, so
                // after a swap it reaches the table on the new account.
                CloudTable table = this.TableClient.GetTableReference(containerName);
                // Insert fails if an entity with the same PartitionKey and RowKey already exists,
                // and that StorageException goes through the same swap-and-retry path.
                TableOperation to = TableOperation.Insert(entity);
                await table.ExecuteAsync(to);
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                if (intentos >= _maxIntentos) return;
                ChangeStorageAccount();
                GetStorageAccount();
                this.UploadTable(entity, containerName, intentos + 1);

            }
        }
        /// <summary>
        /// Deletes every entity sharing the given entity's PartitionKey, not just that entity, in
        /// batches, with the same retry scheme as UploadTable.
        /// </summary>
        public async void DeleteTable(TableEntity entity, string containerName = null, int intentos = 1)
        {
            if (containerName != null)
            {
                this.GetTableContainer(containerName);
            }
            else if (this.TableContainer != null)
            {
                containerName = TableContainer.Name;
            }
            else
            {
                this.GetTableContainer(containerName);
            }
            try
            {
                // A "*" ETag on the argument matches any version; the entities actually deleted
                // are the ones returned by the query below.
                entity.ETag = "*";
                CloudTable table = this.TableClient.GetTableReference(containerName);
                TableBatchOperation tb = new TableBatchOperation();
                TableQuery<TableEntity> rangeQuery = new TableQuery<TableEntity>()
              .Where(TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, entity.PartitionKey));

                foreach (TableEntity ent in table.ExecuteQuery(rangeQuery))
                {
                    tb.Add(TableOperation.Delete(ent));
                    // A table batch holds at most 100 operations, so each full batch is sent and a
                    // new one started; 250 matching entities go out as 100, 100 and 50.
                    if (tb.Count == 100)
                    {
                        await table.ExecuteBatchAsync(tb);
                        tb = new TableBatchOperation();
                    }
                }
                // The last partial batch is flushed here; an empty partition sends nothing.
                if (tb.Count > 0)
                {
                    await table.ExecuteBatchAsync(tb);
                }
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                if (intentos >= _maxIntentos) return;
                ChangeStorageAccount();
                GetStorageAccount();
                this.DeleteTable(entity, containerName, intentos + 1);

            }
        }
        /// <summary>
        /// Returns all Table_WCFUploadModel rows whose RowKey equals the argument, sorted by
        /// NroLinea, or null when none match.
        /// </summary>
        public List<Table_WCFUploadModel> GetEntitieOfWCFUpload_by_BasicInfo(string RowKey, string containerName = null)
        {
            if (containerName != null)
            {
                this.GetTableContainer(containerName);
            }
            else if (this.TableContainer != null)
            {
                containerName = TableContainer.Name;
            }
            else
            {
                this.GetTableContainer(containerName);
            }
            try
            {
                string filterParticion = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);
                CloudTable table = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFUploadModel> query = new TableQuery<Table_WCFUploadModel>().Where(filterParticion);

                // Sorting happens in memory after the whole result is read.
                var resultado = table.ExecuteQuery(query).OrderBy(p => p.NroLinea).ToList();
                if (resultado.Count > 0)
                {
                    return resultado;
                }
                else
                {
                    return null;
                }

            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // On a storage error it swaps accounts and runs GetEntitieOfWCFUpload_by_RowKey,
                // which uses the same RowKey filter, once on the new account.
                return GetEntitieOfWCFUpload_by_RowKey(RowKey, containerName);
            }
        }
        /// <summary>
        /// Same RowKey query and ordering as above, but a storage failure swaps accounts and
        /// returns null without retrying.
        /// </summary>
        public List<Table_WCFUploadModel> GetEntitieOfWCFUpload_by_RowKey(string RowKey, string containerName = null)
        {
            if (containerName != null)
            {
                this.GetTableContainer(containerName);
            }
            else if (this.TableContainer != null)
            {
                containerName = TableContainer.Name;
            }
            else
            {
                this.GetTableContainer(containerName);
            }
            try
            {
                string filterParticion = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);
                CloudTable table = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFUploadModel> query = new TableQuery<Table_WCFUploadModel>().Where(filterParticion);

                var resultado = table.ExecuteQuery(query).OrderBy(p => p.NroLinea).ToList();
                if (resultado.Count > 0)
                {
                    return resultado;
                }
                else
                {
                    return null;
                }

            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return null;
            }
        }
        /// <summary>
        /// Returns the first Table_WRDocumento whose TrackID property matches, or null when none do
        /// or the query fails.
        /// </summary>
        public Table_WRDocumento GetEntitieOfWRDocumento_by_TrackID(string trackID, string containerName = null)
        {
            if (containerName != null)
            {
                this.GetTableContainer(containerName);
            }
            else if (this.TableContainer != null)
            {
                containerName = TableContainer.Name;
            }
            else
            {
                this.GetTableContainer(containerName);
            }
            try
            {
                // TrackID is an ordinary property rather than a key, so the service scans the
                // table to evaluate this filter.
                string filterParticion = TableQuery.GenerateFilterCondition("TrackID", QueryComparisons.Equal, trackID);
                CloudTable table = TableClient.GetTableReference(containerName);
                TableQuery<Table_WRDocumento> query = new TableQuery<Table_WRDocumento>().Where(filterParticion);

                var resultado = table.ExecuteQuery(query).ToList();
                if (resultado.Count > 0)
                {
                    return resultado[0];
                }
                else
                {
                    return null;
                }

            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return null;
            }
        }
        /// <summary>
        /// Returns the first Table_WRDocumento with a matching RowKey, or null; rows with this
        /// RowKey in different partitions are not told apart.
        /// </summary>
        public Table_WRDocumento GetEntitieOfWRDocumento_by_RowKey(string rowKey, string containerName = null)
        {
            if (containerName != null)
            {
                this.GetTableContainer(containerName);
            }
            else if (this.TableContainer != null)
            {
                containerName = TableContainer.Name;
            }
            else
            {
                this.GetTableContainer(containerName);
            }
            try
            {
                string filterParticion = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, rowKey);
                CloudTable table = TableClient.GetTableReference(containerName);
                TableQuery<Table_WRDocumento> query = new TableQuery<Table_WRDocumento>().Where(filterParticion);

                var resultado = table.ExecuteQuery(query).ToList();
                if (resultado.Count > 0)
                {
                    return resultado[0];
                }
                else
                {
                    return null;
                }

            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return null;
            }
        }
        /// <summary>
        /// Despite the parameter name, the filter compares PartitionKey with rowKey and returns the
        /// first entity of that partition, or null.
        /// </summary>
        public Table_WCFCertModel GetEntitieOfWCFCert_by_RowKey(string rowKey, string containerName = null)
        {
            if (containerName != null)
            {
                this.GetTableContainer(containerName);
            }
            else if (this.TableContainer != null)
            {
                containerName = TableContainer.Name;
            }
            else
            {
                this.GetTableContainer(containerName);
            }
            try
            {
                string filterParticion = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, rowKey);
                CloudTable table = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFCertModel> query = new TableQuery<Table_WCFCertModel>().Where(filterParticion);

                var resultado = table.ExecuteQuery(query).ToList();
                if (resultado.Count > 0)
                {
                    return resultado[0];
                }
                else
                {
                    return null;
                }

            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return null;
            }
        }
        /// <summary>
        /// Queries the fixed "WREstadoUp" table by TipoDocto, adding Estado and RutEmisor
        /// conditions only for arguments that are not empty strings, and returns the rows sorted by
        /// Timestamp.
        /// </summary>
        public List<Table_WREstadoUp> GetRowsByTipoDocto(string TipoDocto, string Estado, string RutEmisor, string containerName)
        {
            List<Table_WREstadoUp> lista = new List<Table_WREstadoUp>();
            try
            {
                // A separate account and client are built here from the current PrimaryConnection
                // instead of using the shared TableClient.
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(PrimaryConnection);
                CloudTableClient tableClient = storageAccount.CreateCloudTableClient();

                CloudTable table = tableClient.GetTableReference("WREstadoUp");
                string filterTipoDocto = TableQuery.GenerateFilterCondition("TipoDocto", QueryComparisons.Equal, TipoDocto);
                string filterEstado = "", filterRutEmisor = "", filterFinal = "";

                TableQuery<Table_WREstadoUp> query = null;

                // The four branches cover every mix of empty and non-empty filters; for example
                // Estado "A" with an empty RutEmisor gives TipoDocto eq X and Estado eq "A".
                if (Estado == "" && RutEmisor == "")
                {
                    query = new TableQuery<Table_WREstadoUp>().Where(filterTipoDocto);
                }
                else if (Estado != "" && RutEmisor == "")
                {
                    filterEstado = TableQuery.GenerateFilterCondition("Estado", QueryComparisons.Equal, Estado);
                    filterFinal = TableQuery.CombineFilters(filterTipoDocto, TableOperators.And, filterEstado);

                    query = new TableQuery<Table_WREstadoUp>().Where(filterFinal);
                }
                else if (Estado == "" && RutEmisor != "")
                {
                    filterRutEmisor = TableQuery.GenerateFilterCondition("RutEmisor", QueryComparisons.Equal, RutEmisor);
                    filterFinal = TableQuery.CombineFilters(filterTipoDocto, TableOperators.And, filterRutEmisor);

                    query = new TableQuery<Table_WREstadoUp>().Where(filterFinal);
                }
                else if (Estado != "" && RutEmisor != "")
                {
                    filterEstado = TableQuery.GenerateFilterCondition("Estado", QueryComparisons.Equal, Estado);
                    filterRutEmisor = TableQuery.GenerateFilterCondition("RutEmisor", QueryComparisons.Equal, RutEmisor);

                    filterFinal = TableQuery.CombineFilters(filterTipoDocto, TableOperators.And, filterEstado);
                    filterFinal = TableQuery.CombineFilters(filterFinal, TableOperators.And, filterRutEmisor);

                    query = new TableQuery<Table_WREstadoUp>().Where(filterFinal);
                }

                lista = table.ExecuteQuery(query).OrderBy(p => p.Timestamp).ToList();
                return lista;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // lista is only assigned after the query completes, so in this catch it is still
                // empty and the result is null.
                return (lista.Count > 0) ? lista : null;
            }
        }
        /// <summary>
        /// Reads every row of "WREstadoUp" and keeps the first row for each distinct value of the
        /// chosen column; column names other than "TipoDocto" and "Estado" give an empty list.
        /// </summary>
        public List<Table_WREstadoUp> GetRowsDistinctByColumnName(string sNombreColumna, string containerName)
        {
            //Como no se soporta la ejecución de Distinct, obtenemos todos los registros de la tabla y con LINQ eliminamos duplicados...
            List<Table_WREstadoUp> lista = new List<Table_WREstadoUp>();
            try
            {
                CloudStorageAccount storageAccount = CloudStorageAccount.Parse(PrimaryConnection);
                CloudTableClient tableClient = storageAccount.CreateCloudTableClient();

                CloudTable table = tableClient.GetTableReference("WREstadoUp");

                if (sNombreColumna == "TipoDocto")
                {
                    TableQuery<Table_WREstadoUp> query = new TableQuery<Table_WREstadoUp>();
                    // Grouping happens client-side; rows with TipoDocto values 33, 33 and 34
                    // reduce to two rows, the first of each group in query order.
                    lista = table.ExecuteQuery(query).GroupBy(c => c.TipoDocto, (key, c) => c.FirstOrDefault()).ToList();
                }
                else if (sNombreColumna == "Estado")
                {
                    TableQuery<Table_WREstadoUp> query = new TableQuery<Table_WREstadoUp>();
                    lista = table.ExecuteQuery(query).GroupBy(c => c.Estado, (key, c) => c.FirstOrDefault()).ToList();
                }
                return lista;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // Unlike GetRowsByTipoDocto, failure here returns the list, which is empty, not
                // null.
                return lista;
            }
        }
        /// <summary>
        /// Looks up a blob by path in the container "76787798-6" and returns its deserialized
        /// content cast to string.
        /// </summary>
        public async System.Threading.Tasks.Task<string> StringFromBlob(string sRutaContenedorBlob)
        {

            var blobDocumento = await GetBlob(sRutaContenedorBlob, "76787798-6");
            // The cast requires the stored object to be a string, as written by UploadBlob with a
            // string argument.
            string xml = (string)await DownloadBlob(blobDocumento);


            return xml;
        }
    }
}
