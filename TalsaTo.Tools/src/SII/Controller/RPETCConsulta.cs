namespace TalsaTo.SII.Controller
{
    /// <summary>
    /// Status of an AEC upload: wsRPETCConsulta.getEstEnvio(Token, TrackId). Returns the SII's
    /// RESPUESTA XML (RESP_BODY: TRACKID, ESTADO_ENVIO, DESC_ESTADO).
    /// </summary>
    public static class RPETCConsulta
    {
        public static string getEstEnvio(string token, string trackId)
        {
            return ServicioSII.LlamarRpc("/DTEWS/services/wsRPETCConsulta", "getEstEnvio", token, "Token", token, "TrackId", trackId);
        }
    }
}
