/*
 * Records one uploaded document line in the idTalsaTo partition under a new GUID row key. It holds
 * the line number, blob name, document ID, transaction type, company and optional XML.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_WCFUploadModel : TableEntity
    {
        #region Constructors

        public Table_WCFUploadModel()
        {
        }

        public Table_WCFUploadModel(string idTalsaTo, int nroLinea, string blobName, string documentoID, string tipoTx, string idEmpresa, string XmlOpcional)
        {
            PartitionKey = idTalsaTo;
            RowKey = Guid.NewGuid().ToString();

            NroLinea = nroLinea;
            BlobName = blobName;
            DocumentoID = documentoID;
            TipoTx = tipoTx;
            IDEmpresa = idEmpresa;

            this.XmlOpcional = XmlOpcional;
        }

        #endregion Constructors

        public Int32 NroLinea { get; set; }
        public string BlobName { get; set; }
        public string DocumentoID { get; set; }
        public string TipoTx { get; set; }
        /// <summary>
        /// Row_Key and Time_stamp only mirror RowKey and Timestamp. Having no setter, they are not
        /// stored as columns, and Time_stamp has a value only after the row is read back.
        /// </summary>
        public string Row_Key { get { return RowKey; } }

        public DateTimeOffset Time_stamp { get { return Timestamp; } }

        public string IDEmpresa { get; set; }
        public string XmlOpcional { get; set; }
        /// <summary>
        /// XmlSchemaValidacion is not a constructor argument and stays null until set.
        /// </summary>
        public string XmlSchemaValidacion { get; set; }
    }
}
