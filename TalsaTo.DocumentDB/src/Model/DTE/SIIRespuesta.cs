/*
 * Plain data classes that map parts of an XML response in the SiiDte namespace: a cover block, a
 * per-send reception result, and, nested inside that, a per-document reception result. They carry
 * no logic, and XmlSerializer fills them in. The CLR type chosen for each field sets the range of
 * values it will accept. Elements missing from the input keep their zero or DateTime.MinValue
 * defaults.
 */
namespace TalsaTo.DocumentDB.Model.DTE
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Newtonsoft.Json;


    /// <summary>
    /// AnonymousType marks this as the unnamed nested type of its parent element, and its child
    /// elements are qualified with the namespace given here.
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.sii.cl/SiiDte")]
    public class RespuestaDTEResultadoCaratula
    {
        private string rutRespondeField;

        private string rutRecibeField;

        /// <summary>
        /// ushort accepts 0 to 65535; a larger IdRespuesta in the input makes deserialization throw
        /// rather than wrap around.
        /// </summary>
        private ushort idRespuestaField;

        /// <summary>
        /// byte caps the count at 255.
        /// </summary>
        private byte nroDetallesField;

        /// <summary>
        /// With no DataType, XmlSerializer reads and writes this as a full xs:dateTime, with date
        /// and time together.
        /// </summary>
        private DateTime tmstFirmaRespField;

        private decimal versionField;

        public string RutResponde
        {
            get { return this.rutRespondeField; }
            set { this.rutRespondeField = value; }
        }

        public string RutRecibe
        {
            get { return this.rutRecibeField; }
            set { this.rutRecibeField = value; }
        }

        public ushort IdRespuesta
        {
            get { return this.idRespuestaField; }
            set { this.idRespuestaField = value; }
        }

        public byte NroDetalles
        {
            get { return this.nroDetallesField; }
            set { this.nroDetallesField = value; }
        }

        public DateTime TmstFirmaResp
        {
            get { return this.tmstFirmaRespField; }
            set { this.tmstFirmaRespField = value; }
        }

        /// <summary>
        /// Written as an XML attribute of the enclosing element and parsed as a decimal, so a
        /// non-numeric version makes the read throw.
        /// </summary>
        [XmlAttribute()]
        public decimal version
        {
            get { return this.versionField; }
            set { this.versionField = value; }
        }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.sii.cl/SiiDte")]
    public class RespuestaDTEResultadoRecepcionEnvio
    {
        private string nmbEnvioField;

        private DateTime fchRecepField;

        /// <summary>
        /// uint holds values up to 4294967295 and no negative values.
        /// </summary>
        private uint codEnvioField;

        private string envioDTEIDField;

        private string digestField;

        private string rutEmisorField;

        private string rutReceptorField;

        /// <summary>
        /// This status code and NroDTE are both byte-sized, so each accepts only 0 to 255.
        /// </summary>
        private byte estadoRecepEnvField;

        private string recepEnvGlosaField;

        private byte nroDTEField;

        /// <summary>
        /// A single reference, not a list, so this class models one per-document result per send;
        /// it stays null when the element is absent.
        /// </summary>
        private RespuestaDTEResultadoRecepcionEnvioRecepcionDTE recepcionDTEField;

        public string NmbEnvio
        {
            get { return this.nmbEnvioField; }
            set { this.nmbEnvioField = value; }
        }

        public DateTime FchRecep
        {
            get { return this.fchRecepField; }
            set { this.fchRecepField = value; }
        }

        public uint CodEnvio
        {
            get { return this.codEnvioField; }
            set { this.codEnvioField = value; }
        }

        public string EnvioDTEID
        {
            get { return this.envioDTEIDField; }
            set { this.envioDTEIDField = value; }
        }

        public string Digest
        {
            get { return this.digestField; }
            set { this.digestField = value; }
        }

        public string RutEmisor
        {
            get { return this.rutEmisorField; }
            set { this.rutEmisorField = value; }
        }

        public string RutReceptor
        {
            get { return this.rutReceptorField; }
            set { this.rutReceptorField = value; }
        }

        public byte EstadoRecepEnv
        {
            get { return this.estadoRecepEnvField; }
            set { this.estadoRecepEnvField = value; }
        }

        public string RecepEnvGlosa
        {
            get { return this.recepEnvGlosaField; }
            set { this.recepEnvGlosaField = value; }
        }

        public byte NroDTE
        {
            get { return this.nroDTEField; }
            set { this.nroDTEField = value; }
        }

        public RespuestaDTEResultadoRecepcionEnvioRecepcionDTE RecepcionDTE
        {
            get { return this.recepcionDTEField; }
            set { this.recepcionDTEField = value; }
        }
    }

   [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true, Namespace = "http://www.sii.cl/SiiDte")]
    public class RespuestaDTEResultadoRecepcionEnvioRecepcionDTE
    {
        private byte tipoDTEField;

        /// <summary>
        /// Folio is limited to 0 to 65535 here, so a folio of 70000 would not fit and the read
        /// would throw.
        /// </summary>
        private ushort folioField;

        private DateTime fchEmisField;

        private string rUTEmisorField;

        private string rUTRecepField;

        /// <summary>
        /// MntTotal is unsigned, so a negative amount cannot be read.
        /// </summary>
        private uint mntTotalField;

        private byte estadoRecepDTEField;

        private string recepDTEGlosaField;

        public byte TipoDTE
        {
            get { return this.tipoDTEField; }
            set { this.tipoDTEField = value; }
        }

        public ushort Folio
        {
            get { return this.folioField; }
            set { this.folioField = value; }
        }

        /// <summary>
        /// DataType "date" makes XmlSerializer read and write only the yyyy-MM-dd part. A value
        /// that is read has midnight as its time, and any time set before writing is dropped.
        /// </summary>
        [XmlElement(DataType = "date")]
        public DateTime FchEmis
        {
            get { return this.fchEmisField; }
            set { this.fchEmisField = value; }
        }

        public string RUTEmisor
        {
            get { return this.rUTEmisorField; }
            set { this.rUTEmisorField = value; }
        }

        public string RUTRecep
        {
            get { return this.rUTRecepField; }
            set { this.rUTRecepField = value; }
        }

        public uint MntTotal
        {
            get { return this.mntTotalField; }
            set { this.mntTotalField = value; }
        }

        public byte EstadoRecepDTE
        {
            get { return this.estadoRecepDTEField; }
            set { this.estadoRecepDTEField = value; }
        }

        public string RecepDTEGlosa
        {
            get { return this.recepDTEGlosaField; }
            set { this.recepDTEGlosaField = value; }
        }
    }
}
