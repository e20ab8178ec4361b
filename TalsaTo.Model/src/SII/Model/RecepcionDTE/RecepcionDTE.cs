/*
 * Maps the RECEPCIONDTE reply to six string properties: sender, company, file name, timestamp,
 * status and track id, each reading or writing its own field.
 */
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.RecepcionDTE
{
    /// <summary>
    /// Without an XmlRoot attribute the root element name defaults to the class name, RECEPCIONDTE.
    /// </summary>
    [System.SerializableAttribute()]
    public class RECEPCIONDTE
    {
        private string rUTSENDERField;

        private string rUTCOMPANYField;

        private string fILEField;

        private string tIMESTAMPField;

        /// <summary>
        /// STATUS and TRACKID are strings here, unlike the numeric types in RECEPCIONAEC, so any
        /// text is accepted and callers must parse or compare it themselves.
        /// </summary>
        private string sTATUSField;

        private string tRACKIDField;

        public string RUTSENDER
        {
            get
            {
                return this.rUTSENDERField;
            }
            set
            {
                this.rUTSENDERField = value;
            }
        }

        public string RUTCOMPANY
        {
            get
            {
                return this.rUTCOMPANYField;
            }
            set
            {
                this.rUTCOMPANYField = value;
            }
        }

        public string FILE
        {
            get
            {
                return this.fILEField;
            }
            set
            {
                this.fILEField = value;
            }
        }

        public string TIMESTAMP
        {
            get
            {
                return this.tIMESTAMPField;
            }
            set
            {
                this.tIMESTAMPField = value;
            }
        }

        public string STATUS
        {
            get
            {
                return this.sTATUSField;
            }
            set
            {
                this.sTATUSField = value;
            }
        }

        public string TRACKID
        {
            get
            {
                return this.tRACKIDField;
            }
            set
            {
                this.tRACKIDField = value;
            }
        }
    }


}
