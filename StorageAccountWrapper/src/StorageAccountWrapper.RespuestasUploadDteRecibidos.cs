/*
 * Queries and deletes Azure Table Storage entities of several model types, each method filtering
 * by key or by property. Every method first settles the table name: it uses TableContainer's name
 * when no name is passed and TableContainer is set, and otherwise calls GetTableContainer with the
 * given name. The read methods fetch every match synchronously through ExecuteQuery, then sort it
 * in memory with LINQ and return a list, a single entity or null. On a StorageException each
 * method switches account through ChangeStorageAccount and GetStorageAccount and calls itself
 * again with intentos raised by one, up to _maxIntentos. At that limit the read methods return
 * null, so null means either no match or repeated failure, while DeleteTable rethrows.
 */
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalsaTo.Model;

namespace StorageAccountWrapper
{
    public partial class StorageAccountWrapper
    {
        /// <summary>
        /// Deletes every entity in the PartitionKey of the given entity, not just the entity
        /// itself. A storage error that outlasts the retries reaches the caller through the
        /// returned task. A single batch only accepts operations on one partition, up to 100 per
        /// batch, so larger partitions are sent in several batches.
        /// </summary>
        public async Task DeleteTable(TableEntity entity, string containerName = null, int intentos = 1)
        {
            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);
            // Only StorageException is caught here, so any other exception goes straight to the
            // caller without a retry.
            try
            {
                entity.ETag = "*";
                CloudTable table = TableClient.GetTableReference(containerName);
                TableBatchOperation tb = new TableBatchOperation();
                // The passed entity supplies only its PartitionKey. Its RowKey plays no part, so
                // every row sharing that partition is removed.
                TableQuery<TableEntity> rangeQuery = new TableQuery<TableEntity>().Where(
                    TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, entity.PartitionKey));
                foreach (TableEntity ent in table.ExecuteQuery(rangeQuery))
                {
                    // Each delete is built from the queried entity, so it carries the ETag this
                    // query read. A row changed after the read makes its batch fail with a
                    // StorageException.
                    tb.Add(TableOperation.Delete(ent));
                    // The batch is sent as soon as it reaches 100 operations. For example, a
                    // partition of 250 entities goes out as 100 here, 100 here, and the last 50
                    // below.
                    if (tb.Count == 100)
                    {
                        await table.ExecuteBatchAsync(tb);
                        // A new empty batch replaces the sent one, so the next delete does not
                        // land in a batch that was already executed.
                        tb = new TableBatchOperation();
                    }
                }
                // This sends the remainder. Nothing is left when the partition is empty or holds
                // an exact multiple of 100, such as 200, so no batch is sent then.
                if (tb.Count > 0)
                {
                    await table.ExecuteBatchAsync(tb);
                }
            }
            catch (StorageException e)
            {
                // The retry runs on another storage account. The recursion stops once intentos
                // reaches _maxIntentos, and after that the error is thrown.
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    // Batches already sent before the failure stay applied where they ran. The
                    // retry repeats the whole partition query against the newly selected account.
                    await DeleteTable(entity, containerName, intentos + 1);
                }
                else throw;
            }
        }

        /// <summary>
        /// Returns the entity with the lowest NroLinea among all rows whose RowKey matches, or null
        /// both when none exists and when every retry failed.
        /// </summary>
        public Table_WCFRespuestaDTEModel GetEntitieOfTable_WCFRespuestaDTE_by_RowKey(String RowKey, string containerName = null, int intentos = 1)
        {
            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);
            
            try
            {
                String rowFilter = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);

                CloudTable peopleTable = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFRespuestaDTEModel> rangeQuery = new TableQuery<Table_WCFRespuestaDTEModel>().Where(rowFilter);

                // The filter names only RowKey, so the query spans every partition of the table.
                // Sorting by NroLinea makes the first element the one with the lowest line number.
                var entidades = peopleTable.ExecuteQuery(rangeQuery).OrderBy(p => p.NroLinea).ToList();

                if (entidades.Count > 0)
                {
                    return entidades.FirstOrDefault();
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                // intentos counts attempts from 1. If _maxIntentos were 3, attempts 1 and 2 would
                // each switch account and retry, and a failure on attempt 3 would fall to the null
                // return below.
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitieOfTable_WCFRespuestaDTE_by_RowKey(RowKey, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns every row of one partition whose RowKey is at or after the given key, ordered by
        /// NroLinea, or null.
        /// </summary>
        public List<Table_WCFUploadModel> GetEntitieOfWCFUpload_by_BachRowKey(String PartitionKey, String RowKey, string containerName = null, int intentos = 1)
        {

            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                // GreaterThanOrEqual on a string key compares it as text, so it is not an exact
                // match. With RowKey "B", the keys "B", "B1" and "C" all qualify.
                String rowFilter = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.GreaterThanOrEqual, RowKey);

                String partitionKeyFilter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, PartitionKey);
                String combinedFilter = TableQuery.CombineFilters(partitionKeyFilter, TableOperators.And, rowFilter);

                CloudTable peopleTable = TableClient.GetTableReference(containerName);
                TableQuery<TalsaTo.Model.Table_WCFUploadModel> rangeQuery = new TableQuery<TalsaTo.Model.Table_WCFUploadModel>().Where(combinedFilter);
                // The result is ordered by NroLinea and not by RowKey, so the key range decides
                // which rows come back, not their order.
                var entidades = peopleTable.ExecuteQuery(rangeQuery).OrderBy(p => p.NroLinea).ToList();

                if (entidades.Count > 0)
                {
                    return entidades;
                }
                else
                {
                    // An empty result gives null rather than an empty list, so callers must test
                    // for null before they iterate.
                    return null;
                }
            }
            catch (StorageException e)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitieOfWCFUpload_by_BachRowKey(PartitionKey, RowKey, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns every row with exactly this RowKey, in any partition, ordered by NroLinea, or
        /// null when there is none or every retry failed.
        /// </summary>
        public List<Table_WCFUploadModel> GetEntitieOfWCFUpload_by_RowKey(String RowKey, string containerName = null, int intentos = 1)
        {

            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                String rowFilter = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);

                CloudTable peopleTable = TableClient.GetTableReference(containerName);
                TableQuery<TalsaTo.Model.Table_WCFUploadModel> rangeQuery = new TableQuery<TalsaTo.Model.Table_WCFUploadModel>().Where(rowFilter);
                var entidades = peopleTable.ExecuteQuery(rangeQuery).OrderBy(p => p.NroLinea).ToList();

                if (entidades.Count > 0)
                {
                    return entidades;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitieOfWCFUpload_by_RowKey(RowKey, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Finds the rows of one partition whose RowKey starts with PartialRowKey. It expresses the
        /// prefix as a key range, since the table filter has no starts-with operator.
        /// </summary>
        public List<Table_WCFUploadModel> GetEntitiesOfWCFUpload_by_PartitionKey_PartialRowKey(string PartitionKey, string PartialRowKey, string containerName = null, int intentos = 1)
        {
            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                String partitionFilter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, PartitionKey);

                // An empty PartialRowKey gives -1 here and the indexing below throws. That
                // exception is not a StorageException, so it escapes without a retry.
                int lastChar = PartialRowKey.Length - 1;
                char lastChar1 = PartialRowKey[lastChar];
                // The last character is moved up by one code point. A last character of
                // char.MaxValue gives 65536, which Convert.ToChar rejects with an
                // OverflowException.
                char FromchartoInt = Convert.ToChar(lastChar1 + 1);
                // For example, "ABC" yields the upper bound "ABD".
                string partialRowKeyNext = PartialRowKey.Substring(0, lastChar) + Convert.ToString(FromchartoInt);

                // The range is half-open, from the prefix inclusive up to the raised bound
                // exclusive. With "ABC" this matches "ABC" and "ABC99" but not "ABD".
                string rowFilter = TableQuery.CombineFilters(
                 TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.GreaterThanOrEqual, PartialRowKey),
                  TableOperators.And,
                 TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.LessThan, partialRowKeyNext));

                String combinedFilter = TableQuery.CombineFilters(partitionFilter, TableOperators.And, rowFilter);

                CloudTable peopleTable = TableClient.GetTableReference(containerName);

                TableQuery<TalsaTo.Model.Table_WCFUploadModel> rangeQuery = new TableQuery<TalsaTo.Model.Table_WCFUploadModel>().Where(combinedFilter);

                var entidades = peopleTable.ExecuteQuery(rangeQuery).OrderBy(p => p.NroLinea).ToList();

                if (entidades.Count > 0)
                {
                    return entidades;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitiesOfWCFUpload_by_PartitionKey_PartialRowKey(PartitionKey, PartialRowKey, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns all received documents whose IDReceptor equals idEmpresa, ordered by Folio, or
        /// null.
        /// </summary>
        public List<Table_DteRecibidos> GetEntitieofDteRecibidos_by_IdEmpresa(String idEmpresa, string containerName = null, int intentos = 1)
        {
            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                // IDReceptor is an ordinary property, not a key, so the filter is checked across
                // all partitions of the table.
                String rowFilter = TableQuery.GenerateFilterCondition("IDReceptor", QueryComparisons.Equal, idEmpresa);

                CloudTable peopleTable = TableClient.GetTableReference(containerName);

                TableQuery<Table_DteRecibidos> rangeQuery = new TableQuery<Table_DteRecibidos>().Where(rowFilter);

                var entidades = peopleTable.ExecuteQuery(rangeQuery).OrderBy(p => p.Folio).ToList();

                if (entidades.Count > 0)
                {
                    return entidades;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitieofDteRecibidos_by_IdEmpresa(idEmpresa, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// Returns a single received document: the one with the latest FechaEmision among rows
        /// whose RowKeyRespuestaDTE equals the given value.
        /// </summary>
        public Table_DteRecibidos GetEntitiesOfDTERecibidos_by_RowKey(String RowKey, string containerName = null, int intentos = 1)
        {
            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                String rowFilter = "";
                // When RowKey is an empty string, no RowKeyRespuestaDTE condition is added, so the
                // query is not narrowed by that property.
                if (RowKey != "")
                {
                    rowFilter = TableQuery.GenerateFilterCondition("RowKeyRespuestaDTE", QueryComparisons.Equal, RowKey);
                }
                CloudTable peopleTable = TableClient.GetTableReference(containerName);
                TableQuery<Table_DteRecibidos> rangeQuery = new TableQuery<Table_DteRecibidos>().Where(rowFilter);

                // Sorting by FechaEmision in descending order puts the newest document first, and
                // only that one is returned.
                var entidades = peopleTable.ExecuteQuery(rangeQuery).OrderByDescending(x => x.FechaEmision).ToList();

                if (entidades.Count() > 0)
                {
                    return entidades[0];
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitiesOfDTERecibidos_by_RowKey(RowKey, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns the issued document with the lowest Folio for this talsaToID in the
        /// partition, or null when there is none.
        /// </summary>
        public Table_DteEmitidos GetEntitieofDteEmitidos_by_DTEID(String PartitionKey,string dteID, string containerName = null, int intentos = 1)
        {
            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                String partitionFilter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, PartitionKey);
                String dteFilter = TableQuery.GenerateFilterCondition("talsaToID", QueryComparisons.Equal, dteID);

                // Adding the PartitionKey equality confines the talsaToID check to one partition.
                String combinedFilter = TableQuery.CombineFilters(partitionFilter, TableOperators.And, dteFilter);

                CloudTable peopleTable = TableClient.GetTableReference(containerName);

                TableQuery<Table_DteEmitidos> rangeQuery = new TableQuery<Table_DteEmitidos>().Where(combinedFilter);

                var entidades = peopleTable.ExecuteQuery(rangeQuery).OrderBy(p => p.Folio).ToList();

                if (entidades.Count > 0)
                {
                    return entidades[0];
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitieofDteEmitidos_by_DTEID(PartitionKey, dteID, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Uses the same RowKeyRespuestaDTE filter as GetEntitiesOfDTERecibidos_by_RowKey, but
        /// returns every match ordered by ascending Folio instead of only the newest one.
        /// </summary>
        public List<Table_DteRecibidos> GetEntitieofDteRecibidos_by_RowKey(String RowKey, string containerName = null, int intentos = 1)
        {
            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                String rowFilter = TableQuery.GenerateFilterCondition("RowKeyRespuestaDTE", QueryComparisons.Equal, RowKey);
                
                CloudTable peopleTable = TableClient.GetTableReference(containerName);

                TableQuery<Table_DteRecibidos> rangeQuery = new TableQuery<Table_DteRecibidos>().Where(rowFilter);

                var entidades = peopleTable.ExecuteQuery(rangeQuery).OrderBy(p => p.Folio).ToList();

                if (entidades.Count > 0)
                {
                    return entidades;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitieofDteRecibidos_by_RowKey(RowKey, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the received documents for one IDReceptor whose FechaEmision lies within the two
        /// dates, ordered by Folio, or null.
        /// </summary>
        public List<Table_DteRecibidos> GetEntitieofDteRecibidos_by_IdEmpresa_Fecha(String idEmpresa, DateTime Fecha_Inicial, DateTime Fecha_Final, string containerName = null, int intentos = 1)
        {
            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                String rowFilter_idEmpresa = TableQuery.GenerateFilterCondition("IDReceptor", QueryComparisons.Equal, idEmpresa);
                // Both bounds are inclusive, so a document issued exactly at Fecha_Inicial or at
                // Fecha_Final is included. If Fecha_Inicial is later than Fecha_Final, nothing
                // matches and the method returns null.
                String rowFilter_fecha_ge = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.GreaterThanOrEqual, Fecha_Inicial);
                String rowFilter_fecha_le = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.LessThanOrEqual, Fecha_Final);

                String combinedFilter_1 = TableQuery.CombineFilters(rowFilter_fecha_ge, TableOperators.And, rowFilter_fecha_le);
                // The two date conditions are grouped first, then joined with the IDReceptor
                // condition, giving IDReceptor AND (from AND to).
                String combinedFilter_2 = TableQuery.CombineFilters(rowFilter_idEmpresa, TableOperators.And, combinedFilter_1);

                CloudTable peopleTable = TableClient.GetTableReference(containerName);

                TableQuery<Table_DteRecibidos> rangeQuery = new TableQuery<Table_DteRecibidos>().Where(combinedFilter_2);

                var entidades = peopleTable.ExecuteQuery(rangeQuery).OrderBy(p => p.Folio).ToList();

                if (entidades.Count > 0)
                {
                    return entidades;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitieofDteRecibidos_by_IdEmpresa_Fecha(idEmpresa, Fecha_Inicial, Fecha_Final, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }

        }

        /// <summary>
        /// Returns every row with exactly this RowKey, in any partition, ordered by NroLinea, or
        /// null.
        /// </summary>
        public List<Table_WCFBoletaModel> GetEntitieOfWCFBoleta_by_RowKey(String RowKey, string containerName = null, int intentos = 1)
        {
            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                String rowFilter = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);
                
                CloudTable peopleTable = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFBoletaModel> rangeQuery = new TableQuery<Table_WCFBoletaModel>().Where(rowFilter);

                var entidades = peopleTable.ExecuteQuery(rangeQuery).OrderBy(p => p.NroLinea).ToList();

                if (entidades.Count > 0)
                {
                    return entidades;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitieOfWCFBoleta_by_RowKey(RowKey, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the rows for one IDEmpresa whose FechaInicioResumen falls within roughly the
        /// last 30 days, newest first, or null.
        /// </summary>
        public List<Table_WRConsumoFoliosModel> GetEntitieOfWRConsumoFolios_by_IdEmpresa(String idEmpresa, string containerName = null, int intentos = 1)
        {
            // Init table Container
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                String rowFilter = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, idEmpresa);
                // The start is taken as 30 days before the current local time. The time of day is
                // then dropped by formatting the date and parsing it back, so any run on the same
                // day gives the same "yyyy-MM-dd" string.
                DateTime fechaDesde = DateTime.Now;
                fechaDesde = fechaDesde.AddDays(-30);
                fechaDesde = Convert.ToDateTime(fechaDesde.ToShortDateString());
                var FechaInicio = fechaDesde.ToString("yyyy-MM-dd");
                DateTime date2 = Convert.ToDateTime(FechaInicio);

                // This is a string filter, so FechaInicioResumen is compared as text. The
                // comparison follows date order only for stored values written in the same
                // "yyyy-MM-dd" form.
                var rowFilter2 = TableQuery.GenerateFilterCondition("FechaInicioResumen", QueryComparisons.GreaterThanOrEqual, FechaInicio);
                String combinedFilter = TableQuery.CombineFilters(rowFilter, TableOperators.And, rowFilter2);

                CloudTable peopleTable = TableClient.GetTableReference(containerName);

                TableQuery<Table_WRConsumoFoliosModel> rangeQuery = new TableQuery<Table_WRConsumoFoliosModel>().Where(combinedFilter);

                // The descending sort puts the most recent FechaInicioResumen first in the
                // returned list.
                var entidades = peopleTable.ExecuteQuery(rangeQuery).OrderByDescending(p => p.FechaInicioResumen).ToList();

                if (entidades.Count > 0)
                {
                    return entidades;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitieOfWRConsumoFolios_by_IdEmpresa(idEmpresa, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
