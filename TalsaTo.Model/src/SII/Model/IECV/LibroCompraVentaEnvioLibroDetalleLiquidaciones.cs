/*
 * Nested Liquidaciones element of a detail: an issuer identifier and three amounts, each stored as
 * given and omitted when null.
 */
namespace TalsaTo.SII.Model.IECV {
	
	
	[System.SerializableAttribute()]
	public class LibroCompraVentaEnvioLibroDetalleLiquidaciones {
		
		private string rutEmisorField;
		
		private string valComNetoField;
		
		private string valComExeField;
		
		private string valComIVAField;
		
		public string RutEmisor {
			get {
				return this.rutEmisorField;
			}
			set {
				this.rutEmisorField = value;
			}
		}
		
		/// <summary>
		/// The three amounts are integer text, so a leading minus such as "-250" fits the schema;
		/// they take plain digits with no separators.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string ValComNeto {
			get {
				return this.valComNetoField;
			}
			set {
				this.valComNetoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string ValComExe {
			get {
				return this.valComExeField;
			}
			set {
				this.valComExeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string ValComIVA {
			get {
				return this.valComIVAField;
			}
			set {
				this.valComIVAField = value;
			}
		}
	}
}
