/*
 * Records a tax document received from another issuer as an Azure Table row. It holds the type,
 * folio, parties and amounts, the blobs of the document and of its PDF, the related reply row, and
 * the status of the reception and result replies. The constructor sets every data property except
 * BlobNameTiembre. It sets no keys, so PartitionKey and RowKey are the caller's to assign.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_DteRecibidos : TableEntity
    {
        /// <summary>
        /// The table client uses this parameterless form when it reads rows back; it leaves every
        /// property at its default.
        /// </summary>
        public Table_DteRecibidos()
        {
        }

        public Table_DteRecibidos(int TipoDTE, int Folio, DateTime FechaEmision, string IDEmisor, string RznSocEmisor, string IDReceptor, string RznSocReceptor, string BlobName, int Exento, int Neto, int Iva, int Total, string RowKeyRespuestaDTE, string EstadoDteSII, string FechaRecepcionSII, string BlobNamePDF, int EstadoRecepcionEnvio, bool RecepcionEnvio, int EstadoResultadoDTE, bool ResultadoDTE, bool isValidBlobNamePDF)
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
            // RowKeyRespuestaDTE holds the row key of a related response entity as plain text;
            // nothing in this class checks that such a row exists.
            this.RowKeyRespuestaDTE = RowKeyRespuestaDTE;
            this.EstadoDteSII = EstadoDteSII;

            this.FechaRecepcionSII = FechaRecepcionSII;
            this.BlobNamePDF = BlobNamePDF;
            this.EstadoRecepcionEnvio = EstadoRecepcionEnvio;
            this.RecepcionEnvio = RecepcionEnvio;

            this.EstadoResultadoDTE = EstadoResultadoDTE;
            this.ResultadoDTE = ResultadoDTE;

            // isValidBlobNamePDF is passed separately from BlobNamePDF, so the flag is whatever
            // the caller gives and is not derived from the name.
            this.isValidBlobNamePDF = isValidBlobNamePDF;
        }

        public Int32 TipoDTE { get; set; }
        public Int32 Folio { get; set; }
        public DateTime FechaEmision { get; set; }

        public string IDEmisor { get; set; }
        public string RznSocEmisor { get; set; }

        public string IDReceptor { get; set; }
        public string RznSocReceptor { get; set; }

        public string BlobName { get; set; }
        public Int32 Exento { get; set; }
        public Int32 Neto { get; set; }
        public Int32 Iva { get; set; }
        public Int32 Total { get; set; }

        public string RowKeyRespuestaDTE { get; set; }

        public string EstadoDteSII { get; set; }
        public string BlobNameTiembre { get; set; }

        public string FechaRecepcionSII { get; set; }
        public string BlobNamePDF { get; set; }

        public bool isValidBlobNamePDF { get; set; }

        public int EstadoRecepcionEnvio { get; set; }
        public bool RecepcionEnvio { get; set; }

        public int EstadoResultadoDTE { get; set; }
        public bool ResultadoDTE { get; set; }
    }
}
