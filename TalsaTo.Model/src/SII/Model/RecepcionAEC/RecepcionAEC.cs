/*
 * Maps the RECEPCIONAEC XML reply, read or written by XmlSerializer, to six properties: sender and
 * company identifiers, file name, timestamp, a numeric status and a numeric track id. Each
 * property only reads or writes its backing field.
 */
using System;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.RecepcionAEC
{
    /// <summary>
    /// The empty root namespace means the RECEPCIONAEC element is matched only when it carries no
    /// XML namespace.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.SerializableAttribute()]
    public class RECEPCIONAEC
    {
        private string rUTSENDERField;
        private string rUTCOMPANYField;
        private string fILEField;
        private string tIMESTAMPField;
        /// <summary>
        /// As a byte, STATUS accepts 0 to 255; a larger or non-numeric value in the XML makes
        /// deserialization fail.
        /// </summary>
        private byte sTATUSField;
        /// <summary>
        /// Stored as a long, so any track id within the 64-bit signed range parses.
        /// </summary>
        private long tRACKIDField;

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

        public byte STATUS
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

        public long TRACKID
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
