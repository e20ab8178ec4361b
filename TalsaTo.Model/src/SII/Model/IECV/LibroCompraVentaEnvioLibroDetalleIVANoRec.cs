/*
 * One IVANoRec entry of a detail: a code and its amount, written as a pair inside each repeated
 * IVANoRec element.
 */
namespace TalsaTo.SII.Model.IECV {
	
	
	[System.SerializableAttribute()]
	public class LibroCompraVentaEnvioLibroDetalleIVANoRec {
		
		private LibroCompraVentaEnvioLibroDetalleIVANoRecCodIVANoRec codIVANoRecField;
		
		private string mntIVANoRecField;
		
		public LibroCompraVentaEnvioLibroDetalleIVANoRecCodIVANoRec CodIVANoRec {
			get {
				return this.codIVANoRecField;
			}
			set {
				this.codIVANoRecField = value;
			}
		}
		
		/// <summary>
		/// This is nonNegativeInteger text: "0" fits the schema, "-1" does not.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string MntIVANoRec {
			get {
				return this.mntIVANoRecField;
			}
			set {
				this.mntIVANoRecField = value;
			}
		}
	}
}
