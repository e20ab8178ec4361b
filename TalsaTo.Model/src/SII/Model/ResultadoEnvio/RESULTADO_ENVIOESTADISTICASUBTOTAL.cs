/*
 * One subtotal row of a submission result: for one document type, how many documents were reported
 * and how many were rejected.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.ResultadoEnvio
{
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RESULTADO_ENVIOESTADISTICASUBTOTAL
    {

        /// <summary>
        /// The document type code is a byte; the counts are ints.
        /// </summary>
        private byte tIPODOCField;

        /// <summary>
        /// The reported and rejected counts are independent values, and nothing here checks that
        /// RECHAZO does not exceed INFORMADO.
        /// </summary>
        private int iNFORMADOField;

        private int rECHAZOField;

        public byte TIPODOC { get => tIPODOCField; set => tIPODOCField = value; }

        public int INFORMADO { get => iNFORMADOField; set => iNFORMADOField = value; }

        public int RECHAZO { get => rECHAZOField; set => rECHAZOField = value; }
    }
}
