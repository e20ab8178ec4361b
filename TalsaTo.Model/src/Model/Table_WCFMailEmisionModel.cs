/*
 * Tracks the mails sent for one document exchange with a receiver, in four stages: sending the
 * document, the reception reply, the response reply and the receipts. Each stage keeps the same
 * five fields: an address, a sent flag, a mail ID, a date and the blob path of what was sent. The
 * constructor requires the keys, company, receiver and the four dates, and makes everything else
 * optional. A new row therefore starts with all flags false and all addresses, IDs and paths null
 * unless they are given.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_WCFMailEmisionModel : TableEntity
    {
        #region Constructors

        public Table_WCFMailEmisionModel()
        {
        }

        public Table_WCFMailEmisionModel(string PartitionKey, string RowKey, string IDEmpresa, string IDReceptor, DateTime FechaMailEnvioDTE, DateTime FechaMailRecepcionEnvio, DateTime FechaMailRespuestaEnvio, DateTime FechaMailEnvioRecibos, bool EstadoRespuestas = false, string emailEnvioDTE = null, bool MailEnvioDTE = false, string IDMailEnvioDTE = null, string PathBlobEnvioDTE = null, string emailRecepcionEnvio = null, bool MailRecepcionEnvio = false, string IDMailRecepcionEnvio = null, string PathBlobRecepcionEnvio = null, string emailRespuestaEnvio = null, bool MailRespuestaEnvio = false, string IDMailRespuestaEnvio = null, string PathBlobRespuestaEnvio = null, string emailEnvioRecibos = null, bool MailEnvioRecibos = false, string IDMailEnvioRecibos = null, string PathBlobEnvioRecibos = null)
        {
            // The parameters PartitionKey and RowKey hide the inherited properties, so the base
            // prefix is needed. Without it, each line would assign the parameter to itself and
            // leave both keys null.
            base.PartitionKey = PartitionKey;
            base.RowKey = RowKey;

            this.IDEmpresa = IDEmpresa;
            this.IDReceptor = IDReceptor;

            // EstadoRespuestas is one flag for the whole row, separate from the four per-stage
            // flags.
            this.EstadoRespuestas = EstadoRespuestas;

            this.emailEnvioDTE = emailEnvioDTE;
            this.MailEnvioDTE = MailEnvioDTE;
            this.IDMailEnvioDTE = IDMailEnvioDTE;
            // The four dates are required and have no default, so every stage carries a date from
            // the start, even while its flag is still false.
            this.FechaMailEnvioDTE = FechaMailEnvioDTE;
            this.PathBlobEnvioDTE = PathBlobEnvioDTE;

            this.emailRecepcionEnvio = emailRecepcionEnvio;
            this.MailRecepcionEnvio = MailRecepcionEnvio;
            this.IDMailRecepcionEnvio = IDMailRecepcionEnvio;
            this.FechaMailRecepcionEnvio = FechaMailRecepcionEnvio;
            this.PathBlobRecepcionEnvio = PathBlobRecepcionEnvio;

            this.emailRespuestaEnvio = emailRespuestaEnvio;
            this.MailRespuestaEnvio = MailRespuestaEnvio;
            this.IDMailRespuestaEnvio = IDMailRespuestaEnvio;
            this.FechaMailRespuestaEnvio = FechaMailRespuestaEnvio;
            this.PathBlobRespuestaEnvio = PathBlobRespuestaEnvio;

            this.emailEnvioRecibos = emailEnvioRecibos;
            this.MailEnvioRecibos = MailEnvioRecibos;
            this.IDMailEnvioRecibos = IDMailEnvioRecibos;
            this.FechaMailEnvioRecibos = FechaMailEnvioRecibos;
            this.PathBlobEnvioRecibos = PathBlobEnvioRecibos;
        }

        #endregion Constructors

        public string IDEmpresa { get; set; }
        public string IDReceptor { get; set; }
        public bool EstadoRespuestas { get; set; }

        /// <summary>
        /// Each address property starts with a lowercase "email", while the matching flag starts
        /// with an uppercase "Mail". The stored column names keep these exact spellings.
        /// </summary>
        public string emailEnvioDTE { get; set; }
        public bool MailEnvioDTE { get; set; }
        public string IDMailEnvioDTE { get; set; }
        public DateTime FechaMailEnvioDTE { get; set; }
        public string PathBlobEnvioDTE { get; set; }

        public string emailRecepcionEnvio { get; set; }
        public bool MailRecepcionEnvio { get; set; }
        public string IDMailRecepcionEnvio { get; set; }
        public DateTime FechaMailRecepcionEnvio { get; set; }
        public string PathBlobRecepcionEnvio { get; set; }

        public string emailRespuestaEnvio { get; set; }
        public bool MailRespuestaEnvio { get; set; }
        public string IDMailRespuestaEnvio { get; set; }
        public DateTime FechaMailRespuestaEnvio { get; set; }
        public string PathBlobRespuestaEnvio { get; set; }

        public string emailEnvioRecibos { get; set; }
        public bool MailEnvioRecibos { get; set; }
        public string IDMailEnvioRecibos { get; set; }
        public DateTime FechaMailEnvioRecibos { get; set; }
        public string PathBlobEnvioRecibos { get; set; }
    }
}
