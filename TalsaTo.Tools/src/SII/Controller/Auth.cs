using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace TalsaTo.SII.Controller
{
    /// <summary>
    /// Authentication against the SII: a seed from CrSeed.getSeed, the seed signed with the
    /// taxpayer's certificate, and the token GetTokenFromSeed.getToken gives for it. The token
    /// goes as the TOKEN cookie (or parameter) of the other services.
    /// </summary>
    public partial class Auth
    {
        /// <summary>Asks CrSeed for a seed; null when the SII does not give one.</summary>
        public string getSeed()
        {
            string respuesta = ServicioSII.LlamarRpc("/DTEWS/CrSeed.jws", "getSeed", null);
            XElement xml = XElement.Parse(respuesta);
            if (Hijo(xml, "ESTADO") != "00")
                return null;
            return Hijo(xml, "SEMILLA");
        }

        /// <summary>
        /// Builds &lt;getToken&gt;&lt;item&gt;&lt;Semilla/&gt;&lt;/item&gt;&lt;/getToken&gt; and signs it
        /// (enveloped, RSA-SHA1, the key and the certificate in KeyInfo) as the SII asks.
        /// </summary>
        public string firmarSemilla(string semilla, X509Certificate2 certificado)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.LoadXml("<getToken><item><Semilla>" + semilla + "</Semilla></item></getToken>");
            RSA rsa = (RSA)certificado.PrivateKey;
            SignedXml signedXml = new SignedXml(doc);
            signedXml.SigningKey = rsa;
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
            Reference reference = new Reference("");
            reference.DigestMethod = SignedXml.XmlDsigSHA1Url;
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            signedXml.AddReference(reference);
            KeyInfo keyInfo = new KeyInfo();
            keyInfo.AddClause(new RSAKeyValue(rsa));
            keyInfo.AddClause(new KeyInfoX509Data(certificado));
            signedXml.KeyInfo = keyInfo;
            signedXml.ComputeSignature();
            doc.DocumentElement.AppendChild(doc.ImportNode(signedXml.GetXml(), true));
            return doc.OuterXml;
        }

        /// <summary>
        /// Seed, signature and token for the given certificate. Returns the token, or null when
        /// there is no certificate or the SII gives no token.
        /// </summary>
        public async Task<string> getToken(X509Certificate2 certificado)
        {
            if (certificado == null)
                return null;
            return await Task.Run(() =>
            {
                string semilla = getSeed();
                if (semilla == null)
                    return null;
                string respuesta = ServicioSII.LlamarRpc("/DTEWS/GetTokenFromSeed.jws", "getToken", null, "pszXml", firmarSemilla(semilla, certificado));
                XElement xml = XElement.Parse(respuesta);
                if (Hijo(xml, "ESTADO") != "00")
                    return null;
                return Hijo(xml, "TOKEN");
            });
        }

        /// <summary>Text of the first descendant with that local name (the SII leaves them unqualified).</summary>
        internal static string Hijo(XElement xml, string nombre)
        {
            foreach (XElement e in xml.Descendants())
                if (e.Name.LocalName == nombre)
                    return e.Value;
            return null;
        }
    }
}
