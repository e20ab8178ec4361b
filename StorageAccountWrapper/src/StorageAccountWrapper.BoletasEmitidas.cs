/*
 * Queries Azure Table storage for Table_WCFBoletaModel, Table_BoletaEmitidos,
 * Table_ContribuyentesModel and Table_FiltroWorker rows. Each method builds an OData filter string
 * with the TableQuery helpers, runs it with ExecuteQuery on a table that TableClient looks up by
 * name, and reshapes the result in memory. Every method first settles the table name, either from
 * the shared TableContainer or through GetTableContainer. Several list queries sort the rows and
 * return null instead of an empty list. On StorageException every method calls
 * ChangeStorageAccount, then GetStorageAccount, and passes a call to itself with the same
 * arguments to Reintentar, so the whole query runs again against the switched account.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Microsoft.WindowsAzure;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using TalsaTo.Model;

namespace StorageAccountWrapper
{
    public partial class StorageAccountWrapper
    {
        /// <summary>
        /// Returns every row whose IDEmpresa property equals the argument and whose TipoTx is
        /// "Boleta", newest Timestamp first. Both conditions are on ordinary properties rather than
        /// on PartitionKey or RowKey, so the service has to scan the table instead of reading a
        /// single partition. When nothing matches, the result is null, not an empty list.
        /// </summary>
        public List<Table_WCFBoletaModel> GetEntitieOfWCFBoleta_by_IDEmpresa_All(string IDEmpresa, string containerName = null)
        {
            // The table name is taken from TableContainer only when the caller gave none.
            // Otherwise GetTableContainer gets the caller's name, which is still null when
            // TableContainer is also null. That call cannot change containerName itself, so
            // GetTableReference receives whatever the caller passed.
            if (containerName is null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                //Creamos el objeto Query para hacer el filtrado.

                string filter1 = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                // The "Boleta" literal must match the stored TipoTx value exactly, because table
                // filters compare strings by ordinal value and are case sensitive.
                string filter2 = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, "Boleta");               
                // CombineFilters puts parentheses around each side, so the result reads (IDEmpresa
                // eq '...') and (TipoTx eq 'Boleta').
                string Filter = TableQuery.CombineFilters(filter1, TableOperators.And, filter2);

                //Creamos el objeto el container de la tabla. 
                CloudTable tableC = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFBoletaModel> typeQuery = new TableQuery<Table_WCFBoletaModel>().Where(Filter);

                // As ToList enumerates the results, ExecuteQuery follows continuation tokens, so
                // every matching page is downloaded before the sort. The descending Timestamp
                // order is applied here in memory because the service returns rows in PartitionKey
                // and RowKey order.
                List<Table_WCFBoletaModel> list = tableC.ExecuteQuery(typeQuery).OrderByDescending(p => p.Timestamp).ToList();

                if (list.Count > 0)
                {
                    return list;
                }
                else
                    return null;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                // On any StorageException the method switches to another storage account, reloads
                // it and runs the same query again with the same arguments, up to _maxIntentos
                // attempts in all, after which null is returned. Other exception types are not
                // caught and reach the caller.
                ChangeStorageAccount();
                GetStorageAccount();
                // The lambda captures containerName after it has been filled in from
                // TableContainer, so the rerun asks the switched account for the same table name.
                return Reintentar(() => GetEntitieOfWCFBoleta_by_IDEmpresa_All(IDEmpresa, containerName), null);
            }
        }

        /// <summary>
        /// Uses the same filter, in-memory sort and null-on-empty rule as
        /// GetEntitieOfWCFBoleta_by_IDEmpresa_All. The query adds no date condition, so the result
        /// is not limited to any day.
        /// </summary>
        public List<Table_WCFBoletaModel> GetEntitieOfWCFBoleta_by_IDEmpresa(string IDEmpresa, string containerName = null)
        {
            if (containerName is null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string hoy = DateTime.Now.ToShortDateString();
                DateTime NewDate = Convert.ToDateTime(hoy);

                //Creamos el objeto Query para hacer el filtrado.
                
                string filter1 = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                string filter2 = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, "Boleta");
                string Filter = TableQuery.CombineFilters(filter1, TableOperators.And, filter2);

                //Creamos el objeto el container de la tabla. 
                CloudTable tableC = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFBoletaModel> typeQuery = new TableQuery<Table_WCFBoletaModel>().Where(Filter);

                List<Table_WCFBoletaModel> list = tableC.ExecuteQuery(typeQuery).OrderByDescending(p => p.Timestamp).ToList();

                if (list.Count > 0)
                {
                    return list;
                }
                else
                    return null;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfWCFBoleta_by_IDEmpresa(IDEmpresa, containerName), null);
            }
        }

        /// <summary>
        /// Narrows the IDEmpresa and TipoTx query to a FechaEmision range on the server, then keeps
        /// in memory only the rows whose XmlOpcional names idPOS. A date string that cannot be
        /// parsed throws FormatException, and a StorageException handler does not catch that. A
        /// null date string converts to DateTime.MinValue.
        /// </summary>
        public List<Table_WCFBoletaModel> GetEntitieOfWCFBoleta_by_IDEmpresa(string IDEmpresa, string fechaIni, string fechaFin, string idPOS, string containerName = null)
        {
            if (containerName is null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string hoy = DateTime.Now.ToShortDateString();

                // Convert.ToDateTime without a provider reads the strings under the current
                // culture and gives an unspecified Kind. GenerateFilterConditionForDate takes a
                // DateTimeOffset, so these values are treated as local time. The bounds that reach
                // the service therefore move with the machine's UTC offset, while the methods
                // below fix the kind with SpecifyKind.
                DateTime d1 = Convert.ToDateTime(fechaIni); // "2022-11-16"
                DateTime d2 = Convert.ToDateTime(fechaFin); // "2022-11-18"

                //Creamos el objeto Query para hacer el filtrado.
                string partitionKey = TableQuery.GenerateFilterCondition(
                    "IDEmpresa",
                    QueryComparisons.Equal,
                    IDEmpresa
                );
                
                // Despite the variable name above, neither this condition nor the IDEmpresa one
                // refers to the PartitionKey column.
                string tipoTx = TableQuery.GenerateFilterCondition(
                    "TipoTx",
                    QueryComparisons.Equal,
                    "Boleta"
                );

                // ESPartiKey holds the company and type conditions joined by And, and the date
                // range is added to it below.
                string ESPartiKey = TableQuery.CombineFilters(
                    partitionKey,
                    TableOperators.And,
                    tipoTx
                );
                
                 string dateFilter1 = TableQuery.GenerateFilterConditionForDate("FechaEmision",
                                                                                QueryComparisons.GreaterThanOrEqual,
                                                                               d1);
                 // d2 is midnight at the start of fechaFin, so the bound is the next midnight and
                 // rows issued at any time on that day are included.
                 string dateFilter2 = TableQuery.GenerateFilterConditionForDate("FechaEmision",
                                                                               QueryComparisons.LessThan,
                                                                               d2.AddDays(1));
                // Together the two bounds form a half-open range from d1 up to, but not including,
                // the midnight after d2. If fechaIni falls after fechaFin, nothing matches and the
                // method returns null.
                string dateFilter = TableQuery.CombineFilters(dateFilter1, TableOperators.And, dateFilter2);
                string Filter = TableQuery.CombineFilters(
                    ESPartiKey,
                    TableOperators.And,
                    dateFilter
                );
                
                //Creamos el objeto el container de la tabla.                
                CloudTable tableC = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFBoletaModel> typeQuery = new TableQuery<Table_WCFBoletaModel>().Where(Filter);

                List<Table_WCFBoletaModel> list = tableC.ExecuteQuery(typeQuery).OrderByDescending(p => p.Timestamp).ToList();
                // Null therefore means that no row fell in the date range at all, which a caller
                // can tell apart from the empty list that the point-of-sale test can leave.
                if (list.Count > 0)
                {
                    // The point of sale is matched by substring on the stored XML, for example
                    // "<IDPOS>7</IDPOS>". A row whose XmlOpcional is null does not match.
                    // When nothing matches, the result here is an empty list, not null.
                    list = list.Where(x => x.XmlOpcional != null && x.XmlOpcional.Contains(String.Format("<IDPOS>{0}</IDPOS>", idPOS))).ToList();
                    return list;
                }
                else
                    return null;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // The rerun parses fechaIni and fechaFin again from the original strings, so it
                // builds the same bounds.
                return Reintentar(() => GetEntitieOfWCFBoleta_by_IDEmpresa(IDEmpresa, fechaIni, fechaFin, idPOS, containerName), null);
            }
        }

        /// <summary>
        /// Returns the Table_BoletaEmitidos rows in the IDEmpresa partition whose FechaEmision is
        /// at or after 00:00 UTC of the current local date, highest Folio first, or null when there
        /// are none. Only a lower bound is set, so rows dated after today also match.
        /// </summary>
        public List<Table_BoletaEmitidos> GetEntitieOfBoletaEmitidas_by_IDEmpresa_AllDay(string IDEmpresa, string containerName = null)
        {
            if (containerName is null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                // Today is taken from DateTime.Now, written as a short date and parsed back under
                // the same current culture. This drops the time of day and leaves local midnight
                // of today with an unspecified Kind.
                string hoy = DateTime.Now.ToShortDateString();

                DateTime NewDate = Convert.ToDateTime(hoy);

                //Creamos el objeto Query para hacer el filtrado.
                var partitionKey = TableQuery.GenerateFilterCondition(
                                                                     "PartitionKey",
                                                                      QueryComparisons.Equal,
                                                                      IDEmpresa
                                                                     );
                
                // GenerateFilterConditionForDate writes the bound as a UTC ISO string. The date is
                // marked as UTC, so it appears as "T00:00:00" on any machine.
                string RowKey1 = TableQuery.GenerateFilterConditionForDate(
                                                                            "FechaEmision",
                                                                             QueryComparisons.GreaterThanOrEqual,
                                                                             DateTime.SpecifyKind(NewDate, DateTimeKind.Utc)
                                                                          );

                // The bound is already 00:00 UTC, so the query matches dates stored as midnight
                // UTC and the replace finds nothing to change.
                string Filter = TableQuery.CombineFilters(
                                                            partitionKey,
                                                            TableOperators.And,
                                                            RowKey1.Replace("T04","T00")
                                                         );
                
                //Creamos el objeto el container de la tabla.                
                CloudTable tableC = TableClient.GetTableReference(containerName);
                // Because the PartitionKey condition fixes a single partition, the service reads
                // just that partition and checks FechaEmision within it.
                var typeQuery = new TableQuery<Table_BoletaEmitidos>().Where(Filter);
                // The sort by Folio happens in memory after every page has been downloaded.
                var list = tableC.ExecuteQuery(typeQuery).OrderByDescending(p => p.Folio).ToList();                
                if (list.Count > 0)
                    return list;
                else
                    return null;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfBoletaEmitidas_by_IDEmpresa_AllDay(IDEmpresa, containerName), null);
            }
        }

        /// <summary>
        /// Counts the rows in the IDEmpresa partition by downloading all of them and taking the
        /// list length, so the cost grows with the size of the partition. The sort does not change
        /// the count. An empty partition gives 0, not null.
        /// </summary>
        public int GetEntitieOfBoletaEmitida_by_IDEmpresa_Cant(string IDEmpresa, string containerName = null)
        {
            if (containerName is null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                //Creamos el objeto Query para hacer el filtrado.
                var Filter = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, IDEmpresa);

                //Creamos el objeto el container de la tabla. 
                CloudTable tableC = TableClient.GetTableReference(containerName);
                // No property filter beyond PartitionKey is applied, so every row type stored in
                // that partition is counted.
                var typeQuery = new TableQuery<Table_BoletaEmitidos>().Where(Filter);
                var list = tableC.ExecuteQuery(typeQuery).OrderBy(p => p.Folio).ToList();

                int count = list.Count();
                return count;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // The second argument is 0 here where the other methods pass null, in line with
                // the int return type.
                return Reintentar(() => GetEntitieOfBoletaEmitida_by_IDEmpresa_Cant(IDEmpresa, containerName), 0);
            }
        }

        /// <summary>
        /// A PartitionKey and RowKey pair identifies at most one entity in a table, so the list
        /// holds zero or one row. The method returns that row, or null when the key pair is absent.
        /// </summary>
        public Table_ContribuyentesModel GetEntitieOfContribuyentes_by_PartitionKey_And_RowKey(string PartitionKey, string RowKey, string containerName = null)
        {
            if (containerName is null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                //Creamos el objeto Query para hacer el filtrado.
                string partitionKey = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, PartitionKey);
                string rowKey = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);
                string Filter = TableQuery.CombineFilters(partitionKey, TableOperators.And, rowKey);

                //Creamos el objeto el container de la tabla. 
                CloudTable tableC = TableClient.GetTableReference(containerName);
                // Filtering with the full key pair lets the service go straight to one entity
                // instead of scanning.
                TableQuery<Table_ContribuyentesModel> typeQuery = new TableQuery<Table_ContribuyentesModel>().Where(Filter);
                List<Table_ContribuyentesModel> list =  tableC.ExecuteQuery(typeQuery).ToList();

                if (list.Count > 0)
                    return list[0];
                else
                    return null;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfContribuyentes_by_PartitionKey_And_RowKey(PartitionKey, RowKey, containerName), null);
            }
        }

        /// <summary>
        /// Returns every row in the given partition whose NombreWorker property equals the
        /// argument, in the order the service sends them. Unlike most methods here, a successful
        /// query with no match returns an empty list, not null.
        /// </summary>
        public List<Table_FiltroWorker> GetEntitiesOfFiltroWorker_by_PartitionKey_And_NombreWorker(string PartitionKey, string NombreWorker, string containerName = null)
        {
            if (containerName is null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                //Creamos el objeto Query para hacer el filtrado.
                string partitionKey = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, PartitionKey);
                string nombreWorker = TableQuery.GenerateFilterCondition("NombreWorker", QueryComparisons.Equal, NombreWorker);
                string Filter = TableQuery.CombineFilters(partitionKey, TableOperators.And, nombreWorker);

                //Creamos el objeto el container de la tabla. 
                CloudTable tableC = TableClient.GetTableReference(containerName);
                TableQuery<Table_FiltroWorker> typeQuery = new TableQuery<Table_FiltroWorker>().Where(Filter);
                // No sort is applied, so the rows stay in RowKey order within the partition.
                List<Table_FiltroWorker> list = tableC.ExecuteQuery(typeQuery).ToList();
                return list;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOfFiltroWorker_by_PartitionKey_And_NombreWorker(PartitionKey, NombreWorker, containerName), null);
            }
        }

        /// <summary>
        /// Reads Table_BoletaEmitidos rows in the IDEmpresa partition, either by a single folio key
        /// or by a FechaEmision range, depending on TipoF. EndFiltro is used only in the date
        /// branch. The results come back highest Folio first, or null when none match.
        /// </summary>
        public List<Table_BoletaEmitidos> GetEntitieOfBoletaEmitida_by_Filtro(string IDEmpresa, string TipoF, string Filtro, string EndFiltro, string containerName = null)
        {
            if (containerName is null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                //Creamos el objeto Query para hacer el filtrado.
                var partitionKey = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, IDEmpresa);
                string Filter;

                // string.Equals compares ordinally and is case sensitive, so only exactly "Folio"
                // takes the key lookup, and any other value, including "folio", takes the date
                // branch. A null TipoF throws NullReferenceException, which this method does not
                // catch.
                if (TipoF.Equals("Folio"))
                {
                    // The RowKey is the folio prefixed with T39F. For a Filtro of "1500" the query
                    // is PartitionKey eq IDEmpresa and RowKey eq 'T39F1500', so at most one row
                    // can match.
                    Filtro = "T39F" + Filtro;
                    string rowKey = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, Filtro);
                    Filter = TableQuery.CombineFilters(partitionKey, TableOperators.And, rowKey);
                }
                else
                {
                    // The en-US format reads numeric dates month first. Writing the result back as
                    // yyyy-MM-dd drops any time of day the caller included.
                    IFormatProvider culture = System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat;
                    string fechaFormIni = Convert.ToDateTime(Filtro, culture).ToString("yyyy-MM-dd");
                    string fechaFormFin = Convert.ToDateTime(EndFiltro, culture).ToString("yyyy-MM-dd");

                    // A Filtro or EndFiltro that cannot be parsed throws FormatException from
                    // Convert.ToDateTime before any request is sent, and the StorageException
                    // handler does not catch it.
                    string datetFilter1 = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.GreaterThanOrEqual, DateTime.SpecifyKind(Convert.ToDateTime(fechaFormIni), DateTimeKind.Utc));
                    string datetFilter2 = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.LessThanOrEqual, DateTime.SpecifyKind(Convert.ToDateTime(fechaFormFin).AddDays(1).AddSeconds(-1), DateTimeKind.Utc));
                    // As in the daily query, both dates are marked as UTC, so the bounds are 00:00
                    // UTC of the first day and 23:59:59 UTC of the last on any machine, and the
                    // replaces match nothing.
                    string dateFilter = TableQuery.CombineFilters(datetFilter1.Replace("T04","T00"), TableOperators.And, datetFilter2.Replace("T04", "T00"));

                    // The date range is joined to the partition condition, so only rows in the
                    // IDEmpresa partition are checked.
                    Filter = TableQuery.CombineFilters(partitionKey, TableOperators.And, dateFilter);
                }
                
                //Creamos el objeto el container de la tabla.                
                CloudTable tableC = TableClient.GetTableReference(containerName);
                var typeQuery = new TableQuery<Table_BoletaEmitidos>().Where(Filter);
                // Both branches share this in-memory Folio sort and the null-on-empty rule below.
                var list = tableC.ExecuteQuery(typeQuery).OrderByDescending(p => p.Folio).ToList();
                if (list.Count > 0)
                    return list;
                else
                    return null;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfBoletaEmitida_by_Filtro(IDEmpresa, TipoF, Filtro, EndFiltro, containerName), null);
            }
        }

        /// <summary>
        /// Reads Table_WCFBoletaModel rows from the IDEmpresa partition in a FechaEmision range,
        /// using the same date handling as the date branch of GetEntitieOfBoletaEmitida_by_Filtro.
        /// Unlike the other Table_WCFBoletaModel queries here, it filters on PartitionKey rather
        /// than on the IDEmpresa property, adds no TipoTx condition and sorts by Folio.
        /// </summary>
        public List<Table_WCFBoletaModel> GetEntitieOfBoletaEmitida_by_Fecha(string IDEmpresa, string fechaIni, string fechaFin, string containerName = null)
        {
            if (containerName is null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);
            
            try
            {
                //Creamos el objeto Query para hacer el filtrado.
                var partitionKey = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, IDEmpresa);

                IFormatProvider culture = System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat;
                // Both strings must parse under en-US rules. A null string converts to
                // DateTime.MinValue, so a null fechaIni leaves no practical lower bound.
                string fechaFormIni = Convert.ToDateTime(fechaIni, culture).ToString("yyyy-MM-dd");
                string fechaFormFin = Convert.ToDateTime(fechaFin, culture).ToString("yyyy-MM-dd");
                
                string datetFilter1 = TableQuery.GenerateFilterConditionForDate("FechaEmision", 
                                                                                QueryComparisons.GreaterThanOrEqual, 
                                                                                DateTime.SpecifyKind(Convert.ToDateTime(fechaFormIni), DateTimeKind.Utc));

                // A start later than the end gives an empty range, and the method then returns
                // null.
                string datetFilter2 = TableQuery.GenerateFilterConditionForDate("FechaEmision",
                                                                                QueryComparisons.LessThanOrEqual,
                                                                                DateTime.SpecifyKind(Convert.ToDateTime(fechaFormFin).AddDays(1).AddSeconds(-1), DateTimeKind.Utc));

                // The bounds are marked as UTC as in GetEntitieOfBoletaEmitida_by_Filtro, so the
                // whole last day is included and the replaces match nothing.
                string dateFilter = TableQuery.CombineFilters(datetFilter1.Replace("T04", "T00"), 
                                                              TableOperators.And,
                                                              datetFilter2.Replace("T04", "T00"));

                // The partition condition and the date range are joined with And, each wrapped in
                // parentheses by CombineFilters.
                var Filter = TableQuery.CombineFilters(partitionKey, TableOperators.And, dateFilter);
                
                //Creamos el objeto el container de la tabla.                
                CloudTable tableC = TableClient.GetTableReference(containerName);
                var typeQuery = new TableQuery<Table_WCFBoletaModel>().Where(Filter);
                
                // The Folio sort runs in memory once every page has arrived, and an empty result
                // becomes null.
                var list = tableC.ExecuteQuery(typeQuery).OrderByDescending(p => p.Folio).ToList();
                if (list.Count > 0)
                    return list;
                else
                    return null;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfBoletaEmitida_by_Fecha(IDEmpresa, fechaIni, fechaFin, containerName), null);
            }
        }

        /// <summary>
        /// Same single-entity lookup as GetEntitieOfContribuyentes_by_PartitionKey_And_RowKey, but
        /// reads a Table_BoletaEmitidos. It returns the one matching row, or null.
        /// </summary>
        public Table_BoletaEmitidos GetEntitieOfBoletaEmitida_by_PartitionKey_RowKey(string PartitionKey, string RowKey, string containerName = null)
        {
            if (containerName is null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                //Creamos el objeto Query para hacer el filtrado.
                string partitionKey = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, PartitionKey);
                string rowKey = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);
                string Filter = TableQuery.CombineFilters(partitionKey, TableOperators.And, rowKey);

                //Creamos el objeto el container de la tabla. 
                CloudTable tableC = TableClient.GetTableReference(containerName);
                TableQuery<Table_BoletaEmitidos> typeQuery = new TableQuery<Table_BoletaEmitidos>().Where(Filter);
                // The full key pair lets the service answer with at most one entity, so list[0]
                // below is that entity.
                List<Table_BoletaEmitidos> list = tableC.ExecuteQuery(typeQuery).ToList();

                if (list.Count > 0)
                    return list[0];
                else
                    return null;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfBoletaEmitida_by_PartitionKey_RowKey(PartitionKey, RowKey, containerName), null);
            }
        }
            
        /// <summary>
        /// Always restricts to the IDEmpresa property and TipoTx "Boleta", then adds either a
        /// DocumentoID equality or a FechaEmision range, and returns the rows newest Timestamp
        /// first, or null when none match. The Folio branch compares DocumentoID with Filtro
        /// exactly as given, without the T39F prefix used in GetEntitieOfBoletaEmitida_by_Filtro.
        /// </summary>
        public List<Table_WCFBoletaModel> GetEntitieOfWCFBoleta_by_Filtro(string IDEmpresa, string TipoF, string Filtro, string EndFiltro, string containerName = null)
        {
            if (containerName is null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                //Creamos el objeto Query para hacer el filtrado.
                string filter1 = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                string filter2 = TableQuery.GenerateFilterCondition("TipoTx", QueryComparisons.Equal, "Boleta");
                string Filter = TableQuery.CombineFilters(filter1, TableOperators.And, filter2);

                // The comparison is ordinal and case sensitive, as in
                // GetEntitieOfBoletaEmitida_by_Filtro. Any value other than "Folio" is read as a
                // start date, and a null TipoF throws before any request is sent.
                if (TipoF.Equals("Folio"))
                {
                    string filter3 = TableQuery.GenerateFilterCondition("DocumentoID", QueryComparisons.Equal, Filtro);
                    // Because CombineFilters wraps each side in parentheses, adding the third
                    // condition to the existing filter keeps all three joined by And.
                    Filter = TableQuery.CombineFilters(Filter, TableOperators.And, filter3);
                }
                else
                {
                    IFormatProvider culture = System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat;
                    // Unparseable dates throw FormatException here, which the StorageException
                    // handler does not catch.
                    string fechaFormIni = Convert.ToDateTime(Filtro, culture).ToString("yyyy-MM-dd");
                    string fechaFormFin = Convert.ToDateTime(EndFiltro, culture).ToString("yyyy-MM-dd");

                    string datetFilter1 = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.GreaterThanOrEqual, DateTime.SpecifyKind(Convert.ToDateTime(fechaFormIni), DateTimeKind.Utc));
                    string datetFilter2 = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.LessThanOrEqual, DateTime.SpecifyKind(Convert.ToDateTime(fechaFormFin).AddDays(1).AddSeconds(-1), DateTimeKind.Utc));
                    // Both dates are marked as UTC, so the start bound is 00:00 UTC and the end
                    // bound is 23:59:59 UTC of the last day on any machine, and the whole last day
                    // is included. For example, an end of 2022-11-18 becomes 2022-11-18 23:59:59
                    // UTC. The replaces then match nothing.
                    string dateFilter = TableQuery.CombineFilters(datetFilter1.Replace("T03", "T00"), TableOperators.And, datetFilter2.Replace("T03:00:00", "T23:59:59"));
                    // The date range becomes the third And condition after the company and type
                    // conditions.
                    Filter = TableQuery.CombineFilters(Filter, TableOperators.And, dateFilter);
                }
                //Creamos el objeto el container de la tabla. 
                CloudTable tableC = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFBoletaModel> typeQuery = new TableQuery<Table_WCFBoletaModel>().Where(Filter);

                // Timestamp is the time the service last wrote the row, so this order reflects the
                // last write rather than FechaEmision.
                List<Table_WCFBoletaModel> list = tableC.ExecuteQuery(typeQuery).OrderByDescending(p => p.Timestamp).ToList();
                if (list.Count > 0)
                {
                    return list;
                }
                else
                    return null;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfWCFBoleta_by_Filtro(IDEmpresa, TipoF, Filtro, EndFiltro, containerName), null);
            }
        }
    }
}
