/*
 * Holds the identity number and nationality written inside a detail's Extranjero element; each
 * string is omitted when null.
 */
namespace TalsaTo.SII.Model.IECV {
	
	
	[System.SerializableAttribute()]
	public class LibroCompraVentaEnvioLibroDetalleExtranjero {
		
		private string numIdField;
		
		private string nacionalidadField;
		
		public string NumId {
			get {
				return this.numIdField;
			}
			set {
				this.numIdField = value;
			}
		}
		
		public string Nacionalidad {
			get {
				return this.nacionalidadField;
			}
			set {
				this.nacionalidadField = value;
			}
		}
	}
}
