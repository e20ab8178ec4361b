/*
 * Passes the object and its two formatting flags, both true by default, straight to
 * ObjectTools.SerializeToString and returns its string unchanged.
 */
namespace TalsaTo.Tools.XMLTools
{
    /// <summary>
    /// The name RespuestasDTE uses for ObjectTools.SerializeToString.
    /// </summary>
    public static class SerializacionXml
    {
        public static string SerializeToString<T>(T InstanciaObj, bool conservarEspacios = true, bool conservarIdentacion = true) where T : class
        {
            return ObjectTools.SerializeToString<T>(InstanciaObj, conservarEspacios, conservarIdentacion);
        }
    }
}
