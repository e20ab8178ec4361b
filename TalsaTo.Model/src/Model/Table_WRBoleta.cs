/*
 * Stores a receipt submission by transaction type, track ID, issuer RUT and blob path, in the
 * idTalsaTo partition under a new GUID row key. Time_stamp exposes the service timestamp but is
 * not stored itself.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_WRBoleta : TableEntity
    {
        #region Constructor

        public Table_WRBoleta()
        {
        }

        #endregion Constructor

        public Table_WRBoleta(StaticConfig.TipoTx tipoTx, string idTalsaTo, string trackID, string rutEmisor, string pathBlob)
        {
            PartitionKey = idTalsaTo;
            RowKey = Guid.NewGuid().ToString();

            TipoTx = tipoTx.ToString();
            TrackID = trackID;
            RutEmisor = rutEmisor;
            PathBlob = pathBlob;
        }

        public string TipoTx { get; set; }
        public string TrackID { get; set; }
        public string RutEmisor { get; set; }
        public string PathBlob { get; set; }

        public DateTimeOffset Time_stamp { get { return Timestamp; } }
    }
}
