using System;
using System.Xml.Serialization;

namespace lanmeVex.Models.NoSII
{
    /// <summary>
    /// Intake document of the lanmeVex client: its own data (lanmeVex) plus one SII document, a
    /// Boleta, a Documento, an Exportaciones or a whole DTE.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(IsNullable = false)]
    public class lanmeVex_Documento
    {
        public lanmeVex_NoSII lanmeVex { get; set; }

        public lanmeVex.Models.SII.EnvioBoletas.BOLETADefTypeDocumento Boleta { get; set; }

        public lanmeVex.Models.SII.DTE.Documento Documento { get; set; }

        public TalsaTo.SII.Model.DTE.Exportaciones Exportaciones { get; set; }

        public lanmeVex.Models.SII.DTE.DTE DTE { get; set; }
    }
}

namespace lanmeVex.Models.SII.DTE
{
    /// <summary>
    /// The SII DTE as the lanmeVex client sends it; same content as TalsaTo.SII.Model.DTE.DTE.
    /// </summary>
    [Serializable]
    [XmlType("lanmeVexDTE")]
    public class DTE : TalsaTo.SII.Model.DTE.DTE
    {
    }

    [Serializable]
    [XmlType("lanmeVexDocumento")]
    public class Documento : TalsaTo.SII.Model.DTE.Documento
    {
    }
}

namespace lanmeVex.Models.SII.EnvioBoletas
{
    /// <summary>
    /// The SII boleta as the lanmeVex client sends it; same content as TalsaTo.SII.Model.EnvioBoletas.BOLETADefType.
    /// </summary>
    [Serializable]
    [XmlType("lanmeVexBOLETADefType")]
    public class BOLETADefType : TalsaTo.SII.Model.EnvioBoletas.BOLETADefType
    {
    }

    [Serializable]
    [XmlType("lanmeVexBOLETADefTypeDocumento")]
    public class BOLETADefTypeDocumento : TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumento
    {
    }
}
