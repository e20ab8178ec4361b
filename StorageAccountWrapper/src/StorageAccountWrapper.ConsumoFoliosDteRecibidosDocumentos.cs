/*
 * Runs read queries against Azure Table storage for three kinds of entity: folio-consumption
 * summaries, received DTE records and documents. Each method works out the table name the same
 * way, builds an OData filter string with the TableQuery helpers, and runs a synchronous
 * ExecuteQuery through the shared TableClient. Most methods then sort the rows in memory, and the
 * document lookups keep only the first row. On a StorageException each method logs the message,
 * calls ChangeStorageAccount and then GetStorageAccount, and calls itself with intentos raised by
 * one until _maxIntentos is reached, after which it returns null. What comes back for "no rows"
 * differs by method: some return null, and others return an empty list.
 */
using System;
using System.Collections.Generic;
using Microsoft.WindowsAzure.Storage.Table;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.File;
using Microsoft.WindowsAzure.Storage.Shared.Protocol;
using TalsaTo.Model;
using System.Linq;
using Microsoft.WindowsAzure.Storage.Queue;
using Microsoft.WindowsAzure.Storage;

namespace StorageAccountWrapper
{
    public partial class StorageAccountWrapper
    {

        #region [ WRConsumoFolios ]
        /// <summary>
        /// Returns folio-consumption summaries for one IDEmpresa whose FechaInicioResumen is at or
        /// after Fecha_Inicial and whose FechaFinalResumen is at or before Fecha_Final, sorted by
        /// FechaInicioResumen ascending. It returns null both when nothing matches and when the
        /// last retry fails. The bounds are string conditions, so the service compares text: the
        /// result follows date order only if stored and given values share a layout whose text
        /// order matches date order, such as year first with zero padding.
        /// </summary>
        public List<Table_WRConsumoFoliosModel> GetEntitieOfWRConsumoFolios_by_IdEmpresa_Fechas(string idEmpresa, string Fecha_Inicial, string Fecha_Final, string containerName = null, int intentos = 1)
        {
            // Set only on the paths that do not return directly; a non-empty result leaves the try
            // block early and never touches it.
            List<Table_WRConsumoFoliosModel> entity;

            //Si el parametro llega vacio con nombre vacio y tabla no nula assigno el nombre full
            if (containerName == null && this.TableContainer != null)
            {
                // Reached only when no name was passed and a default table exists. A null name
                // with a null TableContainer takes the else branch, so GetTableContainer is then
                // called with null.
                containerName = this.TableContainer.Name;
            }
            else
            {
                //Si el parametro llega lleno, devuelvo la conexion (por seguridad, mientras no este segura la lectura del mismo CloudTable)
                GetTableContainer(ContainerName: containerName);
            }

            // Only StorageException is handled below; any other exception from building or running
            // the query reaches the caller unchanged.
            try
            {

                // The full filter is IDEmpresa equal AND (start >= Fecha_Inicial AND end <=
                // Fecha_Final). A summary that overlaps the range but crosses either bound is
                // therefore left out.
                var filterIdEmpresa = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, idEmpresa);
                var filterDateInicial = TableQuery.GenerateFilterCondition("FechaInicioResumen", QueryComparisons.GreaterThanOrEqual, Fecha_Inicial);
                var filterDateFinal = TableQuery.GenerateFilterCondition("FechaFinalResumen", QueryComparisons.LessThanOrEqual, Fecha_Final);

                var filterDates = TableQuery.CombineFilters(filterDateInicial, TableOperators.And, filterDateFinal);
                var filterInner = TableQuery.CombineFilters(filterIdEmpresa, TableOperators.And, filterDates);

                // On a retry, containerName is already the resolved name. The recursive call
                // therefore queries the same table name in the newly selected account.
                var tableRef = this.TableClient.GetTableReference(containerName);

                var Qry = new TableQuery<Table_WRConsumoFoliosModel>().Where(filterInner);

                //Obtengo resultado de la consulta
                var result = tableRef.ExecuteQuery(Qry).OrderBy(p => p.FechaInicioResumen).ToList();
                
                // The sort ran in memory after ExecuteQuery had fetched every matching row. An
                // empty list is turned into null here, so callers must test for null, not for
                // Count zero.
                if (result.Count > 0)
                    return result;

                entity = null;
            }
            catch (StorageException se)
            {
                // With _maxIntentos of 3, attempts run with intentos 1, 2 and 3, and a failure on
                // the third returns null. With _maxIntentos of 1 or less, the first failure
                // returns null at once.
                if (intentos < this._maxIntentos)
                {
                    Console.WriteLine(se.Message);

                    // The account is switched and then loaded before the recursive call. That call
                    // reads this.TableClient again when it builds its table reference.
                    this.ChangeStorageAccount();
                    this.GetStorageAccount();

                    entity = this.GetEntitieOfWRConsumoFolios_by_IdEmpresa_Fechas(idEmpresa, Fecha_Inicial, Fecha_Final, containerName, intentos + 1);
                }
                else
                {
                    entity = null;
                }
            }

