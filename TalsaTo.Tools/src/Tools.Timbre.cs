/*
 * Builds the electronic stamp (TED) for a boleta, a DTE's Documento or a DTE's Exportaciones, and
 * stores it in the document; each setTimbre method changes the document in place and also returns
 * it. Each method fills the DD from the header, the first detail line and the authorization's CAF,
 * and takes one timestamp from AhoraTimbre. It then signs the finished DD with the CAF's private
 * key through DTETools.TimbreDD. CopiarCaf re-reads the CAF into the CAF type each TED variant
 * needs, and Cortar trims texts to 40 characters.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.DTE;
using TalsaTo.SII.Model.EnvioBoletas;

namespace TalsaTo.Tools
{
    public static partial class Tools
    {
        #region Timbre Electronico (TED)

        /// <summary>
        /// Stamps the boleta: the TED's DD takes the header's data, the first item and the CAF, and
        /// FRMT is DD signed with the CAF's private key (DTETools.TimbreDD).
        /// </summary>
        public static BOLETADefType setTimbreBoleta(BOLETADefType boleta, AUTORIZACION autorizacion)
        {
            var encabezado = boleta.Documento.Encabezado;
            BOLETADefTypeDocumentoTEDDD dd = new BOLETADefTypeDocumentoTEDDD();
            dd.RE = encabezado.Emisor.RUTEmisor;
            dd.TD = encabezado.IdDoc.TipoDTE;
            dd.F = encabezado.IdDoc.Folio;
            dd.FE = encabezado.IdDoc.FchEmis;
            dd.RR = encabezado.Receptor.RUTRecep;
            dd.RSR = Cortar(encabezado.Receptor.RznSocRecep, 40);
            // Convert.ToUInt64 turns the total into the DD's unsigned amount; a negative total
            // throws OverflowException.
            dd.MNT = Convert.ToUInt64(encabezado.Totales.MntTotal);
            // Only the first detail line goes into IT1. An empty Detalle throws before any TED is
            // assigned, so the boleta is left unchanged.
            dd.IT1 = Cortar(boleta.Documento.Detalle[0].NmbItem, 40);
            dd.CAF = CopiarCaf<BOLETADefTypeDocumentoTEDDDCAF>(autorizacion.CAF);
            // TSTED is set before signing because TimbreDD signs the whole DD, timestamp included;
            // changing a DD field after signing would leave FRMT out of step with it.
            dd.TSTED = AhoraTimbre();

            boleta.Documento.TED = new BOLETADefTypeDocumentoTED();
            boleta.Documento.TED.DD = dd;
            boleta.Documento.TED.FRMT = new BOLETADefTypeDocumentoTEDFRMT();
            boleta.Documento.TED.FRMT.algoritmo = BOLETADefTypeDocumentoTEDFRMTAlgoritmo.SHA1withRSA;
            boleta.Documento.TED.FRMT.Value = DTETools.TimbreDD(dd, autorizacion.RSASK);
            // TmstFirma reuses TSTED, so the document and its stamp show the same second.
            boleta.Documento.TmstFirma = dd.TSTED;
            return boleta;
        }

        /// <summary>
        /// Stamps the DTE's Documento as setTimbreBoleta does a boleta.
        /// </summary>
        public static DTE setTimbreDTE(DTE dte, AUTORIZACION autorizacion)
        {
            var encabezado = dte.Documento.Encabezado;
            DocumentoTEDDD dd = new DocumentoTEDDD();
            dd.RE = encabezado.Emisor.RUTEmisor;
            dd.TD = encabezado.IdDoc.TipoDTE;
            dd.F = encabezado.IdDoc.Folio;
            // This DD's FE is a DateTime, so FchEmis is converted rather than copied as in the
            // boleta.
            dd.FE = Convert.ToDateTime(encabezado.IdDoc.FchEmis);
            dd.RR = encabezado.Receptor.RUTRecep;
            dd.RSR = Cortar(encabezado.Receptor.RznSocRecep, 40);
            dd.MNT = Convert.ToUInt64(encabezado.Totales.MntTotal);
            dd.IT1 = Cortar(dte.Documento.Detalle[0].NmbItem, 40);
            dd.CAF = CopiarCaf<DocumentoTEDDDCAF>(autorizacion.CAF);
            dd.TSTED = AhoraTimbre();

            dte.Documento.TED = new DocumentoTED();
            dte.Documento.TED.DD = dd;
            dte.Documento.TED.FRMT = new DocumentoTEDFRMT();
            dte.Documento.TED.FRMT.algoritmo = DocumentoTEDFRMTAlgoritmo.SHA1withRSA;
            dte.Documento.TED.FRMT.Value = DTETools.TimbreDD(dd, autorizacion.RSASK);
            // Here TmstFirma is text, with a literal T joining date and time, such as a stamp at
            // 14:05:07 ending in T14:05:07, the same instant as TSTED.
            dte.Documento.TmstFirma = dd.TSTED.ToString("yyyy-MM-ddTHH:mm:ss");
            return dte;
        }

        /// <summary>
        /// Stamps the DTE's Exportaciones as setTimbreBoleta does a boleta.
        /// </summary>
        public static DTE setTimbreDTEExp(DTE dte, AUTORIZACION autorizacion)
        {
            var encabezado = dte.Exportaciones.Encabezado;
            ExportacionesTEDDD dd = new ExportacionesTEDDD();
            dd.RE = encabezado.Emisor.RUTEmisor;
            dd.TD = encabezado.IdDoc.TipoDTE;
            dd.F = encabezado.IdDoc.Folio;
            dd.FE = encabezado.IdDoc.FchEmis;
            dd.RR = encabezado.Receptor.RUTRecep;
            dd.RSR = Cortar(encabezado.Receptor.RznSocRecep, 40);
            // MntTotal is assigned without conversion here, unlike in the other two methods.
            dd.MNT = encabezado.Totales.MntTotal;
            dd.IT1 = Cortar(dte.Exportaciones.Detalle[0].NmbItem, 40);
            dd.CAF = CopiarCaf<ExportacionesTEDDDCAF>(autorizacion.CAF);
            dd.TSTED = AhoraTimbre();

            dte.Exportaciones.TED = new ExportacionesTED();
            dte.Exportaciones.TED.DD = dd;
            dte.Exportaciones.TED.FRMT = new ExportacionesTEDFRMT();
            dte.Exportaciones.TED.FRMT.algoritmo = ExportacionesTEDFRMTAlgoritmo.SHA1withRSA;
            dte.Exportaciones.TED.FRMT.Value = DTETools.TimbreDD(dd, autorizacion.RSASK);
            dte.Exportaciones.TmstFirma = dd.TSTED;
            return dte;
        }

        /// <summary>
        /// Writes and reads the CAF with root CAF and no namespace; it is built once and shared by
        /// every CopiarCaf call.
        /// </summary>
        static readonly XmlSerializer cafSerializer = new XmlSerializer(typeof(AUTORIZACIONCAF), new XmlRootAttribute("CAF"));

        // One serializer for each TED's CAF type, made once (each new XmlSerializer with a root
        // attribute loads an assembly that stays).
        static class CafSii<T>
        {
            internal static readonly XmlSerializer Serializer = new XmlSerializer(typeof(T), new XmlRootAttribute("CAF") { Namespace = "http://www.sii.cl/SiiDte" });
        }

        /// <summary>
        /// The CAF as the SII gave it (read without namespace) in the TED's own CAF type (the SII's
        /// namespace): the same elements and values, re-read.
        /// </summary>
        private static T CopiarCaf<T>(AUTORIZACIONCAF caf)
        {
            XDocument xml = new XDocument();
            using (XmlWriter writer = xml.CreateWriter())
            {
                // Serializing gives an XML copy of the CAF, since AUTORIZACIONCAF and each TED's
                // CAF type are distinct classes.
                cafSerializer.Serialize(writer, caf);
            }
            XNamespace sii = "http://www.sii.cl/SiiDte";
            foreach (XElement elemento in xml.Descendants())
            {
                // Namespace declarations from the first serialization are dropped, and every
                // element, but no attribute, moves into the SII namespace, so the tree matches
                // what CafSii<T> reads.
                elemento.Attributes().Where(a => a.IsNamespaceDeclaration).Remove();
                elemento.Name = sii + elemento.Name.LocalName;
            }
            return (T)CafSii<T>.Serializer.Deserialize(xml.CreateReader());
        }

        /// <summary>
        /// The stamp's time to the second, without zone, as the SII's FechaHoraType asks.
        /// </summary>
        private static DateTime AhoraTimbre()
        {
            DateTime ahora = DateTime.Now;
            // Rebuilding from the parts drops the fraction of a second, so 14:05:07.832 becomes
            // 14:05:07, and Unspecified keeps the serializer from writing an offset.
            return new DateTime(ahora.Year, ahora.Month, ahora.Day, ahora.Hour, ahora.Minute, ahora.Second, DateTimeKind.Unspecified);
        }

        private static string Cortar(string texto, int largo)
        {
            // Null passes through; longer text keeps only its first largo characters, so 55
            // characters with largo 40 give the first 40.
            if (texto == null) return null;
            return texto.Length > largo ? texto.Substring(0, largo) : texto;
        }

        #endregion
    }
}
