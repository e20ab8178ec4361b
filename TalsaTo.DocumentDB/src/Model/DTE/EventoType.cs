/*
 * Declares two enums whose members map through XmlEnum to the text of their own numeric value, so
 * XML carries "1" to "4" rather than member names.
 */
using System;
using System.Xml.Serialization;

namespace TalsaTo.DocumentDB.Model.DTE
{
    [Serializable]
    public enum StatusType
    {
        [XmlEnum("1")]
        RUNNING = 1,
        [XmlEnum("2")]
        PENDING = 2,
        [XmlEnum("3")]
        FINISHED = 3,
        [XmlEnum("4")]
        ERROR = 4
    };

    [Serializable]
    public enum EventoType
    {
        [XmlEnum("1")]
        RECIBIDO = 1,
        [XmlEnum("2")]
        FIRMADO = 2,
        [XmlEnum("3")]
        TIMBRADO = 3,
        [XmlEnum("4")]
        PUBLICADO = 4
    };
}
