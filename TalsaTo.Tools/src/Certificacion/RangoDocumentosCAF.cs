/*
 * Plain holder of integers pairing a document code with its Desde and Hasta bounds, Emitidos count
 * and UltimoAceptado value.
 */
namespace TalsaTo.Tools.Certificacion
{
    public class RangoDocumentosCAF
    {
        public int CodigoDocumento { get; set; }
        public int Desde { get; set; }
        public int Hasta { get; set; }
        public int Emitidos { get; set; }
        public int UltimoAceptado { get; set; }
    }
}
