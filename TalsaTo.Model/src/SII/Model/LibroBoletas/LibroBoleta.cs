namespace TalsaTo.SII.Model.LibroBoletas {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.sii.cl/SiiDte", IsNullable=false)]
	public class LibroBoleta {
		
		private LibroBoletaEnvioLibro envioLibroField;
		
		private SignatureType signatureField;
		
		private decimal versionField;
		
		public LibroBoleta() {
			this.versionField = decimal.Parse("1.0", System.Globalization.CultureInfo.InvariantCulture);
		}
		
		public LibroBoletaEnvioLibro EnvioLibro {
			get {
				return this.envioLibroField;
			}
			set {
				this.envioLibroField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Namespace="http://www.sii.cl/SiiDte")]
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
