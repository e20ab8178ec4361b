/*
 * Serializes model objects to XML strings, signs their DD stamp data, and checks documents against
 * XSD schemas. Every ConvertToString overload serializes into an ISO-8859-1 MemoryStream and
 * strips the XML declaration. When conservarEspacios is false it also removes whitespace between
 * tags, and some overloads then rename an element or reparse the text through XmlDocument. The
 * TimbreDD overloads serialize a DD object, rebuild it as a compact "<DD>...</DD>" string and pass
 * it to TimbreDD(string), which returns a base64 RSA signature over its SHA-1 hash.
 * Valida_TimbreDD recomputes that value and compares it with the stored one. The IsValid methods
 * read a document through a validating XmlReader and collect every schema message into OutString.
 */
using TalsaTo.SII.Model;
using TalsaTo.Tools.Properties;
using lanmeVex.Models.NoSII;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.Xsl;
using TalsaTo.SII.Model.DTE;

namespace TalsaTo.Tools
{
    public static partial class DTETools
    {
        /// <summary>
        /// Serializes a DocumentoTEDDD to text. conservarIdentacion only sets XmlWriter
        /// indentation. Setting conservarEspacios to false also strips whitespace between tags and
        /// renames DocumentoTEDDD to DD. The result never contains the XML declaration.
        /// </summary>
        public static string ConvertToString(DocumentoTEDDD tedDD, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            // Supplying this namespace list makes the serializer write the SiiDte URI as the
            // default namespace instead of adding its own xsi and xsd prefix declarations.
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer ser = new XmlSerializer(typeof(DocumentoTEDDD));

            // The same encoding writes the bytes and turns them back into a string. If the two
            // ever differ, non-ASCII characters come back altered.
            var encoding = Encoding.GetEncoding("ISO-8859-1");

            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = encoding
            };

            var result = "";
            var removedEmptySpacesResult = "";

            using (MemoryStream memStreamTED = new MemoryStream())
            {


                // The writer must be disposed before ToArray is called, so that its buffered
                // output is flushed into the stream.
                using (var xw = System.Xml.XmlWriter.Create(memStreamTED, settings))
                {
                    ser.Serialize(xw, tedDD, ns);
                }

                // The declaration is removed only when it is exactly this text, with the encoding
                // name in lower case.
                result = encoding.GetString(memStreamTED.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");

                if (!conservarEspacios)
                {
                    // The pattern drops any run of whitespace, including newlines, that lies
                    // between a '>' and the next '<'. Indentation disappears, and an element
                    // holding only whitespace becomes empty: "<a>\r\n  <b> </b>\r\n</a>" becomes
                    // "<a><b></b></a>".
                    Regex regexBetweenTags = new Regex(@">\s*<");
                    removedEmptySpacesResult = regexBetweenTags.Replace(result, @"><");
                    // This also removes CR LF pairs inside text content, which the regex leaves
                    // alone because they are not between tags.
                    removedEmptySpacesResult = removedEmptySpacesResult.Replace("\r\n", "");

                    // This is a plain substring replacement, so every occurrence in tags,
                    // attributes or text changes: "<DocumentoTEDDD>" becomes "<DD>".
                    result = removedEmptySpacesResult.Replace("DocumentoTEDDD", "DD");

                }

            }

            return result;
        }


        /// <summary>
        /// Follows the same steps as the DocumentoTEDDD overload, for a boleta TED. In compact mode
        /// it renames the element to TED and then swaps accented letters.
        /// </summary>
        public static string ConvertToString(TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTED ted, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer ser = new XmlSerializer(typeof(TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTED));

            var encoding = Encoding.GetEncoding("ISO-8859-1");

            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = encoding
            };

            var result = "";
            var removedEmptySpacesResult = "";

