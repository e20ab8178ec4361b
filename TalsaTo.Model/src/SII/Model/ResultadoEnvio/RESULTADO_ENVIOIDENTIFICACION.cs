/*
 * Identification block of a submission result: the sender and submitter RUTs, the track id, the
 * reception timestamp and the status.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.ResultadoEnvio
{
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RESULTADO_ENVIOIDENTIFICACION
    {

        private string rUTEMISORField;

        private string rUTENVIAField;

        /// <summary>
        /// As a ulong, the track id must be a non-negative integer, and XmlSerializer fails when
        /// reading text that does not parse as one.
        /// </summary>
        private ulong tRACKIDField;

        /// <summary>
        /// The reception timestamp stays a string, so its format is never parsed or checked here.
        /// </summary>
        private string tMSTRECEPCIONField;

        private string eSTADOField;

        public string RUTEMISOR { get => rUTEMISORField; set => rUTEMISORField = value; }

        public string RUTENVIA { get => rUTENVIAField; set => rUTENVIAField = value; }

        public ulong TRACKID { get => tRACKIDField; set => tRACKIDField = value; }

        public string TMSTRECEPCION { get => tMSTRECEPCIONField; set => tMSTRECEPCIONField = value; }

        public string ESTADO { get => eSTADOField; set => eSTADOField = value; }
    }
}
