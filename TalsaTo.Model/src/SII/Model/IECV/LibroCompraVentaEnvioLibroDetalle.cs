/*
 * Holds one detail entry for XML serialization: a document type and number, the counterpart's
 * identity, dates and a long run of amounts. Each value is stored exactly as set, with no
 * computation linking them. Amounts are strings typed as XSD integer kinds, so the caller supplies
 * already formatted digits. Value-typed members that may be absent are paired with XmlIgnore'd
 * Specified flags; XmlSerializer reads these to decide whether to write the element and sets them
 * when it reads one back. Null strings and null references are simply omitted, and two lists hold
 * the repeated IVANoRec and OtrosImp entries.
 */
using System;
using System.Collections.Generic;

namespace TalsaTo.SII.Model.IECV {
	/// <summary>
	/// The class has no XmlType or XmlRoot attribute, so its element name and namespace come from
	/// whichever property of a containing type refers to it.
	/// </summary>
	[System.SerializableAttribute()]
	public class LibroCompraVentaEnvioLibroDetalle {
		
		private string tpoDocField;
		
		private LibroCompraVentaEnvioLibroDetalleEmisor emisorField;
		
		/// <summary>
		/// emisorFieldSpecified and the other flags that back an XmlIgnore'd Specified property
		/// start false in a new instance. Their paired elements therefore stay out of the output
		/// until a caller sets the flag.
		/// </summary>
		private bool emisorFieldSpecified;
		
		private LibroCompraVentaEnvioLibroDetalleIndFactCompra indFactCompraField;
		
		private bool indFactCompraFieldSpecified;
		
		private string nroDocField;
		
		private LibroCompraVentaEnvioLibroDetalleAnulado anuladoField;
		
		private bool anuladoFieldSpecified;
		
		private LibroCompraVentaEnvioLibroDetalleOperacion operacionField;
		
		private bool operacionFieldSpecified;
		
		private LibroCompraVentaEnvioLibroDetalleTpoImp tpoImpField;
		
		private bool tpoImpFieldSpecified;
		
		private string tasaImpField;
		
		private bool tasaImpFieldSpecified;
		
		private string numIntField;
		
		private LibroCompraVentaEnvioLibroDetalleIndServicio indServicioField;
		
		private bool indServicioFieldSpecified;
		
		private LibroCompraVentaEnvioLibroDetalleIndSinCosto indSinCostoField;
		
		private bool indSinCostoFieldSpecified;
		
		private System.DateTime fchDocField;
		
		private bool fchDocFieldSpecified;
		
		private string cdgSIISucurField;
		
		private string rUTDocField;
		
		private string rznSocField;
		
		private LibroCompraVentaEnvioLibroDetalleExtranjero extranjeroField;
		
		private DoctoType tpoDocRefField;
		
		private bool tpoDocRefFieldSpecified;
		
		private string folioDocRefField;
		
		private string mntExeField;
		
		private string mntNetoField;
		
		private string mntIVAField;
		
		private string mntActivoFijoField;
		
		private string mntIVAActivoFijoField;
		
		/// <summary>
		/// Both lists start null, so a caller must assign a list before adding items. A null or
		/// empty list writes no IVANoRec element at all.
		/// </summary>
		private System.Collections.Generic.List<LibroCompraVentaEnvioLibroDetalleIVANoRec> iVANoRecField;
		
		private string iVAUsoComunField;
		
		private string iVAFueraPlazoField;
		
		private string iVAPropioField;
		
		private string iVATercerosField;
		
		private string ley18211Field;
		
		private System.Collections.Generic.List<LibroCompraVentaEnvioLibroDetalleOtrosImp> otrosImpField;
		
		private string mntSinCredField;
		
		private string iVARetTotalField;
		
		private string iVARetParcialField;
		
		private string credECField;
		
		private string depEnvaseField;
		
		private LibroCompraVentaEnvioLibroDetalleLiquidaciones liquidacionesField;
		
