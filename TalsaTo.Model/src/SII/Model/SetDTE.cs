/*
 * Models a set of documents sent to the SII. A cover holds the sender, submitter and receiver
 * RUTs, the resolution date and number, the signature timestamp and the per-type subtotals, and
 * the DTE list follows it. SetDTE lives in the SII namespace and writes its ID as an attribute.
 * Nothing here keeps the subtotals in step with the documents in the list, so the caller has to
 * fill both.
 */
using Core.CustomAttributes;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace TalsaTo.SII.Model
{
    [XmlType(AnonymousType = true, Namespace = "http://www.sii.cl/SiiDte")]
    [Serializable]
    public class SetDTE
    {
        /// <summary>
        /// ID defaults to SetDoc, so a new set carries that ID attribute unless the caller replaces
        /// it.
        /// </summary>
        private string idField = "SetDoc";

        private EnvioDTESetDTECaratula caratulaField;

        private List<DTE.DTE> dTEField;

        public EnvioDTESetDTECaratula Caratula { get => caratulaField; set => caratulaField = value; }
        /// <summary>
        /// XmlElement on a list writes each DTE as a repeated DTE element directly under the set,
        /// with no wrapping list element.
        /// </summary>
        [XmlElement("DTE", Namespace = "http://www.sii.cl/SiiDte")]
        public List<DTE.DTE> DTE { get => dTEField; set => dTEField = value; }
        [XmlAttributeAttribute()]
        public string ID { get => idField; set => idField = value; }
    }

    [Serializable]
    public class EnvioDTESetDTECaratula
    {
        /// <summary>
        /// version starts as 1.0 and is written as an attribute of the cover element.
        /// </summary>
        private string versionField = "1.0";
        private string rutEmisorField;
        private string rutEnviaField;
        private string rutReceptorField;
        private string fchResolField;
        private long nroResolField;
        private string tmstFirmaEnvField;
        private List<EnvioDTESetDTECaratulaSubTotDTE> subTotDTEField;
        public string RutEmisor { get => rutEmisorField; set => rutEmisorField = value; }
        public string RutEnvia { get => rutEnviaField; set => rutEnviaField = value; }
        public string RutReceptor { get => rutReceptorField; set => rutReceptorField = value; }
        public string FchResol { get => fchResolField; set => fchResolField = value; }
        public long NroResol { get => nroResolField; set => nroResolField = value; }
        public string TmstFirmaEnv { get => tmstFirmaEnvField; set => tmstFirmaEnvField = value; }
        /// <summary>
        /// The same flattening as the DTE list applies here: one SubTotDTE element per entry, with
        /// no wrapper.
        /// </summary>
        [XmlElement(nameof(SubTotDTE))]
        public List<EnvioDTESetDTECaratulaSubTotDTE> SubTotDTE { get => subTotDTEField; set => subTotDTEField = value; }
        [XmlAttributeAttribute()]
        public string version { get => versionField; set => versionField = value; }
    }
    /// <summary>
    /// Comentario para la clase EnvioDTESetDTECaratulaSubTotDTE
    /// </summary>
    public class EnvioDTESetDTECaratulaSubTotDTE
    {
        /// <summary>
        /// TpoDTE uses the DTEType enum, so only values declared in it can be written or read.
        /// NroDTE is the number of documents of that type.
        /// </summary>
        private TalsaTo.SII.Model.DTE.DTEType tpoDTEField;

        private int nroDTEField;

        public TalsaTo.SII.Model.DTE.DTEType TpoDTE { get => tpoDTEField; set => tpoDTEField = value; }

        public int NroDTE { get => nroDTEField; set => nroDTEField = value; }
    }
}
