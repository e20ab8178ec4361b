// iTextSharp 5's BarcodePDF417 (iTextSharp is not served on NuGet). The encoder is the real one of the
// served port iTextSharp.LGPLv2.Core (class BarcodePdf417: SetText, Options, CodeRows, GetImage...);
// this class gives it the name FenlaNix calls and iTextSharp 5's CreateDrawingImage, which returns a
// System.Drawing image (the port's returns a SkiaSharp bitmap): one pixel per module across, YHeight
// pixels per row down, no quiet zone.
using System.Drawing;

namespace iTextSharp.text.pdf
{
    public class BarcodePDF417 : BarcodePdf417
    {
        public new System.Drawing.Image CreateDrawingImage(Color foreground, Color background)
        {
            PaintCode();
            int h = (int)YHeight;
            int stride = (BitColumns + 7) / 8;
            byte[] bits = OutBits;
            var bmp = new Bitmap(BitColumns, CodeRows * h);
            for (int k = 0; k < CodeRows; ++k)
                for (int j = 0; j < BitColumns; ++j)
                {
                    bool print = ((bits[k * stride + j / 8] << (j % 8)) & 0x80) != 0;
                    for (int i = 0; i < h; ++i)
                        bmp.SetPixel(j, k * h + i, print ? foreground : background);
                }
            return bmp;
        }
    }
}
