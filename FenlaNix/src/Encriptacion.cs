using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FenlaNix
{
    /// <summary>
    /// Guarda un texto cifrado (AES) en un archivo y lo recupera con la misma clave. El archivo lleva
    /// la sal (16 bytes) y el IV (16 bytes) seguidos del texto cifrado; la clave AES se deriva de la
    /// clave dada con PBKDF2.
    /// </summary>
    public class Encriptacion
    {
        public void EncryptStringToFile(string path, string key, string plainText)
        {
            byte[] salt = new byte[16];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
            using (var aes = Aes.Create())
            {
                aes.Key = new Rfc2898DeriveBytes(key, salt, 10000).GetBytes(32);
                aes.GenerateIV();
                using (var fs = File.Create(path))
                {
                    fs.Write(salt, 0, salt.Length);
                    fs.Write(aes.IV, 0, aes.IV.Length);
                    using (var cs = new CryptoStream(fs, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(plainText ?? "");
                        cs.Write(data, 0, data.Length);
                    }
                }
            }
        }

        public string DecryptFileToString(string path, string key)
        {
            byte[] all = File.ReadAllBytes(path);
            byte[] salt = new byte[16], iv = new byte[16];
            Array.Copy(all, 0, salt, 0, 16);
            Array.Copy(all, 16, iv, 0, 16);
            using (var aes = Aes.Create())
            {
                aes.Key = new Rfc2898DeriveBytes(key, salt, 10000).GetBytes(32);
                aes.IV = iv;
                using (var dec = aes.CreateDecryptor())
                {
                    byte[] plain = dec.TransformFinalBlock(all, 32, all.Length - 32);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
