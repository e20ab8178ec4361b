/*
 * Reads boleta, CAF, sales-closing, status and emitted-DTE entities from Azure Table storage. Each
 * query builds an OData filter string with the TableQuery helpers, runs it against a table
 * reference from TableClient, and sorts the results in memory. Most methods first pick the table
 * name: the name of TableContainer when no name is passed and TableContainer is set, otherwise the
 * given name after calling GetTableContainer with it. On a StorageException a method calls
 * ChangeStorageAccount and then GetStorageAccount, and runs itself again, through Reintentar in
 * most cases or with its own counter in the TrackID lookup. Some methods return null for an empty
 * result while others return an empty list, so callers must handle both.
 */
using TalsaTo.Model;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Queue;
using Microsoft.WindowsAzure.Storage.Table;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StorageAccountWrapper
{
    public partial class StorageAccountWrapper{

        #region GetEntities
        /// <summary>
        /// Returns the boletas of one company partition emitted on a single day, ordered by the
        /// number in DocumentoID.
        /// </summary>
        public List<Table_WCFBoletaModel> GetEntitiesOfWCFBoleta_by_FechaEmision(string IDEmpresa, string FechaEmision, string containerName = null)
        {
            // A passed name always goes to GetTableContainer, even when TableContainer is already
            // set. When neither a name nor TableContainer is present, GetTableContainer receives
            // null and containerName stays null.
            if ((containerName == null) && (TableContainer != null))
            {
                containerName = TableContainer.Name;
            }
            else
            {
                GetTableContainer(containerName);
            }

            try
            {
                string filter1;
                filter1 = TableQuery.GenerateFilterCondition("PartitionKey", "eq", IDEmpresa);
                // GenerateFilterCondition quotes the value as a string, giving FechaEmision ge
                // 'yyyy-MM-ddT00:00:00'. The Replace inserts "datetime" before the quote, so the
                // service compares the property as a DateTime literal instead of as text.
                string filterA = TableQuery.GenerateFilterCondition("FechaEmision", "ge", FechaEmision + "T00:00:00").Replace("ge ", "ge datetime");
                // The upper bound is the last whole second of the same day, so the two conditions
                // together select one calendar day.
                string filterB = TableQuery.GenerateFilterCondition("FechaEmision", "le", FechaEmision + "T23:59:59").Replace("le ", "le datetime");
                string filterD = TableQuery.CombineFilters(filterA, TableOperators.And, filterB);                
                // The PartitionKey condition keeps the query inside the company's partition, and
                // the day range is applied within it.
                string filterE = TableQuery.CombineFilters(filter1, TableOperators.And, filterD);

                char[] SeparadorF = { 'F' };
                CloudTable Tabla = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFBoletaModel> query = new TableQuery<Table_WCFBoletaModel>().Where(filterE);
                // ExecuteQuery is read to the end before sorting. The sort key is the text after
                // the first 'F' in DocumentoID, converted to Int32, so "F10" sorts after "F9"
                // rather than before it as plain strings would. A DocumentoID with no 'F', or with
                // non-numeric text after it, throws an exception that is not a StorageException
                // and so is not caught here.
                List<Table_WCFBoletaModel> BoletaItemEntities = Tabla.ExecuteQuery(query).OrderBy(x => Convert.ToInt32(x.DocumentoID.Split(SeparadorF)[1])).ToList();
                return BoletaItemEntities;
            }
            catch(StorageException ex)
            {
                Console.WriteLine(ex.Message);
                // The account is switched first and then loaded, so the retry below runs against
                // the newly selected account.
                ChangeStorageAccount();
                GetStorageAccount();
                // Retries on the other storage account with the same arguments, up to _maxIntentos
                // attempts in all, after which null is returned.
                return Reintentar(() => GetEntitiesOfWCFBoleta_by_FechaEmision(IDEmpresa, FechaEmision, containerName), null);
            }
        }

        /// <summary>
        /// Funcion para obtener el listado de Boletas entre fechas y con folios permitidos.
        /// La funcion asume que solo existiran boletas entre los folios indicados por el CAF.
        /// </summary>
        public List<Table_WCFBoletaModel> GetEntitiesOfWCFBoleta_by_FechaEmision_CAF(string IDEmpresa, string FechaEmision, string blobNameCAF, string containerName = null)
        {
            // The CAF lookup sits inside the try as well, so a storage failure while reading the
            // CAF also switches accounts and retries the whole method.
            try
            {
                // The CAF row is matched on the IDEmpresa property and the CAF blob name, not on
                // the PartitionKey.
                string filterTEMP = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", IDEmpresa);
                string filter0 = TableQuery.GenerateFilterCondition("BlobName", "eq", blobNameCAF);
                string filterCAF = TableQuery.CombineFilters(filterTEMP, TableOperators.And, filter0);
                Int64 folioInicial = 0, folioFinal = 0;
                // The CAF table name is fixed to "WCFCaf", whatever containerName holds. Only the
                // boleta table below is resolved from containerName.
                CloudTable TablaCaf = TableClient.GetTableReference("WCFCaf");
                TableQuery<Table_WCFCafModel> queryCaf = new TableQuery<Table_WCFCafModel>().Where(filterCAF);
                List<Table_WCFCafModel> cafs = TablaCaf.ExecuteQuery(queryCaf).ToList();
                // The folio range is copied from the first row returned. The query already
                // requires BlobName eq blobNameCAF, so that first row matches on the first pass
                // and the loop stops there. If several rows match, only the first row's range is
                // used.
                if (cafs.Count() > 0)
                {
                    foreach (var caf in cafs)
                    {
                        if (caf.BlobName == blobNameCAF)
                        {
                            folioInicial = cafs[0].FolioInicial;
                            folioFinal = cafs[0].FolioFinal;
                            break;
                        }
                    }
                }
                else
                {
                    // Without a matching CAF the method returns null before the table name is
                    // resolved or any boleta is read.
                    return null;
                }
                // The table name is resolved only after a CAF is found, using the same rule as the
                // other lookups.
                if ((containerName == null) && (TableContainer != null))
                {
                    containerName = TableContainer.Name;
                }
                else
                {
                    GetTableContainer(containerName);
                }
                string filter1;
                filter1 = TableQuery.GenerateFilterCondition("PartitionKey", "eq", IDEmpresa);
                string filterA = TableQuery.GenerateFilterCondition("FechaEmision", "ge", FechaEmision + "T00:00:00").Replace("ge ", "ge datetime");
                string filterB = TableQuery.GenerateFilterCondition("FechaEmision", "le", FechaEmision + "T23:59:59").Replace("le ", "le datetime");
                string filterD = TableQuery.CombineFilters(filterA, TableOperators.And, filterB);
                // The Int64 folio bounds are cast to int for the integer filter. Values beyond int
                // range wrap under the default unchecked context. For example, FolioInicial 1 and
                // FolioFinal 100 give Folio ge 1 and Folio le 100.
                string filter3 = TableQuery.GenerateFilterConditionForInt("Folio", "ge", (int)folioInicial);
                string filter4 = TableQuery.GenerateFilterConditionForInt("Folio", "le", (int)folioFinal);
                string filter5 = TableQuery.CombineFilters(filter3, TableOperators.And, filter4);
                string filterE = TableQuery.CombineFilters(filter1, TableOperators.And, filterD);
                // The final filter is partition AND issue day AND folio range, so boletas outside
                // the CAF's folios are excluded even when they fall on the same day.
                string filterFinal = TableQuery.CombineFilters(filterE, TableOperators.And, filter5);

                CloudTable Tabla = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFBoletaModel> query = new TableQuery<Table_WCFBoletaModel>().Where(filterFinal);
                // The results are ordered ascending by Folio, converted to Int32.
                List<Table_WCFBoletaModel> BoletaItemEntities = Tabla.ExecuteQuery(query).OrderBy(x => Convert.ToInt32(x.Folio)).ToList();
                return BoletaItemEntities;
            }
            catch(StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOfWCFBoleta_by_FechaEmision_CAF(IDEmpresa, FechaEmision, blobNameCAF, containerName), null);
            }
        }

        /// <summary>
        /// Función para obtener el o los CAF segun la empresa y el tipo de documento
        /// </summary>
        public List<Table_WCFCafModel> GetEntitiesOfWCFCAD_by_IDEmpresa(string IDEmpresa, int TpoDoc, string containerName = null)
        {
            // Unlike the CAF lookup in the method above, this one reads from the resolved
            // containerName rather than the fixed "WCFCaf" table.
            if ((containerName == null) && (TableContainer != null))
            {
                containerName = TableContainer.Name;
            }
            else
            {
                GetTableContainer(containerName);
            }

            try
            {
                string filter1 = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", IDEmpresa);
                // Only CAFs with Estado true and the requested TipoDTE are returned, for the given
                // IDEmpresa property.
                string filter2 = TableQuery.GenerateFilterConditionForBool("Estado", "eq", true);
                string filter3 = TableQuery.GenerateFilterConditionForInt("TipoDTE", "eq", TpoDoc);
                string combinedFilter = TableQuery.CombineFilters(filter1, TableOperators.And, filter2);
                combinedFilter = TableQuery.CombineFilters(combinedFilter, TableOperators.And, filter3);
                CloudTable Tabla = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFCafModel> query = new TableQuery<Table_WCFCafModel>().Where(combinedFilter);
                // Sorting ascending by FolioInicial puts the CAF with the lowest starting folio
                // first.
                List<Table_WCFCafModel> CafItemEntities = Tabla.ExecuteQuery(query).OrderBy(x => Convert.ToInt32(x.FolioInicial)).ToList();
                return CafItemEntities;
            }
            catch(StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOfWCFCAD_by_IDEmpresa(IDEmpresa, TpoDoc, containerName), null);
            }
        }

        /// <summary>
        /// This overload selects by TipoF. "Folio" looks up one DocumentoID, and any other value
        /// treats Filtro and EndFiltro as the start and end dates.
        /// </summary>
        public List<Table_WCFBoletaModel> GetEntitiesOfWCFBoleta_by_FechaEmision(string IDEmpresa, string TipoF, string Filtro, string EndFiltro, string containerName = null)
        {
            if ((containerName == null) && (TableContainer != null))
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                // IDEmpresa is filtered as an ordinary property, not as PartitionKey, so the query
                // is not limited to one partition.
                string filterA = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", IDEmpresa);
                string filterB = TableQuery.GenerateFilterCondition("TipoTx", "eq", "Boleta");
                string filterC = TableQuery.CombineFilters(filterA, TableOperators.And, filterB);
                string FiltroFinal = "";

                // Equals is case-sensitive, so "folio" or any other spelling takes the date
                // branch.
                if (TipoF.Equals("Folio"))
                {
                    string filterD = TableQuery.GenerateFilterCondition("DocumentoID", "eq", Filtro);
                    filterC = TableQuery.CombineFilters(filterC, TableOperators.And, filterD);
                    FiltroFinal = filterC;
                }
                else
                {
                    // Filtro and EndFiltro are parsed with the es-CL format (day before month) and
                    // rewritten as yyyy-MM-dd, which drops any time of day.
                    CultureInfo ci = CultureInfo.GetCultureInfo("es-CL");
                    string rFechaInicio = Convert.ToDateTime(Filtro, ci.DateTimeFormat).ToString("yyyy-MM-dd");
                    string rFechaTermino = Convert.ToDateTime(EndFiltro, ci.DateTimeFormat).ToString("yyyy-MM-dd");

                    // Re-parsing the yyyy-MM-dd text gives DateTimes at midnight. The upper bound
                    // is therefore the start of the end day, not its end.
                    DateTime rFecha = Convert.ToDateTime(rFechaInicio);
                    DateTime rFechaEnd = Convert.ToDateTime(rFechaTermino);
                    string filterD = TableQuery.GenerateFilterConditionForDate("FechaEmision", "ge", rFecha);
                    string filterE = TableQuery.GenerateFilterConditionForDate("FechaEmision", "le", rFechaEnd);
                    string filterF = TableQuery.CombineFilters(filterD, TableOperators.And, filterE);

                    FiltroFinal = TableQuery.CombineFilters(filterC, TableOperators.And, filterF);
                }

                CloudTable Tabla = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFBoletaModel> rangeQuery = new TableQuery<Table_WCFBoletaModel>().Where(FiltroFinal);
                // Results are ordered by Timestamp, the time the service last wrote each entity.
                List<Table_WCFBoletaModel> BoletaItemEntities = Tabla.ExecuteQuery(rangeQuery).OrderBy(y => y.Timestamp).ToList();

                // An empty result is returned as null rather than as an empty list.
                if (BoletaItemEntities.Count > 0)
                    return BoletaItemEntities;

                return null;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // Retries the same lookup on the other storage account.
                return Reintentar(() => GetEntitiesOfWCFBoleta_by_FechaEmision(IDEmpresa, TipoF, Filtro, EndFiltro, containerName), null);
            }
        }

        /// <summary>
        /// Funcion para obtener el listado de Cierre de Ventas segun PartitionKey y PartialRowKey
        /// </summary>
        public List<Table_WCFCierreVentasModel> GetEntitiesOfWCFCierreVentas_by_PartitionKey_PartialRowKey(string PartitionKey, string PartialRowKey, string containerName = null)
        {
            // Returns the sales closings in one partition whose RowKey starts with PartialRowKey.
            if ((containerName == null) && (TableContainer != null))
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string filter1 = TableQuery.GenerateFilterCondition("PartitionKey", "eq", PartitionKey);
                // This builds an exclusive upper bound by adding one to the last character. For
                // "ABC" the range is RowKey ge "ABC" and lt "ABD", which matches every RowKey
                // beginning with "ABC". An empty PartialRowKey gives n = -1 and throws before any
                // query is sent.
                int n = PartialRowKey.Length - 1;
                char c = PartialRowKey[n];
                char c2 = (char) (c + 1);
                string newFilter = PartialRowKey.Substring(0, n) + c2.ToString();

                string filter3 = TableQuery.GenerateFilterCondition("RowKey", "ge", PartialRowKey);
                string filter4 = TableQuery.GenerateFilterCondition("RowKey", "lt", newFilter);
                string filter5 = TableQuery.CombineFilters(filter3, TableOperators.And, filter4);
                string combinedFilter = TableQuery.CombineFilters(filter1, TableOperators.And, filter5);

                CloudTable Tabla = this.TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFCierreVentasModel> query = new TableQuery<Table_WCFCierreVentasModel>().Where(combinedFilter);
                // No in-memory sort is applied, so rows come back in the service's PartitionKey
                // and RowKey order.
                var cierreVentas = Tabla.ExecuteQuery(query).ToList();
                return cierreVentas;
            }
            catch(StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOfWCFCierreVentas_by_PartitionKey_PartialRowKey(PartitionKey, PartialRowKey, containerName), null);
            }
        }

        public List<Table_WCFCierreVentasModel> GetEntitiesOfWCFCierreVentas_by_IDEmpresa_FechaCierre(string IDEmpresa, string FechaCierre, string containerName = null)
        {
            // Returns the closings of one company partition whose FechaCierre text equals the
            // given value exactly.
            if ((containerName == null) && (TableContainer != null))
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string filter1 = TableQuery.GenerateFilterCondition("PartitionKey", "eq", IDEmpresa);
                // FechaCierre is compared as a string, so the argument must use the same format as
                // the stored value.
                string filter2 = TableQuery.GenerateFilterCondition("FechaCierre", "eq", FechaCierre);
                string combinedFilter = TableQuery.CombineFilters(filter1, TableOperators.And, filter2);
                CloudTable Tabla = this.TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFCierreVentasModel> query = new TableQuery<Table_WCFCierreVentasModel>().Where(combinedFilter);
                // Grouping by IDEmpresa and PosID and then sorting NroCierre in descending order
                // puts each POS's highest closing number first.
                var cierreVentas = Tabla.ExecuteQuery(query).OrderBy(p=>p.IDEmpresa).ThenBy(p=>p.PosID).ThenByDescending(p=>p.NroCierre).ToList();
                return cierreVentas;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOfWCFCierreVentas_by_IDEmpresa_FechaCierre(IDEmpresa, FechaCierre, containerName), null);
            }
        }

        /// <summary>
        /// Funcion para obtener el listado de Cierre de ventas pendientes
        /// </summary>
        public List<Table_WCFCierreVentasModel> GetEntitiesOfWCFCierreVentas_by_Procesado(bool Procesado, string containerName = null)
        {
            // Returns every closing with the requested Procesado flag, across all partitions,
            // sorted ascending by FechaCierre.
            if ((containerName == null) && (TableContainer != null))
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                // There is no PartitionKey condition, so the service scans the whole table for the
                // flag.
                string filter1 = TableQuery.GenerateFilterConditionForBool("Procesado", "eq", Procesado);
                CloudTable Tabla = this.TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFCierreVentasModel> query = new TableQuery<Table_WCFCierreVentasModel>().Where(filter1);
                var cierreVentas = Tabla.ExecuteQuery(query).OrderBy(p=>p.FechaCierre).ToList();
                return cierreVentas;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOfWCFCierreVentas_by_Procesado(Procesado, containerName), null);
            }
        }
        #endregion
        #region GetEntity_o

        public List<Table_WCFBoletaModel> GetEntitieOfWCFBoleta_by_DocumentoID(string DocumentoID, string containerName = null)
        {
            // Looks up boletas by DocumentoID alone and returns null when none exist.
            if ((containerName == null) && (TableContainer != null))
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                // Without a PartitionKey condition, the same DocumentoID can match rows in several
                // partitions, which is why a list is returned.
                string filterA = TableQuery.GenerateFilterCondition("DocumentoID", "eq", DocumentoID);
                CloudTable Tabla = TableClient.GetTableReference(containerName);
                TableQuery<Table_WCFBoletaModel> query = new TableQuery<Table_WCFBoletaModel>().Where(filterA);
                List<Table_WCFBoletaModel> DocumentosItems = Tabla.ExecuteQuery(query).ToList();

                if (DocumentosItems.Count > 0)
                    return DocumentosItems;

                return null;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfWCFBoleta_by_DocumentoID(DocumentoID, containerName), null);
            }
        }

        public List<Table_WREstadoUp> GetEntitieOfWREstadoUp_by_RowKey(string rowKey, string containerName = null)
        {
            // Finds status rows by RowKey alone, across all partitions, and returns null when none
            // match.
            if ((containerName == null) && (TableContainer != null))
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string filterA = TableQuery.GenerateFilterCondition("RowKey", "eq", rowKey);
                CloudTable Tabla = TableClient.GetTableReference(containerName);
                TableQuery<Table_WREstadoUp> query = new TableQuery<Table_WREstadoUp>().Where(filterA);
                List<Table_WREstadoUp> DocumentosItems = Tabla.ExecuteQuery(query).ToList();

                if (DocumentosItems.Count > 0)
                    return DocumentosItems;

                return null;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfWREstadoUp_by_RowKey(rowKey, containerName), null);
            }
        }

        public List<Table_WREstadoUp> GetEntitieOfWREstadoUp_by_TrackID(string idEmpresaEmisor, string trackID, string containerName = null, int reIntentos =0)
        {
            // Finds the status rows of one issuer partition with the given TrackID, and returns
            // null when none match.
            if ((containerName == null) && (TableContainer != null))
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {
                string filter1 = TableQuery.GenerateFilterCondition("PartitionKey", "eq", idEmpresaEmisor);
                string filter2 = TableQuery.GenerateFilterCondition("TrackID", "eq", trackID);
                string combinedFilter = TableQuery.CombineFilters(filter1, TableOperators.And, filter2);
                CloudTable Tabla = TableClient.GetTableReference(containerName);
                TableQuery<Table_WREstadoUp> query = new TableQuery<Table_WREstadoUp>().Where(combinedFilter);
                List<Table_WREstadoUp> DocumentosItems = Tabla.ExecuteQuery(query).ToList();

                if (DocumentosItems.Count > 0)
                    return DocumentosItems;

                return null;
            }
            catch (StorageException ex)
            {
                // This method counts its own retries instead of using Reintentar. With the default
                // 0, the first and second failures retry, and the third makes reIntentos 3 and
                // returns null, so there are three attempts in all. A caller that passes a higher
                // reIntentos gets fewer retries. The message is logged only when a retry follows.
                reIntentos++;
                if (reIntentos < 3)
                {
                    Console.WriteLine(ex.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitieOfWREstadoUp_by_TrackID(idEmpresaEmisor, trackID, containerName, reIntentos);
                }
                return null;
            }
        }

        public List<Table_WREstadoUp> GetEntitiesOfWREstadoUp_by_RutEmisor_TipoDocto(string RutEmisor, string TipoDocto, string  containerName = null)
        {
            // Filters on the RutEmisor and TipoDocto properties, across all partitions. An empty
            // result is returned as an empty list, not as null.
            if ((containerName == null) && (TableContainer != null))
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string filter1 = TableQuery.GenerateFilterCondition("RutEmisor", "eq", RutEmisor);
                string filter2 = TableQuery.GenerateFilterCondition("TipoDocto", "eq", TipoDocto);
                string combinedFilter = TableQuery.CombineFilters(filter1, TableOperators.And, filter2);
                CloudTable Tabla = TableClient.GetTableReference(containerName);
                TableQuery<Table_WREstadoUp> query = new TableQuery<Table_WREstadoUp>().Where(combinedFilter);
                List<Table_WREstadoUp> DocumentosItems = Tabla.ExecuteQuery(query).ToList();

                return DocumentosItems;
            }

            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOfWREstadoUp_by_RutEmisor_TipoDocto(RutEmisor, TipoDocto,  containerName), null);
            }
        }

        public List<Table_DteEmitidos> GetEntitiesOFDTEEmitidos_by_IDEmpresa(string RutEmpresa, string containerName = null)
        {
            // RutEmpresa is used as the PartitionKey. Results are ordered by FechaEmision with the
            // newest first, and null is returned when the partition holds no rows.
            if ((containerName == null) && (TableContainer != null))
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string filter1 = TableQuery.GenerateFilterCondition("PartitionKey", "eq", RutEmpresa);

                CloudTable Tabla = TableClient.GetTableReference(containerName);
                TableQuery<Table_DteEmitidos> query = new TableQuery<Table_DteEmitidos>().Where(filter1);

                List<Table_DteEmitidos> DocumentosItems = Tabla.ExecuteQuery(query).OrderByDescending(x=>x.FechaEmision).ToList();

                if (DocumentosItems.Count > 0)
                {
                    return DocumentosItems;
                }

                return null;
            }
            catch (StorageException ex)
            {
                Console.WriteLine(ex.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOFDTEEmitidos_by_IDEmpresa(RutEmpresa, containerName), null);
            }
        }
        #endregion
    }
}