            return entity;
        }

        /// <summary>
        /// Looks up folio-consumption rows by RowKey alone. The filter names no PartitionKey, so
        /// rows in any partition that carry this RowKey match; that is why a list sorted by
        /// IDEmpresa comes back rather than a single entity. Returns null when nothing matches or
        /// every retry fails.
        /// </summary>
        public List<Table_WRConsumoFoliosModel> GetEntitieOfWRConsumoFolios_by_RowKey(string RowKey, string containerName = null, int intentos = 1)
        {
            List<Table_WRConsumoFoliosModel> entity;

            //Si el parametro llega vacio con nombre vacio y tabla no nula assigno el nombre full
            if (containerName == null && this.TableContainer != null)
            {
                containerName = this.TableContainer.Name;
            }
            else
            {
                //Si el parametro llega lleno, devuelvo la conexion (por seguridad, mientras no este segura la lectura del mismo CloudTable)
                GetTableContainer(ContainerName: containerName);
            }

            try
            {

                // A condition on RowKey alone gives the service no partition to target, so it has
                // to scan the table to answer it.
                var filter = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, RowKey);

                var tableRef = this.TableClient.GetTableReference(containerName);

                var Qry = new TableQuery<Table_WRConsumoFoliosModel>().Where(filter);



                //Obtengo resultado de la consulta
                var result = tableRef.ExecuteQuery(Qry).OrderBy(p => p.IDEmpresa).ToList();

                // As in the method above, an empty result becomes null rather than an empty list.
                if (result.Count > 0)
                    return result;

                entity = null;
            }
            catch (StorageException se)
            {
                // Same retry scheme as above. It passes the already resolved containerName and
                // intentos plus one.
                if (intentos < this._maxIntentos)
                {
                    Console.WriteLine(se.Message);

                    this.ChangeStorageAccount();
                    this.GetStorageAccount();

                    entity = this.GetEntitieOfWRConsumoFolios_by_RowKey(RowKey, containerName, intentos + 1);
                }
                else
                {
                    entity = null;
                }
            }