            using (MemoryStream memStreamTED = new MemoryStream())
            {


                using (var xw = System.Xml.XmlWriter.Create(memStreamTED, settings))
                {
                    ser.Serialize(xw, ted, ns);
                }

                result = encoding.GetString(memStreamTED.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");


                if (!conservarEspacios)
                {
                    Regex regexBetweenTags = new Regex(@">\s*<");
                    removedEmptySpacesResult = regexBetweenTags.Replace(result, @"><");
                    removedEmptySpacesResult = removedEmptySpacesResult.Replace("\r\n", "");

                    // Renaming runs before the character swaps. Because it works on substrings,
                    // "BOLETADefTypeDocumentoTEDDD" anywhere in the text becomes "TEDDD" here.
                    result = removedEmptySpacesResult.Replace("BOLETADefTypeDocumentoTED", "TED");
                    // Twelve replacements map each lower and upper case ñ, á, é, í, ó and ú to
                    // another single character. They run only in compact mode and act on the whole
                    // string, text values included. A caller that needs the letters unchanged must
                    // pass conservarEspacios=true.
                    result = result.Replace("ñ", "±");
                    result = result.Replace("á", "ß");
                    result = result.Replace("é", "Θ");
                    result = result.Replace("í", "φ");
                    result = result.Replace("ó", "≤");
                    result = result.Replace("ú", "·");
                    result = result.Replace("Ñ", "╤");
                    result = result.Replace("Á", "┴");
                    result = result.Replace("É", "╔");
                    result = result.Replace("Í", "═");
                    result = result.Replace("Ó", "╙");
                    result = result.Replace("Ú", "┌");
                }

            }

            return result;
        }

        /// <summary>
        /// Boleta counterpart of the first overload. In compact mode the name
        /// BOLETADefTypeDocumentoTEDDD becomes DD, and no characters are swapped.
        /// </summary>
        public static string ConvertToString(TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTEDDD tedDD, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer ser = new XmlSerializer(typeof(TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTEDDD));

            var encoding = Encoding.GetEncoding("ISO-8859-1");

            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = encoding
            };

            var result = "";
            var removedEmptySpacesResult = "";

            using (MemoryStream memStreamTED = new MemoryStream())
            {


                using (var xw = System.Xml.XmlWriter.Create(memStreamTED, settings))
                {
                    ser.Serialize(xw, tedDD, ns);
                }

                result = encoding.GetString(memStreamTED.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");

                if (!conservarEspacios)
                {
                    Regex regexBetweenTags = new Regex(@">\s*<");
                    removedEmptySpacesResult = regexBetweenTags.Replace(result, @"><");
                    removedEmptySpacesResult = removedEmptySpacesResult.Replace("\r\n", "");

                    result = removedEmptySpacesResult.Replace("BOLETADefTypeDocumentoTEDDD", "DD");

                }

            }

            return result;
        }

        /// <summary>
        /// Serializes an RCOF object, reparses the text with XmlDocument and returns its InnerXml.
        /// LoadXml throws XmlException on malformed or empty text, and this method does not catch
        /// it.
        /// </summary>
        public static string ConvertToString(lanmeVex_RCOF ePosRCOF, bool conservarEspacios = true, bool conservarIdentacion = true)
        {

            string result = "";
            string removedEmpty = "";



            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer ser = new XmlSerializer(typeof(lanmeVex_RCOF));

            var encoding = Encoding.GetEncoding("ISO-8859-1");

            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = encoding
            };



            using (MemoryStream memStreamTED = new MemoryStream())
            {
                

                using (var xw = System.Xml.XmlWriter.Create(memStreamTED, settings))
                {
                    ser.Serialize(xw, ePosRCOF, ns);
                }

                result = encoding.GetString(memStreamTED.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");

                if (!conservarEspacios)
                {
                    Regex regexBetweenTags = new Regex(@">\s*<");
                    removedEmpty = regexBetweenTags.Replace(result, @"><");
                    // Unlike the TED overloads, compact mode here only removes whitespace and line
                    // breaks; no element is renamed.
                    result = removedEmpty.Replace("\r\n", "");
                }


            }

            var resultHtml = new XmlDocument();

            // Whitespace nodes are kept, so when conservarEspacios is true the indentation written
            // above survives into InnerXml.
            resultHtml.PreserveWhitespace = true;

            resultHtml.LoadXml(result);

            Regex regexBetweenTagsLast = new Regex(@">\s*<");

            // The declaration was stripped before loading, so InnerXml holds none either.
            return resultHtml.InnerXml;
        }


