using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model.RespuestaDTE
{
    [Serializable]
    [GeneratedCode("xsd", "4.6.1055.0")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    [XmlType(AnonymousType = true, Namespace = "http://www.sii.cl/SiiDte")]
    public class RespuestaDTEResultadoCaratula
    {
        private string rutRespondeField;
        private string rutRecibeField;
        private string idRespuestaField;
        private string nroDetallesField;
        private string nmbContactoField;
        private string fonoContactoField;
        private string mailContactoField;
        private System.DateTime tmstFirmaRespField;
        private decimal versionField;

        public RespuestaDTEResultadoCaratula()
        {
            this.versionField = 1.0M;
        }

        public string RutResponde
        {
            get
            {
                return this.rutRespondeField;
            }
            set
            {
                this.rutRespondeField = value;
            }
        }

        public string RutRecibe
        {
            get
            {
                return this.rutRecibeField;
            }
            set
            {
                this.rutRecibeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
        public string IdRespuesta
        {
            get
            {
                return this.idRespuestaField;
            }
            set
            {
                this.idRespuestaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "positiveInteger")]
        public string NroDetalles
        {
            get
            {
                return this.nroDetallesField;
            }
            set
            {
                this.nroDetallesField = value;
            }
        }

        public string NmbContacto
        {
            get
            {
                return this.nmbContactoField;
            }
            set
            {
                this.nmbContactoField = value;
            }
        }

        public string FonoContacto
        {
            get
            {
                return this.fonoContactoField;
            }
            set
            {
                this.fonoContactoField = value;
            }
        }

        public string MailContacto
        {
            get
            {
                return this.mailContactoField;
            }
            set
            {
                this.mailContactoField = value;
            }
        }

        public System.DateTime TmstFirmaResp
        {
            get
            {
                return this.tmstFirmaRespField;
            }
            set
            {
                this.tmstFirmaRespField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }
    }
}
