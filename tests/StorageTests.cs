using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using TalsaTo;
using StorageAccountWrapper;
using TalsaTo.Model;
using Xunit;
using Wrapper = StorageAccountWrapper.StorageAccountWrapper;

namespace Tests
{
    /// <summary>
    /// StorageAccountWrapper against Azurite (started by .ci/services/azurite.sh), connected the way its
    /// callers connect: from StaticConfig after the start-up call. Names are unique per run.
    /// </summary>
    public class StorageTests
    {
        static Wrapper Open(string blobContainer = null, string queue = null, string table = null)
        {
            StaticConfig.UseStorageSetting("UseDevelopmentStorage=true");
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
            return new Wrapper(connString, connString2, blobContainer, queue, table);
        }

        // UploadTable and UploadQueue are async void: the callers' rows and messages appear a moment later.
        static async Task<T> Poll<T>(Func<Task<T>> read) where T : class
        {
            for (int i = 0; i < 50; i++) { var r = await read(); if (r != null) return r; await Task.Delay(100); }
            return null;
        }

        static readonly Random random = new Random();
        static string NewRut() { lock (random) return random.Next(10000000, 99999999) + "-" + random.Next(0, 9); }

        [Fact]
        public async Task UploadedBlobReadsBackAsTextAndBytes()
        {
            // A CAF (over 127 bytes: 2-byte length inside the BinaryFormatter wrapping) and a short design text (1 byte).
            string rut = NewRut(), xml = "<AUTORIZACION><CAF version=\"1.0\"><DA><RE>" + rut + "</RE><RS>Comercial Ñuñoa</RS><TD>39</TD><RNG><D>1</D><H>100</H></RNG>"
                + "<FA>2026-12-01</FA><RSAPK><M>" + new string('A', 86) + "</M><E>Aw==</E></RSAPK><IDK>100</IDK></DA></CAF></AUTORIZACION>";
            var wrapper = Open(rut);
            Assert.NotNull(await wrapper.UploadBlob("CAF/T39/caf.xml", xml, rut));
            Assert.NotNull(await wrapper.UploadBlob("DesignDEV/Pieboleta.txt", "Gracias por su compra\r\n", rut, "text/plain"));

            var blob = await wrapper.GetBlob("CAF/T39/caf.xml", rut);
            Assert.Equal(xml, wrapper.DownloadBlobString(blob));
            Assert.Equal(xml, wrapper.DownloadBlobString(blob, null, true));
            Assert.Equal(xml, new BinaryFormatter().Deserialize(new MemoryStream(await wrapper.DownloadBlobToByteArray(blob))));
            Assert.Equal("Gracias por su compra\r\n", wrapper.DownloadBlobString(await wrapper.GetBlob("DesignDEV/Pieboleta.txt", rut)));
            var listed = await wrapper.GetBlobItemList(rut, "DesignDEV/", StaticConfig._accountName, StaticConfig._accountKey1);
            Assert.Equal("/" + rut + "/DesignDEV/Pieboleta.txt", Assert.Single(listed).Uri.AbsolutePath.Replace("/devstoreaccount1", ""));
        }

        // A blob naming a type other than text or bytes is read as its text, not built as that type.
        [Fact]
        public async Task BlobOfAnotherTypeIsNotBuilt()
        {
            string rut = NewRut();
            var wrapper = Open(rut);
            var blob = await wrapper.UploadBlob("CAF/T39/lista.xml", new System.Collections.Generic.List<int> { 39 }, rut);
            Assert.IsType<string>(await wrapper.DownloadBlob(blob));
            string cs = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            await Assert.ThrowsAsync<System.Runtime.Serialization.SerializationException>(() => new StorageAccountWrapper.StorageAccountWrapperCustom(cs, cs, rut).DownloadBlob(blob));
        }

        // Failures that outlast the retries reach the caller.
        [Fact]
        public async Task MetadataAndDeleteFailuresReachTheCaller()
        {
            string rut = NewRut();
            var wrapper = Open(rut);
            var blob = await wrapper.UploadBlob("CAF/T39/caf.xml", "<AUTORIZACION/>", rut);
            await blob.AddMetaData("estado", "Nuevo");
            await Assert.ThrowsAsync<ArgumentException>(() => blob.AddMetaData("estado", "Nuevo"));
            await Assert.ThrowsAsync<Microsoft.WindowsAzure.Storage.StorageException>(() => wrapper.DeleteTable(new Microsoft.WindowsAzure.Storage.Table.TableEntity(rut, "1"), "no-hay"));
            // Replacing a row that isn't there.
            var ausente = new Microsoft.WindowsAzure.Storage.Table.TableEntity(rut, "1") { ETag = "*" };
            await Assert.ThrowsAsync<Microsoft.WindowsAzure.Storage.StorageException>(() => wrapper.UpdateEntitieWCFRespuestaDTEs_by_Datos(ausente, "WCFRespuestaDTE"));
            await Assert.ThrowsAsync<Microsoft.WindowsAzure.Storage.StorageException>(() => wrapper.UpdateEntitieTable_Login_by_Datos(ausente, "Login"));
            await Assert.ThrowsAsync<Microsoft.WindowsAzure.Storage.StorageException>(() => wrapper.UpdateEntitieTable_Actores_by_Datos(ausente, "Actores"));
        }

