/*
 * Describes one event on a document: an identification block, an event type and a remark, plus two
 * values. XmlSerializer maps the first three properties to child elements and maps evento_id and
 * version to attributes. Because the class is also marked as an XML root, it can be read or
 * written on its own as a whole document with no namespace.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace TalsaTo.DocumentDB.Model.Documento {
    [System.Serializable()]
    [XmlTypeAttribute(AnonymousType = true)]
    [DesignerCategoryAttribute("code")]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class EVENTO {
        
        private EVENTOIDENTIFICACION iDENTIFICACIONField;
        private string tIPOEVENTOField;
        private string oBSERVACIONField;
        private string evento_idField;
        private decimal versionField;

        public EVENTOIDENTIFICACION IDENTIFICACION {
            get {
                return this.iDENTIFICACIONField;
            }
            set {
                this.iDENTIFICACIONField = value;
            }
        }
        
        public string TIPOEVENTO {
            get {
                return this.tIPOEVENTOField;
            }
            set {
                this.tIPOEVENTOField = value;
            }
        }
        
        public string OBSERVACION {
            get {
                return this.oBSERVACIONField;
            }
            set {
                this.oBSERVACIONField = value;
            }
        }
        
        [XmlAttributeAttribute()]
        public string evento_id {
            get {
                return this.evento_idField;
            }
            set {
                this.evento_idField = value;
            }
        }
        
        /// <summary>
        /// Bound as a decimal attribute, so a version attribute whose text is not a valid decimal
        /// number makes deserialization fail.
        /// </summary>
        [XmlAttributeAttribute()]
        public decimal version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
    }
}
