/*
 * Classifies an XML string by its root element name and turns EnvioDTE, RespuestaDTE and
 * EnvioRecibos XML into their model types. verificaNodoRaizXML only reads the root's local name,
 * so a caller can use it to choose which converter to call. The three converters share one
 * pattern: build a root override for the SII DTE namespace, reuse a lazily created serializer kept
 * in a static field, and deserialize from a string reader. Any failure in a converter is rethrown
 * as XmlException.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using TalsaTo.SII.Model;
using TalsaTo.SII.Model.RespuestaDTE;
using TalsaTo.SII.Model.EnvioRecibos;

namespace TalsaTo.WR.Mail.Emision
{
    public class Utils
    {
        /// <summary>
        /// Each serializer is created on the first call of its converter and reused by later calls,
        /// so the root override is applied only once.
        /// </summary>
        private static XmlSerializer envioDTESerializer;
        private static XmlSerializer respuestaDTESerializer;
        private static XmlSerializer envioRecibosSerializer;
        /// <summary>
        /// Returns Unknow for any unlisted root, for malformed XML and for any other failure, so
        /// callers must handle Unknow rather than catch exceptions.
        /// </summary>
        public static StaticConfig.JobType verificaNodoRaizXML(String xml)
        {
            // Unknow is the default and stays the result when the root name matches none of the
            // branches, e.g. "<Foo/>" gives Unknow.
            StaticConfig.JobType tipoDteServicio = StaticConfig.JobType.Unknow;
            XmlDocument xmlDoc;
            try
            {
                xmlDoc = new XmlDocument();
                StringReader sr_xml = new StringReader(xml);
                XmlTextReader xtr_xml = new XmlTextReader(sr_xml);
                // With namespace processing off, an unprefixed root is matched by its bare name
                // whatever its xmlns says, so "<EnvioDTE xmlns=\"x\">" still gives EnvioDTE.
                xtr_xml.Namespaces = false;
                // A null resolver stops the reader from fetching external DTDs or entities while
                // loading.
                xtr_xml.XmlResolver = null;
                xmlDoc.Load(xtr_xml);

                XmlElement xmlRoot = xmlDoc.DocumentElement;

                // The comparisons are case-sensitive and exact, so "envioDTE" falls through to
                // Unknow.
                if (xmlRoot.LocalName == "EnvioLibro")
                {
                    tipoDteServicio = StaticConfig.JobType.EnvioLibro;
                }
                else if (xmlRoot.LocalName == "ConsumoFolios")
                {
                    tipoDteServicio = StaticConfig.JobType.ConsumoFolios;
                }
                else if (xmlRoot.LocalName == "BOLETADefType")
                {
                    tipoDteServicio = StaticConfig.JobType.Boleta;
                }
                else if (xmlRoot.LocalName == "Documento")
                {
                    tipoDteServicio = StaticConfig.JobType.Documento;
                }
                else if (xmlRoot.LocalName == "AUTORIZACION")
                {
                    tipoDteServicio = StaticConfig.JobType.CAF;
                }
                else if (xmlRoot.LocalName == "EnvioDTE")
                {
                    tipoDteServicio = StaticConfig.JobType.EnvioDTE;
                }
                else if (xmlRoot.LocalName == "RespuestaDTE")
                {
                    tipoDteServicio = StaticConfig.JobType.RespuestaDTE;
                }
                else if (xmlRoot.LocalName == "EnvioRecibos")
                {
                    tipoDteServicio = StaticConfig.JobType.EnvioRecibos;
                }
                else if (xmlRoot.LocalName == "DTE")
                {
                    tipoDteServicio = StaticConfig.JobType.DTE;
                }
                else if (xmlRoot.LocalName == "LibroCompraVenta")
                {
                    tipoDteServicio = StaticConfig.JobType.LibroCompraVenta;
                }
                else if (xmlRoot.LocalName == "lanmeVex_Documento")
                {
                    tipoDteServicio = StaticConfig.JobType.LanmeVexDoc;
                }

                return tipoDteServicio;
            }
            catch (XmlException)
            {
                // Empty or malformed input, e.g. "", ends here with Unknow.
                tipoDteServicio = StaticConfig.JobType.Unknow;
                return tipoDteServicio;
            }
            catch (Exception)
            {
                return tipoDteServicio;
            }
        }

        public static EnvioDTE ConvertToEnvioDTE(String xml)
        {
            try
            {
                // The override makes the serializer expect an EnvioDTE root in the SII DTE
                // namespace, whatever attributes the EnvioDTE type carries. A root that passed
                // verificaNodoRaizXML without this namespace makes Deserialize throw.
                XmlRootAttribute xmlRoot = new XmlRootAttribute();
                xmlRoot.ElementName = "EnvioDTE";
                xmlRoot.Namespace = "http://www.sii.cl/SiiDte";
                xmlRoot.IsNullable = true;
                // The attribute built above is used only on the first call, when the cached
                // serializer is still null.
                XmlSerializer serializer = envioDTESerializer ?? (envioDTESerializer = new XmlSerializer(typeof(EnvioDTE), xmlRoot));
                EnvioDTE _envioDTE;
                var settings = new XmlReaderSettings();
                // Fragment conformance relaxes the document-level checks the reader would
                // otherwise apply.
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                var reader = XmlReader.Create(new StringReader(xml), settings);
                _envioDTE = (EnvioDTE)serializer.Deserialize(reader);
                if (_envioDTE != null)
                {
                    return _envioDTE;
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept, so callers see XmlException whatever the original
                // exception type was.
                throw new System.Xml.XmlException(ex.Message);
            }
            // Reached only when Deserialize returns null, which the nullable root allows.
            return null;
        }

        public static RespuestaDTE ConvertToRespuestaDTE(String xml)
        {
            try
            {
                // Same root override as ConvertToEnvioDTE, with RespuestaDTE as the expected
                // element name.
                XmlRootAttribute xmlRoot = new XmlRootAttribute();
                xmlRoot.ElementName = "RespuestaDTE";
                xmlRoot.Namespace = "http://www.sii.cl/SiiDte";
                xmlRoot.IsNullable = true;
                // Kept in its own static field, so the RespuestaDTE and EnvioDTE serializers never
                // replace each other.
                XmlSerializer serializer = respuestaDTESerializer ?? (respuestaDTESerializer = new XmlSerializer(typeof(RespuestaDTE), xmlRoot));
                RespuestaDTE _respuestaDTE;
                var settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                var reader = XmlReader.Create(new StringReader(xml), settings);
                _respuestaDTE = (RespuestaDTE)serializer.Deserialize(reader);
                if (_respuestaDTE != null)
                {
                    return _respuestaDTE;
                }
            }
            catch (Exception ex)
            {
                // Deserialization and namespace errors both reach the caller as XmlException.
                throw new System.Xml.XmlException(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Convierte el Xml en formato string a la instancia 
        /// de EnvioRecibos
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static EnvioRecibos ConvertToEnvioRecibos(String xml)
        {
            try
            {
                // Same pattern as the other converters, with EnvioRecibos as the expected root in
                // the SII DTE namespace.
                XmlRootAttribute xmlRoot = new XmlRootAttribute();
                xmlRoot.ElementName = "EnvioRecibos";
                xmlRoot.Namespace = "http://www.sii.cl/SiiDte";
                xmlRoot.IsNullable = true;
                XmlSerializer serializer = envioRecibosSerializer ?? (envioRecibosSerializer = new XmlSerializer(typeof(EnvioRecibos), xmlRoot));
                EnvioRecibos _envioDTE;
                var settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                var reader = XmlReader.Create(new StringReader(xml), settings);
                // The local variable is named _envioDTE, but it holds the EnvioRecibos result.
                _envioDTE = (EnvioRecibos)serializer.Deserialize(reader);
                if (_envioDTE != null)
                {
                    return _envioDTE;
                }
            }
            catch (Exception ex)
            {
                // Failures are rethrown as XmlException with the original message, as in the other
                // converters.
                throw new System.Xml.XmlException(ex.Message);
            }
            // A null return means the input parsed but Deserialize produced no object.
            return null;
        }
    }
}
