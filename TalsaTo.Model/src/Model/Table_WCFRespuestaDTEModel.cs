/*
 * Records a tax document received by mail, in the idTalsaTo partition under a new GUID row key. It
 * holds transaction type, company, document and line IDs, blob, issue date, total, document type,
 * the two mail addresses, issuer ID, mail reception date and the received file name. Four flags
 * track the reception, receipt, response and processing steps, and CantidadDTE holds a count
 * passed by the caller, 0 by default.
 */
using Microsoft.WindowsAzure.Storage.Table;
using System;

namespace TalsaTo.Model
{
    public class Table_WCFRespuestaDTEModel : TableEntity
    {
        public Table_WCFRespuestaDTEModel()
        {
        }

        #region Constructors

        public Table_WCFRespuestaDTEModel(StaticConfig.TipoTx tipoTx, string idTalsaTo, string IDEmpresa, string documentoID, string nroLinea, string blobName, DateTime fechaEmision, Int32 montoTotal, Int32 tipoDTE, string correoElectronico, string IDEmisor, string correoElectronicoEmisor, DateTime fechaRecepcionCorreo, string NombreArchivoRecibido, Int32 CantidadDTE = 0, bool EstadoEnvioRecibos = false, bool EstadoProcesoDTE = false, bool EstadoRecepcionEnvio = false, bool EstadoRespuestaEnvio = false)
        {
            // Each construction gets its own GUID, so processing the same mail and file twice
            // produces two separate rows.
            PartitionKey = idTalsaTo;
            RowKey = Guid.NewGuid().ToString();

            // The enum is stored as its ToString text, because Table storage has no enum column
            // type.
            TipoTx = tipoTx.ToString();
            this.IDEmpresa = IDEmpresa;
            DocumentoID = documentoID;
            NroLinea = nroLinea;

            BlobName = blobName;
            FechaEmision = fechaEmision;
            MontoTotal = montoTotal;

            TipoDTE = tipoDTE;

            // CorreoElectronico and CorreoElectronicoEmisor are separate arguments stored in
            // separate columns, and are never merged.
            CorreoElectronico = correoElectronico;
            CorreoElectronicoEmisor = correoElectronicoEmisor;

            this.IDEmisor = IDEmisor;

            FechaRecepcionCorreo = fechaRecepcionCorreo;
            this.NombreArchivoRecibido = NombreArchivoRecibido;

            // The four Estado flags below default to false when not given; later steps set them.
            this.CantidadDTE = CantidadDTE;
            this.EstadoEnvioRecibos = EstadoEnvioRecibos;
            this.EstadoProcesoDTE = EstadoProcesoDTE;
            this.EstadoRecepcionEnvio = EstadoRecepcionEnvio;
            this.EstadoRespuestaEnvio = EstadoRespuestaEnvio;
        }

        #endregion Constructors

        public string TipoTx { get; set; }
        public string IDEmpresa { get; set; }
        public string DocumentoID { get; set; }
        public string NroLinea { get; set; }
        public string BlobName { get; set; }
        public DateTime FechaEmision { get; set; }
        public Int32 MontoTotal { get; set; }
        public Int32 TipoDTE { get; set; }

        public string CorreoElectronico { get; set; }
        public string CorreoElectronicoEmisor { get; set; }

        public string IDEmisor { get; set; }

        public DateTime FechaRecepcionCorreo { get; set; }
        public string NombreArchivoRecibido { get; set; }

        public bool EstadoRecepcionEnvio { get; set; }
        public bool EstadoEnvioRecibos { get; set; }
        public bool EstadoRespuestaEnvio { get; set; }

        public bool EstadoProcesoDTE { get; set; }

        public Int32 CantidadDTE { get; set; }
    }
}
