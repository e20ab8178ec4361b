/*
 * Stores a receipt transaction as an Azure Table row in the idTalsaTo partition, under a new GUID
 * row key. The row carries transaction type, company, document ID, line number, blob name, issue
 * date, total, folio and optional XML.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_WCFBoletaModel : TableEntity
    {
        #region Constructor

        public Table_WCFBoletaModel()
        {
        }

        #endregion Constructor

        public Table_WCFBoletaModel(StaticConfig.TipoTx tipoTx, string idTalsaTo, string IDEmpresa, string documentoID, string nroLinea, string blobName, DateTime fechaEmision, Int32 montoTotal, Int64 Folio, string XmlOpcional = "")
        {
            PartitionKey = idTalsaTo;
            RowKey = Guid.NewGuid().ToString();

            // Table storage has no enum column type, so the type is stored as its ToString text,
            // which is the member name for a defined value.
            TipoTx = tipoTx.ToString();
            this.IDEmpresa = IDEmpresa;
            DocumentoID = documentoID;
            NroLinea = nroLinea;

            BlobName = blobName;
            FechaEmision = fechaEmision;
            MontoTotal = montoTotal;

            this.XmlOpcional = XmlOpcional;

            this.Folio = Folio;
        }

        public string TipoTx { get; set; }
        public string IDEmpresa { get; set; }
        public string DocumentoID { get; set; }
        public string NroLinea { get; set; }
        public string BlobName { get; set; }
        public DateTime FechaEmision { get; set; }
        public Int32 MontoTotal { get; set; }

        public string XmlOpcional { get; set; }
        /// <summary>
        /// Folio is Int64 and is stored as a 64-bit column, unlike the int folios in the issued and
        /// received document tables.
        /// </summary>
        public Int64 Folio { get; set; }
    }
}
