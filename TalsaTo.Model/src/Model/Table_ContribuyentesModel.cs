/*
 * Stores a taxpayer's resolution number and date, exchange mail address, company name and
 * IDEmpresa as an Azure Table row. Its two keys are passed straight to the TableEntity base
 * constructor.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_ContribuyentesModel : TableEntity
    {
        #region Constructors

        public Table_ContribuyentesModel()
        {
        }

        public Table_ContribuyentesModel(string PartitionKey, string RowKey, Int32 Numero_Resolucion, string Fecha_Resolucion, string Mail_Intercambio, string Razon_Social, string IDEmpresa) : base(PartitionKey, RowKey)
        {
            this.Fecha_Resolucion = Fecha_Resolucion;
            this.Mail_Intercambio = Mail_Intercambio;
            this.Numero_Resolucion = Numero_Resolucion;
            this.Razon_Social = Razon_Social;
            this.IDEmpresa = IDEmpresa;
        }

        #endregion Constructors

        public string Fecha_Resolucion { get; set; }
        public string Mail_Intercambio { get; set; }
        public Int32 Numero_Resolucion { get; set; }
        public string Razon_Social { get; set; }
        public string IDEmpresa { get; set; }

        /// <summary>
        /// This is a read-only view of the service-assigned Timestamp. It has no setter, so
        /// TableEntity does not write it as a column of its own, and it holds a value only once the
        /// row has been read back.
        /// </summary>
        public DateTimeOffset Time_stamp { get { return Timestamp; } }
    }
}
