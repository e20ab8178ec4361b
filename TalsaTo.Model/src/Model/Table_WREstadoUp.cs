/*
 * Defines a row type for Azure Table Storage: a partition and row key plus twelve string columns,
 * filled either by the storage client on read or in one step by the full constructor before a
 * write.
 */
using Microsoft.WindowsAzure.Storage.Table;

namespace TalsaTo.Model
{
    public class Table_WREstadoUp : TableEntity
    {
        /// <summary>
        /// The storage client's typed queries need a public parameterless constructor so they can
        /// create the entity and then set its properties from the stored columns.
        /// </summary>
        public Table_WREstadoUp()
        {
        }

        /// <summary>
        /// The idTalsaTo argument becomes the RowKey, so together with partitionKey it must be
        /// unique; inserting a second record with the same pair fails unless an upsert is used.
        /// </summary>
        public Table_WREstadoUp(string partitionKey,string idTalsaTo,string rutEmisor,string tipoDocto,string trackID,string estado,string glosa,string num_atencion,string fch_atencion,string informados,string aceptados,string rechazados,string reparos,string pathBlob)
        {
            // The keys are assigned with no check, so null or empty values are only rejected
            // later, by the storage call.
            PartitionKey = partitionKey;
            RowKey = idTalsaTo;
            RutEmisor = rutEmisor;
            TipoDocto = tipoDocto;
            TrackID = trackID;
            Estado = estado;
            Glosa = glosa;
            Num_Atencion = num_atencion;
            Fch_Atencion = fch_atencion;
            Informados = informados;
            Aceptados = aceptados;
            Rechazados = rechazados;
            Reparos = reparos;
            PathBlob = pathBlob;
        }

        /// <summary>
        /// Each public read-write property maps to a column of the same name, and all are strings
        /// stored exactly as given.
        /// </summary>
        public string RutEmisor { get; set; }
        public string TipoDocto { get; set; }
        public string TrackID { get; set; }
        public string Estado { get; set; }
        public string Glosa { get; set; }
        public string Num_Atencion { get; set; }
        public string Fch_Atencion { get; set; }
        public string Informados { get; set; }
        public string Aceptados { get; set; }
        public string Rechazados { get; set; }
        public string Reparos { get; set; }
        public string PathBlob { get; set; }
    }
}
