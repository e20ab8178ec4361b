/*
 * Reads and writes DTE records in the "dte" collection of the "talsato" DocumentDB database,
 * returning them as DTE objects, XML text or existence flags, and updating their status fields.
 * Each entry point takes clientLock, opens a new DocumentClient into the shared static client
 * field, and blocks on async helpers. Those helpers get or create the database and collection,
 * then run a parameterized SQL query on issuer RUT, document type and folio, or on a "DTE-"
 * prefixed id. Records are stored as JSON converted from the XmlSerializer output of a DTE, and
 * are read back by turning that JSON into XML for DTETools.ConvertToDTE. Helpers use client
 * directly, so they only work inside an entry point's lock and using block; most failures are
 * printed to the console and come back as null, false or empty strings.
 */
using System;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Azure.Documents.Linq;
using Microsoft.Azure.Documents;
using Microsoft.Azure.Documents.Client;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System.IO;
using System.IO.Compression;

using TalsaTo.SII.Model.DTE;
using TalsaTo.SII.Model.RespuestaDTE;
using static TalsaTo.SII.Model.SetDTE;
using TalsaTo.Tools;

namespace TalsaTo.DocumentDB
{
    /// <summary>
    /// All state is static, so every caller in the process shares one client field; clientLock
    /// serializes the callers that replace it.
    /// </summary>
    public static class DTEController
    {
        /// <summary>
        /// Endpoint and key are read once, at type initialization, from app settings; the literal
        /// after ?? is used only when the setting is absent.
        /// </summary>
        private static readonly string endpointUrl = System.Configuration.ConfigurationManager.AppSettings["DTEController.EndpointUrl"] ?? "https://docdb-account.example:443/";
        private static readonly string authorizationKey = System.Configuration.ConfigurationManager.AppSettings["DTEController.AuthorizationKey"] ?? "<authorization-key>";

        // The names of the database and collection we will create
        private static readonly string databaseId = "talsato";
        /// <summary>
        /// Collection id passed by every entry point; records are looked up inside it by content,
        /// not by collection partition.
        /// </summary>
        private static readonly string collectionIdDTE = "dte";

        //The DocumentDB client instance.
        private static DocumentClient client;

        // Held while a public call owns the shared client field.
        private static readonly object clientLock = new object();

        public enum Estado
        {
            Aceptado = 0,
            Rechazado = 1,
            Visto = 2,
            Nuevo = 3,
            Todos = 4,
        }

        /// <summary>
        /// Looks a record up by issuer RUT, document type and folio and converts it to a DTE. It
        /// returns null whenever an exception is caught. When nothing matches, getDTE yields "",
        /// and the result is whatever ConvertToDTE makes of that empty string.
        /// </summary>
        public static DTE GetDTE(string RutOwner, string TpoDoc, string Folio)
        {
            // get a xml document using the DocumentDB .NET client async method.
            
            try
            {
                // The lock must be taken before the using block assigns client, so no other caller
                // can swap or dispose the client while the helpers below are using it. After the
                // block the field still refers to the disposed client.
                lock (clientLock)
                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {
                    //Get a database
                    Database database = GetOrCreateDatabaseAsync(databaseId).Result;

                    //Get collection
                    DocumentCollection collection = GetOrCreateCollectionAsync(database.SelfLink, collectionIdDTE).Result;

                    // Create the query for a given DTE filtering by issuer, type and folio
                    string dte = "";
                    string selfLink = "";
                    // selfLink is filled but not needed for a read; only the XML text in dte goes
                    // on to conversion.
                    getDTE(collection.SelfLink, RutOwner, TpoDoc, Folio, out dte, out selfLink);

                    string XMLDTE = "";
                    // XMLDTE receives the XML produced by the conversion; only the DTE object is
                    // returned.
                    DTE tmpDTE = TalsaTo.Tools.DTETools.ConvertToDTE(dte, out XMLDTE);

                    return tmpDTE;
                }
            }
            catch (DocumentClientException de)
            {
                // Only a DocumentClientException thrown directly lands here. Faults raised inside
                // the awaited helpers reach this method through .Result as an AggregateException
                // and go to the general handler, where GetBaseException unwraps them to the
                // innermost cause.
                Exception baseException = de.GetBaseException();
                Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
            }
            catch (Exception e)
            {
                Exception baseException = e.GetBaseException();
                Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
            }
            finally
            {
                // The finally block runs on every path, including a successful return, so this
                // line prints after each call.
                Console.WriteLine("End of demo, press any key to exit.");
            }
            // Reached only after one of the handlers has caught an exception.
            return null;
        }

