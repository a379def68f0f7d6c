/*
 * Static helpers that fill a byte array from the cryptographic random number generator and derive
 * a fixed-length byte array from a password and salt. The private constructor keeps the class from
 * being instantiated.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;

namespace Zenleza.OC.Shared.Util
{
	/// <summary>
	/// Utility methods for security related tasks.
	/// </summary>
    public class SecurityUtils
    {
		/// <summary>
		/// Prevents a default instance of the <see cref="SecurityUtils"/> class from being created.
		/// </summary>
		private SecurityUtils()
		{
		}

		/// <summary>
		/// Generates the random bytes.
		/// </summary>
		/// <param name="length">The length.</param>
		/// <returns>A byte array with the random bytes.</returns>
		public static byte[] GenerateRandomBytes(int length)
        {
            // length sets the result size: 0 gives an empty array, and a negative value throws
            // OverflowException when the array is created.
            byte[] randomBytes = new byte[length];
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();

            rng.GetBytes(randomBytes);
            return randomBytes;
        }

		/// <summary>
		/// Encrypts the password.
		/// </summary>
		/// <param name="password">The password.</param>
		/// <param name="salt">The salt.</param>
		/// <param name="length">The length.</param>
		/// <returns>A byte array with the encrypted password.</returns>
		public static byte[] EncryptPassword(string password, byte[] salt, int length)
        {
            // A fresh deriver is made on each call, so the same password, salt and length always
            // produce the same bytes.
            PasswordDeriveBytes deriver = new PasswordDeriveBytes(password, salt);

            return deriver.GetBytes(length);
        }
    }
}
