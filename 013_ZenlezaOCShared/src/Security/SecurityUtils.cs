/*
 * Supplies password hashing helpers: random bytes from the cryptographic generator for salts, and
 * a key of the requested length derived from a password and salt with PBKDF2.
 */
using System.Security.Cryptography;

namespace Zenleza.OC.Shared.Security {
    public static class SecurityUtils {

        public static byte[] GenerateRandomBytes(int length) {
            var result = new byte[length];
            var rng = new RNGCryptoServiceProvider();
            rng.GetBytes(result);

            return result;
        }

        public static byte[] EncryptPassword(string password, byte[] salt, int length) {
            var hashedPassword = new Rfc2898DeriveBytes(password, salt);
            return hashedPassword.GetBytes(length);
        }
    }
}