        /// <summary>
        /// Looks a record up by its document id, given without the "DTE-" prefix; for example, Id
        /// "abc" is queried as "DTE-abc".
        /// </summary>
        public static DTE GetDTE(string Id)
        {
            // get a xml document using the DocumentDB .NET client async method.

            try
            {
                lock (clientLock)
                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {
                    //Get a database
                    Database database = GetOrCreateDatabaseAsync(databaseId).Result;

                    //Get collection
                    DocumentCollection collection = GetOrCreateCollectionAsync(database.SelfLink, collectionIdDTE).Result;

                    // Create the query for a given DTE filtering with the document ID
                    string dte = "";
                    string selfLink = "";
                    // This overload of getDTE projects the record under the TalsaTo alias, so it
                    // unwraps a different JSON shape from the one used by the RUT/type/folio
                    // lookup.
                    getDTE(collection.SelfLink, Id, out dte, out selfLink);

                    string XMLDTE = "";
                    DTE tmpDTE = TalsaTo.Tools.DTETools.ConvertToDTE(dte, out XMLDTE);

                    return tmpDTE;
                }
            }
            catch (DocumentClientException de)
            {
                Exception baseException = de.GetBaseException();
                Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
            }
            catch (Exception e)
            {
                Exception baseException = e.GetBaseException();
                Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
            }
            // Like the other GetDTE, it returns null only when an exception was caught.
            return null;
        }

        /// <summary>
        /// Returns the raw XML text of the first match (the contents of the wrapper element), ""
        /// when nothing matches, and null when an exception was caught.
        /// </summary>
        public static string GetDTE_string(string RutOwner, string TpoDoc, string Folio)
        {
            try
            {
                lock (clientLock)
                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {
                    // .Result blocks this thread until the helper finishes. The helper reads
                    // client, so the call has to stay inside the using block.
                    string dte = getDTE_string(databaseId, collectionIdDTE, RutOwner, TpoDoc, Folio).Result;

                    return dte;
                }
            }
            catch (DocumentClientException de)
            {
                Exception baseException = de.GetBaseException();
                Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
            }
            catch (Exception e)
            {
                Exception baseException = e.GetBaseException();
                Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
            }

            return null;
        }

        /// <summary>
        /// Loads the matching record, sets its status fields and writes it back. It returns
        /// nothing, so a failure is only visible in the console output.
        /// </summary>
        public static void SetDTE_Status(string RUTEmisor, string TipoDTE, string Folio, Estado estado)
        {
            try
            {
                lock (clientLock)
                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {
                    var t = setDTE_Estado(databaseId, collectionIdDTE, RUTEmisor, TipoDTE, Folio, estado);

                    // Wait rethrows any fault from the task, wrapped in an AggregateException, and
                    // that is handled by the general catch below.
                    t.Wait();
                }
            }
            catch (DocumentClientException de)
            {
                Exception baseException = de.GetBaseException();
                Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
            }
            catch (Exception e)
            {
                Exception baseException = e.GetBaseException();
                Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
            }

        }

