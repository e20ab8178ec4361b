/*
 * Reads and updates rows in Azure Table storage: it filters Table_WCFRespuestaDTEModel rows in
 * several ways, lists Table_InfoCorreo rows, upserts one response row, and replaces arbitrary
 * TableEntity rows. Each method first resolves the table name from containerName or the shared
 * TableContainer. It then builds an OData filter string with the TableQuery helpers and runs it
 * through the shared TableClient. Most queries sort the rows by FechaEmision, newest first, in
 * memory, and return null instead of an empty list. On a StorageException every method calls
 * ChangeStorageAccount and then GetStorageAccount before retrying, either by recursion counted
 * against _maxIntentos or through Reintentar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Queue;
using Microsoft.WindowsAzure.Storage.Table;
using TalsaTo.Model;
using System.Globalization;
using System.Threading.Tasks;

namespace StorageAccountWrapper
{
    public partial class StorageAccountWrapper
    {        
        /// <summary>
        /// The members carry the explicit values 0, 1 and 2, so casting to or from int gives
        /// exactly these numbers.
        /// </summary>
        public enum getPDFStatus { Todos = 0, Validos = 1, Invalidos = 2 };

        /// <summary>
        /// Matches rows whose IDEmpresa is given, whose TipoTx equals either TipoTx or TipoTx2, and
        /// whose FechaEmision falls in the last fourteen days. Callers start with intentos at 1,
        /// and each recursive retry raises it.
        /// </summary>
        public List<TalsaTo.Model.Table_WCFRespuestaDTEModel> GetEntitieWCFRespuestaDTEs_by_IDEmpresa(string IDEmpresa, string TipoTx, string TipoTx2, string containerName = null, int intentos = 1)
        {
            // An explicit containerName is used as given, after GetTableContainer is called with
            // it. When containerName is null and TableContainer is also null,
            // GetTableContainer(null) runs and containerName stays null.
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                DateTime fechaInicio = DateTime.Now;
                // For a call at 15:30 on day D, the window runs from 15:30 on day D-14 to 00:00 on
                // day D.
                fechaInicio = fechaInicio.AddDays(-14);

                // The start keeps its time of day while the end is cut to midnight of today, so
                // rows dated later today fall outside the window.

                string idEmp = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                string tipotx = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, TipoTx);
                string tipotxF = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, TipoTx2);
                string proceso = TableQuery.GenerateFilterConditionForBool("EstadoProcesoDTE", QueryComparisons.Equal, false);

                // CombineFilters wraps each side in parentheses, so the result reads (IDEmpresa eq
                // X) and ((TipoTx eq A) or (TipoTx eq B)) and then the date range, and the OR
                // cannot bind across the AND.
                string tipos = TableQuery.CombineFilters(tipotx, TableOperators.Or, tipotxF);
                string idempresa = TableQuery.CombineFilters(idEmp, TableOperators.And, tipos);

                string fecha = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.GreaterThanOrEqual, fechaInicio);
                string fecha2 = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.LessThanOrEqual, DateTime.Now.Date);

                string date = TableQuery.CombineFilters(fecha, TableOperators.And, fecha2);
                idempresa = TableQuery.CombineFilters(idempresa, TableOperators.And, date);

                CloudTable table = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFRespuestaDTEModel> tableQuery = new TableQuery<Table_WCFRespuestaDTEModel>().Where(idempresa);
                // The service returns rows in PartitionKey/RowKey order, so every page is fetched
                // into memory and then sorted to put the newest FechaEmision first.
                List<Table_WCFRespuestaDTEModel> TableDTE = table.ExecuteQuery<Table_WCFRespuestaDTEModel>(tableQuery, null, null).OrderByDescending(p => p.FechaEmision).ToList();
                // An empty result becomes null, so callers must check for null rather than for
                // Count == 0.
                if (TableDTE.Count > 0)
                    return TableDTE;
                else
                    return null;
            }
            catch (StorageException e)
            {
                // With _maxIntentos set to 3, failures on attempts 1 and 2 switch the account and
                // recurse. A failure on attempt 3 skips the block and falls through to return
                // null.
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitieWCFRespuestaDTEs_by_IDEmpresa(IDEmpresa, TipoTx, TipoTx2, containerName, ++intentos);
                }
            }

            // Reached only when a StorageException occurred and the retry budget was used up.
            // Other exception types propagate out of the method.
            return null;
        }

        /// <summary>
        /// Returns the rows for the company and either TipoTx value that still have
        /// EstadoProcesoDTE equal to false, with no date window.
        /// </summary>
        public List<TalsaTo.Model.Table_WCFRespuestaDTEModel> GetEntitieWCFRespuestaDTE_Pendientes_by_IDEmpresa(string IDEmpresa, string TipoTx, string TipoTx2, string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string idEmp = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                string tipotx = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, TipoTx);
                string tipotxF = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, TipoTx2);
                string proceso = TableQuery.GenerateFilterConditionForBool("EstadoProcesoDTE", QueryComparisons.Equal, false);

                string tipos = TableQuery.CombineFilters(tipotx, TableOperators.Or, tipotxF);
                string idempresa = TableQuery.CombineFilters(idEmp, TableOperators.And, tipos);
                // This method is the one that applies the EstadoProcesoDTE = false condition, so
                // rows already marked true are excluded.
                idempresa = TableQuery.CombineFilters(idempresa, TableOperators.And, proceso);


                CloudTable table = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFRespuestaDTEModel> tableQuery = new TableQuery<Table_WCFRespuestaDTEModel>().Where(idempresa);
                // No sort is applied here, so rows come back in the service's PartitionKey/RowKey
                // order.
                List<Table_WCFRespuestaDTEModel> TableDTE = table.ExecuteQuery<Table_WCFRespuestaDTEModel>(tableQuery, null, null).ToList();
                if (TableDTE.Count > 0)
                    return TableDTE;
                else
                    return null;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // On a storage error this retries the same query, so it gets at most
                // _maxIntentos - 1 further attempts after switching account, then returns null.
                return Reintentar(() => GetEntitieWCFRespuestaDTE_Pendientes_by_IDEmpresa(IDEmpresa, TipoTx, TipoTx2, containerName), null);
            }
        }

        /// <summary>
        /// Finds rows for one company whose MontoTotal equals the given amount exactly and whose
        /// FechaEmision is on or after the given date.
        /// </summary>
        public List<TalsaTo.Model.Table_WCFRespuestaDTEModel> GetEntitieWCFRespuestaDTEs_by_DTEmitidos(string IDEmpresa, DateTime FechaEmision, int MontoTotal, string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string Id = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                // The date is only a lower bound: with FechaEmision at day D, rows dated D, D+1 or
                // any later day match as long as the amount is equal.
                string Fecha = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.GreaterThanOrEqual, FechaEmision);
                string Monto = TableQuery.GenerateFilterConditionForInt("MontoTotal", QueryComparisons.Equal, MontoTotal);

                string IdFecha = TableQuery.CombineFilters(Id, TableOperators.And, Fecha);
                IdFecha = TableQuery.CombineFilters(IdFecha, TableOperators.And, Monto);

                CloudTable table = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFRespuestaDTEModel> query = new TableQuery<Table_WCFRespuestaDTEModel>().Where(IdFecha);
                List<Table_WCFRespuestaDTEModel> DTEs = table.ExecuteQuery<Table_WCFRespuestaDTEModel>(query, null, null).OrderByDescending(d => d.FechaEmision).ToList();

                if (DTEs.Count > 0)
                    return DTEs;
                else
                    return null;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // The retry is capped at _maxIntentos attempts, after which null is returned.
                return Reintentar(() => GetEntitieWCFRespuestaDTEs_by_DTEmitidos(IDEmpresa, FechaEmision, MontoTotal, containerName), null);
            }
        }

        /// <summary>
        /// TipoDato selects one of four filters, compared case-sensitively. Filtro holds the value
        /// or the start of a range, and EndFiltro holds the inclusive end of a range.
        /// </summary>
        public List<TalsaTo.Model.Table_WCFRespuestaDTEModel> GetEntitieWCFRespuestaDTEs_by_Dato(string IDEmpresa, string TipoTx, string TipoDato, string Filtro, string EndFiltro, string containerName = null)
        {
            string filtroId, filtroEmpresa;
            string filtroTipotx1 = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, TipoTx); // varía según TipoTX recibido
            string filtroTipoTx2 = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, "EnvioDTE"); //incluir DTE´s Emitidos por TI
            // The combined TipoTx condition is applied in the DocumentoID, MontoTotal and
            // FechaEmision branches.
            string tipTx = TableQuery.CombineFilters(filtroTipotx1, TableOperators.Or, filtroTipoTx2);


            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                // A null TipoDato throws NullReferenceException here. That is not a
                // StorageException, so it reaches the caller without a retry.
                if (TipoDato.Equals("DocumentoID"))
                {
                    filtroId = TableQuery.GenerateFilterCondition(TipoDato, QueryComparisons.Equal, Filtro);
                    filtroEmpresa = TableQuery.CombineFilters(tipTx, TableOperators.And, filtroId);
                    filtroEmpresa = TableQuery.CombineFilters(TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa), TableOperators.And, filtroEmpresa);

                    CloudTable table = TableClient.GetTableReference(containerName);
                    TableQuery<Table_WCFRespuestaDTEModel> tableQuery = new TableQuery<Table_WCFRespuestaDTEModel>().Where(filtroEmpresa);
                    List<Table_WCFRespuestaDTEModel> TableDTE = table.ExecuteQuery<Table_WCFRespuestaDTEModel>(tableQuery, null, null).OrderByDescending(p => p.FechaEmision).ToList();
                    if (TableDTE.Count > 0)
                        return TableDTE;
                    else
                        return null;
                }
                else if (TipoDato.Equals("MontoTotal"))
                {
                    // Convert.ToInt32 throws FormatException on non-numeric text, and that
                    // exception escapes the catch. For example, Filtro "1000" with EndFiltro
                    // "5000" matches amounts from 1000 to 5000, both ends included.
                    string montoGTE = TableQuery.GenerateFilterConditionForInt(TipoDato, QueryComparisons.GreaterThanOrEqual, Convert.ToInt32(Filtro));
                    string montoLTE = TableQuery.GenerateFilterConditionForInt(TipoDato, QueryComparisons.LessThanOrEqual, Convert.ToInt32(EndFiltro));
                    string montoGLT = TableQuery.CombineFilters(montoGTE, TableOperators.And, montoLTE);
                    filtroEmpresa = TableQuery.CombineFilters(tipTx, TableOperators.And, montoGLT);
                    filtroEmpresa = TableQuery.CombineFilters(TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa), TableOperators.And, filtroEmpresa);


                    CloudTable table = TableClient.GetTableReference(containerName);
                    TableQuery<Table_WCFRespuestaDTEModel> tableQuery = new TableQuery<Table_WCFRespuestaDTEModel>().Where(filtroEmpresa);
                    List<Table_WCFRespuestaDTEModel> TableDTE = table.ExecuteQuery<Table_WCFRespuestaDTEModel>(tableQuery, null, null).OrderByDescending(p => p.FechaEmision).ToList();
                    if (TableDTE.Count > 0)
                        return TableDTE;
                    else
                        return null;
                }
                else if (TipoDato.Equals("FechaEmision"))
                {
                    string culture = "en-US";
                    // The text is parsed as en-US, so a slash date is read month first. Formatting
                    // it as yyyy-MM-dd then drops any time of day.
                    string fechaGTE = Convert.ToDateTime(Filtro, CultureInfo.GetCultureInfo(culture).DateTimeFormat).ToString("yyyy-MM-dd");
                    string fechaLTE = Convert.ToDateTime(EndFiltro, CultureInfo.GetCultureInfo(culture).DateTimeFormat).ToString("yyyy-MM-dd");

                    // Parsing the yyyy-MM-dd text back yields midnight. The upper bound is
                    // therefore the start of EndFiltro's day, and rows later on that day fall
                    // outside the range.
                    string fechaGTE2 = TableQuery.GenerateFilterConditionForDate(TipoDato, QueryComparisons.GreaterThanOrEqual, Convert.ToDateTime(fechaGTE));
                    string fechaLTE2 = TableQuery.GenerateFilterConditionForDate(TipoDato, QueryComparisons.LessThanOrEqual, Convert.ToDateTime(fechaLTE));

                    string fechas = TableQuery.CombineFilters(fechaGTE2, TableOperators.And, fechaLTE2);

                    string idempresa = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                    filtroEmpresa = TableQuery.CombineFilters(tipTx, TableOperators.And, idempresa);
                    filtroEmpresa = TableQuery.CombineFilters(filtroEmpresa, TableOperators.And, fechas);
                    

                    CloudTable table = TableClient.GetTableReference(containerName);
                    TableQuery< Table_WCFRespuestaDTEModel> tableQuery = new TableQuery<Table_WCFRespuestaDTEModel>().Where(filtroEmpresa);
                    List<Table_WCFRespuestaDTEModel> TableDTE = table.ExecuteQuery<Table_WCFRespuestaDTEModel>(tableQuery, null, null).OrderByDescending(p => p.FechaEmision).ToList();
                    
                    if (TableDTE.Count > 0)
                        return TableDTE;
                    else
                        return null;
                }
                else if (TipoDato.Equals("Id_Emisor"))
                {
                    // This branch matches on IDEmpresa and IDEmisor only, so rows of every TipoTx
                    // are returned.
                    string id = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                    string cl = TableQuery.GenerateFilterCondition("IDEmisor", QueryComparisons.Equal, Filtro);
                    filtroEmpresa = TableQuery.CombineFilters(id, TableOperators.And, cl);

                    CloudTable table = TableClient.GetTableReference(containerName);
                    TableQuery<Table_WCFRespuestaDTEModel> tableQuery = new TableQuery<Table_WCFRespuestaDTEModel>().Where(filtroEmpresa);
                    List<Table_WCFRespuestaDTEModel> TableDTE = table.ExecuteQuery<Table_WCFRespuestaDTEModel>(tableQuery, null, null).OrderByDescending(p => p.FechaEmision).ToList();
                    if (TableDTE.Count > 0)
                        return TableDTE;
                    else
                        return null;
                }

            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // The retry is capped at _maxIntentos attempts, after which null is returned.
                return Reintentar(() => GetEntitieWCFRespuestaDTEs_by_Dato(IDEmpresa, TipoTx, TipoDato, Filtro, EndFiltro, containerName), null);
            }

            // Reached when TipoDato matches none of the four names, in which case no query is run.
            return null;
        }

        /// <summary>
        /// With the default empty rowKey every row of the table is returned. Otherwise only the
        /// rows with that RowKey are returned.
        /// </summary>
        public List<TalsaTo.Model.Table_InfoCorreo> GetEntitiesOfInfoCorreo(string rowKey = "", string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string rKey = "";
                TableQuery<Table_InfoCorreo> tableQuery = null;

                CloudTable table = TableClient.GetTableReference(containerName);
                // A RowKey filter without a PartitionKey is checked against every partition, so
                // the whole table is still scanned server-side.
                if (rowKey != "")
                {
                    rKey = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, rowKey);
                    tableQuery = new TableQuery<Table_InfoCorreo>().Where(rKey);
                }
                else
                {
                    tableQuery = new TableQuery<Table_InfoCorreo>();
                }
                List<Table_InfoCorreo> objLogin = table.ExecuteQuery<Table_InfoCorreo>(tableQuery, null, null).ToList();

                // Unlike the other queries, an empty result is returned as an empty list and not
                // as null.
                return objLogin;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // The retry is capped at _maxIntentos attempts, after which null is returned.
                return Reintentar(() => GetEntitiesOfInfoCorreo(rowKey, containerName), null);
            }
        }

        /// <summary>
        /// Writes one row and reports true on success. After _maxIntentos failed attempts it
        /// reports false instead of throwing.
        /// </summary>
        public bool UpdateEntitieWCFRespuestaDTE(TalsaTo.Model.Table_WCFRespuestaDTEModel EntidadTabla, string containerName = null, int intentos = 1)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                CloudTable table = TableClient.GetTableReference(containerName);
                // InsertOrReplace creates the row if it is absent, or overwrites the whole stored
                // row without an ETag check. Properties missing from EntidadTabla are dropped from
                // the stored row.
                TableOperation operation = TableOperation.InsertOrReplace(EntidadTabla);
                var result = table.Execute(operation);

                return true;
            }
            catch (StorageException e)
            {
                // With _maxIntentos set to 3, attempts 1 and 2 recurse after the account switch,
                // and a failure on attempt 3 returns false.
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return UpdateEntitieWCFRespuestaDTE(EntidadTabla, containerName, ++intentos);
                }
                return false;
            }            
       
        }

        /// <summary>
        /// Replace needs the row to exist and the entity's ETag to match the stored one, or to be
        /// "*". A missing row or a changed ETag raises StorageException, which is retried like any
        /// other storage error.
        /// </summary>
        public async Task UpdateEntitieWCFRespuestaDTEs_by_Datos(TableEntity tableEntity, string containerName = null, int intentos = 1)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {

                CloudTable table = TableClient.GetTableReference(containerName);
                TableOperation operation = TableOperation.Replace(tableEntity);
                await table.ExecuteAsync(operation);
            }
            catch (StorageException e)
            {
                // The bare throw rethrows the original StorageException with its stack trace when
                // the attempt count has reached _maxIntentos.
                if (intentos >= _maxIntentos) throw;
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // The retry is awaited, so after _maxIntentos failed attempts the error reaches
                // the caller.
                await UpdateEntitieWCFRespuestaDTEs_by_Datos(tableEntity, containerName, intentos + 1);
            }
        }

        /// <summary>
        /// Follows the same Replace and retry steps as UpdateEntitieWCFRespuestaDTEs_by_Datos,
        /// against whichever table the container name resolves to.
        /// </summary>
        public async Task UpdateEntitieTable_Login_by_Datos(TableEntity tableEntity, string containerName = null, int intentos = 1)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                CloudTable table = TableClient.GetTableReference(containerName);
                TableOperation operation = TableOperation.Replace(tableEntity);
                await table.ExecuteAsync(operation);
            }
            catch (StorageException e)
            {
                if (intentos >= _maxIntentos) throw;
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // The retry is awaited, so after _maxIntentos failed attempts the error reaches
                // the caller.
                await UpdateEntitieTable_Login_by_Datos(tableEntity, containerName, intentos + 1);
            }
        }

        /// <summary>
        /// Uses the same Replace semantics, and the same ETag and existence requirements, as the
        /// two update methods above.
        /// </summary>
        public async Task UpdateEntitieTable_Actores_by_Datos(TableEntity tableEntity, string containerName = null, int intentos = 1)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                CloudTable table = TableClient.GetTableReference(containerName);
                TableOperation operation = TableOperation.Replace(tableEntity);
                await table.ExecuteAsync(operation);
            }
            catch (StorageException e)
            {
                // With _maxIntentos set to 3, attempts 1 and 2 switch the account and retry, and
                // attempt 3 reaches the else branch and rethrows.
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    // Each retry raises intentos and is awaited, so after _maxIntentos failed
                    // attempts the error reaches the caller.
                    await UpdateEntitieTable_Actores_by_Datos(tableEntity, containerName, ++intentos);
                }
                else throw;
            }
        }

    }
}
