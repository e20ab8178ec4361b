using System;

namespace TalsaTo.SII.Model.LibroBoletas {
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.sii.cl/SiiDte")]
	public class LibroBoletaEnvioLibro {
		
		private LibroBoletaEnvioLibroCaratula caratulaField;
		
		private LibroBoletaEnvioLibroTotalesSegmento[] resumenSegmentoField;
		
		private LibroBoletaEnvioLibroTotalesPeriodo[] resumenPeriodoField;
		
		private LibroBoletaEnvioLibroDetalle[] detalleField;
		
		private System.DateTime tmstFirmaField;
		
		private string idField;
		
		public LibroBoletaEnvioLibroCaratula Caratula {
			get {
				return this.caratulaField;
			}
			set {
				this.caratulaField = value;
			}
		}
		
		[System.Xml.Serialization.XmlArrayItemAttribute("TotalesSegmento", IsNullable=false)]
		public LibroBoletaEnvioLibroTotalesSegmento[] ResumenSegmento {
			get {
				return this.resumenSegmentoField;
			}
			set {
				this.resumenSegmentoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlArrayItemAttribute("TotalesPeriodo", IsNullable=false)]
		public LibroBoletaEnvioLibroTotalesPeriodo[] ResumenPeriodo {
			get {
				return this.resumenPeriodoField;
			}
			set {
				this.resumenPeriodoField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("Detalle")]
		public LibroBoletaEnvioLibroDetalle[] Detalle {
			get {
				return this.detalleField;
			}
			set {
				this.detalleField = value;
			}
		}
		
		public System.DateTime TmstFirma {
			get {
				return this.tmstFirmaField;
			}
			set {
				this.tmstFirmaField = value;
			}
		}
		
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
