/*
 * Stores DTE records as JSON in a DocumentDB collection and reads them back. Records are looked up
 * by emitter RUT, TipoDTE and Folio, or by document id. It also builds a
 * LibroCompraVentaEnvioLibro from records created in an epoch range and rewrites status fields on
 * a stored DTE. Public methods open a new DocumentClient into the shared client field, then call
 * private helpers that get or create the database and collection and run parameterized SQL; those
 * helpers only work while that field is set. On write, data goes from model to XML (DTETools) to
 * JSON (Json.NET), with Fecha* dates turned into epoch numbers; on read, the JSON goes back to XML
 * and then to a model. Errors are caught rather than thrown, so callers get null, an empty string
 * or false, mostly with a console message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalsaTo.SII.Model;
using Microsoft.Azure.Documents;
using Microsoft.Azure.Documents.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TalsaTo.Tools;
using System.Xml;

namespace TalsaTo.DocumentDB
{
    public class EnvioDTEController
    {

        /// <summary>
        /// The ?? default applies only when the key is absent from appSettings, not when it is
        /// present but empty.
        /// </summary>
        private readonly string endpointUrl = System.Configuration.ConfigurationManager.AppSettings["EnvioDTEController.EndpointUrl"] ?? "https://cosmos-dev.example:443/";
        private readonly string authorizationKey = System.Configuration.ConfigurationManager.AppSettings["EnvioDTEController.AuthorizationKey"] ?? "<authorization-key>";
        /// <summary>
        /// Fixed database id; GetOrCreateDatabaseAsync creates the database on first use if it does
        /// not exist.
        /// </summary>
        private readonly string databaseId = "talsato";
        /// <summary>
        /// Fixed collection id; GetOrCreateCollectionAsync creates it with its indexing policy if
        /// it does not exist.
        /// </summary>
        private readonly string collectionIdDTE = "documentdb";
        /// <summary>
        /// Shared by all private helpers. Each public method assigns a fresh client inside a using
        /// block, so a helper called outside such a block has no usable client.
        /// </summary>
        private DocumentClient client;

        public enum Estado
        {
            Aceptado,
            Rechazado,
            Visto,
            Nuevo,
            Todos
        }

        /// <summary>
        /// Returns the id of an existing record with the same seven key fields, or the id of a
        /// newly created one. Returns "" when DocDB is null or when anything throws, including a
        /// create the service rejects.
        /// </summary>
        public async Task<string> SetDocumentDB(SII.Model.DocumentDB DocDB, string documentID)
        {
            string id_dte = ""; 
            try
            {
                if (DocDB != null)
                {
                    using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                    {
                        id_dte = await setCollectionDTEIfNotExist(databaseId, collectionIdDTE, DocDB, documentID);
                        return id_dte;
                    }
                }
            }
            catch (DocumentClientException de)
            {
                // GetBaseException gives the innermost exception, so both the outer and the root
                // message are logged.
                var baseException = de.GetBaseException();
                Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
            }
            catch (Exception e)
            {
                var baseException = e.GetBaseException();
                Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
            }

            return id_dte;
        }

        /// <summary>
        /// Converts the first record matching RUT, TipoDTE and Folio back into a DTE; conversion
        /// warnings are discarded. Returns null after a logged failure.
        /// </summary>
        public SII.Model.DTE.DTE GetEnvioDTE(string RutOwner,string TpoDoc, string Folio)
        {
            try
            {

                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {

                    // .Result blocks until the task ends. A failure inside arrives wrapped in
                    // AggregateException, so it reaches the general catch rather than the
                    // DocumentClientException one.
                    var database = GetOrCreateDatabaseAsync(databaseId).Result;
                    var collection = GetOrCreateCollectionAsync(database.SelfLink, collectionIdDTE).Result;
    
                    string dte = "";
                    string selfLink = "";
                    // When nothing matches, dte stays "" and that empty string is what
                    // ConvertToDTE receives.
                    getDTE(collection.SelfLink, RutOwner, TpoDoc, Folio, out dte, out selfLink);
                    string warn = "";
                    return DTETools.ConvertToDTE(dte, out warn);
                }


            }
            catch (DocumentClientException de)
            {
                var baseException = de.GetBaseException();
                Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
            }
            catch (Exception e)
            {
                var baseException = e.GetBaseException();
                Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
            }
            finally
            {
                // Runs on every call, on success and on failure alike.
                Console.WriteLine("End of demo, press any key to exit.");
            }

            return null;
        }

        /// <summary>
        /// Fills Detalle with one entry per record of rutEmisor whose FechaCreacion epoch seconds
        /// lie in the closed range [fechaIniEpoch, fechaFinEpoch]. No match gives an empty list; a
        /// failure gives null.
        /// </summary>
        public SII.Model.IECV.LibroCompraVentaEnvioLibro GetIEVEnvioLibro(string rutEmisor, Int32 fechaIniEpoch, Int32 fechaFinEpoch)
        {
            try
            {

                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {

                    var database = GetOrCreateDatabaseAsync(databaseId).Result;
                    var collection = GetOrCreateCollectionAsync(database.SelfLink, collectionIdDTE).Result;

                    SII.Model.IECV.LibroCompraVentaEnvioLibro dte;
                    getIEV(collection.SelfLink, rutEmisor, fechaIniEpoch, fechaFinEpoch, out dte);

                    return dte;
                }


            }
            catch (DocumentClientException de)
            {
                var baseException = de.GetBaseException();
                Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
            }
            catch (Exception e)
            {
                var baseException = e.GetBaseException();
                Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
            }

            return null;
        }

        /// <summary>
        /// Loads one record by its document id and converts it with ConvertToDocumentDB; returns
        /// null after a logged failure.
        /// </summary>
        public SII.Model.DocumentDB GetDocumentDB(string Id)
        {
            try
            {

                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {

                    var database = GetOrCreateDatabaseAsync(databaseId).Result;
                    var collection = GetOrCreateCollectionAsync(database.SelfLink, collectionIdDTE).Result;

                    string documentDB = "";
                    string selfLink = "";
                    getDocumentDB(collection.SelfLink,Id, out documentDB, out selfLink);

                    return DTETools.ConvertToDocumentDB(documentDB);

                }


            }
            catch (DocumentClientException de)
            {
                var baseException = de.GetBaseException();
                Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
            }
            catch (Exception e)
            {
                var baseException = e.GetBaseException();
                Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
            }

            return null;
        }

        /// <summary>
        /// Returns getDTE's raw inner XML unconverted: "" when not found, null after a logged
        /// failure.
        /// </summary>
        public string GetEnvioDTE_string(string RutOwner, string TpoDoc, string Folio)
        {
            try
            {

                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {
          
                    string dte = getDTE_string(databaseId, collectionIdDTE, RutOwner, TpoDoc,Folio).Result;
          
                    return dte;
                }


            }
            catch (DocumentClientException de)
            {
                var baseException = de.GetBaseException();
                Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
            }
            catch (Exception e)
            {
                var baseException = e.GetBaseException();
                Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
            }

            return null;
        }

        /// <summary>
        /// Blocks until the status update finishes. A missing record is left unchanged, and errors
        /// are only logged, so the caller gets no signal either way.
        /// </summary>
        public void SetEnvioDTE_Status(string RUTEmisor, string TipoDTE, string Folio, Estado estado)
        {
                try
                {

                    using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                    {
                         setEnvioDTE_Estado(databaseId, collectionIdDTE, RUTEmisor, TipoDTE, Folio, estado).Wait();
                    }
                }
                catch (DocumentClientException de)
                {
                    var baseException = de.GetBaseException();
                    Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
                }
                catch (Exception e)
                {
                    var baseException = e.GetBaseException();
                    Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
                }

        }

        /// <summary>
        /// Finds the document, converts it, sets the status fields on the converted model and saves
        /// its DTE back into the stored record. Nothing is changed when the document is not found.
        /// </summary>
        private async Task setEnvioDTE_Estado(string databaseId, string collectionId,
                         string RUTEmisor, string TipoDTE, string Folio, Estado estado)
        {
            var database = await GetOrCreateDatabaseAsync(databaseId);
            var collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);

            string dte = "";
            string selfLink = "";
            getDTE(collection.SelfLink, RUTEmisor, TipoDTE, Folio, out dte,out selfLink);

            string warn = "";
            SII.Model.DTE.DTE dte_aux = DTETools.ConvertToDTE(dte, out warn);
            string documentID = RUTEmisor.Replace("-", "") + "-" + TipoDTE + "-" + Folio;
            if (dte_aux != null)
            {
                switch (estado = estado)
                {
                    // Aceptado and Rechazado set Estado plus their own timestamp. The timestamp is
                    // UTC text in the current culture's default DateTime format.
                    case Estado.Aceptado:
                        dte_aux.Documento.NoSII.TalsaTo.Estado = estado.ToString();
                        dte_aux.Documento.NoSII.TalsaTo.FechaAceptado = DateTime.UtcNow.ToString();
                        break;
                    case Estado.Rechazado:
                        dte_aux.Documento.NoSII.TalsaTo.Estado = estado.ToString();
                        dte_aux.Documento.NoSII.TalsaTo.FechaRechazado = DateTime.UtcNow.ToString();
                        break;
                    // Visto only sets the Visto flag and stamps FechaVisto; Estado keeps whatever
                    // value it had.
                    case Estado.Visto:
                        dte_aux.Documento.NoSII.TalsaTo.Visto = "True";
                        dte_aux.Documento.NoSII.TalsaTo.FechaVisto = DateTime.UtcNow.ToString();
                        break;
                    // Nuevo resets Visto to "False" and records no date.
                    case Estado.Nuevo:
                        dte_aux.Documento.NoSII.TalsaTo.Estado = estado.ToString();
                        dte_aux.Documento.NoSII.TalsaTo.Visto = "False";
                        break;
                    default:
                        break;
                }
                // The DTE goes back under the stored record's DocumentDB root; id and dates stay.
                XmlDocument dteXml = new XmlDocument();
                dteXml.LoadXml(DTETools.ConvertToString(dte_aux, false, true));
                // Reads the whole stored record through the self link getDTE returned, so id and
                // date properties outside DTE survive the replace. This uses the client opened by
                // the public caller.
                JObject stored = JObject.Parse((await client.ReadDocumentAsync(selfLink)).Resource.ToString());
                // Only the value under the "DTE" key of the serialized element is kept, so the XML
                // built from dte_aux must have a DTE root element. This JSON does not pass through
                // fixJSONtoDocumentDB.
                stored["DocumentDB"]["DTE"] = JObject.Parse(JsonConvert.SerializeObject(dteXml.DocumentElement, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }))["DTE"];
                // The merged object replaces the entire stored document in one write.
                await client.ReplaceDocumentAsync(selfLink, stored);
            }
        }

        /// <summary>
        /// Async lookup by RUT, TipoDTE and Folio that returns the converted DTE; conversion
        /// warnings are discarded.
        /// </summary>
        private async Task<SII.Model.DTE.DTE> getDTE_DTE(string databaseId, string collectionId,
                         string RutOwner, string TpoDoc, string Folio)
        {
            var database = await GetOrCreateDatabaseAsync(databaseId);
            var collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);

            string dte_str = "";
            string selfLink = "";
            getDTE(collection.SelfLink, RutOwner, TpoDoc, Folio, out dte_str, out selfLink);

            string warn = "";
            return DTETools.ConvertToDTE(dte_str, out warn);
        }
 
        /// <summary>
        /// Returns the first match's inner XML and self link. Both outputs are "" when nothing
        /// matches and also when anything throws, so callers cannot tell the two cases apart.
        /// </summary>
        private void getDTE(string colSelfLink, string RutOwner, string TpoDoc, string Folio, out string dte,out string selfLink)
        {
            string dtestr = null;
       
            try
            {
                // XML-to-JSON conversion stores values as strings, so each parameter must equal
                // the stored text exactly. RUTEmisor is compared as stored, hyphen included. If
                // several records match, FirstOrDefault takes one with no ordering given.
                Document query = client.CreateDocumentQuery(colSelfLink,
                  new SqlQuerySpec
                  {
                      QueryText =
                 "SELECT * FROM c where (c.DocumentDB.DTE.Documento.Encabezado.Emisor.RUTEmisor = @RUTEmisor) " +
                        "AND (c.DocumentDB.DTE.Documento.Encabezado.IdDoc.TipoDTE = @TipoDTE) " +
                        "AND (c.DocumentDB.DTE.Documento.Encabezado.IdDoc.Folio = @Folio)",
                      Parameters = new SqlParameterCollection {
                                    new SqlParameter { Name = "@RUTEmisor", Value = RutOwner },
                                    new SqlParameter { Name = "@TipoDTE", Value = TpoDoc },
                                    new SqlParameter { Name = "@Folio", Value = Folio }
                                }
                  }
              ).AsEnumerable().FirstOrDefault();

                if (query != null)
                {
                    // The JSON is wrapped in a "TalsaTo" XML root so that documents with several
                    // top-level properties still convert. The caller receives the inner XML of the
                    // stored DocumentDB root: the DTE first, then the dates.
                    XmlDocument doc = JsonConvert.DeserializeXmlNode(query.ToString(), "TalsaTo"); ;
                    dtestr = doc.SelectNodes("TalsaTo/DocumentDB")[0].InnerXml;
                    selfLink = query.SelfLink;
                    dte = dtestr;
                    return;
                }
            }
            catch (Exception)
            {
                
            }
  
            selfLink = "";
            dte = "";

        }

        /// <summary>
        /// Looks up a record by document id and returns the projected XML and self link, or "" for
        /// both when not found or on any error.
        /// </summary>
        private void getDocumentDB(string colSelfLink, string Id, out string dte, out string selfLink)
        {
            string dtestr = null;

            try
            {
                Document query = client.CreateDocumentQuery(colSelfLink,
                  new SqlQuerySpec
                  {
                      QueryText =
                       @"select DocumentDB from DocumentDB where DocumentDB.id = @Id",
                      Parameters = new SqlParameterCollection {
                                    new SqlParameter { Name = "@Id", Value = Id }
                                }
                  }
              ).AsEnumerable().FirstOrDefault();

                if (query != null)
                {
                    // No root name is passed here. That works because the projection returns a
                    // single "DocumentDB" property, which becomes the XML root.
                    // fixJSONtoDocumentDB stored the dates as epoch seconds; they go back to
                    // xs:dateTime text so that ConvertToDocumentDB can read them.
                    JObject json = JObject.Parse(query.ToString());
                    // Only integer Fecha* properties directly under the stored DocumentDB object
                    // are converted. Example: 86400 becomes the "s"-format text one day after the
                    // epoch, and a 0 written for an unparsable date comes back as the epoch
                    // itself.
                    foreach (JProperty fecha in ((JObject)json["DocumentDB"]["DocumentDB"]).Properties().Where(p => p.Name.StartsWith("Fecha") && p.Value.Type == JTokenType.Integer).ToList())
                        fecha.Value = new DateTime(1970, 1, 1).AddSeconds((long)fecha.Value).ToString("s");
                    XmlDocument doc = JsonConvert.DeserializeXmlNode(json.ToString()); 
                    dtestr = doc.SelectNodes("DocumentDB")[0].InnerXml; ;
                    selfLink = query.SelfLink;
                    dte = dtestr;
                    return;
                }
            }
            catch (Exception)
            {

            }

            selfLink = "";
            dte = "";

        }

        /// <summary>
        /// Runs the date-range query and collects its rows; the out value is null only when an
        /// exception is caught.
        /// </summary>
        private void getIEV(string colSelfLink, string rutEmisor, Int32 fechaIniEpoch, Int32 fechaFinEpoch, out SII.Model.IECV.LibroCompraVentaEnvioLibro Envioiecv)
        {
            
            try
            {
                // The SELECT aliases match the property names of LibroCompraVentaEnvioLibroDetalle
                // so the SDK can fill each row. FechaCreacion compares numerically against the
                // Int32 parameters because fixJSONtoDocumentDB stored it as a number. Rows are
                // ordered by TipoDTE, which is stored as text.
                IQueryable<SII.Model.IECV.LibroCompraVentaEnvioLibroDetalle> query = client.CreateDocumentQuery<SII.Model.IECV.LibroCompraVentaEnvioLibroDetalle>(colSelfLink, 
                  new SqlQuerySpec
                  {
                      QueryText =
                      @"select DocumentDB.DocumentDB.DTE.Documento.Encabezado.IdDoc.TipoDTE as TpoDoc,
                                DocumentDB.DocumentDB.DTE.Documento.Encabezado.IdDoc.Folio as NroDoc,
                                DocumentDB.DocumentDB.DTE.Documento.Encabezado.Totales.TasaIVA as TasaImp,
                                DocumentDB.DocumentDB.DTE.Documento.Encabezado.IdDoc.FchEmis as FchDoc,
                                DocumentDB.DocumentDB.DTE.Documento.Encabezado.Emisor.RUTEmisor as RUTDoc,
                                DocumentDB.DocumentDB.DTE.Documento.Encabezado.Emisor.RznSoc as RznSoc,
                                DocumentDB.DocumentDB.DTE.Documento.Encabezado.Totales.MntExento as MntExe,
                                DocumentDB.DocumentDB.DTE.Documento.Encabezado.Totales.MntNeto as MntNeto,
                                DocumentDB.DocumentDB.DTE.Documento.Encabezado.Totales.IVA as MntIVA,
                                DocumentDB.DocumentDB.DTE.Documento.Encabezado.Totales.MntTotal as MntTotal
                                FROM DocumentDB where DocumentDB.DocumentDB.FechaCreacion >= @fchIni
                                AND DocumentDB.DocumentDB.FechaCreacion <= @fchFin
                                AND DocumentDB.DocumentDB.DTE.Documento.Encabezado.Emisor.RUTEmisor = @rutEmisor
                                ORDER BY DocumentDB.DocumentDB.DTE.Documento.Encabezado.IdDoc.TipoDTE",
                      Parameters = new SqlParameterCollection {
                                    new SqlParameter { Name = "@fchIni", Value = fechaIniEpoch },
                                    new SqlParameter { Name = "@fchFin", Value = fechaFinEpoch },
                                    new SqlParameter { Name = "@rutEmisor", Value = rutEmisor }
                                }
                  }
              ); 

                if (query != null)
                {
                    SII.Model.IECV.LibroCompraVentaEnvioLibro dte = new SII.Model.IECV.LibroCompraVentaEnvioLibro();

                    dte.Detalle = new List<SII.Model.IECV.LibroCompraVentaEnvioLibroDetalle>();

                    // The query is sent while this loop enumerates it, so service errors surface
                    // here and end in the catch, leaving Envioiecv null.
                    foreach (var elem in query)
                    {
                        dte.Detalle.Add(elem);
                    }

                    Envioiecv = dte;
                    
                    return;
                }
            }
            catch (Exception)
            {

            }

            Envioiecv = null;

        }

        private async Task<string> getDTE_string(string databaseId, string collectionId,
                         string RutOwner, string TpoDoc, string Folio)
        {
            var database = await GetOrCreateDatabaseAsync(databaseId);
            var collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);

            string dtestr = "";
            string selfLink = "";
            getDTE(collection.SelfLink, RutOwner, TpoDoc, Folio, out dtestr, out selfLink);

            return dtestr;
        }

        /// <summary>
        /// True when at least one record matches RUT, TipoDTE and Folio. False for no match and for
        /// any failure.
        /// </summary>
        private bool GetDocument_Exist(string RutOwner, string TpoDoc, string Folio)
        {
            try
            {

                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {
                    return getDocuments_Exist(databaseId, collectionIdDTE, RutOwner,
                                TpoDoc, Folio).Result;
                }


            }
            catch (DocumentClientException de)
            {
                var baseException = de.GetBaseException();
                Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
            }
            catch (Exception e)
            {
                var baseException = e.GetBaseException();
                Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
            }

            return false;
        }

        private async Task<bool> getDocuments_Exist(string databaseId, string collectionId,
                         string RutOwner, string TpoDoc, string Folio)
        {
            // These awaits sit outside the try below, so their failures propagate to
            // GetDocument_Exist's catch instead of returning false here.
            var database = await GetOrCreateDatabaseAsync(databaseId);
            var collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);

            try
            {
                    // Same three-field match as getDTE; only whether a first row exists is used.
                    Document query = client.CreateDocumentQuery(collection.SelfLink,
                      new SqlQuerySpec
                      {
                          QueryText =
                         "SELECT * FROM c where (c.DocumentDB.DTE.Documento.Encabezado.Emisor.RUTEmisor = @RUTEmisor) " +
                        "AND (c.DocumentDB.DTE.Documento.Encabezado.IdDoc.TipoDTE = @TipoDTE) " +
                        "AND (c.DocumentDB.DTE.Documento.Encabezado.IdDoc.Folio = @Folio)",
                          Parameters = new SqlParameterCollection {
                                    new SqlParameter { Name = "@RUTEmisor", Value = RutOwner },
                                    new SqlParameter { Name = "@TipoDTE", Value = TpoDoc },
                                    new SqlParameter { Name = "@Folio", Value = Folio }
                                }
                      }
                  ).AsEnumerable().FirstOrDefault();

                if (query == null) return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        #region Document DB Create/Set

        /// <summary>
        /// Resolves the database and collection, then hands off to the duplicate check and insert.
        /// </summary>
        private async Task<string> setCollectionDTEIfNotExist(string databaseId, string collectionId, SII.Model.DocumentDB DocDB, string documentID)
        {
            var database = await GetOrCreateDatabaseAsync(databaseId);
            var collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);

            return await setDocumentDBIfNotExist(collection.SelfLink, DocDB, documentID);
        }

        /// <summary>
        /// Searches for an existing record with the same seven key fields and returns its id.
        /// Otherwise it serializes DocDB, turns its dates into epoch numbers, adds the generated id
        /// and creates the document, or replaces it when Update is true.
        /// </summary>
        private async Task<string> setDocumentDBIfNotExist(string colSelfLink, SII.Model.DocumentDB DocDB, string documentID, bool Update = false)
        {
            string id = null;
            // Example: RUTEmisor "1-9", TipoDTE 33, Folio 100 and documentID "x" give the id
            // "R19T33F100_x". Hyphens are removed from the RUT here, but not in the duplicate
            // query below.
            var documentIT = "R" + DocDB.DTE.Documento.Encabezado.Emisor.RUTEmisor.Replace("-", "") + "T" + Convert.ToInt32(DocDB.DTE.Documento.Encabezado.IdDoc.TipoDTE).ToString() + "F" + DocDB.DTE.Documento.Encabezado.IdDoc.Folio + "_" + documentID;

            try
            {
                // All seven fields must match as text. A hit returns the existing record's id
                // without writing anything, even when documentID differs from the one inside that
                // id.
                Document query = client.CreateDocumentQuery(colSelfLink,
                          new SqlQuerySpec
                          {
                              QueryText =
                                    "SELECT * FROM c where (c.DocumentDB.DTE.Documento.Encabezado.Emisor.RUTEmisor = @RUTEmisor) " +
                                            " AND (c.DocumentDB.DTE.Documento.Encabezado.IdDoc.TipoDTE = @TipoDTE) " +
                                            " AND (c.DocumentDB.DTE.Documento.Encabezado.IdDoc.Folio = @Folio) " +
                                            " AND (c.DocumentDB.DTE.Documento.Encabezado.IdDoc.FchEmis = @FchEmis) " +
                                            " AND (c.DocumentDB.DTE.Documento.Encabezado.Totales.IVA = @IVA) " +
                                            " AND (c.DocumentDB.DTE.Documento.Encabezado.Totales.MntTotal = @MntTot) " +
                                            " AND (c.DocumentDB.DTE.Documento.Encabezado.Receptor.RUTRecep = @RUTRecep) ",
                              Parameters = new SqlParameterCollection {
                                    new SqlParameter { Name = "@RUTEmisor", Value = DocDB.DTE.Documento.Encabezado.Emisor.RUTEmisor.ToString() },
                                    new SqlParameter { Name = "@TipoDTE", Value = Convert.ToInt32(DocDB.DTE.Documento.Encabezado.IdDoc.TipoDTE).ToString()  },
                                    new SqlParameter { Name = "@Folio", Value = DocDB.DTE.Documento.Encabezado.IdDoc.Folio.ToString() },
                                    new SqlParameter { Name = "@FchEmis", Value = DocDB.DTE.Documento.Encabezado.IdDoc.FchEmis.ToString() },
                                    new SqlParameter { Name = "@IVA", Value = DocDB.DTE.Documento.Encabezado.Totales.IVA.ToString() },
                                    new SqlParameter { Name = "@MntTot", Value = DocDB.DTE.Documento.Encabezado.Totales.MntTotal.ToString() },
                                    new SqlParameter { Name = "@RUTRecep", Value = DocDB.DTE.Documento.Encabezado.Receptor.RUTRecep.ToString() }

                                }
                          }
                      ).AsEnumerable().FirstOrDefault();

                if (query != null)
                {
                    id = query.Id;
                    return id;
                }
            }
            catch (Exception e)
            {
               
            }
            // Reached when no duplicate was found. A lookup that threw is treated the same way, so
            // creation goes ahead.
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml(DTETools.ConvertToString(DocDB, false, true));

            XmlNode rootDocNode = doc.DocumentElement;
            Document docCreated = null;

            JsonSerializerSettings settings = new JsonSerializerSettings();
            // Null values are left out of the JSON instead of being written as null.
            settings.NullValueHandling = NullValueHandling.Ignore;
            
            // The queries in this class expect this JSON to have a top-level DocumentDB property
            // holding DTE and the Fecha* dates.
            string json_str = JsonConvert.SerializeObject(rootDocNode, Newtonsoft.Json.Formatting.None, settings);
            // Turns the Fecha* date strings into epoch numbers so that range filters such as the
            // one in getIEV can compare them.
            string res = fixJSONtoDocumentDB(json_str);
            JObject json = JObject.Parse(res);
            // JObject.Add throws if an "id" property already exists. That exception is not caught
            // here and reaches SetDocumentDB's handler.
            json.Add("id", documentIT);

            if (Update==false)
            {
                if (json != null)
                {
                    // The service rejects a create whose id is already in the collection. That
                    // exception also goes up uncaught, so SetDocumentDB returns "".
                    docCreated = await client.CreateDocumentAsync(colSelfLink, json);
                    id = documentIT;
                }
                else
                {
                    bool result = false;
                    id = result.ToString();
                }
            }
            else
            {
                try
                {
                    // A failure here is caught below and reported through the returned text rather
                    // than thrown.
                    await client.ReplaceDocumentAsync(colSelfLink, json);
                    id = documentIT;
                }
                catch (Exception e)
                {
                    bool result = false;
                    // bool false formats as "False", so the caller receives that text in place of
                    // an id.
                    id = result.ToString();
                }
               
            }

            return id;
        }

        /// <summary>
        /// Rewrites the span from "FechaCreacion" up to the next "}" so each property in it holds
        /// epoch seconds as a JSON number. The input must contain "FechaCreacion"; otherwise pos is
        /// -1 and Substring throws.
        /// </summary>
        private string fixJSONtoDocumentDB(string json)
        {
            string[] paramFix1 = new string[] { "," };
            string[] paramFix2 = new string[] { "\":\"" };

            string[] tmp;
            string[] tmp2;

            string tmpstr1 = "";
            Int32 epochDateTime;
            int pos = json.IndexOf("\"FechaCreacion\":");

            string replace = json.Substring(pos, json.IndexOf("}", pos + 1) - pos);

            // Each comma-separated piece is taken as one "key":"value" pair. A value that itself
            // contains a comma would be split apart.
            tmp = replace.Split(paramFix1, StringSplitOptions.None);
            for (int i1 = 0; i1 < tmp.Length; i1++)
            {
                // Splitting on the quote-colon-quote separator leaves the key with its leading
                // quote in tmp2[0] and the value with its trailing quote in tmp2[1]. Both quotes
                // are stripped below.
                tmp2 = tmp[i1].Split(paramFix2, StringSplitOptions.None);
                try
                {
                        epochDateTime = Convert.ToDateTime(tmp2[1].Replace("\"", "")).ToEpoch();
                }
                catch(Exception e)
                {
                    // Unparsable values land here, as do pieces with no string value and therefore
                    // no tmp2[1]. Example: "FechaVisto":"" fails to parse and is written as
                    // "FechaVisto":0.
                    epochDateTime = -2;
                }
                // Any negative epoch, including the -2 marker, is written as 0; the value is
                // unquoted, so it becomes a JSON number.
                tmpstr1 = tmpstr1 + "\"" + tmp2[0].Replace("\"", "") + "\":" + (epochDateTime < 0 ? "0" : epochDateTime.ToString());
                if (i1 < tmp.Length - 1) tmpstr1 = tmpstr1 + ",";
            }
            // Replace swaps every occurrence of the original span text in the whole JSON string.
            return json.Replace(replace, tmpstr1);
            
        }
        #endregion
        #region Create DocumentDB

        /// <summary>
        /// Returns the collection with that id, creating it when absent. The indexing policy
        /// applies only at creation, so an existing collection keeps whatever policy it has.
        /// </summary>
        private async Task<DocumentCollection> GetOrCreateCollectionAsync(string dbLink, string id)
        {
            var collection = client.CreateDocumentCollectionQuery(dbLink).Where(c => c.Id == id).ToArray().FirstOrDefault();

            if (collection == null)
            {
                collection = new DocumentCollection { Id = id };

                collection.IndexingPolicy.IndexingMode = IndexingMode.Consistent;
                // Hash index on string values at the root path, with precision -1 meaning maximum
                // precision; it backs the equality filters the queries use.
                collection.IndexingPolicy.IncludedPaths.Add(new IncludedPath { Path = "/", Indexes = new System.Collections.ObjectModel.Collection<Index>() { new HashIndex(DataType.String) { Precision = -1 } } });
                // Number range index with precision 7 on this path; only queries that filter or
                // sort on this exact path can use it.
                collection.IndexingPolicy.IncludedPaths.Add(new IncludedPath
                {
                    Path = "/DocumentDB/FechaCreacionEpoch/?",
                    Indexes = new System.Collections.ObjectModel.Collection<Index>() { new RangeIndex(DataType.Number) { Precision = 7 } }
                });

                var response = await client.CreateDocumentCollectionAsync(dbLink, collection);
                collection = response;
            }

            return collection;
        }

        /// <summary>
        /// Returns the database, creating it when missing. Any failure is swallowed and null
        /// returned; every caller reads database.SelfLink next, so the failure shows up there as a
        /// NullReferenceException.
        /// </summary>
        private async Task<Database> GetOrCreateDatabaseAsync(string id)
        {
            Database database = null;
            try
            {
                database = client.CreateDatabaseQuery().Where(db => db.Id == id).ToArray().FirstOrDefault();
                if (database == null)
                {
                    var response = await client.CreateDatabaseAsync(new Database { Id = id });
                    database = response;
                }
            }
            catch (Exception)
            {

            }
            return database;
        }
        #endregion Create DocumentDB
    }
}
