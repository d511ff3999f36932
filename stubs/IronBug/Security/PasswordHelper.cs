// Substituto da biblioteca IronBug.
using System;
using System.Linq;
using System.Security.Cryptography;

namespace IronBug.Security
{
    public static class PasswordHelper
    {
        public static string Encrypt(this string password)
        {
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            return Convert.ToBase64String(salt.Concat(Hash(password, salt)).ToArray());
        }

        public static bool VerifyHashedPassword(string hashedPassword, string password)
        {
            if (string.IsNullOrEmpty(hashedPassword) || password == null)
                return false;

            var bytes = Convert.FromBase64String(hashedPassword);
            return bytes.Skip(16).SequenceEqual(Hash(password, bytes.Take(16).ToArray()));
        }

        private static byte[] Hash(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, 10000))
                return pbkdf2.GetBytes(32);
        }
    }
}
