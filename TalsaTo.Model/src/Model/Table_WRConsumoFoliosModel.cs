/*
 * Records a folio consumption summary submission: company, the summary's start and end dates as
 * strings, send sequence number, blob, transaction type and track ID. Both keys come from the
 * caller unchanged, so whether rows are unique depends on how the caller builds them.
 */
using Microsoft.WindowsAzure.Storage.Table;

namespace TalsaTo.Model
{
    public class Table_WRConsumoFoliosModel : TableEntity
    {
        #region Constructor

        public Table_WRConsumoFoliosModel()
        {
        }

        public Table_WRConsumoFoliosModel(string partitionKey, string rowKey, string idEmpresa, string fechaInicioResumen, string fechaFinalResumen, int secEnvio, string blobName, string tipoTx, string trackId)
        {
            this.PartitionKey = partitionKey;
            this.RowKey = rowKey;
            this.IDEmpresa = idEmpresa;
            this.FechaInicioResumen = fechaInicioResumen;
            this.FechaFinalResumen = fechaFinalResumen;
            this.SecEnvio = secEnvio;
            this.BlobName = blobName;
            this.TipoTx = tipoTx;
            this.TrackId = trackId;
        }

        #endregion Constructor

        public string IDEmpresa { get; set; }
        public string FechaInicioResumen { get; set; }
        public string FechaFinalResumen { get; set; }
        /// <summary>
        /// SecEnvio is stored exactly as given; nothing in this class increments it between sends.
        /// </summary>
        public int SecEnvio { get; set; }
        public string BlobName { get; set; }
        public string TipoTx { get; set; }
        public string TrackId { get; set; }
    }
}
