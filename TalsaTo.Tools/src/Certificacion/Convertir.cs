using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.WindowsAzure.Storage.Blob;

namespace TalsaTo.Tools.Certificacion
{
    public class Convertir
    {
        /// <summary>
        /// Seraliza un objeto a una cadena codificando en Latin Alfabeto 1
        /// </summary>
        /// <typeparam name="T">Tipo de objeto</typeparam>
        /// <param name="InstanciaObj">Instancia de un objeto a serializar</param>
        /// <param name="conservarEspacios">Por defecto se conservan los espacios</param>
        /// <returns>Retorna cadena codificadacon en Latin Alfabeto 1 (ISO-8859-1)</returns>
        public static string SerializeToString<T>(object InstanciaObj,
                        bool conservarEspacios = true, bool conservarIdentacion = true) where T : class
        {
            // canonObj is created but not used, so T must still have a parameterless constructor.
            T canonObj = Activator.CreateInstance<T>();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // The SII namespace is the default (empty prefix), so elements are written unprefixed
            // in that namespace.
            ns.Add("", "http://www.sii.cl/SiiDte");


            XmlSerializer serializer = new XmlSerializer(typeof(T));
            Encoding encodingLatin1 = Encoding.GetEncoding("ISO-8859-1");
            XmlWriterSettings xws = new XmlWriterSettings
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = encodingLatin1
            };
            string result = "";
            string resultado7 = "";
            using (var memStream = new MemoryStream())
            {
                using (var xmlWriter = XmlWriter.Create(memStream, xws))
                {
                    serializer.Serialize(xmlWriter, InstanciaObj, ns);
                }
                result = encodingLatin1.GetString(memStream.ToArray());
                // The lowercase declaration the writer emits is removed so callers can prepend
                // their own uppercase ISO-8859-1 declaration.
                result = result.Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");
                // Whitespace between tags is collapsed and then each tag is put on its own line,
                // so output formatting is uniform.
                if(conservarEspacios == false)
                {
                    var r = new Regex(">\\s*<");
                    resultado7 = r.Replace(result, "><");
                    resultado7 = resultado7.Replace("\r\n", "");

                    r = new Regex("><");
                    result = r.Replace(resultado7, ">\r\n<");
                }
            }
            // Loading into XmlDocument checks the text is well-formed. InnerXml then returns it
            // without an XML declaration.
            var doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml(result);
            var r2 = new Regex(">\\s*<");
            resultado7 = doc.InnerXml;
            return resultado7;
        }

        public static void SerializeToFile<T>(object InstanciaObj, string destPath,
                        bool conservarEspacios = true, bool conservarIdentacion = true) where T : class
        {
            Encoding encodingLatin1 = Encoding.GetEncoding("ISO-8859-1");
            string result = SerializeToString<T>(InstanciaObj, conservarEspacios, conservarIdentacion);
            // The file is written as Latin-1 without a declaration, since SerializeToString
            // removes it.
            File.WriteAllText(destPath, result, encodingLatin1);
        }

        /// <summary>
        /// Lee un archivo XML y lo deserializa asignándolo a una clase (generada con XSD.exe utilizando el XSD-formato/directiva SII)
        /// </summary>
        /// <typeparam name="T">Tipo de clase a la que se mapeará</typeparam>
        /// <param name="xmlFileName">Nombre de archivo</param>
        /// <returns>Retorna el obketo mapeado</returns>
        public static T DeserializeFromFile<T>(string xmlFileName) where T : class
        {
            // A missing file throws. The "as" cast gives null if the root deserialises to another
            // type.
            using (FileStream fileStream = new FileStream(xmlFileName, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                return serializer.Deserialize(fileStream) as T;
            }
        }

 

    }
}