        /// <summary>
        /// Fetches the record through getDTE, changes the NoSII.TalsaTo fields for the requested
        /// state, and saves it with Update set to true. Timestamps come from
        /// DateTime.UtcNow.ToString(), so their text depends on the current culture.
        /// </summary>
        private static async Task setDTE_Estado(string databaseId, string collectionId, string RUTEmisor, string TipoDTE, string Folio, Estado estado)
        {
            //Get a database
            Database database = await GetOrCreateDatabaseAsync(databaseId);

            //Get collection
            DocumentCollection collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);

            string dte = "";
            string selfLink = "";
            // Here selfLink holds the matched document's own self link, and it is handed on to
            // setDTEIfNotExist below.
            getDTE(collection.SelfLink, RUTEmisor, TipoDTE, Folio, out dte, out selfLink);

            string XMLDTE = "";
            var tmpDTE = TalsaTo.Tools.DTETools.ConvertToDTE(dte, out XMLDTE);

            // The RUT loses its dashes and is joined to type and folio; for example, "76000000-K",
            // "33", "100" gives "76000000K-33-100".
            string dteId = RUTEmisor.Replace("-", "") + "-" + TipoDTE + "-" + Folio;

            // When conversion yields null, nothing is written.
            if (tmpDTE != null)
            {
                switch (estado)
                {
                    case Estado.Aceptado:
                        tmpDTE.Documento.NoSII.TalsaTo.Estado = estado.ToString();
                        tmpDTE.Documento.NoSII.TalsaTo.FechaAceptado = DateTime.UtcNow.ToString();
                        break;
                    case Estado.Rechazado:
                        tmpDTE.Documento.NoSII.TalsaTo.Estado = estado.ToString();
                        tmpDTE.Documento.NoSII.TalsaTo.FechaRechazado = DateTime.UtcNow.ToString();
                        break;
                    case Estado.Visto:
                        // Visto only sets the seen flag and its date and leaves Estado untouched;
                        // bool.ToString writes "True".
                        tmpDTE.Documento.NoSII.TalsaTo.Visto = true.ToString();
                        tmpDTE.Documento.NoSII.TalsaTo.FechaVisto = DateTime.UtcNow.ToString();
                        break;
                    // Nuevo resets Estado and writes "False" into Visto, but it leaves the stored
                    // date fields as they were.
                    case Estado.Nuevo:
                        tmpDTE.Documento.NoSII.TalsaTo.Estado = estado.ToString();
                        tmpDTE.Documento.NoSII.TalsaTo.Visto = false.ToString();
                        break;
                    default:
                        break;
                }

                // With Update true, a matching record keeps its id and is replaced instead of
                // being skipped.
                await setDTEIfNotExist(selfLink, tmpDTE, true);
            }
        }

        /// <summary>
        /// Does the same work as the first GetDTE without any lock or client setup, so a caller
        /// must already hold clientLock with client open.
        /// </summary>
        private static async Task<DTE> getDTE_DTE(string databaseId, string collectionId, string RutOwner, string TpoDoc, string Folio)
        {
            Database database = await GetOrCreateDatabaseAsync(databaseId);
            DocumentCollection collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);

            // Create the query for a given DTE filtering by issuer, type and folio
            string dte = "";
            string selfLink = "";
            getDTE(collection.SelfLink, RutOwner, TpoDoc, Folio, out dte, out selfLink);

            string XMLDTE = "";
            DTE tmpDTE = TalsaTo.Tools.DTETools.ConvertToDTE(dte, out XMLDTE);

