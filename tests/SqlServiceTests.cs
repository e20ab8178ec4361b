/*
 * Exercises the SOAP client of the SQL web service. Each test creates its own table with NewTable
 * through Data_SQL_NonQuery. It then writes and reads back through Data_SQL_Query, the binary
 * variant or the event-based async query. One test checks that a failing statement comes back as a
 * SoapException.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using TalsaTo.Tools.Brinelin.ws.SQL;
using Xunit;

// The SQL web-service client (TalsaTo.Tools' Brinelin/ws/SQL) against the stand-in stubs/SqlService
// (started by .ci/services/sql.sh on the URL of the TalsaTo_Tools_Brinelin_ws_SQL_SQL setting).
public class SqlServiceTests
{
    const string Catalogo = "talsato";

    static string NewTable(SQL sql, string columns)
    {
        // t followed by 32 hex digits from the Guid gives a name that starts with a letter and is
        // new for each test.
        string table = "t" + Guid.NewGuid().ToString("N");
        sql.Data_SQL_NonQuery("CREATE TABLE " + table + " (" + columns + ")", Catalogo);
        return table;
    }

    [Fact]
    public void A_row_written_with_NonQuery_is_read_back_with_Query()
    {
        var sql = new SQL();
        string table = NewTable(sql, "Folio int, RutEmisor varchar(12)");
        // NonQuery returns the number of affected rows, one for a single INSERT.
        Assert.Equal(1, sql.Data_SQL_NonQuery("INSERT INTO " + table + " VALUES (33, '76111111-1')", Catalogo));
        DataTable rows = sql.Data_SQL_Query("SELECT Folio, RutEmisor FROM " + table, Catalogo).Tables[0];
        Assert.Equal(1, rows.Rows.Count);
        Assert.Equal(33, rows.Rows[0]["Folio"]);
        Assert.Equal("76111111-1", rows.Rows[0]["RutEmisor"]);
    }

    [Fact]
    public void NonQueryBinario_stores_the_bytes_given_for_its_parameters()
    {
        var sql = new SQL();
        string table = NewTable(sql, "Nombre varchar(20), Archivo bytea");
        byte[] xml = { 0x3C, 0x44, 0x54, 0x45, 0x00, 0xFF, 0x3E };
        // Takes parallel arrays of parameter names and byte values and returns its count as a
        // string.
        Assert.Equal("1", sql.Data_SQL_NonQueryBinario("INSERT INTO " + table + " VALUES ('caf.xml', @Archivo)",
            Catalogo, new[] { "@Archivo" }, new[] { xml }));
        DataTable rows = sql.Data_SQL_Query("SELECT Archivo FROM " + table + " WHERE Nombre = 'caf.xml'", Catalogo).Tables[0];
        // The bytes read back must match the ones written, byte for byte.
        Assert.Equal(xml, (byte[])rows.Rows[0]["Archivo"]);
    }

    [Fact]
    public void A_bad_statement_is_reported_to_the_caller()
    {
        // The server's error reaches the client as a SoapException whose message names the table.
        var e = Assert.Throws<SoapException>(() => new SQL().Data_SQL_NonQuery("INSERT INTO no_such_table VALUES (1)", Catalogo));
        Assert.Contains("no_such_table", e.Message);
    }

    [Fact]
    public async Task Async_Query_raises_its_completed_event_with_the_DataSet()
    {
        var sql = new SQL();
        // Bridges the completed event to an awaitable task; the handler is attached before the
        // call, so the event cannot be missed.
        var done = new TaskCompletionSource<Data_SQL_Async_QueryCompletedEventArgs>();
        sql.Data_SQL_Async_QueryCompleted += (s, e) => done.SetResult(e);
        sql.Data_SQL_Async_QueryAsync("SELECT 42 AS Total", Catalogo);
        var args = await done.Task;
        Assert.Equal(42, args.Result.Tables[0].Rows[0]["Total"]);
    }
}
