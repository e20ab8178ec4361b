using System;

namespace TalsaTo.SII.Model.LibroBoletas {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
	public class LibroBoletaEnvioLibroCaratula {
		
		private string rutEmisorLibroField;
		
		private string rutEnviaField;
		
		private string periodoTributarioField;
		
		private System.DateTime fchResolField;
		
		private string nroResolField;
		
		private LibroBoletaEnvioLibroCaratulaTipoLibro tipoLibroField;
		
		private LibroBoletaEnvioLibroCaratulaTipoEnvio tipoEnvioField;
		
		private bool tipoEnvioFieldSpecified;
		
		private string nroSegmentoField;
		
		private string folioNotificacionField;
		
		public string RutEmisorLibro {
			get {
				return this.rutEmisorLibroField;
			}
			set {
				this.rutEmisorLibroField = value;
			}
		}
		
		public string RutEnvia {
			get {
				return this.rutEnviaField;
			}
			set {
				this.rutEnviaField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="gYearMonth")]
		public string PeriodoTributario {
			get {
				return this.periodoTributarioField;
			}
			set {
				this.periodoTributarioField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="date")]
		public System.DateTime FchResol {
			get {
				return this.fchResolField;
			}
			set {
				this.fchResolField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public string NroResol {
			get {
				return this.nroResolField;
			}
			set {
				this.nroResolField = value;
			}
		}
		
		public LibroBoletaEnvioLibroCaratulaTipoLibro TipoLibro {
			get {
				return this.tipoLibroField;
			}
			set {
				this.tipoLibroField = value;
			}
		}
		
		public LibroBoletaEnvioLibroCaratulaTipoEnvio TipoEnvio {
			get {
				return this.tipoEnvioField;
			}
			set {
				this.tipoEnvioField = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool TipoEnvioSpecified {
			get {
				return this.tipoEnvioFieldSpecified;
			}
			set {
				this.tipoEnvioFieldSpecified = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
		public string NroSegmento {
			get {
				return this.nroSegmentoField;
			}
			set {
				this.nroSegmentoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="positiveInteger")]
		public string FolioNotificacion {
			get {
				return this.folioNotificacionField;
			}
			set {
				this.folioNotificacionField = value;
			}
		}
	}
}
