/*
 * Wraps one DTE with its viewing and acceptance tracking so it can be written as XML or as JSON.
 * The DTE is an element in the SII namespace, and Visto and Estado are XML attributes. The four
 * dates go through EpochDateTimeConverter when serialized with Json.NET.
 */
using Core.CustomAttributes;
using TalsaTo.SII.Model.DTE;
using Microsoft.WindowsAzure.Storage.Table;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model
{
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class DocumentDB
    {
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://www.sii.cl/SiiDte")]
        public DTE.DTE DTE { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Visto { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Estado { get; set; }

        /// <summary>
        /// An unset date stays DateTime.MinValue, so this date and the next three always carry a
        /// value, even for a document never seen, accepted or rejected.
        /// </summary>
        [JsonConverter(typeof(Core.CustomAttributes.EpochDateTimeConverter))]
        public DateTime FechaCreacion { get; set; }

        [JsonConverter(typeof(Core.CustomAttributes.EpochDateTimeConverter))]
        public DateTime FechaVisto { get; set; }

        [JsonConverter(typeof(Core.CustomAttributes.EpochDateTimeConverter))]
        public DateTime FechaAceptado { get; set; }

        [JsonConverter(typeof(Core.CustomAttributes.EpochDateTimeConverter))]
        public DateTime FechaRechazado { get; set; }
    }
}
