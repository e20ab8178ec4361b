/*
 * Records an issued receipt in an Azure Table: document type and folio, issue date, issuer and
 * receiver identity, blob name of the stored document, the four amounts and the tax service status
 * text. Neither constructor sets PartitionKey or RowKey, so the caller must assign both before the
 * entity can be written.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_BoletaEmitidos : TableEntity
    {
        #region Constructor

        public Table_BoletaEmitidos()
        {
        }

        #endregion Constructor

        public Table_BoletaEmitidos(int TipoDTE, int Folio, DateTime FechaEmision, string IDEmisor, string RznSocEmisor, string IDReceptor, string RznSocReceptor, string BlobName, int Exento, int Neto, int Iva, int Total, string EstadoDteSII)
        {
            this.TipoDTE = TipoDTE;
            this.Folio = Folio;
            this.FechaEmision = FechaEmision;
            this.IDEmisor = IDEmisor;
            this.RznSocEmisor = RznSocEmisor;
            this.IDReceptor = IDReceptor;
            this.RznSocReceptor = RznSocReceptor;
            this.BlobName = BlobName;
            this.Exento = Exento;
            this.Neto = Neto;
            this.Iva = Iva;
            this.Total = Total;
            this.EstadoDteSII = EstadoDteSII;
        }

        /// <summary>
        /// TipoDTE and Folio are plain int columns and nothing here builds the keys from them.
        /// Looking up a receipt by folio is therefore a filtered query, unless the caller made the
        /// keys from these values.
        /// </summary>
        public int TipoDTE { get; set; }
        public int Folio { get; set; }
        public DateTime FechaEmision { get; set; }

        public string IDEmisor { get; set; }
        public string RznSocEmisor { get; set; }

        public string IDReceptor { get; set; }
        public string RznSocReceptor { get; set; }

        public string BlobName { get; set; }
        public int Exento { get; set; }
        public int Neto { get; set; }
        public int Iva { get; set; }
        public int Total { get; set; }

        public string EstadoDteSII { get; set; }
    }
}
