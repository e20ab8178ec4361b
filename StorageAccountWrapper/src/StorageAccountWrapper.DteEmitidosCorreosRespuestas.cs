/*
 * Runs read-only queries against Azure Table storage for Table_DteEmitidos,
 * Table_WCFMailEmisionModel and Table_WCFRespuestaDTEModel entities. Each public method first
 * resolves a table name from its argument or the cached TableContainer. It then builds an OData
 * filter string with the TableQuery helpers, runs it synchronously through TableClient and
 * materializes every page into a list. Most methods return null when nothing matches, and the
 * single-entity lookups return only the first match. On a StorageException each method calls
 * ChangeStorageAccount and then GetStorageAccount and re-invokes itself, either through Reintentar
 * or with an explicit intentos counter compared against _maxIntentos.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Queue;
using Microsoft.WindowsAzure.Storage.Table;
using TalsaTo.Model;
namespace StorageAccountWrapper
{
    public partial class StorageAccountWrapper
    {
        /// <summary>
        /// Returns every entity in partition RutEmpresa whose TipoDTE property equals TipoDTE,
        /// newest FechaEmision first, or null when none match.
        /// </summary>
        public List<Table_DteEmitidos> GetEntitiesOFDTEEmitidos_by_TipoDTE(string RutEmpresa, int TipoDTE, string containerName = null)
        {
            // Resolves the table name. With no name given, the cached TableContainer's name is
            // used. Otherwise GetTableContainer is called with the given name and its result is
            // discarded; containerName is passed by value, so the query still uses the caller's
            // string. If both containerName and TableContainer are null, containerName stays null
            // into the query. This step sits outside the try, so its failures are not retried
            // here.
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                // CombineFilters wraps each side in parentheses. For partition "R" and TipoDTE 33
                // the final filter reads (PartitionKey eq 'R') and (TipoDTE eq 33). The int
                // overload emits the number unquoted, so it only matches entities storing TipoDTE
                // as an integer property.
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, RutEmpresa);
                string TipoDTEFilter = TableQuery.GenerateFilterConditionForInt("TipoDTE", QueryComparisons.Equal, TipoDTE);
                string finalfilter = TableQuery.CombineFilters(PartitionkeyFilter, TableOperators.And, TipoDTEFilter);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_DteEmitidos> query = new TableQuery<Table_DteEmitidos>().Where(finalfilter);

                // ExecuteQuery follows continuation tokens lazily and ToList pulls every page. The
                // descending sort on FechaEmision then happens in memory, not on the service. An
                // empty result becomes null rather than an empty list, so callers must null-check.
                List<Table_DteEmitidos> lstreturn = table.ExecuteQuery(query).OrderByDescending(x => x.FechaEmision).ToList();
                if (lstreturn.Count > 0)
                    return lstreturn;
                return null;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                // The account is switched before it is reloaded. The recursive call then runs
                // against the new account with the same arguments, up to _maxIntentos attempts
                // in all, after which null is returned.
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOFDTEEmitidos_by_TipoDTE(RutEmpresa, TipoDTE, containerName), null);
            }
        }

        /// <summary>
        /// Returns entities in partition RutEmpresa whose FechaEmision lies within FechaInicio and
        /// FechaTermino, both ends inclusive, newest first, or null when none match.
        /// </summary>
        public List<Table_DteEmitidos> GetEntitiesOFDTEEmitidos_by_Fechas(string RutEmpresa, string FechaInicio, string FechaTermino, string containerName = null)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, RutEmpresa);
                // Convert.ToDateTime parses with the current culture. A null string yields
                // DateTime.MinValue, and an unparsable one throws FormatException, which the
                // StorageException handler does not catch. A date-only string parses to midnight,
                // so on the upper bound entities later that same day fall outside the range. The
                // resulting DateTime converts implicitly to DateTimeOffset, treating an
                // unspecified kind as local time.
                string FechaEmisionFilterDesde = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.GreaterThanOrEqual, Convert.ToDateTime(FechaInicio));
                string FechaEmisionFilterHasta = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.LessThanOrEqual, Convert.ToDateTime(FechaTermino));
                string FechasCombinadas = TableQuery.CombineFilters(FechaEmisionFilterDesde, TableOperators.And, FechaEmisionFilterHasta);
                // The partition condition is attached last, giving ((FechaEmision ge ...) and
                // (FechaEmision le ...)) and (PartitionKey eq ...). This is logically the same as
                // putting the key first.
                FechasCombinadas = TableQuery.CombineFilters(FechasCombinadas, TableOperators.And, PartitionkeyFilter);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_DteEmitidos> query = new TableQuery<Table_DteEmitidos>().Where(FechasCombinadas);

                List<Table_DteEmitidos> lstreturn = table.ExecuteQuery(query).OrderByDescending(x => x.FechaEmision).ToList();
                if (lstreturn.Count > 0)
                    return lstreturn;
                return null;

            }
            catch (StorageException ex)
            {
                // Only StorageException reaches this handler. Parse errors from the date
                // conversions above propagate to the caller unchanged.
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOFDTEEmitidos_by_Fechas(RutEmpresa, FechaInicio, FechaTermino, containerName), null);
            }
        }

        /// <summary>
        /// Returns entities in partition RutEmpresa whose Folio property equals Folio, or null when
        /// none match.
        /// </summary>
        public List<Table_DteEmitidos> GetEntitiesOFDTEEmitidos_by_Folio(string RutEmpresa, int Folio, string containerName = null)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, RutEmpresa);
                string FolioFilter = TableQuery.GenerateFilterConditionForInt("Folio", QueryComparisons.Equal, Folio);
                string finalfilter = TableQuery.CombineFilters(PartitionkeyFilter, TableOperators.And, FolioFilter);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_DteEmitidos> query = new TableQuery<Table_DteEmitidos>().Where(finalfilter);

                // No sort is applied, so the list keeps the order the service returns, which
                // within one partition is ascending RowKey.
                List<Table_DteEmitidos> lstreturn = table.ExecuteQuery(query).ToList();
                if (lstreturn.Count > 0)
                    return lstreturn;
                return null;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOFDTEEmitidos_by_Folio(RutEmpresa, Folio, containerName), null);
            }
        }

        /// <summary>
        /// Returns entities in partition RutEmpresa whose IDReceptor property equals IDReceptor, in
        /// service order, or null when none match.
        /// </summary>
        public List<Table_DteEmitidos> GetEntitiesOFDTEEmitidos_by_Receptor(string RutEmpresa, string IDReceptor, string containerName = null)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, RutEmpresa);
                // IDReceptor is an ordinary property, not a key. The service can use only the
                // PartitionKey condition to narrow the search and must check this one on every
                // entity in that partition.
                string IDReceptorFilter = TableQuery.GenerateFilterCondition("IDReceptor", QueryComparisons.Equal, IDReceptor);
                string finalfilter = TableQuery.CombineFilters(PartitionkeyFilter, TableOperators.And, IDReceptorFilter);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_DteEmitidos> query = new TableQuery<Table_DteEmitidos>().Where(finalfilter);

                List<Table_DteEmitidos> lstreturn = table.ExecuteQuery(query).ToList();
                if (lstreturn.Count > 0)
                    return lstreturn;
                return null;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOFDTEEmitidos_by_Receptor(RutEmpresa, IDReceptor, containerName), null);
            }
        }

        /// <summary>
        /// Point lookup by PartitionKey and a RowKey built from TipoDTE and Folio. At most one
        /// entity can match, yet the result is returned as a list, or null when absent. intentos is
        /// the attempt number and starts at 1 for outside callers.
        /// </summary>
        public List<Table_DteEmitidos> GetEntitiesOFDTEEmitidos_by_Datos(string RutEmpresa, int Folio, int TipoDTE, string containerName = null, int intentos=1)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                // TipoDTE 33 and Folio 1200 give the RowKey "T33F1200". Rows stored under any
                // other key layout are never found by this method.
                string RowKey = "T" + TipoDTE.ToString() + "F"+Folio.ToString();
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, RutEmpresa);
                string RowKeyFilter = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);
                string finalfilter = TableQuery.CombineFilters(PartitionkeyFilter, TableOperators.And, RowKeyFilter);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_DteEmitidos> query = new TableQuery<Table_DteEmitidos>().Where(finalfilter);

                List<Table_DteEmitidos> lstreturn = table.ExecuteQuery(query).ToList();
                if (lstreturn.Count > 0)
                    return lstreturn;
                return null;
            }
            catch (StorageException ex)
            {
                // This method and the other two taking an attempt count stop after
                // _maxIntentos tries and return null. The other methods track their retry depth
                // per thread and stop after the same number of tries.
                if (intentos < _maxIntentos)
                {
                    // The message is written only when another attempt follows. When intentos
                    // reaches _maxIntentos the exception is swallowed silently and null comes
                    // back, indistinguishable from "not found".
                    Console.WriteLine(ex.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitiesOFDTEEmitidos_by_Datos(RutEmpresa, Folio, TipoDTE, containerName, intentos + 1);
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Point lookup of a Table_WCFMailEmisionModel by PartitionKey and RowKey. Returns the
        /// first match or null, with attempts counted through intentos.
        /// </summary>
        public Table_WCFMailEmisionModel GetEntitieWCFMailEmision_by_PartitionKey_Rowkey(string PartitionKey, string RowKey, string containerName = null, int intentos = 1)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, PartitionKey);
                string RowKeyFilter = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);
                string finalfilter = TableQuery.CombineFilters(PartitionkeyFilter, TableOperators.And, RowKeyFilter);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFMailEmisionModel> query = new TableQuery<Table_WCFMailEmisionModel>().Where(finalfilter);

                List<Table_WCFMailEmisionModel> lstreturn = table.ExecuteQuery(query).ToList();
                // A PartitionKey plus RowKey pair identifies one entity, so index 0 is the only
                // possible match.
                if (lstreturn.Count > 0)
                    return lstreturn[0];
                return null;
            }
            catch (StorageException ex)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(ex.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    // Unlike the other counted retries, this passes null instead of containerName.
                    // The next attempt therefore uses the cached TableContainer's name when one
                    // exists, or calls GetTableContainer(null) when it doesn't.
                    return GetEntitieWCFMailEmision_by_PartitionKey_Rowkey(PartitionKey, RowKey, null, intentos + 1);
                }
                else
                    return null;

            }
        }
        
        /// <summary>
        /// Returns every Table_WCFMailEmisionModel whose IDReceptor property equals id_Empresa,
        /// across all partitions, or null when none match.
        /// </summary>
        public List<Table_WCFMailEmisionModel> GetEntitieWCFMailEmision_by_IdEmpresa(string id_Empresa, string containerName = null)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                // Despite the variable name this filters the IDReceptor property, not
                // PartitionKey. No key narrows the query, so the service examines every entity in
                // the table.
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("IDReceptor", QueryComparisons.Equal, id_Empresa);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFMailEmisionModel> query = new TableQuery<Table_WCFMailEmisionModel>().Where(PartitionkeyFilter);

                List<Table_WCFMailEmisionModel> lstreturn = table.ExecuteQuery(query).ToList();
                if (lstreturn.Count > 0)
                    return lstreturn;
                return null;
            }
            catch (StorageException se)
            {
                Console.WriteLine(se.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // Like the other retries here this is limited to _maxIntentos attempts. It also
                // drops the caller's containerName in favour of the cached container.
                return Reintentar(() => GetEntitieWCFMailEmision_by_IdEmpresa(id_Empresa, null), null);
            }
        }

        /// <summary>
        /// Searches Table_WCFRespuestaDTEModel entities by IDEmpresa plus optional date, amount and
        /// IDEmisor conditions, ANDed together. It returns the list even when it is empty, never
        /// null on success. fechadesde, montodesde and IDEmisor must be non-null; an empty string
        /// switches that condition off.
        /// </summary>
        public List<Table_WCFRespuestaDTEModel> GetEntitieWCFRespuestaDTEs(string IDEmpresa, string IDEmisor, string fechadesde, string fechahasta, string montodesde,string montohasta, string folio, string containerName = null)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string FinalFilter = "";
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                // The IDEmpresa condition is always present. Each optional block below wraps the
                // filter built so far, so with only IDEmisor set the result is (IDEmpresa eq 'a')
                // and (IDEmisor eq 'b').
                FinalFilter = PartitionkeyFilter;


                // A non-empty fechadesde enables both date bounds, so fechahasta must then be a
                // parsable date. DateTime.Parse throws on null or bad text, and the handler does
                // not catch that. The time of day in both inputs is discarded and only year, month
                // and day are kept.
                if (fechadesde.Length > 0)
                {
                    DateTime datefiltro = DateTime.Parse(fechadesde);
                    // The lower bound is 00:00:00 of fechadesde's day and the upper bound 23:59:00
                    // of fechahasta's day, both marked UTC by the Z suffix. ToUniversalTime leaves
                    // them unchanged. An entity stamped 23:59:30 UTC on the last day fails the le
                    // comparison.
                    string FechaEmisionFilterDesde = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.GreaterThanOrEqual, DateTimeOffset.Parse(string.Format("{0}-{1}-{2}T00:00:00.0000000Z", datefiltro.Year, datefiltro.Month, datefiltro.Day)).ToUniversalTime());
                    datefiltro = DateTime.Parse(fechahasta);
                    string FechaEmisionFilterHasta = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.LessThanOrEqual, DateTimeOffset.Parse(string.Format("{0}-{1}-{2}T23:59:00.0000000Z", datefiltro.Year, datefiltro.Month, datefiltro.Day)).ToUniversalTime());
                    string FechasCombinadas = TableQuery.CombineFilters(FechaEmisionFilterDesde, TableOperators.And, FechaEmisionFilterHasta);
                    FinalFilter = TableQuery.CombineFilters(FinalFilter, TableOperators.And, FechasCombinadas);
                }

                // A non-empty montodesde enables an inclusive range on the integer property Total.
                // Convert.ToInt32 throws FormatException for non-numeric text and
                // OverflowException beyond the int range, and neither is retried.
                if (montodesde.Length > 0)
                {
                    string MontoFilterDesde = TableQuery.GenerateFilterConditionForInt("Total", QueryComparisons.GreaterThanOrEqual, Convert.ToInt32(montodesde));
                    // An empty montohasta makes the upper bound equal the lower one. For example,
                    // montodesde "1000" with montohasta "" matches only Total equal to 1000.
                    string MontoFilterHasta = TableQuery.GenerateFilterConditionForInt("Total", QueryComparisons.LessThanOrEqual, Convert.ToInt32(!string.IsNullOrEmpty(montohasta) ? montohasta : montodesde));
                    string MontoCombinado = TableQuery.CombineFilters(MontoFilterDesde, TableOperators.And, MontoFilterHasta);
                    FinalFilter = TableQuery.CombineFilters(FinalFilter, TableOperators.And, MontoCombinado);
                }
                // Adds an exact match on the IDEmisor property. An empty string leaves emitters
                // unfiltered.
                if (IDEmisor.Length > 0)
                {
                    string IDEmisorFilter = TableQuery.GenerateFilterCondition("IDEmisor", QueryComparisons.Equal, IDEmisor);
                    FinalFilter = TableQuery.CombineFilters(FinalFilter, TableOperators.And, IDEmisorFilter);
                }

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFRespuestaDTEModel> query = new TableQuery<Table_WCFRespuestaDTEModel>().Where(FinalFilter);

                List<Table_WCFRespuestaDTEModel> lstreturn = table.ExecuteQuery(query).ToList();
                // The list is returned as is, so callers get an empty list, not null, when nothing
                // matches.
                return lstreturn;
            }
            catch (StorageException se)
            {
                // As in the other methods, only storage failures are retried. Date or number parse
                // errors raised inside the try still propagate.
                Console.WriteLine(se.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieWCFRespuestaDTEs(IDEmpresa, IDEmisor, fechadesde, fechahasta, montodesde, montohasta, folio, containerName), null);
            }
        }

        /// <summary>
        /// Finds one Table_WCFRespuestaDTEModel by RowKey, optionally restricted to an IDEmpresa
        /// property value, and returns the first match or null. IDEmpresa must be non-null.
        /// </summary>
        public Table_WCFRespuestaDTEModel GetEntitieWCFRespuestaDTEs_by_RowKey(string IDEmpresa, string RowKey, string containerName = null)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string FinalFilter = "";
                string PartitionkeyFilter = "";
                string RowKeyFilter = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);
                // With IDEmpresa empty the filter is RowKey alone. Entities in different
                // partitions can share a RowKey, so the first of several matches, in service
                // order, is returned.
                if (IDEmpresa.Length > 0)
                {
                    PartitionkeyFilter = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                    FinalFilter = TableQuery.CombineFilters(PartitionkeyFilter, TableOperators.And, RowKeyFilter);
                }
                else
                {
                    FinalFilter = RowKeyFilter;
                }


                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFRespuestaDTEModel> query = new TableQuery<Table_WCFRespuestaDTEModel>().Where(FinalFilter);

                List<Table_WCFRespuestaDTEModel> lstreturn = table.ExecuteQuery(query).ToList();
                if (lstreturn.Count > 0)
                    return lstreturn[0];
                return null;
            }
            catch (StorageException se)
            {
                Console.WriteLine(se.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieWCFRespuestaDTEs_by_RowKey(IDEmpresa, RowKey, containerName), null);
            }
        }

        /// <summary>
        /// Point lookup of a Table_WCFRespuestaDTEModel by PartitionKey and RowKey, returning the
        /// single match or null, with attempts counted through intentos.
        /// </summary>
        public Table_WCFRespuestaDTEModel GetEntitieWCFRespuestaDTE_by_PartitionKey_Rowkey(string PartitionKey, string RowKey, string containerName = null, int intentos = 1)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, PartitionKey);
                string RowKeyFilter = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);
                string finalfilter = TableQuery.CombineFilters(PartitionkeyFilter, TableOperators.And, RowKeyFilter);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFRespuestaDTEModel> query = new TableQuery<Table_WCFRespuestaDTEModel>().Where(finalfilter);

                List<Table_WCFRespuestaDTEModel> lstreturn = table.ExecuteQuery(query).ToList();
                if (lstreturn.Count > 0)
                    return lstreturn[0];
                return null;
            }
            catch (StorageException ex)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(ex.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    // This retry keeps the caller's containerName, so every attempt targets the
                    // same table name.
                    return GetEntitieWCFRespuestaDTE_by_PartitionKey_Rowkey(PartitionKey, RowKey, containerName, intentos + 1);
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns the first Table_WCFRespuestaDTEModel matching IDEmpresa, RowKey and the
        /// DocumentoID property together, or null. The parameters run RowKey, DocumentID,
        /// IDEmpresa, a different order from the DocumentID lookup below.
        /// </summary>
        public Table_WCFRespuestaDTEModel GetEntitieWCFRespuestaDTE_by_Rowkey(string RowKey, string DocumentID, string IDEmpresa, string containerName = null)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                string RowKeyFilter = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);
                string DocumentIDFilter = TableQuery.GenerateFilterCondition("DocumentoID", QueryComparisons.Equal, DocumentID);
                string finalfilter = TableQuery.CombineFilters(PartitionkeyFilter, TableOperators.And, RowKeyFilter);
                // The third condition wraps the first two: ((IDEmpresa eq 'e') and (RowKey eq
                // 'k')) and (DocumentoID eq 'd'). All three must hold.
                finalfilter = TableQuery.CombineFilters(finalfilter, TableOperators.And, DocumentIDFilter);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFRespuestaDTEModel> query = new TableQuery<Table_WCFRespuestaDTEModel>().Where(finalfilter);

                List<Table_WCFRespuestaDTEModel> lstreturn = table.ExecuteQuery(query).ToList();
                if (lstreturn.Count > 0)
                    return lstreturn[0];
                return null;
            }
            catch (StorageException se)
            {
                Console.WriteLine(se.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieWCFRespuestaDTE_by_Rowkey(RowKey, DocumentID, IDEmpresa, containerName), null);
            }
        }

        /// <summary>
        /// Returns the first Table_WCFRespuestaDTEModel whose IDEmpresa and DocumentoID properties
        /// match, or null. The parameter DocumentID is compared against the stored property named
        /// DocumentoID.
        /// </summary>
        public Table_WCFRespuestaDTEModel GetEntitieWCFRespuestaDTE_by_DocumentID(string DocumentID, string IDEmpresa, string containerName = null)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                string DocumentIDFilter = TableQuery.GenerateFilterCondition("DocumentoID", QueryComparisons.Equal, DocumentID);
                string finalfilter = TableQuery.CombineFilters(PartitionkeyFilter, TableOperators.And, DocumentIDFilter);


                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFRespuestaDTEModel> query = new TableQuery<Table_WCFRespuestaDTEModel>().Where(finalfilter);

                List<Table_WCFRespuestaDTEModel> lstreturn = table.ExecuteQuery(query).ToList();
                // Neither condition is a key, so several entities may match. Only the first in
                // service order is returned and the rest are dropped.
                if (lstreturn.Count > 0)
                    return lstreturn[0];
                return null;
            }
            catch (StorageException se)
            {
                Console.WriteLine(se.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieWCFRespuestaDTE_by_DocumentID(DocumentID, IDEmpresa, containerName), null);
            }
        }

        /// <summary>
        /// Returns every Table_WCFRespuestaDTEModel whose TipoTx property equals TipoTx. An empty
        /// TipoTx returns the whole table instead.
        /// </summary>
        public List<Table_WCFRespuestaDTEModel> GetEntitieWCFRespuestaDTEs_by_TipoTx(string TipoTx, string containerName = null)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                List<Table_WCFRespuestaDTEModel> lstreturn = new List<Table_WCFRespuestaDTEModel>();
                string TipoTxFilter = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, TipoTx);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFRespuestaDTEModel> query = null;
                // The comparison is with "" exactly, so only the empty string takes the unfiltered
                // branch. A null TipoTx goes through the filter path.
                if (TipoTx != "")
                {
                    query = new TableQuery<Table_WCFRespuestaDTEModel>().Where(TipoTxFilter);

                    lstreturn = table.ExecuteQuery(query).ToList();
                }
                else
                {
                    // A TableQuery with no Where clause pages through every entity in the table,
                    // all of which ToList holds in memory.
                    lstreturn = table.ExecuteQuery(new TableQuery<Table_WCFRespuestaDTEModel>()).ToList();
                }

                // This method returns an empty list, not null, when nothing matches.
                return lstreturn;
            }
            catch (StorageException se)
            {
                Console.WriteLine(se.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieWCFRespuestaDTEs_by_TipoTx(TipoTx, containerName), null);
            }
        }

        /// <summary>
        /// Returns entities whose IDEmpresa property matches and whose TipoTx equals either TipoTx
        /// or TipoTx2, or null when none match.
        /// </summary>
        public List<Table_WCFRespuestaDTEModel> GetEntitieWCFRespuestaDTEs_by_IDEmpresa_All(string IDEmpresa, string TipoTx, string TipoTx2, string containerName = null)
        {
            if (containerName == null && this.TableContainer != null)
                containerName = this.TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string PartitionkeyFilter = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                string TipoTxFilter = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, TipoTx);
                string TipoTxFilter2 = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, TipoTx2);
                string EstadoProcesoDTEFilter = TableQuery.GenerateFilterConditionForBool("EstadoProcesoDTE", QueryComparisons.Equal,false);
                // The literal "or" is the same operator string TableOperators.Or supplies. Passing
                // the same value for TipoTx and TipoTx2 reduces this to a single equality.
                string CombinadoTipoTx = TableQuery.CombineFilters(TipoTxFilter, "or", TipoTxFilter2);
                // For IDEmpresa "e" with types "a" and "b" the filter reads (IDEmpresa eq 'e') and
                // ((TipoTx eq 'a') or (TipoTx eq 'b')). The inner parentheses keep the OR from
                // escaping the company condition.
                string CombinadoEmpresa = TableQuery.CombineFilters(PartitionkeyFilter, TableOperators.And, CombinadoTipoTx);


                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFRespuestaDTEModel> query = new TableQuery<Table_WCFRespuestaDTEModel>().Where(CombinadoEmpresa);

                // Results come back in service order, unsorted, and an empty result is reported as
                // null.
                List<Table_WCFRespuestaDTEModel> lstreturn = table.ExecuteQuery(query).ToList();
                if (lstreturn.Count > 0)
                    return lstreturn;
                return null;
            }
            catch (StorageException se)
            {
                Console.WriteLine(se.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieWCFRespuestaDTEs_by_IDEmpresa_All(IDEmpresa, TipoTx, TipoTx2, containerName), null);
            }
        }
    }
}
