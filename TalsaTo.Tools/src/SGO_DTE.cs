using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

namespace TalsaTo.Tools
{
    /// <summary>
    /// The companies' signing certificates. A WCFCert row (PartitionKey: the RUT without dots or
    /// hyphen, lower case) names the blob holding the .pfx (uploaded through UploadBlob, in the
    /// container of that same RUT) and its password.
    /// </summary>
    public static class SGO_DTE
    {
        /// <summary>
        /// The certificate with its private key, or null when the company has none or it cannot be
        /// read. Callers pass the RUT with or without hyphen, in either case.
        /// </summary>
        public static async Task<X509Certificate2> getCertificado(string rut)
        {
            try
            {
                var wrapper = ObtenerWrapperCert(rut);
                var fila = wrapper.GetEntitieOfWCFCert_by_RowKey(ClaveRut(rut));
                if (fila == null) return null;
                var blob = await wrapper.GetBlob(fila.BlobName, ClaveRut(rut));
                var pfx = await wrapper.DownloadBlob(blob) as byte[];
                return new X509Certificate2(pfx, fila.Password, X509KeyStorageFlags.Exportable);
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static string ClaveRut(string rut)
        {
            return rut.Replace(".", "").Replace("-", "").Trim().ToLower();
        }

        internal static StorageAccountWrapper.StorageAccountWrapper ObtenerWrapperCert(string rut)
        {
            string connString = String.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string connString2 = String.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
            return new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, ClaveRut(rut), null, StaticConfig.Tables.WCFCert.ToString());
        }
    }
}
