/*
 * Sorts SII-style XML strings into a StaticConfig.JobType, checks the TED signature of a boleta or
 * document against the RSA public key in its CAF, and turns XML text into model objects from the
 * TalsaTo and lanmeVex model namespaces. Both classifiers parse with namespace processing off.
 * verificaXML searches the whole tree in a fixed priority order, while verificaNodoRaizXML looks
 * only at the root element. Each ConvertTo method sets an XmlRootAttribute override for the
 * expected root name and namespace, builds its serializer on first use and keeps it in a static
 * field, then deserializes through a fragment-level reader. Most failures become a null result,
 * but ConvertToDocumento falls back to ConvertToDTE, ConvertToDTE and ConvertToLanmeVexDocumento
 * report error text through an out parameter, and ConvertToEnvioDTE rethrows.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using TalsaTo.SII.Model;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.Security.Cryptography;
using System.Xml;
using TalsaTo.SII;
using TalsaTo.SII.Model.EnvioBoletas;
using lanmeVex.Models.NoSII;
using lanmeVex.Models.SII.DTE;
using lanmeVex.Models.SII;

namespace TalsaTo.Tools
{
    public static partial class DTETools
    {
        /// <summary>
        /// Serializer cache with one field per target type and root override, filled by the
        /// matching ConvertTo method on its first call and reused afterwards. XmlSerializer
        /// instances built with an XmlRootAttribute override are not cached by the framework, and
        /// each one generates a serialization assembly, so building them once per process avoids
        /// repeating that cost on every call.
        /// </summary>
        private static XmlSerializer documentoSerializer;
        private static XmlSerializer exportacionSerializer;
        private static XmlSerializer aecDocumentoSerializer;
        private static XmlSerializer boletaSerializer;
        private static XmlSerializer aecSerializer;
        private static XmlSerializer lanmeVexDocumentoSerializer;
        private static XmlSerializer lanmeVexNoSIISerializer;
        private static XmlSerializer boletaDocSerializer;
        private static XmlSerializer dteSerializer;
        private static XmlSerializer lanmeVexDTESerializer;
        private static XmlSerializer lanmeVexDocumentoSIISerializer;
        private static XmlSerializer aecDTEDefTypeSerializer;
        private static XmlSerializer dteCedidoDefTypeSerializer;
        private static XmlSerializer cesionDefTypeSerializer;
        private static XmlSerializer cafAutorizacionSerializer;
        private static XmlSerializer boletaDefTypeDocumentoTEDDDCAFSerializer;
        private static XmlSerializer documentoTEDDDCAFSerializer;
        private static XmlSerializer envioDTESerializer;
        private static bool verbose = false;


        /// <summary>
        /// Classifies a document by whether certain elements appear anywhere in it, not only at the
        /// root. Because the first match returns, the order of the checks decides the result when
        /// several of these elements are present. Any failure that is not handled below leaves the
        /// result at Unknow.
        /// </summary>
        public static StaticConfig.JobType verificaXML(string xml)
        {
            StaticConfig.JobType retTipo = StaticConfig.JobType.Unknow;
            try
            {
                // The reader has no resolver and namespace processing is off. No external DTD or
                // entity is fetched, and elements in the SII default namespace keep plain names,
                // so unprefixed XPath such as //EnvioDTE still matches them.
                XmlDocument xmlDocX = new XmlDocument();
                StringReader srX = new StringReader(xml);
                XmlTextReader xtrX = new XmlTextReader(srX);
                xtrX.XmlResolver = null;
                xtrX.Namespaces = false;
                xmlDocX.XmlResolver = null;
                xmlDocX.Load(xtrX);
                // EnvioLibro outranks every other marker. A libro containing any of the later
                // element names is therefore still reported as EnvioLibro.
                XmlNode nodoX = xmlDocX.SelectSingleNode("//EnvioLibro");
                if (nodoX != null)
                {
                    retTipo = StaticConfig.JobType.EnvioLibro;
                    return retTipo;
                }
                nodoX = xmlDocX.SelectSingleNode("//lanmeVex_RCOF");
                if (nodoX != null)
                {
                    retTipo = StaticConfig.JobType.lanmeVexRCOF;
                    return retTipo;
                }
                nodoX = xmlDocX.SelectSingleNode("//ConsumoFolios");
                if (nodoX != null)
                {
                    retTipo = StaticConfig.JobType.ConsumoFolios;
                    return retTipo;
                }
                // A BOLETADefType element anywhere wins over the later lanmeVex_Documento,
                // EnvioDTE and Documento checks, so a boleta nested inside those wrappers is
                // classed as Boleta.
                nodoX = xmlDocX.SelectSingleNode("//BOLETADefType");
                if (nodoX != null)
                {
                    retTipo = StaticConfig.JobType.Boleta;
                    return retTipo;
                }
                // Tested before //Documento. A lanmeVex_Documento wrapper that also holds a
                // Documento descendant is reported as LanmeVexDoc rather than DTE.
                nodoX = xmlDocX.SelectSingleNode("//lanmeVex_Documento");
                if (nodoX != null)
                {
                    retTipo = StaticConfig.JobType.LanmeVexDoc;
                    return retTipo;
                }
                nodoX = xmlDocX.SelectSingleNode("//Exportaciones");
                if (nodoX != null)
                {
                    retTipo = StaticConfig.JobType.Exportaciones;
                    return retTipo;
                }
                nodoX = xmlDocX.SelectSingleNode("//AUTORIZACION");
                if (nodoX != null)
                {
                    retTipo = StaticConfig.JobType.CAF;
                    return retTipo;
                }
                // Must stay ahead of the //Documento check. An EnvioDTE holds DTE and Documento
                // elements, and those would otherwise classify the whole envelope as a single DTE.
                nodoX = xmlDocX.SelectSingleNode("//EnvioDTE");
                if (nodoX != null)
                {
                    retTipo = StaticConfig.JobType.EnvioDTE;
                    return retTipo;
                }
                // Catch-all for any remaining Documento element, whether it is the root or nested
                // in a DTE. Both cases map to JobType.DTE, unlike verificaNodoRaizXML, which maps
                // a bare Documento root to JobType.Documento.
                nodoX = xmlDocX.SelectSingleNode("//Documento");
                if (nodoX != null)
                {
                    retTipo = StaticConfig.JobType.DTE;
                    return retTipo;
                }
            }
            catch (XmlException xexX)
            {
                // The branch is chosen by matching the parser's exception message text. It only
                // fires when the runtime reports XML errors with these exact Spanish wordings. Any
                // other XmlException message leaves Unknow.
                if (xexX.Message.Contains("XML inesperada."))
                {
                    retTipo = StaticConfig.JobType.Unknow;
                }
                else if (xexX.Message.Contains("Hay varios elementos"))
                {
                    // The text is treated as more than one top-level element. Wrapping it in a
                    // TalsaTo root makes it one well-formed document, and the recursive call then
                    // classifies it by its descendants. Example: "<Documento/><Documento/>"
                    // becomes "<TalsaTo><Documento/><Documento/></TalsaTo>" and returns DTE.
                    return verificaXML("<TalsaTo>" + xml + "</TalsaTo>");
                }
            }
            catch (Exception)
            {
            }
            return retTipo;
        }

        /// <summary>
        /// Classifies strictly by the local name of the root element. The comparison is exact and
        /// case-sensitive, and names not listed here return Unknow. Unlike verificaXML, text with
        /// several top-level elements is not retried, so it stays Unknow.
        /// </summary>
        public static StaticConfig.JobType verificaNodoRaizXML(string xml)
        {
            StaticConfig.JobType retTipo = StaticConfig.JobType.Unknow;
            try
            {
                // Parser settings match verificaXML: no resolver and namespaces off, so the root
                // name is read without namespace handling.
                XmlDocument xmlDocX = new XmlDocument();
                StringReader srX = new StringReader(xml);
                XmlTextReader xtrX = new XmlTextReader(srX);
                xtrX.XmlResolver = null;
                xtrX.Namespaces = false;
                xmlDocX.XmlResolver = null;
                xmlDocX.Load(xtrX);
                XmlElement nodoRaiz = xmlDocX.DocumentElement;
                if (nodoRaiz.LocalName == "EnvioLibro")
                {
                    retTipo = StaticConfig.JobType.EnvioLibro;
                }
                else
                if (nodoRaiz.LocalName == "ConsumoFolios")
                {
                    retTipo = StaticConfig.JobType.ConsumoFolios;
                }
                else
                if (nodoRaiz.LocalName == "BOLETADefType")
                {
                    retTipo = StaticConfig.JobType.Boleta;
                }
                else
                if (nodoRaiz.LocalName == "Documento")
                {
                    // A bare Documento root maps to JobType.Documento, while a DTE root maps to
                    // JobType.DTE. verificaXML returns DTE for both, so the two classifiers
                    // disagree on this input.
                    retTipo = StaticConfig.JobType.Documento;
                }
                else
                if (nodoRaiz.LocalName == "AUTORIZACION")
                {
                    retTipo = StaticConfig.JobType.CAF;
                }
                else
                if (nodoRaiz.LocalName == "EnvioDTE")
                {
                    retTipo = StaticConfig.JobType.EnvioDTE;
                }
                else
                if (nodoRaiz.LocalName == "RespuestaDTE")
                {
                    retTipo = StaticConfig.JobType.RespuestaDTE;
                }
                else
                if (nodoRaiz.LocalName == "EnvioRecibos")
                {
                    retTipo = StaticConfig.JobType.EnvioRecibos;
                }
                else
                if (nodoRaiz.LocalName == "DTE")
                {
                    retTipo = StaticConfig.JobType.DTE;
                }
                else
                if (nodoRaiz.LocalName == "LibroCompraVenta")
                {
                    retTipo = StaticConfig.JobType.LibroCompraVenta;
                }
                else
                if (nodoRaiz.LocalName == "lanmeVex_Documento")
                {
                    retTipo = StaticConfig.JobType.LanmeVexDoc;
                }
                else
                if (nodoRaiz.LocalName == "RESULTADO_ENVIO")
                {
                    retTipo = StaticConfig.JobType.ResultadoEnvio;
                }
            }
            catch (XmlException)
            {
                // Malformed text, empty text, and text with several top-level elements all end
                // here as Unknow. Other exceptions, such as a null argument to StringReader, fall
                // to the next catch and also return Unknow.
                retTipo = StaticConfig.JobType.Unknow;
            }
            catch (Exception ex)
            {
                string orig = ex.Message;
            }
            return retTipo;
        }



        /// <summary>
        /// Verifies the FRMT signature over the DD block of a boleta's TED, using the RSA public
        /// key (modulus M, exponent E) carried in the DD's own CAF. Only a missing TED returns
        /// false early. Missing DD, CAF, DA, RSAPK or FRMT nodes, or bad Base64, throw out of this
        /// method because nothing here catches.
        /// </summary>
        public static bool VerificarTEDDDPublicKey(BOLETADefType boleta)
        {
            if (boleta.Documento.TED == null) return false;

            // RSAPK holds the public key as two Base64 strings. They decode to big-endian bytes
            // and are loaded straight into RSAParameters as Modulus and Exponent.
            byte[] dataM = Convert.FromBase64String(boleta.Documento.TED.DD.CAF.DA.RSAPK.M);
            byte[] dataE = Convert.FromBase64String(boleta.Documento.TED.DD.CAF.DA.RSAPK.E);

            CspParameters parameters = new CspParameters();
            parameters.Flags = CspProviderFlags.UseMachineKeyStore;
            RSAParameters rsaParams = new RSAParameters();
            rsaParams.Modulus = dataM;
            rsaParams.Exponent = dataE;

            // The DD text is turned into bytes as ISO-8859-1, one byte per character. Characters
            // outside Latin-1 encode as '?', which changes the bytes and makes verification fail.
            System.Text.Encoding iso = Encoding.GetEncoding("ISO-8859-1");

            // The signature covers exact bytes. The DD must therefore serialize back to the same
            // text, whitespace included, as the text that was signed, or both checks below return
            // false.
            string textoDD = ConvertToString(boleta.Documento.TED.DD, false, false);
            byte[] data = iso.GetBytes(textoDD);
            byte[] signature = Convert.FromBase64String(boleta.Documento.TED.FRMT.Value);

            RSACryptoServiceProvider rsaVerifier = new RSACryptoServiceProvider();
            SHA1Managed sha1 = new SHA1Managed();
            rsaVerifier.ImportParameters(rsaParams);


            byte[] hash;
            // VerifyData hashes the data itself with SHA-1 and checks the PKCS#1 v1.5 signature
            // against that hash.
            bool res = rsaVerifier.VerifyData(data, CryptoConfig.MapNameToOID("SHA1"), signature);

            // The same SHA-1 digest is computed explicitly and checked with VerifyHash. It reaches
            // the same comparison by a second route.
            hash = sha1.ComputeHash(data);
            bool res2 = rsaVerifier.VerifyHash(hash, CryptoConfig.MapNameToOID("SHA1"), signature);
            // True only when both checks pass.
            if (res && res2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same TED verification as the boleta overload, applied to a Documento from the TalsaTo
        /// DTE model. Only a missing TED returns false. Missing inner nodes or bad Base64 throw.
        /// </summary>
        public static bool VerificarTEDDDPublicKey(TalsaTo.SII.Model.DTE.Documento dteDoc)
        {
            if (dteDoc.TED == null) return false;

            byte[] dataM = Convert.FromBase64String(dteDoc.TED.DD.CAF.DA.RSAPK.M);
            byte[] dataE = Convert.FromBase64String(dteDoc.TED.DD.CAF.DA.RSAPK.E);

            CspParameters parameters = new CspParameters();
            parameters.Flags = CspProviderFlags.UseMachineKeyStore;
            RSAParameters rsaParams = new RSAParameters();
            rsaParams.Modulus = dataM;
            rsaParams.Exponent = dataE;

            System.Text.Encoding iso = Encoding.GetEncoding("ISO-8859-1");

            // DD is serialized with the same flags as the boleta overload, so both overloads hash
            // text produced the same way.
            string textoDD = ConvertToString(dteDoc.TED.DD, false, false);
            byte[] data = iso.GetBytes(textoDD);
            byte[] signature = Convert.FromBase64String(dteDoc.TED.FRMT.Value);

            RSACryptoServiceProvider rsaVerifier = new RSACryptoServiceProvider();
            SHA1Managed sha1 = new SHA1Managed();
            rsaVerifier.ImportParameters(rsaParams);


            byte[] hash;
            bool res = rsaVerifier.VerifyData(data, CryptoConfig.MapNameToOID("SHA1"), signature);

            hash = sha1.ComputeHash(data);
            bool res2 = rsaVerifier.VerifyHash(hash, CryptoConfig.MapNameToOID("SHA1"), signature);
            if (res && res2)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Reads a Documento element with no namespace into the TalsaTo DTE model. If that
        /// deserialization throws, the text is reparsed as a namespaced DTE and its inner Documento
        /// is returned. Null means neither route produced an object.
        /// </summary>
        public static TalsaTo.SII.Model.DTE.Documento ConvertToDocumento(string xml)
        {
            try
            {
                // The override replaces the type's own root mapping. The serializer then accepts
                // only a Documento root with an empty namespace.
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "Documento";
                xRoot.IsNullable = true;
                XmlSerializer serializer = documentoSerializer ?? (documentoSerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.DTE.Documento), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                // Fragment conformance lets the reader take input that is not a complete document.
                // Deserialize reads the first element it reaches.
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    TalsaTo.SII.Model.DTE.Documento retObj = (TalsaTo.SII.Model.DTE.Documento)serializer.Deserialize(reader);
                    // A null result, for example from a root marked xsi:nil, falls through to the
                    // final return null.
                    if (retObj != null) return retObj;
                }
                catch (Exception)
                {
                    string resultadoRevision = "";
                    return ConvertToDTE(xml, out resultadoRevision).Documento;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Reads an Exportaciones root with no namespace into the TalsaTo DTE model. Reader and
        /// deserialization errors are both swallowed and return null.
        /// </summary>
        public static TalsaTo.SII.Model.DTE.Exportaciones ConvertToExportacion(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "Exportaciones";
                xRoot.IsNullable = true;
                XmlSerializer serializer = exportacionSerializer ?? (exportacionSerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.DTE.Exportaciones), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    TalsaTo.SII.Model.DTE.Exportaciones retObj = (TalsaTo.SII.Model.DTE.Exportaciones)serializer.Deserialize(reader);
                    if (retObj != null) return retObj;
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Same root name as ConvertToDocumento, Documento with no namespace, but the target is the
        /// AEC model's DTEDefTypeDocumento. It has no fallback: any failure returns null.
        /// </summary>
        public static TalsaTo.SII.Model.AEC.DTEDefTypeDocumento ConvertToAecDocumento(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "Documento";
                xRoot.IsNullable = true;
                XmlSerializer serializer = aecDocumentoSerializer ?? (aecDocumentoSerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.AEC.DTEDefTypeDocumento), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    TalsaTo.SII.Model.AEC.DTEDefTypeDocumento retObj = (TalsaTo.SII.Model.AEC.DTEDefTypeDocumento)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }



        /// <summary>
        /// Reads a boleta whose root is BOLETADefType in the SII namespace. A root with the same
        /// name but no namespace, or another namespace, fails deserialization and returns null.
        /// </summary>
        public static BOLETADefType ConvertToBoleta(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "BOLETADefType";
                xRoot.Namespace = "http://www.sii.cl/SiiDte";
                xRoot.IsNullable = true;
                XmlSerializer serializer = boletaSerializer ?? (boletaSerializer = new XmlSerializer(typeof(BOLETADefType), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    BOLETADefType retObj = (BOLETADefType)serializer.Deserialize(reader);
                    if (retObj != null) return retObj;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                string m = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Reads an AEC root in the SII namespace into the AEC model. All failures return null.
        /// </summary>
        public static TalsaTo.SII.Model.AEC.AEC ConvertToAEC(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "AEC";
                xRoot.Namespace = "http://www.sii.cl/SiiDte";
                xRoot.IsNullable = true;
                XmlSerializer serializer = aecSerializer ?? (aecSerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.AEC.AEC), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    TalsaTo.SII.Model.AEC.AEC retObj = (TalsaTo.SII.Model.AEC.AEC)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                string m = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Builds a lanmeVex_Documento from a root without a namespace, then replaces its DTE with
        /// one parsed separately from the first DTE descendant. validacion starts empty and
        /// receives the most specific error message found. A failure in the separate DTE pass is
        /// recorded there but does not stop the main deserialization.
        /// </summary>
        public static lanmeVex_Documento ConvertToLanmeVexDocumento(string xml, out string validacion)
        {
            try
            {
                validacion = "";
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "lanmeVex_Documento";
                xRoot.IsNullable = true;
                XmlSerializer serializer = lanmeVexDocumentoSerializer ?? (lanmeVexDocumentoSerializer = new XmlSerializer(typeof(lanmeVex_Documento), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                xml = xml.Replace("<Boleta xmlns=\"http://www.sii.cl/SiiDte\">", "<Boleta>");
                // The reader is created after the replace, so both the main deserialization and
                // the XElement pass see the rewritten text.
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    lanmeVex.Models.SII.DTE.DTE xDTE = null;
                    lanmeVex.Models.SII.DTE.Documento xDocumento = null;
                    try
                    {
                        XElement parsedXml;
                        // A second, independent parse of the same text. It lets the DTE subtree be
                        // located by local name in whatever namespace it carries.
                        parsedXml = XElement.Parse(xml);

                        // Descendants excludes the root, and only the first element named DTE is
                        // used. Any later DTE elements are ignored.
                        var parsedXElement = (from y in parsedXml.Descendants()
                                              where y.Name.LocalName == "DTE"
                                              select y).FirstOrDefault();
                        if (parsedXElement != null)
                        {
                            XNamespace nsX = parsedXElement.Name.Namespace;
                            string param = parsedXElement.ToString();
                            // The subtree is serialized back to text with its own namespace
                            // declaration and handed to ConvertToLanmeVex_DTE. That method expects
                            // a DTE root in the SII namespace and returns null on any mismatch.
                            xDTE = ConvertToLanmeVex_DTE(param);
                        }

                        parsedXElement = (from y in parsedXml.Descendants()
                                          where y.Name.LocalName == "Documento"
                                          select y).FirstOrDefault();
                        if (parsedXElement != null)
                        {
                            XNamespace nsX = parsedXElement.Name.Namespace;
                            string param = parsedXElement.ToString();
                            xDocumento = ConvertToLanmeVex_Documento(param);
                        }

                    }
                    catch (System.Runtime.Serialization.SerializationException snEx)
                    {
                        // The inner exception is preferred because it usually carries the
                        // underlying cause rather than a generic wrapper message.
                        validacion = snEx.InnerException != null ? snEx.InnerException.Message : snEx.Message;
                    }
                    catch (Exception exX)
                    {
                        validacion = exX.InnerException != null ? exX.InnerException.Message : exX.Message;
                    }

                    // The main deserialization consumes the whole wrapper. The DTE it produced
                    // stays in place unless the separate pass returned an object.
                    lanmeVex_Documento retObj = (lanmeVex_Documento)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        // When ConvertToLanmeVex_DTE returned null, the DTE read by the main
                        // serializer is kept. Otherwise the separately parsed one replaces it.
                        if (xDTE != null) retObj.DTE = xDTE;
                        return retObj;
                    }
                }
                catch (Exception exXX)
                {
                    // A failure of the main deserialization overwrites any message from the DTE
                    // pass. XmlSerializer wraps its errors in InvalidOperationException, so the
                    // inner message names the actual problem.
                    validacion = exXX.InnerException != null ? exXX.InnerException.Message : exXX.Message;
                    return null;
                }
            }
            catch (Exception exXXX)
            {
                string m = exXXX.Message;
                // Reached only by failures outside the inner try, such as building the serializer
                // or the reader. validacion still gets the most specific message available.
                validacion = exXXX.InnerException != null ? exXXX.InnerException.Message : exXXX.Message;
            }
            return null;
        }

        /// <summary>
        /// Reads a lanmeVex_NoSII root with no namespace. All failures return null.
        /// </summary>
        public static lanmeVex_NoSII ConvertToLanmeVexNoSII(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "lanmeVex_NoSII";
                xRoot.IsNullable = true;
                XmlSerializer serializer = lanmeVexNoSIISerializer ?? (lanmeVexNoSIISerializer = new XmlSerializer(typeof(lanmeVex_NoSII), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    lanmeVex_NoSII retObj = (lanmeVex_NoSII)serializer.Deserialize(reader);
                    if (retObj != null) return retObj;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                string m = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Reads a BOLETADefTypeDocumento root with no namespace, the boleta's inner document on
        /// its own. All failures return null.
        /// </summary>
        public static BOLETADefTypeDocumento ConvertToBoletaDoc(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "BOLETADefTypeDocumento";
                xRoot.IsNullable = true;
                XmlSerializer serializer = boletaDocSerializer ?? (boletaDocSerializer = new XmlSerializer(typeof(BOLETADefTypeDocumento), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    BOLETADefTypeDocumento retObj = (BOLETADefTypeDocumento)serializer.Deserialize(reader);
                    if (retObj != null) return retObj;
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads a DTE root in the SII namespace into the TalsaTo DTE model. ConvertToDocumento
        /// uses it as a fallback. resultadoRevision is empty when deserialization completes, even
        /// if the result is null, and holds error text otherwise.
        /// </summary>
        public static TalsaTo.SII.Model.DTE.DTE ConvertToDTE(string xml, out string resultadoRevision)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "DTE";
                xRoot.Namespace = "http://www.sii.cl/SiiDte";
                xRoot.IsNullable = true;
                XmlSerializer serializer = dteSerializer ?? (dteSerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.DTE.DTE), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    TalsaTo.SII.Model.DTE.DTE retObj = (TalsaTo.SII.Model.DTE.DTE)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        // An empty review text signals that deserialization completed without an
                        // exception.
                        resultadoRevision = "";
                        return retObj;
                    }
                    resultadoRevision = "";
                }
                catch (Exception exX)
                {
                    // The text joins the outer and inner exception messages as "outer: inner". For
                    // example, a wrapper message "A" and a cause "B" give "A: B".
                    resultadoRevision = String.Format("{0}: {1}", exX.Message, exX.InnerException.Message);
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Failures while building the serializer or reader report only their own message.
                resultadoRevision = ex.Message;
                return null;
            }
            return null;
        }

        /// <summary>
        /// Same DTE root and namespace as ConvertToDTE, but it targets the lanmeVex DTE model. It
        /// reports no error text and returns null on any failure. ConvertToLanmeVexDocumento relies
        /// on this null to keep its own DTE.
        /// </summary>
        public static lanmeVex.Models.SII.DTE.DTE ConvertToLanmeVex_DTE(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "DTE";
                xRoot.Namespace = "http://www.sii.cl/SiiDte";
                xRoot.IsNullable = true;
                XmlSerializer serializer = lanmeVexDTESerializer ?? (lanmeVexDTESerializer = new XmlSerializer(typeof(lanmeVex.Models.SII.DTE.DTE), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    lanmeVex.Models.SII.DTE.DTE retObj = (lanmeVex.Models.SII.DTE.DTE)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads a Documento subtree into the lanmeVex DTE model. All failures return null.
        /// </summary>
        public static lanmeVex.Models.SII.DTE.Documento ConvertToLanmeVex_Documento(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                // Only nullability is set on this override. Unlike the sibling methods, it fixes
                // no element name or namespace.
                xRoot.IsNullable = true;
                XmlSerializer serializer = lanmeVexDocumentoSIISerializer ?? (lanmeVexDocumentoSIISerializer = new XmlSerializer(typeof(lanmeVex.Models.SII.DTE.Documento), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    lanmeVex.Models.SII.DTE.Documento retObj = (lanmeVex.Models.SII.DTE.Documento)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads a DTE root in the SII namespace into the AEC model's DTEDefType. This is the third
        /// target type sharing that root, so the caller chooses the model by choosing the method.
        /// </summary>
        public static TalsaTo.SII.Model.AEC.DTEDefType ConvertToAECDTEDefType(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "DTE";
                xRoot.Namespace = "http://www.sii.cl/SiiDte";
                xRoot.IsNullable = true;
                XmlSerializer serializer = aecDTEDefTypeSerializer ?? (aecDTEDefTypeSerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.AEC.DTEDefType), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    TalsaTo.SII.Model.AEC.DTEDefType retObj = (TalsaTo.SII.Model.AEC.DTEDefType)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads a DTECedido root in the SII namespace into the AEC model. All failures return
        /// null.
        /// </summary>
        public static TalsaTo.SII.Model.AEC.DTECedidoDefType ConvertToDTECedidoDefType(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "DTECedido";
                xRoot.Namespace = "http://www.sii.cl/SiiDte";
                xRoot.IsNullable = true;
                XmlSerializer serializer = dteCedidoDefTypeSerializer ?? (dteCedidoDefTypeSerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.AEC.DTECedidoDefType), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    TalsaTo.SII.Model.AEC.DTECedidoDefType retObj = (TalsaTo.SII.Model.AEC.DTECedidoDefType)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads a Cesion root in the SII namespace into the AEC model. All failures return null.
        /// </summary>
        public static TalsaTo.SII.Model.AEC.CesionDefType ConvertToCesionDefType(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "Cesion";
                xRoot.Namespace = "http://www.sii.cl/SiiDte";
                xRoot.IsNullable = true;
                XmlSerializer serializer = cesionDefTypeSerializer ?? (cesionDefTypeSerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.AEC.CesionDefType), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    TalsaTo.SII.Model.AEC.CesionDefType retObj = (TalsaTo.SII.Model.AEC.CesionDefType)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads a CAF authorization file whose root is AUTORIZACION with no namespace.
        /// </summary>
        public static AUTORIZACION ConvertToCafAutorizacion(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "AUTORIZACION";
                xRoot.IsNullable = true;
                XmlSerializer serializer = cafAutorizacionSerializer ?? (cafAutorizacionSerializer = new XmlSerializer(typeof(AUTORIZACION), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                // Moves the reader past any declaration, comments or whitespace onto the first
                // element before deserializing. This call sits outside the inner try, so a
                // malformed start is caught by the outer catch and still returns null.
                reader.MoveToContent();
                try
                {
                    AUTORIZACION retObj = (AUTORIZACION)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads a CAF element in the SII namespace into the boleta TED model. A CAF element
        /// written without that namespace fails deserialization and returns null.
        /// </summary>
        public static BOLETADefTypeDocumentoTEDDDCAF ConvertToBOLETADefTypeDocumentoTEDDDCAF(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "CAF";
                xRoot.Namespace = "http://www.sii.cl/SiiDte";
                xRoot.IsNullable = true;
                XmlSerializer serializer = boletaDefTypeDocumentoTEDDDCAFSerializer ?? (boletaDefTypeDocumentoTEDDDCAFSerializer = new XmlSerializer(typeof(BOLETADefTypeDocumentoTEDDDCAF), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    BOLETADefTypeDocumentoTEDDDCAF retObj = (BOLETADefTypeDocumentoTEDDDCAF)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Same CAF root and namespace as the boleta variant above, mapped to the TalsaTo DTE
        /// model's DocumentoTEDDDCAF instead. Callers pick the model by choosing the method.
        /// </summary>
        public static TalsaTo.SII.Model.DTE.DocumentoTEDDDCAF ConvertToDocumentoTEDDDCAF(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "CAF";
                xRoot.Namespace = "http://www.sii.cl/SiiDte";
                xRoot.IsNullable = true;
                XmlSerializer serializer = documentoTEDDDCAFSerializer ?? (documentoTEDDDCAFSerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.DTE.DocumentoTEDDDCAF), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                try
                {
                    TalsaTo.SII.Model.DTE.DocumentoTEDDDCAF retObj = (TalsaTo.SII.Model.DTE.DocumentoTEDDDCAF)serializer.Deserialize(reader);
                    if (retObj != null)
                    {
                        return retObj;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Reads an EnvioDTE root in the SII namespace. Unlike the other ConvertTo methods, it does
        /// not swallow failures, so callers must catch XmlException.
        /// </summary>
        public static TalsaTo.SII.Model.EnvioDTE ConvertToEnvioDTE(string xml)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute();
                xRoot.ElementName = "EnvioDTE";
                xRoot.Namespace = "http://www.sii.cl/SiiDte";
                xRoot.IsNullable = true;
                XmlSerializer serializer = envioDTESerializer ?? (envioDTESerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.EnvioDTE), xRoot));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
                // No inner try: any reader or deserialization error goes straight to the
                // rethrowing catch.
                TalsaTo.SII.Model.EnvioDTE retObj = (TalsaTo.SII.Model.EnvioDTE)serializer.Deserialize(reader);
                if (retObj != null)
                {
                    return retObj;
                }
            }
            catch (Exception ex)
            {
                // Any exception, whatever its type, is rethrown as an XmlException that carries
                // only the original message. The inner exception and the original stack trace are
                // not kept.
                throw new XmlException(ex.Message);
            }
            // Reached only when Deserialize returns null without throwing, for example when the
            // root is marked nil.
            return null;
        }
    }
}
