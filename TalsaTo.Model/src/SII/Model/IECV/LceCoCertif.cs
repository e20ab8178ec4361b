/*
 * Root LceCoCertif element in the SiiLce namespace, built the same way as LceCal. It holds a
 * DocumentoCoCertif body, an XML Signature element that is omitted when null, and a version
 * attribute that is always written.
 */
namespace TalsaTo.SII.Model.IECV {
	
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sii.cl/SiiLce")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.sii.cl/SiiLce", IsNullable=false)]
	public class LceCoCertif {
		
		private LceCoCertifDocumentoCoCertif documentoCoCertifField;
		
		private SignatureType signatureField;
		
		private decimal versionField;
		
		public LceCoCertif() {
			// The default version is 1.0, parsed with the invariant culture so a thread culture
			// with a comma decimal separator cannot change it. A version attribute read back
			// overrides it.
			this.versionField = decimal.Parse("1.0", System.Globalization.CultureInfo.InvariantCulture);
		}
		
		public LceCoCertifDocumentoCoCertif DocumentoCoCertif {
			get {
				return this.documentoCoCertifField;
			}
			set {
				this.documentoCoCertifField = value;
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