        /// <summary>
        /// Follows the same flow as the RCOF overload for a lanmeVex_NoSII object. It then cuts the
        /// result so that it starts at the root tag.
        /// </summary>
        public static string ConvertToString(lanmeVex.Models.NoSII.lanmeVex_NoSII lanmeVexNoSII, bool conservarEspacios = true, bool conservarIdentacion = true)
        {

            string result = "";
            string removedEmpty = "";



            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer ser = new XmlSerializer(typeof(lanmeVex_NoSII));

            var encoding = Encoding.GetEncoding("ISO-8859-1");

            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = encoding
            };



            using (MemoryStream memStreamTED = new MemoryStream())
            {
                

                using (var xw = System.Xml.XmlWriter.Create(memStreamTED, settings))
                {
                    ser.Serialize(xw, lanmeVexNoSII, ns);
                }

                result = encoding.GetString(memStreamTED.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");

                if (!conservarEspacios)
                {
                    Regex regexBetweenTags = new Regex(@">\s*<");
                    removedEmpty = regexBetweenTags.Replace(result, @"><");
                    result = removedEmpty.Replace("\r\n", "");
                }

            }

            var resultHtml = new XmlDocument();

            resultHtml.PreserveWhitespace = true;

            resultHtml.LoadXml(result);

            Regex regexBetweenTagsLast = new Regex(@">\s*<");

            // Everything before the first "<lanmeVex_NoSII>" is cut. The tag must appear exactly
            // like that, with no attributes; otherwise IndexOf returns -1 and Substring throws
            // ArgumentOutOfRangeException.
            return resultHtml.InnerXml.Substring(resultHtml.InnerXml.IndexOf("<lanmeVex_NoSII>"));
        }
        /// <summary>
        /// Serializes InstanciaObj with the serializer for T, so the object must be a T or a type
        /// that serializer knows; otherwise Serialize throws InvalidOperationException. T also
        /// needs a public parameterless constructor, because Activator creates an instance first.
        /// </summary>
        public static string ConvertToString<T>(object InstanciaObj, bool conservarEspacios = true, bool conservarIdentacion=true)
        {


            T Objeto = Activator.CreateInstance<T>();



            string result = "";

            string ret = "";


            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", "http://www.sii.cl/SiiDte");
            XmlSerializer ser = new XmlSerializer(typeof(T));

            var encoding = Encoding.GetEncoding("ISO-8859-1");

            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = encoding
            };



                using (MemoryStream memStreamTED = new MemoryStream())
            {


                using (var xw = System.Xml.XmlWriter.Create(memStreamTED, settings))
                {
                    ser.Serialize(xw, InstanciaObj, ns);
                }

                result = encoding.GetString(memStreamTED.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");

                if (!conservarEspacios)
                {
                    Regex regexBetweenTags = new Regex(@">\s*<");
                    ret = regexBetweenTags.Replace(result, @"><");
                    ret = ret.Replace("\r\n", "");
                    regexBetweenTags = new Regex(@"><");
                    // Compact mode here ends with one CR LF between every pair of adjacent tags.
                    // "<a>\r\n  <b>1</b>\r\n</a>" becomes "<a><b>1</b></a>" and then
                    // "<a>\r\n<b>1</b>\r\n</a>".
                    result = regexBetweenTags.Replace(ret, @">" + "\r\n" + "<");
                }

            }

            var resultHtml = new XmlDocument();

            resultHtml.PreserveWhitespace = true;

            resultHtml.LoadXml(result);

            Regex regexBetweenTagsLast = new Regex(@">\s*<");

            // GetElementsByTagName matches the qualified name, so only an element written exactly
            // as Signature, with no prefix, is found, and only the first one is rewritten.
            // Whatever conservarEspacios is, its inner markup is trimmed and stripped of CR LF and
            // of whitespace between tags.
            if ((resultHtml).GetElementsByTagName("Signature").Count > 0)
                (resultHtml).GetElementsByTagName("Signature")[0].InnerXml = regexBetweenTagsLast.Replace((resultHtml).GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), @"><");


            // Removes only the line break that compact mode left right after the closing Signature
            // tag; every other break stays.
            return resultHtml.InnerXml.Replace("</Signature>\r\n","</Signature>");
        }



