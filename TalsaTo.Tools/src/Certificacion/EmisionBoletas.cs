/*
 * Holds one receipt-issuance test case: header fields, an optional reference to another document
 * and a list of detail lines whose Total is derived. The model fills itself from XML through
 * ReadXml, which remembers the last element name and, for text at depth 3, assigns that text to
 * the declared property of the same name according to its type. WriteXml and GetSchema throw
 * NotSupportedException, so XmlSerializer can only read this type.
 */
using TalsaTo.SII.Model.DTE;
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TalsaTo.Tools.Certificacion
{
    [Serializable()]
    public class EmisionBoletasModel : IXmlSerializable
    {
        public string RutEmisor { get; set; }
        public string Caso { get; set; }
        public int FolioDoc { get; set; }
        public DTEType TipoDTE { get; set; }
        public int DescuentoGlobal_Afectos { get; set; }
        public int DescuentoGlobal_Exentos { get; set; }
        public string Referencia { get; set; }
        public string ReferenciaRzn { get; set; }
        public DTEType ReferenciaTipoDTE { get; set; }
        public string ReferenciaNombreDTE { get; set; }
        public int FolioRef { get; set; }
        public DateTime FchRef { get; set; }
        /// <summary>
        /// CodRef is nullable and stays null unless a CodRef element is read.
        /// </summary>
        public DocumentoReferenciaCodRef? CodRef { get; set; }
        public string Observacion { get; set; }
        public List<EmisionBoletasDetalleModel> Detalle { get; set; }

        public EmisionBoletasModel()
        {
        }
        protected EmisionBoletasModel(System.Runtime.Serialization.SerializationInfo info,
    System.Runtime.Serialization.StreamingContext context)
        {
            foreach (System.Reflection.FieldInfo f in this.GetType().GetFields())
            {
                Type t = f.GetType();
                if (t == typeof(int))
                {
                    f.SetValue(this, info.GetInt32(f.Name));
                }
                else if (t == typeof(int))
                {
                    f.SetValue(this, info.GetInt32(f.Name));
                }
            }
        }
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand,
    SerializationFormatter = true)]
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            foreach (System.Reflection.FieldInfo f in this.GetType().GetFields())
            {
                    info.AddValue(f.Name, f.GetValue(this));
            }
        }

        public XmlSchema GetSchema()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// An empty element is consumed and leaves every property at its default. Otherwise the
        /// loop stops after reading past the end tag at the starting depth, so the reader ends on
        /// the node after this element.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            String element_name = "";

            reader.MoveToContent();
            int start_depth = reader.Depth;
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            while (reader.Read())
            {
                if (reader.NodeType == System.Xml.XmlNodeType.EndElement && reader.Depth == start_depth)
                {
                    reader.Read();
                    break;
                }
                if (reader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    // The element name is kept until the next element starts; the root's own name
                    // clears it so that no property matches.
                    if (reader.Name != "EmisionBoletasModel")
                        element_name = reader.Name;
                    else
                        element_name = "";
                }
                
                if (reader.NodeType == System.Xml.XmlNodeType.Text)
                {

                    // Dependiendo del nombre del elemento al que corresponde el texto, vamos a poblar la propiedad
                    // correspondiente de nuestra instancia.
                    // Obtenemos un array de todas las propiedades para evaluarlas

                    // La profundidad de los nodos propiedades con valores es 2
                    // La profundidad de los nodos objeto es menor
                    // Por lo tanto, cuando la profundidad es 3, estamos en nodos hijos de objetos

                    if (reader.Depth == 3)
                    {
                        // Only public instance properties declared on this class are candidates.
                        // Names match case-sensitively, and the first match is set before the loop
                        // breaks.
                        foreach (System.Reflection.PropertyInfo p1 in this.GetType().GetProperties(System.Reflection.BindingFlags.DeclaredOnly |
                                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                        {
                            if (element_name == p1.Name)
                            {
                                Type t = p1.PropertyType;
                                if (t == typeof(string))
                                {
                                    p1.SetValue(this, reader.ReadContentAsString());
                                }
                                else if (t == typeof(int))
                                {
                                    // ReadContentAsInt throws on text such as "12.5", and that
                                    // aborts the whole read.
                                    p1.SetValue(this, reader.ReadContentAsInt());
                                }
                                else if (t == typeof(DateTime))
                                {
                                    // The text must be in XML Schema dateTime form for
                                    // ReadContentAsDateTime to parse it.
                                    p1.SetValue(this, reader.ReadContentAsDateTime());
                                }
                                else if (t == typeof(DTEType))
                                {
                                    // Enum-typed properties are read as ints. The nullable
                                    // CodRef is matched in its own branch below, where the SII's
                                    // codes 1 to 3 are its members 0 to 2.
                                    p1.SetValue(this, reader.ReadContentAsInt());
                                }
                                else if (t == typeof(DocumentoReferenciaCodRef?))
                                {
                                    p1.SetValue(this, (DocumentoReferenciaCodRef)(reader.ReadContentAsInt() - 1));
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            throw new NotSupportedException();
        }
    }

    public class EmisionBoletasDetalleModel
    {
        public string Item { get; set; }
        public int IndExencion { get; set; }
        public double Cantidad { get; set; }
        public int PrecioUnitario { get; set; }
        public int DescuentoItem { get; set; }
        /// <summary>
        /// Total is price times quantity rounded by Convert.ToInt32, which rounds halves to even,
        /// e.g. 3 × 0.5 = 1.5 gives 2 and 5 × 0.5 = 2.5 gives 2. It is 0 when either factor is zero
        /// or negative, and DescuentoItem is not subtracted.
        /// </summary>
        public int Total
        {
            get
            {
                if (PrecioUnitario > 0 && Cantidad > 0)
                    return Convert.ToInt32(PrecioUnitario * Cantidad);
                else
                    return 0;
            }
        }
        public Boolean LineaCorrigeTexto { get; set; }
        public string UnidadMedida { get; set; }
    }
}
