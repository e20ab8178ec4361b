/*
 * Tests of the document controllers against a shared store. Each test uses a fresh random RUT, so
 * documents left by earlier runs or by other tests do not match its lookups. Data is written
 * either through EnvioDTEController.SetDocumentDB or, for DTEController, through its private
 * writer reached by reflection. It is then read back by key, by id, through the type-ordered
 * ledger, after a status change, or by a parameterised SQL query. The static constructor must run
 * before any test reads tests/App.config.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.Azure.Documents;
using Microsoft.Azure.Documents.Client;
using TalsaTo.DocumentDB;
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.DTE;
using TalsaTo.Tools;
using Xunit;

// The TalsaTo.DocumentDB controllers against the Cosmos DB stand-in stubs/CosmosDB (started by .ci/services/cosmos.sh
// on 127.0.0.1:8081, the address tests/App.config gives each controller).
public class DocumentDBTests
{
    /// <summary>
    /// One generator seeded once, so two instances created on the same clock tick cannot give the
    /// same RUTs and folios.
    /// </summary>
    static readonly Random Rnd = new Random();

    // Under Mono, System.Web's HttpRuntime (started by the SOAP clients other tests use) replaces
    // ConfigurationManager's config system with its web one, after which this AppDomain's
    // appSettings and WCF client endpoints (tests/App.config) read as empty (mono/mono#20205). Run
    // that start once here, then put a client config system back; HttpRuntime does not replace it
    // again. xunit runs the classes in any order, so each class that reads tests/App.config calls this.
    static DocumentDBTests() { UsarAppConfig(); }

    internal static void UsarAppConfig()
    {
        // The assembly-qualified name loads System.Web. RunClassConstructor runs a static
        // constructor only the first time, so later calls from other classes change nothing more.
        RuntimeHelpers.RunClassConstructor(Type.GetType("System.Web.HttpRuntime, System.Web, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a").TypeHandle);
        FieldInfo system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
        // The swap happens only when the endpoint key reads as missing. If this runtime's
        // ConfigurationManager has no such private field, nothing is changed.
        if (system != null && ConfigurationManager.AppSettings["DTEController.EndpointUrl"] == null)
            system.SetValue(null, Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true));
    }

    /// <summary>
    /// For example, draws of 12345678 and 4 give "12345678-4". The upper bounds are exclusive, so
    /// the part after the hyphen is a digit from 0 to 9.
    /// </summary>
    static string NewRut() { return Rnd.Next(10000000, 99999999) + "-" + Rnd.Next(0, 10); }

    static DTE NewDTE(string rut, string tipo, string folio)
    {
        string warn;
        // The totals are net 100 plus VAT 19, which gives the 119 the ledger test checks. The ID
        // attribute takes the form T{tipo}F{folio}.
        DTE dte = DTETools.ConvertToDTE("<DTE version=\"1.0\" xmlns=\"http://www.sii.cl/SiiDte\"><Documento ID=\"T" + tipo + "F" + folio + "\"><Encabezado>" +
            "<IdDoc><TipoDTE>" + tipo + "</TipoDTE><Folio>" + folio + "</Folio><FchEmis>2026-12-01</FchEmis></IdDoc>" +
            "<Emisor><RUTEmisor>" + rut + "</RUTEmisor><RznSoc>Emisor SpA</RznSoc></Emisor><Receptor><RUTRecep>77222222-2</RUTRecep></Receptor>" +
            "<Totales><MntNeto>100</MntNeto><TasaIVA>19</TasaIVA><IVA>19</IVA><MntTotal>119</MntTotal></Totales></Encabezado></Documento></DTE>", out warn);
        Assert.True(dte != null, warn);
        // Each new document starts as "Nuevo", the value that the status tests later see replaced.
        dte.Documento.NoSII = new lanmeVex.Models.NoSII.DOCUMENTONoSII { TalsaTo = new lanmeVex.Models.NoSII.DOCUMENTONoSIITalsaTo { Estado = "Nuevo", Visto = "False" } };
        return dte;
    }

    static DocumentDB NewDocumentDB(string rut, string tipo, string folio, DateTime creado)
    {
        return new DocumentDB { DTE = NewDTE(rut, tipo, folio), Estado = "Nuevo", Visto = "False", FechaCreacion = creado };
    }

    // DTEController has no public writer: its own setCollectionDTEIfNotExist stores the DTE, through
    // the static client its public methods otherwise open.
    static string StoreWithDTEController(DTE dte)
    {
        Type t = typeof(DTEController);
        // The private static client is replaced with one built from the App.config endpoint and
        // key before the call. Reading .Result blocks until the store finishes and wraps any
        // failure in an AggregateException.
        t.GetField("client", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new DocumentClient(
            new Uri(ConfigurationManager.AppSettings["DTEController.EndpointUrl"]), ConfigurationManager.AppSettings["DTEController.AuthorizationKey"]));
        return ((Task<string>)t.GetMethod("setCollectionDTEIfNotExist", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, new object[] { "talsato", "dte", dte })).Result;
    }

    [Fact]
    public void SetDocumentDB_is_found_by_GetEnvioDTE_GetDocumentDB_and_the_ledger_in_type_order()
    {
        var ctl = new EnvioDTEController();
        string rut = NewRut(), folio = Rnd.Next(1, 999999).ToString();
        var creado = new DateTime(2026, 12, 10, 12, 0, 0);

        string id = ctl.SetDocumentDB(NewDocumentDB(rut, "61", folio, creado), "abc").Result;
        // The id is "R", the RUT without its hyphen, the type and folio, then "_" and the suffix.
        // For example, "12345678-4", folio "77" and suffix "abc" give "R123456784T61F77_abc".
        Assert.Equal("R" + rut.Replace("-", "") + "T61F" + folio + "_abc", id);
        // Type 33 is stored after type 61 and one hour later. Only a non-empty id is required
        // here.
        Assert.NotEqual("", ctl.SetDocumentDB(NewDocumentDB(rut, "33", folio, creado.AddHours(1)), "abc").Result);

        Assert.Equal(folio, ctl.GetEnvioDTE(rut, "61", folio).Documento.Encabezado.IdDoc.Folio.ToString());
        DocumentDB stored = ctl.GetDocumentDB(id);
        Assert.Equal(creado, stored.FechaCreacion);
        Assert.Equal(folio, stored.DTE.Documento.Encabezado.IdDoc.Folio.ToString());

        var libro = ctl.GetIEVEnvioLibro(rut, creado.AddDays(-1).ToEpoch(), creado.AddDays(1).ToEpoch());
        // The type-61 document was stored first, yet type 33 comes first in the ledger, so the
        // ledger is ordered by type and not by insertion. Detalle[0] is therefore the type-33
        // document.
        Assert.Equal(new[] { "33", "61" }, libro.Detalle.Select(d => d.TpoDoc).ToArray());
        Assert.Equal("119", libro.Detalle[0].MntTotal);
    }

    [Fact]
    public void SetDocumentDB_again_with_the_same_document_returns_the_stored_id()
    {
        var ctl = new EnvioDTEController();
        string rut = NewRut(), folio = Rnd.Next(1, 999999).ToString();
        string id = ctl.SetDocumentDB(NewDocumentDB(rut, "33", folio, DateTime.UtcNow), "x1").Result;
        // The same RUT, type and folio under a different suffix give back the first id, the one
        // ending in "_x1", and not a new document.
        Assert.Equal(id, ctl.SetDocumentDB(NewDocumentDB(rut, "33", folio, DateTime.UtcNow), "x2").Result);
    }

    [Fact]
    public void SetEnvioDTE_Status_saves_the_status()
    {
        var ctl = new EnvioDTEController();
        string rut = NewRut(), folio = Rnd.Next(1, 999999).ToString();
        string id = ctl.SetDocumentDB(NewDocumentDB(rut, "33", folio, new DateTime(2026, 12, 10)), "st").Result;

        ctl.SetEnvioDTE_Status(rut, "33", folio, EnvioDTEController.Estado.Aceptado);

        Assert.Equal("Aceptado", ctl.GetEnvioDTE(rut, "33", folio).Documento.NoSII.TalsaTo.Estado);
        // Changing the status must leave the stored creation date as it was.
        Assert.Equal(new DateTime(2026, 12, 10), ctl.GetDocumentDB(id).FechaCreacion);
    }

    [Fact]
    public void A_stored_DTE_is_found_by_GetDTE_and_its_status_changed_by_SetDTE_Status()
    {
        string rut = NewRut(), folio = Rnd.Next(1, 999999).ToString();
        string id = StoreWithDTEController(NewDTE(rut, "33", folio));

        Assert.Equal(folio, DTEController.GetDTE(rut, "33", folio).Documento.Encabezado.IdDoc.Folio.ToString());
        // The id returned by the store carries a "DTE-" prefix, which GetDTE by id does not take.
        Assert.Equal(folio, DTEController.GetDTE(id.Substring("DTE-".Length)).Documento.Encabezado.IdDoc.Folio.ToString());

        DTEController.SetDTE_Status(rut, "33", folio, DTEController.Estado.Rechazado);

        Assert.Equal("Rechazado", DTEController.GetDTE(rut, "33", folio).Documento.NoSII.TalsaTo.Estado);
        // Both lookups must see the new status, the one by RUT, type and folio and the one by id.
        Assert.Equal("Rechazado", DTEController.GetDTE(id.Substring("DTE-".Length)).Documento.NoSII.TalsaTo.Estado);
    }

    [Fact]
    public void GetQuery2_returns_the_documents_its_SQL_selects()
    {
        string rut = NewRut(), folio = Rnd.Next(1, 999999).ToString();
        StoreWithDTEController(NewDTE(rut, "33", folio));
        // The same type and folio under another RUT is stored, so the query must filter on the
        // emitter.
        StoreWithDTEController(NewDTE(NewRut(), "33", folio));

        Documento[] docs = new DocumentDBController().GetQuery2(
            "SELECT VALUE c.DTE.Documento FROM c WHERE c.DTE.Documento.Encabezado.Emisor.RUTEmisor = @RUTEmisor",
            new SqlParameterCollection { new SqlParameter("@RUTEmisor", rut) });

        // Single throws if the query returns anything other than exactly one document.
        Assert.Equal(folio, docs.Single().Encabezado.IdDoc.Folio.ToString());
    }

    [Fact]
    public void A_lookup_that_finds_nothing()
    {
        string rut = NewRut();
        var ctl = new EnvioDTEController();
        // Wait makes the write finish before the lookups. Folio 5 exists, so the lookups for folio
        // 6 hit a known emitter with a missing folio.
        ctl.SetDocumentDB(NewDocumentDB(rut, "33", "5", new DateTime(2026, 12, 10)), "n").Wait();

        Assert.Null(ctl.GetEnvioDTE(rut, "33", "6"));
        Assert.Null(DTEController.GetDTE(rut, "33", "6"));
        // The ledger for a later window must give an empty Detalle and not null, because
        // Assert.Empty throws on null.
        Assert.Empty(ctl.GetIEVEnvioLibro(rut, new DateTime(2026, 12, 11).ToEpoch(), new DateTime(2026, 12, 12).ToEpoch()).Detalle);
    }
}
