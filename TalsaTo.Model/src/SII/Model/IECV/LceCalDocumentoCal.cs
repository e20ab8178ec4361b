/*
 * Body of an LceCal: seven elements and an ID attribute, each a plain stored value with no check
 * or derivation. Null strings and null reference-typed members are left out of the XML. The two
 * DateTime members cannot be null, so they are always written, as DateTime.MinValue if never set.
 */
using System;

namespace TalsaTo.SII.Model.IECV {
	
	
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sii.cl/SiiLce")]
	public class LceCalDocumentoCal {
		
		private string rutDistribuidorField;
		
		private LceCalDocumentoCalTipoCertificado tipoCertificadoField;
		
		private LceCalDocumentoCalClase claseField;
		
		private LceCalDocumentoCalTipoLCE tipoLCEField;
		
		private System.DateTime fchEmisionField;
		
		private string periodoVigenciaField;
		
		private System.DateTime tmstFirmaField;
		
		private string idField;
		
		public string RutDistribuidor {
			get {
				return this.rutDistribuidorField;
			}
			set {
				this.rutDistribuidorField = value;
			}
		}
		
		public LceCalDocumentoCalTipoCertificado TipoCertificado {
			get {
				return this.tipoCertificadoField;
			}
			set {
				this.tipoCertificadoField = value;
			}
		}
		
		public LceCalDocumentoCalClase Clase {
			get {
				return this.claseField;
			}
			set {
				this.claseField = value;
			}
		}
		
		public LceCalDocumentoCalTipoLCE TipoLCE {
			get {
				return this.tipoLCEField;
			}
			set {
				this.tipoLCEField = value;
			}
		}
		
		/// <summary>
		/// The date type writes only the day; any time of day is dropped.
		/// </summary>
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
		/// gYear: the string should hold a year alone, with no month or day. It is stored
		/// unchecked.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(DataType="gYear")]
		public string PeriodoVigencia {
			get {
				return this.periodoVigenciaField;
			}
			set {
				this.periodoVigenciaField = value;
			}
		}
		
		/// <summary>
		/// With no DataType, TmstFirma is written as a full date and time, unlike FchEmision.
		/// </summary>
		public System.DateTime TmstFirma {
			get {
				return this.tmstFirmaField;
			}
			set {
				this.tmstFirmaField = value;
			}
		}
		
		/// <summary>
		/// Under the XSD ID type the value must be an NCName, so it cannot start with a digit, and
		/// it must be unique in the document.
		/// </summary>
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
