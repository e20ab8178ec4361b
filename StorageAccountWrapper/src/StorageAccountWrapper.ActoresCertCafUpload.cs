/*
 * Queries Azure Table storage for a company's login, actor, certificate, CAF and upload rows. Each
 * method builds an OData filter with TableQuery, runs it on the table named by containerName or by
 * the current TableContainer, and returns one entity, a list or a count. On a StorageException,
 * every method except the login lookup calls ChangeStorageAccount and GetStorageAccount and runs
 * itself again: the actor methods count attempts in their intentos parameter, the rest through
 * Reintentar and its per-thread counter. Once attempts run out they return null, or 0 for the
 * count. Several list methods also return null rather than an empty list when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage.Table;
using Microsoft.WindowsAzure.Storage.Queue;
using System.Globalization;
using TalsaTo.Model;

namespace StorageAccountWrapper
{
    public partial class StorageAccountWrapper
    {
        // Retry count kept per thread, so with _maxIntentos = 3 an operation runs at most three
        // times before porDefecto is returned.
        [ThreadStatic]
        private static int _intentosReintento;

        /// <summary>
        /// Runs llamada one level deeper, or returns porDefecto when that level would reach
        /// _maxIntentos. The counter rises before the call and drops in finally, so it unwinds even
        /// when the call throws. Every method on the same thread that retries through here uses the
        /// same counter, because the recursive call happens inside llamada.
        /// </summary>
        private T Reintentar<T>(Func<T> llamada, T porDefecto)
        {
            if (_intentosReintento + 1 >= _maxIntentos)
                return porDefecto;
            _intentosReintento++;
            try
            {
                return llamada();
            }
            finally
            {
                _intentosReintento--;
            }
        }

        #region GetEntitieOf

        /// <summary>
        /// Returns the first row whose Usuario and Password both equal the arguments. Null covers
        /// both no match and a StorageException, which this method does not retry.
        /// </summary>
        public Table_Login GetEntitieOfLogin_by_UsuarioContrasena(string usuario, string password, string containerName = null)
        {
            // With no name and an existing TableContainer, that container's name is used. In every
            // other case the name, possibly null, is passed to GetTableContainer and then used for
            // the table reference below; each method here follows this rule.
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string consultaUsuario = TableQuery.GenerateFilterCondition("Usuario", "eq", usuario);
                string consultaPassword = TableQuery.GenerateFilterCondition("Password", "eq", password);

                // For usuario u1 and password x this gives (Usuario eq 'u1') and (Password eq
                // 'x').
                string consultaFinal = TableQuery.CombineFilters(consultaUsuario, "and", consultaPassword);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_Login> TQ = new TableQuery<Table_Login>().Where(consultaFinal);
                // ToList pulls every page of ExecuteQuery inside the try, so a failure while
                // paging is also caught.
                List<Table_Login> loginEntities = (from p in table.ExecuteQuery(TQ) select p).ToList();
                if (loginEntities.Count > 0)
                {
                    return loginEntities[0];
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first actor with this IDEmpresa, or null. Each StorageException makes it
        /// call itself with intentos + 1 while intentos is below _maxIntentos. Starting from 0, it
        /// runs up to _maxIntentos + 1 times: with _maxIntentos of 3 that is four runs, and the
        /// last failure gives null.
        /// </summary>
        public Table_ActoresModel GetEntitieOfActores_by_IDEmpresa(string idEmpresa, string containerName = null, int intentos = 0)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string consultaActoresIDEmpresa = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", idEmpresa);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_ActoresModel> TQ = new TableQuery<Table_ActoresModel>().Where(consultaActoresIDEmpresa);
                List<Table_ActoresModel> actoresEntities = (from p in table.ExecuteQuery(TQ) select p).ToList();
                if (actoresEntities.Count > 0)
                {
                    return actoresEntities[0];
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
                    // The containerName passed on is the one resolved above, so the retry queries
                    // the same table.
                    return GetEntitieOfActores_by_IDEmpresa(idEmpresa, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same as the IDEmpresa lookup, but the row's PartitionKey must also equal Key.
        /// </summary>
        public Table_ActoresModel GetEntitieOfActores_by_IDEmpresa_Key(string idEmpresa, string Key, string containerName = null, int intentos = 0)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string consultaActoresIDEmpresa = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", idEmpresa);
                string consultaActoresPartitionKey = TableQuery.GenerateFilterCondition("PartitionKey", "eq", Key);

                string consultaFinal = TableQuery.CombineFilters(consultaActoresIDEmpresa, "and", consultaActoresPartitionKey);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_ActoresModel> TQ = new TableQuery<Table_ActoresModel>().Where(consultaFinal);

                List<Table_ActoresModel> actoresEntities = (from p in table.ExecuteQuery(TQ) select p).ToList();
                if (actoresEntities.Count > 0)
                {
                    return actoresEntities[0];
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
                    return GetEntitieOfActores_by_IDEmpresa_Key(idEmpresa, Key, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns every actor with this EstadoCertificacion, as an empty list when none match;
        /// null comes only from running out of retries.
        /// </summary>
        public List<Table_ActoresModel> GetEntitiesOfActores_by_EstadoCertificacion(int EstadoCertificacion, string containerName = null, int intentos = 0)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                // ForInt writes the value as an unquoted number, so it compares against an integer
                // column, not a string.
                string consultaActoresEstadoCertificacion = TableQuery.GenerateFilterConditionForInt("EstadoCertificacion", "eq", EstadoCertificacion);
                
                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_ActoresModel> TQ = new TableQuery<Table_ActoresModel>().Where(consultaActoresEstadoCertificacion);
                List<Table_ActoresModel> actoresEntities = (from p in table.ExecuteQuery(TQ) select p).ToList();

                return actoresEntities;
            }
            catch (StorageException e)
            {
                if (intentos < _maxIntentos)
                {
                    Console.WriteLine(e.Message);
                    ChangeStorageAccount();
                    GetStorageAccount();
                    return GetEntitiesOfActores_by_EstadoCertificacion(EstadoCertificacion, containerName, intentos + 1);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The value of rowKey is matched against PartitionKey, and the first match is returned.
        /// </summary>
        public Table_WCFCertModel GetEntitieOfWCFCert_by_RowKey(string rowKey, string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string consultaCertKeySucio = TableQuery.GenerateFilterCondition("PartitionKey", "eq", rowKey);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFCertModel> TQ = new TableQuery<Table_WCFCertModel>().Where(consultaCertKeySucio);
                List<Table_WCFCertModel> cafEntities = (from p in table.ExecuteQuery(TQ) select p).ToList();
                if (cafEntities.Count > 0)
                {
                    return cafEntities[0];
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                // If this run was already the last one allowed, Reintentar returns null without
                // another query.
                return Reintentar(() => GetEntitieOfWCFCert_by_RowKey(rowKey, containerName), null);
            }
        }

        /// <summary>
        /// Finds an active CAF for the company and document type whose folio range holds Folio,
        /// meaning FolioInicial &lt;= Folio &lt;= FolioFinal and Estado true. For Folio 150, a
        /// range of 101 to 200 matches and 1 to 100 does not. Only the first matching row is
        /// returned.
        /// </summary>
        public Table_WCFCafModel GetEntitieOfWCFCaf_by_IDEmpresa_TipoDTE_Folio(string IDEmpresa, int TipoDTE, int Folio, string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string consultaCafIDEmpresa = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", IDEmpresa);
                string consultaCafTipoDTE = TableQuery.GenerateFilterConditionForInt("TipoDTE", "eq", TipoDTE);

                string consultaCafIDEmpresaCafTipoDTE = TableQuery.CombineFilters(consultaCafIDEmpresa, "and", consultaCafTipoDTE);

                string consultaFolioInicial = TableQuery.GenerateFilterConditionForInt("FolioInicial", "le", Folio);
                string consultaFolioFinal = TableQuery.GenerateFilterConditionForInt("FolioFinal", "ge", Folio);

                string consultaFoliosCafTipoDoc = TableQuery.CombineFilters(consultaFolioInicial, "and", consultaFolioFinal);

                string consultaFinal = TableQuery.CombineFilters(consultaCafIDEmpresaCafTipoDTE, "and", consultaFoliosCafTipoDoc);

                // Convert.ToBoolean(1) is true, so only rows with Estado true pass.
                string s = TableQuery.GenerateFilterConditionForBool("Estado", "eq", Convert.ToBoolean(1));

                string consutlaEstado = TableQuery.CombineFilters(consultaFinal, "and", s);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFCafModel> TQ = new TableQuery<Table_WCFCafModel>().Where(consutlaEstado);
                List<Table_WCFCafModel> cafEntities = (from p in table.ExecuteQuery(TQ) select p).ToList();
                if (cafEntities.Count > 0)
                {
                    return cafEntities[0];
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfWCFCaf_by_IDEmpresa_TipoDTE_Folio(IDEmpresa, TipoDTE, Folio, containerName), null);
            }
        }

        /// <summary>
        /// Returns every CAF of the company and document type with the given Estado, or null when
        /// there are none.
        /// </summary>
        public List<Table_WCFCafModel> GetEntitieOfWCFCaf_by_IDEmpresa_TipoDTE_Estado(string IDEmpresa, int TipoDTE, Boolean Estado, string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string consultaCafIDEmpresa = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", IDEmpresa);
                string consultaCafTipoDTE = TableQuery.GenerateFilterConditionForInt("TipoDTE", "eq", TipoDTE);

                string consultaCafIDEmpresaCafTipoDTE = TableQuery.CombineFilters(consultaCafIDEmpresa, "and", consultaCafTipoDTE);

                string consutlaEstado = TableQuery.GenerateFilterConditionForBool("Estado", "eq", Estado);

                string consultaFinal = TableQuery.CombineFilters(consultaCafIDEmpresaCafTipoDTE, "and", consutlaEstado);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFCafModel> TQ = new TableQuery<Table_WCFCafModel>().Where(consultaFinal);
                List<Table_WCFCafModel> cafEntities = (from p in table.ExecuteQuery(TQ) select p).ToList();
                if (cafEntities.Count > 0)
                {
                    return cafEntities;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfWCFCaf_by_IDEmpresa_TipoDTE_Estado(IDEmpresa, TipoDTE, Estado, containerName), null);
            }
        }

        /// <summary>
        /// Counts the upload rows of a company and TipoTx. A result of 0 comes back both when
        /// nothing matches and when retries run out.
        /// </summary>
        public int GetEntitieOfWCFUpload_by_IDEmpresa_Cant(string IDEmpresa, string TipoTx, string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);
            try
            {               
                string filterIDEmpresa = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", IDEmpresa);
                string filterTipoTX = TableQuery.GenerateFilterCondition("TipoTx", "eq", TipoTx);

                string filterFinal = TableQuery.CombineFilters(filterIDEmpresa, "and", filterTipoTX);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFUploadModel> TQ = new TableQuery<Table_WCFUploadModel>().Where(filterFinal);
                // Every matching row is downloaded before counting, so the count covers all pages.
                List<Table_WCFUploadModel> resultado = (from p in table.ExecuteQuery(TQ) select p).OrderBy(p => p.NroLinea).OrderBy(p => p.Timestamp).ToList();
                return resultado.Count();
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfWCFUpload_by_IDEmpresa_Cant(IDEmpresa, TipoTx, containerName), 0);
            }
        }

        /// <summary>
        /// Returns all upload rows of a company and TipoTx, newest Timestamp first, or null when
        /// there are none.
        /// </summary>
        public List<Table_WCFUploadModel> GetEntitieOfWCFUpload_by_IDEmpresa_All(string IDEmpresa, string TipoTx, string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string filterIDEmpresa = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", IDEmpresa);
                string filterTipoTX = TableQuery.GenerateFilterCondition("TipoTx", "eq", TipoTx);

                string filterFinal = TableQuery.CombineFilters(filterIDEmpresa, "and", filterTipoTX);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFUploadModel> TQ = new TableQuery<Table_WCFUploadModel>().Where(filterFinal);
                List<Table_WCFUploadModel> resultado = (from p in table.ExecuteQuery(TQ) select p).OrderByDescending(p => p.Timestamp).ToList();

                if (resultado.Count > 0)
                {
                    return resultado;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfWCFUpload_by_IDEmpresa_All(IDEmpresa, TipoTx, containerName), null);
            }
        }

        /// <summary>
        /// Like the previous method, but keeps only rows whose Timestamp is no more than 30 days
        /// before now.
        /// </summary>
        public List<Table_WCFUploadModel> GetEntitieOfWCFUpload_by_IDEmpresa(string IDEmpresa, string TipoTx, string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                DateTime d = DateTime.Now;
                d = d.AddDays(-30);
                // The round trip through ToString and Convert.ToDateTime uses the current culture
                // and keeps only what its general format shows, so fractions of a second are
                // dropped.
                string dd = d.ToString();
                DateTime fechaDesde = Convert.ToDateTime(dd);

                string filterIDEmpresa = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", IDEmpresa);
                string filterTipoTX = TableQuery.GenerateFilterCondition("TipoTx", "eq", TipoTx);
                string FechaMinima = TableQuery.GenerateFilterConditionForDate("Timestamp", "ge", fechaDesde);

                string filterFinal = TableQuery.CombineFilters(filterIDEmpresa, "and", filterTipoTX);
                // The Replace turns every "T03" in the filter text into "T00". When the serialized
                // bound has hour 03, it becomes hour 00 of the same day; any other hour is left as
                // it is.
                filterFinal = TableQuery.CombineFilters(filterFinal, "and", FechaMinima.Replace("T03", "T00"));

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFUploadModel> TQ = new TableQuery<Table_WCFUploadModel>().Where(filterFinal);
                List<Table_WCFUploadModel> resultado = (from p in table.ExecuteQuery(TQ) select p).OrderByDescending(p => p.Timestamp).ToList();

                if (resultado.Count > 0)
                {
                    return resultado;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfWCFUpload_by_IDEmpresa(IDEmpresa, TipoTx, containerName), null);
            }
        }

        /// <summary>
        /// Searches a company's upload rows of TipoTx "Documento". When TipoF is "Folio" it matches
        /// DocumentoID exactly; for any other TipoF it takes rows whose Timestamp falls between the
        /// start of Filtro's day and the last second of EndFiltro's day. Results come newest first,
        /// or null when none match.
        /// </summary>
        public List<Table_WCFUploadModel> GetEntitieOfWCFUpload_by_Filtro(string IDEmpresa, string TipoF, string Filtro, string EndFiltro, string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string filterIDEmpresa = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", IDEmpresa);
                // TipoTx is fixed here, not taken from the caller.
                string filterTipoTX = TableQuery.GenerateFilterCondition("TipoTx", "eq", "Documento");

                string filterFinal = TableQuery.CombineFilters(filterIDEmpresa, "and", filterTipoTX);

                if (TipoF.Equals("Folio"))
                {
                    string filterFolio = TableQuery.GenerateFilterCondition("DocumentoID", "eq", Filtro);

                    filterFinal = TableQuery.CombineFilters(filterFinal, "and", filterFolio);
                }
                else
                {
                    // Filtro and EndFiltro are read in en-US format, month before day, then cut to
                    // yyyy-MM-dd and parsed again, so any time of day they carry is dropped.
                    string strFechaRto = Convert.ToDateTime(Filtro, CultureInfo.GetCultureInfo("en-US").DateTimeFormat).ToString("yyyy-MM-dd");
                    string strFechaRtoFin = Convert.ToDateTime(EndFiltro, CultureInfo.GetCultureInfo("en-US").DateTimeFormat).ToString("yyyy-MM-dd");
                    string filterFechaMayor = TableQuery.GenerateFilterConditionForDate("Timestamp", "ge", DateTime.SpecifyKind(Convert.ToDateTime(strFechaRto), DateTimeKind.Utc));
                    // Marking both dates as UTC stops the filter from moving them by the local
                    // offset. Adding a day and taking off a second gives 23:59:59 of the end day,
                    // so the whole end day is included.
                    string filterFechaMenor = TableQuery.GenerateFilterConditionForDate("Timestamp", "le", DateTime.SpecifyKind(Convert.ToDateTime(strFechaRtoFin), DateTimeKind.Utc).AddDays(1).AddSeconds(-1));
                    // The Replace calls turn an hour of 03 in the lower bound into 00, and a time
                    // of 03:00:00 in the upper bound into 23:59:59.
                    string filtro2 = TableQuery.CombineFilters(filterFechaMayor.Replace("T03", "T00"), "and", filterFechaMenor.Replace("T03:00:00", "T23:59:59"));

                    filterFinal = TableQuery.CombineFilters(filterFinal, "and", filtro2);
                }

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFUploadModel> TQ = new TableQuery<Table_WCFUploadModel>().Where(filterFinal);
                List<Table_WCFUploadModel> resultado = (from p in table.ExecuteQuery(TQ) select p).OrderByDescending(p => p.Timestamp).ToList();

                if (resultado.Count > 0)
                {
                    return resultado;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfWCFUpload_by_Filtro(IDEmpresa, TipoF, Filtro, EndFiltro, containerName), null);
            }
        }

        /// <summary>
        /// Looks up one document's upload rows, where PartitionKey equals IDEmpresa and DocumentoID
        /// is E{IDEmpresa without dashes}T{TpoDoc}F{Folio}. For example, IDEmpresa "12-3", TpoDoc
        /// "33" and Folio "10" give "E123T33F10". Rows come newest first, or null when none exist.
        /// </summary>
        public List<Table_WCFUploadModel> GetEntitieOfWCFUpload(string IDEmpresa, string TpoDoc, string Folio, string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string filterIDEmpresa = TableQuery.GenerateFilterCondition("PartitionKey", "eq", IDEmpresa);
                string filterFolio = TableQuery.GenerateFilterCondition("DocumentoID", "eq", string.Format("E{0}T{1}F{2}", IDEmpresa.Replace("-", ""), TpoDoc, Folio));

                string filterFinal = TableQuery.CombineFilters(filterIDEmpresa, "and", filterFolio);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFUploadModel> TQ = new TableQuery<Table_WCFUploadModel>().Where(filterFinal);
                List<Table_WCFUploadModel> resultado = (from p in table.ExecuteQuery(TQ) select p).OrderByDescending(p => p.Timestamp).ToList();
                
                if (resultado.Count > 0)
                {
                    return resultado;
                }
                else
                {
                    return null;
                }
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitieOfWCFUpload(IDEmpresa, TpoDoc, Folio, containerName), null);
            }
        }
        #endregion

        #region GetEntitiesOf

        /// <summary>
        /// Returns the company's upload rows between two DocumentoIDs, ordered by folio number, as
        /// an empty list when none match.
        /// </summary>
        public List<Table_WCFUploadModel> GetEntitiesOfWCFUpload_by_IDEmpresa_DocumentoID(string IDEmpresa, string DocumentoIDInicial, string DocumentoIDFinal, string containerName = null)
        {
            if (containerName == null && TableContainer != null)
                containerName = TableContainer.Name;
            else
                GetTableContainer(containerName);

            try
            {
                string consultaWCFUploadIDEmpresa = TableQuery.GenerateFilterCondition("IDEmpresa", "eq", IDEmpresa);

                char[] separador = "F".ToCharArray();
                // DocumentoID is E{RUT}T{type}F{folio}, and its text sorts folio 10 before 9: the
                // table is asked for the IDs from the first's type to the last's, and the folios
                // are compared as numbers below.
                string consultaWCFUploadDocumentoIDInicial = TableQuery.GenerateFilterCondition("DocumentoID", "ge", DocumentoIDInicial.Split(separador)[0] + "F");
                // For a first ID of "E123T33F9" and a last ID of "E123T33F12", the table range
                // runs from "E123T33F" up to, but not including, "E123T33G", which holds every
                // folio of type 33. The where clause below then keeps folios 9 to 12, in that
                // order.
                string consultaWCFUploadDocumentoIDFinal = TableQuery.GenerateFilterCondition("DocumentoID", "lt", DocumentoIDFinal.Split(separador)[0] + "G");
                // Only StorageException is caught, so a folio part that is not a number throws a
                // FormatException out of this method, either here or while the rows are filtered.
                int folioInicial = Convert.ToInt32(DocumentoIDInicial.Split(separador)[1]);
                int folioFinal = Convert.ToInt32(DocumentoIDFinal.Split(separador)[1]);

                string consultaWCFUploadDocumentoIDInicialFinal = TableQuery.CombineFilters(consultaWCFUploadDocumentoIDInicial, "and", consultaWCFUploadDocumentoIDFinal);

                string consultaFinal = TableQuery.CombineFilters(consultaWCFUploadIDEmpresa, "and", consultaWCFUploadDocumentoIDInicialFinal);

                CloudTable table = TableClient.GetTableReference(containerName);

                TableQuery<Table_WCFUploadModel> TQ = new TableQuery<Table_WCFUploadModel>().Where(consultaFinal);
                List<Table_WCFUploadModel> resultado = (from p in table.ExecuteQuery(TQ)
                                                        let folio = Convert.ToInt32(p.DocumentoID.Split(separador)[1])
                                                        where folio >= folioInicial && folio <= folioFinal
                                                        orderby folio
                                                        select p).ToList();

                return resultado;
            }
            catch (StorageException e)
            {
                Console.WriteLine(e.Message);
                ChangeStorageAccount();
                GetStorageAccount();
                return Reintentar(() => GetEntitiesOfWCFUpload_by_IDEmpresa_DocumentoID(IDEmpresa, DocumentoIDInicial, DocumentoIDFinal, containerName), null);
            }
        }

        #endregion
    }
}
