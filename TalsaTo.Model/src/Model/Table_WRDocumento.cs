/*
 * Stores a document submission keyed by issuer RUT as partition and idTalsaTo as row. All
 * submissions of one issuer share a partition, and a given idTalsaTo under one issuer maps to a
 * single row.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_WRDocumento : TableEntity
    {
        #region Constructor

        public Table_WRDocumento()
        {
        }

        #endregion Constructor

        public Table_WRDocumento(StaticConfig.TipoTx tipoTx, string idTalsaTo, string trackID, string rutEmisor, string pathBlob)
        {
            PartitionKey = rutEmisor;
            RowKey = idTalsaTo;

            TipoTx = tipoTx.ToString();
            TrackID = trackID;
            RutEmisor = rutEmisor;
            PathBlob = pathBlob;
            // The response blob path starts as an empty string rather than null, until a later
            // step fills it in.
            PathBlob_RespuestaEnvio = "";
        }

        public string TipoTx { get; set; }
        public string TrackID { get; set; }
        public string RutEmisor { get; set; }
        public string PathBlob { get; set; }

        public string PathBlob_RespuestaEnvio { get; set; }

        public DateTimeOffset Time_stamp { get { return Timestamp; } }
    }
}
