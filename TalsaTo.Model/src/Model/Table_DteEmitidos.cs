/*
 * Tracks an issued tax document in an Azure Table: its identity (type, folio, issuer, receiver),
 * amounts, the blob that holds it, and status fields for later steps such as mail sending,
 * receipts, reception and result replies. The constructor fills identity, amounts and the SII,
 * cession and reception status. It sets no keys, so the caller assigns PartitionKey and RowKey
 * before saving.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_DteEmitidos : TableEntity
    {
        #region Constructor

        public Table_DteEmitidos()
        {
        }

        #endregion Constructor

        public Table_DteEmitidos(string talsaToID, int TipoDTE, int Folio, DateTime FechaEmision, string IDEmisor, string RznSocEmisor, string IDReceptor, string RznSocReceptor, string BlobName, int Exento, int Neto, int Iva, int Total, string EstadoDteSII, string EstadoCesion, string XmlOpcional, int EstadoRecepcionEnvio)
        {
            // talsaToID is stored as an ordinary column; it is not copied into PartitionKey here.
            this.talsaToID = talsaToID;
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

            this.EstadoCesion = EstadoCesion;
            this.XmlOpcional = XmlOpcional;

            this.EstadoRecepcionEnvio = EstadoRecepcionEnvio;
        }

        public string talsaToID { get; set; }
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

        public string EstadoCesion { get; set; }
        public string XmlOpcional { get; set; }

        /// <summary>
        /// EmailEnviado, EnvioRecibos, RecepcionEnvio, ResultadoDTE and EstadoResultadoDTE are not
        /// constructor parameters. A new entity therefore starts with them false or 0 until a later
        /// step sets them.
        /// </summary>
        public bool EmailEnviado { get; set; }

        public bool EnvioRecibos { get; set; }

        public bool RecepcionEnvio { get; set; }
        public int EstadoRecepcionEnvio { get; set; }

        public bool ResultadoDTE { get; set; }
        public int EstadoResultadoDTE { get; set; }
    }
}
