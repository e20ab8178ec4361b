/*
 * Records a point-of-sale closing as an Azure Table row. It holds company, date, POS ID, closing
 * number, blob, folio range and count, exempt, net, VAT and total amounts, transaction type and a
 * processed flag. Both keys and all values come from the caller; the constructor derives nothing.
 */
using Microsoft.WindowsAzure.Storage.Table;

namespace TalsaTo.Model
{
    public class Table_WCFCierreVentasModel : TableEntity
    {
        public Table_WCFCierreVentasModel()
        {
        }

        public Table_WCFCierreVentasModel(string partitionKey, string rowKey, string idEmpresa, string fechaCierre, string posID, int nroCierre, string blobName,
            int FolioInicial, int FolioFinal, int CantidadFolios, int MontoExento, int MontoNeto, int MontoIva, int MontoTotal, string tipoTx, bool procesado)
        {
            PartitionKey = partitionKey;
            RowKey = rowKey;
            IDEmpresa = idEmpresa;
            FechaCierre = fechaCierre;
            PosID = posID;
            NroCierre = nroCierre;
            BlobName = blobName;
            // CantidadFolios is passed in, not computed from FolioInicial and FolioFinal, so
            // keeping the three consistent is up to the caller.
            this.FolioInicial = FolioInicial;
            this.FolioFinal = FolioFinal;
            this.CantidadFolios = CantidadFolios;
            this.MontoExento = MontoExento;
            this.MontoNeto = MontoNeto;
            this.MontoIva = MontoIva;
            this.MontoTotal = MontoTotal;
            // TipoTx arrives here as a string, unlike the tables that receive StaticConfig.TipoTx
            // and convert it with ToString.
            this.TipoTx = tipoTx;
            Procesado = procesado;
        }

        public string IDEmpresa { get; set; }

        public string FechaCierre { get; set; }
        public string PosID { get; set; }
        public int NroCierre { get; set; }
        public string BlobName { get; set; }

        public string TipoTx { get; set; }

        public int FolioInicial { get; set; }

        public int FolioFinal { get; set; }

        public int CantidadFolios { get; set; }

        public int MontoExento { get; set; }

        public int MontoNeto { get; set; }

        public int MontoIva { get; set; }

        public int MontoTotal { get; set; }

        /// <summary>
        /// Procesado takes the constructor argument; an entity built with the parameterless form
        /// starts with it false.
        /// </summary>
        public bool Procesado { get; set; }
    }
}
