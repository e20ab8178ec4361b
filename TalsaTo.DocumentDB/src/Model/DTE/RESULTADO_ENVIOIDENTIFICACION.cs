/*
 * Holds the identification block of a submission result as plain XML-bound properties with no
 * logic, which XmlSerializer reads and writes as child elements of the enclosing result element.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TalsaTo.DocumentDB.Model.DTE {
    /// <summary>
    /// Being anonymous, this type has no named XML type of its own and is only written inside its
    /// parent's element.
    /// </summary>
    [System.Serializable()]
    [XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    public class RESULTADO_ENVIOIDENTIFICACION {
        
        private string rUTEMISORField;
        private string rUTENVIAField;
        /// <summary>
        /// Bound as uint, so text that is not a whole number from 0 to 4294967295 makes
        /// deserialization fail.
        /// </summary>
        private uint tRACKIDField;
        private string tMSTRECEPCIONField;
        private string eSTADOField;

        public string RUTEMISOR {
            get {
                return this.rUTEMISORField;
            }
            set {
                this.rUTEMISORField = value;
            }
        }
        
        public string RUTENVIA {
            get {
                return this.rUTENVIAField;
            }
            set {
                this.rUTENVIAField = value;
            }
        }
        
        public uint TRACKID {
            get {
                return this.tRACKIDField;
            }
            set {
                this.tRACKIDField = value;
            }
        }
        
        public string TMSTRECEPCION {
            get {
                return this.tMSTRECEPCIONField;
            }
            set {
                this.tMSTRECEPCIONField = value;
            }
        }
        
        public string ESTADO {
            get {
                return this.eSTADOField;
            }
            set {
                this.eSTADOField = value;
            }
        }
    }
}
