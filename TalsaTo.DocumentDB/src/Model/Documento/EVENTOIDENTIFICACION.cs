/*
 * Identifies the document an event refers to by its ID, issuer, document type code and a timestamp
 * string, each serialized as a child element of EVENTO's IDENTIFICACION element.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TalsaTo.DocumentDB.Model.Documento {
    [System.Serializable()]
    [XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    public class EVENTOIDENTIFICACION {
        
        private uint dOCUMENTOIDField;
        private string rUTEMISORField;
        private byte tIPODOCField;
        private string tMSTField;

        public uint DOCUMENTOID {
            get {
                return this.dOCUMENTOIDField;
            }
            set {
                this.dOCUMENTOIDField = value;
            }
        }
        
        public string RUTEMISOR {
            get {
                return this.rUTEMISORField;
            }
            set {
                this.rUTEMISORField = value;
            }
        }
        
        /// <summary>
        /// Byte-typed, so only codes 0 to 255 deserialize, and larger or negative values make
        /// reading fail.
        /// </summary>
        public byte TIPODOC {
            get {
                return this.tIPODOCField;
            }
            set {
                this.tIPODOCField = value;
            }
        }
        
        /// <summary>
        /// Kept as raw text, so no date format is checked when reading.
        /// </summary>
        public string TMST {
            get {
                return this.tMSTField;
            }
            set {
                this.tMSTField = value;
            }
        }
    }
}
