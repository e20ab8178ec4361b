// STAND-IN, not the project's own code: a small SOAP 1.1 service (namespace http://tempuri.org/)
// that answers the calls of the proxy TalsaTo.Tools.Brinelin.ws.SQL.SQL, whose real service cannot
// be had. It runs the SQL it receives on a PostgreSQL server (the catalog named by _Catalogo is the
// database) and answers what the proxy reads: Data_SQL_NonQuery -> rows affected (int),
// Data_SQL_Query / Data_SQL_Async_Query -> DataSet, Data_SQL_NonQueryBinario -> rows affected as a
// string (Parametros[i] is bound to arrByte[i]). A failing statement is answered with a SOAP fault.
// Usage: mono SqlService.exe [listen prefix] [Npgsql connection string]; defaults in SqlService.exe.config.
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using Npgsql;

namespace Stubs.SqlService
{
    /// <summary>
    /// Main listens forever and hands each request to a thread-pool worker, so calls run at the
    /// same time and share only the connection string that is set before the loop starts. Handle
    /// reads the SOAP body's first child element as the call and lets Answer write the response
    /// element into an envelope built in memory. Any exception, such as bad XML, an unknown
    /// operation or a database error, is written instead as a SOAP fault with status 500. The whole
    /// body is built before sending, so Content-Length is set exactly.
    /// </summary>
    static class Program
    {
        const string Tns = "http://tempuri.org/";
        const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        static string connectionString;

        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Prefix"];
            connectionString = args.Length > 1 ? args[1] : ConfigurationManager.AppSettings["ConnectionString"];
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("SQL stand-in listening on " + prefix);
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        static void Handle(HttpListenerContext context)
        {
            byte[] body;
            try
            {
                var request = new XmlDocument();
                request.Load(context.Request.InputStream);
                var ns = new XmlNamespaceManager(request.NameTable);
                ns.AddNamespace("soap", SoapNs);
                var call = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", ns);
                body = Envelope(w => Answer(call, w));
                context.Response.StatusCode = 200;
            }
            catch (Exception ex)
            {
                body = Envelope(w =>
                {
                    w.WriteStartElement("soap", "Fault", SoapNs);
                    w.WriteElementString("faultcode", "soap:Server");
                    w.WriteElementString("faultstring", "Server was unable to process request. ---> " + ex.Message);
                    w.WriteElementString("detail", "");
                    w.WriteEndElement();
                });
                context.Response.StatusCode = 500;
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        static void Answer(XmlElement call, XmlWriter w)
        {
            string operation = call == null ? null : call.LocalName;
            string sql = Text(call, "_SQLQuery");
            var builder = new NpgsqlConnectionStringBuilder(connectionString);
            string catalog = Text(call, "_Catalogo");
            if (!string.IsNullOrEmpty(catalog)) builder.Database = catalog;
            using (var connection = new NpgsqlConnection(builder.ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                object result;
                switch (operation)
                {
                    case "Data_SQL_NonQuery":
                        connection.Open();
                        result = command.ExecuteNonQuery();
                        break;
                    case "Data_SQL_Query":
                    case "Data_SQL_Async_Query":
                        var dataSet = new DataSet();
                        new NpgsqlDataAdapter(command).Fill(dataSet);
                        result = dataSet;
                        break;
                    case "Data_SQL_NonQueryBinario":
                        var names = call["Parametros", Tns];
                        var values = call["arrByte", Tns];
                        for (int i = 0; names != null && i < names.ChildNodes.Count; i++)
                            command.Parameters.AddWithValue(names.ChildNodes[i].InnerText,
                                Convert.FromBase64String(values.ChildNodes[i].InnerText));
                        connection.Open();
                        result = command.ExecuteNonQuery().ToString();
                        break;
                    default:
                        throw new InvalidOperationException("Unknown operation " + operation);
                }
                w.WriteStartElement(operation + "Response", Tns);
                w.WriteStartElement(operation + "Result", Tns);
                var resultSet = result as DataSet;
                if (resultSet != null)
                {
                    resultSet.WriteXmlSchema(w);
                    resultSet.WriteXml(w, XmlWriteMode.DiffGram);
                }
                else
                    w.WriteString(Convert.ToString(result));
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        static string Text(XmlElement call, string name)
        {
            var element = call == null ? null : call[name, Tns];
            return element == null ? null : element.InnerText;
        }

        static byte[] Envelope(Action<XmlWriter> writeBody)
        {
            var stream = new MemoryStream();
            using (var w = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartDocument();
                w.WriteStartElement("soap", "Envelope", SoapNs);
                w.WriteStartElement("soap", "Body", SoapNs);
                writeBody(w);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return stream.ToArray();
        }
    }
}
