// Substituto da biblioteca IronBug.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace IronBug.Security
{
    public static class EncryptHelper
    {
        public static string Encrypt(string text, string key)
        {
            using (var aes = CreateAes(key))
            using (var encryptor = aes.CreateEncryptor())
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.IV.Concat(encryptor.TransformFinalBlock(bytes, 0, bytes.Length)).ToArray());
            }
        }

        public static string Decrypt(string text, string key)
        {
            var bytes = Convert.FromBase64String(text);
            using (var aes = CreateAes(key))
            {
                aes.IV = bytes.Take(16).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 16, bytes.Length - 16));
            }
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            return aes;
        }
    }
}
