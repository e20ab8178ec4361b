/*
 * Stores a filter row for a named worker: issuer and receiver RUT, their mail addresses, a start
 * and end date and an active flag. The constructor copies these values as given. It sets neither
 * PartitionKey nor RowKey, and keeps FechaInicio and FechaTermino in whatever order they arrive.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_FiltroWorker : TableEntity
    {
        #region Constructor

        public Table_FiltroWorker()
        {
        }

        #endregion Constructor

        public Table_FiltroWorker(string NombreWorker, string RutEmisor, string RutReceptor, string CorreoEmisor, string CorreoReceptor, DateTime FechaInicio, DateTime FechaTermino, bool Estado)
        {
            this.NombreWorker = NombreWorker;
            this.RutEmisor = RutEmisor;
            this.RutReceptor = RutReceptor;
            this.CorreoEmisor = CorreoEmisor;
            this.CorreoReceptor = CorreoReceptor;
            this.FechaInicio = FechaInicio;
            this.FechaTermino = FechaTermino;
            this.Estado = Estado;
        }

        public string NombreWorker { get; set; }
        public string RutEmisor { get; set; }
        public string RutReceptor { get; set; }
        public string CorreoEmisor { get; set; }
        public string CorreoReceptor { get; set; }
        /// <summary>
        /// Both dates are DateTime columns, and Azure Table storage keeps such values in UTC.
        /// </summary>
        public DateTime FechaInicio { get; set; }
        public DateTime FechaTermino { get; set; }
        public bool Estado { get; set; }
    }
}
