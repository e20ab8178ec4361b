/*
 * EVENTO holds one identification block and a list of detail entries, and can be serialized both
 * as XML through XmlSerializer and as JSON through Newtonsoft. The root object and each detail set
 * a UTC timestamp string when they are constructed. Each detail also gets a fresh GUID id and an
 * empty emitter-application object, so a caller only fills in the descriptive fields before
 * serializing.
 */
namespace TalsaTo.DocumentDB.Model.DTE
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Newtonsoft.Json;

    [Serializable]
    public class EVENTO
    {
        private EVENTOIDENTIFICACION iDENTIFICACIONField;

        private List<EVENTODETALLE> dETALLEField;

        private string tMSTField;

        private string idField;

        private string versionField;

        public EVENTO()
        {
            // Serializers call this constructor before reading input, so a document without a
            // version attribute ends up with "0.1".
            this.versionField = "0.1";
            // The format is fixed-width, zero-padded and 24-hour with no zone marker, so these
            // strings sort as text in time order; 9:05:03 PM UTC appears as 21:05:03 in the time
            // part.
            this.tMSTField = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public EVENTOIDENTIFICACION Identificacion
        {
            get { return this.iDENTIFICACIONField; }
            set { this.iDENTIFICACIONField = value; }
        }

        /// <summary>
        /// With no wrapper element, each list item is written as its own repeated Detalle element
        /// directly under the root. The list stays null until it is assigned, so set it before
        /// adding entries.
        /// </summary>
        [XmlElement("Detalle")]
        public List<EVENTODETALLE> Detalle
        {
            get { return this.dETALLEField; }
            set { this.dETALLEField = value; }
        }

        public string TMST
        {
            get { return this.tMSTField; }
            set { this.tMSTField = value; }
        }

        /// <summary>
        /// Written as an XML attribute and under the lower-case JSON key "id".
        /// </summary>
        [XmlAttribute]
        [JsonProperty(PropertyName = "id")]
        public string Id
        {
            get { return this.idField; }
            set { this.idField = value; }
        }


        private string _selfField = null;
        /// <summary>
        /// Only written to JSON, under "_self"; XML serialization skips it and leaves it null.
        /// </summary>
        [XmlIgnore]
        [JsonProperty(PropertyName = "_self")]
        public string Self
        {
            get { return this._selfField; }
            set { this._selfField = value; }
        }

        [XmlAttribute]
        public string version
        {
            get { return this.versionField; }
            set { this.versionField = value; }
        }
    }

    [Serializable()]
    public class EVENTOIDENTIFICACION
    {
        private string dOCUMENTOIDField;

        private string rUTEMISORField;

        private string tIPODTEField;

        private string fOLIOField;

        public string DocumentoID
        {
            get { return this.dOCUMENTOIDField; }
            set { this.dOCUMENTOIDField = value; }
        }

        public string RUTEmisor
        {
            get { return this.rUTEMISORField; }
            set { this.rUTEMISORField = value; }
        }

        public string TipoDTE
        {
            get { return this.tIPODTEField; }
            set { this.tIPODTEField = value; }
        }

        public string Folio
        {
            get { return this.fOLIOField; }
            set { this.fOLIOField = value; }
        }
    }


    [Serializable()]
    [XmlType(AnonymousType = true)]
    public class EVENTODETALLE
    {
        private string idField;

        private string tIPOField;

        private string tIPO_NOMBREField;

        private string dESCRIPCIONField;

        private string sTATUSField;

        private EVENTODETALLEAPLICACION_EMISOR aPLICACION_EMISORField;

        private string tMSTField;

        public EVENTODETALLE()
        {
            // Each new instance gets its own GUID in hyphenated 36-character form, including one
            // created during deserialization. A value read from the input then replaces it.
            this.idField = Guid.NewGuid().ToString();
            this.tMSTField = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
            // Created here so callers can set Nombre and Version straight away without a null
            // check.
            this.aPLICACION_EMISORField = new EVENTODETALLEAPLICACION_EMISOR();
        }

        public string Id
        {
            get { return this.idField; }
            set { this.idField = value; }
        }

        public string Tipo
        {
            get { return this.tIPOField; }
            set { this.tIPOField = value; }
        }

        public string Descripcion
        {
            get { return this.dESCRIPCIONField; }
            set { this.dESCRIPCIONField = value; }
        }

        public string Status
        {
            get { return this.sTATUSField; }
            set { this.sTATUSField = value; }
        }

        public EVENTODETALLEAPLICACION_EMISOR Aplicacion_Emisor
        {
            get { return this.aPLICACION_EMISORField; }
            set { this.aPLICACION_EMISORField = value; }
        }

        public string TMST
        {
            get { return this.tMSTField; }
            set { this.tMSTField = value; }
        }
    }

    [Serializable()]
    public class EVENTODETALLEAPLICACION_EMISOR
    {
        private string nOMBREField;
        private string vERSIONField;

        public string Nombre
        {
            get { return this.nOMBREField; }
            set { this.nOMBREField = value; }
        }

        public string Version
        {
            get { return this.vERSIONField; }
            set { this.vERSIONField = value; }
        }
    }
}
