using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.EstadoDTE
{
    /// <summary>
    /// SII web-service reply: RESPUESTA, RESP_HDR and RESP_BODY in the SII namespace, their fields unqualified.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sii.cl/XMLSchema")]
    [XmlRoot(Namespace = "http://www.sii.cl/XMLSchema", IsNullable = false)]
    public class RESPUESTA
    {
        public RESPUESTARESP_HDR RESP_HDR { get; set; }
    }
}
