/*
 * Header of an SII status response: the status and its text, an error code and its text, and an
 * attention number.
 */
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.EstadoDTE
{
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.sii.cl/XMLSchema")]
    public class RESPUESTARESP_HDR
    {
        private string eSTADOField;
        private string gLOSA_ESTADOField;
        private string eRR_CODEField;
        private string gLOSA_ERRField;
        private string nUM_ATENCIONField;

        /// <summary>
        /// Every element has an empty namespace, so the children are read and written unqualified
        /// even though the type sits in the XMLSchema namespace. All five values stay strings, so
        /// no code is parsed into a number here.
        /// </summary>
        [XmlElement(Namespace = "")]
        public string ESTADO { get => eSTADOField; set => eSTADOField = value; }

        [XmlElement(Namespace = "")]
        public string GLOSA_ESTADO { get => gLOSA_ESTADOField; set => gLOSA_ESTADOField = value; }

        [XmlElement(Namespace = "")]
        public string ERR_CODE { get => eRR_CODEField; set => eRR_CODEField = value; }

        [XmlElement(Namespace = "")]
        public string GLOSA_ERR { get => gLOSA_ERRField; set => gLOSA_ERRField = value; }

        [XmlElement(Namespace = "")]
        public string NUM_ATENCION { get => nUM_ATENCIONField; set => nUM_ATENCIONField = value; }
    }
}
