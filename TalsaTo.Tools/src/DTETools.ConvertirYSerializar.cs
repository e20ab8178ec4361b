/*
 * Turns XML text from the SII namespace into typed model objects, and turns those objects back
 * into ISO-8859-1 XML strings or files. The ConvertTo methods that take a string come in two
 * kinds. One kind sets the root element by hand, reads the input as a fragment and rethrows any
 * failure as XmlException. The other kind uses the type's own root mapping and returns null on any
 * failure. Each Serializar overload calls the matching ConvertToString with conservarEspacios set
 * to false, may put an XML declaration in front, and writes the file in the same Latin-1 encoding.
 * The four static serializer fields are shared by every caller of the class and are filled on
 * first use.
 */
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.AEC;
using TalsaTo.SII.Model.DTE;
using TalsaTo.SII.Model.EnvioBoletas;
using TalsaTo.SII.Model.EnvioFolios;
using TalsaTo.SII.Model.EnvioRecibos;
using TalsaTo.SII.Model.EstadoDTE;
using TalsaTo.SII.Model.EstadoDTEAv;
using TalsaTo.SII.Model.EstadoUp;
using TalsaTo.SII.Model.LibroBoletas;
using TalsaTo.SII.Model.RecepcionAEC;
using TalsaTo.SII.Model.RecepcionDTE;
using TalsaTo.SII.Model.RespuestaAEC;
using TalsaTo.SII.Model.RespuestaDTE;
using TalsaTo.SII.Model.ResultadoEnvio;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace TalsaTo.Tools
{
    /// <summary>
    /// Conjunto de Herramientas para el manejo de DTE's
    /// </summary>
    public static partial class DTETools
    {
        /// <summary>
        /// Cached serializers for the four types whose readers reuse one instance. Each field is
        /// assigned the first time its ConvertTo method runs and is then kept for the life of the
        /// process. The XmlRootAttribute built on later calls is therefore ignored, so the root
        /// name and namespace set on the first call are the ones that stay in force.
        /// </summary>
        private static XmlSerializer respuestaDTESerializer;
        private static XmlSerializer envioRecibosSerializer;
        private static XmlSerializer resultadoEnvioSerializer;
        private static XmlSerializer envioBoletaSerializer;

        #region Convert to object

        /// <summary>
        /// Convertir RespuestaDTE
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static TalsaTo.SII.Model.RespuestaDTE.RespuestaDTE ConvertToRespuestaDTE(string xml)
        {
            // Reads a RespuestaDTE. The root element must be named RespuestaDTE and sit in the SII
            // namespace. If anything fails, whether the root does not match or the XML is
            // malformed, an XmlException is thrown rather than null being returned.
            try
            {
                // Overrides the root mapping of the model type. IsNullable lets a root marked
                // xsi:nil deserialize to null, which then falls through to the final return null.
                var att = new XmlRootAttribute();
                att.ElementName = "RespuestaDTE";
                att.Namespace = "http://www.sii.cl/SiiDte";
                att.IsNullable = true;

                // The null-coalescing assignment builds the serializer only when the field is
                // still null, so every later call reuses it.
                var s = respuestaDTESerializer ?? (respuestaDTESerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.RespuestaDTE.RespuestaDTE), att));

                TalsaTo.SII.Model.RespuestaDTE.RespuestaDTE value;


                // Fragment conformance lifts the document-level rule of a single root, so the
                // input does not have to be a complete document. Deserialize reads the first
                // matching element it finds.
                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader xr = XmlReader.Create(new StringReader(xml), xrs);
                // Deserialize returns object, so the result is cast to the model type. A root that
                // does not match RespuestaDTE in the SII namespace makes Deserialize throw
                // InvalidOperationException, which the catch below turns into an XmlException.
                value = (TalsaTo.SII.Model.RespuestaDTE.RespuestaDTE)s.Deserialize(xr);
                // A null result, such as a nil root, skips this return and reaches the return null
                // after the try block.
                if (value != null)
                {
                    return value;
                }
            }
            catch (Exception e)
            {
                // Every exception, whether from the reader, the serializer or the cast, is
                // rethrown as an XmlException that keeps only the original message. Callers
                // therefore only need to catch XmlException.
                throw new XmlException(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Same flow as ConvertToRespuestaDTE: the root must be EnvioRecibos in the SII namespace,
        /// the serializer is cached in envioRecibosSerializer, and failures surface as
        /// XmlException.
        /// </summary>
        public static EnvioRecibos ConvertToEnvioRecibos(string xml)
        {
            try
            {
                var att = new XmlRootAttribute();
                att.ElementName = "EnvioRecibos";
                att.Namespace = "http://www.sii.cl/SiiDte";
                att.IsNullable = true;

                var s = envioRecibosSerializer ?? (envioRecibosSerializer = new XmlSerializer(typeof(EnvioRecibos), att));

                EnvioRecibos value;


                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ConformanceLevel = ConformanceLevel.Fragment;
                // The reader is created and deserialization runs on the same line. The reader
                // reads the string as a fragment, as in ConvertToRespuestaDTE.
                XmlReader xr = XmlReader.Create(new StringReader(xml), xrs); value = (EnvioRecibos)s.Deserialize(xr);
                if (value != null)
                {
                    return value;
                }
            }
            catch (Exception e)
            {
                throw new XmlException(e.Message);
            }

            return null;
        }



        /// <summary>
        /// Reads a RESULTADO_ENVIO. Unlike the other readers that set the root by hand, no
        /// namespace is given, so the root element must be unqualified. An input whose root
        /// declares a default namespace fails with XmlException.
        /// </summary>
        public static RESULTADO_ENVIO ConvertToResultadoEnvio(string xml)
        {
            try
            {
                var att = new XmlRootAttribute();
                att.ElementName = "RESULTADO_ENVIO";
                att.IsNullable = true;

                // Cached in resultadoEnvioSerializer, so the unqualified root mapping from the
                // first call stays in force for every later call.
                var s = resultadoEnvioSerializer ?? (resultadoEnvioSerializer = new XmlSerializer(typeof(RESULTADO_ENVIO), att));


                RESULTADO_ENVIO value;

                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader xr = XmlReader.Create(new StringReader(xml), xrs); value = (RESULTADO_ENVIO)s.Deserialize(xr);
                if (value != null)
                {
                    return value;
                }
            }
            catch (Exception e)
            {
                throw new XmlException(e.Message);
            }
            return null;
        }


        /// <summary>
        /// Reads an EnvioBOLETA whose root is in the SII namespace, using the cached
        /// envioBoletaSerializer. As with the readers above, failures surface as XmlException.
        /// </summary>
        public static EnvioBOLETA ConvertToEnvioBoletas(string xml)
        {
            try
            {
                var att = new XmlRootAttribute();
                att.ElementName = "EnvioBOLETA";
                att.Namespace = "http://www.sii.cl/SiiDte";
                att.IsNullable = true;

                var s = envioBoletaSerializer ?? (envioBoletaSerializer = new XmlSerializer(typeof(TalsaTo.SII.Model.EnvioBoletas.EnvioBOLETA), att));

                EnvioBOLETA value;


                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader xr = XmlReader.Create(new StringReader(xml), xrs);

                value = (TalsaTo.SII.Model.EnvioBoletas.EnvioBOLETA)s.Deserialize(xr);
                if (value != null)
                {
                    return value;
                }
            }
            catch (Exception e)
            {
                throw new XmlException(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Reads a LibroBoleta from the SII namespace. Unlike the four cached readers, this method
        /// builds a new XmlSerializer on every call, so each call pays the cost of building one.
        /// </summary>
        public static TalsaTo.SII.Model.LibroBoletas.LibroBoleta ConvertToLibroBoletas(string xml)
        {
            try
            {
                var att = new XmlRootAttribute();
                att.ElementName = "LibroBoleta";
                att.Namespace = "http://www.sii.cl/SiiDte";
                att.IsNullable = true;

                // No static field backs this serializer. The local instance is dropped when the
                // method returns.
                var s = new XmlSerializer(typeof(TalsaTo.SII.Model.LibroBoletas.LibroBoleta), att);


                LibroBoleta value;


                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader xr = XmlReader.Create(new StringReader(xml), xrs);

                value = (LibroBoleta)s.Deserialize(xr);
                if (value != null)
                {
                    return value;
                }
            }
            catch (Exception e)
            {
                throw new XmlException(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Reads a standalone Signature element into the signature type of the LibroBoletas model.
        /// The root is expected in the SII namespace, not the xmldsig namespace. This is the same
        /// namespace Serializar(LibroBoleta) writes after it swaps the xmldsig declaration.
        /// </summary>
        public static TalsaTo.SII.Model.LibroBoletas.SignatureType ConvertToFirmaLibroBoletas(string xml)
        {
            try
            {
                var att = new XmlRootAttribute();
                att.ElementName = "Signature";
                att.Namespace = "http://www.sii.cl/SiiDte";
                att.IsNullable = true;

                var s = new XmlSerializer(typeof(TalsaTo.SII.Model.LibroBoletas.SignatureType), att);


                TalsaTo.SII.Model.LibroBoletas.SignatureType value;


                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader xr = XmlReader.Create(new StringReader(xml), xrs);

                value = (TalsaTo.SII.Model.LibroBoletas.SignatureType)s.Deserialize(xr);
                if (value != null)
                {
                    return value;
                }
            }
            catch (Exception e)
            {
                throw new XmlException(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Reads a ConsumoFolios whose root is in the SII namespace. A new serializer is built per
        /// call, and failures surface as XmlException.
        /// </summary>
        public static ConsumoFolios ConvertToConsumoFolios(string xml)
        {
            try
            {
                var att = new XmlRootAttribute();
                att.ElementName = "ConsumoFolios";
                att.Namespace = "http://www.sii.cl/SiiDte";
                att.IsNullable = true;

                var s = new XmlSerializer(typeof(TalsaTo.SII.Model.EnvioFolios.ConsumoFolios), att);


                ConsumoFolios value;


                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader xr = XmlReader.Create(new StringReader(xml), xrs);

                value = (ConsumoFolios)s.Deserialize(xr);
                if (value != null)
                {
                    return value;
                }
            }
            catch (Exception e)
            {
                throw new XmlException(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Reads the lanmeVex_RCOF type with an unqualified root of the same name. No namespace is
        /// set, so a root in any namespace does not match and the call throws XmlException.
        /// </summary>
        public static lanmeVex_RCOF ConvertToLanmeVexRCOF(string xml)
        {
            try
            {
                var att = new XmlRootAttribute();
                att.ElementName = "lanmeVex_RCOF";
                att.IsNullable = true;

                var s = new XmlSerializer(typeof(lanmeVex_RCOF), att);


                lanmeVex_RCOF value;


                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader xr = XmlReader.Create(new StringReader(xml), xrs);

                value = (lanmeVex_RCOF)s.Deserialize(xr);
                if (value != null)
                {
                    return value;
                }
            }
            catch (Exception e)
            {
                throw new XmlException(e.Message);
            }

            return null;
        }


        /// <summary>
        /// Reads a DocumentDB whose root has no namespace. This matches what
        /// ConvertToString(DocumentDB) produces, since that method strips the xsi and xsd
        /// declarations from the DocumentDB root.
        /// </summary>
        public static DocumentDB ConvertToDocumentDB(string xml)
        {
            try
            {
                var att = new XmlRootAttribute();
                att.ElementName = "DocumentDB";
                att.IsNullable = true;

                var s = new XmlSerializer(typeof(DocumentDB), att);


                DocumentDB value;


                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ConformanceLevel = ConformanceLevel.Fragment;
                XmlReader xr = XmlReader.Create(new StringReader(xml), xrs);

                value = (DocumentDB)s.Deserialize(xr);
                if (value != null)
                {
                    return value;
                }
            }
            catch (Exception e)
            {
                throw new XmlException(e.Message);
            }

            return null;
        }


        /// <summary>
        /// Reads a RECEPCIONDTE using the root name and namespace declared on the type itself,
        /// because no XmlRootAttribute is passed. Unlike the readers above, this method never
        /// throws for bad input. Every failure gives null.
        /// </summary>
        public static RECEPCIONDTE ConvertToRecepcionDTE(string xml)
        {
            try
            {
                // The outer try covers the case where the serializer cannot be built for the type.
                // Its empty catch lets control fall to the final return null.
                var s = new XmlSerializer(typeof(RECEPCIONDTE));
                RECEPCIONDTE value;

                try
                {
                    // Default reader settings use Document conformance. The input must therefore
                    // be a well-formed document with a single root, unlike the fragment readers
                    // above.
                    XmlReader xr = XmlReader.Create(new StringReader(xml));
                    value = (RECEPCIONDTE)s.Deserialize(xr);
                    if (value != null)
                    {
                        return value;
                    }
                }
                catch (Exception)
                {
                    // A parse or mapping error returns null at once. Callers cannot tell a failure
                    // apart from a document that deserialized to null.
                    return null;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }


        /// <summary>
        /// Same null-on-failure pattern as ConvertToRecepcionDTE, here for RECEPCIONAEC, with its
        /// root taken from the type's own mapping.
        /// </summary>
        public static RECEPCIONAEC ConvertToRecepcionAEC(string xml)
        {
            try
            {
                var s = new XmlSerializer(typeof(RECEPCIONAEC));
                RECEPCIONAEC value;

                try
                {
                    XmlReader xr = XmlReader.Create(new StringReader(xml));
                    value = (RECEPCIONAEC)s.Deserialize(xr);
                    if (value != null)
                    {
                        return value;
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
        /// Null-on-failure reader for the RESPUESTA type in the RespuestaAEC model. Several models
        /// define a class named RESPUESTA, so the fully qualified name picks which root mapping
        /// applies.
        /// </summary>
        public static TalsaTo.SII.Model.RespuestaAEC.RESPUESTA ConvertToRespuestaAEC(string xml)
        {
            try
            {
                var s = new XmlSerializer(typeof(TalsaTo.SII.Model.RespuestaAEC.RESPUESTA));
                TalsaTo.SII.Model.RespuestaAEC.RESPUESTA value;

                try
                {
                    XmlReader xr = XmlReader.Create(new StringReader(xml));
                    value = (TalsaTo.SII.Model.RespuestaAEC.RESPUESTA)s.Deserialize(xr);
                    if (value != null)
                    {
                        return value;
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
        /// Null-on-failure reader for the RESPUESTA type in the EstadoDTE model. It has the same
        /// structure as the other RESPUESTA readers and differs only in the target type.
        /// </summary>
        public static TalsaTo.SII.Model.EstadoDTE.RESPUESTA ConvertToEstadoDTE(string xml)
        {
            try
            {
                var s = new XmlSerializer(typeof(TalsaTo.SII.Model.EstadoDTE.RESPUESTA));
                TalsaTo.SII.Model.EstadoDTE.RESPUESTA value;

                try
                {
                    XmlReader xr = XmlReader.Create(new StringReader(xml));
                    value = (TalsaTo.SII.Model.EstadoDTE.RESPUESTA)s.Deserialize(xr);
                    if (value != null)
                    {
                        return value;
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
        /// Null-on-failure reader for the RESPUESTA type in the EstadoDTEAv model. Any parse or
        /// mapping error gives null.
        /// </summary>
        public static TalsaTo.SII.Model.EstadoDTEAv.RESPUESTA ConvertToEstadoDTEAv(string xml)
        {
            try
            {
                var s = new XmlSerializer(typeof(TalsaTo.SII.Model.EstadoDTEAv.RESPUESTA));
                TalsaTo.SII.Model.EstadoDTEAv.RESPUESTA value;

                try
                {
                    XmlReader xr = XmlReader.Create(new StringReader(xml));
                    value = (TalsaTo.SII.Model.EstadoDTEAv.RESPUESTA)s.Deserialize(xr);
                    if (value != null)
                    {
                        return value;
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
        /// Null-on-failure reader for the RESPUESTA type in the EstadoUp model. It follows the same
        /// two-level try pattern as the readers above.
        /// </summary>
        public static TalsaTo.SII.Model.EstadoUp.RESPUESTA ConvertToEstadoUp(string xml)
        {
            try
            {
                var s = new XmlSerializer(typeof(TalsaTo.SII.Model.EstadoUp.RESPUESTA));
                TalsaTo.SII.Model.EstadoUp.RESPUESTA value;

                try
                {
                    XmlReader xr = XmlReader.Create(new StringReader(xml));
                    value = (TalsaTo.SII.Model.EstadoUp.RESPUESTA)s.Deserialize(xr);
                    if (value != null)
                    {
                        return value;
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

        #endregion

        /// <summary>
        /// Serial
        /// </summary>
        /// <param name="documento"></param>
        /// <param name="destPath"></param>
        public static void Serializar(Documento documento, string destPath)
        {
            // Unlike most overloads, this one writes no XML declaration, so the file begins
            // directly with the serialized content of the Documento. Passing conservarEspacios as
            // false puts each tag on its own line.
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");

            var xml = ConvertToString(documento, false);
            // The string is encoded as ISO-8859-1 when written. Characters that Latin-1 cannot
            // represent are replaced with '?' by the encoding's default fallback. Any existing
            // file at destPath is overwritten.
            File.WriteAllText(destPath, xml, encodingISO);
        }

        /// <summary>
        /// Serial
        /// </summary>
        /// <param name="dte"></param>
        /// <param name="destPath"></param>
        public static void Serializar(DTE dte, string destPath)
        {
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            // ConvertToString strips the declaration the XmlWriter emits. A fixed ISO-8859-1
            // declaration followed by CRLF is then put back in front, so the declared encoding
            // matches the bytes written below.
            var xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + ConvertToString(dte, false);

            File.WriteAllText(destPath, xml, encodingISO);
        }

        /// <summary>
        /// Serializar
        /// </summary>
        /// <param name="exportacion"></param>
        /// <param name="destPath"></param>
        public static void Serializar(Exportaciones exportacion, string destPath)
        {
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            // Like the Documento overload, no declaration is added for Exportaciones. The file
            // holds only the element markup.
            var xml = ConvertToString(exportacion, false);

            File.WriteAllText(destPath, xml, encodingISO);
        }

        /// <summary>
        /// Serializar
        /// </summary>
        /// <param name="envioDTE"></param>
        /// <param name="destPath"></param>
        public static void Serializar(EnvioDTE envioDTE, string destPath)
        {
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            // EnvioDTE output gets the ISO-8859-1 declaration in front. In the string it comes
            // from, every Signature block inside has already been compacted.
            var xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + ConvertToString(envioDTE, false);

            File.WriteAllText(destPath, xml, encodingISO);
        }

        /// <summary>
        /// Serial
        /// </summary>
        /// <param name="respuestaDTE"></param>
        /// <param name="destPath"></param>
        public static void Serializar(TalsaTo.SII.Model.RespuestaDTE.RespuestaDTE respuestaDTE, string destPath)
        {
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            // Same pattern for RespuestaDTE: declaration, then whitespace-normalized XML, then a
            // Latin-1 file.
            var xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + ConvertToString(respuestaDTE, false);

            File.WriteAllText(destPath, xml, encodingISO);
        }

        public static void Serializar(EnvioRecibos envioRecibos, string destPath)
        {
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            // EnvioRecibos follows the same declaration-plus-normalized-body pattern. Its
            // ConvertToString overload is resolved by the argument's type.
            var xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + ConvertToString(envioRecibos, false);

            File.WriteAllText(destPath, xml, encodingISO);
        }

        public static void Serializar(TalsaTo.SII.Model.AEC.AEC aec, string destPath)
        {
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            // The AEC object is serialized through a ConvertToString overload chosen by its static
            // type and gets the same declaration in front.
            var xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + ConvertToString(aec, false);

            File.WriteAllText(destPath, xml, encodingISO);
        }

        public static void Serializar(TalsaTo.SII.Model.EnvioBoletas.BOLETADefType boleta, string destPath)
        {
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            // A single BOLETADefType is written as its own document, with the declaration in
            // front.
            var xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + ConvertToString(boleta, false);

            File.WriteAllText(destPath, xml, encodingISO);
        }

        public static void Serializar(BOLETADefTypeDocumento boletaDoc, string destPath)
        {
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            // Writes only the Documento part of a boleta as a standalone file, declaration
            // included.
            var xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + ConvertToString(boletaDoc, false);

            File.WriteAllText(destPath, xml, encodingISO);
        }

        /// <summary>
        /// Serializar
        /// </summary>
        /// <param name="envioBoletas"></param>
        /// <param name="destPath"></param>
        public static void Serializar(EnvioBOLETA envioBoletas, string destPath)
        {
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            // EnvioBOLETA output gets the ISO-8859-1 declaration in front and is written as
            // Latin-1.
            var xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + ConvertToString(envioBoletas, false);

            File.WriteAllText(destPath, xml, encodingISO);
        }

        /// <summary>
        /// Serializar
        /// </summary>
        /// <param name="consumoFolios"></param>
        /// <param name="destPath"></param>
        public static void Serializar(TalsaTo.SII.Model.EnvioFolios.ConsumoFolios consumoFolios, string destPath)
        {
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            // ConsumoFolios output gets the same declaration in front and is written as Latin-1.
            var xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + ConvertToString(consumoFolios, false);

            File.WriteAllText(destPath, xml, encodingISO);
        }

        /// <summary>
        /// Serializar
        /// </summary>
        /// <param name="libroBoletas"></param>
        /// <param name="destPath"></param>
        public static void Serializar(LibroBoleta libroBoletas, string destPath)
        {
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            var xml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\r\n" + ConvertToString(libroBoletas, false);
            // Every default-namespace declaration for xmldsig is rewritten to the SII namespace,
            // so the Signature element ends up in the SII namespace. ConvertToFirmaLibroBoletas
            // expects the same namespace when it reads a signature back.
            xml = xml.Replace("xmlns=\"http://www.w3.org/2000/09/xmldsig#\"", "xmlns=\"http://www.sii.cl/SiiDte\"");

            File.WriteAllText(destPath, xml, encodingISO);
        }

        /// <summary>
        /// Obtener cadena a partir de documento
        /// </summary>
        /// <param name="documento"></param>
        /// <param name="conservarEspacios"></param>
        /// <param name="conservarIdentacion"></param>
        /// <returns></returns>
        public static string ConvertToString(Documento documento, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            // Mapping the empty prefix to the SII namespace makes it the default namespace.
            // Because an explicit namespace set is passed, the serializer does not add its own xsi
            // and xsd declarations.
            XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
            xsn.Add("", "http://www.sii.cl/SiiDte");

            var s = new XmlSerializer(typeof(Documento));
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            // The writer always emits a declaration, and Indent follows conservarIdentacion. The
            // declaration is removed right after the bytes are read back, so only indentation and
            // line breaks remain from these settings.
            XmlWriterSettings settings = new XmlWriterSettings() { Indent = conservarIdentacion, OmitXmlDeclaration = false, Encoding = encodingISO };
            string xmlString = "";
            string xmlPrepuesta = "";

            using (var ms = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(ms, settings))
                {
                    s.Serialize(writer, documento, xsn);
                }

                // Decoding with the same encoding the writer used gives back the exact text. The
                // following Replace removes only the lower-case declaration the writer produces.
                // With indentation on, the line break after it stays as leading whitespace.
                xmlString = encodingISO.GetString(ms.ToArray());

                //Eliminar codificación
                xmlString = xmlString.Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");

                //eliminar saltos de linea y espacio entre ><
                if (!conservarEspacios)
                {
                    // Example: "<a>\r\n  <b>x</b>\r\n</a>" collapses to "<a><b>x</b></a>" and then
                    // becomes "<a>\r\n<b>x</b>\r\n</a>", one tag per line. Removing every CRLF
                    // before splitting also drops line breaks inside text values.
                    Regex pattern = new Regex(">\\s*<");
                    xmlPrepuesta = pattern.Replace(xmlString, "><");
                    xmlPrepuesta = xmlPrepuesta.Replace("\r\n", "");
                    pattern = new Regex("><");
                    xmlString = pattern.Replace(xmlPrepuesta, ">\r\n<");
                }
            }

            //Remplazar caracteres indeseados en Signature
            XmlDocument xmlOriginalDocument = new XmlDocument();
            // PreserveWhitespace keeps the line breaks added above when the document is reparsed,
            // so InnerXml returns them unchanged outside the Signature.
            xmlOriginalDocument.PreserveWhitespace = true;
            xmlOriginalDocument.LoadXml(xmlString);
            Regex patron = new Regex(">\\s*<");

            // Only the first element whose qualified name is Signature is touched. An element with
            // a prefix such as ds:Signature does not match.
            if (xmlOriginalDocument.GetElementsByTagName("Signature").Count > 0)
            {
                // The Signature's inner markup is trimmed, stripped of CRLFs and has the
                // whitespace between tags removed. The block then becomes one continuous line
                // whatever conservarEspacios was.
                xmlOriginalDocument.GetElementsByTagName("Signature")[0].InnerXml = patron.Replace(xmlOriginalDocument.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");
                // The line break right after the closing Signature tag is also removed, so the
                // next markup follows it directly.
                return xmlOriginalDocument.InnerXml.Replace("</Signature>\r\n", "</Signature>");
            }

            // Without a Signature, the string built before reparsing is returned as is. This
            // overload does not go through InnerXml in that case.
            return xmlString;
        }

        /// <summary>
        /// Obtener cadena a partir de objeto DTE
        /// </summary>
        /// <param name="dte"></param>
        /// <param name="conservarEspacios"></param>
        /// <param name="conservarIdentacion"></param>
        /// <returns></returns>
        public static string ConvertToString(DTE dte, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
            xsn.Add("", "http://www.sii.cl/SiiDte");

            // Same pipeline as the Documento overload, applied to a DTE with the SII default
            // namespace.
            var s = new XmlSerializer(typeof(DTE));
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            XmlWriterSettings settings = new XmlWriterSettings() { Indent = conservarIdentacion, OmitXmlDeclaration = false, Encoding = encodingISO };
            string xmlString = "";
            string xmlPrepuesta = "";

            using (var ms = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(ms, settings))
                {
                    s.Serialize(writer, dte, xsn);
                }

                // Decoded with the writer's encoding. The following Replace drops the exact
                // lower-case declaration but leaves the line break after it.
                xmlString = encodingISO.GetString(ms.ToArray());

                //Eliminar codificación
                xmlString = xmlString.Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");

                //eliminar saltos de linea y espacio entre ><
                if (!conservarEspacios)
                {
                    // With conservarEspacios false, whitespace between tags is collapsed and then
                    // reopened as one CRLF between each pair of adjacent tags.
                    Regex pattern = new Regex(">\\s*<");
                    xmlPrepuesta = pattern.Replace(xmlString, "><");
                    xmlPrepuesta = xmlPrepuesta.Replace("\r\n", "");
                    pattern = new Regex("><");
                    xmlString = pattern.Replace(xmlPrepuesta, ">\r\n<");
                }
            }

            //Remplazar caracteres indeseados en Signature
            XmlDocument xmlOriginalDocument = new XmlDocument();
            xmlOriginalDocument.PreserveWhitespace = true;
            // Reparsing with whitespace kept lets the first Signature be edited as a node while
            // the rest of the layout stays untouched.
            xmlOriginalDocument.LoadXml(xmlString);
            Regex patron = new Regex(">\\s*<");

            // Only the first Signature found is compacted. A DTE holding more than one element
            // named Signature leaves the later ones formatted.
            if (xmlOriginalDocument.GetElementsByTagName("Signature").Count > 0)
                xmlOriginalDocument.GetElementsByTagName("Signature")[0].InnerXml = patron.Replace(xmlOriginalDocument.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");

            // Unlike the Documento overload, the result always comes from the reparsed document's
            // InnerXml, with or without a Signature.
            return xmlOriginalDocument.InnerXml.Replace("</Signature>\r\n", "</Signature>");
        }

        /// <summary>
        /// Obtener cadena a partir de objeto Exportaciones
        /// </summary>
        /// <param name="documento"></param>
        /// <param name="conservarEspacios"></param>
        /// <param name="conservarIdentacion"></param>
        /// <returns></returns>
        public static string ConvertToString(Exportaciones documento, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
            xsn.Add("", "http://www.sii.cl/SiiDte");

            // Same steps as the DTE overload, for Exportaciones with the SII default namespace.
            var s = new XmlSerializer(typeof(Exportaciones));
            Encoding encodingISO = Encoding.GetEncoding("ISO-8859-1");
            XmlWriterSettings settings = new XmlWriterSettings() { Indent = conservarIdentacion, OmitXmlDeclaration = false, Encoding = encodingISO };
            string xmlString = "";
            string xmlPrepuesta = "";

            using (var ms = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(ms, settings))
                {
                    s.Serialize(writer, documento, xsn);
                }

                // The declaration removed next is the exact text the writer emits for ISO-8859-1.
                xmlString = encodingISO.GetString(ms.ToArray());

                //Eliminar codificación
                xmlString = xmlString.Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");

                //eliminar saltos de linea y espacio entre ><
                if (!conservarEspacios)
                {
                    // Only applied when conservarEspacios is false. It produces one tag per line,
                    // as in the other overloads.
                    Regex pattern = new Regex(">\\s*<");
                    xmlPrepuesta = pattern.Replace(xmlString, "><");
                    xmlPrepuesta = xmlPrepuesta.Replace("\r\n", "");
                    pattern = new Regex("><");
                    xmlString = pattern.Replace(xmlPrepuesta, ">\r\n<");
                }
            }

            //Remplazar caracteres indeseados en Signature
            XmlDocument xmlOriginalDocument = new XmlDocument();
            xmlOriginalDocument.PreserveWhitespace = true;
            // The reparse needs a well-formed string. Any text edit above that broke the markup
            // would make LoadXml throw here.
            xmlOriginalDocument.LoadXml(xmlString);
            Regex patron = new Regex(">\\s*<");

            // Compacts only the first Signature element in the Exportaciones output.
            if (xmlOriginalDocument.GetElementsByTagName("Signature").Count > 0)
                xmlOriginalDocument.GetElementsByTagName("Signature")[0].InnerXml = patron.Replace(xmlOriginalDocument.GetElementsByTagName("Signature")[0].InnerXml.Trim().Replace("\r\n", ""), "><");

            // Always returns the reparsed InnerXml, with any line break after a closing Signature
            // removed.
            return xmlOriginalDocument.InnerXml.Replace("</Signature>\r\n", "</Signature>");
        }

        /// <summary>
        /// Obtener cadena a partir de objeto envioDTE
        /// </summary>
        /// <param name="envioDTE"></param>
        /// <param name="conservarEspacios"></param>
        /// <param name="conservarIdentacion"></param>
        /// <returns></returns>
        public static string ConvertToString(EnvioDTE envioDTE, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            // No XmlSerializerNamespaces is passed here. The serializer therefore declares xsi and
            // xsd on the root, and namespaces are adjusted afterwards by text replacement.
            var s = new XmlSerializer(typeof(EnvioDTE));
            var encodingISO = Encoding.GetEncoding("ISO-8859-1");
            XmlWriterSettings settings = new XmlWriterSettings() { Indent = conservarIdentacion, OmitXmlDeclaration = false, Encoding = encodingISO };

            string xmlString = "";
            string xmlPrepuesta = "";

            //Recuperar cadena xml
            using (var ms = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(ms, settings))
                {
                    s.Serialize(writer, envioDTE);
                }

                // Unlike the string Replace used elsewhere, this regex also removes the CRLF or LF
                // after the declaration, so the result starts directly at the root.
                xmlString = encodingISO.GetString(ms.ToArray());

                //Eliminar declaracion xml
                xmlString = Regex.Replace(xmlString, "<\\?xml version=\"1.0\" encoding=\"iso-8859-1\"\\?>\r?\n", "");

                //Definir namespase
                xmlString = xmlString.Replace("<DTE version=\"1.0\">", "<DTE version=\"1.0\" xmlns=\"http://www.sii.cl/SiiDte\">");

                //Se remueven atributos xmlns que no tiene que salir en el xml
                xmlString = xmlString.Replace("xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" ", "");

                //eliminar saltos de linea y espacio entre ><
                if (!conservarEspacios)
                {
                    // Whitespace normalization runs after the namespace edits, so the text
                    // patterns above see the writer's original indented layout.
                    Regex pattern = new Regex(">\\s*<");
                    xmlPrepuesta = pattern.Replace(xmlString, "><");
                    xmlPrepuesta = xmlPrepuesta.Replace("\r\n", "");
                    pattern = new Regex("><");
                    xmlString = pattern.Replace(xmlPrepuesta, ">\r\n<");
                }
            }

            //Remplazar caracteres indeseados en Signature
            XmlDocument xmlOriginalDocument = new XmlDocument();
            xmlOriginalDocument.PreserveWhitespace = true;
            // Any Signature elements in the output are located on the reparsed document.
            xmlOriginalDocument.LoadXml(xmlString);
            Regex patron = new Regex(">\\s*<");

            // Every element named Signature is compacted, not just the first. The live node list
            // is queried again on each pass, and the count stays the same because replacing a
            // Signature's content does not add or remove Signature elements.
            for (int i = 0; i < xmlOriginalDocument.GetElementsByTagName("Signature").Count; i++)
            {
                xmlOriginalDocument.GetElementsByTagName("Signature")[i].InnerXml = patron.Replace(xmlOriginalDocument.GetElementsByTagName("Signature")[i].InnerXml.Trim().Replace("\r\n", ""), "><");
            }
            // Closing Signature tags are joined to whatever markup follows them.
            return xmlOriginalDocument.InnerXml.Replace("</Signature>\r\n", "</Signature>");
        }

        /// <summary>
        /// Obtener cadena a partir de objeto DocumentDB
        /// </summary>
        /// <param name="DocDB"></param>
        /// <param name="conservarEspacios"></param>
        /// <param name="conservarIdentacion"></param>
        /// <returns></returns>
        public static string ConvertToString(DocumentDB DocDB, bool conservarEspacios = true, bool conservarIdentacion = true)
        {
            // Serialized without a namespaces object, like EnvioDTE, so the root gets xsi and xsd
            // declarations that are stripped below.
            var s = new XmlSerializer(typeof(DocumentDB));
            var encodingISO = Encoding.GetEncoding("ISO-8859-1");
            XmlWriterSettings settings = new XmlWriterSettings() { Indent = conservarIdentacion, OmitXmlDeclaration = false, Encoding = encodingISO };

            string xmlString = "";
            string xmlPrepuesta = "";

            //Recuperar cadena xml
            using (var ms = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(ms, settings))
                {
                    s.Serialize(writer, DocDB);
                }

                // Decoded with the same Latin-1 encoding. The regex that follows removes the
                // declaration together with its line break.
                xmlString = encodingISO.GetString(ms.ToArray());

                //Eliminar declaracion xml
                xmlString = Regex.Replace(xmlString, "<\\?xml version=\"1.0\" encoding=\"iso-8859-1\"\\?>\r?\n", "");

                //Definir namespase
                xmlString = xmlString.Replace("<DTE version=\"1.0\">", "<DTE version=\"1.0\" xmlns=\"http://www.sii.cl/SiiDte\">");

                //Se remueven atributos xmlns que no tiene que salir en el xml
                xmlString = xmlString.Replace("xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" ", "");
                // When the root carries exactly the xsi and xsd declarations in this order, the
                // xsd one ends the tag. The earlier replace, which needs a trailing space, skips
                // it, and this replace yields a bare `<DocumentDB>`. The result is the unqualified
                // root that ConvertToDocumentDB reads.
                xmlString = xmlString.Replace(@"<DocumentDB xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">", @"<DocumentDB>");

                //eliminar saltos de linea y espacio entre ><
                if (!conservarEspacios)
                {
                    // With conservarEspacios false, the same collapse-and-split gives one tag per
                    // line.
                    Regex pattern = new Regex(">\\s*<");
                    xmlPrepuesta = pattern.Replace(xmlString, "><");
                    xmlPrepuesta = xmlPrepuesta.Replace("\r\n", "");
                    pattern = new Regex("><");
                    xmlString = pattern.Replace(xmlPrepuesta, ">\r\n<");
                }
            }

            //Remplazar caracteres indeseados en Signature
            XmlDocument xmlOriginalDocument = new XmlDocument();
            xmlOriginalDocument.PreserveWhitespace = true;
            // Reparsed with whitespace kept, so only the Signature contents change below.
            xmlOriginalDocument.LoadXml(xmlString);
            Regex patron = new Regex(">\\s*<");

            // As in the EnvioDTE overload, every Signature in document order is compacted onto a
            // single line.
            for (int i = 0; i < xmlOriginalDocument.GetElementsByTagName("Signature").Count; i++)
            {
                xmlOriginalDocument.GetElementsByTagName("Signature")[i].InnerXml = patron.Replace(xmlOriginalDocument.GetElementsByTagName("Signature")[i].InnerXml.Trim().Replace("\r\n", ""), "><");
            }
            // Returns the reparsed document text with line breaks after closing Signature tags
            // removed.
            return xmlOriginalDocument.InnerXml.Replace("</Signature>\r\n", "</Signature>");
        }
    }
}
