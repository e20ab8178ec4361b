using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.ResultadoEnvio
{
    /// <summary>
    /// One line of submission statistics per document type: reported and rejected counts.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RESULTADO_ENVIOESTADISTICASUBTOTAL
    {

        /// <summary>
        /// Counts are bytes, so values over 255 fail to deserialize.
        /// </summary>
        private byte tIPODOCField;

        private byte iNFORMADOField;

        private byte rECHAZOField;

        public byte TIPODOC { get => tIPODOCField; set => tIPODOCField = value; }

        public byte INFORMADO { get => iNFORMADOField; set => iNFORMADOField = value; }

        public byte RECHAZO { get => rECHAZOField; set => rECHAZOField = value; }
    }
}
