/*
 * Root LceCal element in the SiiLce namespace. It holds a DocumentoCal body, then a Signature
 * element in the W3C XML Signature namespace, plus a decimal version attribute. XmlSerializer
 * writes Signature only when it is non-null, but version is a decimal and is always written.
 */
namespace TalsaTo.SII.Model.IECV {
	
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sii.cl/SiiLce")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.sii.cl/SiiLce", IsNullable=false)]
	public class LceCal {
		
		private LceCalDocumentoCal documentoCalField;
		
		private SignatureType signatureField;
		
		private decimal versionField;
		
		public LceCal() {
			// Parsing with the invariant culture keeps the default at exactly 1.0 whatever the
			// thread culture is; a version attribute read back replaces it.
			this.versionField = decimal.Parse("1.0", System.Globalization.CultureInfo.InvariantCulture);
		}
		
		public LceCalDocumentoCal DocumentoCal {
			get {
				return this.documentoCalField;
			}
			set {
				this.documentoCalField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.w3.org/2000/09/xmldsig#")]
		public SignatureType Signature {
			get {
				return this.signatureField;
			}
			set {
				this.signatureField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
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
