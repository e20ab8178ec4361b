/*
 * Runs SQL queries against the "dte" collection of the "talsato" Cosmos DB database and returns
 * the results either as typed Documento arrays or as XML strings built from each document's JSON.
 * Each public query method takes a lock, puts a new DocumentClient into the shared static field,
 * and blocks on an async helper that finds or creates the database and collection and then queries
 * through that same static client. The helpers read the static client directly, so they only work
 * while a public method's using block keeps it open. Errors are written to the console and the
 * public methods then return null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Microsoft.Azure.Documents;
using Microsoft.Azure.Documents.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalsaTo.DocumentDB
{
    /// <summary>
    /// Instances hold no query state of their own; every query goes through the static client, so
    /// all instances share it and its lock.
    /// </summary>
    public class DocumentDBController
    {
        #region Attributes

        // The Azure Cosmos DB endpoint.
        private static readonly string endpointUrl = System.Configuration.ConfigurationManager.AppSettings["DocumentDBController.EndpointUrl"] ?? "https://cosmos-account.example:443/";

        // The primary key for the Azure DocumentDB account.
        private static readonly string authorizationKey = System.Configuration.ConfigurationManager.AppSettings["DocumentDBController.AuthorizationKey"] ?? "<AUTHORIZATION_KEY>";

        // The name of the database and collection
        private static readonly string databaseId = "talsato";
        private static readonly string collectionIdDTE = "dte";
        /// <summary>
        /// Replaced and then disposed on each public call, so it is only valid inside one of the
        /// locked using blocks below.
        /// </summary>
        private static DocumentClient client;
        /// <summary>
        /// Serializes the public methods so one call cannot replace or dispose the client while
        /// another call is still querying with it.
        /// </summary>
        private static readonly object clientLock = new object();
        public SqlParameterCollection sqlPC = null;


        #endregion

        #region Constructor

        /// <summary>
        /// Nothing to set up, since the connection settings and the client are static.
        /// </summary>
        public DocumentDBController()
        {
        }



        #endregion

        #region Methods

        /// <summary>
        /// Returns every match mapped to Documento, an empty array when nothing matches, or null
        /// after logging an exception.
        /// </summary>
        public TalsaTo.SII.Model.DTE.Documento[] GetQuery(SqlQuerySpec sqlQuery)
        {
            try
            {
                // The lock is taken before the client is created and held until it is disposed, so
                // the static field always refers to this call's client while the query runs.
                lock (clientLock)
                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {
                    // Result blocks until the whole async chain ends, which keeps the client from
                    // being disposed mid-query; errors from the task arrive wrapped in
                    // AggregateException, so they reach the general catch, where GetBaseException
                    // exposes the inner error.
                    TalsaTo.SII.Model.DTE.Documento[] results = DocumentDBQuery(databaseId, collectionIdDTE, sqlQuery).Result;
                    return results;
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
            finally
            {
                // Printed on every path, including a successful return.
                Console.WriteLine("End of demo, press any key to exit.");
            }
            // Reached only after one of the catches has logged an error.
            return null;
        }

        /// <summary>
        /// Same flow as GetQuery, but builds the query from raw text and a parameter collection.
        /// </summary>
        public TalsaTo.SII.Model.DTE.Documento[] GetQuery2(string sqlQueryText, SqlParameterCollection parameterCollection)
        {
            try
            {
                // Built inside the try, so a failure here is logged and ends in null like any
                // query error.
                SqlQuerySpec sqlQueryDocument = new SqlQuerySpec(sqlQueryText, parameterCollection);
                lock (clientLock)
                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {
                    TalsaTo.SII.Model.DTE.Documento[] results = DocumentDBQuery(databaseId, collectionIdDTE, sqlQueryDocument).Result;
                    return results;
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
            finally
            {
                Console.WriteLine("End of demo, press any key to exit.");
            }
            return null;
        }

        /// <summary>
        /// Returns one XML string per matching document; null when nothing matches, when any
        /// document fails to convert, or after a logged exception.
        /// </summary>
        public List<string> GetQuery_List(SqlQuerySpec sqlQuery)
        {
            try
            {
                lock (clientLock)
                using (client = new DocumentClient(new Uri(endpointUrl), authorizationKey))
                {
                    return DocumentDBQuery_List(databaseId, collectionIdDTE, sqlQuery).Result;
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
            finally
            {
                Console.WriteLine("End of demo, press any key to exit.");
            }
            return null;
        }

        /// <summary>
        /// Deserializes an XML string into a DTE, expecting a root element named DTE in the SII
        /// namespace; any deserialization error gives null.
        /// </summary>
        private TalsaTo.SII.Model.DTE.DTE ConvertToDocumentoNew(string xml)
        {
            XmlRootAttribute xRoot = new XmlRootAttribute();
            xRoot.ElementName = "DTE";
            xRoot.Namespace = "http://www.sii.cl/SiiDte";
            xRoot.IsNullable = true;

            System.Xml.Serialization.XmlSerializer reader = new System.Xml.Serialization.XmlSerializer(typeof(TalsaTo.SII.Model.DTE.DTE), xRoot);

            var settings = new System.Xml.XmlReaderSettings();
            // Fragment conformance lets the reader accept text that is not a complete XML
            // document, such as input with no XML declaration.
            settings.ConformanceLevel = System.Xml.ConformanceLevel.Fragment;

            using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(new StringReader(xml), settings))
            {
                try
                {
                    TalsaTo.SII.Model.DTE.DTE dTE = (TalsaTo.SII.Model.DTE.DTE)reader.Deserialize(xmlReader);
                    if (dTE != null)
                        return dTE;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            // Reached when Deserialize returns null without throwing.
            return null;
        }

        /// <summary>
        /// Makes sure the database and collection exist before querying, so a first run against an
        /// empty account creates both.
        /// </summary>
        private static async Task<TalsaTo.SII.Model.DTE.Documento[]> DocumentDBQuery(string databaseId, string collectionId, SqlQuerySpec sqlQuery)
        {
            Database database = await GetOrCreateDatabaseAsync(databaseId);
            DocumentCollection collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);

            // The query itself runs synchronously once the collection link is known.
            return documentDBQuery(collection.SelfLink, sqlQuery);
        }

        private static async Task<List<string>> DocumentDBQuery_List(string databaseId, string collectionId, SqlQuerySpec sqlQuery)
        {
            Database database = await GetOrCreateDatabaseAsync(databaseId);
            DocumentCollection collection = await GetOrCreateCollectionAsync(database.SelfLink, collectionId);

            // ToArray enumerates the whole result set before any conversion starts.
            Document[] documents = client.CreateDocumentQuery<Document>(
                                                        collection.SelfLink,
                                                        sqlQuery)
                                        .AsEnumerable()
                                        .ToArray();

            // No matches gives null rather than an empty list, so callers must check for null.
            if (documents.Count() == 0)
            {
                return null;
            }
            List<string> sDocumentos = new List<string>();

            try
            {
                for (int i = 0; i < documents.Count(); i++)
                {
                    // The parsed object is not used further, but a parse failure still throws into
                    // the catch, so one bad document makes the whole call return null.
                    var json = JObject.Parse(documents[i].ToString());
                    // Wraps the JSON in a root element, for example {"a":1} becomes
                    // <root><a>1</a></root>.
                    var doc = JsonConvert.DeserializeXmlNode(documents[i].ToString(), "root");
                    // InnerXml drops the wrapper, so the example above yields "<a>1</a>".
                    sDocumentos.Add(doc.SelectNodes("root")[0].InnerXml);
                }
            }
            catch (Exception)
            {
                return null;
            }

            return sDocumentos;
        }

        /// <summary>
        /// Finds documents by issuer, document type and folio, and converts each to XML the same
        /// way DocumentDBQuery_List does, with the same null results.
        /// </summary>
        private static List<string> getListDTE(string colSelfLink,
                                    string RutOwner, string TpoDoc, string Folio)
        {

            var docSQL = new SqlQuerySpec();
            docSQL.QueryText = "SELECT * " +
                                        "FROM c " +
                                        "where  " +
                                        "(c.DTE.Documento.Encabezado.Emisor.RUTEmisor = @RUTEmisor) and " +
                                        "(c.DTE.Documento.Encabezado.IdDoc.TipoDTE = @TpoDoc) and " +
                                        "(c.DTE.Documento.Encabezado.IdDoc.Folio = @Folio)";
                                     
            // The three values are passed as parameters, so they are never spliced into the query
            // text.
            docSQL.Parameters = new SqlParameterCollection();
            docSQL.Parameters.Add(new SqlParameter("@RUTEmisor", RutOwner));
            docSQL.Parameters.Add(new SqlParameter("@TpoDoc", TpoDoc));
            docSQL.Parameters.Add(new SqlParameter("@Folio", Folio));

            Document[] documentos = client.CreateDocumentQuery<Document>(
                                                        colSelfLink,
                                                        docSQL)
                                        .AsEnumerable()
                                        .ToArray();

            if (documentos.Count() == 0)
            {
                return null;
            }
            List<string> sDocumentos = new List<string>();

            try
            {
                for (int i = 0; i < documentos.Count(); i++)
                {
                    var json = JObject.Parse(documentos[i].ToString());
                    var doc = JsonConvert.DeserializeXmlNode(documentos[i].ToString(), "root");
                    sDocumentos.Add(doc.SelectNodes("root")[0].InnerXml);
                }
            }
            catch (Exception)
            {
                return null;
            }

            return sDocumentos;
        }
        /// <summary>
        /// Maps each result straight to Documento; returns an empty array when nothing matches.
        /// </summary>
        private static TalsaTo.SII.Model.DTE.Documento[] documentDBQuery(string colSelfLink,
                                    SqlQuerySpec sqlQuery)
        {

            IQueryable<TalsaTo.SII.Model.DTE.Documento> query = client.CreateDocumentQuery<TalsaTo.SII.Model.DTE.Documento>
                                                                        (colSelfLink,
                                                                        sqlQuery);
            TalsaTo.SII.Model.DTE.Documento[] docs = query.AsEnumerable().ToArray();

            return docs;
        }

        /// <summary>
        /// Looks up the collection by id under the given database link and creates it with only its
        /// id set if it is absent.
        /// </summary>
        private static async Task<DocumentCollection> GetOrCreateCollectionAsync(string dbLink, string id)
        {
            // ToArray runs the filtered query on the service; FirstOrDefault then gives null when
            // no collection has this id.
            var collection = client.CreateDocumentCollectionQuery(dbLink)
                                .Where(c => c.Id == id)
                                .ToArray()
                                .FirstOrDefault();

            if (collection == null)
            {
                collection =  await client.CreateDocumentCollectionAsync(
                                                            dbLink,
                                                            new DocumentCollection { Id = id });
            }

            return collection;
        }

        /// <summary>
        /// Looks up the database by id and creates it when absent, so later calls find the existing
        /// one.
        /// </summary>
        private static async Task<Database> GetOrCreateDatabaseAsync(string id)
        {
            var database = client.CreateDatabaseQuery()
                                .Where(db => db.Id == id)
                                .ToArray()
                                .FirstOrDefault();
            if (database == null)
            {
                // The awaited response converts to the Database resource it carries.
                database = await client.CreateDatabaseAsync(new Database { Id = id });
            }

            return database;
        }
        #endregion

    }
}
