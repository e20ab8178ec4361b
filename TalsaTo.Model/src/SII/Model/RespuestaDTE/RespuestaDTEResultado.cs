// SII schema RespuestaEnvioDTE_v10, generated once with Mono xsd from ../shared/sii-xsd/RespuestaEnvioDTE_v10.xsd; the rest is in RespuestaDTE.cs.
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.RespuestaDTE
{
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    [XmlRoot(Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
    public partial class RespuestaDTE
    {
        /// <summary>
        /// RespuestaDTE's Resultado carries the ID that Firmar signs over; the signature covers
        /// this element.
        /// </summary>
        public RespuestaDTEResultado Resultado { get; set; }
        /// <summary>
        /// Signature is written in the xmldsig namespace, even though the containing class sits in
        /// SiiDte.
        /// </summary>
        [XmlElement(Namespace="http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature { get; set; }
        /// <summary>
        /// version is an attribute that starts at 1.0 on each new instance.
        /// </summary>
        [XmlAttribute]
        public decimal version { get; set; } = ((decimal)(1.0m));
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public partial class RespuestaDTEResultado
    {
        public RespuestaDTEResultadoCaratula Caratula { get; set; }
        /// <summary>
        /// Items holds both kinds of element in document order, and the element name picks the
        /// class. A RecepcionEnvio is read as RespuestaDTEResultadoRecepcionEnvio and a
        /// ResultadoDTE as RespuestaDTEResultadoResultadoDTE, so callers must test each item's
        /// type.
        /// </summary>
        [XmlElement("RecepcionEnvio", typeof(RespuestaDTEResultadoRecepcionEnvio))]
        [XmlElement("ResultadoDTE", typeof(RespuestaDTEResultadoResultadoDTE))]
        public object[] Items { get; set; }
        /// <summary>
        /// Firmar builds its reference as # followed by this ID, so the ID must be set before
        /// signing.
        /// </summary>
        [XmlAttribute(DataType="ID")]
        public string ID { get; set; }
    }

    /// <summary>
    /// Codes map through their XmlEnum text, and reading a code that is not listed makes
    /// deserialization fail.
    /// </summary>
    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum RespuestaDTEResultadoRecepcionEnvioEstadoRecepEnv
    {
        [XmlEnum("0")]
        Item0,
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
        [XmlEnum("3")]
        Item3,
        [XmlEnum("90")]
        Item90,
        [XmlEnum("91")]
        Item91,
        [XmlEnum("99")]
        Item99,
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum RespuestaDTEResultadoResultadoDTEEstadoDTE
    {
        [XmlEnum("0")]
        Item0,
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
    }

    [XmlType(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
    public enum RespuestaDTEResultadoRecepcionEnvioRecepcionDTEEstadoRecepDTE
    {
        [XmlEnum("0")]
        Item0,
        [XmlEnum("1")]
        Item1,
        [XmlEnum("2")]
        Item2,
        [XmlEnum("3")]
        Item3,
        [XmlEnum("4")]
        Item4,
        /// <summary>
        /// The member named Item5 maps to the text 99, so a received state of 99 reads as Item5,
        /// not as Item99 as in the envelope states.
        /// </summary>
        [XmlEnum("99")]
        Item5,
    }
}
