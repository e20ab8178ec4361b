/*
 * Body of an LceCoCertif, which carries a whole LceCal, its own signature included, as one of its
 * elements. Beside it sit two identifier strings, an issue date, a signing timestamp and an ID
 * attribute. Nothing is validated, and null members are left out when serialized.
 */
using System;

namespace TalsaTo.SII.Model.IECV {
	
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sii.cl/SiiLce")]
	public class LceCoCertifDocumentoCoCertif {
		
		private string rutContribuyenteField;
		
		private System.DateTime fchEmisionField;
		
		private LceCal lceCalField;
		
		private string rutFirmanteDistribuidorField;
		
		private System.DateTime tmstFirmaField;
		
		private string idField;
		
		public string RutContribuyente {
			get {
				return this.rutContribuyenteField;
			}
			set {
				this.rutContribuyenteField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="date")]
		public System.DateTime FchEmision {
			get {
				return this.fchEmisionField;
			}
			set {
				this.fchEmisionField = value;
			}
		}
		
		/// <summary>
		/// The nested LceCal keeps its own Signature and version, so serializing this body also
		/// writes the inner document's signature element.
		/// </summary>
		public LceCal LceCal {
			get {
				return this.lceCalField;
			}
			set {
				this.lceCalField = value;
			}
		}
		
		public string RutFirmanteDistribuidor {
			get {
				return this.rutFirmanteDistribuidorField;
			}
			set {
				this.rutFirmanteDistribuidorField = value;
			}
		}
		
		public System.DateTime TmstFirma {
			get {
				return this.tmstFirmaField;
			}
			set {
				this.tmstFirmaField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
		public string ID {
			get {
				return this.idField;
			}
			set {
				this.idField = value;
			}
		}
	}
}