		private string mntTotalField;
		
		private string iVANoRetenidoField;
		
		private string mntNoFactField;
		
		private string mntPeriodoField;
		
		private string psjNacField;
		
		private string psjIntField;
		
		private string tabPurosField;
		
		private string tabCigarrillosField;
		
		private string tabElaboradoField;
		
		private string impVehiculoField;
		
		/// <summary>
		/// TpoDoc has no DataType, so it is written as plain text exactly as stored; nothing checks
		/// that it holds a number.
		/// </summary>
		public string TpoDoc {
			get {
				return this.tpoDocField;
			}
			set {
				this.tpoDocField = value;
			}
		}
		
		public LibroCompraVentaEnvioLibroDetalleEmisor Emisor {
			get {
				return this.emisorField;
			}
			set {
				this.emisorField = value;
			}
		}
		
		/// <summary>
		/// XmlSerializer looks for a bool property named after the element plus Specified. When it
		/// is false, Emisor is skipped on write whatever Emisor holds; on read, it is set true if
		/// the element was present. XmlIgnore stops the flag itself from becoming an element.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool EmisorSpecified {
			get {
				return this.emisorFieldSpecified;
			}
			set {
				this.emisorFieldSpecified = value;
			}
		}
		
		public LibroCompraVentaEnvioLibroDetalleIndFactCompra IndFactCompra {
			get {
				return this.indFactCompraField;
			}
			set {
				this.indFactCompraField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IndFactCompraSpecified {
			get {
				return this.indFactCompraFieldSpecified;
			}
			set {
				this.indFactCompraFieldSpecified = value;
			}
		}
		
		/// <summary>
		/// positiveInteger means the text should be digits with a value of at least 1, so "0" or
		/// "-3" do not fit the schema. The setter itself stores any string.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
		public string NroDoc {
			get {
				return this.nroDocField;
			}
			set {
				this.nroDocField = value;
			}
		}
		
		public LibroCompraVentaEnvioLibroDetalleAnulado Anulado {
			get {
				return this.anuladoField;
			}
			set {
				this.anuladoField = value;
			}
		}
		
		/// <summary>
		/// The same Specified rule as EmisorSpecified applies: setting Anulado alone does not get
		/// it written.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool AnuladoSpecified {
			get {
				return this.anuladoFieldSpecified;
			}
			set {
				this.anuladoFieldSpecified = value;
			}
		}
		
		public LibroCompraVentaEnvioLibroDetalleOperacion Operacion {
			get {
				return this.operacionField;
			}
			set {
				this.operacionField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool OperacionSpecified {
			get {
				return this.operacionFieldSpecified;
			}
			set {
				this.operacionFieldSpecified = value;
			}
		}
		
		public LibroCompraVentaEnvioLibroDetalleTpoImp TpoImp {
			get {
				return this.tpoImpField;
			}
			set {
				this.tpoImpField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool TpoImpSpecified {
			get {
				return this.tpoImpFieldSpecified;
			}
			set {
				this.tpoImpFieldSpecified = value;
			}
		}
		
		/// <summary>
		/// TasaImp has no Specified property of its own, so it is written whenever it is non-null
		/// and omitted when null.
		/// </summary>
		public string TasaImp {
			get {
				return this.tasaImpField;
			}
			set {
				this.tasaImpField = value;
			}
		}
		
		/// <summary>
		/// NumInt carries no DataType and no range rule here; any non-null string is written as
		/// given.
		/// </summary>
		public string NumInt {
			get {
				return this.numIntField;
			}
			set {
				this.numIntField = value;
			}
		}
		
		public LibroCompraVentaEnvioLibroDetalleIndServicio IndServicio {
			get {
				return this.indServicioField;
			}
			set {
				this.indServicioField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IndServicioSpecified {
			get {
				return this.indServicioFieldSpecified;
			}
			set {
				this.indServicioFieldSpecified = value;
			}
		}
		
		public LibroCompraVentaEnvioLibroDetalleIndSinCosto IndSinCosto {
			get {
				return this.indSinCostoField;
			}
			set {
				this.indSinCostoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool IndSinCostoSpecified {
			get {
				return this.indSinCostoFieldSpecified;
			}
			set {
				this.indSinCostoFieldSpecified = value;
			}
		}
		
		/// <summary>
		/// DataType date writes only the calendar part, so a value at 14:30 loses its time on the
		/// way out and reads back at midnight. An FchDoc that was never set is DateTime.MinValue.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="date")]
		public System.DateTime FchDoc {
			get {
				return this.fchDocField;
			}
			set {
				this.fchDocField = value;
			}
		}
		
		/// <summary>
		/// This must be set true for FchDoc to be written. A DateTime cannot be null, so this flag
		/// is the only way to leave the element out.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool FchDocSpecified {
			get {
				return this.fchDocFieldSpecified;
			}
			set {
				this.fchDocFieldSpecified = value;
			}
		}
		
		/// <summary>
		/// CdgSIISucur is positiveInteger text, so "1" is the lowest value that fits; null omits
		/// it.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
		public string CdgSIISucur {
			get {
				return this.cdgSIISucurField;
			}
			set {
				this.cdgSIISucurField = value;
			}
		}
		
		public string RUTDoc {
			get {
				return this.rUTDocField;
			}
			set {
				this.rUTDocField = value;
			}
		}
		
		public string RznSoc {
			get {
				return this.rznSocField;
			}
			set {
				this.rznSocField = value;
			}
		}
		
		/// <summary>
		/// Extranjero is a nested element holding NumId and Nacionalidad; leaving it null omits it
		/// entirely.
		/// </summary>
		public LibroCompraVentaEnvioLibroDetalleExtranjero Extranjero {
			get {
				return this.extranjeroField;
			}
			set {
				this.extranjeroField = value;
			}
		}
		
		public DoctoType TpoDocRef {
			get {
				return this.tpoDocRefField;
			}
			set {
				this.tpoDocRefField = value;
			}
		}
		
		/// <summary>
		/// This flag gates only TpoDocRef. FolioDocRef below is a separate string written whenever
		/// it is non-null, so either can be emitted without the other.
		/// </summary>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool TpoDocRefSpecified {
			get {
				return this.tpoDocRefFieldSpecified;
			}
			set {
				this.tpoDocRefFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
		public string FolioDocRef {
			get {
				return this.folioDocRefField;
			}
			set {
				this.folioDocRefField = value;
			}
		}
		
		/// <summary>
		/// The amounts below hold text, not numbers. The integer type allows a sign, so "-1500"
		/// fits, while the nonNegativeInteger ones accept "0" but not "-1". The caller must pass
		/// plain digits, for example "1500" rather than "1.500" or "1500.0"; this class does no sum
		/// or conversion.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string MntExe {
			get {
				return this.mntExeField;
			}
			set {
				this.mntExeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string MntNeto {
			get {
				return this.mntNetoField;
			}
			set {
				this.mntNetoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string MntIVA {
			get {
				return this.mntIVAField;
			}
			set {
				this.mntIVAField = value;
			}
		}
		
		/// <summary>
		/// Unlike MntNeto, this amount's schema type rules out a leading minus sign.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string MntActivoFijo {
			get {
				return this.mntActivoFijoField;
			}
			set {
				this.mntActivoFijoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string MntIVAActivoFijo {
			get {
				return this.mntIVAActivoFijoField;
			}
			set {
				this.mntIVAActivoFijoField = value;
			}
		}
		
		/// <summary>
		/// With XmlElement on a list, each item is written as its own IVANoRec element directly
		/// inside the detail, with no wrapping element, so two items give two sibling IVANoRec
		/// elements. Deserializing collects the repeated elements back into the list.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("IVANoRec")]
		public System.Collections.Generic.List<LibroCompraVentaEnvioLibroDetalleIVANoRec> IVANoRec {
			get {
				return this.iVANoRecField;
			}
			set {
				this.iVANoRecField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string IVAUsoComun {
			get {
				return this.iVAUsoComunField;
			}
			set {
				this.iVAUsoComunField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string IVAFueraPlazo {
			get {
				return this.iVAFueraPlazoField;
			}
			set {
				this.iVAFueraPlazoField = value;
			}
		}
		
		/// <summary>
		/// IVAPropio and IVATerceros are integer text, so unlike the IVA amounts just above them
		/// they may carry a minus sign.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string IVAPropio {
			get {
				return this.iVAPropioField;
			}
			set {
				this.iVAPropioField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string IVATerceros {
			get {
				return this.iVATercerosField;
			}
			set {
				this.iVATercerosField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string Ley18211 {
			get {
				return this.ley18211Field;
			}
			set {
				this.ley18211Field = value;
			}
		}
		
		/// <summary>
		/// OtrosImp uses the same flat repeated-element layout as IVANoRec, and each item carries
		/// its own CodImp, TasaImp and MntImp.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("OtrosImp")]
		public System.Collections.Generic.List<LibroCompraVentaEnvioLibroDetalleOtrosImp> OtrosImp {
			get {
				return this.otrosImpField;
			}
			set {
				this.otrosImpField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string MntSinCred {
			get {
				return this.mntSinCredField;
			}
			set {
				this.mntSinCredField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string IVARetTotal {
			get {
				return this.iVARetTotalField;
			}
			set {
				this.iVARetTotalField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string IVARetParcial {
			get {
				return this.iVARetParcialField;
			}
			set {
				this.iVARetParcialField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string CredEC {
			get {
				return this.credECField;
			}
			set {
				this.credECField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string DepEnvase {
			get {
				return this.depEnvaseField;
			}
			set {
				this.depEnvaseField = value;
			}
		}
		
		/// <summary>
		/// Liquidaciones is a single optional nested element, not a list; null leaves it out.
		/// </summary>
		public LibroCompraVentaEnvioLibroDetalleLiquidaciones Liquidaciones {
			get {
				return this.liquidacionesField;
			}
			set {
				this.liquidacionesField = value;
			}
		}
		
		/// <summary>
		/// MntTotal is stored on its own and nothing here derives it from the other amounts. After
		/// MntNeto changes from "1000" to "1200", MntTotal still holds whatever was last assigned
		/// to it.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string MntTotal {
			get {
				return this.mntTotalField;
			}
			set {
				this.mntTotalField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string IVANoRetenido {
			get {
				return this.iVANoRetenidoField;
			}
			set {
				this.iVANoRetenidoField = value;
			}
		}
		
		/// <summary>
		/// MntNoFact and MntPeriodo are integer text and may be negative.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string MntNoFact {
			get {
				return this.mntNoFactField;
			}
			set {
				this.mntNoFactField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public string MntPeriodo {
			get {
				return this.mntPeriodoField;
			}
			set {
				this.mntPeriodoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string PsjNac {
			get {
				return this.psjNacField;
			}
			set {
				this.psjNacField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string PsjInt {
			get {
				return this.psjIntField;
			}
			set {
				this.psjIntField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string TabPuros {
			get {
				return this.tabPurosField;
			}
			set {
				this.tabPurosField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string TabCigarrillos {
			get {
				return this.tabCigarrillosField;
			}
			set {
				this.tabCigarrillosField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string TabElaborado {
			get {
				return this.tabElaboradoField;
			}
			set {
				this.tabElaboradoField = value;
			}
		}
		
		/// <summary>
		/// ImpVehiculo, the last element, is nonNegativeInteger text like the amounts just before
		/// it; null omits it.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string ImpVehiculo {
			get {
				return this.impVehiculoField;
			}
			set {
				this.impVehiculoField = value;
			}
		}
	}
}
