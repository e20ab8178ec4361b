/*
 * Checks that the SII DTE model classes read and write a stamped invoice through XmlSerializer
 * without loss, and that the TED's DD element serializes on its own with plain children and no
 * namespaces.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using TalsaTo.SII.Model.DTE;
using Xunit;

namespace Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Full type 33 DTE with Referencia, TED and CAF, so the round trip reaches every nested
        /// class under Documento.
        /// </summary>
        const string Dte = "<DTE version=\"1.0\" xmlns=\"http://www.sii.cl/SiiDte\"><Documento ID=\"F1T33\"><Encabezado><IdDoc><TipoDTE>33</TipoDTE><Folio>1</Folio><FchEmis>2024-05-10</FchEmis></IdDoc>"
            + "<Emisor><RUTEmisor>76111111-1</RUTEmisor><RznSoc>Emisor</RznSoc><GiroEmis>Giro</GiroEmis><Acteco>620200</Acteco><DirOrigen>Calle 1</DirOrigen><CmnaOrigen>Santiago</CmnaOrigen></Emisor>"
            + "<Receptor><RUTRecep>77222222-2</RUTRecep><RznSocRecep>Receptor</RznSocRecep></Receptor><Totales><MntNeto>100</MntNeto><TasaIVA>19</TasaIVA><IVA>19</IVA><MntTotal>119</MntTotal></Totales></Encabezado>"
            + "<Detalle><NroLinDet>1</NroLinDet><NmbItem>Item</NmbItem><QtyItem>1</QtyItem><PrcItem>100</PrcItem><MontoItem>100</MontoItem></Detalle>"
            + "<Referencia><NroLinRef>1</NroLinRef><TpoDocRef>801</TpoDocRef><FolioRef>9</FolioRef><FchRef>2024-05-01</FchRef></Referencia>"
            + "<TED version=\"1.0\"><DD><RE>76111111-1</RE><TD>33</TD><F>1</F><FE>2024-05-10</FE><RR>77222222-2</RR><RSR>Receptor</RSR><MNT>119</MNT><IT1>Item</IT1>"
            + "<CAF version=\"1.0\"><DA><RE>76111111-1</RE><RS>Emisor</RS><TD>33</TD><RNG><D>1</D><H>10</H></RNG><FA>2024-01-02</FA><RSAPK><M>0a4O6Kbx</M><E>Aw==</E></RSAPK><IDK>100</IDK></DA>"
            + "<FRMA algoritmo=\"SHA1withRSA\">g1AQX0sy</FRMA></CAF><TSTED>2024-05-10T12:00:00</TSTED></DD><FRMT algoritmo=\"SHA1withRSA\">GbmDcS9e</FRMT></TED>"
            + "<TmstFirma>2024-05-10T12:00:00</TmstFirma></Documento></DTE>";

        [Fact]
        public void DteKeepsItsContentThroughReadAndWrite()
        {
            var ser = new XmlSerializer(typeof(DTE));
            var dte = (DTE)ser.Deserialize(new StringReader(Dte));
            Assert.Equal(DTEType.Item33, dte.Documento.Encabezado.IdDoc.TipoDTE);
            Assert.Equal("Aw==", dte.Documento.TED.DD.CAF.DA.RSAPK.E);
            var sw = new StringWriter();
            ser.Serialize(sw, dte);
            // Both sides are reparsed and reprinted by XElement so formatting does not matter; the
            // xsd and xsi declarations that XmlSerializer adds to the root are removed before
            // comparing.
            Assert.Equal(XElement.Parse(Dte).ToString(), XElement.Parse(sw.ToString()).ToString().Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", ""));
        }

        [Fact]
        public void TimbreDdAloneHasNoNamespacePerChild()
        {
            var dte = (DTE)new XmlSerializer(typeof(DTE)).Deserialize(new StringReader(Dte));
            var sw = new StringWriter();
            // Serializing DD with its own type makes it the root element.
            new XmlSerializer(typeof(DocumentoTEDDD)).Serialize(sw, dte.Documento.TED.DD);
            var doc = new XmlDocument();
            doc.LoadXml(sw.ToString());
            // Its children must come out unqualified, RE then TD first, with no namespace
            // declaration anywhere inside.
            Assert.StartsWith("<RE>76111111-1</RE><TD>33</TD>", doc.DocumentElement.InnerXml);
            Assert.DoesNotContain("xmlns", doc.DocumentElement.InnerXml);
        }
    }
}
