using System;
using System.IO;
using System.Text;

namespace TalsaTo.SII.Controller
{
    /// <summary>
    /// Upload of an AEC (assignment file) to the SII's RTCAnotEnvio.cgi: a multipart form with
    /// the sender, the company, the mail for notices and the file, the token as cookie. The reply
    /// is the SII's RECEPCIONAEC XML (STATUS 0 and a TRACKID when received).
    /// </summary>
    public static class EnvioAEC
    {
        public static string Send(string rut, string mail, string file, string xml, string token)
        {
            string boundary = "----SII" + Guid.NewGuid().ToString("N");
            string[] r = ServicioSII.NumeroYDigito(rut);
            MemoryStream cuerpo = new MemoryStream();
            Campo(cuerpo, boundary, "emailNotif", mail);
            Campo(cuerpo, boundary, "rutSender", r[0]);
            Campo(cuerpo, boundary, "dvSender", r[1]);
            Campo(cuerpo, boundary, "rutCompany", r[0]);
            Campo(cuerpo, boundary, "dvCompany", r[1]);
            Escribir(cuerpo, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"archivo\"; filename=\"" + Path.GetFileName(file) + "\"\r\nContent-Type: text/xml\r\n\r\n");
            Escribir(cuerpo, xml);
            Escribir(cuerpo, "\r\n--" + boundary + "--\r\n");
            return ServicioSII.Post(ServicioSII.Url + "/cgi_rtc/RTC/RTCAnotEnvio.cgi", "multipart/form-data; boundary=" + boundary, cuerpo.ToArray(), token, null);
        }

        static void Campo(MemoryStream cuerpo, string boundary, string nombre, string valor)
        {
            Escribir(cuerpo, "--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + nombre + "\"\r\n\r\n" + valor + "\r\n");
        }

        // The AEC is ISO-8859-1, as its declaration says.
        static void Escribir(MemoryStream cuerpo, string texto)
        {
            byte[] b = ServicioSII.Latin1.GetBytes(texto);
            cuerpo.Write(b, 0, b.Length);
        }
    }
}