            return tmpDTE;
        }

        /// <summary>
        /// Finds the first record whose issuer RUT, TipoDTE and Folio match as strings. Both out
        /// values become "" when there is no match or when an exception is swallowed.
        /// </summary>
        private static void getDTE(string colSelfLink, string RutOwner, string TpoDoc, string Folio, out string dte, out string selfLink)
        {
            dte = null;
            try
            {
                // Parameters are bound as strings, and values stored through the JSON conversion
                // of XML are strings too, so the equality test compares text with text. Only the
                // first record the query yields is used.
                DocumentCollection query = client.CreateDocumentQuery(colSelfLink,
                        new SqlQuerySpec()
                        {
                            QueryText = "SELECT * FROM c where (c.DTE.Documento.Encabezado.Emisor.RUTEmisor = @RUTEmisor) AND (c.DTE.Documento.Encabezado.IdDoc.TipoDTE = @TipoDTE) AND (c.DTE.Documento.Encabezado.IdDoc.Folio = @Folio)",
                            Parameters = new SqlParameterCollection()
                            {
                            new SqlParameter ("@RUTEmisor", RutOwner),
                            new SqlParameter ("@TipoDTE", TpoDoc),
                            new SqlParameter ("@Folio", Folio),
                            }
                        }).AsEnumerable().FirstOrDefault();


                if (query != null)
                {
                    // Newtonsoft needs a single root element to turn JSON into XML. Wrapping the
                    // record in "TalsaTo" gives it one, and the next line takes back only what is
                    // inside that root.
                    XmlDocument doc = JsonConvert.DeserializeXmlNode(query.ToString(), "TalsaTo");
                    // The wrapper's InnerXml holds every top-level property of the record,
                    // including id and the DocumentDB system properties, not just the DTE element.
                    dte = doc.SelectNodes("TalsaTo")[0].InnerXml;
                    selfLink = query.SelfLink;
                    return;
                }


            }
            catch (Exception e)
            {
                
            }

            // Reached on no match or after a swallowed exception; the outputs are empty strings,
            // never null.
            selfLink = "";
            dte = "";
        }

        private static void getDTE(string colSelfLink, string Id, out string dte, out string selfLink)
        {
            dte = null;
            try
            {
                // The Id argument gets the "DTE-" prefix that setDTEIfNotExist puts on every id it
                // generates.
                DocumentCollection query = client.CreateDocumentQuery(colSelfLink,
                        new SqlQuerySpec()
                        {
                            QueryText = "select TalsaTo from TalsaTo where TalsaTo.id = @Id",
                            Parameters = new SqlParameterCollection()
                            {
                            new SqlParameter ("@Id", String.Format("DTE-{0}", Id)),
                            }
                        }).AsEnumerable().FirstOrDefault();


                if (query != null)
                {
                    // No root name is passed here. The projection "select TalsaTo" gives the JSON
                    // one top-level property, and that property becomes the root read on the next
                    // line.
                    XmlDocument doc = JsonConvert.DeserializeXmlNode(query.ToString());
                    // The root element here is the projected TalsaTo property, so InnerXml is the
                    // record's own content.
                    dte = doc.SelectNodes("TalsaTo")[0].InnerXml;
                    selfLink = query.SelfLink;
                    return;
                }


            }
            catch (Exception e)
            {

            }

            // As in the other overload, a missing record and a failed query look the same to the
            // caller.
            selfLink = "";
            dte = "";
        }

        /// <summary>
        /// Async core of GetDTE_string; it relies on client being set by its caller.
        /// </summary>
        private static async Task<string> getDTE_string(string databaseId, string collectionId, string RutOwner, string TpoDoc, string Folio)
        {
            Database database = await GetOrCreateDatabaseAsync(databaseId);
            DocumentCollection collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);
            string dte = "";
            string selfLink = "";
            getDTE(collection.SelfLink, RutOwner, TpoDoc, Folio, out dte, out selfLink);
            return dte;
        }

        /// <summary>
        /// Reports whether a RUT/type/folio match exists. It returns false both when there is none
        /// and when an error occurs, so the caller cannot tell the two apart.
        /// </summary>
        private static bool GetDocument_Exist(string RutOwner, string TpoDoc, string Folio)
        {

        
            try
            {
                lock (clientLock)
                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {
                    bool result = getDocuments_Exist(databaseId, collectionIdDTE, RutOwner, TpoDoc, Folio).Result;

                    return result;
                }
            }
            catch (DocumentClientException de)
            {
                Exception baseException = de.GetBaseException();
                Console.WriteLine("{0} error occurred: {1}, Message: {2}", de.StatusCode, de.Message, baseException.Message);
            }
            catch (Exception e)
            {
                Exception baseException = e.GetBaseException();
                Console.WriteLine("Error: {0}, Message: {1}", e.Message, baseException.Message);
            }
            return false;
        }

        /// <summary>
        /// Runs the same matching query as getDTE but keeps no content; it needs client set by the
        /// caller.
        /// </summary>
        private static async Task<bool> getDocuments_Exist(string databaseId, string collectionId, string RutOwner, string TpoDoc, string Folio)
        {
            Database database = await GetOrCreateDatabaseAsync(databaseId);
            DocumentCollection collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);

            try
            {
                DocumentCollection query = client.CreateDocumentQuery(collection.SelfLink,
                        new SqlQuerySpec()
                        {
                            QueryText = "SELECT * FROM c where (c.DTE.Documento.Encabezado.Emisor.RUTEmisor = @RUTEmisor) AND (c.DTE.Documento.Encabezado.IdDoc.TipoDTE = @TipoDTE) AND (c.DTE.Documento.Encabezado.IdDoc.Folio = @Folio)",
                            Parameters = new SqlParameterCollection()
                            {
                            new SqlParameter ("@RUTEmisor", RutOwner),
                            new SqlParameter ("@TipoDTE", TpoDoc),
                            new SqlParameter ("@Folio", Folio),
                            }
                        }).AsEnumerable().FirstOrDefault();

                // Only the presence of a first result matters; its content is discarded.
                if (query == null) return false;
                return true;
            }
            catch (Exception e)
            {
                return false;
            }

        }

        /// <summary>
        /// Resolves the collection and stores the DTE without replacement: it returns the existing
        /// id when a match is found, and otherwise the id of a newly created record.
        /// </summary>
        private static async Task<string> setCollectionDTEIfNotExist(string databaseId, string collectionId, DTE dte) 
        {
            Database database = await GetOrCreateDatabaseAsync(databaseId);
            DocumentCollection collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);

            return await setDTEIfNotExist(collection.SelfLink, dte, false);
        }

        /// <summary>
        /// Central write path. With no match, a new "DTE-" plus GUID id is used. With a match and
        /// Update false, the existing id is returned and nothing is written. With Update true, the
        /// record is serialized and replaced under the matched id. "False" is returned as text when
        /// a replace throws.
        /// </summary>
        private static async Task<string> setDTEIfNotExist(string colSelfLink, DTE dte, bool Update = false)
        {
            // The default id is used only when the lookup below finds no match or fails.
            string id = "DTE-" + Guid.NewGuid().ToString();
            
            try  
            {
                DocumentCollection query = client.CreateDocumentQuery(colSelfLink,
                        new SqlQuerySpec()
                        {
                            QueryText = "SELECT * FROM c where (c.DTE.Documento.Encabezado.Emisor.RUTEmisor = @RUTEmisor) AND (c.DTE.Documento.Encabezado.IdDoc.TipoDTE = @TipoDTE) AND (c.DTE.Documento.Encabezado.IdDoc.Folio = @Folio)",
                            Parameters = new SqlParameterCollection()
                            {
                            new SqlParameter ("@RUTEmisor", dte.Documento.Encabezado.Emisor.RUTEmisor.ToString()),
                            new SqlParameter ("@TipoDTE", Convert.ToInt32(dte.Documento.Encabezado.IdDoc.TipoDTE).ToString()),
                            new SqlParameter ("@Folio", dte.Documento.Encabezado.IdDoc.Folio.ToString()),
                            }
                        }).AsEnumerable().FirstOrDefault();

                // A matched record's id takes priority, so replacing a record keeps the same
                // document id.
                if (query != null)
                {
                    id = query.Id;
                    // Without Update, an existing record is left untouched and its id is returned.
                    if (!Update) return id;
                }
            }
            catch (Exception e)
            {

            }

            //de la instancia de la entidad DTE, hacemos el cambio de xml a json haciendo directamente
            //el proceso de serializacion directa a formato json

            //seriallizamos el objeto para convertirlo en un XmlNode
            var mySerializer = new XmlSerializer(typeof(DTE));
            // The DTE is first serialized to XML text, because the JSON conversion below works
            // from an XmlNode.
            var dte_SerializerString = new StringWriter();
            mySerializer.Serialize(dte_SerializerString, dte);

            // now get xmlnode from serialized values
            var doc = new XmlDocument();
            doc.LoadXml(dte_SerializerString.ToString());
            // The root element becomes the single top-level JSON property, which is the path the
            // queries read as c.DTE.
            XmlNode dte_Node = doc.DocumentElement;

            //Convertimos el objeto XmlNode en un json
            Document dataDTE250 = null;
            // Formatting.None writes compact JSON, which is then parsed back so the id property
            // can be added.
            string dteJSON_String = JsonConvert.SerializeObject(dte_Node, Newtonsoft.Json.Formatting.None, 
                                        new JsonSerializerSettings
                                        {
                                            NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                                        });

            JObject dte_JSON = JObject.Parse(dteJSON_String);

            // At this point the root element is the object's only property, so adding "id" does
            // not collide; DocumentDB uses it as the document id.
            dte_JSON.Add("id", id);



            //si el parametro Update es falso, se crea el documento; si no, se reemplaza
            if (!Update)
            {
                if (dte_JSON != null)
                {
                    // Automatic id generation is left on, but because id is already set, the
                    // record is stored under that id.
                    dataDTE250 = await client.CreateDocumentAsync(colSelfLink, dte_JSON, null, false);

                    return id;
                }
                else
                {
                    // bool.ToString gives "False", the same failure text used after a failed
                    // replace.
                    return false.ToString();
                }
            }
            else 
            {
                try
                {
                    // The link passed here is used as the document link; setDTE_Estado supplies
                    // the matched document's self link.
                    dataDTE250 = await client.ReplaceDocumentAsync(colSelfLink, dte_JSON, null);
 
                }
                catch (Exception e)
                {
                    // On failure the caller gets the text "False" instead of an id, and the
                    // exception is discarded.
                    return false.ToString();
                }

                // On success the returned id is the matched id, since the lookup above replaced
                // the generated one.
                return id;
            }
        }

        /// <summary>
        /// Lists the collections under dbLink, keeps the one whose id matches, and creates it when
        /// none exists. clientLock only serializes callers inside this process.
        /// </summary>
        private static async Task<DocumentCollection> GetOrCreateCollectionAsync(string dbLink, string id)
        {
            DocumentCollection collection = client.CreateDocumentCollectionQuery(dbLink)
                .Where(c => c.Id == id)
                .ToArray()
                .FirstOrDefault();

            if (collection == null)
            {
                collection = await client.CreateDocumentCollectionAsync(dbLink, new DocumentCollection { Id = id });
            }

            return collection;
        }

        /// <summary>
        /// Any exception is swallowed and null is returned. Callers then read database.SelfLink, so
        /// the failure shows up as a NullReferenceException in the entry point's general handler.
        /// </summary>
        private static async Task<Database> GetOrCreateDatabaseAsync(string id)
        {
            Database database = null;
            try
            {
                database = client.CreateDatabaseQuery()
                    .Where(db => db.Id == id)
                    .ToArray()
                    .FirstOrDefault();
                if (database == null)
                {
                    database = await client.CreateDatabaseAsync(new Microsoft.Azure.Documents.Database { Id = id });
                }
            }
            catch (Exception e)
            {
                
            }

            return database;
        }

    }

}
