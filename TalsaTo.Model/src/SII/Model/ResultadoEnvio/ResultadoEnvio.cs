/*
 * Root of a submission result, grouping its identification, statistics and review sections, plus
 * the per-document review entry with folio, document type, status and detail. RESULTADO_ENVIO has
 * no XmlType or XmlRoot attribute, so the serializer uses the class name as its element name.
 */
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.ResultadoEnvio
{
    [Serializable]
    public class RESULTADO_ENVIO
    {
        private RESULTADO_ENVIOIDENTIFICACION iDENTIFICACIONField;
        private RESULTADO_ENVIOESTADISTICA eSTADISTICAField;
        private RESULTADO_ENVIOREVISIONENVIO rEVISIONENVIOField;

        public RESULTADO_ENVIOIDENTIFICACION IDENTIFICACION { get => iDENTIFICACIONField; set => iDENTIFICACIONField = value; }

        public RESULTADO_ENVIOESTADISTICA ESTADISTICA { get => eSTADISTICAField; set => eSTADISTICAField = value; }

        public RESULTADO_ENVIOREVISIONENVIO REVISIONENVIO { get => rEVISIONENVIOField; set => rEVISIONENVIOField = value; }
    }

    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RESULTADO_ENVIOREVISIONENVIOREVISIONDTE
    {

        /// <summary>
        /// FOLIO is unsigned and TIPODTE is a byte, so a negative folio or a type code above 255
        /// fails to deserialize.
        /// </summary>
        private uint fOLIOField;

        private byte tIPODTEField;

        private string eSTADOField;

        private string dETALLEField;

        public uint FOLIO { get => fOLIOField; set => fOLIOField = value; }

        public byte TIPODTE { get => tIPODTEField; set => tIPODTEField = value; }

        /// <summary>
        /// ESTADO and DETALLE stay free text, and their codes are not interpreted here.
        /// </summary>
        public string ESTADO { get => eSTADOField; set => eSTADOField = value; }

        public string DETALLE { get => dETALLEField; set => dETALLEField = value; }
    }
}
