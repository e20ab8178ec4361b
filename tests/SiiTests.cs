using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using TalsaTo.SII.Controller;
using Xunit;

namespace Tests
{
    /// <summary>The SII clients against the SII stand-in (.ci/services/sii.sh, 127.0.0.1:18180).</summary>
    public class SiiTests
    {
        static SiiTests()
        {
            ServicioSII.Url = ServicioSII.UrlRegistroReclamo = "http://127.0.0.1:18180";
        }

        /// <summary>A self-signed certificate with its key, for the holder's RUT, in force from desde to hasta.</summary>
        internal static X509Certificate2 Certificado(string rut, DateTime desde, DateTime hasta)
        {
            RSA rsa = RSA.Create();
            rsa.KeySize = 2048;
            var b = new Mono.Security.X509.X509CertificateBuilder(3);
            b.SerialNumber = Guid.NewGuid().ToByteArray();
            b.IssuerName = b.SubjectName = "CN=Prueba " + rut + ", SERIALNUMBER=" + rut;
            b.NotBefore = desde;
            b.NotAfter = hasta;
            b.SubjectPublicKey = rsa;
            b.Hash = "SHA256";
            var p12 = new Mono.Security.X509.PKCS12();
            p12.Password = "clave";
            p12.AddCertificate(new Mono.Security.X509.X509Certificate(b.Sign(rsa)));
            p12.AddPkcs8ShroudedKeyBag(rsa);
            return new X509Certificate2(p12.GetBytes(), "clave", X509KeyStorageFlags.Exportable);
        }

        [Fact]
        public async System.Threading.Tasks.Task TokenForTheSeedSignedWithTheCertificate()
        {
            var auth = new Auth();
            string token = await auth.getToken(Certificado("11111111-1", DateTime.Now.AddDays(-1), DateTime.Now.AddYears(1)));
            Assert.Matches("^[A-Z0-9]{13}$", token);
            // A certificate no longer in force signs correctly but gets no token.
            Assert.Null(await auth.getToken(Certificado("11111111-1", DateTime.Now.AddYears(-2), DateTime.Now.AddDays(-1))));
        }
    }
}
