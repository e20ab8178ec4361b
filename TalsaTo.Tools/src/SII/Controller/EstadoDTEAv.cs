using System;

namespace TalsaTo.SII.Controller
{
    /// <summary>
    /// Advanced status of a DTE: QueryEstDteAv.getEstDteAv. RUTs may come with their check digit
    /// ("76086428-5"); the number is sent apart from the digit. The date (AAAA-MM-DD as in the DTE) goes as DDMMAAAA. Returns
    /// the SII's RESPUESTA XML.
    /// </summary>
    public static class EstadoDTEAv
    {
        public static string getEstDteAv(string rutEmisor, string dvEmisor, string rutReceptor, string dvReceptor, string tipoDte, string folio, string fchEmis, string mntTotal, string firma, string token)
        {
            return ServicioSII.LlamarRpc("/DTEWS/QueryEstDteAv.jws", "getEstDteAv", token,
                "RutEmpresa", ServicioSII.Numero(rutEmisor), "DvEmpresa", dvEmisor,
                "RutReceptor", ServicioSII.Numero(rutReceptor), "DvReceptor", dvReceptor,
                "TipoDte", tipoDte, "FolioDte", folio, "FechaEmisionDte", DateTime.Parse(fchEmis).ToString("ddMMyyyy"),
                "MontoDte", mntTotal, "FirmaDte", firma, "Token", token);
        }
    }
}
