using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;

namespace TalsaTo.Tools
{
    class EstadoRecepDTE
    {
        public int mvarCodigo { get; set; }
        public string mvarNombre { get; set; }

        public EstadoRecepDTE(int Codigo, string Nombre)
        {
            mvarCodigo = Codigo;
            mvarNombre = Nombre;
        }

        public int Codigo
        {
            get { return mvarCodigo; }
            set { mvarCodigo = value; }
        }

        public string Nombre
        {
            get { return mvarNombre; }
            set { mvarNombre = value; }
        }
    }

    class AccionDTE
    {
        public string mvarCodigo { get; set; }
        public string mvarNombre { get; set; }

        public AccionDTE(string Codigo, string Nombre)
        {
            mvarCodigo = Codigo;
            mvarNombre = Nombre;
        }

        public string Codigo
        {
            get { return mvarCodigo; }
            set { mvarCodigo = value; }
        }

        public string Nombre
        {
            get { return mvarNombre; }
            set { mvarNombre = value; }
        }
    }


    public class ObjectTools
    {

        /// <summary>
        /// Serialize a object class to a string
        /// </summary>
        /// <typeparam name="T">Type of object to serialize</typeparam>
        /// <param name="InstanciaObj"> Must be a T instance</param>
        /// <param name="conservarEspacios">Conservar o no los espacios de identacion del xml?</param>
        /// <returns>Returns a string objItem serialized object</returns>
        public static String SerializeToString<T>(object InstanciaObj, bool conservarEspacios = true, bool conservarIdentacion = true) where T : class
        {
            T obj = Activator.CreateInstance<T>();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Empty prefix makes the tax authority namespace the default, so elements carry no
            // prefix and no xsi/xsd declarations are emitted.
            ns.Add("", "http://www.sii.cl/SiiDte");

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            // ISO-8859-1 is used both for writing and for decoding the stream, so bytes and string
            // agree; SerializeToFile must write with the same encoding.
            Encoding encoding = Encoding.GetEncoding("ISO-8859-1");
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                Indent = conservarIdentacion,
                OmitXmlDeclaration = false,
                Encoding = encoding
            };

            Regex ex;
            string xmlString = "";
            string auxStr = "";

            using (MemoryStream stream = new MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    // The writer is disposed before reading the stream so all buffered output is
                    // flushed into it.
                    xmlSerializer.Serialize(writer, InstanciaObj, ns);
                }

                // The declaration is removed by exact text match, so its casing and quoting must
                // stay in step with what XmlWriter emits for this encoding; otherwise it survives
                // and LoadXml still accepts it.
                xmlString = encoding.GetString(stream.ToArray()).Replace("<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>", "");

                if (!conservarEspacios)
                {
                    // Without spaces preserved, whitespace between tags is dropped and each tag
                    // boundary gets a CRLF, so every element sits on its own line. Whitespace
                    // inside text content is left alone.
                    ex = new Regex(@">\s*<");
                    auxStr = ex.Replace(xmlString, "><");
                    auxStr = auxStr.Replace("\r\n", "");

                    ex = new Regex("><");
                    xmlString = ex.Replace(auxStr, ">\r\n<");
                }
            }

            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            // Reparsing checks that the compacted text is still well-formed XML;
            // PreserveWhitespace keeps the inserted line breaks in InnerXml.
            doc.LoadXml(xmlString);

            return doc.InnerXml;
        }



        /// <summary>
        /// Serialize a object class to a string then writeAllText on file
        /// </summary>
        /// <typeparam name="T">Type of object to serialize</typeparam>
        /// <param name="InstanciaObj"> Must be a T instance</param>
        /// <param name="destPath">full name and path to the file to write</param>
        public static void SerializeToFile<T>(object InstanciaObj, String destPath, bool conservarEspacios = true, bool conservarIdentacion = true) where T : class
        {
            Encoding encoding = Encoding.GetEncoding("ISO-8859-1");
            String objString = String.Empty;
            objString = SerializeToString<T>(InstanciaObj, conservarEspacios, conservarIdentacion);
            File.WriteAllText(destPath, "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>\r\n" + objString, encoding);
        }


        /// <summary>
        /// Deserialize an object class from an xml file
        /// </summary>
        /// <typeparam name="T">Type of object to deserialize</typeparam>
        /// <param name="xmlFileName">full name and path to the file to read</param>
        /// <returns>Returns the deserialized object</returns>
        public static T DeserializeFromFile<T>(string xmlFileName) where T : class
        {
            using (FileStream fs = new FileStream(xmlFileName, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer oxmls = new XmlSerializer(typeof(T));
                // Returns null when the deserialized object is not a T.
                return oxmls.Deserialize(fs) as T;
            }
        }
    }
}
