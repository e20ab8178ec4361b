/*
 * Holds the data of one closing for a company and a point of sale: the boletas it covers, the
 * closing date and number, the folio range and count, and the exempt, net, VAT and total amounts.
 * It has no XML or JSON attributes and does no computation, so each value is stored exactly as the
 * caller sets it.
 */
using TalsaTo.SII.Model.EnvioBoletas;
using Core.CustomAttributes;
using System;
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalsaTo.SII.Model
{
    public class lanmeVex_RCOF
    {
        private string iDEmpresa;
        private Guid iDPOS;
        private List<BOLETADefType> dTEField;
        DateTime fechaCierre;
        int nroCierre;
        int folioInicial;
        int folioFinal;
        /// <summary>
        /// CantidadFolios is set on its own and is not derived from FolioInicial and FolioFinal, so
        /// whoever fills this object must keep the three consistent.
        /// </summary>
        int cantidadFolios;
        /// <summary>
        /// The amounts are long integers, so they hold whole units with no fractional part.
        /// </summary>
        long montoExento;
        long montoNeto;
        long montoIva;
        long montoTotal;
        public string IDEmpresa { get => iDEmpresa; set => iDEmpresa = value; }
        public Guid IDPOS { get => iDPOS; set => iDPOS = value; }
        public List<BOLETADefType> DTEField
        {
            get => dTEField; set => dTEField = value;
        }
        public DateTime FechaCierre { get => fechaCierre; set => fechaCierre = value; }
        public int NroCierre { get => nroCierre; set => nroCierre = value; }
        public int FolioInicial { get => folioInicial; set => folioInicial = value; }
        public int FolioFinal { get => folioFinal; set => folioFinal = value; }
        public int CantidadFolios { get => cantidadFolios; set => cantidadFolios = value; }
        public long MontoExento { get => montoExento; set => montoExento = value; }
        public long MontoNeto { get => montoNeto; set => montoNeto = value; }
        public long MontoIva { get => montoIva; set => montoIva = value; }
        public long MontoTotal { get => montoTotal; set => montoTotal = value; }
    }
}