            return entity;
        }

        /// <summary>
        /// Returns summaries with an exact FechaInicioResumen, optionally narrowed to one
        /// IDEmpresa. Unlike the two methods above, it returns an empty list when nothing matches,
        /// and null only after the last failed retry.
        /// </summary>
        public List<Table_WRConsumoFoliosModel> GetEntitiesOfWRConsumoFolios_by_IDEmpresa_FechaInicioResumen(string IDEmpresa, string FechaInicioResumen, string containerName = null, int intentos = 1)
        {


            //Si el parametro llega vacio con nombre vacio y tabla no nula assigno el nombre full
            if (containerName == null && this.TableContainer != null)
            {
                containerName = this.TableContainer.Name;
            }
            else
            {
                //Si el parametro llega lleno, devuelvo la conexion (por seguridad, mientras no este segura la lectura del mismo CloudTable)
                GetTableContainer(ContainerName: containerName);
            }




            try
            {

                string filter1;
                string filter2;



                filter1 = "";
                filter2 = "";
                // An empty IDEmpresa drops the company condition, so the query spans every company
                // on that start date. A null IDEmpresa is not equal to "" and takes the company
                // branch.
                if (IDEmpresa != "")
                {
                    filter1 = TableQuery.GenerateFilterCondition("IDEmpresa", QueryComparisons.Equal, IDEmpresa);
                }
                var filterFechaInicioResumen = TableQuery.GenerateFilterCondition("FechaInicioResumen", QueryComparisons.Equal, FechaInicioResumen);
                // This repeats the test above, so filter2 is the combined condition exactly when
                // filter1 was built, and the date condition alone otherwise.
                if (IDEmpresa != "")
                {
                    filter2 = TableQuery.CombineFilters(filter1, TableOperators.And, filterFechaInicioResumen);
                }
                else
                {
                    filter2 = filterFechaInicioResumen;
                }


                var tableRef = this.TableClient.GetTableReference(containerName);

                var Qry = new TableQuery<Table_WRConsumoFoliosModel>().Where(filter2);

                //Obtengo resultado de la consulta
                var result = tableRef.ExecuteQuery(Qry).OrderBy(p => p.IDEmpresa).OrderBy(p => p.SecEnvio).ToList();


                // The second OrderBy replaces the first as the primary key, so the list is ordered
                // by SecEnvio. Because LINQ OrderBy is stable, rows with equal SecEnvio keep their
                // IDEmpresa order.
                return result;

                
            }
            catch (StorageException se)
            {
                // Same retry scheme; the recursive result, including null from a later failure, is
                // returned directly.
                if (intentos < this._maxIntentos)
                {
                    Console.WriteLine(se.Message);

                    this.ChangeStorageAccount();
                    this.GetStorageAccount();
                    return this.GetEntitiesOfWRConsumoFolios_by_IDEmpresa_FechaInicioResumen(IDEmpresa, FechaInicioResumen, containerName, intentos + 1);


                }
                else
                {
                    return null;
                }
            }
        }


        #endregion

        #region [ WRDte ]
        /// <summary>
        /// Returns the received DTE records in the IDEmpresa partition, newest FechaEmision first,
        /// optionally limited by the isValidBlobNamePDF flag. It returns an empty list when nothing
        /// matches and null after the last failed retry.
        /// </summary>
        public List<Table_DteRecibidos> GetEntitiesOfDTERecibidos_by_IDEmpresaReceptor(string IDEmpresa,string containerName = null, getPDFStatus Validos = getPDFStatus.Todos,int intentos = 1)
        {
            //Si el parametro llega vacio con nombre vacio y tabla no nula assigno el nombre full
            if (containerName == null && this.TableContainer != null)
            {
                containerName = this.TableContainer.Name;
            }
            else
            {
                //Si el parametro llega lleno, devuelvo la conexion (por seguridad, mientras no este segura la lectura del mismo CloudTable)
                GetTableContainer(ContainerName: containerName);
            }

            try
            {

                string filter1;
                string cValido;
                string filter2;

                
                filter1 = "";
                cValido = "";
                // filter1 and filter2 both start as the partition condition. filter2 is then
                // either extended with the flag condition or reset to filter1.
                filter2 = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, IDEmpresa);
                filter1 = filter2;

                if (Validos == getPDFStatus.Validos)
                    cValido = TableQuery.GenerateFilterConditionForBool("isValidBlobNamePDF", QueryComparisons.Equal, true);
                if (Validos == getPDFStatus.Invalidos)
                    cValido = TableQuery.GenerateFilterConditionForBool("isValidBlobNamePDF", QueryComparisons.Equal, false);
                if (Validos == getPDFStatus.Todos)
                    cValido = "";

                // An empty cValido means the partition condition is sent alone, with no flag
                // clause joined to it.
                if (cValido != "")
                    filter2 = TableQuery.CombineFilters(filter1, TableOperators.And, cValido);
                else
                    filter2 = filter1;


                var tableRef = this.TableClient.GetTableReference(containerName);

                var Qry = new TableQuery<Table_DteRecibidos>().Where(filter2);

                // The descending sort happens in memory after every matching row has been
                // downloaded.
                var result = tableRef.ExecuteQuery(Qry).OrderByDescending(x => x.FechaEmision).ToList();

                return result;
            }
            catch (StorageException se)
            {
                // The retry passes Validos on, so the same flag filter is used against the next
                // account.
                if (intentos < this._maxIntentos)
                {
                    Console.WriteLine(se.Message);

                    this.ChangeStorageAccount();
                    this.GetStorageAccount();
                    return this.GetEntitiesOfDTERecibidos_by_IDEmpresaReceptor(IDEmpresa,containerName, Validos, intentos + 1);


                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Searches received DTE records in one IDEmpresa partition, adding date, amount, folio and
        /// issuer conditions only when their text argument is non-empty. fechadesde, montodesde,
        /// folio and IDEmisor are read through Length and must not be null. A FormatException or
        /// OverflowException from the parsing below is not caught and reaches the caller.
        /// </summary>
        public List<Table_DteRecibidos> GetEntitiesOfDTERecibidos(string IDEmpresa,string IDEmisor, string fechadesde, string fechahasta, string montodesde, string montohasta, string folio, string containerName = null, int intentos = 1)
        {
            //Si el parametro llega vacio con nombre vacio y tabla no nula assigno el nombre full
            if (containerName == null && this.TableContainer != null)
            {
                containerName = this.TableContainer.Name;
            }
            else
            {
                //Si el parametro llega lleno, devuelvo la conexion (por seguridad, mientras no este segura la lectura del mismo CloudTable)
                GetTableContainer(ContainerName: containerName);
            }

            try
            {



                string filter1;
                string filter2;


                filter1 = "";
                // filter2 collects the conditions, and each later block ANDs its condition onto
                // it. The date block combines with filter1 instead; that is the same value,
                // because the date block runs first.
                filter2 = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, IDEmpresa);

                filter1 = filter2;

                // A non-empty fechadesde also requires a parseable fechahasta. Both are parsed
                // with the current culture, and only their year, month and day are used.
                if (fechadesde.Length > 0)
                {

                    var valorFechaDesde = DateTime.Parse(fechadesde);
                    var valorFechaHasta = DateTime.Parse(fechahasta);


                    // The bounds are rebuilt as UTC text, from 00:00:00 on the first day to
                    // 23:59:00 on the last. Records stamped in the final 59 seconds of the end day
                    // are therefore outside the range.
                    var filter_FechaFechaDesde = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.GreaterThanOrEqual, DateTimeOffset.Parse(
                        string.Format("{0}-{1}-{2}T00:00:00.0000000Z",valorFechaDesde.Year,valorFechaDesde.Month,valorFechaDesde.Day)).ToUniversalTime());

                    var filter_FechaFechaHasta = TableQuery.GenerateFilterConditionForDate("FechaEmision", QueryComparisons.LessThanOrEqual, DateTimeOffset.Parse(
                        string.Format("{0}-{1}-{2}T23:59:00.0000000Z", valorFechaHasta.Year, valorFechaHasta.Month, valorFechaHasta.Day)).ToUniversalTime()
                        );


                    var filter_filter_FechaFecha = TableQuery.CombineFilters(filter_FechaFechaDesde, TableOperators.And, filter_FechaFechaHasta);
                    filter2 = TableQuery.CombineFilters(filter1, TableOperators.And, filter_filter_FechaFecha);
                }

                // An empty montohasta makes the upper bound equal to the lower one. For example,
                // montodesde "500" with montohasta "" gives 500 <= Total <= 500, which is an exact
                // amount. Both values are compared as 32-bit integers.
                if (montodesde.Length > 0)
                {
                    var filter_MontoTotalDesde = TableQuery.GenerateFilterConditionForInt("Total", QueryComparisons.GreaterThanOrEqual, Convert.ToInt32(montodesde));
                    var filter_MontoTotalHasta = TableQuery.GenerateFilterConditionForInt("Total", QueryComparisons.LessThanOrEqual, Convert.ToInt32(string.IsNullOrEmpty(montohasta) ? montodesde : montohasta));

                    var filter_filter_MontoTotal = TableQuery.CombineFilters(filter_MontoTotalDesde, TableOperators.And, filter_MontoTotalHasta);
                    filter2 = TableQuery.CombineFilters(filter2, TableOperators.And, filter_filter_MontoTotal);
                }

                // The folio text must convert to Int32 and is matched exactly.
                if (folio.Length > 0)
                {
                    var filter_Folio = TableQuery.GenerateFilterConditionForInt("Folio", QueryComparisons.Equal, Convert.ToInt32(folio));

                    filter2 = TableQuery.CombineFilters(filter2, TableOperators.And, filter_Folio);
                }

                // The issuer is matched as exact, case-sensitive text on the IDEmisor property.
                if (IDEmisor.Length > 0)
                {
                    var filter_IDEmisor = TableQuery.GenerateFilterCondition("IDEmisor", QueryComparisons.Equal, IDEmisor);

                    filter2 = TableQuery.CombineFilters(filter2, TableOperators.And, filter_IDEmisor);
                }


                var tableRef = this.TableClient.GetTableReference(containerName);

                var Qry = new TableQuery<Table_DteRecibidos>().Where(filter2);

                // Newest first by FechaEmision, sorted in memory. An empty list is returned when
                // nothing matches.
                var result = tableRef.ExecuteQuery(Qry).OrderByDescending(x => x.FechaEmision).ToList();

                return result;
            }
            catch (StorageException se)
            {
                // The retry repeats the whole search with every filter argument unchanged.
                if (intentos < this._maxIntentos)
                {
                    Console.WriteLine(se.Message);

                    this.ChangeStorageAccount();
                    this.GetStorageAccount();
                    return this.GetEntitiesOfDTERecibidos(IDEmpresa, IDEmisor, fechadesde, fechahasta, montodesde, montohasta, folio, containerName, intentos + 1);


                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Returns received DTE records whose IDReceptor property equals IDEmpresa. The filter is
        /// on a property, not on PartitionKey as in the methods above, so the service scans the
        /// table instead of reading one partition.
        /// </summary>
        public List<Table_DteRecibidos> GetEntitiesOfDTERecibidos_by_IDEmpresa(string IDEmpresa, string containerName = null, int intentos = 1)
        {
            //Si el parametro llega vacio con nombre vacio y tabla no nula assigno el nombre full
            if (containerName == null && this.TableContainer != null)
            {
                containerName = this.TableContainer.Name;
            }
            else
            {
                //Si el parametro llega lleno, devuelvo la conexion (por seguridad, mientras no este segura la lectura del mismo CloudTable)
                GetTableContainer(ContainerName: containerName);
            }

            try
            {
                string filter1;
                filter1 = "";
                // An empty IDEmpresa leaves filter1 as "". That puts no condition on the query, so
                // every entity in the table is returned.
                if (IDEmpresa != "")
                {
                    filter1 = TableQuery.GenerateFilterCondition("IDReceptor", QueryComparisons.Equal, IDEmpresa);
                }



                var tableRef = this.TableClient.GetTableReference(containerName);

                var Qry = new TableQuery<Table_DteRecibidos>().Where(filter1);

                //Obtengo resultado de la consulta
                var result = tableRef.ExecuteQuery(Qry).OrderByDescending(x => x.FechaEmision).ToList();

                // Newest FechaEmision first; the result is an empty list, not null, when nothing
                // matches.
                return result;
            }
            catch (StorageException se)
            {
                // Same retry scheme as the other methods.
                if (intentos < this._maxIntentos)
                {
                    Console.WriteLine(se.Message);

                    this.ChangeStorageAccount();
                    this.GetStorageAccount();
                    return this.GetEntitiesOfDTERecibidos_by_IDEmpresa(IDEmpresa, containerName, intentos + 1);


                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Returns received DTE records in the IDEmpresa partition, filtered on the field named by
        /// TipoDato: "Folio" is an exact integer from Filtro, "Total" is an inclusive integer
        /// range, "FechaEmision" is a range of whole days, and "IDEmisor" is exact text from
        /// Filtro. Any other TipoDato returns null without querying. Each branch also returns null
        /// when no rows match.
        /// </summary>
        public List<Table_DteRecibidos> GetEntitiesOfDTERecibidos_by_Dato(string IDEmpresa,string TipoTx, string TipoDato, string Filtro, string EndFiltro, string containerName = null, int intentos = 1)
        {

            // Set only inside the branches below, each of which overwrites both.
            string filter1 = "";
            string filter2 = "";

            //Si el parametro llega vacio con nombre vacio y tabla no nula assigno el nombre full
            if (containerName == null && this.TableContainer != null)
            {
                containerName = this.TableContainer.Name;
            }
            else
            {
                //Si el parametro llega lleno, devuelvo la conexion (por seguridad, mientras no este segura la lectura del mismo CloudTable)
                GetTableContainer(ContainerName: containerName);
            }

            try
            {


                // Equals on strings is ordinal and case-sensitive, so "folio" matches no branch
                // and the method returns null.
                if (TipoDato.Equals("Folio"))
                {
                    // TipoDato is also used as the property name in the filter, so these literals
                    // must match the entity's property names exactly.
                    filter1 = TableQuery.GenerateFilterConditionForInt(TipoDato, QueryComparisons.Equal, Convert.ToInt32(Filtro));

                    var filter1_PartitionKEy = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, IDEmpresa);

                    filter2 = TableQuery.CombineFilters(filter1, TableOperators.And, filter1_PartitionKEy);


                    var tableReference = this.TableClient.GetTableReference(containerName);

                    var Qry = new TableQuery<Table_DteRecibidos>().Where(filter2);

                    //Obtengo resultado de la consulta
                    var result = tableReference.ExecuteQuery(Qry).OrderByDescending(p => p.FechaEmision).ToList();

                    // Only a non-empty list is returned; an empty one becomes null, as in the
                    // other branches.
                    if (result.Count > 0)
                        return result;

                    return null;

                }
                if (TipoDato.Equals("Total"))
                {
                    // Both Filtro and EndFiltro must convert to Int32. For example, Filtro "100"
                    // and EndFiltro "250" keep totals from 100 to 250, both included.
                    var filterDateInicial1 = TableQuery.GenerateFilterConditionForInt(TipoDato, QueryComparisons.GreaterThanOrEqual, Convert.ToInt32(Filtro));
                    var filterDateFinal2 = TableQuery.GenerateFilterConditionForInt(TipoDato, QueryComparisons.LessThanOrEqual, Convert.ToInt32(EndFiltro));

                    var filterDates3 = TableQuery.CombineFilters(filterDateInicial1, TableOperators.And, filterDateFinal2);

                    var filter1_PartitionKEy = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, IDEmpresa);

                    filter2 = TableQuery.CombineFilters(filter1_PartitionKEy, TableOperators.And, filterDates3);

                    var tableRef = this.TableClient.GetTableReference(containerName);

                    var Qry = new TableQuery<Table_DteRecibidos>().Where(filter2);

                    //Obtengo resultado de la consulta
                    var result = tableRef.ExecuteQuery(Qry).OrderByDescending(p => p.FechaEmision).ToList();

                    if (result.Count > 0)
                        return result;

                    return null;

                   
                }
                if (TipoDato.Equals("FechaEmision"))
                {
                    // Filtro and EndFiltro are read with the en-US date format, so month comes
                    // before day. Each is then reduced to yyyy-MM-dd text, which drops any time of
                    // day.
                    var val = Convert.ToDateTime(Filtro, System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat).ToString("yyyy-MM-dd");
                    var val1 = Convert.ToDateTime(EndFiltro, System.Globalization.CultureInfo.GetCultureInfo("en-US").DateTimeFormat).ToString("yyyy-MM-dd");


                    // The trimmed text is parsed again to midnight. The upper bound is strictly
                    // less than the day after EndFiltro, so the whole end day is included; equal
                    // Filtro and EndFiltro select exactly one calendar day.
                    var filterDateInicial1 = TableQuery.GenerateFilterConditionForDate(TipoDato, QueryComparisons.GreaterThanOrEqual, Convert.ToDateTime(val));
                    var filterDateFinal2 = TableQuery.GenerateFilterConditionForDate(TipoDato, QueryComparisons.LessThan, Convert.ToDateTime(val1).AddDays(1));

                    var filterDates3 = TableQuery.CombineFilters(filterDateInicial1, TableOperators.And, filterDateFinal2);

                    var filter1_PartitionKEy = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, IDEmpresa);

                    filter2 = TableQuery.CombineFilters(filter1_PartitionKEy, TableOperators.And, filterDates3);

                    var tableRef = this.TableClient.GetTableReference(containerName);

                    var Qry = new TableQuery<Table_DteRecibidos>().Where(filter2);

                    //Obtengo resultado de la consulta
                    var result = tableRef.ExecuteQuery(Qry).OrderByDescending(p => p.FechaEmision).ToList();

                    if (result.Count > 0)
                        return result;

                    return null;
                }
                if (TipoDato.Equals("IDEmisor"))
                {
                    // Here Filtro carries the issuer id, and EndFiltro is not read.
                    var filter1_PartitionKEy = TableQuery.GenerateFilterCondition("PartitionKey", QueryComparisons.Equal, IDEmpresa);
                    var filter2_IDEmisor = TableQuery.GenerateFilterCondition("IDEmisor", QueryComparisons.Equal, Filtro);
                   

                    filter2 = TableQuery.CombineFilters(filter1_PartitionKEy, TableOperators.And, filter2_IDEmisor);

                    var tableRef = this.TableClient.GetTableReference(containerName);

                    var Qry = new TableQuery<Table_DteRecibidos>().Where(filter2);

                    //Obtengo resultado de la consulta
                    var result = tableRef.ExecuteQuery(Qry).OrderByDescending(p => p.FechaEmision).ToList();

                    if (result.Count > 0)
                        return result;

                    return null;
                }
                // Reached only when TipoDato names none of the four supported fields.
                return null;
            }
            catch (StorageException se)
            {
                // The retry passes TipoDato, Filtro and EndFiltro unchanged, so it takes the same
                // branch again.
                if (intentos < this._maxIntentos)
                {
                    Console.WriteLine(se.Message);

                    this.ChangeStorageAccount();
                    this.GetStorageAccount();

                    return this.GetEntitiesOfDTERecibidos_by_Dato(IDEmpresa, TipoTx, TipoDato, Filtro, EndFiltro, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region [ WRDocumentos ]
        /// <summary>
        /// Returns the first document whose TrackID property matches, or null when none match or
        /// every retry fails. The filter has no PartitionKey, so the service scans the table. If
        /// several rows share a TrackID, the one returned is the first in the service's order,
        /// which for Table storage is PartitionKey then RowKey.
        /// </summary>
        public Table_WRDocumento GetEntitieOfWRDocumento_by_TrackID(string trackID, string containerName = null, int intentos = 1)
        {

            //Si el parametro llega vacio con nombre vacio y tabla no nula assigno el nombre full
            if (containerName == null && this.TableContainer != null)
            {
                containerName = this.TableContainer.Name;
            }
            else
            {
                //Si el parametro llega lleno, devuelvo la conexion (por seguridad, mientras no este segura la lectura del mismo CloudTable)
                GetTableContainer(ContainerName: containerName);
            }

            try
            {

                var filter = TableQuery.GenerateFilterCondition("TrackID", QueryComparisons.Equal, trackID);

                var tableReference = this.TableClient.GetTableReference(containerName);

                var Qry = new TableQuery<Table_WRDocumento>().Where(filter);

                //Obtengo resultado de la consulta
                var result = tableReference.ExecuteQuery(Qry).ToList();

                // Any rows after the first are ignored.
                if (result.Count > 0)
                    return result[0];

                return null;
            }
            catch (StorageException se)
            {
                // Same retry scheme; the recursive result is returned directly.
                if (intentos < this._maxIntentos)
                {
                    Console.WriteLine(se.Message);

                    this.ChangeStorageAccount();
                    this.GetStorageAccount();

                    return this.GetEntitieOfWRDocumento_by_TrackID(trackID, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the first document with this RowKey, or null. A RowKey is unique only within one
        /// partition, and no PartitionKey is given, so a match in the earliest partition in service
        /// order wins.
        /// </summary>
        public Table_WRDocumento GetEntitieOfWRDocumento_by_RowKey(string rowKey, string containerName = null, int intentos = 1)
        {

            //Si el parametro llega vacio con nombre vacio y tabla no nula assigno el nombre full
            if (containerName == null && this.TableContainer != null)
            {
                containerName = this.TableContainer.Name;
            }
            else
            {
                //Si el parametro llega lleno, devuelvo la conexion (por seguridad, mientras no este segura la lectura del mismo CloudTable)
                GetTableContainer(ContainerName: containerName);
            }

            try
            {

                var filter = TableQuery.GenerateFilterCondition("RowKey", QueryComparisons.Equal, rowKey);

                var tableReference = this.TableClient.GetTableReference(containerName);

                var Qry = new TableQuery<Table_WRDocumento>().Where(filter);

                //Obtengo resultado de la consulta
                var result = tableReference.ExecuteQuery(Qry).ToList();

                // Any other partitions holding the same RowKey are ignored.
                if (result.Count > 0)
                    return result[0];

                return null;
            }
            catch (StorageException se)
            {
                // Same retry scheme; after the last failed attempt the caller gets null, the same
                // value as for a missing row.
                if (intentos < this._maxIntentos)
                {
                    Console.WriteLine(se.Message);

                    this.ChangeStorageAccount();
                    this.GetStorageAccount();

                    return this.GetEntitieOfWRDocumento_by_RowKey(rowKey, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion
    }
}
