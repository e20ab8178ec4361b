/*
 * Describes a folio authorization range for one company and document type, with its blob,
 * authorization and expiry dates and an active flag. There is only the empty constructor, so
 * callers set the keys and properties directly.
 */
using System;
using Microsoft.WindowsAzure.Storage.Table;

namespace TalsaTo.Model
{
    public class Table_WCFCafModel : TableEntity
    {
        #region Constructor

        public Table_WCFCafModel()
        {
        }

        #endregion Constructor

        public string IDEmpresa { get; set; }
        public int TipoDTE { get; set; }
        public Int64 FolioInicial { get; set; }
        public Int64 FolioFinal { get; set; }
        public string BlobName { get; set; }
        public DateTime FechaAutorizacion { get; set; }
        public DateTime FechaVencimiento { get; set; }
        public bool Estado { get; set; }
    }
}
