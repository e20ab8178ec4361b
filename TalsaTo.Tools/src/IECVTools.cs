/*
 * Moves purchase and sales books between object form and XML text, signs them, and checks them
 * against XSD schemas and their signatures. Deserialization uses two lazily created serializers
 * kept in static fields. Serialization builds a fresh serializer per call and then reshapes the
 * text: the declaration is stripped, an optional one-tag-per-line layout is applied, and the
 * Signature block is flattened onto one line. Signing, the Serializar writer and both Valida
 * overloads start from that compact text, so the signing and verifying sides see the same layout.
 * IsValidLibroCompraVenta combines schema validation of a file with the signature check of its
 * parsed content.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using TalsaTo.SII.Model.IECV;
using System.Text;
using System.Text.RegularExpressions;
using TalsaTo.SII.Model;
using Model = TalsaTo.Model;
using System.Reflection;

namespace TalsaTo.Tools
{
    public static class IECVTools
    {
        /// <summary>
        /// Cached because a serializer built with an XmlRootAttribute is not reused by the
        /// framework, so building one per call would generate a new serialization assembly each
        /// time. Each is created on first use and never reset.
        /// </summary>
        private static XmlSerializer envioLibroSerializer;
        private static XmlSerializer libroCompraVentaSerializer;

        #region Convert

        /// <summary>
        /// Reads an EnvioLibro root element that has no namespace. Fragment conformance relaxes
        /// document-level rules, such as a single root, for the input text. Any failure, including
        /// a wrong root name, is rethrown as an XmlException that carries only the original
        /// message. A null result from the serializer returns null.
        /// </summary>
        public static LibroCompraVentaEnvioLibro ConvertToIECVEnvioLibro(string xml)
        {
            try
            {
                var root = new XmlRootAttribute();

                root.ElementName = "EnvioLibro";
                root.IsNullable = true;

                var ser = envioLibroSerializer ?? (envioLibroSerializer = new XmlSerializer(typeof(LibroCompraVentaEnvioLibro), root));

                LibroCompraVentaEnvioLibro iecv;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;

                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);

                iecv = (LibroCompraVentaEnvioLibro)ser.Deserialize(reader);

                if (iecv != null)
                {
                    return iecv;
                }
            }
            catch (Exception e)
            {
                throw new XmlException(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Same as the EnvioLibro reader, but the LibroCompraVenta root must carry the namespace
        /// set on root.Namespace. A root without it fails and is rethrown as an XmlException.
        /// </summary>
        public static LibroCompraVenta ConvertToLibroCompraVenta(string xml)
        {
            try
            {
                var root = new XmlRootAttribute();
                root.ElementName = "LibroCompraVenta";
                root.Namespace = "http://www.sii.cl/SiiDte";
                root.IsNullable = true;

                var ser = libroCompraVentaSerializer ?? (libroCompraVentaSerializer = new XmlSerializer(typeof(LibroCompraVenta), root));

                LibroCompraVenta iecv;

                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;

                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);

                iecv = (LibroCompraVenta)ser.Deserialize(reader);

                if (iecv != null)
                {
                    return iecv;
                }
            }
            catch (Exception e)
            {
                throw new XmlException(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Serializes a book to the text that signing and verification work on. The writer produces
        /// ISO-8859-1 bytes, which are decoded with the same encoding, so Latin-1 characters
        /// round-trip unchanged. The returned text comes from a reloaded XmlDocument and carries no
        /// XML declaration.
        /// </summary>
        public static string ConvertToString(LibroCompraVenta iecv, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            // An empty namespace set is passed. Any xsd declaration written on the root is removed
            // by a later Replace.
            var nameSpaceSiiLibroCompraVenta = new XmlSerializerNamespaces();

            XmlSerializer ser = new XmlSerializer(typeof(LibroCompraVenta));

            string s;

            Encoding codificacion;
            codificacion = Encoding.GetEncoding("ISO-8859-1");

            XmlWriterSettings ajustes = new XmlWriterSettings
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = codificacion
            };

            string x;
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, ajustes))
                {
                    ser.Serialize(writer, iecv, nameSpaceSiiLibroCompraVenta);
                }

                // The declaration pattern that follows needs the lowercase encoding name the
                // writer emits and a line break after it. That break is present when Indent is on,
                // and every call shown passes true for indentation.
                s = codificacion.GetString(stream.ToArray());

                // Por default se trasforma a UTF-8 antes de cargarlo al xmlDocument necesitamos no tener la etiqueta.
                s = Regex.Replace(s, "<\\?xml version=\"1.0\" encoding=\"iso-8859-1\"\\?>\r?\n", "");

                // The default namespace is added only when the root start tag appears in exactly
                // this form. Any other attribute order or extra attribute leaves the tag
                // untouched.
                s = s.Replace("<LibroCompraVenta version=\"1.0\">", "<LibroCompraVenta version=\"1.0\" xmlns=\"http://www.sii.cl/SiiDte\">");
                s = s.Replace("xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" ", "");

                // Compact mode first collapses every whitespace gap between tags to "><" and drops
                // stray CRLFs, then puts a CRLF between every pair of adjacent tags. "<A>\r\n
                // <B>1</B>\r\n</A>" becomes "<A><B>1</B></A>" and then "<A>\r\n<B>1</B>\r\n</A>".
                // Whitespace-only element text is lost too: "<C> </C>" ends as "<C>\r\n</C>".
                if (!conservarEspacios)
                {
                    Regex espaciosEnBlancoReg1 = new Regex(@">\s*<");
                    Regex espaciosEnBlancoReg2 = new Regex(@"><");

                    x = espaciosEnBlancoReg1.Replace(s, "><");
                    x = x.Replace("\r\n", "");

                    s = espaciosEnBlancoReg2.Replace(x, ">\r\n<");
                }
            }

            // Reloading with whitespace preserved keeps the CRLFs placed above, so the returned
            // text keeps that layout everywhere except inside the Signature element.
            XmlDocument xmlOut = new XmlDocument();
            xmlOut.PreserveWhitespace = true;
            xmlOut.LoadXml(s);

            Regex espaciosEnBlancoReg = new Regex(@">\s*<");

            // Only the first Signature is rewritten: its inner markup is trimmed, stripped of
            // CRLFs and collapsed between tags, leaving the whole signature on one line. Assigning
            // InnerXml reparses that markup.
            if (xmlOut.GetElementsByTagName("Signature").Count > 0)
                xmlOut.GetElementsByTagName("Signature")[0].InnerXml = espaciosEnBlancoReg.Replace(xmlOut.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");

            // A CRLF directly after the closing Signature tag is removed as well, so the signature
            // joins the following closing tag.
            return xmlOut.InnerXml.Replace("</Signature>\r\n", "</Signature>"); ;
        }

        /// <summary>
        /// Serializes an EnvioLibro on its own with the same layout rules as the LibroCompraVenta
        /// overload. The tax namespace is registered under the empty prefix, and no namespace or
        /// xsd string rewrite follows, unlike the other overload.
        /// </summary>
        public static string ConvertToString(LibroCompraVentaEnvioLibro iecvEnvioLibro, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            var nameSpaceSiiLibroCompraVenta = new XmlSerializerNamespaces();
            nameSpaceSiiLibroCompraVenta.Add("", "http://www.sii.cl/SiiDte");

            XmlSerializer ser = new XmlSerializer(typeof(LibroCompraVentaEnvioLibro));

            string s;

            Encoding codificacion;
            codificacion = Encoding.GetEncoding("ISO-8859-1");

            XmlWriterSettings ajustes = new XmlWriterSettings
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = codificacion
            };

            string x;
            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, ajustes))
                {
                    ser.Serialize(writer, iecvEnvioLibro, nameSpaceSiiLibroCompraVenta);
                }

                s = codificacion.GetString(stream.ToArray());

                // Por default se trasforma a UTF-8 antes de cargarlo al xmlDocument necesitamos no tener la etiqueta.
                s = Regex.Replace(s, "<\\?xml version=\"1.0\" encoding=\"iso-8859-1\"\\?>\r?\n", "");

                if (!conservarEspacios)
                {
                    Regex espaciosEnBlancoReg1 = new Regex(@">\s*<");
                    Regex espaciosEnBlancoReg2 = new Regex(@"><");

                    x = espaciosEnBlancoReg1.Replace(s, "><");
                    x = x.Replace("\r\n", "");

                    s = espaciosEnBlancoReg2.Replace(x, ">\r\n<");
                }
            }

            XmlDocument xmlOut = new XmlDocument();
            xmlOut.PreserveWhitespace = true;
            xmlOut.LoadXml(s);            

            Regex espaciosEnBlancoReg = new Regex(@">\s*<");

            if (xmlOut.GetElementsByTagName("Signature").Count > 0)
                xmlOut.GetElementsByTagName("Signature")[0].InnerXml = espaciosEnBlancoReg.Replace(xmlOut.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");

            return xmlOut.InnerXml.Replace("</Signature>\r\n", "</Signature>");
        }

        #endregion

        #region Serializar
        /// <summary>
        /// Writes the compact serialized form in ISO-8859-1, matching the encoding the text was
        /// produced for, behind the declaration that names it.
        /// </summary>
        public static void Serializar(LibroCompraVentaEnvioLibro iecv, string destPath)
        {
            Encoding codificacion;

            codificacion = Encoding.GetEncoding("ISO-8859-1");

            // ConvertToString returns text with no declaration, so one is prepended here. The body
            // uses the same compact layout that signing uses.
            string ObjectToXML = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + ConvertToString(iecv, false, true);
            File.WriteAllText(destPath, ObjectToXML, codificacion);
        }
        #endregion

        #region Firmar

        /// <summary>
        /// Signs a book over the element with ID EnvioLibroID, then parses the signed text into a
        /// new object and runs the signature check on it. Any failure after serialization is
        /// swallowed and yields null. A serialization failure at the start is outside the try and
        /// propagates. The input object itself is not modified.
        /// </summary>
        public async static Task<LibroCompraVenta> Firmar(LibroCompraVenta iecv, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado)
        {
            XmlDocument xml = new XmlDocument();

            LibroCompraVenta envioDTETemp = null;
            string sIECVTemp = ConvertToString(iecv, false, true);

            string URLReference;

            try
            {
                URLReference = @"#EnvioLibroID";

                xml.PreserveWhitespace = true;
                xml.LoadXml(sIECVTemp);

                // The "#" form references the element whose ID attribute equals EnvioLibroID, so
                // the serialized text must contain an element with that ID.
                Tools.firmarDocumentoXml(ref xml, certificado, URLReference);

                envioDTETemp = ConvertToLibroCompraVenta(xml.InnerXml);

                bool sResult = await Valida(envioDTETemp);
            }
            catch (Exception) { }

            return envioDTETemp;
        }

        /// <summary>
        /// Wraps a bare EnvioLibro in a new LibroCompraVenta, leaving its other members at their
        /// defaults, and signs it the same way. The result is therefore the full book, or null on
        /// failure.
        /// </summary>
        public async static Task<LibroCompraVenta> Firmar(LibroCompraVentaEnvioLibro iecvEnvioLibro, System.Security.Cryptography.X509Certificates.X509Certificate2 certificado)
        {
            XmlDocument xml = new XmlDocument();

            LibroCompraVenta envioDTETemp = null;
            string sIECVTemp = ConvertToString(new LibroCompraVenta { EnvioLibro = iecvEnvioLibro }, false, true);

            string URLReference;

            try
            {
                URLReference = @"#EnvioLibroID";

                xml.PreserveWhitespace = true;
                xml.LoadXml(sIECVTemp);

                Tools.firmarDocumentoXml(ref xml, certificado, URLReference);

                envioDTETemp = ConvertToLibroCompraVenta(xml.InnerXml);

                bool sResult = await Valida(envioDTETemp);
            }
            catch (Exception) { }

            return envioDTETemp;
        }

        #endregion

        #region Validar

        /// <summary>
        /// Validates a book file against the bundled schemas, then verifies its signature. It
        /// returns true only if no schema warning or error was raised and the signature holds.
        /// OutString gets one "LINE: n, POSITION: m, ..." entry per event, or just the exception
        /// message if reading fails.
        /// </summary>
        public static bool IsValidLibroCompraVenta(string xmlFilePath, out string OutString)
        {
            string nameSpace = null;
            // The XSD files are read from an xsd folder beside the running assembly.
            string pathXsdSiiLce = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"xsd\LibroCV_v10.xsd");
            string pathXsdSiiLceCal = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"xsd\LceCal_v10.xsd");
            string pathXsdSiiLceCoCertif = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"xsd\LceCoCertif_v10.xsd");
            string pathXsdSiiLceTypes = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"xsd\LceSiiTypes_v10.xsd");
            string pathXsdSiiXmlDSig = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"xsd\xmldsignature_v10.xsd");

            bool result = true;
            string _StrOutResult = "";

            OutString = "";

            XmlReaderSettings settings = new XmlReaderSettings();

            try
            {
                // A null namespace makes each schema use its own targetNamespace.
                settings.Schemas.Add(nameSpace, pathXsdSiiLce);
                settings.Schemas.Add(nameSpace, pathXsdSiiLceCal);
                settings.Schemas.Add(nameSpace, pathXsdSiiLceTypes);
                settings.Schemas.Add(nameSpace, pathXsdSiiLceCoCertif);
                settings.Schemas.Add(@"http://www.w3.org/2000/09/xmldsig#", pathXsdSiiXmlDSig);
                settings.Schemas.Compile();

                settings.ValidationType = ValidationType.Schema;
                // Warnings count as failures just like errors; both are logged to the console and
                // appended to the report. The handler captures result and _StrOutResult, so events
                // raised while reading below update them.
                settings.ValidationEventHandler += new ValidationEventHandler(delegate (Object sender, ValidationEventArgs e)
                {
                    if (e.Severity == XmlSeverityType.Warning)
                    {
                        _StrOutResult += String.Format("LINE: {0}, POSITION: {1}, WARNING: {2}", e.Exception.LineNumber, e.Exception.LinePosition, e.Message) + Environment.NewLine;
                        System.Console.Write("WARNING: ");
                        System.Console.WriteLine(e.Message);
                        result = false;
                    }
                    else if (e.Severity == XmlSeverityType.Error)
                    {
                        _StrOutResult += String.Format("LINE: {0}, POSITION: {1}, ERROR: {2}", e.Exception.LineNumber, e.Exception.LinePosition, e.Message) + Environment.NewLine;
                        System.Console.Write("ERROR: ");
                        System.Console.WriteLine(e.Message);
                        result = false;
                    }
                });
            }
            catch (Exception) { }
            

            XmlReader reader;

            try
            {
                OutString = "";
                string fullLCV = "";

                reader = XmlReader.Create(xmlFilePath, settings);

                // ReadOuterXml on the root element pulls the whole element through the validating
                // reader and moves past it, so the schema events fire inside this loop. On other
                // node types it returns an empty string, so fullLCV ends up holding the root
                // element's markup.
                while (reader.Read())
                {
                    fullLCV += reader.ReadOuterXml();
                }

                // The book is valid only when both the schema and the signature hold. Blocking on
                // Result runs the async check synchronously.
                if (fullLCV != "") result &= Valida(ConvertToLibroCompraVenta(fullLCV)).Result;                

                reader.Close();

                OutString = _StrOutResult;
                
                return result;
            }
            catch (XmlException ex)
            {
                OutString = ex.Message;
                result = false;

                Console.WriteLine(ex.Message);
            }
            catch (XmlSchemaException ex)
            {
                OutString = ex.Message;
                result = false;

                Console.WriteLine(ex.Message);
            }
            catch (Exception ex)
            {
                OutString = ex.Message;
                result = false;

                Console.WriteLine(ex.Message);
            }

            return result;
        }


        /// <summary>
        /// Verifies a bare EnvioLibro with its issuer's certificate. The RUT loses its hyphen but
        /// keeps its case, unlike the LibroCompraVenta overload.
        /// </summary>
        public async static Task<bool> Valida(LibroCompraVentaEnvioLibro iecvEnvioLibro)
        {
            var certificado = await SGO_DTE.getCertificado(iecvEnvioLibro.Caratula.RutEmisorLibro.Replace("-", ""));

            XmlDocument xml = new XmlDocument();
            string sIECVEnvioLibroTEmp = ConvertToString(iecvEnvioLibro, false, true);

            xml.PreserveWhitespace = true;
            xml.LoadXml(sIECVEnvioLibroTEmp);

            bool rFirma = Tools.VerificaDocumentoXml(xml, certificado);

            return rFirma;
        }

        /// <summary>
        /// Verifies a full book. The issuer RUT is lowercased after the hyphen is removed, so a
        /// check digit K is looked up as k. A null EnvioLibro or Caratula throws
        /// NullReferenceException before any lookup.
        /// </summary>
        public async static Task<bool> Valida(LibroCompraVenta iecv)
        {
            var certificado = await SGO_DTE.getCertificado(iecv.EnvioLibro.Caratula.RutEmisorLibro.Replace("-", "").ToLower());

            XmlDocument xml = new XmlDocument();
            string sEnvioDTETemp = ConvertToString(iecv, false, true);

            xml.PreserveWhitespace = true;
            xml.LoadXml(sEnvioDTETemp);

            bool rFirma = Tools.VerificaDocumentoXml(xml, certificado);

            return rFirma;
        }

        #endregion

    }
}
