/*
 * Keeps one mail account per company for document exchange, with idTalsaTo as partition and
 * IDEmpresa as row key. A second account for the same pair collides with the first on insert, or
 * replaces it on an upsert.
 */
using System;
using Microsoft.WindowsAzure.Storage.Table;

namespace TalsaTo.Model
{
    public class Table_CorreoIntercambioDTE : TableEntity
    {
        #region Constructor

        public Table_CorreoIntercambioDTE()
        {
        }

        #endregion Constructor

        public Table_CorreoIntercambioDTE(string idTalsaTo, string IDEmpresa, string CorreElectronico, string ClaveCorreo, bool Activo)
        {
            PartitionKey = idTalsaTo;
            RowKey = IDEmpresa;

            this.IDEmpresa = IDEmpresa;
            this.CorreElectronico = CorreElectronico;
            this.ClaveCorreo = ClaveCorreo;
            // Stores only the date, as text. It uses the local clock of the machine and the
            // current culture's short date format, so the stored text depends on where the entity
            // is built.
            FechaCreacion = DateTime.Now.ToShortDateString();
            this.Activo = Activo;
        }

        public string IDEmpresa { get; set; }
        public string CorreElectronico { get; set; }
        public string ClaveCorreo { get; set; }
        public string FechaCreacion { get; set; }
        public bool Activo { get; set; }
    }
}
