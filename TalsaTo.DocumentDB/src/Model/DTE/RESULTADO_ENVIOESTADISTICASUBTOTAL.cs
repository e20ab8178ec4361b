using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TalsaTo.DocumentDB.Model.DTE {
    /// <summary>
    /// Serialized as an anonymous XML type, so it only appears nested inside its parent element.
    /// The document type code is a byte; the counts are ints.
    /// </summary>
    [System.Serializable()]
    [XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    public class RESULTADO_ENVIOESTADISTICASUBTOTAL {
        
        private byte tIPODOCField;
        private int iNFORMADOField;
        private int aCEPTAField;

        /// <summary>
        /// Plain byte code for the document type, not an enum, so any value from 0 to 255
        /// round-trips unchecked.
        /// </summary>
        public byte TIPODOC {
            get {
                return this.tIPODOCField;
            }
            set {
                this.tIPODOCField = value;
            }
        }
        
        public int INFORMADO {
            get {
                return this.iNFORMADOField;
            }
            set {
                this.iNFORMADOField = value;
            }
        }
        
        public int ACEPTA {
            get {
                return this.aCEPTAField;
            }
            set {
                this.aCEPTAField = value;
            }
        }
    }
}
