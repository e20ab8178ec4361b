/*
 * Turns SII model objects into XML text, with one overload per model type and nearly all of them
 * built on the same pipeline. Each overload serializes the object with XmlSerializer into an
 * in-memory ISO-8859-1 stream, usually with the SiiDte URI as the default namespace. It decodes
 * the bytes back into a string, strips the XML declaration and can optionally rework the
 * whitespace between tags. Most overloads then load the text into an XmlDocument with whitespace
 * preserved and squeeze the contents of Signature elements onto one line, and several finish with
 * literal string replacements that rewrite the root start tag or add namespace declarations. The
 * two TED overloads skip the XmlDocument stage and return the string directly, and each call is
 * self-contained with no state shared between overloads.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using TalsaTo.SII.Model.DTE;
using TalsaTo.SII.Model.EnvioBoletas;
using TalsaTo.SII.Model.EnvioFolios;
using TalsaTo.SII.Model.LibroBoletas;
using RespuestaDTE = TalsaTo.SII.Model.RespuestaDTE;
using EnvioRecibos = TalsaTo.SII.Model.EnvioRecibos;
using AEC = TalsaTo.SII.Model.AEC;
using TalsaTo.Tools;

namespace TalsaTo.Tools
{
    public static partial class DTETools
    {
        /// <summary>
        /// Serializes a RespuestaDTE and returns it as a string without an XML declaration.
        /// conservarIdentacion drives the writer's Indent setting. With conservarEspacios false,
        /// the gaps between tags are rebuilt so that each one is a single CRLF. Only the first
        /// Signature element in document order has its contents flattened, and every line break
        /// right after a closing Signature tag is removed from the result.
        /// </summary>
        public static string ConvertToString(RespuestaDTE.RespuestaDTE respuestaDTE, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the SiiDte URI makes it the default namespace, so
            // elements in that namespace are written without a prefix.
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            // A new XmlSerializer is built for the type on every call; nothing is cached between
            // calls.
            XmlSerializer serializer = new XmlSerializer(typeof(RespuestaDTE.RespuestaDTE));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                // The writer has to be disposed before the buffer is read, because disposal
                // flushes its pending output into memStr; reading earlier can yield truncated XML.
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, respuestaDTE, nameSpaces);
                }
                // Decoding with the same single-byte encoding turns each byte back into one
                // character. The declaration is removed by exact text match, so it disappears only
                // if it was written with this lowercase encoding name and double quotes.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    // Example: '<a>\r\n  <b>1</b>\r\n</a>' first becomes '<a><b>1</b></a>', and
                    // then a CRLF is placed between every pair of adjacent tags, giving
                    // '<a>\r\n<b>1</b>\r\n</a>'. Indentation is lost, but there is still one tag
                    // boundary per line.
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    // Drops CRLFs that were not between tags, for example inside text values, so
                    // the only line breaks left are the ones the next step inserts.
                    sXML2 = sXML2.Replace("\r\n", "");
                    regex = new Regex(@"><");
                    sXML = regex.Replace(sXML2, ">\r\n<");
                }
            }

            //version 1.11 para espacios en blancos y saltos de lineas entre tag.
            XmlDocument doc = new XmlDocument();
            // seteando PreserveWhitespace a true!!
            doc.PreserveWhitespace = true;
            // With PreserveWhitespace set, the CRLFs and indentation survive as whitespace nodes,
            // so InnerXml later reproduces the layout instead of dropping it. LoadXml throws
            // XmlException if the text is not well formed, and nothing here catches it.
            doc.LoadXml(sXML);
            regex = new Regex(@">\s*<");
            // The signature's inner XML is trimmed, its CRLFs removed and the whitespace between
            // its tags collapsed, so '<SignedInfo>\r\n  <X/>' becomes '<SignedInfo><X/>'. Setting
            // InnerXml reparses that text into new child nodes. With no Signature element, the
            // document is returned as loaded.
            if (doc.GetElementsByTagName("Signature").Count > 0)
                doc.GetElementsByTagName("Signature")[0].InnerXml = regex.Replace(doc.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");
            // Joins whatever follows a closing Signature tag onto the same line. With indentation
            // kept, the indent spaces that followed the removed CRLF stay in place.
            return doc.InnerXml.Replace("</Signature>\r\n", "</Signature>");
        }

        /// <summary>
        /// Runs the same pipeline as the RespuestaDTE overload, this time for an EnvioRecibos. The
        /// difference is that every Signature element is flattened, not only the first one.
        /// </summary>
        public static string ConvertToString(EnvioRecibos.EnvioRecibos envioRecibos, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer serializer = new XmlSerializer(typeof(EnvioRecibos.EnvioRecibos));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, envioRecibos, nameSpaces);
                }
                // Declaration removal works as in the RespuestaDTE overload: it uses an exact text
                // match, so any other spelling of the declaration stays in the string.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    // With conservarEspacios false, this rebuilds the layout as one tag boundary
                    // per line, as traced in the RespuestaDTE overload.
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    sXML2 = sXML2.Replace("\r\n", "");
                    regex = new Regex(@"><");
                    sXML = regex.Replace(sXML2, ">\r\n<");
                }
            }

            //version 1.11 para espacios en blancos y saltos de lineas entre tag.
            XmlDocument doc = new XmlDocument();
            // seteando PreserveWhitespace a true!!
            doc.PreserveWhitespace = true;
            // The whitespace from the previous step is kept as nodes, so the loop below only
            // changes the text inside Signature elements.
            doc.LoadXml(sXML);
            regex = new Regex(@">\s*<");
            // Each Recibo carries its signature besides the set's: every one is kept on one line.
            for (int i = 0; i < doc.GetElementsByTagName("Signature").Count; i++)
                doc.GetElementsByTagName("Signature")[i].InnerXml = regex.Replace(doc.GetElementsByTagName("Signature")[i].InnerXml.Trim().Replace("\r\n", ""), "><");
            // Removing the line break after each closing Signature tag joins every flattened
            // signature to whatever follows it.
            return doc.InnerXml.Replace("</Signature>\r\n", "</Signature>");
        }

        /// <summary>
        /// Serializes an AEC and fixes up namespaces and signature layout through text replacement.
        /// Before parsing, the nested DTECedido, DTE and Cesion start tags receive an explicit
        /// SiiDte xmlns, and the line breaks between a closing Signature and its parent's closing
        /// tag are removed. After parsing, signatures whose parent is AEC, DTE, DTECedido or Cesion
        /// are flattened, and the root tag is rewritten with the schema-instance namespace and a
        /// schema location.
        /// </summary>
        public static string ConvertToString(AEC.AEC aec, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer serializer = new XmlSerializer(typeof(AEC.AEC));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Double-quote character used to assemble the literal tags that are matched and
            // produced below.
            char comilla = '"';

            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, aec, nameSpaces);
                }
                // Same decoding and exact-text declaration removal as in the other overloads.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    sXML2 = sXML2.Replace("\r\n", "");
                    regex = new Regex(@"><");
                    sXML = regex.Replace(sXML2, ">\r\n<");
                }
            }

            // Each replacement matches only a start tag written exactly as '<Name version="1.0">'
            // with no other attributes. The added xmlns declares the SiiDte URI on that element
            // itself. Because this equals the default namespace it would inherit anyway, the
            // element's namespace does not change.
            sXML = sXML.Replace("<DTECedido version=" + comilla + "1.0" + comilla + ">", "<DTECedido version=" + comilla + "1.0" + comilla + " xmlns=" + comilla + "http://www.sii.cl/SiiDte" + comilla + ">");
            sXML = sXML.Replace("<DTE version=" + comilla + "1.0" + comilla + ">", "<DTE version=" + comilla + "1.0" + comilla + " xmlns=" + comilla + "http://www.sii.cl/SiiDte" + comilla + ">");
            sXML = sXML.Replace("<Cesion version=" + comilla + "1.0" + comilla + ">", "<Cesion version=" + comilla + "1.0" + comilla + " xmlns=" + comilla + "http://www.sii.cl/SiiDte" + comilla + ">");
            // These patterns expect a bare CRLF between the two tags, which is exactly the gap
            // that the conservarEspacios false pass leaves. With indentation kept, the indent
            // spaces before the closing parent tag stop the match and the text stays unchanged.
            sXML = sXML.Replace("</Signature>\r\n</DTE>", "</Signature></DTE>");
            sXML = sXML.Replace("</Signature>\r\n</AEC>", "</Signature></AEC>");
            sXML = sXML.Replace("</Signature>\r\n</DTECedido>", "</Signature></DTECedido>");
            sXML = sXML.Replace("</Signature>\r\n</Cesion>", "</Signature></Cesion>");

            //version 1.11 para espacios en blancos y saltos de lineas entre tag.
            XmlDocument doc = new XmlDocument();
            // seteando PreserveWhitespace a true!!
            doc.PreserveWhitespace = true;
            // The text is parsed only after the string edits above, so any xmlns added to the
            // nested tags becomes a real attribute of those elements.
            doc.LoadXml(sXML);
            regex = new Regex(@">\s*<");
            // GetElementsByTagName matches on the qualified name, so only Signature elements
            // written without a prefix are found, whatever namespace they belong to.
            XmlNodeList signatures = doc.GetElementsByTagName("Signature");
            XmlElement signature = null;
            foreach (XmlNode firma in signatures)
            {
                // The parent element decides the action. A Signature under any element other than
                // the four listed keeps the layout it had when serialized.
                string parentName = ((XmlElement)firma).ParentNode.Name;
                switch (parentName)
                {
                    case "AEC":
                        signature = ((XmlElement)firma);
                        // Flattening works as in the RespuestaDTE overload: trim, remove CRLFs,
                        // collapse the whitespace between tags, then reparse through InnerXml.
                        signature.InnerXml = regex.Replace(signature.InnerXml.Trim().Replace("\r\n", ""), "><");
                        break;
                    case "DTE":
                        signature = ((XmlElement)firma);
                        signature.InnerXml = regex.Replace(signature.InnerXml.Trim().Replace("\r\n", ""), "><");
                        break;
                    case "DTECedido":
                        signature = ((XmlElement)firma);
                        signature.InnerXml = regex.Replace(signature.InnerXml.Trim().Replace("\r\n", ""), "><");
                        break;
                    case "Cesion":
                        signature = ((XmlElement)firma);
                        signature.InnerXml = regex.Replace(signature.InnerXml.Trim().Replace("\r\n", ""), "><");
                        break;
                    default:
                        break;
                }

            }
            // Only a root tag written exactly as version followed by the SiiDte xmlns is
            // rewritten. The new tag adds the XML Schema instance namespace and a schemaLocation
            // naming AEC_v10.xsd, and moves version to the end. Because this is a plain string
            // replace, any other spacing or attribute order leaves the root tag unchanged.
            return doc.InnerXml.Replace("<AEC version=" + comilla + "1.0" + comilla + " xmlns=\"http://www.sii.cl/SiiDte\">", "<AEC xmlns=" + comilla + "http://www.sii.cl/SiiDte" + comilla + " xmlns:xsi=" + comilla + "http://www.w3.org/2001/XMLSchema-instance" + comilla + " xsi:schemaLocation=" + comilla + "http://www.sii.cl/SiiDte AEC_v10.xsd" + comilla + " version=" + comilla + "1.0" + comilla + ">");
        }

        /// <summary>
        /// Serializes an EnvioBOLETA set. Only the Signature whose parent is the EnvioBOLETA root
        /// is flattened; signatures nested inside the individual documents keep their serialized
        /// layout. The root start tag is rewritten to add the schema-instance namespace and a
        /// schemaLocation naming EnvioBOLETA_v11.xsd.
        /// </summary>
        public static string ConvertToString(EnvioBOLETA envioBoleta, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer serializer = new XmlSerializer(typeof(EnvioBOLETA));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            char comilla = '"';
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, envioBoleta, nameSpaces);
                }
                // Same decoding and exact-text declaration removal as in the other overloads.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    sXML2 = sXML2.Replace("\r\n", "");
                    regex = new Regex(@"><");
                    sXML = regex.Replace(sXML2, ">\r\n<");
                }
            }

            //version 1.11 para espacios en blancos y saltos de lineas entre tag.
            XmlDocument doc = new XmlDocument();
            // seteando PreserveWhitespace a true!!
            doc.PreserveWhitespace = true;
            // The text is parsed with whitespace kept, so only the selected signature's layout
            // changes below.
            doc.LoadXml(sXML);
            regex = new Regex(@">\s*<");
            XmlNodeList signatures = doc.GetElementsByTagName("Signature");
            XmlElement signature = null;
            // Stops at the first Signature that is a direct child of an EnvioBOLETA element. If
            // there is none, signature stays null and no signature is touched.
            foreach (XmlNode firma in signatures)
            {
                string parentName = ((XmlElement)firma).ParentNode.Name;
                if (parentName == "EnvioBOLETA")
                {
                    signature = ((XmlElement)firma);
                    break;
                }
            }
            if (signature != null)
            {
                // The root signature's inner XML is trimmed, stripped of CRLFs and collapsed
                // between tags, then reparsed into new child nodes.
                signature.InnerXml = regex.Replace(signature.InnerXml.Trim().Replace("\r\n", ""), "><");
                signature.InnerXml = signature.InnerXml.Replace("</Signature>\r\n", "</Signature>");
            }
            // The same exact-text rule as in the AEC root rewrite applies: the tag must read
            // version and then the SiiDte xmlns, otherwise the root tag is returned as serialized.
            return doc.InnerXml.Replace("<EnvioBOLETA version=" + comilla + "1.0" + comilla + " xmlns=\"http://www.sii.cl/SiiDte\">", "<EnvioBOLETA xmlns=" + comilla + "http://www.sii.cl/SiiDte" + comilla + " xmlns:xsi=" + comilla + "http://www.w3.org/2001/XMLSchema-instance" + comilla + " xsi:schemaLocation=" + comilla + "http://www.sii.cl/SiiDte EnvioBOLETA_v11.xsd" + comilla + " version=" + comilla + "1.0" + comilla + ">");
        }

        /// <summary>
        /// Serializes a single BOLETADefType with the RespuestaDTE steps: the first Signature in
        /// document order is flattened, and line breaks after closing Signature tags are removed.
        /// </summary>
        public static string ConvertToString(BOLETADefType boleta, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer serializer = new XmlSerializer(typeof(BOLETADefType));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, boleta, nameSpaces);
                }
                // Same decoding and exact-text declaration removal as in the other overloads.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    sXML2 = sXML2.Replace("\r\n", "");
                    regex = new Regex(@"><");
                    sXML = regex.Replace(sXML2, ">\r\n<");
                }
            }

            //version 1.11 para espacios en blancos y saltos de lineas entre tag.
            XmlDocument doc = new XmlDocument();
            // seteando PreserveWhitespace a true!!
            doc.PreserveWhitespace = true;
            // The text is parsed with whitespace kept, so InnerXml below gives back the serialized
            // layout apart from the signature changes.
            doc.LoadXml(sXML);
            regex = new Regex(@">\s*<");
            // With no Signature element, the text is returned as loaded, minus any CRLF that
            // directly follows a closing Signature tag.
            if (doc.GetElementsByTagName("Signature").Count > 0)
                doc.GetElementsByTagName("Signature")[0].InnerXml = regex.Replace(doc.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");
            return doc.InnerXml.Replace("</Signature>\r\n", "</Signature>");
        }

        /// <summary>
        /// Runs the same steps as the BOLETADefType overload for a BOLETADefTypeDocumento, which
        /// the serializer writes as the root element.
        /// </summary>
        public static string ConvertToString(BOLETADefTypeDocumento boletaDoc, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer serializer = new XmlSerializer(typeof(BOLETADefTypeDocumento));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, boletaDoc, nameSpaces);
                }
                // Same decoding and exact-text declaration removal as in the other overloads.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    sXML2 = sXML2.Replace("\r\n", "");
                    regex = new Regex(@"><");
                    sXML = regex.Replace(sXML2, ">\r\n<");
                }
            }

            //version 1.11 para espacios en blancos y saltos de lineas entre tag.
            XmlDocument doc = new XmlDocument();
            // seteando PreserveWhitespace a true!!
            doc.PreserveWhitespace = true;
            doc.LoadXml(sXML);
            regex = new Regex(@">\s*<");
            // Only the first Signature found is flattened; any later one keeps its serialized
            // layout apart from the line-break removal on return.
            if (doc.GetElementsByTagName("Signature").Count > 0)
                doc.GetElementsByTagName("Signature")[0].InnerXml = regex.Replace(doc.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");
            return doc.InnerXml.Replace("</Signature>\r\n", "</Signature>");
        }

        /// <summary>
        /// Runs the same steps as the BOLETADefTypeDocumento overload for the
        /// BOLETADefTypeDocumento type in lanmeVex.Models.SII.EnvioBoletas. Unlike the other
        /// overloads, no prefix mapping is added to nameSpaces, so the SiiDte URI is not registered
        /// here as the default namespace.
        /// </summary>
        public static string ConvertToString(lanmeVex.Models.SII.EnvioBoletas.BOLETADefTypeDocumento boletaDoc, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            XmlSerializer serializer = new XmlSerializer(typeof(lanmeVex.Models.SII.EnvioBoletas.BOLETADefTypeDocumento));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, boletaDoc, nameSpaces);
                }
                // Same decoding and exact-text declaration removal as in the other overloads.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    sXML2 = sXML2.Replace("\r\n", "");
                    regex = new Regex(@"><");
                    sXML = regex.Replace(sXML2, ">\r\n<");
                }
            }

            //version 1.11 para espacios en blancos y saltos de lineas entre tag.
            XmlDocument doc = new XmlDocument();
            // seteando PreserveWhitespace a true!!
            doc.PreserveWhitespace = true;
            doc.LoadXml(sXML);
            regex = new Regex(@">\s*<");
            // Flattening works as in the RespuestaDTE overload and touches only the first
            // Signature in document order.
            if (doc.GetElementsByTagName("Signature").Count > 0)
                doc.GetElementsByTagName("Signature")[0].InnerXml = regex.Replace(doc.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");
            return doc.InnerXml.Replace("</Signature>\r\n", "</Signature>");
        }

        /// <summary>
        /// Serializes a ConsumoFolios with the single-signature steps and then rewrites the root
        /// start tag.
        /// </summary>
        public static string ConvertToString(ConsumoFolios consumoFolios, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer serializer = new XmlSerializer(typeof(ConsumoFolios));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, consumoFolios, nameSpaces);
                }
                // Same decoding and exact-text declaration removal as in the other overloads.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    sXML2 = sXML2.Replace("\r\n", "");
                    regex = new Regex(@"><");
                    sXML = regex.Replace(sXML2, ">\r\n<");
                }
            }

            //version 1.11 para espacios en blancos y saltos de lineas entre tag.
            XmlDocument doc = new XmlDocument();
            // seteando PreserveWhitespace a true!!
            doc.PreserveWhitespace = true;
            doc.LoadXml(sXML);
            regex = new Regex(@">\s*<");
            // Only the first Signature found is flattened.
            if (doc.GetElementsByTagName("Signature").Count > 0)
                doc.GetElementsByTagName("Signature")[0].InnerXml = regex.Replace(doc.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");
            // Here the quote is a one-character string, while the AEC and EnvioBOLETA overloads
            // use a char; concatenation gives the same text either way.
            string comilla = '"'.ToString();
            // First joins the text after closing Signature tags. It then replaces a root tag
            // written exactly as version followed by the SiiDte xmlns with one that carries the
            // xsi and xsd namespaces, version, the SiiDte xmlns and a schemaLocation naming
            // ConsumoFolio_v10.xsd, in that order. If the root tag is written any other way, it
            // stays unchanged.
            return doc.InnerXml.Replace("</Signature>\r\n", "</Signature>").Replace("<ConsumoFolios version=" + comilla + "1.0" + comilla + " xmlns=\"http://www.sii.cl/SiiDte\">", "<ConsumoFolios xmlns:xsi=" + comilla + "http://www.w3.org/2001/XMLSchema-instance" + comilla + " xmlns:xsd=" + comilla + "http://www.w3.org/2001/XMLSchema" + comilla + " version=" + comilla + "1.0" + comilla + " xmlns=" + comilla + "http://www.sii.cl/SiiDte" + comilla + " xsi:schemaLocation=" + comilla + "http://www.sii.cl/SiiDte ConsumoFolio_v10.xsd" + comilla + ">");
        }

        /// <summary>
        /// Serializes a LibroBoleta with the single-signature steps, then gives bare Signature
        /// start tags the XML-DSig namespace.
        /// </summary>
        public static string ConvertToString(LibroBoleta libroBoletas, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer serializer = new XmlSerializer(typeof(LibroBoleta));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, libroBoletas, nameSpaces);
                }
                // Same decoding and exact-text declaration removal as in the other overloads.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    sXML2 = sXML2.Replace("\r\n", "");
                    regex = new Regex(@"><");
                    sXML = regex.Replace(sXML2, ">\r\n<");
                }
            }

            //version 1.11 para espacios en blancos y saltos de lineas entre tag.
            XmlDocument doc = new XmlDocument();
            // seteando PreserveWhitespace a true!!
            doc.PreserveWhitespace = true;
            doc.LoadXml(sXML);
            regex = new Regex(@">\s*<");
            // Only the first Signature found is flattened; the namespace added on return applies
            // to every bare Signature tag.
            if (doc.GetElementsByTagName("Signature").Count > 0)
                doc.GetElementsByTagName("Signature")[0].InnerXml = regex.Replace(doc.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");
            // The second replace matches every '<Signature>' start tag that has no attributes, not
            // only the first one. A Signature tag already written with an xmlns or any other
            // attribute is not matched. Once the returned text is parsed again, the added xmlns
            // puts that element, and its unprefixed descendants without their own default
            // namespace, in the XML-DSig namespace.
            return doc.InnerXml.Replace("</Signature>\r\n", "</Signature>").Replace("<Signature>", "<Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\">");
        }

        /// <summary>
        /// Serializes an AUTORIZACION with the single-signature steps: the first Signature is
        /// flattened, and line breaks after closing Signature tags are removed.
        /// </summary>
        public static string ConvertToString(TalsaTo.SII.Model.AUTORIZACION autorizacion, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer serializer = new XmlSerializer(typeof(TalsaTo.SII.Model.AUTORIZACION));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, autorizacion, nameSpaces);
                }
                // Same decoding and exact-text declaration removal as in the other overloads.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    sXML2 = sXML2.Replace("\r\n", "");
                }
            }

            //version 1.11 para espacios en blancos y saltos de lineas entre tag.
            XmlDocument doc = new XmlDocument();
            // seteando PreserveWhitespace a true!!
            doc.PreserveWhitespace = true;
            // The text is parsed with whitespace kept, so the layout that InnerXml returns follows
            // conservarIdentacion.
            doc.LoadXml(sXML);
            regex = new Regex(@">\s*<");
            // Flattening works as in the RespuestaDTE overload and touches only the first
            // Signature in document order.
            if (doc.GetElementsByTagName("Signature").Count > 0)
                doc.GetElementsByTagName("Signature")[0].InnerXml = regex.Replace(doc.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");
            return doc.InnerXml.Replace("</Signature>\r\n", "</Signature>");

        }

        /// <summary>
        /// Serializes an AUTORIZACIONCAF and passes the text through an XmlDocument with whitespace
        /// preserved. It returns InnerXml without any Signature handling or tag rewriting, so the
        /// result is the serialized text minus the declaration, as re-emitted by the DOM.
        /// </summary>
        public static string ConvertToString(TalsaTo.SII.Model.AUTORIZACIONCAF autorizacionCaf, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer serializer = new XmlSerializer(typeof(TalsaTo.SII.Model.AUTORIZACIONCAF));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, autorizacionCaf, nameSpaces);
                }
                // Same decoding and exact-text declaration removal as in the other overloads.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    sXML2 = sXML2.Replace("\r\n", "");
                }
            }

            //version 1.11 para espacios en blancos y saltos de lineas entre tag.
            XmlDocument doc = new XmlDocument();
            // seteando PreserveWhitespace a true!!
            doc.PreserveWhitespace = true;
            // Parsing here also means that malformed text throws XmlException instead of being
            // returned.
            doc.LoadXml(sXML);
            regex = new Regex(@">\s*<");
            return doc.InnerXml;
        }

        /// <summary>
        /// Serializes a DocumentoTED and returns the string without an XmlDocument pass. With
        /// conservarEspacios true, the result is the serializer output without its declaration.
        /// With conservarEspacios false, the whitespace between tags and all CRLFs are removed,
        /// every occurrence of the text DocumentoTED becomes TED, and each accented vowel and ñ, in
        /// both cases, is replaced by a fixed character.
        /// </summary>
        public static string ConvertToString(DocumentoTED ted, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer serializer = new XmlSerializer(typeof(DocumentoTED));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, ted, nameSpaces);
                }
                // Same decoding and exact-text declaration removal as in the other overloads.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    regex = new Regex(@">\s*<");
                    // Here the whitespace between tags is collapsed without putting CRLFs back, so
                    // the TED comes out on one line: '<a>\r\n  <b>' becomes '<a><b>'.
                    sXML2 = regex.Replace(sXML, "><");
                    // Also removes CRLFs inside text values, so the returned string contains no
                    // CRLF at all.
                    sXML2 = sXML2.Replace("\r\n", "");

                    //PARCHE Estandar SII
                    sXML = sXML2.Replace("DocumentoTED", "TED");
                    // Each of the twelve substitutions runs over the whole string, markup and text
                    // alike, and swaps one letter for the character given. Their order does not
                    // matter, because no replacement character is itself one of the letters being
                    // replaced.
                    sXML = sXML.Replace("ñ", "±");
                    sXML = sXML.Replace("á", "ß");
                    sXML = sXML.Replace("é", "Θ");
                    sXML = sXML.Replace("í", "φ");
                    sXML = sXML.Replace("ó", "≤");
                    sXML = sXML.Replace("ú", "·");
                    sXML = sXML.Replace("Ñ", "╤");
                    sXML = sXML.Replace("Á", "┴");
                    sXML = sXML.Replace("É", "╔");
                    sXML = sXML.Replace("Í", "═");
                    sXML = sXML.Replace("Ó", "╙");
                    sXML = sXML.Replace("Ú", "┌");

                }
            }

            // Because the XmlDocument stage is skipped, there is no Signature handling and no
            // well-formedness check. With conservarEspacios true, neither the rename nor the
            // character substitution is applied.
            return sXML;
        }

        /// <summary>
        /// Runs the same steps as the DocumentoTED overload for an ExportacionesTED. The rename
        /// turns every occurrence of ExportacionesTED into TED, and the same twelve character
        /// substitutions follow, again only when conservarEspacios is false.
        /// </summary>
        public static string ConvertToString(ExportacionesTED ted, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            Regex regex;
            XmlSerializerNamespaces nameSpaces = new XmlSerializerNamespaces();
            nameSpaces.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer serializer = new XmlSerializer(typeof(ExportacionesTED));

            // Definir charset y codePage = 1252
            Encoding iso = Encoding.GetEncoding("ISO-8859-1");
            // Empezando a Escribir nuestro XML
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = iso
            };
            string sXML = "";
            string sXML2 = "";
            // Recibe nuestro XML
            using (MemoryStream memStr = new MemoryStream())
            {
                using (XmlWriter xw = XmlWriter.Create(memStr, settings))
                {
                    // Serialización en si misma
                    serializer.Serialize(xw, ted, nameSpaces);
                }
                // Same decoding and exact-text declaration removal as in the other overloads.
                sXML = iso.GetString(memStr.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                if (conservarEspacios == false)
                {
                    // The whitespace between tags is collapsed without reinserting CRLFs, so the
                    // output is a single line.
                    regex = new Regex(@">\s*<");
                    sXML2 = regex.Replace(sXML, "><");
                    sXML2 = sXML2.Replace("\r\n", "");

                    //PARCHE Estandar SII
                    sXML = sXML2.Replace("ExportacionesTED", "TED");
                    // The substitutions match the ones in the DocumentoTED overload one for one
                    // and apply to the whole string.
                    sXML = sXML.Replace("ñ", "±");
                    sXML = sXML.Replace("á", "ß");
                    sXML = sXML.Replace("é", "Θ");
                    sXML = sXML.Replace("í", "φ");
                    sXML = sXML.Replace("ó", "≤");
                    sXML = sXML.Replace("ú", "·");
                    sXML = sXML.Replace("Ñ", "╤");
                    sXML = sXML.Replace("Á", "┴");
                    sXML = sXML.Replace("É", "╔");
                    sXML = sXML.Replace("Í", "═");
                    sXML = sXML.Replace("Ó", "╙");
                    sXML = sXML.Replace("Ú", "┌");

                }
            }

            // The string is returned directly, with no XmlDocument parse and no Signature
            // handling.
            return sXML;
        }
    }
}
