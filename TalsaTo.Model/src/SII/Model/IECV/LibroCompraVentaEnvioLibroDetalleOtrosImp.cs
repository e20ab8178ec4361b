/*
 * One OtrosImp entry of a detail: a CodImp code, a rate and an amount. A detail may hold several.
 */
namespace TalsaTo.SII.Model.IECV {
	
	
	[System.SerializableAttribute()]
	public class LibroCompraVentaEnvioLibroDetalleOtrosImp {
		
		private ImptoType codImpField;
		
		private string tasaImpField;
		
		private string mntImpField;
		
		public ImptoType CodImp {
			get {
				return this.codImpField;
			}
			set {
				this.codImpField = value;
			}
		}
		
		public string TasaImp {
			get {
				return this.tasaImpField;
			}
			set {
				this.tasaImpField = value;
			}
		}
		
		/// <summary>
		/// MntImp is integer text and may be negative; TasaImp has no DataType and is written as
		/// given.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string MntImp {
			get {
				return this.mntImpField;
			}
			set {
				this.mntImpField = value;
			}
		}
	}
}