        // A folio range is read by number: from 8 to 10 lie 9 and 10, not 7, 12 or another type's 8.
        [Fact]
        public async Task UploadRowsAreFoundByFolioRange()
        {
            string rut = NewRut(), id = "E" + rut.Replace("-", "");
            var wrapper = Open(null, null, "WCFUpload");
            foreach (string documento in new[] { "T33F7", "T33F9", "T33F10", "T33F12", "T34F8" })
                wrapper.UploadTable(new Table_WCFUploadModel("talsato-cl", 1, rut + "/" + documento + ".xml", id + documento, "DTE", rut, null), "WCFUpload");
            var filas = await Poll(() =>
            {
                var todas = wrapper.GetEntitiesOfWCFUpload_by_IDEmpresa_DocumentoID(rut, id + "T33F1", id + "T34F99", "WCFUpload");
                return Task.FromResult(todas.Count == 5 ? todas : null);
            });
            Assert.NotNull(filas);
            Assert.Equal(new[] { id + "T33F9", id + "T33F10" }, wrapper.GetEntitiesOfWCFUpload_by_IDEmpresa_DocumentoID(rut, id + "T33F8", id + "T33F10", "WCFUpload").Select(f => f.DocumentoID));
        }

        [Fact]
        public async Task MissingBlobIsNull()
        {
            string rut = NewRut();
            Assert.Null(await Open(rut).GetBlob("CAF/T33/none.xml", rut));
        }

        [Fact]
        public async Task CafRowsAreFoundByCompanyTypeAndEstado()
        {
            string rut = NewRut();
            var wrapper = Open(rut, null, StaticConfig.Tables.WCFCaf.ToString());
            foreach (bool estado in new[] { true, false })
                wrapper.UploadTable(new Table_WCFCafModel { PartitionKey = "talsato-cl", RowKey = Guid.NewGuid().ToString(), IDEmpresa = rut, TipoDTE = 39,
                    FolioInicial = estado ? 1 : 101, FolioFinal = estado ? 100 : 200, BlobName = rut + "/CAF/" + estado, FechaAutorizacion = DateTime.UtcNow, FechaVencimiento = DateTime.UtcNow.AddDays(180), Estado = estado }, "WCFCaf");

            var rows = await Poll(() => Task.FromResult(wrapper.GetEntitieOfWCFCaf_by_IDEmpresa_TipoDTE_Estado(rut, 39, true, "WCFCaf")));
            Assert.NotNull(rows);
            Assert.Single(rows);
            Assert.Equal(100, rows[0].FolioFinal);
            Assert.Null(wrapper.GetEntitieOfWCFCaf_by_IDEmpresa_TipoDTE_Estado(rut, 33, true, "WCFCaf"));
            Assert.Single(await Poll(() => Task.FromResult(wrapper.GetEntitieOfWCFCaf_by_IDEmpresa_TipoDTE_Estado(rut, 39, false, "WCFCaf"))));
        }

        [Fact]
        public async Task ActorRowIsReadByPartitionAndRut()
        {
            string rut = NewRut(), actores = StaticConfig.Tables.Actores.ToString();
            var wrapper = Open(null, null, actores);
            wrapper.UploadTable(new Table_ActoresModel { PartitionKey = "talsato-cl", RowKey = rut, IDEmpresa = rut, RazonSocial = "Comercial Ñuñoa", NumeroResolucion = 80, Estado = true }, actores);

            var actor = await Poll(() => wrapper.ReadTableEntity<Table_ActoresModel>("talsato-cl", rut, actores));
            Assert.NotNull(actor);
            Assert.Equal("Comercial Ñuñoa", actor.RazonSocial);
            Assert.Equal(80, actor.NumeroResolucion);
            Assert.Equal(rut, actor.RowKey);
            Assert.Null(await wrapper.ReadTableEntity<Table_ActoresModel>("talsato-cl", rut + "0", actores));
        }

        [Fact]
        public async Task QueueMessageIsReadOnceAndDeleted()
        {
            string queue = "q" + Guid.NewGuid().ToString("N");
            var wrapper = Open(null, queue);
            wrapper.UploadQueue("<Documento ID=\"F1T39\"/>", queue);

            Assert.Equal("<Documento ID=\"F1T39\"/>", await Poll(() => wrapper.GetQueue(queue)));
            Assert.Null(await wrapper.GetQueue(queue));
            Assert.Equal(0, await wrapper.GetQueueLength(queue));
        }
    }
}