        #region Timbre Electronico
        /// <summary>
        /// Serializes a DocumentoTEDDD and signs it through TimbreDD(string). Any exception,
        /// including a signing failure, yields null rather than an error.
        /// </summary>
        public static string TimbreDD(DocumentoTEDDD TEDDD, string pk)
        {
            try
            {
                // No namespace list is passed, so the serializer may add xsi and xsd declarations
                // to the root. They do not reach the signature, because TimbreDD(string) keeps
                // only the root's children.
                XmlSerializer ser = new XmlSerializer(typeof(DocumentoTEDDD));

                var encoding = Encoding.GetEncoding("ISO-8859-1");

                XmlWriterSettings settings = new XmlWriterSettings
                {
                    Indent = true,
                    OmitXmlDeclaration = false,
                    Encoding = encoding
                };

                var result = "";
                using (MemoryStream memStreamTED = new MemoryStream())
                {
                    using (var xw = System.Xml.XmlWriter.Create(memStreamTED, settings))
                    {
                        ser.Serialize(xw, TEDDD);
                    }

                    // The declaration is kept, but its encoding name is rewritten in upper case;
                    // LoadXml below accepts either form.
                    result = encoding.GetString(memStreamTED.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>");

                }


                XmlDocument docXML = new XmlDocument();

                // Without PreserveWhitespace the indentation written above is dropped on load, so
                // OuterXml comes out compact.
                docXML.PreserveWhitespace = false;

                docXML.LoadXml(result);

                XmlNode TED = docXML.DocumentElement;

                string sBase64 = TimbreDD(TED.OuterXml, pk);

                return sBase64;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Export variant of the same serialize-then-sign steps, also returning null on any
        /// exception.
        /// </summary>
        public static string TimbreDD(ExportacionesTEDDD TEDDD, string pk)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(ExportacionesTEDDD));

                var encoding = Encoding.GetEncoding("ISO-8859-1");

                XmlWriterSettings settings = new XmlWriterSettings
                {
                    Indent = true,
                    OmitXmlDeclaration = false,
                    Encoding = encoding
                };

                var result = "";
                using (MemoryStream memStreamTED = new MemoryStream())
                {
                    using (var xw = System.Xml.XmlWriter.Create(memStreamTED, settings))
                    {
                        ser.Serialize(xw, TEDDD);
                    }

                    result = encoding.GetString(memStreamTED.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>");

                }


                XmlDocument docXML = new XmlDocument();

                docXML.PreserveWhitespace = false;

                docXML.LoadXml(result);

                XmlNode TED = docXML.DocumentElement;

                string sBase64 = TimbreDD(TED.OuterXml, pk);

                return sBase64;
            }
            catch (Exception)
            {
                return null;
            }
        }


        /// <summary>
        /// Boleta variant of the same serialize-then-sign steps.
        /// </summary>
        public static string TimbreDD(TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTEDDD TEDDD, string pk)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTEDDD));

                var encoding = Encoding.GetEncoding("ISO-8859-1");

                XmlWriterSettings settings = new XmlWriterSettings
                {
                    Indent = true,
                    OmitXmlDeclaration = false,
                    Encoding = encoding
                };

                var result = "";
                using (MemoryStream memStreamTED = new MemoryStream())
                {
                    using (var xw = System.Xml.XmlWriter.Create(memStreamTED, settings))
                    {
                        ser.Serialize(xw, TEDDD);
                    }

                    result = encoding.GetString(memStreamTED.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>");

                }


                XmlDocument docXML = new XmlDocument();

                docXML.PreserveWhitespace = false;

                docXML.LoadXml(result);

                XmlNode TED = docXML.DocumentElement;

                string sBase64 = TimbreDD(TED.OuterXml, pk);

                return sBase64;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Runs exactly the same steps as the boleta TimbreDD overload above, so both give the same
        /// value for the same object and key.
        /// </summary>
        public static string TimbreDDBoleta(TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTEDDD TEDDD, string pk)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTEDDD));

                var encoding = Encoding.GetEncoding("ISO-8859-1");

                XmlWriterSettings settings = new XmlWriterSettings
                {
                    Indent = true,
                    OmitXmlDeclaration = false,
                    Encoding = encoding
                };

                var result = "";
                using (MemoryStream memStreamTED = new MemoryStream())
                {
                    using (var xw = System.Xml.XmlWriter.Create(memStreamTED, settings))
                    {
                        ser.Serialize(xw, TEDDD);
                    }

                    result = encoding.GetString(memStreamTED.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>");

                }




                XmlDocument docXML = new XmlDocument();

                docXML.PreserveWhitespace = false;

                docXML.LoadXml(result);

                XmlNode TED = docXML.DocumentElement;


                string sBase64 = TimbreDD(TED.OuterXml, pk);

                return sBase64;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Signs a DD fragment. The root's own name and attributes are dropped and its children are
        /// rewrapped in a plain DD element, so "&lt;X
        /// a='1'&gt;&lt;RE&gt;1&lt;/RE&gt;&lt;F&gt;5&lt;/F&gt;&lt;/X&gt;" is signed as
        /// "&lt;DD&gt;&lt;RE&gt;1&lt;/RE&gt;&lt;F&gt;5&lt;/F&gt;&lt;/DD&gt;". The text is encoded
        /// as ISO-8859-1 and hashed with SHA-1, and the hash is signed with the RSA key built from
        /// pk. Returns the base64 signature, or null on any exception.
        /// </summary>
        public static string TimbreDD(string Mensaje, string pk)
        {
            try
            {
                XmlDocument docXML = new XmlDocument();

                docXML.PreserveWhitespace = false;

                // Whitespace between elements is dropped on load, so indented and compact input
                // give the same signed bytes.
                docXML.LoadXml(Mensaje);

                XmlNode DD = docXML.DocumentElement;
                string sResultado = string.Empty;


                sResultado = "<DD>" + DD.InnerXml + "</DD>";


                Encoding ANSI = Encoding.GetEncoding("ISO-8859-1");
                // A character outside ISO-8859-1 is replaced during GetBytes, which changes the
                // bytes and therefore the hash.
                byte[] bytesEnANSI = ANSI.GetBytes(sResultado);

                SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider();
                var hash = sha.ComputeHash(bytesEnANSI);

                var csp = crearRsaDesdePEM(pk);

                // The OID tells SignHash which algorithm produced the 20-byte hash it receives.
                byte[] signedHash = csp.SignHash(hash, CryptoConfig.MapNameToOID("SHA1"));

                string frmtPKCS1SHA1 = Convert.ToBase64String(signedHash);

                return frmtPKCS1SHA1;
            }
            catch (Exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Checks a stored stamp by recomputing it with pk and comparing the base64 strings
        /// ordinally. A string match is only possible when signing the same bytes with the same key
        /// gives the same output, as RSA PKCS#1 v1.5 does, so pk must be the key that made the
        /// stored value. A null recomputed value gives false, and so does any exception, such as a
        /// missing FRMT.
        /// </summary>
        public static bool Valida_TimbreDD(DocumentoTED TED, string pk)
        {
            try
            {
                // The matching TimbreDD overload reserializes TED.DD, so the check covers the
                // object's current values rather than the text it was read from.
                var frmtPKCS1SHA1 = TimbreDD(TED.DD, pk);

                if (TED.FRMT.Value.Equals(frmtPKCS1SHA1))
                {
                    Console.WriteLine("Comprobacion OK");
                    return true;
                }
                    
                else
                {
                    Console.WriteLine("Comprobacion NOK");
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the same check for an export TED.
        /// </summary>
        public static bool Valida_TimbreDD(ExportacionesTED TED, string pk)
        {
            try
            {
                var frmtPKCS1SHA1 = TimbreDD(TED.DD, pk);

                if (TED.FRMT.Value.Equals(frmtPKCS1SHA1))
                {
                    Console.WriteLine("Comprobacion OK");
                    return true;
                }

                else
                {
                    Console.WriteLine("Comprobacion NOK");
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the same check for a boleta TED; its console lines also print TED.DD.F.
        /// </summary>
        public static bool Valida_TimbreDD(TalsaTo.SII.Model.EnvioBoletas.BOLETADefTypeDocumentoTED TED, string pk)
        {
            try
            {
                var frmtPKCS1SHA1 = TimbreDD(TED.DD, pk);

                if (TED.FRMT.Value.Equals(frmtPKCS1SHA1))
                {
                    Console.WriteLine(TED.DD.F + " Comprobacion OK");
                    return true;
                }

                else
                {
                    Console.WriteLine(TED.DD.F + "Comprobacion NOK");
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region -- COMÚN - PARA VALIDAR COMUNICACIONES CON SII Y CON Plataforma Reseller --

        /// <summary>
        /// Reads an embedded resource as text. FormatResourceName turns the given name into a
        /// manifest name, and when no resource has that name the method returns null. StreamReader
        /// decodes with its default, UTF-8 unless a byte order mark says otherwise.
        /// </summary>
        public static string GetEmbeddedResource(string resourceName, System.Reflection.Assembly assembly)
        {
            resourceName = FormatResourceName(assembly, resourceName);

            using (var resourceStream = assembly.GetManifestResourceStream(resourceName))
            {
                if (resourceStream == null)
                    return null;

                using (var reader = new System.IO.StreamReader(resourceStream))
                {
                    return reader.ReadToEnd();

                }
            }
        }

        private static string FormatResourceName(Assembly assembly, string resourceName)
        {
            // The name is the assembly's simple name followed by the path, with spaces turned into
            // underscores and slashes into dots. For assembly TalsaTo.Tools, "xsd/Documento
            // v10.xsd" becomes "TalsaTo.Tools.xsd.Documento_v10.xsd". Resources embedded under a
            // different root namespace will not be found.
            return assembly.GetName().Name + "." + resourceName.Replace(" ", "_")
                                       .Replace("\\", ".")
                                       .Replace("/", ".");
        }



        #endregion


        #region -- VALIDACIONES XSD --

        /// <summary>
        /// Validates one document against the two schemas held in the project resources.
        /// xmlFilePath is a file path when isPathFile is true and the XML text itself otherwise.
        /// Returns false if any warning, error or exception occurs, and appends every message on
        /// its own line to OutString.
        /// </summary>
        public static bool IsValidDocumento(string xmlFilePath, bool isPathFile, out string OutString)
        {
            
            bool __Return = true;
            string __Result = "";
            OutString = "";

            XmlReaderSettings settings = new XmlReaderSettings();

            try
            {



                settings.CloseInput = true;
     
                // Passing null as the namespace lets each schema keep its own targetNamespace.
                settings.Schemas.Add(null, XmlReader.Create(new StringReader(Resources.Documento_v10), settings));
                settings.Schemas.Add(null, XmlReader.Create(new StringReader(Resources.SiiDocumentoTypes_v10), settings));

                settings.Schemas.Compile();
                // ValidationType is set only after Compile succeeds. If adding or compiling
                // throws, it stays None and the later read checks well-formedness only.
                settings.ValidationType = ValidationType.Schema;
                // The handler updates the captured __Return and __Result locals. With a handler
                // attached, validation problems are reported here instead of being thrown, so
                // reading goes on and every problem in the document is collected.
                settings.ValidationEventHandler += new ValidationEventHandler((object sender, ValidationEventArgs e) =>
                {
                    if (e.Severity == XmlSeverityType.Warning)
                    {
                        __Result += "WARNING: " + e.Message + Environment.NewLine;
                        Console.Write("WARNING: ");
                        Console.WriteLine(e.Message);
                        // Warnings count as failures too, so a document that raises only warnings
                        // still returns false.
                        __Return = false;

                    }

                    else if (e.Severity == XmlSeverityType.Error)
                    {

                        __Result += "ERROR: " + e.Message + Environment.NewLine;
                        Console.Write("ERROR: ");
                        Console.WriteLine(e.Message);
                        __Return = false;

                    }
                });

            }

            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }

            // Failures while loading the schemas are recorded above as errors. The document is then
            // read with whatever settings were configured before the failure.
            XmlReader xmlReader = null;

            try
            {

                OutString = "";

                // Reading every node to the end is what drives validation; the handler fires as
                // each node is checked.
                if (isPathFile)
                    xmlReader = XmlReader.Create(xmlFilePath, settings);
                else
                    xmlReader = XmlReader.Create(new StringReader(xmlFilePath), settings);

                while (xmlReader.Read()) ;

            }

            catch (System.Xml.XmlException e)
            {
                // An XmlException whose message contains "codificación" triggers a second read,
                // this time of the file decoded as ISO-8859-9. The test depends on the wording of
                // the runtime's message. Messages from the second read reach the same handler.
                if (e.Message.Contains("codificación"))
                {
                    // Before the retry the result is reset to valid with no messages, unless the
                    // schemas failed to load.
                    if (settings.ValidationType == ValidationType.Schema)
                    {
                        __Result = "";
                        __Return = true;
                    }
                    xmlReader = XmlReader.Create(new StreamReader(xmlFilePath, Encoding.GetEncoding("ISO-8859-9")), settings);
                    while (xmlReader.Read()) ;

                }

                else
                {
                    Console.WriteLine(e.Message);
                    __Result += "ERROR: " + e.Message + Environment.NewLine;
                    __Return = false;
                }

            }

            catch (System.Xml.Schema.XmlSchemaException e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }

            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }


            finally
            {
                // OutString is assigned in finally, so it carries the collected messages whichever
                // path the read took. Because CloseInput is true, closing the reader also closes
                // its input.
                OutString = __Result;
                if (xmlReader != null)
                    xmlReader.Close();
                settings = null;
                xmlReader = null;
            }

            return __Return;

        }

        /// <summary>
        /// Validates the same way as the resource-based overload, but takes the schemas from the
        /// given files or URIs and has no encoding retry: every XmlException is recorded as an
        /// error.
        /// </summary>
        public static bool IsValidDocumento(string xmlFilePath, bool isPathFile, List<string> xsdFileList, out string OutString)
        {
            string targetNamespace = null;
            
            bool __Return = true;
            string __Result = "";
            OutString = "";



            XmlReaderSettings settings = new XmlReaderSettings();

            try
            {

                settings.CloseInput = true;

                foreach (var xsd in xsdFileList)
                {
                    // Each schema is added with a null namespace, so it keeps its own
                    // targetNamespace. If one cannot be read or parsed, the exception is recorded
                    // below and the schemas after it in the list are not added.
                    settings.Schemas.Add(targetNamespace, xsd);
                }



                settings.Schemas.Compile();
                // If adding or compiling failed, ValidationType stays None and the document is
                // only checked for well-formedness.
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationEventHandler += new ValidationEventHandler((object sender, ValidationEventArgs e) =>
                {
                    if (e.Severity == XmlSeverityType.Warning)
                    {
                        __Result += "WARNING: " + e.Message + Environment.NewLine;
                        Console.Write("WARNING: ");
                        Console.WriteLine(e.Message);
                        __Return = false;
                    }

                    else if (e.Severity == XmlSeverityType.Error)
                    {

                        __Result += "ERROR: " + e.Message + Environment.NewLine;
                        Console.Write("ERROR: ");
                        Console.WriteLine(e.Message);
                        __Return = false;



                    }
                });

            }

            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }

            XmlReader xmlReader = null;

            try
            {

                OutString = "";

                if (isPathFile)
                    xmlReader = XmlReader.Create(xmlFilePath, settings);
                else
                    xmlReader = XmlReader.Create(new StringReader(xmlFilePath), settings);

                while (xmlReader.Read()) ;

            }

            catch (System.Xml.XmlException e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }

            catch (System.Xml.Schema.XmlSchemaException e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }

            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }


            finally
            {
                OutString = __Result;
                if (xmlReader != null)
                    xmlReader.Close();
                settings = null;
                xmlReader = null;
            }

            return __Return;

        }






        /// <summary>
        /// Validates an export document against DTE_v10.xsd, SiiTypes_v10.xsd and
        /// xmldsignature_v10.xsd, all read from an xsd folder next to the executing assembly.
        /// </summary>
        public static bool IsValidExportacion(string xmlFilePath, bool isPathFile, out string OutString)
        {
            string targetNamespace = "http://www.sii.cl/SiiDte";
            // Path.Combine with a single argument returns it unchanged, so xsdPath is just the
            // assembly's directory. The relative paths below use the Windows backslash separator.
            string xsdPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            string DTEPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), @"xsd\DTE_v10.xsd");
            string TiposDTEPath = System.IO.Path.Combine(xsdPath, @"xsd\SiiTypes_v10.xsd");
            string xmldsignaturePath = System.IO.Path.Combine(xsdPath, @"xsd\xmldsignature_v10.xsd");
            
            bool __Return = true;
            string __Result = "";
            OutString = "";

            XmlReaderSettings settings = new XmlReaderSettings();

            try
            {

                settings.CloseInput = true;

                // The first two schemas are added under the SiiDte namespace. The signature schema
                // is given null and keeps its own target namespace.
                settings.Schemas.Add(targetNamespace, DTEPath);
                settings.Schemas.Add(targetNamespace, TiposDTEPath);
                settings.Schemas.Add(null, xmldsignaturePath);


                settings.Schemas.Compile();
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationEventHandler += new ValidationEventHandler((object sender, ValidationEventArgs e) =>
                {
                    if (e.Severity == XmlSeverityType.Warning)
                    {
                        __Result += "WARNING: " + e.Message + Environment.NewLine;
                        Console.Write("WARNING: ");
                        Console.WriteLine(e.Message);
                        __Return = false;
                    }

                    else if (e.Severity == XmlSeverityType.Error)
                    {

                        __Result += "ERROR: " + e.Message + Environment.NewLine;
                        Console.Write("ERROR: ");
                        Console.WriteLine(e.Message);
                        __Return = false;

                    }
                });

            }

            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }

            XmlReader xmlReader = null;

            try
            {

                OutString = "";

                // As in the other validators, the whole document is read so that every node is
                // validated; parse and schema exceptions become ERROR lines.
                if (isPathFile)
                    xmlReader = XmlReader.Create(xmlFilePath, settings);
                else
                    xmlReader = XmlReader.Create(new StringReader(xmlFilePath), settings);

                while (xmlReader.Read()) ;

            }

            catch (System.Xml.XmlException e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }

            catch (System.Xml.Schema.XmlSchemaException e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }

            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }


            finally
            {
                OutString = __Result;
                if (xmlReader != null)
                    xmlReader.Close();
                settings = null;
                xmlReader = null;
            }

            return __Return;

        }



        /// <summary>
        /// Validates a response document against RespuestaEnvioDTE_v10.xsd together with the type
        /// and signature schemas, all from the xsd folder beside the assembly. Every schema is
        /// added with a null namespace.
        /// </summary>
        public static bool IsValidRespuestaDTE(string xmlFilePath, bool isPathFile, out string OutString)
        {
            string targetNamespace = null;
            string xsdPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            string RespuestaEnvioDTEPath = System.IO.Path.Combine(xsdPath, @"xsd\RespuestaEnvioDTE_v10.xsd");
            string TiposDTEPath = System.IO.Path.Combine(xsdPath, @"xsd\SiiTypes_v10.xsd");
            string xmldsignaturePath = System.IO.Path.Combine(xsdPath, @"xsd\xmldsignature_v10.xsd");
            
            bool __Return = true;
            string __Result = "";
            OutString = "";

            XmlReaderSettings settings = new XmlReaderSettings();

            try
            {

                settings.CloseInput = true;

                settings.Schemas.Add(targetNamespace, RespuestaEnvioDTEPath);
                settings.Schemas.Add(targetNamespace, TiposDTEPath);
                settings.Schemas.Add(targetNamespace, xmldsignaturePath);


                // If any of the three files is missing or invalid, the catch records it and the
                // document is still read, without schema validation.
                settings.Schemas.Compile();
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationEventHandler += new ValidationEventHandler((object sender, ValidationEventArgs e) =>
                {
                    if (e.Severity == XmlSeverityType.Warning)
                    {
                        __Result += "WARNING: " + e.Message + Environment.NewLine;
                        Console.Write("WARNING: ");
                        Console.WriteLine(e.Message);
                        __Return = false;

                    }

                    else if (e.Severity == XmlSeverityType.Error)
                    {

                        __Result += "ERROR: " + e.Message + Environment.NewLine;
                        Console.Write("ERROR: ");
                        Console.WriteLine(e.Message);
                        __Return = false;

                    }
                });

            }

            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }

            XmlReader xmlReader = null;

            try
            {

                OutString = "";

                if (isPathFile)
                    xmlReader = XmlReader.Create(xmlFilePath, settings);
                else
                    xmlReader = XmlReader.Create(new StringReader(xmlFilePath), settings);

                while (xmlReader.Read()) ;

            }

            catch (System.Xml.XmlException e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }

            catch (System.Xml.Schema.XmlSchemaException e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }

            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                __Result += "ERROR: " + e.Message + Environment.NewLine;
                __Return = false;
            }


            finally
            {
                // OutString receives every collected WARNING and ERROR line, and stays empty when
                // the document passes.
                OutString = __Result;
                if (xmlReader != null)
                    xmlReader.Close();
                settings = null;
                xmlReader = null;
            }

            return __Return;

        }


        #endregion

    }
}
