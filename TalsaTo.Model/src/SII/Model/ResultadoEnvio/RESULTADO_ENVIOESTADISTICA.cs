/*
 * Containers for parts of the SII send-result reply, each a list written as repeated SUBTOTAL or
 * REVISIONDTE elements with no wrapper element; a null array writes none.
 */
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.ResultadoEnvio
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class RESULTADO_ENVIOESTADISTICA
    {
        [XmlElement("SUBTOTAL")]
        public RESULTADO_ENVIOESTADISTICASUBTOTAL[] SUBTOTAL { get; set; }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class RESULTADO_ENVIOREVISIONENVIO
    {
        [XmlElement("REVISIONDTE")]
        public RESULTADO_ENVIOREVISIONENVIOREVISIONDTE[] REVISIONDTE { get; set; }
    }
}
